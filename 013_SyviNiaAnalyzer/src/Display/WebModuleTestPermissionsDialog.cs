/*
 * Dialog that lets the user pick a single user and shows that person's effective setting for each
 * web-module permission. The permission tree is built once in the constructor, and each row is
 * filled lazily through NeedData. Changing the entity box swaps currentPerson and invalidates the
 * tree, so every row is asked again with the new person. OK is hidden, leaving only Close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Common;
using SyviNia.Common.Display;
using static SyviNia.Common.Organization;
using SyviNia.Controls;
using static SyviNia.Library.EyeCandy;

namespace SyviNia.Analyzer.Display
{
	public class WebModuleTestPermissionsDialog : OkCancelDialog
	{
		/// <summary>
		/// Queried for each leaf row when it is painted. It is not changed here.
		/// </summary>
		private PermissionSet permissionSet;
        /// <summary>
        /// Null whenever zero or several entities are chosen. Leaf rows then show the neutral page
        /// icon.
        /// </summary>
        private Person currentPerson = null;
        private System.ComponentModel.IContainer components = null;
        private OrganizationSelectEntityFrame entityBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private SyviNia.Controls.TreeView permissionTree;
        private ViewColumn viewColumn1;
        private ViewColumn viewColumn2;

        public WebModuleTestPermissionsDialog(PermissionSet permissionSet)
        {
            InitializeComponent();
            this.permissionSet = permissionSet;
            if (Icons.Toolbar != null)
            {
                permissionTree.Images = Icons.Toolbar.ImageList;
            }
            // Starts with nothing selected, so currentPerson stays null until the user picks
            // someone.
            entityBox.Entities = new string[0];
            PermissionTreeBuilder.Build(permissionTree, Classes.Modules.WebModule.PermissionsList);
        }

        private void entityBox_EntitiesChanged(object sender, EventArgs e)
        {
            // Exactly one entity is required. The cast to Person relies on the entity box being
            // limited to users in the designer settings.
            if ((entityBox.Entities != null) && (entityBox.Entities.Length == 1))
            {
                string qualified = entityBox.Entities[0];
                currentPerson = (Person)Analyzer.Organization.ByQualified(qualified);
            }
            else
            {
                currentPerson = null;
            }
            // Forces the tree to raise NeedData again so every row reflects the new person.
            permissionTree.Invalidate();
        }

        private void permissionTree_NeedData(object sender, SyviNia.Controls.TreeViewNeedDataEventArgs e)
        {
            // Nodes with children are group headings: striped, keyring icon, and a blank access
            // column.
            if (e.Node.Count > 0)
            {
                e.Item.BackColor = Colors.Stripe;
                e.Item.Image = Icons.Toolbar["Keyring"];
                e.Item[1] = "";
            }
            else
            {
                string permission = PermissionTreeBuilder.PermissionPathByNode(e.Node);
                if (currentPerson != null)
                {
                    // Allow and Deny get their own icon and text, and Deny also greys the row.
                    // Inherit shows a blank access column. Any other value leaves the row
                    // untouched.
                    switch (permissionSet[Analyzer.Organization, currentPerson, permission])
                    {
                        default:
                            break;
                        case PermissionMode.Allow:
                            e.Item.Image = Icons.Toolbar["SelectAll"];
                            e.Item[1] = "Permitted";
                            break;
                        case PermissionMode.Deny:
                            e.Item.Image = Icons.Toolbar["SelectNone"];
                            e.Item[1] = "Denied";
                            e.Item.ForeColor = Color.Silver;
                            break;
                        case PermissionMode.Inherit:
                            e.Item.Image = Icons.Toolbar["Page"];
                            e.Item[1] = "";
                            break;
                    }
                }
                else
                {
                    e.Item.Image = Icons.Toolbar["Page"];
                    e.Item[1] = "";
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat4 = new System.Drawing.StringFormat();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.permissionTree = new SyviNia.Controls.TreeView();
            this.viewColumn2 = new SyviNia.Controls.ViewColumn();
            this.viewColumn1 = new SyviNia.Controls.ViewColumn();
            this.entityBox = new SyviNia.Analyzer.Display.OrganizationSelectEntityFrame();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            this.buttonOk.Visible = false;
            this.buttonCancel.Text = "&Close";
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 405);
            this.lowerPanel.Size = new System.Drawing.Size(425, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.permissionTree);
            this.clientPanel.Controls.Add(this.entityBox);
            this.clientPanel.Controls.Add(this.label2);
            this.clientPanel.Controls.Add(this.label1);
            this.clientPanel.Size = new System.Drawing.Size(425, 405);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(249, 0);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(115, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Test permissions for...";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(148, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Current effective permissions";
            // 
            // permissionTree
            // 
            this.permissionTree.AllowColumnClick = false;
            this.permissionTree.AllowSelection = false;
            this.permissionTree.BackColor = System.Drawing.SystemColors.Window;
            this.permissionTree.Changing = false;
            this.permissionTree.Columns.Add(this.viewColumn1);
            this.permissionTree.Columns.Add(this.viewColumn2);
            this.permissionTree.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.permissionTree.Location = new System.Drawing.Point(32, 96);
            this.permissionTree.Name = "permissionTree";
            this.permissionTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.permissionTree.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.permissionTree.SelectedIndex = -1;
            this.permissionTree.SelectedNode = null;
            this.permissionTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.permissionTree.Size = new System.Drawing.Size(376, 296);
            this.permissionTree.TabIndex = 2;
            this.permissionTree.NeedData += new SyviNia.Controls.TreeViewNeedDataEventHandler(this.permissionTree_NeedData);
            // 
            // viewColumn1
            // 
            this.viewColumn1.FillWidth = true;
            this.viewColumn1.ID = "Permission";
            this.viewColumn1.Text = "Permission";
            stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn1.TextFormat = stringFormat3;
            this.viewColumn1.Width = 303;
            // 
            // viewColumn2
            // 
            this.viewColumn2.ID = "Access";
            this.viewColumn2.Text = "Access";
            stringFormat4.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat4.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat4.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn2.TextFormat = stringFormat4;
            this.viewColumn2.Width = 70;
            // 
            // entityBox
            // 
            this.entityBox.BackColor = System.Drawing.Color.Transparent;
            this.entityBox.Entities = null;
            this.entityBox.Flags = SyviNia.Analyzer.Display.OrganizationBrowseFlags.UsersOnly;
            this.entityBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.entityBox.Location = new System.Drawing.Point(32, 40);
            this.entityBox.Name = "entityBox";
            this.entityBox.Size = new System.Drawing.Size(376, 22);
            this.entityBox.TabIndex = 1;
            this.entityBox.EntitiesChanged += new System.EventHandler(this.entityBox_EntitiesChanged);
            // 
            // WebModuleTestPermissionsDialog
            // 
            this.ClientSize = new System.Drawing.Size(425, 445);
            this.Name = "WebModuleTestPermissionsDialog";
            this.Text = "Test Permissions";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.clientPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
