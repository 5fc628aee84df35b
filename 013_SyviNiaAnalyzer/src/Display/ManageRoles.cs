/*
 * A dialog for editing roles works on a working copy of Analyzer.RolesCollection held in
 * tempRoles. Restore loads that copy, fills the default-role combo box and refreshes. The roles
 * view asks for each row through NeedData, and selecting a row sets currentRole and
 * currentPermits, which Refresh pushes into the description box and the permissions editor.
 * Adding, removing, picking a default role and editing a description all change tempRoles. Commit
 * is the only place where tempRoles replaces the live collection and CommitRoles is called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Controls;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Dialog for managing the roles, their descriptions and permissions
	/// </summary>
	public class ManageRoles : OkCancelDialog
	{
		#region Constructor, Destructor, and Access Functions
        /// <summary>
        /// Creates a ManageRoles
        /// </summary>
		public ManageRoles()
		{
			InitializeComponent();
		}
		#endregion
		
		#region Object Methods
		/// <summary>
		/// Restore
		/// </summary>
		protected override void Restore()
		{
			base.Restore();
            if (SyviNia.Common.Icons.Toolbar != null)
            {
                rolesView.Images = SyviNia.Common.Icons.Toolbar.ImageList;
            }
            // Every edit after this point goes to tempRoles, so the live collection is not
            // replaced until Commit.
            tempRoles = Analyzer.RolesCollection.Clone();
            
            UpdatePrimaryCombobox();

            Refresh();
		}

        private void UpdatePrimaryCombobox()
        {
            DefaultComboBox.Items.Clear();
            foreach (Role el in tempRoles.ListofRoles)
            {
                DefaultComboBox.Items.Add(el.Name);
            }
            // FindString returns the index of the first item that starts with the default role's
            // name, or -1 if there is none. Setting SelectedIndex raises SelectedIndexChanged, and
            // that handler does nothing when the text already matches the default role.
            DefaultComboBox.SelectedIndex = DefaultComboBox.FindString(tempRoles.GetDefaultRole().Name);
        }

		/// <summary>
		/// Commit
		/// </summary>
		protected override void Commit()
		{
			base.Commit();

            // The working copy itself becomes the live collection; it stays the dialog's, as the
            // closing dialog is still refreshed from it.
            Analyzer.RolesCollection = tempRoles;
            Analyzer.CommitRoles();
		}

        /// <summary>
        /// Refresh
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            // The count tells the view how many rows to ask for through rolesView_NeedData.
            rolesView.Count = tempRoles.ListofRoles.Count;
            // An index of -1 means no row is selected, so the editors are disabled and cleared.
            if (rolesView.SelectedIndex == -1)
            {
                removeButton.Enabled = false;
                splitContainer.Panel2.Enabled = false;
                permissionsEditor.Enabled = false;
                permissionsEditor.Permissions = null;
                // This raises descriptionTextBox_TextChanged, which ignores it because no row is
                // selected.
                descriptionTextBox.Text = "";
            }
            else
            {
                removeButton.Enabled = true;
                splitContainer.Panel2.Enabled = true;
                permissionsEditor.Enabled = true;
                // This raises TextChanged, which writes the same description back to currentRole.
                descriptionTextBox.Text = currentRole.Description;
                if (currentRole.Description == "")
                {
                    // A placeholder is shown for an empty description. The TextChanged handler
                    // skips this exact text, so it is never saved as the role's description.
                    descriptionTextBox.Text = "<Add Description>";
                }
                permissionsEditor.Permissions = currentPermits;
            }
            permissionsEditor.Invalidate();
        }
		#endregion

        /// <summary>
        /// The working copy of the roles. It is created in Restore and handed over to Analyzer in
        /// Commit.
        /// </summary>
        private Roles tempRoles;
        private Role currentRole;
        private Permissions currentPermits;

        #region NeedData, SelectionChanged Methods

        private void rolesView_NeedData(object sender, ViewNeedDataEventArgs e)
        {
            // The guard skips indexes past the end of the list, for example while the list is
            // shrinking after a removal.
            if (tempRoles.ListofRoles.Count > e.Index)
            {
                if (tempRoles.ListofRoles[e.Index].DefaultRole)
                {
                    // A key icon marks the default role's row.
                    e.Item.Image = Icons.Toolbar["Key"];
                }
                
                e.Item[0] = tempRoles.ListofRoles[e.Index].Name;
                e.Item[1] = tempRoles.ListofRoles[e.Index].Description;
            }
        }

        private void rolesView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
        {   
            // When the selection is cleared, currentRole keeps its old value, but Refresh does not
            // read it in that case.
            if (rolesView.SelectedIndex > -1)
            {
                currentRole = tempRoles.ListofRoles[rolesView.SelectedIndex];                
                currentPermits = currentRole.Permits;
            }
            
            Refresh();
        }

        #endregion 

        #region Roles Toolbar Methods

        void addButton_Click(object sender, EventArgs e)
        {
            ManageRolesAddDialog dialog = new ManageRolesAddDialog(tempRoles);

            if (dialog.Execute())
            {
                // The add dialog may have changed tempRoles, so the combo box is rebuilt from the
                // current list.
                UpdatePrimaryCombobox();
                Refresh();
            }
        }

        void removeButton_Click(object sender, EventArgs e)
        {
            // The default role cannot be removed, so GetDefaultRole can still find it afterwards.
            if (tempRoles.ListofRoles[rolesView.SelectedIndex].DefaultRole)
            {
                MessageBox.Show("You cannot delete this role as it is set as the primary role. " +
                                "Set another role as the primary and then you will be able to delete this role. ",
                                "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (MessageBox.Show("Are you sure you want to delete the " + tempRoles.ListofRoles[rolesView.SelectedIndex].Name+ " Role? ", 
            "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                tempRoles.ListofRoles.Remove(tempRoles.ListofRoles[rolesView.SelectedIndex]);
                // The combo box is rebuilt so the removed name can no longer be chosen as the
                // default.
                UpdatePrimaryCombobox();
                Refresh();
            }
        }


        private void PrimaryComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Update the defaultrole attribute only if the selected item is different from the primary role.
            if (DefaultComboBox.Text != "" && DefaultComboBox.Text != tempRoles.GetDefaultRole().Name)
            {
                // The old default's flag is cleared before the chosen role is flagged. The reverse
                // order would make GetDefaultRole's result depend on which flagged role it finds.
                tempRoles.GetDefaultRole().DefaultRole = false;
                tempRoles.Find(DefaultComboBox.Text).DefaultRole = true;
                Refresh();
            }
        }

        private void descriptionTextBox_TextChanged(object sender, EventArgs e)
        {
            // Update the description attribute and the grid view.
            if (rolesView.SelectedIndex > -1 && descriptionTextBox.Text != "<Add Description>")
            {
                // This runs on every keystroke, so the role changes immediately without any
                // separate save step.
                currentRole.Description = descriptionTextBox.Text;
                // The view is invalidated so the description column repaints through NeedData.
                rolesView.Invalidate();
            }
        }

        #endregion

        #region Windows Form Designer generated code
        
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container is only disposed on an explicit Dispose and not when called from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label titleInfoLabel;
        private System.Windows.Forms.Panel dataPanel;
        private BorderPanel borderPanel;
        private SplitContainer splitContainer;
        private SyviNia.Controls.View rolesView;
        private ViewColumn roleColumn;
        private ViewColumn descriptionColumn;
        private TextBox descriptionTextBox;
        private WebModulePermissionEditorFrame permissionsEditor;
        private SpyBar spyBar1;
        private ToolStripButton addButton;
        private ToolStripButton removeButton;
        private Label DefaultLabel;
        private ComboBox DefaultComboBox;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageRoles));
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            this.titleInfoLabel = new System.Windows.Forms.Label();
            this.dataPanel = new System.Windows.Forms.Panel();
            this.borderPanel = new SyviNia.Controls.BorderPanel();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.rolesView = new SyviNia.Controls.View();
            this.roleColumn = new SyviNia.Controls.ViewColumn();
            this.descriptionColumn = new SyviNia.Controls.ViewColumn();
            this.descriptionTextBox = new System.Windows.Forms.TextBox();
            this.permissionsEditor = new SyviNia.Analyzer.Display.WebModulePermissionEditorFrame();
            this.spyBar1 = new SyviNia.Controls.SpyBar();
            this.addButton = new System.Windows.Forms.ToolStripButton();
            this.removeButton = new System.Windows.Forms.ToolStripButton();
            this.DefaultComboBox = new System.Windows.Forms.ComboBox();
            this.DefaultLabel = new System.Windows.Forms.Label();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.dataPanel.SuspendLayout();
            this.borderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.spyBar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 462);
            this.lowerPanel.Size = new System.Drawing.Size(776, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.DefaultLabel);
            this.clientPanel.Controls.Add(this.DefaultComboBox);
            this.clientPanel.Controls.Add(this.dataPanel);
            this.clientPanel.Controls.Add(this.titleInfoLabel);
            this.clientPanel.Size = new System.Drawing.Size(776, 462);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(600, 0);
            // 
            // titleInfoLabel
            // 
            this.titleInfoLabel.AutoSize = true;
            this.titleInfoLabel.Location = new System.Drawing.Point(13, 13);
            this.titleInfoLabel.Name = "titleInfoLabel";
            this.titleInfoLabel.Size = new System.Drawing.Size(612, 26);
            this.titleInfoLabel.TabIndex = 0;
            this.titleInfoLabel.Text = resources.GetString("titleInfoLabel.Text");
            // 
            // dataPanel
            // 
            this.dataPanel.Controls.Add(this.borderPanel);
            this.dataPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dataPanel.Location = new System.Drawing.Point(0, 103);
            this.dataPanel.Name = "dataPanel";
            this.dataPanel.Padding = new System.Windows.Forms.Padding(10, 10, 10, 10);
            this.dataPanel.Size = new System.Drawing.Size(776, 359);
            this.dataPanel.TabIndex = 1;
            // 
            // borderPanel
            // 
            this.borderPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderPanel.Controls.Add(this.splitContainer);
            this.borderPanel.Controls.Add(this.spyBar1);
            this.borderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderPanel.Location = new System.Drawing.Point(10, 10);
            this.borderPanel.Name = "borderPanel";
            this.borderPanel.ShowBorder = false;
            this.borderPanel.Size = new System.Drawing.Size(756, 339);
            this.borderPanel.TabIndex = 18;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 25);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.rolesView);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.descriptionTextBox);
            this.splitContainer.Panel2.Controls.Add(this.permissionsEditor);
            this.splitContainer.Size = new System.Drawing.Size(756, 314);
            this.splitContainer.SplitterDistance = 428;
            this.splitContainer.TabIndex = 15;
            // 
            // rolesView
            // 
            this.rolesView.BackColor = System.Drawing.SystemColors.Window;
            this.rolesView.Columns.Add(this.roleColumn);
            this.rolesView.Columns.Add(this.descriptionColumn);
            this.rolesView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rolesView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.rolesView.Location = new System.Drawing.Point(0, 0);
            this.rolesView.Name = "rolesView";
            this.rolesView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.rolesView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.rolesView.SelectedIndex = -1;
            this.rolesView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.rolesView.ShowFooter = false;
            this.rolesView.Size = new System.Drawing.Size(428, 314);
            this.rolesView.TabIndex = 2;
            this.rolesView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.rolesView_NeedData);
            this.rolesView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.rolesView_SelectionChanged);
            // 
            // roleColumn
            // 
            this.roleColumn.ID = "Role";
            this.roleColumn.Text = "Role";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.roleColumn.TextFormat = stringFormat1;
            this.roleColumn.Width = 150;
            // 
            // descriptionColumn
            // 
            this.descriptionColumn.FillWidth = true;
            this.descriptionColumn.ID = "Description";
            this.descriptionColumn.Text = "Description";
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.descriptionColumn.TextFormat = stringFormat2;
            this.descriptionColumn.Width = 275;
            // 
            // descriptionTextBox
            // 
            this.descriptionTextBox.Location = new System.Drawing.Point(0, 0);
            this.descriptionTextBox.Multiline = true;
            this.descriptionTextBox.Name = "descriptionTextBox";
            this.descriptionTextBox.Size = new System.Drawing.Size(324, 57);
            this.descriptionTextBox.TabIndex = 3;
            this.descriptionTextBox.TextChanged += new System.EventHandler(this.descriptionTextBox_TextChanged);
            // 
            // permissionsEditor
            // 
            this.permissionsEditor.BackColor = System.Drawing.Color.Transparent;
            this.permissionsEditor.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.permissionsEditor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.permissionsEditor.Location = new System.Drawing.Point(0, 63);
            this.permissionsEditor.Name = "permissionsEditor";
            this.permissionsEditor.Permissions = null;
            this.permissionsEditor.Size = new System.Drawing.Size(324, 251);
            this.permissionsEditor.TabIndex = 4;
            // 
            // spyBar1
            // 
            this.spyBar1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.spyBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addButton,
            this.removeButton});
            this.spyBar1.Location = new System.Drawing.Point(0, 0);
            this.spyBar1.Name = "spyBar1";
            this.spyBar1.Size = new System.Drawing.Size(756, 25);
            this.spyBar1.TabIndex = 14;
            this.spyBar1.Text = "spyBar1";
            // 
            // addButton
            // 
            this.addButton.Image = global::SyviNia.Analyzer.Properties.Resources.PagePlus;
            this.addButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(49, 22);
            this.addButton.Text = "Add";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Image = global::SyviNia.Analyzer.Properties.Resources.PageMinus;
            this.removeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(70, 22);
            this.removeButton.Text = "Remove";
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // DefaultComboBox
            // 
            this.DefaultComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DefaultComboBox.FormattingEnabled = true;
            this.DefaultComboBox.Location = new System.Drawing.Point(150, 61);
            this.DefaultComboBox.Name = "DefaultComboBox";
            this.DefaultComboBox.Size = new System.Drawing.Size(288, 21);
            this.DefaultComboBox.TabIndex = 1;
            this.DefaultComboBox.SelectedIndexChanged += new System.EventHandler(this.PrimaryComboBox_SelectedIndexChanged);
            // 
            // DefaultLabel
            // 
            this.DefaultLabel.AutoSize = true;
            this.DefaultLabel.Location = new System.Drawing.Point(16, 64);
            this.DefaultLabel.Name = "DefaultLabel";
            this.DefaultLabel.Size = new System.Drawing.Size(127, 13);
            this.DefaultLabel.TabIndex = 3;
            this.DefaultLabel.Text = "Select your Default Role:";
            // 
            // ManageRoles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(776, 502);
            this.Name = "ManageRoles";
            this.Text = "Manage Roles";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.clientPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.dataPanel.ResumeLayout(false);
            this.borderPanel.ResumeLayout(false);
            this.borderPanel.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.spyBar1.ResumeLayout(false);
            this.spyBar1.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion
	}
}
