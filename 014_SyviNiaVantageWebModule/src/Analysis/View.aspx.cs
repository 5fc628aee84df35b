/*
 * Code-behind for the analysis page, which shows the active analysis kept in session as a tree and
 * renders the selected level or summary table in a data view and chart. OnLoadComplete rebuilds
 * the tree, reselects any node a drill-down asked for, and fills the view, using an alias-merged
 * table when an alias is chosen. A clicked link either moves to a child node or queues a drill
 * task for a new level built from the clicked row. Shared state lives in session keys for the
 * analysis state, adapter, shown view GUID, chosen alias and pending drill path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Security.Principal;

using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Database;
using SyviNia.Library;
using SyviNia.Reports;
using SyviNia.Vantage.WebModule;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Vantage.WebModule.Controls;
using TreeNode = System.Web.UI.WebControls.TreeNode;

namespace SyviNia.Vantage.WebModule.Analysis
{
	public partial class View : Page
	{
		/// <summary>
		/// Sends the request to the Analysis folder, keeping the id value when one is given;
		/// passing true ends the current response.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			Response.Redirect(VantageWeb.VirtualPath("/Analysis/") + (Request.Params["id"] != null ? "?id=" + Request.Params["id"] : ""), true);
		}

		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);
			// The tree is rebuilt first because every later step looks up the selected node's
			// value in the analysis state.
			RebuildTree();

			if(errorPanel.Visible == true)
			{
				// Error state here
				return;
			}

			if(Session["ActiveAnalysis"] == null)
			{
				ShowError(VantageWeb.Localize("Analysis.NoAnalysisActive"));
				return;
			}

			analysisPanel.Visible = true;
			errorPanel.Visible = false;
			AnalysisState tab = ActiveAnalysisState;
			// Set by DataView_LinkClicked when it queues a drill; the new level's node is selected
			// and its ancestors expanded, then the key is cleared so this happens once.
			if(Session["AnalysisPostDrillPath"] != null)
			{
				// Post-drill reselect
				AnalysisPath selectPath = (AnalysisPath)Session["AnalysisPostDrillPath"];
				TreeNode node = GetNodeBy(selectPath);
				if(node != null)
				{
					node.Select();
					for(; node != null; node = node.Parent)
						node.Expand();
				}
				Session["AnalysisPostDrillPath"] = null;
			}
			if(analysisTree.SelectedNode != null && tab != null)
			{
				string nodeValue = analysisTree.SelectedNode.Value;
				object node = tab[nodeValue];

				// Reset view if view has changed
				if((string)(Session["ActiveAnalysisViewGuid"] ?? "") != nodeValue)
				{
					dataView.Reset();
				}
				Session["ActiveAnalysisViewGuid"] = nodeValue;

				if(node is AnalysisLevel || node is AnalysisRoot)
				{
					AnalysisLevel level = node is AnalysisRoot ? ((AnalysisRoot)node).RootTables : (AnalysisLevel)node;

					aliasesList.Visible = false;
					aliasButtonPanel.Visible = false;
					analysisViewTitleLabel.Text = level.Path.Name;
					analysisViewSubTitleLabel.Text = level.Path.ToString();
					WebTable webTable = new WebTable(level.View);
					Adapter = new WebViewDataAdapter(dataView, webTable,
						WebViewDataAdapter.Options.NoFooter | WebViewDataAdapter.Options.Autolink, webTable.Definition);
					dataChart.ChartData = null;
				}
				else if(node is AnalysisTable)
				{
					object parentNode = tab[analysisTree.SelectedNode.Parent.Value];
					AnalysisLevel parentLevel = null;
					if(parentNode is AnalysisLevel)
						parentLevel = (AnalysisLevel)parentNode;
					else if(parentNode is AnalysisRoot)
						parentLevel = ((AnalysisRoot)parentNode).RootTables;

					analysisViewTitleLabel.Text = ((AnalysisTable)node).Name;
					analysisViewSubTitleLabel.Text = parentLevel.Path.ToString() + "/" + ((AnalysisTable)node).Name;
					DataView analysisTable = ((AnalysisTable)node).View;

					// Need a sort?
					if(analysisTable.Sort == "")
					{
						QueryDataTable queryTable = analysisTable.Table as QueryDataTable;
						if(queryTable != null)
						{
							for(int i = 0; i < queryTable.Definition.Columns.Count; i++)
							{
								if(queryTable.Definition.Columns[i].Aggregate != 0)
								{
									analysisTable.Sort = queryTable.Columns[i].ColumnName + " DESC";
									break;
								}
							}
						}
						else
						{
							analysisTable.Sort = analysisTable.Table.Columns[0].ColumnName + " ASC";
						}
					}

					QueryDefinition definition = ((QueryDataTable)analysisTable.Table).Definition;

					// Alias state stuff
					aliasButtonPanel.Visible = false;

					// Only fill the aliases list if the level isn't a template level
					if(parentLevel.IsTemplateLevel == false)
					{
						ArrayList aliases = new ArrayList();
						Type analysisSchema = tab.Analysis.Schema;
						// Aliases are gathered for each key expression of the shown table, using
						// the analysis schema and the table name.
						foreach(string key in GetKeyExpressions(analysisTable))
							aliases.AddRange(VantageWeb.Aliases.FindForSummary(analysisSchema, ((AnalysisTable)node).Name, key));
						aliasesList.Visible = aliases.Count > 0;
						aliasButtonPanel.Visible = aliases.Count > 0;

						aliasesList.Items.Clear();
						// The "_noalias" entry always leads the list so the unaliased view can be
						// chosen again.
						aliasesList.Items.Add(new ListItem(VantageWeb.Localize("Analysis.NoAlias"), "_noalias"));
						foreach(Alias aliasObject in aliases)
							aliasesList.Items.Add(new ListItem(aliasObject.Name, aliasObject.Name));

						string aliasName = (string)Session["ActiveAnalysisAliasView"];
						foreach(ListItem item in aliasesList.Items)
							if(item.Value == (aliasName ?? ""))
								item.Selected = true;

						// An aliased table is built once per alias and cached in AlternateTables;
						// later requests reuse it, and LastShownView records the alias shown.
						if(aliasName != null && aliasName != "" && aliasName != "_noalias")
						{
							// Do we need to eplace the view with an alaised one?
							AnalysisTable alternateTable = ((AnalysisTable)node).AlternateTables[aliasName];
							if(alternateTable != null)
							{
								analysisTable = alternateTable.View;
							}
							else
							{
								analysisTable = new DataView(AliasedQueryDataTable.Apply(aliasName, (QueryDataTable)analysisTable.Table));
								((AnalysisTable)node).AlternateTables.Add(aliasName, "", analysisTable);
							}
							((AnalysisTable)node).LastShownView = aliasName;
						}
					}

					WebTable webTable = new WebTable(analysisTable);
					Adapter = new WebViewDataAdapter(dataView, webTable,
						WebViewDataAdapter.Options.Autolink, webTable.Definition);
					// The chart plots the sorted column when a column other than the first is
					// sorted, otherwise the Hits column.
					dataChart.ChartData = new WebChartData(definition, webTable, dataView.SortColumn > 0 ? dataView.Columns[dataView.SortColumn].Name : "Hits", ChartType.Line, 25, false);
				}
			}
		}

		public string[] GetKeyExpressions(DataView view)
		{
			// AliasedQueryDataTable derives from QueryDataTable, so it also takes this first
			// branch and returns its definition's key expressions.
			if(view.Table is QueryDataTable)
				return ((QueryDataTable)view.Table).Definition.GetKeyExpressions();
			else if(view.Table is AliasedQueryDataTable)
				return ((AliasedQueryDataTable)view.Table).Keys;
			else
				return new string[] { };
		}

		#region Tree
		/// <summary>
		/// The selected node is remembered by value path before clearing and found again in the
		/// rebuilt tree; if it is gone the root is selected, and the chosen node's ancestors are
		/// expanded.
		/// </summary>
		private void RebuildTree()
		{
			string reselectPath = analysisTree.SelectedNode == null ? null : analysisTree.SelectedNode.ValuePath;
			analysisTree.Nodes.Clear();

			AnalysisState activeState = ActiveAnalysisState;
			if(activeState != null)
			{
				// Each tree node's value is its state node's GUID, which the rest of the page uses
				// as the key into the analysis state.
				TreeNode root = new TreeNode(VantageWeb.Localize("Analysis.RootNode"), activeState.Tree.Guid, VantageWeb.VirtualPath("/Images/Analysis.png"));
				analysisTree.Nodes.Add(root);
				BuildNodes(root, activeState.Tree);
				root.Expand();
				TreeNode selectNode = root;
				if(reselectPath != null)
				{
					TreeNode testNode = analysisTree.FindNode(reselectPath);
					if(testNode != null)
						selectNode = testNode;
				}
				if(selectNode != null)
					for(selectNode.Select(); selectNode != null; selectNode = selectNode.Parent)
						selectNode.Expand();
			}
		}

		/// <summary>
		/// Mirrors the state tree recursively: tables get the page graph icon, and any other child
		/// is treated as an AnalysisLevel with the folder icon, labelled by its path name.
		/// </summary>
		private void BuildNodes(TreeNode treeNode, AnalysisStateNode stateNode)
		{
			foreach(AnalysisStateNode childNode in stateNode.Children)
			{
				string name = "";
				string image = "/Images/PageGraph.png";
				if(childNode.Data is AnalysisTable)
				{
					name = ((AnalysisTable)childNode.Data).Name;
				}
				else
				{
					name = ((AnalysisLevel)childNode.Data).Path.Name;
					image = "/Images/Folder.png";
				}
				TreeNode childTreeNode = new TreeNode(name, childNode.Guid, VantageWeb.VirtualPath(image));
				treeNode.ChildNodes.Add(childTreeNode);
				BuildNodes(childTreeNode, childNode);
			}
		}
		#endregion

		/// <summary>
		/// Swaps the analysis panel for the error panel, which OnLoadComplete checks to skip
		/// rendering.
		/// </summary>
		private void ShowError(string message)
		{
			analysisPanel.Visible = false;
			errorPanel.Visible = true;
			errorLabel.Text = message;
		}

		protected void ErrorOkButton_Click(object sender, EventArgs e)
		{
			Response.Redirect(VantageWeb.VirtualPath("/Analysis/"));
		}

		/// <summary>
		/// Kept in session so the link handler can reach the WebTable rendered on the previous
		/// request.
		/// </summary>
		WebViewDataAdapter Adapter
		{
			get { return (WebViewDataAdapter)Session["ActiveAnalysisAdapter"]; }
			set { Session["ActiveAnalysisAdapter"] = value; }
		}

		AnalysisState ActiveAnalysisState
		{
			get { return (AnalysisState)Session["ActiveAnalysisState"]; }
			set { Session["ActiveAnalysisState"] = value; }
		}

		/// <summary>
		/// On a level or root, the clicked cell's text names a child node, matched ignoring case,
		/// which is selected with the alias reset; on a table, the clicked row becomes a new path
		/// below the parent level, and a drill task is queued if the root has no level for it yet.
		/// </summary>
		protected void DataView_LinkClicked(object sender, WebViewLinkClickedEventArgs e)
		{
			AnalysisState state = ActiveAnalysisState;
			if(analysisTree.SelectedNode != null && state != null)
			{
				string nodeValue = analysisTree.SelectedNode.Value;
				object node = state[nodeValue];

				if(node is AnalysisLevel || node is AnalysisRoot)
				{
					WebTable webTable = Adapter.WebTable;
					TreeNode childNode = Find(webTable.Display(e.Row, e.Column), analysisTree.SelectedNode.ChildNodes);
					if(childNode != null)
					{
						Session["ActiveAnalysisAliasView"] = "_noalias";
						childNode.Select();
						return;
					}
				}
				if(node is AnalysisTable)
				{
					object parentNode = state[analysisTree.SelectedNode.Parent.Value];
					AnalysisLevel parentLevel = parentNode is AnalysisRoot ? ((AnalysisRoot)parentNode).RootTables : (AnalysisLevel)parentNode;
					AnalysisRoot analysisRoot = parentLevel.Root;
					AnalysisTable analysisTable = (AnalysisTable)node;

					WebTable webTable = Adapter.WebTable;
					// The path is the parent level's path plus one fragment holding the table name
					// and the clicked row's key name, expressions and values.
					AnalysisPath selectPath = BuildPath(parentLevel.Path, analysisTable.Name, webTable, new int[] { e.Row });
					AnalysisLevel level = analysisRoot[selectPath];
					if(level == null)
					{
						level = new AnalysisLevel();
						level.Root = analysisRoot;
						level.Path = selectPath;
						// Remembered so that OnLoadComplete selects the new level once it exists,
						// starting without an alias.
						Session["AnalysisPostDrillPath"] = selectPath;
						Session["ActiveAnalysisAliasView"] = "_noalias";
						// The task gets the root's default summaries minus those already in the
						// path, filtered by the path's level, plus the filters of the current node
						// chain.
						AnalysisDrillTask task = new AnalysisDrillTask(((WebAnalysis)Session["ActiveAnalysis"]).Guid, state, analysisTable.Name, selectPath, level, SummaryInfo.Filter(AnalysisHelper.Exclude(analysisRoot.DefaultSummaries, selectPath), selectPath.Level));
						task.TemplateFilter = CurrentFilters();
						VantageWeb.TaskManager.QueueAndMonitor(Response, Session, task);
					}
				}
			}
		}

		/// <summary>
		/// Walks from the selected node to the root, joining the non-empty filters of table nodes
		/// nearest first; e.g. filter A on the selected table and B on an ancestor table give "A
		/// &amp;&amp; B" once the leading separator is stripped.
		/// </summary>
		string CurrentFilters()
		{
			// Compile filters for current level in order to generate new level from here
			AnalysisState state = ActiveAnalysisState;
			string filter = "";
			for(TreeNode node = analysisTree.SelectedNode; node != null; node = node.Parent)
			{
				string nodeValue = node.Value;
				object nodeObject = state[nodeValue];

				if(nodeObject is AnalysisTable)
				{
					DataView analysisTable = ((AnalysisTable)nodeObject).View;
					if(((QueryDataTable)analysisTable.Table).Definition.Filter != "")
						filter = filter + " && " + ((QueryDataTable)analysisTable.Table).Definition.Filter;
				}
			}
			if(filter.StartsWith(" && ", StringComparison.Ordinal))
				filter = filter.Substring(4);
			return filter;
		}

		/// <summary>
		/// Follows the path from the root: for each fragment with a view it descends to the child
		/// named by the view, then to that node's child named by the fragment name, returning null
		/// at the first missing step; fragments without a view are skipped.
		/// </summary>
		private TreeNode GetNodeBy(AnalysisPath path)
		{
			TreeNode root = analysisTree.Nodes[0];
			if(root != null)
			{
				TreeNode node = root;
				for(int i = 0; i < path.Fragments.Count; i++)
				{
					if(path.Fragments[i].View != null)
					{
						node = Find(path.Fragments[i].View, node.ChildNodes);
						if(node == null)
							return null;
						node = Find(path.Fragments[i].Name, node.ChildNodes);
						if(node == null)
							return null;
					}
				}
				return node;
			}
			return null;
		}

		/// <summary>
		/// Joins the row's values in the given key columns with ", ", dates in short date form;
		/// shortening by two drops the trailing separator.
		/// </summary>
		private string GetPathName(WebTable webTable, int index, int[] keyColumns)
		{
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < keyColumns.Length; i++)
			{
				if(webTable.Columns[keyColumns[i]].DataType == typeof(DateTime))
					sb.AppendFormat(((DateTime)webTable.Value(index, keyColumns[i])).ToShortDateString());
				else
					sb.Append(webTable.Value(index, keyColumns[i]));
				sb.Append(", ");
			}
			sb.Length -= 2;
			return sb.ToString();
		}

		/// <summary>
		/// Names one or more rows by their key values, or by all columns when the table has no
		/// keys; e.g. keys North and Web give "North, Web", and two rows give "(North, Web, South,
		/// Mail)".
		/// </summary>
		public string GetPathName(WebTable webTable, int[] indexes)
		{
			StringBuilder sb = new StringBuilder();
			int[] keyColumns = webTable.KeyIndexes();
			if(keyColumns.Length == 0)
			{
				keyColumns = new int[webTable.Columns.Count];
				for(int i = 0; i < keyColumns.Length; i++)
					keyColumns[i] = i;
			}
			if(indexes.Length == 1)
			{
				sb.Append(GetPathName(webTable, indexes[0], keyColumns));
			}
			else
			{
				sb.Append('(');
				for(int i = 0; i < indexes.Length; i++)
				{
					sb.Append(GetPathName(webTable, indexes[i], keyColumns));
					if(i < indexes.Length - 1)
						sb.Append(", ");
				}
				sb.Append(')');
			}
			return sb.ToString();
		}

		/// <summary>
		/// Returns the key column expressions, each wrapped as Alias("name", expression) with
		/// quotes in the name escaped when the table shows an alias; e.g. alias Regions over
		/// Country gives Alias("Regions", Country). Empty when the table has no definition.
		/// </summary>
		public string[] GetPathKeys(WebTable webTable)
		{
			ArrayList keyList = new ArrayList();
			if(webTable.Definition != null)
			{
				if(webTable.AliasName != null)
				{
					foreach(int index in webTable.KeyIndexes())
						keyList.Add(string.Format("Alias(\"{0}\", {1})", Common.Function.Escape(webTable.AliasName, "\""), webTable.Definition.Columns[index].Expression));
				}
				else
				{
					foreach(int index in webTable.KeyIndexes())
						keyList.Add(webTable.Definition.Columns[index].Expression);
				}
			}
			return (string[])keyList.ToArray(typeof(string));
		}

		private FieldValues GetPathValues(WebTable webTable, int column, int[] indexes)
		{
			ArrayList valueList = new ArrayList();
			for(int i = 0; i < indexes.Length; i++)
				valueList.Add(webTable.Value(indexes[i], column));
			return new FieldValues(valueList.ToArray());
		}

		/// <summary>
		/// Groups by key column: one FieldValues per key column, each listing that column's value
		/// for every given row in row order.
		/// </summary>
		public FieldValues GetPathValues(WebTable webTable, int[] indexes)
		{
			ArrayList valueList = new ArrayList();
			int[] keyColumns = webTable.KeyIndexes();
			for(int i = 0; i < keyColumns.Length; i++)
				valueList.Add(GetPathValues(webTable, keyColumns[i], indexes));
			return new FieldValues(valueList.ToArray());
		}

		public AnalysisPath BuildPath(AnalysisPath basePath, string viewName, WebTable webTable, int[] indexes)
		{
			// Handle missing base path
			if(basePath == null)
				return null;

			string name = GetPathName(webTable, indexes);
			string[] keys = GetPathKeys(webTable);
			FieldValues values = GetPathValues(webTable, indexes);

			// The new fragment is added to a clone rather than to basePath.
			AnalysisPath selectPath = (AnalysisPath)basePath.Clone();

			selectPath.Add(viewName, name, keys, values);
			return selectPath;
		}

		private TreeNode Find(string find, TreeNodeCollection nodes)
		{
			foreach(TreeNode node in nodes)
				if(node.Text.ToLower() == find.ToLower())
					return node;
			return null;
		}

		#region Alias state events
		protected void AliasesList_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Stored for the next OnLoadComplete, which builds or reuses the aliased table.
			Session["ActiveAnalysisAliasView"] = aliasesList.SelectedValue;
		}

		protected void AnalysisTree_SelectedNodeChanged(object sender, EventArgs e)
		{
			Session["ActiveAnalysisAliasView"] = "_noalias";
		}
		#endregion
	}
}
