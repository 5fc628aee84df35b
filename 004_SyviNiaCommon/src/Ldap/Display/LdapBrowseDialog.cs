/*
 * A directory-browsing dialog. The constructor hands the adapter to an LdapTree and seeds the
 * selected DN with the given string. Tree selection keeps that DN current, and validation blocks
 * OK while it is null. The dialog owns the adapter once shown: when the dialog closes, it closes
 * the adapter and detaches it from the tree.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Controls;

using Novell.Directory.Ldap;

namespace SyviNia.Common.Ldap.Display {
	public class LdapBrowseDialog : OkCancelDialog {

        private string selectedDn;
        private System.ComponentModel.IContainer components;
        private LdapTree ldapTree;
        private SyviNia.Controls.ViewColumn viewColumn1;

        public LdapBrowseDialog(DirectoryAdapter adapter, string rdn) {
			InitializeComponent();
			this.ldapTree.Adapter = adapter;
			selectedDn = rdn;
		}

		protected override void OnClosed(EventArgs e) {
			base.OnClosed(e);

			if (ldapTree.Adapter != null) {
				ldapTree.Adapter.Close();
				ldapTree.Adapter = null;
			}
		}

        public String SelectedDN {
            get { return selectedDn; }
        }

        protected override void OnValidate(ValidateEventArgs e) {
            base.OnValidate(e);
            // A non-null starting DN passes this check without any click in the tree.
            if (selectedDn == null) {
                e.Append("You must select a directory entity");
            }
        }

        private void ldapTree_SelectionChanged(object sender, ViewSelectionChangedEventArgs e) {
            if (ldapTree.Nodes.Count > 0) {
                // Selection is read only while the tree has nodes; clearing the selection resets
                // the DN to null.
                selectedDn = ldapTree.SelectedNode != null ? ldapTree.EntityByNode(ldapTree.SelectedNode).DistinguishedName : null;
            }
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			this.ldapTree = new SyviNia.Common.Ldap.Display.LdapTree();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 354);
			this.lowerPanel.Size = new System.Drawing.Size(377, 40);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.ldapTree);
			this.clientPanel.Size = new System.Drawing.Size(377, 354);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(201, 0);
			// 
			// ldapTree
			// 
			this.ldapTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ldapTree.BackColor = System.Drawing.SystemColors.Window;
			this.ldapTree.Changing = false;
			this.ldapTree.Columns.Add(this.viewColumn1);
			this.ldapTree.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.ldapTree.Location = new System.Drawing.Point(16, 16);
			this.ldapTree.Name = "ldapTree";
			this.ldapTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.ldapTree.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.ldapTree.SelectedIndex = -1;
			this.ldapTree.SelectedNode = null;
			this.ldapTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.ldapTree.ShowFooter = false;
			this.ldapTree.ShowHeader = false;
			this.ldapTree.Size = new System.Drawing.Size(344, 328);
			this.ldapTree.TabIndex = 1;
			this.ldapTree.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.ldapTree_SelectionChanged);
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
			this.viewColumn1.Width = 341;
			// 
			// LdapBrowseDialog
			// 
			this.ClientSize = new System.Drawing.Size(377, 394);
			this.Name = "LdapBrowseDialog";
			this.Text = "Browse Directory";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
    }
}
