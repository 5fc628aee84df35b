/*
 * Asks the user whether to merge or overwrite their items from a chosen file, and how to handle
 * matching names when merging. Execute fills the filename label through Restore, shows the form
 * modally, and then reads the dialogResult field. The three button handlers set that field before
 * closing the form. When the result is not Cancel, Commit turns the checked radio button into
 * mergeMatchAction, and then the Merge or Overwrite hook runs. Both hooks are empty here, so a
 * subclass supplies the real work. FileNameAndPath must be set before Execute for the label to
 * show it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Common.Display
{
	public class MergeFromFileDialog : Dialog
	{
		private System.Windows.Forms.Panel clientPanel;
		private System.Windows.Forms.Panel bottomPanel;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Button buttonMerge;
		private System.Windows.Forms.Button buttonOverwrite;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Panel panelClient;
		private System.Windows.Forms.Label labelFilename;
		private System.Windows.Forms.Label labelOptions;
		protected string fileNameAndPath;
		protected MergeMatchAction mergeMatchAction;
		private System.Windows.Forms.RadioButton radioReplaceWithNew;
		private System.Windows.Forms.RadioButton radioKeepAndAddNew;
		private System.Windows.Forms.RadioButton radioKeepAndDiscard;
		private System.Windows.Forms.Label labelMatchAction;
		private System.Windows.Forms.Label labelMatchActionInfo;
		private System.Windows.Forms.Label labelFileInfo;
		private System.Windows.Forms.Label labelOptionsTitle;
		private System.Windows.Forms.Label labelOptionsMerge;
		private System.Windows.Forms.Label labelOptionsOverwrite;

		public string FileNameAndPath {
			get { return fileNameAndPath; }
			set { fileNameAndPath = value; }
		}

		/// <summary>
		/// Execute calls this before the form is shown, so a path set afterwards is not displayed
		/// until the next Execute.
		/// </summary>
		public virtual void Restore() {
			labelFilename.Text = fileNameAndPath;
		}

		/// <summary>
		/// The radio buttons are tested in order, and if none is checked, mergeMatchAction keeps
		/// its previous value. This runs for Overwrite as well as Merge.
		/// </summary>
		public virtual void Commit() {
			if(radioKeepAndDiscard.Checked) {
				mergeMatchAction = MergeMatchAction.KeepExistingDiscardNew;
			} else if(radioKeepAndAddNew.Checked) {
				mergeMatchAction = MergeMatchAction.KeepExistingAddNew;
			} else if(radioReplaceWithNew.Checked) {
				mergeMatchAction = MergeMatchAction.ReplaceExistingWithNew;
			}
		}

		public virtual void Merge() {}
		public virtual void Overwrite() {}

		/// <summary>
		/// Default dialog result value.
		/// </summary>
		protected MergeDialogResult dialogResult = MergeDialogResult.Cancel;

		public MergeFromFileDialog() {
			InitializeComponent();
		}

		public void Execute() {
			Restore();

			// Resetting the field keeps a result from an earlier run from triggering Merge or
			// Overwrite when the window is closed without a button.
			dialogResult = MergeDialogResult.Cancel;
			ShowDialog();

			// Only the three button handlers set this field. Closing any other way leaves it at
			// Cancel, set before the dialog is shown.
			if( dialogResult != MergeDialogResult.Cancel ) {
				Commit();
				switch(dialogResult) {
					case MergeDialogResult.Merge:
						Merge();
						break;
					case MergeDialogResult.Overwrite:
						Overwrite();
						break;
				}
			}
		}

		private void InitializeComponent()
		{
			this.clientPanel = new System.Windows.Forms.Panel();
			this.panelClient = new System.Windows.Forms.Panel();
			this.labelOptionsTitle = new System.Windows.Forms.Label();
			this.labelOptionsMerge = new System.Windows.Forms.Label();
			this.labelOptionsOverwrite = new System.Windows.Forms.Label();
			this.labelMatchAction = new System.Windows.Forms.Label();
			this.radioReplaceWithNew = new System.Windows.Forms.RadioButton();
			this.radioKeepAndAddNew = new System.Windows.Forms.RadioButton();
			this.radioKeepAndDiscard = new System.Windows.Forms.RadioButton();
			this.labelMatchActionInfo = new System.Windows.Forms.Label();
			this.labelFilename = new System.Windows.Forms.Label();
			this.labelOptions = new System.Windows.Forms.Label();
			this.labelFileInfo = new System.Windows.Forms.Label();
			this.bottomPanel = new System.Windows.Forms.Panel();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOverwrite = new System.Windows.Forms.Button();
			this.buttonMerge = new System.Windows.Forms.Button();
			this.clientPanel.SuspendLayout();
			this.panelClient.SuspendLayout();
			this.bottomPanel.SuspendLayout();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.panelClient);
			this.clientPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.clientPanel.Location = new System.Drawing.Point(0, 0);
			this.clientPanel.Name = "clientPanel";
			this.clientPanel.Padding = new System.Windows.Forms.Padding(8);
			this.clientPanel.Size = new System.Drawing.Size(602, 304);
			this.clientPanel.TabIndex = 0;
			// 
			// panelClient
			// 
			this.panelClient.Controls.Add(this.labelOptionsTitle);
			this.panelClient.Controls.Add(this.labelOptionsMerge);
			this.panelClient.Controls.Add(this.labelOptionsOverwrite);
			this.panelClient.Controls.Add(this.labelMatchAction);
			this.panelClient.Controls.Add(this.radioReplaceWithNew);
			this.panelClient.Controls.Add(this.radioKeepAndAddNew);
			this.panelClient.Controls.Add(this.radioKeepAndDiscard);
			this.panelClient.Controls.Add(this.labelMatchActionInfo);
			this.panelClient.Controls.Add(this.labelFilename);
			this.panelClient.Controls.Add(this.labelOptions);
			this.panelClient.Controls.Add(this.labelFileInfo);
			this.panelClient.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelClient.Location = new System.Drawing.Point(8, 8);
			this.panelClient.Name = "panelClient";
			this.panelClient.Padding = new System.Windows.Forms.Padding(8);
			this.panelClient.Size = new System.Drawing.Size(586, 288);
			this.panelClient.TabIndex = 1;
			// 
			// labelOptionsTitle
			// 
			this.labelOptionsTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelOptionsTitle.Location = new System.Drawing.Point(8, 8);
			this.labelOptionsTitle.Name = "labelOptionsTitle";
			this.labelOptionsTitle.Size = new System.Drawing.Size(248, 23);
			this.labelOptionsTitle.TabIndex = 9;
			this.labelOptionsTitle.Text = "Merge or Overwrite?";
			// 
			// labelOptionsMerge
			// 
			this.labelOptionsMerge.Location = new System.Drawing.Point(8, 112);
			this.labelOptionsMerge.Name = "labelOptionsMerge";
			this.labelOptionsMerge.Size = new System.Drawing.Size(568, 23);
			this.labelOptionsMerge.TabIndex = 0;
			this.labelOptionsMerge.Text = "- Merge the <items> in this file with your existing <items>?";
			// 
			// labelOptionsOverwrite
			// 
			this.labelOptionsOverwrite.Location = new System.Drawing.Point(8, 135);
			this.labelOptionsOverwrite.Name = "labelOptionsOverwrite";
			this.labelOptionsOverwrite.Size = new System.Drawing.Size(568, 23);
			this.labelOptionsOverwrite.TabIndex = 0;
			this.labelOptionsOverwrite.Text = "- Overwrite your existing <items> with the <items> in this file?";
			// 
			// labelMatchAction
			// 
			this.labelMatchAction.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMatchAction.Location = new System.Drawing.Point(8, 168);
			this.labelMatchAction.Name = "labelMatchAction";
			this.labelMatchAction.Size = new System.Drawing.Size(320, 16);
			this.labelMatchAction.TabIndex = 8;
			this.labelMatchAction.Text = "Merge action for matching <items> (merge only)";
			// 
			// radioReplaceWithNew
			// 
			this.radioReplaceWithNew.Location = new System.Drawing.Point(16, 256);
			this.radioReplaceWithNew.Name = "radioReplaceWithNew";
			this.radioReplaceWithNew.Size = new System.Drawing.Size(560, 24);
			this.radioReplaceWithNew.TabIndex = 7;
			this.radioReplaceWithNew.Text = "Replace existing <item> with new <item>";
			// 
			// radioKeepAndAddNew
			// 
			this.radioKeepAndAddNew.Checked = true;
			this.radioKeepAndAddNew.Location = new System.Drawing.Point(16, 239);
			this.radioKeepAndAddNew.Name = "radioKeepAndAddNew";
			this.radioKeepAndAddNew.Size = new System.Drawing.Size(560, 16);
			this.radioKeepAndAddNew.TabIndex = 6;
			this.radioKeepAndAddNew.TabStop = true;
			this.radioKeepAndAddNew.Text = "Keep existing <item> AND add new <item> (name of new <item> will be modified)";
			// 
			// radioKeepAndDiscard
			// 
			this.radioKeepAndDiscard.Location = new System.Drawing.Point(16, 216);
			this.radioKeepAndDiscard.Name = "radioKeepAndDiscard";
			this.radioKeepAndDiscard.Size = new System.Drawing.Size(560, 16);
			this.radioKeepAndDiscard.TabIndex = 5;
			this.radioKeepAndDiscard.Text = "Keep existing <item> (and discard new item)";
			// 
			// labelMatchActionInfo
			// 
			this.labelMatchActionInfo.Location = new System.Drawing.Point(8, 192);
			this.labelMatchActionInfo.Name = "labelMatchActionInfo";
			this.labelMatchActionInfo.Size = new System.Drawing.Size(568, 16);
			this.labelMatchActionInfo.TabIndex = 4;
			this.labelMatchActionInfo.Text = "If the name of an <item> in this file matches the name of one of your existing <i" +
				"tems>, then:";
			// 
			// labelFilename
			// 
			this.labelFilename.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelFilename.Location = new System.Drawing.Point(24, 57);
			this.labelFilename.Name = "labelFilename";
			this.labelFilename.Size = new System.Drawing.Size(552, 25);
			this.labelFilename.TabIndex = 2;
			this.labelFilename.Text = "MyDocs\\Items\\MyItems.Items";
			// 
			// labelOptions
			// 
			this.labelOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelOptions.Location = new System.Drawing.Point(8, 87);
			this.labelOptions.Name = "labelOptions";
			this.labelOptions.Size = new System.Drawing.Size(560, 17);
			this.labelOptions.TabIndex = 3;
			this.labelOptions.Text = "Do you want to:";
			// 
			// labelFileInfo
			// 
			this.labelFileInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelFileInfo.Location = new System.Drawing.Point(8, 33);
			this.labelFileInfo.Name = "labelFileInfo";
			this.labelFileInfo.Size = new System.Drawing.Size(570, 23);
			this.labelFileInfo.TabIndex = 1;
			this.labelFileInfo.Text = "You have selected the following <Items> file:";
			// 
			// bottomPanel
			// 
			this.bottomPanel.Controls.Add(this.buttonPanel);
			this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bottomPanel.Location = new System.Drawing.Point(0, 304);
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Size = new System.Drawing.Size(602, 40);
			this.bottomPanel.TabIndex = 1;
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.buttonCancel);
			this.buttonPanel.Controls.Add(this.buttonOverwrite);
			this.buttonPanel.Controls.Add(this.buttonMerge);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonPanel.Location = new System.Drawing.Point(352, 0);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(250, 40);
			this.buttonPanel.TabIndex = 0;
			// 
			// buttonCancel
			// 
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.Location = new System.Drawing.Point(168, 8);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOverwrite
			// 
			this.buttonOverwrite.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonOverwrite.Location = new System.Drawing.Point(88, 8);
			this.buttonOverwrite.Name = "buttonOverwrite";
			this.buttonOverwrite.Size = new System.Drawing.Size(75, 23);
			this.buttonOverwrite.TabIndex = 1;
			this.buttonOverwrite.Text = "&Overwrite";
			this.buttonOverwrite.Click += new System.EventHandler(this.buttonOverwrite_Click);
			// 
			// buttonMerge
			// 
			this.buttonMerge.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonMerge.Location = new System.Drawing.Point(8, 8);
			this.buttonMerge.Name = "buttonMerge";
			this.buttonMerge.Size = new System.Drawing.Size(75, 23);
			this.buttonMerge.TabIndex = 0;
			this.buttonMerge.Text = "&Merge";
			this.buttonMerge.Click += new System.EventHandler(this.buttonMerge_Click);
			// 
			// MergeFromFileDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(602, 344);
			this.Controls.Add(this.clientPanel);
			this.Controls.Add(this.bottomPanel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "MergeFromFileDialog";
			this.Text = "Merge <Items> From File";
			this.clientPanel.ResumeLayout(false);
			this.panelClient.ResumeLayout(false);
			this.bottomPanel.ResumeLayout(false);
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void buttonMerge_Click(object sender, System.EventArgs e)
		{
			dialogResult = MergeDialogResult.Merge;
			Close();
		}

		private void buttonOverwrite_Click(object sender, System.EventArgs e)
		{
			dialogResult = MergeDialogResult.Overwrite;
			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			dialogResult = MergeDialogResult.Cancel;
			Close();
		}
	}
}
