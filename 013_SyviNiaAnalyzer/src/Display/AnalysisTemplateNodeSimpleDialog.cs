/*
 * Edits one analysis template node through a dialog. Restore loads the node's name, summary key,
 * alias and sort column into the combos, and Commit writes them back as a query definition with
 * columns, a sort order, a pie chart and a top-N having filter. Changing the summary rebuilds the
 * alias and sort lists and refreshes the default name, and changing the alias refreshes the name
 * and the sort list. Schema and TemplateNode must be set before Restore runs, since it reads both.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Common.Queries;

using SyviNia.Reports;

using SyviNia.Analyzer.Resources;

namespace SyviNia.Analyzer.Display
{
	public partial class AnalysisTemplateNodeSimpleDialog : SyviNia.Common.Display.OkCancelDialog
	{
		private System.Type schema;
		private AnalysisTemplateTreeNode templateNode;

		private Summaries summaries;

		public AnalysisTemplateNodeSimpleDialog()
		{
			this.InitializeComponent();
			Analyzer.Localize(this);
		}

		public Type Schema
		{
			get { return this.schema; }
			set { this.schema = value; }
		}

		public AnalysisTemplateTreeNode TemplateNode
		{
			get { return this.templateNode; }
			set { this.templateNode = value; }
		}

		protected override void Restore()
		{
			base.Restore();

			// The summaries found for the schema feed the summary combo here and later supply the
			// aggregate entries used by RebuildSortCombo and Commit.
			this.summaries = Summaries.Get(this.schema);

			nameBox.Text = templateNode.Name;

			this.summaryCombo.Items.AddRange(this.summaries.Keys);

			string expressionAlias = null;
			string alias = null;

			string[] keyExpressions = this.templateNode.QueryDef.GetKeyExpressions();

			int selectedItem = 0;

			// Only a single key expression is matched back to a summary. An aliased key is split
			// into alias name and inner expression, the form Commit builds. With no match, or
			// several keys, the first summary stays selected.
			if (keyExpressions.Length == 1)
			{
				if (FunctionParser.IsExpressionAlias(keyExpressions[0]))
				{
					FunctionParser.ExtractAlias(keyExpressions[0], out alias, out expressionAlias);
				}
				else
				{
					expressionAlias = keyExpressions[0];
				}

				for (int i = 0; i < this.summaryCombo.Items.Count; ++i)
				{
					if (((SummaryInfo)this.summaryCombo.Items[i]).Expression == expressionAlias)
					{
						selectedItem = i;
						break;
					}
				}
			}

			// The index starts at -1, so this raises summaryCombo_SelectedIndexChanged, which
			// fills the alias and sort lists before the lookups below.
			this.summaryCombo.SelectedIndex = selectedItem;

			if (alias != null)
			{
				// IndexOf gives -1 when the stored alias is no longer listed, which leaves no
				// alias selected.
				this.aliasCombo.SelectedIndex = this.aliasCombo.Items.IndexOf(alias);
			}

			if (this.templateNode.QueryDef.Order != null &&
					this.templateNode.QueryDef.Order.Column != null)
			{
				this.sortCombo.SelectedIndex =
					this.sortCombo.Items.IndexOf(this.templateNode.QueryDef.Order.Column);
			}
		}

		protected override void Commit()
		{
			this.templateNode.Name = nameBox.Text.Trim();

			this.templateNode.QueryDef.Columns.Clear();

			Column summaryColumn =
				((SyviNia.Common.Queries.SummaryInfo)summaryCombo.SelectedItem).ToColumn();

			// Index 0 is the localized "None" entry, so only a real alias wraps the column. For
			// example, display "Host" with alias "Web" becomes "Host (Web)", and expression e
			// becomes Alias("Web", e).
			if (this.aliasCombo.SelectedIndex > 0)
			{
				summaryColumn.Display =
					string.Format("{0} ({1})",
												summaryColumn.Display,
												this.aliasCombo.SelectedItem);

				summaryColumn.Expression =
					string.Format("Alias(\"{0}\", {1})",
												this.aliasCombo.SelectedItem, summaryColumn.Expression);
			}

			this.templateNode.QueryDef.Columns.Add(summaryColumn);
			this.templateNode.QueryDef.Columns.Add(this.summaries.CreateAggregateColumns());

			// The sort string indexes Columns by the same name the sort combo lists. A plain key
			// column sorts ascending and an aggregate column sorts descending.
			this.templateNode.QueryDef.Order = new QueryOrder((string)this.sortCombo.SelectedItem,
				templateNode.QueryDef.Columns[(string)this.sortCombo.SelectedItem].Aggregate ==
					Aggregate.None ? QueryOrderDirection.Ascending : QueryOrderDirection.Descending);


			this.templateNode.ChartSettings.IncludeCharts = true;
			this.templateNode.ChartSettings.AggregateCharts.Clear();

			// Sorting by an aggregate charts that same column. Otherwise the loop below picks the
			// first column whose Aggregate is not None.
			if (this.templateNode.QueryDef.Columns[(string)this.sortCombo.SelectedItem].Aggregate !=
					Aggregate.None)
			{
				this.templateNode.ChartSettings.AggregateCharts.Add(
					new AggregateChart(true,
															templateNode.QueryDef.Columns[(string)this.sortCombo.SelectedItem],
															ChartType.Pie,
															25));
			}
			else
			{
				int index = 0;

				while (index < this.templateNode.QueryDef.Columns.Count &&
					this.templateNode.QueryDef.Columns[index].Aggregate == Aggregate.None)
				{
					++index;
				}
			
				this.templateNode.ChartSettings.AggregateCharts.Add(
					new AggregateChart(true,
															templateNode.QueryDef.Columns[index],
															ChartType.Pie,
															25));
			}

			// The top-N count is 50 rows, raised to 100 when the selected summary's member has the
			// image name "Site".
			int filter = 50;

			Member member =
				((SyviNia.Common.Queries.SummaryInfo)summaryCombo.SelectedItem).Member;

			if (member != null && member.ImageName == "Site")
			{
				filter = 100;
			}
			
			this.templateNode.QueryDef.Having =
				new HavingTopN(this.templateNode.QueryDef.Order.Column, filter);

			base.Commit();
		}

		private void advancedButton_Click(object sender, EventArgs e)
		{
			// Writes the edits into the node. The button's DialogResult is Ignore.
			this.Commit();
		}

		private void summaryCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The alias list is rebuilt first because RebuildSortCombo reads the alias selection
			// for its first entry.
			this.RebuildAliasCombo();
			this.RebuildSortCombo();

			nameBox.OnSetDefault();
		}

		private void RebuildSortCombo()
		{
			// The previous choice is kept across rebuilds. IndexOf gives -1 when it is gone, in
			// which case the default below is used.
			object selected = this.sortCombo.SelectedItem;

			this.sortCombo.Items.Clear();
			
			string defaultSortColumn =
				((SyviNia.Common.Queries.SummaryInfo)this.summaryCombo.SelectedItem).Name;

			if (this.aliasCombo.SelectedIndex > 0)
			{
				defaultSortColumn =
					string.Format("{0} ({1})", defaultSortColumn, this.aliasCombo.SelectedItem);
			}

			this.sortCombo.Items.Add(defaultSortColumn);
			
			foreach (AggregateInfo aggregateInfo in this.summaries.Aggregates)
			{
				this.sortCombo.Items.Add(aggregateInfo.Name);
			}

			if (selected != null && this.sortCombo.Items.IndexOf(selected) >= 0)
			{
				this.sortCombo.SelectedIndex = this.sortCombo.Items.IndexOf(selected);
			}
			else
			{
				// Index 1 is the first entry after the key column, which is the first aggregate
				// listed.
				this.sortCombo.SelectedIndex = 1;
			}
		}

		private void RebuildAliasCombo()
		{
			this.aliasCombo.Items.Clear();

			// Add returns 0, so "None" becomes the default selection. The change from -1 raises
			// aliasCombo_SelectedIndexChanged.
			this.aliasCombo.SelectedIndex =
				this.aliasCombo.Items.Add(Strings.Localizer["None"]);

			foreach (SyviNia.Common.Alias alias in
				Analyzer.Aliases.FindForSummary(this.schema,
				((SyviNia.Common.Queries.SummaryInfo)this.summaryCombo.SelectedItem).Name,
				((SyviNia.Common.Queries.SummaryInfo)this.summaryCombo.SelectedItem).Expression))
			{
				this.aliasCombo.Items.Add(alias.Name);
			}
		}

		private void nameBox_NeedSetDefault(object sender, SyviNia.Controls.NeedSetDefaultEventArgs e)
		{
			// The default name follows the summary, with any alias appended in parentheses, e.g.
			// "Host (Web)". It is empty while no summary is selected.
			e.DefaultText = (summaryCombo.SelectedItem != null ?
				(this.aliasCombo.SelectedIndex > 0 ?
				string.Format("{0} ({1})", summaryCombo.SelectedItem, this.aliasCombo.SelectedItem) :
				summaryCombo.SelectedItem.ToString()) : "");
		}

		private void aliasCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			nameBox.OnSetDefault();
			RebuildSortCombo();
		}
	}
}
