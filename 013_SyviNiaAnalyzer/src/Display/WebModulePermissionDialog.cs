/*
 * Builds a permission editor on the OK/Cancel dialog base: a label and entity picker sit above a
 * tree whose Permission column fills the spare width, beside owner-drawn Allow, Deny and Inherit
 * columns.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SyviNia.Common.Display;
using SyviNia.Library;
using SyviNia.Controls;

namespace SyviNia.Analyzer.Display
{
	public class WebModulePermissionDialog : SyviNia.Common.Display.OkCancelDialog
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private OrganizationSelectEntityFrame entityFrame;
		private SyviNia.Controls.ViewColumn viewColumn1;
        private SyviNia.Controls.ViewColumn viewColumn2;
        private SyviNia.Controls.ViewColumn viewColumn3;
        private SyviNia.Controls.ViewColumn viewColumn4;
		/// <summary>
		/// InitializeComponent turns off row selection and column-header clicks for this tree.
		/// </summary>
		private SyviNia.Controls.TreeView permissionsTree;
		private System.Windows.Forms.Label label2;

		public WebModulePermissionDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit dispose, not from a finalizer.
			if( disposing )
			{
				if(components != null)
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
            System.Drawing.StringFormat permissionFormat = new System.Drawing.StringFormat();
            System.Drawing.StringFormat grantedFormat = new System.Drawing.StringFormat();
            System.Drawing.StringFormat denyFormat = new System.Drawing.StringFormat();
            System.Drawing.StringFormat inheritFormat = new System.Drawing.StringFormat();
            this.label1 = new System.Windows.Forms.Label();
            this.viewColumn1 = new SyviNia.Controls.ViewColumn();
            this.viewColumn2 = new SyviNia.Controls.ViewColumn();
            this.viewColumn3 = new SyviNia.Controls.ViewColumn();
            this.viewColumn4 = new SyviNia.Controls.ViewColumn();
            this.entityFrame = new SyviNia.Analyzer.Display.OrganizationSelectEntityFrame();
            this.label2 = new System.Windows.Forms.Label();
            this.permissionsTree = new SyviNia.Controls.TreeView();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 437);
            this.lowerPanel.Size = new System.Drawing.Size(393, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.permissionsTree);
            this.clientPanel.Controls.Add(this.label2);
            this.clientPanel.Controls.Add(this.label1);
            this.clientPanel.Controls.Add(this.entityFrame);
            this.clientPanel.Size = new System.Drawing.Size(393, 437);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(217, 0);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Permissions for";
            // 
            // viewColumn1
            // 
            this.viewColumn1.FillWidth = true;
            this.viewColumn1.ID = "Permission";
            this.viewColumn1.Text = "Permission";
            permissionFormat.Alignment = System.Drawing.StringAlignment.Near;
            permissionFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            permissionFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            permissionFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            permissionFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn1.TextFormat = permissionFormat;
            this.viewColumn1.Width = 232;
            // 
            // viewColumn2
            // 
            this.viewColumn2.ID = "Granted";
            this.viewColumn2.OwnerDraw = true;
            this.viewColumn2.Text = "Allow";
            grantedFormat.Alignment = System.Drawing.StringAlignment.Near;
            grantedFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            grantedFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            grantedFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            grantedFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn2.TextFormat = grantedFormat;
            this.viewColumn2.Width = 40;
            // 
            // viewColumn3
            // 
            this.viewColumn3.ID = "Deny";
            this.viewColumn3.OwnerDraw = true;
            this.viewColumn3.Text = "Deny";
            denyFormat.Alignment = System.Drawing.StringAlignment.Near;
            denyFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            denyFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            denyFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            denyFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn3.TextFormat = denyFormat;
            this.viewColumn3.Width = 40;
            // 
            // viewColumn4
            // 
            this.viewColumn4.ID = "Inherit";
            this.viewColumn4.OwnerDraw = true;
            this.viewColumn4.Text = "Inherit";
            inheritFormat.Alignment = System.Drawing.StringAlignment.Near;
            inheritFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            inheritFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            inheritFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            inheritFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn4.TextFormat = inheritFormat;
            this.viewColumn4.Width = 45;
            // 
            // entityFrame
            // 
            this.entityFrame.BackColor = System.Drawing.Color.Transparent;
            this.entityFrame.Entities = null;
            this.entityFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.entityFrame.Location = new System.Drawing.Point(16, 40);
            this.entityFrame.Name = "entityFrame";
            this.entityFrame.Size = new System.Drawing.Size(360, 22);
            this.entityFrame.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(102, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Current permissions";
            // 
            // permissionsTree
            // 
            this.permissionsTree.AllowColumnClick = false;
            this.permissionsTree.AllowSelection = false;
            this.permissionsTree.BackColor = System.Drawing.SystemColors.Window;
            this.permissionsTree.Changing = false;
            this.permissionsTree.Columns.Add(this.viewColumn1);
            this.permissionsTree.Columns.Add(this.viewColumn2);
            this.permissionsTree.Columns.Add(this.viewColumn3);
            this.permissionsTree.Columns.Add(this.viewColumn4);
            this.permissionsTree.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.permissionsTree.Location = new System.Drawing.Point(16, 96);
            this.permissionsTree.Name = "permissionsTree";
            this.permissionsTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.permissionsTree.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.permissionsTree.SelectedIndex = -1;
            this.permissionsTree.SelectedNode = null;
            this.permissionsTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.permissionsTree.Size = new System.Drawing.Size(360, 328);
            this.permissionsTree.TabIndex = 2;
            // 
            // WebModulePermissionDialog
            // 
            this.ClientSize = new System.Drawing.Size(393, 477);
            this.Name = "WebModulePermissionDialog";
            this.Text = "Permission Editor";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.clientPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

		#endregion
	}
}
