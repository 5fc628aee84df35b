/*
 * Dialog that lists the certificates in a given X.509 store and exposes the one the user selects.
 * The constructor copies the store's certificates into a list once and closes the store. The view
 * is then sized to that list and asks for each row by index through NeedData. SelectedCertificate
 * maps between the view's selected index and the list, matching by serial number when a
 * certificate is assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using SyviNia.Controls;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Library;
using System.Security.Cryptography.X509Certificates;

namespace SyviNia.Analyzer.Display
{
    public class X509StoreBrowseDialog : OkCancelDialog
    {
        private System.ComponentModel.IContainer components = null;

        private View storeView;

        private ViewColumn viewColumn1;
        private ViewColumn viewColumn2;
        private ViewColumn viewColumn3;
        private ViewColumn viewColumn4;

        // This is actually stored to be used in the auto-select code.
        private List<X509Certificate2> certificates = new List<X509Certificate2>();

        public X509StoreBrowseDialog(X509Store store)
        {
            InitializeComponent();
            
            if (Icons.Toolbar != null)
            {
                storeView.Images = Icons.Toolbar.ImageList;
                storeView.OverlayImages = Icons.Toolbar.ImageList;
            }

            certificates.Clear();
            // OpenExistingOnly makes Open fail rather than create a store that does not exist.
            store.Open(OpenFlags.OpenExistingOnly);
            X509Certificate2Enumerator certEnum = store.Certificates.GetEnumerator();
            while (certEnum.MoveNext())
            {
                X509Certificate2 cert = certEnum.Current;
                certificates.Add(cert);
            }
            store.Close();

            // Row indexes in the view equal list indexes. That is what lets NeedData and
            // SelectedCertificate index certificates directly.
            storeView.Count = certificates.Count;
        }

        protected override void Restore()
        {
            base.Restore();
        }

        public X509Certificate2 SelectedCertificate
        {
            get
            {
                // -1 means nothing is selected.
                if (storeView.SelectedIndex == -1)
                {
                    return null;
                }
                else
                {
                    return certificates[storeView.SelectedIndex];
                }
            }

            set
            {
                if (value == null)
                {
                    storeView.SelectedIndex = -1;
                }
                else
                {
                    // Matches by serial number, and the first match wins. If none matches, Find
                    // returns null and IndexOf(null) gives -1, which clears the selection.
                    storeView.SelectedIndex = certificates.IndexOf(
                        certificates.Find(
                            delegate(X509Certificate2 cert)
                            {
                                return value.SerialNumber == cert.SerialNumber;
                            }));
                }
            }
        }

        protected override void OnClosed( EventArgs e )
        {
            base.OnClosed (e);
        }

        protected override void Commit()
        {
            base.Commit();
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
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat4 = new System.Drawing.StringFormat();
            this.storeView = new SyviNia.Controls.View();
            this.viewColumn1 = new SyviNia.Controls.ViewColumn();
            this.viewColumn2 = new SyviNia.Controls.ViewColumn();
            this.viewColumn3 = new SyviNia.Controls.ViewColumn();
            this.viewColumn4 = new SyviNia.Controls.ViewColumn();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 257);
            this.lowerPanel.Size = new System.Drawing.Size(482, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.storeView);
            this.clientPanel.Size = new System.Drawing.Size(482, 257);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(306, 0);
            // 
            // storeView
            // 
            this.storeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.storeView.BackColor = System.Drawing.SystemColors.Window;
            this.storeView.Columns.Add(this.viewColumn1);
            this.storeView.Columns.Add(this.viewColumn2);
            this.storeView.Columns.Add(this.viewColumn4);
            this.storeView.Columns.Add(this.viewColumn3);
            this.storeView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.storeView.Location = new System.Drawing.Point(16, 16);
            this.storeView.Name = "storeView";
            this.storeView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.storeView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.storeView.SelectedIndex = -1;
            this.storeView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.storeView.ShowFooter = false;
            this.storeView.Size = new System.Drawing.Size(449, 232);
            this.storeView.TabIndex = 3;
            this.storeView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.storeView_NeedData);
            // 
            // viewColumn1
            // 
            this.viewColumn1.ID = "IssuedTo";
            this.viewColumn1.Text = "Issued To";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn1.TextFormat = stringFormat1;
            this.viewColumn1.Width = 120;
            // 
            // viewColumn2
            // 
            this.viewColumn2.ID = "IssuedBy";
            this.viewColumn2.Text = "Issued By";
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn2.TextFormat = stringFormat2;
            this.viewColumn2.Width = 120;
            // 
            // viewColumn3
            // 
            this.viewColumn3.ID = "ValidUntil";
            this.viewColumn3.Text = "Valid Until";
            stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn3.TextFormat = stringFormat3;
            this.viewColumn3.Width = 90;
            // 
            // viewColumn4
            // 
            this.viewColumn4.ID = "ValidFrom";
            this.viewColumn4.Text = "Valid From";
            stringFormat4.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat4.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat4.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn4.TextFormat = stringFormat4;
            this.viewColumn4.Width = 90;
            // 
            // X509StoreBrowseDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(482, 297);
            this.Name = "X509StoreBrowseDialog";
            this.Text = "Browse X.509 Store";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The columns are added in the order 1, 2, 4, 3, so item indexes 0 to 3 are Issued To,
        /// Issued By, Valid From and Valid Until. NotBefore goes to 2 and NotAfter to 3, each as a
        /// short date in the current culture.
        /// </summary>
        private void storeView_NeedData(object sender, ViewNeedDataEventArgs e)
        {
            X509Certificate2 cert = certificates[e.Index];
            e.Item[0] = CertificateHelper.FriendlyNameFromDN(cert.Subject);
            e.Item[1] = CertificateHelper.FriendlyNameFromDN(cert.Issuer);
            e.Item[2] = cert.NotBefore.ToString("d");
            e.Item[3] = cert.NotAfter.ToString("d");
            e.Item.Image = Icons.Toolbar["Certificate"];

            // Verify runs chain validation each time the row is filled. A certificate that fails
            // gets the deny overlay on its icon.
            if (!cert.Verify())
            {
                e.Item.OverlayImage = Icons.Toolbar["OverlayDeny"];
            }
        }
    }
}
