/*
 * Shows a Synopsis as an indented list in an ExpandView. The constructor flattens the synopsis and
 * its nested sub-synopses into items whose indent tracks nesting depth, then resizes the form to
 * fit them, up to a height of 360 pixels. The Copy button rebuilds a tab-indented text version
 * from those items and places it on the clipboard. The log button opens a SynopsisLogDialog on the
 * stored synopsis. Execute is the entry point, and it centres the dialog on screen when no owner
 * is given.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using SyviNia.Library;
using SyviNia.Controls;
using Strings = SyviNia.Common.Resources.Strings;

namespace SyviNia.Common.Display
{
	public class SynopsisDialog : OkCancelDialog
	{
		private ExpandView synopsisView;
		private System.Windows.Forms.Button copyButton;
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button supportButton;
        /// <summary>
        /// Created in the constructor before any items are added, because AddSynopsis looks up
        /// every item image by name in it.
        /// </summary>
        private ImageListResourceManager resources;
		private System.Windows.Forms.Button logButton;
		/// <summary>
		/// Kept after construction so the log button can pass it to SynopsisLogDialog.
		/// </summary>
		private Synopsis synopsis;

		public SynopsisDialog(Synopsis synopsis)
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			//Store the synopsis
			this.synopsis = synopsis;
			//Set the title
			this.Text = synopsis.Name;


			//Create a resource manager for all images
			resources = new ImageListResourceManager("SyviNia.Common.Display.SynopsisDialog",typeof(SynopsisDialog).Assembly,new Size(16,16));
			// The view draws item images from this list, while AddSynopsis takes images from the
			// same manager by name, so both must be set before AddSynopsis runs.
			synopsisView.Images = resources.ImageList;

			//Add the synopsis
			AddSynopsis(synopsis,0);

			//Get the desired height
			int desiredHeight = synopsisView.GetAllItemsHeight() + 8;
			// The part of the form height not taken by the view (title bar, margins, button panel)
			// stays fixed. For example, with a 268 form and a 172 view that leaves 96, and items
			// 300 high give min(308 + 96, 360) = 360.
			int currentHeight = this.Height - synopsisView.Height;
			this.Height = Math.Min(desiredHeight + currentHeight,360);

			//Set visibility of buttons
			logButton.Visible = (synopsis.Log.Count > 0);
		}


		/// <summary>
		/// Recursive: each level adds its result line (if any) and then one item per entry, and a
		/// sub-synopsis is followed at once by its own items one level deeper, so the flat list
		/// comes out in depth-first order.
		/// </summary>
		private void AddSynopsis(Synopsis synopsis,int indent)
		{
			//Check the synopsis indicates a result of some kind
			if (synopsis.Result != TaskResult.Unknown)
			{
				//Display the result of the synopsis
				string text = Strings.Localizer.GetFormat("SynopsisDialog." + synopsis.Result.ToString(),synopsis.Duration);
				// DateTime.MinValue is treated as "no date recorded", so only the result text is
				// shown.
				if (synopsis.Date != DateTime.MinValue)
				{
					//Add the date as well
					text += " on the " + synopsis.Date.ToShortDateString() + " at " + synopsis.Date.ToShortTimeString();
				}
				synopsisView.Items.Add(new ExpandItem(text,"",resources["Clock"],indent));
			}

			//Add all the entries
			foreach (SynopsisEntry entry in synopsis.Entries)
			{
				//Check for a message entry
				if (entry is SynopsisMessage)
				{
					// Entries of any type other than the two checked here add nothing to the view.
					SynopsisMessage message = (SynopsisMessage)entry;
					synopsisView.Items.Add(new ExpandItem(message.Text,"",resources[message.ImageName],indent));
				}
				else if (entry is SynopsisSubSynopsis)
				{
					SynopsisSubSynopsis sub = (SynopsisSubSynopsis)entry;
					synopsisView.Items.Add(new ExpandItem(sub.Text,"",resources[sub.ImageName],indent));
					// Recursing with indent + 1 places the child's lines directly under this
					// header line.
					AddSynopsis(sub.SubSynopsis,indent + 1);
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer generated
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.synopsisView = new SyviNia.Controls.ExpandView();
            this.copyButton = new System.Windows.Forms.Button();
            this.supportButton = new System.Windows.Forms.Button();
            this.logButton = new System.Windows.Forms.Button();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Size = new System.Drawing.Size(75, 22);
            this.buttonOk.Text = "";
            this.buttonOk.Visible = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Size = new System.Drawing.Size(75, 22);
            this.buttonCancel.Text = "&OK";
            // 
            // lowerPanel
            // 
            this.lowerPanel.Controls.Add(this.copyButton);
            this.lowerPanel.Controls.Add(this.logButton);
            this.lowerPanel.Controls.Add(this.supportButton);
            this.lowerPanel.Location = new System.Drawing.Point(0, 192);
            this.lowerPanel.Size = new System.Drawing.Size(450, 38);
            this.lowerPanel.Controls.SetChildIndex(this.supportButton, 0);
            this.lowerPanel.Controls.SetChildIndex(this.logButton, 0);
            this.lowerPanel.Controls.SetChildIndex(this.copyButton, 0);
            this.lowerPanel.Controls.SetChildIndex(this.buttonsPanel, 0);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.synopsisView);
            this.clientPanel.Size = new System.Drawing.Size(450, 192);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Size = new System.Drawing.Size(176, 38);
            // 
            // synopsisView
            // 
            this.synopsisView.AllowSelection = false;
            this.synopsisView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.synopsisView.BoldTitles = false;
            this.synopsisView.Images = null;
            this.synopsisView.Location = new System.Drawing.Point(16, 15);
            this.synopsisView.Name = "synopsisView";
            this.synopsisView.SelectedIndex = -1;
            this.synopsisView.Size = new System.Drawing.Size(421, 172);
            this.synopsisView.TabIndex = 1;
            // 
            // copyButton
            // 
            this.copyButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.copyButton.Location = new System.Drawing.Point(16, 8);
            this.copyButton.Name = "copyButton";
            this.copyButton.Size = new System.Drawing.Size(75, 22);
            this.copyButton.TabIndex = 1;
            this.copyButton.Text = "&Copy";
            this.copyButton.Click += new System.EventHandler(this.copyButton_Click);
            // 
            // supportButton
            // 
            this.supportButton.Location = new System.Drawing.Point(176, 8);
            this.supportButton.Name = "supportButton";
            this.supportButton.Size = new System.Drawing.Size(88, 22);
            this.supportButton.TabIndex = 2;
            this.supportButton.Text = "&Email Support";
            this.supportButton.UseVisualStyleBackColor = true;
            this.supportButton.Visible = false;
            this.supportButton.Click += new System.EventHandler(this.supportButton_Click);
            // 
            // logButton
            // 
            this.logButton.Location = new System.Drawing.Point(96, 8);
            this.logButton.Name = "logButton";
            this.logButton.Size = new System.Drawing.Size(75, 22);
            this.logButton.TabIndex = 2;
            this.logButton.Text = "&View Log";
            this.logButton.UseVisualStyleBackColor = true;
            this.logButton.Visible = false;
            this.logButton.Click += new System.EventHandler(this.logButton_Click);
            // 
            // SynopsisDialog
            // 
            this.AcceptButton = this.buttonCancel;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(450, 230);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "SynopsisDialog";
            this.Text = "Synopsis";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		public static void Execute(Synopsis synopsis)
		{
			//Call the overload with the owner set to nothing
			Execute(null,synopsis);
		}

        private void copyButton_Click(object sender, EventArgs e)
        {
            //Prepare a text version of the synopsis
            StringBuilder b = new StringBuilder();
            //Add the name of the synopsis
            b.Append("* ");
            // Text is the form title, which the constructor set to the synopsis name.
            b.Append(Text);
            b.Append(Environment.NewLine);
            // Each item becomes one line with one tab per indent level, so an item with indent 2
            // and name "Done" is written as two tabs followed by "Done".
            foreach (ExpandItem item in synopsisView.Items)
            {
                //Indent
                b.Append('\t',item.Indent);
                b.Append(item.Name);
                b.Append(Environment.NewLine);
            }
            //Copy to to the clipboard
            Clipboard.SetDataObject(b.ToString());
        }

		public static void Execute(IWin32Window owner,Synopsis synopsis)
		{
			// ShowDialog below is modal, so Execute returns only after the user closes the dialog.
			SynopsisDialog dlg = new SynopsisDialog(synopsis);

			//Check the owner is null
			if (owner == null)
			{
				//Show the dialog in the centre of the screen
				dlg.StartPosition = FormStartPosition.CenterScreen;
			}

			//Execute it
			dlg.ShowDialog(owner);
		}

        private void supportButton_Click(object sender, EventArgs e)
        {
        }

		/// <summary>
		/// Reachable only when the synopsis has log entries, because the constructor hides the
		/// button otherwise.
		/// </summary>
		private void logButton_Click(object sender, EventArgs e)
		{
			//Show the log dialog
			new SynopsisLogDialog(synopsis).ShowDialog();
		}
	}
}
