/*
 * Collects a name for a new storage, with an optional date prefix, and shows a live sample of how
 * the name will read. Edits to the name box and to the date check box both go through
 * UpdateSample, and Restore calls it once so the sample matches the starting values. The tasking
 * flag swaps the import check box for the prefix explanation. The visibility of that explanation
 * later tells OnValidate whether to strip the "?d" marker. StorageName tidies spacing inside a
 * leading "%[" prefix before returning the trimmed name.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Controls;
using SyviNia.Library;


namespace SyviNia.Analyzer.Display
{
	public class CreateStorageLocation : OkCancelDialog
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textName;
		private System.Windows.Forms.CheckBox checkDatePrefix;
		private System.Windows.Forms.Label labelSample;
		/// <summary>
		/// Public so the caller can read the choice after the dialog closes; it starts checked but
		/// is shown only when not tasking.
		/// </summary>
		public System.Windows.Forms.CheckBox importNow;
		private System.Windows.Forms.Label prefixDateLabel;
		private System.ComponentModel.IContainer components = null;
		Localizer localizer;

		public CreateStorageLocation() :this (false)
		{
		}

		public CreateStorageLocation(bool tasking)
		{
			InitializeComponent();

			Analyzer.Localize(this);
			this.localizer = Analyzer.GetLocalizer("CreateStorageLocation");

			// The visibility of prefixDateLabel doubles as the tasking flag: OnValidate reads it
			// to decide whether to strip "?d".
			this.importNow.Visible = !tasking;
			this.prefixDateLabel.Visible = tasking;
		}

		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textName = new System.Windows.Forms.TextBox();
			this.checkDatePrefix = new System.Windows.Forms.CheckBox();
			this.labelSample = new System.Windows.Forms.Label();
			this.importNow = new System.Windows.Forms.CheckBox();
			this.prefixDateLabel = new System.Windows.Forms.Label();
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
			this.lowerPanel.Location = new System.Drawing.Point(0, 131);
			this.lowerPanel.Size = new System.Drawing.Size(370, 37);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.prefixDateLabel);
			this.clientPanel.Controls.Add(this.importNow);
			this.clientPanel.Controls.Add(this.labelSample);
			this.clientPanel.Controls.Add(this.checkDatePrefix);
			this.clientPanel.Controls.Add(this.textName);
			this.clientPanel.Controls.Add(this.label1);
			this.clientPanel.Size = new System.Drawing.Size(370, 131);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(194, 0);
			this.buttonsPanel.Size = new System.Drawing.Size(176, 37);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 22);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textName
			// 
			this.textName.Location = new System.Drawing.Point(80, 7);
			this.textName.Name = "textName";
			this.textName.Size = new System.Drawing.Size(280, 20);
			this.textName.TabIndex = 1;
			this.textName.Text = "New Storage";
			this.textName.TextChanged += new System.EventHandler(this.textName_TextChanged);
			// 
			// checkDatePrefix
			// 
			this.checkDatePrefix.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkDatePrefix.Location = new System.Drawing.Point(8, 30);
			this.checkDatePrefix.Name = "checkDatePrefix";
			this.checkDatePrefix.Size = new System.Drawing.Size(352, 22);
			this.checkDatePrefix.TabIndex = 2;
			this.checkDatePrefix.Text = "Prefix the name with the current date";
			this.checkDatePrefix.CheckStateChanged += new System.EventHandler(this.checkDatePrefix_CheckStateChanged);
			// 
			// labelSample
			// 
			this.labelSample.Location = new System.Drawing.Point(24, 52);
			this.labelSample.Name = "labelSample";
			this.labelSample.Size = new System.Drawing.Size(336, 21);
			this.labelSample.TabIndex = 3;
			this.labelSample.Text = "Sample:";
			this.labelSample.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// importNow
			// 
			this.importNow.Checked = true;
			this.importNow.CheckState = System.Windows.Forms.CheckState.Checked;
			this.importNow.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.importNow.Location = new System.Drawing.Point(8, 74);
			this.importNow.Name = "importNow";
			this.importNow.Size = new System.Drawing.Size(352, 23);
			this.importNow.TabIndex = 4;
			this.importNow.Text = "Import data into this storage now";
			this.importNow.Visible = false;
			// 
			// prefixDateLabel
			// 
			this.prefixDateLabel.Location = new System.Drawing.Point(24, 74);
			this.prefixDateLabel.Name = "prefixDateLabel";
			this.prefixDateLabel.Size = new System.Drawing.Size(328, 37);
			this.prefixDateLabel.TabIndex = 5;
			this.prefixDateLabel.Text = "If you prefix the storage name with the date, the storage will display as \"?d <st" +
	"orage name>\" when you select it for reporting tasks.";
			// 
			// CreateStorageLocation
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(370, 168);
			this.Name = "CreateStorageLocation";
			this.Text = "Create Storage";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void Restore()
		{
			UpdateSample();
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			// all these checks about invalid file characters are not required if the "prefix date" text box is shown
			// no harm in having it, the storage name can have invalid file characters...
			string name = prefixDateLabel.Visible ? StorageName.Replace("?d", "") : StorageName;
			if (name.Trim() == "")
			{
				e.Append(localizer["RequireName"]);
				// Returning here reports only the missing-name message, never an
				// invalid-characters message as well.
				return;
			}
			// The whole name is checked, including any characters before a path separator.
			if (!PathHelper.ValidFilename(name))
			{
				e.Append(localizer["InvalidChars"]);
			}
		}


		private void textName_TextChanged(object sender, System.EventArgs e)
		{
			UpdateSample();
		}

		private void checkDatePrefix_CheckStateChanged(object sender, System.EventArgs e)
		{
			UpdateSample();
		}

		private void UpdateSample()
		{
			string name = textName.Text;

			if (this.checkDatePrefix.Checked)
				name = DateTime.Now.ToString("yyyy-MM-dd ") + name;

			labelSample.Text = localizer.GetFormat("SampleText", name);
		}

		public string StorageName
		{
			get
			{
				string name = this.textName.Text;
				
				// Prefix date and dynamic prefixes use special characters at the start of the storage name
				// These characters are represented as %[-C,X] where '-' is method 'C' and 'X' is the number of columns to use.
				// If there is a space after the ']' it breaks the dynamic prefix.
				if (name.StartsWith("%[", StringComparison.Ordinal))
				{
					// A space straight after "%[" is removed first, so "%[ -C, 3]" becomes "%[-C,
					// 3]" and can match the next check.
					if (name.StartsWith("%[ ", StringComparison.Ordinal))
						name = "%[" + name.Substring(2).TrimStart();

					// Ensure that the space between the separator and columns if any is removed.
					if (name.StartsWith("%[-", StringComparison.Ordinal))
					{
						int closeIndex = name.IndexOf(']');
						// startIndex is the position just after the first comma before ']'; it
						// stays 0 when there is no ']' or no comma, which skips the fix. Example:
						// "%[-C, 3] Sales" has ']' at 7 and ',' at 4, so startIndex is 5, the
						// space there is dropped, giving "%[-C,3] Sales".
						int startIndex = closeIndex < 0 ? 0 : name.Substring(0, closeIndex).IndexOf(',') + 1;
						if (startIndex > 0 && name[startIndex] == ' ')
							name = name.Substring(0, startIndex) + name.Substring(startIndex).TrimStart();
					}
				}
				return name.Trim();
			}
			set
			{
				this.textName.Text = value;
			}
		}

		public bool DatePrefix
		{
			get
			{
				return this.checkDatePrefix.Checked;
			}
			set
			{
				// When the value changes this raises CheckStateChanged, which refreshes the
				// sample.
				this.checkDatePrefix.Checked = value;
			}
		}
	}
}
