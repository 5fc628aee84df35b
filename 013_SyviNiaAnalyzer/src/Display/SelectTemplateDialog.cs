/*
 * Base dialog for picking one report template from a tree. Subclasses override Restore to add
 * group nodes and template nodes, which carry the template object as user data, and then call this
 * Restore to expand the tree. Validation accepts only a selected node at level 2. Commit reads the
 * chosen template's ID into Template, which callers also set beforehand to preselect a family.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using SyviNia.Common.Display;
using SyviNia.Analyzer;
using SyviNia.Common;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Summary description for SelectTemplateDialog.
	/// </summary>
	public class SelectTemplateDialog : OkCancelDialog
	{
		private TemplateID templateID ;
		private SyviNia.Controls.ViewColumn trendColumn;
		protected SyviNia.Controls.TreeView templateTree;
		private SyviNia.Controls.ViewColumn analysisColumn;
		private System.ComponentModel.IContainer components;

		#region Constructors

		public SelectTemplateDialog()
		{
			InitializeComponent();

			Analyzer.Localize(this) ;
			templateTree.Images = Analyzer.SummaryIcons.ImageList;
		}

		#endregion  



		#region Dispose

		// --------------------------------------------------------
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		// --------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();

			base.Dispose( disposing );
		}


		#endregion  



		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            this.trendColumn = new SyviNia.Controls.ViewColumn();
            this.templateTree = new SyviNia.Controls.TreeView();
            this.analysisColumn = new SyviNia.Controls.ViewColumn();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(8, 7);
            this.buttonOk.Size = new System.Drawing.Size(75, 22);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(88, 7);
            this.buttonCancel.Size = new System.Drawing.Size(75, 22);
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 313);
            this.lowerPanel.Size = new System.Drawing.Size(450, 37);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.templateTree);
            this.clientPanel.Padding = new System.Windows.Forms.Padding(8, 8, 8, 0);
            this.clientPanel.Size = new System.Drawing.Size(450, 313);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Size = new System.Drawing.Size(176, 37);
            // 
            // trendColumn
            // 
            this.trendColumn.FillWidth = true;
            this.trendColumn.ID = "ViewColumn";
            this.trendColumn.Text = "ViewColumn";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.trendColumn.TextFormat = stringFormat1;
            this.trendColumn.Width = 207;
            // 
            // templateTree
            // 
            this.templateTree.BackColor = System.Drawing.SystemColors.Window;
            this.templateTree.Changing = false;
            this.templateTree.Columns.Add(this.analysisColumn);
            this.templateTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.templateTree.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.templateTree.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.templateTree.Location = new System.Drawing.Point(8, 8);
            this.templateTree.Name = "templateTree";
            this.templateTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.templateTree.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.templateTree.SelectedIndex = -1;
            this.templateTree.SelectedNode = null;
            this.templateTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.templateTree.ShowHeader = false;
            this.templateTree.Size = new System.Drawing.Size(434, 305);
            this.templateTree.TabIndex = 0;
            this.templateTree.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.templateTree_SelectionChanged);
            this.templateTree.NeedData += new SyviNia.Controls.TreeViewNeedDataEventHandler(this.templateTree_NeedData);
            this.templateTree.DoubleClick += new System.EventHandler(this.templateTree_DoubleClick);
            // 
            // analysisColumn
            // 
            this.analysisColumn.FillWidth = true;
            this.analysisColumn.ID = "ViewColumn";
            this.analysisColumn.Text = "ViewColumn";
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.analysisColumn.TextFormat = stringFormat2;
            this.analysisColumn.Width = 431;
            // 
            // SelectTemplateDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(450, 350);
            this.Name = "SelectTemplateDialog";
            this.Text = "Select Template";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion  



		#region Event Handlers

		protected override void OnValidate(ValidateEventArgs e)
		{
			// The OK button is enabled for any selected node, so this check is what rejects other
			// levels. Commit relies on it, because it casts the node's user data to a template.
			if (templateTree.SelectedNode == null || templateTree.SelectedNode.Level != 2)
			{
				e.Valid = false ;
				e.Message = SyviNia.Analyzer.Resources.Strings.Localizer ["SelectTemplateDialog.RequireTemplate"] ;
			}
		}
		
		protected override void Restore ()
		{
			templateTree.Expand ();
		}
		
		protected override void Commit ()
		{
			templateID = ((Common.Template)templateTree.SelectedNode.UserData).ID ;
		}
		
		private void templateTree_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-click closes with OK only on a level-2 node, matching the rule in OnValidate.
			if (templateTree.SelectedNode != null && templateTree.SelectedNode.Level == 2)
			{
				DialogResult = DialogResult.OK ;
			}
		}
		
		private void templateTree_NeedData(object sender, SyviNia.Controls.TreeViewNeedDataEventArgs e)
		{
			if (e.Node.Level == 1) e.Item.BackColor = SyviNia.Library.EyeCandy.Colors.Stripe;
		}

		private void templateTree_SelectionChanged(object sender, SyviNia.Controls.ViewSelectionChangedEventArgs e)
		{
			buttonOk.Enabled = templateTree.SelectedNode != null ;
		}

		#endregion  



		#region Public Properties

		/// <summary>
		/// Holds the preset ID before the dialog opens and, after a committed OK, the ID of the
		/// chosen template.
		/// </summary>
		public TemplateID Template
		{
			get 
			{
				return templateID ;
			}
			set 
			{
				templateID = value ;
			}
		}
	


		
		#endregion 
	}
}
