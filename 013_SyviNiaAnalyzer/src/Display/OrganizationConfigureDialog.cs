/*
 * Lets the user edit an ordered list of grouping-level names and, on confirmation, replaces the
 * analyzer organization's grouping with it. Restore copies the organization's aliases into a
 * private list, and the add, edit, delete and move handlers change only that list. The view holds
 * no rows of its own: it pulls each row from the list by index through NeedData. Commit empties
 * every user's group path and all groups before storing the new aliases, and the OK click asks the
 * user to confirm that loss first.
 */
using SyviNia.Common;
using SyviNia.Common.Display;
using static SyviNia.Common.Organization;
using SyviNia.Controls;
using static SyviNia.Controls.TreeView;
using SyviNia.Library;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// This class is used to define configuration options for the organization
	/// </summary>
	public class OrganizationConfigureDialog : OkCancelDialog
	{
		#region Declarations

		private IContainer components;
		private BorderPanel borderPanel1;
		private SyviNia.Controls.View groupingView;
		private ViewColumn viewColumn1;
		private SpyBar spyBar1;
		private ToolStripButton addGroupingButton;
		private ToolStripButton editGroupingButton;
		private ToolStripButton deleteGroupingButton;
		private Panel panel1;
		private Button moveGroupingDownButton;
		private Button moveGroupingUpButton;
		/// <summary>
		/// Working copy of the levels, top level first; edits stay here until Commit writes them
		/// back.
		/// </summary>
		private List<string> grouping = new List<string>();

		#endregion

		#region Constructors

		public OrganizationConfigureDialog()
		{
			InitializeComponent();

			if ( Icons.Toolbar != null )
				groupingView.Images = Icons.Toolbar.ImageList;
		}

		#endregion

		#region Attributes

		/// <summary>
		/// The getter hands out a new array, so callers cannot change the list through it. The
		/// setter replaces the contents, and a null value throws in AddRange.
		/// </summary>
		public string[] Grouping
		{
			get
			{
				return grouping.ToArray();
			}

			set
			{
				grouping.Clear();
				grouping.AddRange( value );
			}
		}

		#endregion

		#region Methods

		protected override void Restore()
		{
			base.Restore();

			Grouping = Analyzer.Organization.GroupAliases;

			RefreshView();
		}

		protected override void Commit()
		{
			// Paths are emptied before the groups and aliases are replaced, so no user keeps a
			// path built from the old levels.
			foreach ( Person user in Analyzer.Organization.Users )
				user.GroupPath = new string[ 0 ];

			Analyzer.Organization.Groups.Clear();
			Analyzer.Organization.GroupAliases = Grouping;

			base.Commit();
		}

		private void RefreshView()
		{
			// Only the row count is set; rows are then supplied on demand by
			// groupingView_NeedData.
			groupingView.Count = grouping.Count;
		}

		#endregion

		#region Event Handling

		private void groupingView_NeedData( object sender, ViewNeedDataEventArgs e )
		{
			e.Item[ 0 ] = grouping[ e.Index ];
			e.Item.Image = Icons.Toolbar[ "Department" ];
			// Indenting by position draws the levels as a hierarchy: row 0 sits flush and row 2 is
			// indented two steps.
			e.Item.Indent = e.Index;
		}

		private void moveGroupingUpButton_Click( object sender, EventArgs e )
		{
			int index = groupingView.SelectedIndex;

			// The top row cannot move up. For [A,B,C] with row 2 selected, the list becomes
			// [A,C,B] and the selection follows C to row 1.
			if ( groupingView.Valid( index ) && index > 0 )
			{
				string name = grouping[ index ];
				grouping.RemoveAt( index );
				grouping.Insert( index - 1, name );

				groupingView.SelectedIndex--;
			}
		}

		private void moveGroupingDownButton_Click(object sender, EventArgs e)
		{
			int index = groupingView.SelectedIndex;

			// Mirrors the move-up case: the last row cannot move down.
			if ( groupingView.Valid( index ) && index < ( groupingView.Count - 1 ) )
			{
				string name = grouping[ index ];
				grouping.RemoveAt( index );
				grouping.Insert( index + 1, name );

				groupingView.SelectedIndex++;
			}
		}

		private void addGroupingButton_Click( object sender, EventArgs e )
		{
			string name = "";
			
			// The new name is appended as the deepest level, and only if the input is accepted.
			if ( InputDialog.StringInput( "Grouping", "Enter the name of the grouping level", ref name ) )
			{
				grouping.Add( name );
				RefreshView();
			}
		}

		private void editGroupingButton_Click( object sender, EventArgs e )
		{
			if ( groupingView.SelectedIndex != -1 )
			{
				string name = grouping[ groupingView.SelectedIndex ];
			
				if ( InputDialog.StringInput( "Grouping", "Enter the name of the grouping level", ref name ) )
				{
					grouping[ groupingView.SelectedIndex ] = name;
					RefreshView();
				}
			}
		}

		private void deleteGroupingButton_Click( object sender, EventArgs e )
		{
			// The && short-circuits, so the list is never indexed with -1 when nothing is
			// selected.
			if ( groupingView.SelectedIndex != -1 &&
				 MessageBox.Show( string.Format( "Are you sure you want to remove the grouping level '{0}'?", grouping[ groupingView.SelectedIndex ] ), "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes )
			{
				grouping.RemoveAt( groupingView.SelectedIndex );
				RefreshView();
			}
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			DialogResult result = MessageBox.Show("This will clear group associations from the users in your organization. After this change you must reassign them to the groups.\n\nAre you sure you want to continue?", "Confirm", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);

			// None keeps the dialog open, No closes it as cancelled, and Yes leaves the OK result
			// in place so the commit goes ahead.
			if ( result == DialogResult.Cancel)
				DialogResult = DialogResult.None;
			else
			{
				if ( result == DialogResult.No )
					DialogResult = DialogResult.Cancel;
			}
		}

		#endregion

		#region Windows Forms Designer Code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
				components.Dispose();

			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			this.moveGroupingDownButton = new System.Windows.Forms.Button();
			this.moveGroupingUpButton = new System.Windows.Forms.Button();
			this.borderPanel1 = new SyviNia.Controls.BorderPanel();
			this.groupingView = new SyviNia.Controls.View();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.spyBar1 = new SyviNia.Controls.SpyBar();
			this.addGroupingButton = new System.Windows.Forms.ToolStripButton();
			this.editGroupingButton = new System.Windows.Forms.ToolStripButton();
			this.deleteGroupingButton = new System.Windows.Forms.ToolStripButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.borderPanel1.SuspendLayout();
			this.spyBar1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 282);
			this.lowerPanel.Size = new System.Drawing.Size(396, 40);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.borderPanel1);
			this.clientPanel.Controls.Add(this.panel1);
			this.clientPanel.Padding = new System.Windows.Forms.Padding(8);
			this.clientPanel.Size = new System.Drawing.Size(396, 282);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(220, 0);
			// 
			// moveGroupingDownButton
			// 
			this.moveGroupingDownButton.BackColor = System.Drawing.Color.Transparent;
			this.moveGroupingDownButton.Image = global::SyviNia.Analyzer.Properties.Resources.BlueArrowDown;
			this.moveGroupingDownButton.Location = new System.Drawing.Point(8, 40);
			this.moveGroupingDownButton.Name = "moveGroupingDownButton";
			this.moveGroupingDownButton.Size = new System.Drawing.Size(24, 24);
			this.moveGroupingDownButton.TabIndex = 46;
			this.moveGroupingDownButton.UseVisualStyleBackColor = false;
			this.moveGroupingDownButton.Click += new System.EventHandler(this.moveGroupingDownButton_Click);
			// 
			// moveGroupingUpButton
			// 
			this.moveGroupingUpButton.BackColor = System.Drawing.Color.Transparent;
			this.moveGroupingUpButton.Image = global::SyviNia.Analyzer.Properties.Resources.BlueArrowUp;
			this.moveGroupingUpButton.Location = new System.Drawing.Point(8, 8);
			this.moveGroupingUpButton.Name = "moveGroupingUpButton";
			this.moveGroupingUpButton.Size = new System.Drawing.Size(24, 24);
			this.moveGroupingUpButton.TabIndex = 45;
			this.moveGroupingUpButton.UseVisualStyleBackColor = false;
			this.moveGroupingUpButton.Click += new System.EventHandler(this.moveGroupingUpButton_Click);
			// 
			// borderPanel1
			// 
			this.borderPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.borderPanel1.Controls.Add(this.groupingView);
			this.borderPanel1.Controls.Add(this.spyBar1);
			this.borderPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.borderPanel1.Location = new System.Drawing.Point(8, 8);
			this.borderPanel1.Name = "borderPanel1";
			this.borderPanel1.Padding = new System.Windows.Forms.Padding(1);
			this.borderPanel1.Size = new System.Drawing.Size(340, 266);
			this.borderPanel1.TabIndex = 44;
			// 
			// groupingView
			// 
			this.groupingView.BackColor = System.Drawing.SystemColors.Window;
			this.groupingView.Columns.Add(this.viewColumn1);
			this.groupingView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupingView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.groupingView.Location = new System.Drawing.Point(1, 26);
			this.groupingView.Name = "groupingView";
			this.groupingView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.groupingView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.groupingView.SelectedIndex = -1;
			this.groupingView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.groupingView.ShowBorder = false;
			this.groupingView.ShowFooter = false;
			this.groupingView.ShowHeader = false;
			this.groupingView.Size = new System.Drawing.Size(338, 239);
			this.groupingView.TabIndex = 1;
			this.groupingView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.groupingView_NeedData);
			this.groupingView.DoubleClick += new System.EventHandler(this.editGroupingButton_Click);
			// 
			// viewColumn1
			// 
			this.viewColumn1.FillWidth = true;
			this.viewColumn1.ID = "ViewColumn";
			this.viewColumn1.Text = "ViewColumn";
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat1;
			this.viewColumn1.Width = 337;
			// 
			// spyBar1
			// 
			this.spyBar1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.spyBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addGroupingButton,
            this.editGroupingButton,
            this.deleteGroupingButton});
			this.spyBar1.Location = new System.Drawing.Point(1, 1);
			this.spyBar1.Name = "spyBar1";
			this.spyBar1.Size = new System.Drawing.Size(338, 25);
			this.spyBar1.TabIndex = 0;
			this.spyBar1.Text = "spyBar1";
			// 
			// addGroupingButton
			// 
			this.addGroupingButton.Image = global::SyviNia.Analyzer.Properties.Resources.New;
			this.addGroupingButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addGroupingButton.Name = "addGroupingButton";
			this.addGroupingButton.Size = new System.Drawing.Size(49, 22);
			this.addGroupingButton.Text = "Add";
			this.addGroupingButton.Click += new System.EventHandler(this.addGroupingButton_Click);
			// 
			// editGroupingButton
			// 
			this.editGroupingButton.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
			this.editGroupingButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.editGroupingButton.Name = "editGroupingButton";
			this.editGroupingButton.Size = new System.Drawing.Size(47, 22);
			this.editGroupingButton.Text = "Edit";
			this.editGroupingButton.Click += new System.EventHandler(this.editGroupingButton_Click);
			// 
			// deleteGroupingButton
			// 
			this.deleteGroupingButton.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
			this.deleteGroupingButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.deleteGroupingButton.Name = "deleteGroupingButton";
			this.deleteGroupingButton.Size = new System.Drawing.Size(60, 22);
			this.deleteGroupingButton.Text = "Delete";
			this.deleteGroupingButton.Click += new System.EventHandler(this.deleteGroupingButton_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.moveGroupingDownButton);
			this.panel1.Controls.Add(this.moveGroupingUpButton);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel1.Location = new System.Drawing.Point(348, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(40, 266);
			this.panel1.TabIndex = 47;
			// 
			// OrganizationConfigureDialog
			// 
			this.ClientSize = new System.Drawing.Size(396, 322);
			this.Name = "OrganizationConfigureDialog";
			this.Text = "Configure Groups";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.borderPanel1.ResumeLayout(false);
			this.borderPanel1.PerformLayout();
			this.spyBar1.ResumeLayout(false);
			this.spyBar1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}


		#endregion

	}
}
