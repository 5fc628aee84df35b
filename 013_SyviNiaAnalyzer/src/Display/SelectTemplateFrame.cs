/*
 * Shows report templates as a radio tree grouped under Analysis, Comparison and Trend, and exposes
 * the one checked template as SelectedTemplate. LoadTemplates rebuilds the tree from the global
 * template lists, filtered by the storages assigned to TStorages, and runs again whenever that
 * property is set outside design mode. The fireNow flag is set by a click on a node's extra state
 * and cleared by loading and by the SelectedTemplate setter, and ReportSelectionUpdated is
 * dispatched only while it is set.
 */
using System;
using System.Drawing;
using System.ComponentModel;

using SyviNia.Common;
using SyviNia.Analyzer;
using SyviNia.Database;
using SyviNia.Controls;
using SyviNia.Common.Display;
using SyviNia.Loader;
using SyviNia.Reports;

namespace SyviNia.Analyzer.Display
{
	public class SelectTemplateFrame : Frame
	{
		private Storage[] tStorages = null;
		/// <summary>
		/// Gates CheckedNodeChanged: only a change that arrives while this is true dispatches
		/// ReportSelectionUpdated.
		/// </summary>
		private bool fireNow = false;

		#region Designer Stuff
		private System.ComponentModel.IContainer components;
		private ViewColumn analysisColumn;
		private RadioTreeView templateTree;
		private ViewColumn viewColumn1;
		#endregion
		
		public SelectTemplateFrame()
		{
			InitializeComponent();
			
			// Every node takes its icon from SummaryIcons, so when it is null the tree is left
			// empty here.
			if (Analyzer.SummaryIcons != null)
			{
				templateTree.Images = Analyzer.SummaryIcons.ImageList;
				LoadTemplates();
			}
		}

		private void LoadTemplates()
		{
			templateTree.Nodes.Clear();

			TreeViewNode analysisNode = templateTree.Nodes.Add("Analysis", Analyzer.SummaryIcons["ReportAnalysis"], null);
			TreeViewNode comparisonNode = templateTree.Nodes.Add("Comparison", Analyzer.SummaryIcons["ReportComparison"], null);
			TreeViewNode trendNode = templateTree.Nodes.Add("Trend", Analyzer.SummaryIcons["ReportTrend"], null);

			Template[] analysisTemplates = GlobalObject.AnalysisTemplates.ToArray();
			Template[] comparisonTemplates = GlobalObject.ComparisonReportTemplates.ToArray();
			Template[] trendTemplates = GlobalObject.TrendReportTemplates.ToArray();

			Array.Sort(analysisTemplates, (a, b) => a.ID.DisplayName.CompareTo(b.ID.DisplayName));
			Array.Sort(comparisonTemplates, (a, b) => a.ID.DisplayName.CompareTo(b.ID.DisplayName));
			Array.Sort(trendTemplates, (a, b) => a.ID.DisplayName.CompareTo(b.ID.DisplayName));

			AddTemplates(analysisNode, analysisTemplates);
			AddTemplates(comparisonNode, comparisonTemplates);
			AddTemplates(trendNode, trendTemplates);
			templateTree.Expand(true);
			// Cleared before the selection is restored, so re-checking a template after a reload
			// does not dispatch an update.
			fireNow = false;
			// The tree's checked template, if any, goes through the setter, which looks it up
			// again by Matches among the rebuilt nodes.
			if (templateTree.CheckedNode != null)
				SelectedTemplate = (TemplateID) templateTree.CheckedNode.UserData;
			else
				SelectedTemplate = null;
		}

		public Storage[] TStorages
		{
			get { return tStorages; }
			set
			{
				tStorages = value;
				if (!DesignMode)
					LoadTemplates();
			}
		}

		/// <summary>
		/// Adds one child per template, carrying its TemplateID as user data. With storages set, a
		/// template is listed if any storage entry is null, or if any storage has a table of the
		/// template's schema with at least one record. FindUserData keeps it from being added twice
		/// when several storages or tables qualify.
		/// </summary>
		private void AddTemplates(TreeViewNode templateNode, Template[] templates)
		{
			if (TStorages == null)
			{
				foreach (Template template in templates)
					templateNode.Add(template.ID.DisplayName, Analyzer.SummaryIcons[Info.GetSchemaImage(template.Schema)], template.ID);
			}
			else
			{
				foreach (Template template in templates)
				{
					foreach (Storage storage in TStorages)
					{
                        if(storage == null)
                        {
                            if (templateNode.FindUserData(template.ID) == null)
                                templateNode.Add(template.ID.DisplayName, Analyzer.SummaryIcons[Info.GetSchemaImage(template.Schema)], template.ID);
                        }
                        else
                        {
                            foreach (Table table in storage.GetTables(template.Schema))
                            {
                                // Empty tables don't count, so a template whose schema has only
                                // zero-record tables in every storage is left out.
                                if (table.Records > 0)
                                    if (templateNode.FindUserData(template.ID) == null)
                                        templateNode.Add(template.ID.DisplayName, Analyzer.SummaryIcons[Info.GetSchemaImage(template.Schema)], template.ID);
                            }
                        }
					}
				}
			}
		}

		public TemplateID SelectedTemplate
		{
			get
			{
				if (templateTree.CheckedNode == null)
					return null;

				return (TemplateID) templateTree.CheckedNode.UserData;
			}
			set
			{
				fireNow = false;
				if (value == null)
				{
					templateTree.CheckedNode = null;
					return;
				}

				bool exists = false;

				// Visits every node, including the group nodes, whose null user data fails the
				// check. If more than one TemplateID matches, the last one visited stays checked.
				templateTree.Nodes.Recurse(node =>
                {
                    if (node.UserData != null && node.UserData is TemplateID && ((TemplateID)node.UserData).Matches(value))
                    {
                        templateTree.CheckedNode = node;
                        exists = true;
                    }
                });

				if (!exists)
					templateTree.CheckedNode = null;
			}
		}

		private void templateTree_CheckedNodeChanged(object sender, RadioTreeViewCheckedNodeChangedEventArgs e)
		{
			// The flag stays set after a click until the next load or programmatic selection
			// clears it.
			if (fireNow)
			{
				Analyzer.Dispatcher.Dispatch("ReportSelectionUpdated", this);
			}
		}

		private void templateTree_ExtraStateClicked(object sender, ViewStateClickedEventArgs e)
		{
			fireNow = true;
		}

		#region Designer Stuff
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			StringFormat stringFormat1 = new StringFormat();
			StringFormat stringFormat2 = new StringFormat();
			this.analysisColumn = new ViewColumn();
			this.templateTree = new RadioTreeView();
			this.viewColumn1 = new ViewColumn();
			this.SuspendLayout();
			// 
			// analysisColumn
			// 
			this.analysisColumn.FillWidth = true;
			this.analysisColumn.ID = "ViewColumn";
			this.analysisColumn.Text = "ViewColumn";
			stringFormat1.Alignment = StringAlignment.Near;
			stringFormat1.FormatFlags = StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = StringAlignment.Center;
			stringFormat1.Trimming = StringTrimming.EllipsisCharacter;
			this.analysisColumn.TextFormat = stringFormat1;
			this.analysisColumn.Width = 408;
			// 
			// templateTree
			// 
			this.templateTree.BackColor = SystemColors.Window;
			this.templateTree.Changing = false;
			this.templateTree.Columns.Add(this.viewColumn1);
			this.templateTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.templateTree.LinkColor = SystemColors.HotTrack;
			this.templateTree.Location = new Point(0, 0);
			this.templateTree.MinCheckLevel = 2;
			this.templateTree.Name = "templateTree";
			this.templateTree.PreviewTextColor = SystemColors.ControlDarkDark;
			this.templateTree.SelectedColor = SystemColors.Highlight;
			this.templateTree.SelectedIndex = -1;
			this.templateTree.SelectedNode = null;
			this.templateTree.SelectedTextColor = SystemColors.HighlightText;
			this.templateTree.ShowHeader = false;
			this.templateTree.ShowSelectedItem = false;
			this.templateTree.Size = new Size(411, 283);
			this.templateTree.TabIndex = 0;
			this.templateTree.CheckedNodeChanged += new RadioTreeViewCheckedNodeChangedEventHandler(this.templateTree_CheckedNodeChanged);
			this.templateTree.ExtraStateClicked += new ViewStateClickedEventHandler(this.templateTree_ExtraStateClicked);
			// 
			// viewColumn1
			// 
			this.viewColumn1.FillWidth = true;
			this.viewColumn1.ID = "ViewColumn";
			this.viewColumn1.Text = "ViewColumn";
			stringFormat2.Alignment = StringAlignment.Near;
			stringFormat2.FormatFlags = StringFormatFlags.NoWrap;
			stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat2.LineAlignment = StringAlignment.Center;
			stringFormat2.Trimming = StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat2;
			this.viewColumn1.Width = 408;
			// 
			// SelectTemplateFrame
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.Controls.Add(this.templateTree);
			this.Name = "SelectTemplateFrame";
			this.ResumeLayout(false);
		}
		#endregion
	}

}
