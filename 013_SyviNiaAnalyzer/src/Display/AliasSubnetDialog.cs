/*
 * Dialog that turns user input into a Subnet held in NewSubnet, from one of two tabs: an address
 * plus prefix length, or an address plus a dotted mask. When the dialog validates, the helper for
 * the active tab fills NewSubnet; if it fails, a localized error is shown and validation is
 * refused. The mask route converts both addresses to 32-bit integers, counts the mask's leading
 * one bits, ANDs address and mask, and rebuilds "a.b.c.d/n" text for Subnet.Parse.
 */
#region Using

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;

using SyviNia.Library;
using SyviNia.Controls;
using SyviNia.Common.Display;

#endregion

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Dialog for entering or calculating a subnet.
	/// </summary>
	public class AliasSubnetDialog : OkCancelDialog
	{
        /// <summary>
        /// Looked up by key for the dialog's own label texts and error messages.
        /// </summary>
        private Localizer localizer;

        /// <summary>
        /// Backing field of NewSubnet, written by testSubnet and calculateSubnet during validation.
        /// </summary>
        private SyviNia.Library.Subnet newSubnet;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl SubnetTabControl;
        private System.Windows.Forms.TabPage CIDRSubnetTabPage;
        private System.Windows.Forms.TabPage CalSubnetTabPage;
        private System.Windows.Forms.Label CIDRLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.MaskedTextBox CIDRMaskTextBox;
        private System.Windows.Forms.Label CalSubnetSubnetLabel;
        private System.Windows.Forms.Label CalSubnetIPLabel;
        private System.Windows.Forms.Label CalSubnetLabel;
        private IPBox CIDRIPIPBox;
        private IPBox CalSubIPBox;
        private IPBox CalIPIPBox;
        

		public AliasSubnetDialog()
		{
			// Controls must exist before the styling and localizing calls below walk the form.
			InitializeComponent();

            EyeCandy.UpdateUI(this);
            Analyzer.Localize(this);
            this.localizer = Analyzer.GetLocalizer("AliasSubnetDialog");
            

            // Set after Analyzer.Localize, so these keyed texts replace the designer text for the
            // two instruction labels.
            this.CalSubnetLabel.Text = this.localizer["CalSubnetLabel"];
            this.CIDRLabel.Text = this.localizer["CIDRLabel"];
        }

        public Subnet NewSubnet 
        {
            get { return newSubnet; }
            set { this.newSubnet = value; }
        }

        /// <summary>
        /// The tab page's CanFocus picks the branch; when it is false, the calculation fields are
        /// used. Both branches show "RequireSubnetOrIP" when the helper returns false and
        /// "InvalidSubnetOrIP" when it returns true but leaves NewSubnet null. Setting e.Valid to
        /// false reports the rejection to the base dialog.
        /// </summary>
        protected override void OnValidate( ValidateEventArgs e )
        {
            if (CIDRSubnetTabPage.CanFocus)
            {
                if (testSubnet())
                {
                    if (NewSubnet == null)
                    {
                        MessageBox.Show(this.localizer["InvalidSubnetOrIP"], "Error", 
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Valid = false;
                    }
                }
                else
                {
                    MessageBox.Show(this.localizer["RequireSubnetOrIP"], "Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Valid = false;
                }
            }
            else
            {
                if (calculateSubnet())
                {
                    if (NewSubnet == null)
                    {
                        MessageBox.Show(this.localizer["InvalidSubnetOrIP"], "Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Valid = false;
                    }
                }
                else
                {
                    MessageBox.Show(this.localizer["RequireSubnetOrIP"], "Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Valid = false;

                }
            }
        }

        /// <summary>
        /// Replace removes every space anywhere in the text, and Trim then strips any other
        /// whitespace from the ends; text with no space is returned as is.
        /// </summary>
        private string RemoveSpacing(string text)
        {
            if (text.Contains(" "))
                return text.Replace(" ", "").Trim();
            else
            {
                return text;
            }
        }

        private bool testSubnet()
        {
            string cidrNotation = RemoveSpacing(this.CIDRIPIPBox.Text + "/" + this.CIDRMaskTextBox.Text);

            if (Subnet.TryParse(cidrNotation))
            {
                this.NewSubnet = Subnet.Parse(cidrNotation);
                return true;
            }
            else
            {
                IPAddress ip;

                // If the joined text is not a range, it is tried again as a single address, without
                // the trailing separator. The result gets a full-length prefix: 32 for IPv4 and 128 for IPv6.
                if (IPAddress.TryParse(cidrNotation.TrimEnd('/'), out ip))
                {
                    this.NewSubnet = new Subnet(ip, ip.AddressFamily == AddressFamily.InterNetworkV6 ? 128 : 32);
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Returns false at once only when either box's text is the empty string; other unparsable
        /// text throws inside the try and is handled by the catch.
        /// </summary>
        private bool calculateSubnet()
        {
            if (!(this.CalIPIPBox.Text != "" && this.CalSubIPBox.Text != ""))
                return false;

            try
            {
                IPAddress ip = IPAddress.Parse(RemoveSpacing(this.CalIPIPBox.Text));
                IPAddress mask = IPAddress.Parse(RemoveSpacing(this.CalSubIPBox.Text));

                long lngIp = IPtoLong(ip);
                long lngMask = IPtoLong(mask);

                // bitMask starts at 2147483648, which is bit 31, the top bit of a 32-bit address.
                long bitMask;
                int subnetmask;
                subnetmask = 0;
                bitMask = 2147483648;

                for (int i = 31; i >= 0; i--)
                {
                    if ((lngMask & bitMask) == bitMask)
                    {
                        subnetmask += 1;
                        bitMask = bitMask >> 1;
                    }
                    else
                        break;
                }

                this.NewSubnet = Subnet.Parse(LongToIp(lngIp & lngMask) + "/" + subnetmask.ToString());

                return true;
            }
            catch
            {
                // Any exception from parsing or conversion clears NewSubnet, so no earlier result
                // survives a failed calculation.
                this.NewSubnet = null;
                return false;
            }
        }

        /// <summary>
        /// Convert an IP in the format of a.b.c.d
        /// to it's integer equivalant
        /// </summary>
        /// <param name="theIP">theIP as a System.Net.IPAddress</param>
        /// <returns>integer equivalant of the IPAddress</returns>
        public long IPtoLong(IPAddress theIP)
        {
            // Get the bytes of the ip
            byte[] trans = theIP.GetAddressBytes();
            // reset the return variable
            long ipValue = 0;
            // Get the byte values into a whole integer
            for (int i = 0; i <= 3; i++)
            {
                // The first byte is the most significant, so shift it furthest
                ipValue = ipValue | ((Convert.ToInt64(trans[i]) << ((3 - i) * 8)));
            }

            return ipValue;
        }


        /// <summary>
        /// Convert an IP in integer format to
        /// it's string representation
        /// </summary>
        /// <param name="theIP"></param>
        /// <returns></returns>
        public string LongToIp(long theIP)
        {
            // Intitalize variables
            byte[] trans = new byte[4];
            string ipAddress = "";
            // Get the value of the top of the bits
            long bitMask = Convert.ToInt64((Math.Pow(2, 32 - 8) - 1)) ^ 0xFFFFFFFF;

            // Isolate each byte into trans
            for (int i = 0; i <= 3; i++)
            {
                // Since bytes are being shifted to the right,
                // to be able to see the bitMask correctly iterate backwards
                trans[i] = Convert.ToByte((theIP & bitMask) >> ((3 - i) * 8));
                // Shift the bitmask so that next iteration will work properly
                bitMask = bitMask >> 8;
                // Add the byte to the final value
                ipAddress = ipAddress + trans[i].ToString() + ".";
            }
            // Return the value with the ending period removed
            return ipAddress.TrimEnd(new char[] { '.' });
        }


		/// <summary>
		/// The container is disposed only on an explicit dispose (disposing true) and only when it
		/// was created; the base dialog then releases the rest.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
            this.SubnetTabControl = new System.Windows.Forms.TabControl();
            this.CIDRSubnetTabPage = new System.Windows.Forms.TabPage();
            this.CIDRIPIPBox = new SyviNia.Controls.IPBox();
            this.label1 = new System.Windows.Forms.Label();
            this.CIDRMaskTextBox = new System.Windows.Forms.MaskedTextBox();
            this.CIDRLabel = new System.Windows.Forms.Label();
            this.CalSubnetTabPage = new System.Windows.Forms.TabPage();
            this.CalSubIPBox = new SyviNia.Controls.IPBox();
            this.CalIPIPBox = new SyviNia.Controls.IPBox();
            this.CalSubnetSubnetLabel = new System.Windows.Forms.Label();
            this.CalSubnetIPLabel = new System.Windows.Forms.Label();
            this.CalSubnetLabel = new System.Windows.Forms.Label();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SubnetTabControl.SuspendLayout();
            this.CIDRSubnetTabPage.SuspendLayout();
            this.CalSubnetTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 146);
            this.lowerPanel.Size = new System.Drawing.Size(321, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.SubnetTabControl);
            this.clientPanel.Size = new System.Drawing.Size(321, 146);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(145, 0);
            // 
            // SubnetTabControl
            // 
            this.SubnetTabControl.Controls.Add(this.CIDRSubnetTabPage);
            this.SubnetTabControl.Controls.Add(this.CalSubnetTabPage);
            this.SubnetTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SubnetTabControl.Location = new System.Drawing.Point(0, 0);
            this.SubnetTabControl.Name = "SubnetTabControl";
            this.SubnetTabControl.SelectedIndex = 0;
            this.SubnetTabControl.Size = new System.Drawing.Size(321, 146);
            this.SubnetTabControl.TabIndex = 0;
            // 
            // CIDRSubnetTabPage
            // 
            this.CIDRSubnetTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.CIDRSubnetTabPage.Controls.Add(this.CIDRIPIPBox);
            this.CIDRSubnetTabPage.Controls.Add(this.label1);
            this.CIDRSubnetTabPage.Controls.Add(this.CIDRMaskTextBox);
            this.CIDRSubnetTabPage.Controls.Add(this.CIDRLabel);
            this.CIDRSubnetTabPage.Location = new System.Drawing.Point(4, 22);
            this.CIDRSubnetTabPage.Name = "CIDRSubnetTabPage";
            this.CIDRSubnetTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.CIDRSubnetTabPage.Size = new System.Drawing.Size(313, 120);
            this.CIDRSubnetTabPage.TabIndex = 0;
            this.CIDRSubnetTabPage.Text = "CIDR Subnet";
            // 
            // CIDRIPIPBox
            // 
            this.CIDRIPIPBox.AllowInternalTab = false;
            this.CIDRIPIPBox.AutoHeight = true;
            this.CIDRIPIPBox.BackColor = System.Drawing.SystemColors.Window;
            this.CIDRIPIPBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.CIDRIPIPBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.CIDRIPIPBox.FieldCount = 4;
            this.CIDRIPIPBox.Location = new System.Drawing.Point(92, 56);
            this.CIDRIPIPBox.MinimumSize = new System.Drawing.Size(87, 20);
            this.CIDRIPIPBox.Name = "CIDRIPIPBox";
            this.CIDRIPIPBox.ReadOnly = false;
            this.CIDRIPIPBox.Size = new System.Drawing.Size(100, 20);
            this.CIDRIPIPBox.TabIndex = 4;
            this.CIDRIPIPBox.Text = "...";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(198, 59);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(11, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "/";
            // 
            // CIDRMaskTextBox
            // 
            this.CIDRMaskTextBox.Location = new System.Drawing.Point(215, 56);
            this.CIDRMaskTextBox.Mask = "000";
            this.CIDRMaskTextBox.Name = "CIDRMaskTextBox";
            this.CIDRMaskTextBox.Size = new System.Drawing.Size(32, 20);
            this.CIDRMaskTextBox.TabIndex = 5;
            // 
            // CIDRLabel
            // 
            this.CIDRLabel.Location = new System.Drawing.Point(6, 12);
            this.CIDRLabel.Name = "CIDRLabel";
            this.CIDRLabel.Size = new System.Drawing.Size(241, 30);
            this.CIDRLabel.TabIndex = 0;
            this.CIDRLabel.Text = "Please enter your CIDR formated subnet here:  eg. 127.0.0.1/32";
            // 
            // CalSubnetTabPage
            // 
            this.CalSubnetTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.CalSubnetTabPage.Controls.Add(this.CalSubIPBox);
            this.CalSubnetTabPage.Controls.Add(this.CalIPIPBox);
            this.CalSubnetTabPage.Controls.Add(this.CalSubnetSubnetLabel);
            this.CalSubnetTabPage.Controls.Add(this.CalSubnetIPLabel);
            this.CalSubnetTabPage.Controls.Add(this.CalSubnetLabel);
            this.CalSubnetTabPage.Location = new System.Drawing.Point(4, 22);
            this.CalSubnetTabPage.Name = "CalSubnetTabPage";
            this.CalSubnetTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.CalSubnetTabPage.Size = new System.Drawing.Size(313, 120);
            this.CalSubnetTabPage.TabIndex = 1;
            this.CalSubnetTabPage.Text = "Calculate Subnet";
            // 
            // CalSubIPBox
            // 
            this.CalSubIPBox.AllowInternalTab = false;
            this.CalSubIPBox.AutoHeight = true;
            this.CalSubIPBox.BackColor = System.Drawing.SystemColors.Window;
            this.CalSubIPBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.CalSubIPBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.CalSubIPBox.FieldCount = 4;
            this.CalSubIPBox.Location = new System.Drawing.Point(124, 77);
            this.CalSubIPBox.MinimumSize = new System.Drawing.Size(87, 20);
            this.CalSubIPBox.Name = "CalSubIPBox";
            this.CalSubIPBox.ReadOnly = false;
            this.CalSubIPBox.Size = new System.Drawing.Size(100, 20);
            this.CalSubIPBox.TabIndex = 6;
            this.CalSubIPBox.Text = "...";
            // 
            // CalIPIPBox
            // 
            this.CalIPIPBox.AllowInternalTab = false;
            this.CalIPIPBox.AutoHeight = true;
            this.CalIPIPBox.BackColor = System.Drawing.SystemColors.Window;
            this.CalIPIPBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.CalIPIPBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.CalIPIPBox.FieldCount = 4;
            this.CalIPIPBox.Location = new System.Drawing.Point(124, 45);
            this.CalIPIPBox.MinimumSize = new System.Drawing.Size(87, 20);
            this.CalIPIPBox.Name = "CalIPIPBox";
            this.CalIPIPBox.ReadOnly = false;
            this.CalIPIPBox.Size = new System.Drawing.Size(100, 20);
            this.CalIPIPBox.TabIndex = 5;
            this.CalIPIPBox.Text = "...";
            // 
            // CalSubnetSubnetLabel
            // 
            this.CalSubnetSubnetLabel.AutoSize = true;
            this.CalSubnetSubnetLabel.Location = new System.Drawing.Point(77, 77);
            this.CalSubnetSubnetLabel.Name = "CalSubnetSubnetLabel";
            this.CalSubnetSubnetLabel.Size = new System.Drawing.Size(41, 13);
            this.CalSubnetSubnetLabel.TabIndex = 2;
            this.CalSubnetSubnetLabel.Text = "Subnet";
            // 
            // CalSubnetIPLabel
            // 
            this.CalSubnetIPLabel.AutoSize = true;
            this.CalSubnetIPLabel.Location = new System.Drawing.Point(101, 48);
            this.CalSubnetIPLabel.Name = "CalSubnetIPLabel";
            this.CalSubnetIPLabel.Size = new System.Drawing.Size(17, 13);
            this.CalSubnetIPLabel.TabIndex = 1;
            this.CalSubnetIPLabel.Text = "IP";
            // 
            // CalSubnetLabel
            // 
            this.CalSubnetLabel.Location = new System.Drawing.Point(3, 7);
            this.CalSubnetLabel.Name = "CalSubnetLabel";
            this.CalSubnetLabel.Size = new System.Drawing.Size(304, 17);
            this.CalSubnetLabel.TabIndex = 0;
            this.CalSubnetLabel.Text = "Please enter the IP and subnet so we can calculate the CIDR.";
            // 
            // AliasSubnetDialog
            // 
            this.ClientSize = new System.Drawing.Size(321, 186);
            this.Name = "AliasSubnetDialog";
            this.Text = "Add Subnet";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.SubnetTabControl.ResumeLayout(false);
            this.CIDRSubnetTabPage.ResumeLayout(false);
            this.CIDRSubnetTabPage.PerformLayout();
            this.CalSubnetTabPage.ResumeLayout(false);
            this.CalSubnetTabPage.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
