using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using SyviNia.Common.Display;
using SyviNia.Database;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Picks storages to open: the user chooses a folder, and the storages found there (the
	/// folder itself, or its sub-folders that are storages) are listed, all ticked.
	/// </summary>
	public class StorageOpenDialog : OkCancelDialog
	{
		private TextBox folderBox;
		private Button browseButton;
		private CheckedListBox storageList;

		public StorageOpenDialog()
		{
			InitializeComponent();
			Analyzer.Localize(this);
		}

		/// <summary>
		/// The locations of the ticked storages.
		/// </summary>
		public string[] GetSelectedStorages()
		{
			List<string> locations = new List<string>();
			foreach (object item in storageList.CheckedItems)
				locations.Add((string)item);
			return locations.ToArray();
		}

		private void Search(string folder)
		{
			// The list is cleared before the existence check, so a path that names nothing leaves
			// it empty rather than still showing the previous folder's storages.
			storageList.Items.Clear();
			if (!Directory.Exists(folder) && !File.Exists(folder))
				return;

			// A path that is itself a storage is listed alone and its sub-folders are not
			// searched. File.Exists lets a storage given as a file path pass the check above.
			if (Storage.IsStorage(folder))
			{
				storageList.Items.Add(folder, true);
				return;
			}

			// Only the direct sub-folders are examined, one level deep.
			if (Directory.Exists(folder))
				foreach (string sub in Directory.GetDirectories(folder))
					if (Storage.IsStorage(sub))
						storageList.Items.Add(sub, true);
		}

		private void BrowseButton_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog browser = new FolderBrowserDialog())
			{
				browser.SelectedPath = folderBox.Text;
				if (browser.ShowDialog(this) == DialogResult.OK)
				{
					folderBox.Text = browser.SelectedPath;
					Search(browser.SelectedPath);
				}
			}
		}

		private void FolderBox_Leave(object sender, EventArgs e)
		{
			Search(folderBox.Text.Trim());
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);
			// A folder with no storages, or one whose storages are all unticked, cannot be
			// confirmed.
			if (storageList.CheckedItems.Count == 0)
				e.Append("No storage is selected");
		}

		private void InitializeComponent()
		{
			this.folderBox = new TextBox();
			this.browseButton = new Button();
			this.storageList = new CheckedListBox();
			//
			// folderBox
			//
			this.folderBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.folderBox.Location = new Point(8, 8);
			this.folderBox.Name = "folderBox";
			this.folderBox.Size = new Size(300, 20);
			this.folderBox.Leave += new EventHandler(this.FolderBox_Leave);
			//
			// browseButton
			//
			this.browseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.browseButton.Location = new Point(314, 6);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new Size(75, 23);
			this.browseButton.Text = "Browse...";
			this.browseButton.Click += new EventHandler(this.BrowseButton_Click);
			//
			// storageList
			//
			this.storageList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			this.storageList.CheckOnClick = true;
			this.storageList.IntegralHeight = false;
			this.storageList.Location = new Point(8, 36);
			this.storageList.Name = "storageList";
			this.storageList.Size = new Size(381, 200);

			this.clientPanel.Controls.Add(this.folderBox);
			this.clientPanel.Controls.Add(this.browseButton);
			this.clientPanel.Controls.Add(this.storageList);
			this.ClientSize = new Size(400, 300);
			this.Name = "StorageOpenDialog";
			this.Text = "Open Storage";
		}
	}
}
