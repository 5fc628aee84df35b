/*
 * A combo box with a browse button for picking a root DN. The control holds no adapter of its own.
 * Whenever it needs one, on drop-down or browse, it raises NeedAdapter and works with whatever the
 * handler sets, doing nothing if none is set. Drop-down refills the list with the server's root
 * DNs, and browse opens LdapBrowseDialog and writes the chosen DN back into the text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common;

namespace SyviNia.Common.Ldap.Display {
	public class LdapRootDNCombo : UserControl {
		private Button browseButton;
		private ComboBox ldapCombo;

		public LdapRootDNCombo() {
			InitializeComponent();
		}

		#region Designer

		private void InitializeComponent() {
			this.ldapCombo = new System.Windows.Forms.ComboBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ldapCombo
			// 
			this.ldapCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ldapCombo.FormattingEnabled = true;
			this.ldapCombo.Location = new System.Drawing.Point(0, 0);
			this.ldapCombo.Name = "ldapCombo";
			this.ldapCombo.Size = new System.Drawing.Size(168, 21);
			this.ldapCombo.TabIndex = 0;
			this.ldapCombo.DropDown += new System.EventHandler(this.ldapCombo_DropDown);
			this.ldapCombo.TextChanged += new System.EventHandler(this.ldapCombo_TextChanged);
			// 
			// browseButton
			// 
			this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.browseButton.Location = new System.Drawing.Point(168, 0);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new System.Drawing.Size(27, 22);
			this.browseButton.TabIndex = 7;
			this.browseButton.Text = "...";
			this.browseButton.UseVisualStyleBackColor = true;
			this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
			// 
			// LdapRootDNCombo
			// 
			this.Controls.Add(this.browseButton);
			this.Controls.Add(this.ldapCombo);
			this.Name = "LdapRootDNCombo";
			this.Size = new System.Drawing.Size(196, 21);
			this.ResumeLayout(false);

		}

		#endregion

		public override string Text {
			get { return ldapCombo.Text; }
			set { ldapCombo.Text = value; }
		}

        protected virtual void OnNeedAdapter(LdapControlNeedAdapterEventArgs e) {
            if (NeedAdapter != null) {
                NeedAdapter(this, e);
            }
        }

        public event LdapControlNeedAdapterEventHandler NeedAdapter;

        // Retrieves root DNs into the combo
        public void GatherRootDNs() {
            LdapControlNeedAdapterEventArgs er = new LdapControlNeedAdapterEventArgs();
            OnNeedAdapter(er);

            if (er.Adapter != null) {

				// The adapter's root DN is blanked before opening, and the list is cleared even if
				// opening then fails.
				er.Adapter.ConnectInfo.RootDN = "";
				ldapCombo.Items.Clear();

                // Look for other root dns on server
                Cursor.Current = Cursors.WaitCursor;
                try {
                    // The adapter is closed and disposed when this block ends, so it cannot be
                    // reused afterwards; open or lookup errors are only traced, which leaves the
                    // list empty.
                    using (DirectoryAdapter adapter = er.Adapter) {
                        try {
                            try {
								if (!adapter.IsOpen) {
									adapter.Open();
								}
								ldapCombo.Items.AddRange(adapter.GetRootDNs());
                            } finally {
                                adapter.Close();
                            }
                        } catch (Exception ex) {
							System.Diagnostics.Trace.WriteLine(String.Format("Error while retrieving root DNs for {0}: {1}", adapter.ConnectInfo, ex.ToString()));
                        }
                    }
                } finally {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        #region Event Handlers

        private void ldapCombo_DropDown(object sender, EventArgs e) {
            GatherRootDNs();
        }

        // Text is the combo's text, so its changes are raised as this control's own.
        private void ldapCombo_TextChanged(object sender, EventArgs e) {
            OnTextChanged(e);
        }

        private void browseButton_Click(object sender, EventArgs e) {
            LdapControlNeedAdapterEventArgs er = new LdapControlNeedAdapterEventArgs();
            OnNeedAdapter(er);
            try {
                if (er.Adapter != null) {

					er.Adapter.ConnectInfo.RootDN = "";
                    // The dialog closes the adapter itself when it closes, and the current text
                    // becomes its starting selection.
                    LdapBrowseDialog dialog = new LdapBrowseDialog(er.Adapter, this.Text);

                    // On OK the text is replaced with the chosen DN; on cancel it keeps its old
                    // value.
                    if (dialog.Execute()) {
                        this.Text = dialog.SelectedDN;
                    }
                }
            } catch (System.DirectoryServices.Protocols.DirectoryOperationException ex) {

				System.Diagnostics.Trace.WriteLine("LDAP browsing error: " + ex.ToString());

				// Only DirectoryOperationException is rewrapped here, as a
				// DirectoryAdapterException naming the adapter; other exceptions pass up
				// unchanged.
				throw new DirectoryAdapterException(er.Adapter, ex.ToString());
            }
        }

		#endregion
    }
}
