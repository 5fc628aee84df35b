/*
 * Lists storage locations with check boxes and lets the user pick one or, with MultiSelect on,
 * several. The path list storages, the selection bits and the items cache share indexes, and the
 * view pulls row text and check states from them on demand. Assigning Storages or calling
 * UpdateStorageViewCount rebuilds the bits and cache and clears the selection, so
 * SelectedLocations must be set afterwards. The toolbar checks all, checks none, inverts, or adds
 * a new storage through a creation dialog.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Common.Display;
using SyviNia.Common;
using SyviNia.Analyzer.Resources;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Summary description for SelectStorageFrame.
	/// </summary>
	public class SelectStorageFrame : Common.Display.Frame
	{
		private System.ComponentModel.IContainer components;
		private SyviNia.Controls.CheckView storageView;
		private SyviNia.Controls.ViewColumn storagesColumn;
		private SyviNia.Controls.ViewColumn itemColumn;
		private SyviNia.Controls.BorderPanel borderPanel;
		private SyviNia.Controls.SpyBar storageSpyBar;
		private System.Windows.Forms.ToolStripButton All;
		private System.Windows.Forms.ToolStripButton None;
		private System.Windows.Forms.ToolStripButton Invert;
		private System.Windows.Forms.ToolStripSeparator storageToolStripSeparator;
		private System.Windows.Forms.ToolStripButton AddStorage;
private SyviNia.Controls.ViewColumn sizeColumn;
		/// <summary>
		/// Cached details per storage path, the same length as storages; an entry stays null when
		/// reading it threw.
		/// </summary>
		private StorageInfo[] items ;
		private TaskStorages storages ;
		/// <summary>
		/// One bit per storage path, true when checked; it is rebuilt with all bits clear whenever
		/// the list is rebuilt.
		/// </summary>
		private BitArray selection ;
		/// <summary>
		/// False by default, which matches the radio style set in InitializeComponent; when false,
		/// a click clears every other bit.
		/// </summary>
		private bool multiSelect ;

		#region Constructors

		public SelectStorageFrame()
		{
			InitializeComponent();
			if (!this.DesignMode) storages = new TaskStorages ();

			// Image

			if (SyviNia.Common.Icons.Toolbar != null)
            {
				storageSpyBar.Items["All"].Image = SyviNia.Common.Icons.Toolbar.GetImage("SelectAll") ;
				storageSpyBar.Items["None"].Image = SyviNia.Common.Icons.Toolbar.GetImage("SelectNone") ;
				storageSpyBar.Items["Invert"].Image = SyviNia.Common.Icons.Toolbar.GetImage("SelectInvert") ;
				storageSpyBar.Items["AddStorage"].Image = SyviNia.Common.Icons.Toolbar.GetImage("Storage") ;
				storageView.Images = SyviNia.Common.Icons.Toolbar.ImageList ;
			}
		}

		#endregion  



		#region Dispose 

		protected override void Dispose( bool disposing )
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		#endregion  


		public bool ShowBorder
		{
			get
			{
				return borderPanel.Padding.All != 0 ;
			}
			set
			{
				borderPanel.Padding = new System.Windows.Forms.Padding (value ? 1 : 0) ;
			}
		}
	

		# region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			StringFormat stringFormat1 = new StringFormat();
			StringFormat stringFormat2 = new StringFormat();
			StringFormat stringFormat3 = new StringFormat();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectStorageFrame));
			this.storageView = new SyviNia.Controls.CheckView();
			this.storagesColumn = new SyviNia.Controls.ViewColumn();
			this.itemColumn = new SyviNia.Controls.ViewColumn();
			this.sizeColumn = new SyviNia.Controls.ViewColumn();
			this.borderPanel = new SyviNia.Controls.BorderPanel();
			this.storageSpyBar = new SyviNia.Controls.SpyBar();
			this.All = new System.Windows.Forms.ToolStripButton();
			this.None = new System.Windows.Forms.ToolStripButton();
			this.Invert = new System.Windows.Forms.ToolStripButton();
			this.storageToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.AddStorage = new System.Windows.Forms.ToolStripButton();
			this.borderPanel.SuspendLayout();
			this.storageSpyBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// storageView
			// 
			this.storageView.BackColor = System.Drawing.SystemColors.Window;
			this.storageView.Columns.Add(this.storagesColumn);
			this.storageView.Columns.Add(this.itemColumn);
			this.storageView.Columns.Add(this.sizeColumn);
			this.storageView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.storageView.IsRadio = true;
			this.storageView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.storageView.Location = new System.Drawing.Point(1, 26);
			this.storageView.Name = "storageView";
			this.storageView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.storageView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.storageView.SelectedIndex = -1;
			this.storageView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.storageView.ShowBorder = false;
			this.storageView.ShowFooter = false;
			this.storageView.Size = new System.Drawing.Size(454, 285);
			this.storageView.TabIndex = 5;
			this.storageView.StateClicked += new SyviNia.Controls.ViewStateClickedEventHandler(this.storageView_StateClicked);
			this.storageView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.storageView_NeedData);
			this.storageView.NeedCheckState += new SyviNia.Controls.NeedCheckStateEventHandler(this.storageView_NeedCheckState);
			// 
			// storagesColumn
			// 
			this.storagesColumn.FillWidth = true;
			this.storagesColumn.ID = "Storages";
			this.storagesColumn.Text = "Storages";
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.storagesColumn.TextFormat = stringFormat1;
			this.storagesColumn.Width = 453;
			// 
			// itemColumn
			// 
			this.itemColumn.ID = "Items";
			this.itemColumn.Text = "Items";
			stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.itemColumn.TextFormat = stringFormat2;
			this.itemColumn.Visible = false;
			this.itemColumn.Width = 100;
			// 
			// sizeColumn
			// 
			this.sizeColumn.ID = "Size";
			this.sizeColumn.Text = "Size";
			stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.sizeColumn.TextFormat = stringFormat3;
			this.sizeColumn.Visible = false;
			this.sizeColumn.Width = 100;
			// 
			// borderPanel
			// 
			this.borderPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.borderPanel.Controls.Add(this.storageView);
			this.borderPanel.Controls.Add(this.storageSpyBar);
			this.borderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.borderPanel.Location = new System.Drawing.Point(0, 0);
			this.borderPanel.Name = "borderPanel";
			this.borderPanel.Padding = new System.Windows.Forms.Padding(1);
			this.borderPanel.Size = new System.Drawing.Size(456, 312);
			this.borderPanel.TabIndex = 6;
			// 
			// storageSpyBar
			// 
			this.storageSpyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.storageSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.All,
            this.None,
            this.Invert,
            this.storageToolStripSeparator,
            this.AddStorage});
			this.storageSpyBar.Location = new System.Drawing.Point(1, 1);
			this.storageSpyBar.Name = "storageSpyBar";
			this.storageSpyBar.Size = new System.Drawing.Size(454, 25);
			this.storageSpyBar.TabIndex = 7;
			this.storageSpyBar.Text = "spyBar1";
			this.storageSpyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.storageSpyBar_ItemClicked);
			// 
			// All
			// 
			this.All.Image = ((System.Drawing.Image)(resources.GetObject("All.Image")));
			this.All.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.All.Name = "All";
			this.All.Size = new System.Drawing.Size(41, 22);
			this.All.Text = "All";
			// 
			// None
			// 
			this.None.Image = ((System.Drawing.Image)(resources.GetObject("None.Image")));
			this.None.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.None.Name = "None";
			this.None.Size = new System.Drawing.Size(56, 22);
			this.None.Text = "None";
			// 
			// Invert
			// 
			this.Invert.Image = ((System.Drawing.Image)(resources.GetObject("Invert.Image")));
			this.Invert.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Invert.Name = "Invert";
			this.Invert.Size = new System.Drawing.Size(57, 22);
			this.Invert.Text = "Invert";
			// 
			// storageToolStripSeparator
			// 
			this.storageToolStripSeparator.Name = "storageToolStripSeparator";
			this.storageToolStripSeparator.Size = new System.Drawing.Size(6, 25);
			// 
			// AddStorage
			// 
			this.AddStorage.Image = ((System.Drawing.Image)(resources.GetObject("AddStorage.Image")));
			this.AddStorage.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.AddStorage.Name = "AddStorage";
			this.AddStorage.Size = new System.Drawing.Size(49, 22);
			this.AddStorage.Text = "Add";
			// 
			// SelectStorageFrame
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.borderPanel);
			this.Name = "SelectStorageFrame";
			this.Size = new System.Drawing.Size(456, 312);
			this.borderPanel.ResumeLayout(false);
			this.borderPanel.PerformLayout();
			this.storageSpyBar.ResumeLayout(false);
			this.storageSpyBar.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion  



		#region Event Handlers 

		private void storageView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
		{
			// An entry is null when StorageInfo could not be built for that path, so the row falls
			// back to the file name with dashes for records and size.
			StorageInfo storageInfo = items[e.Index];
			storageView.Stripe(e, SyviNia.Library.EyeCandy.Colors.Stripe);

			if (storageInfo == null)
			{
				e.Item[0] = System.IO.Path.GetFileName(storages[e.Index]);
				e.Item[1] = "-";
				e.Item[2] = "-";
				e.Item.Image = SyviNia.Common.Icons.Toolbar["Storage"];
				return;
			}

			e.Item[0] = System.IO.Path.GetFileName(storageInfo.Name);
			// A value of -1 shows as a dash. Otherwise records get group separators, for example
			// 12345 becomes 12,345 under an English culture, and size goes through Metrics.ToSize.
			e.Item[1] = storageInfo.Records == -1 ? "-" : storageInfo.Records.ToString ("n0");
			e.Item[2] = storageInfo.Size == -1 ? "-" :  Metrics.ToSize (storageInfo.Size);

			e.Item.Image = SyviNia.Common.Icons.Toolbar["Storage"];
		}



		private void storageView_NeedCheckState(object sender, SyviNia.Controls.NeedCheckStateEventArgs e)
		{
			e.State = selection [e.Index];
		}

		private void storageView_StateClicked(object sender, SyviNia.Controls.ViewStateClickedEventArgs e)
		{
			// Every bit is cleared before the toggle, so the toggle always sets the clicked bit to
			// true: the clicked row ends up the only checked one, even if it was already checked.
			if (!this.multiSelect) selection.SetAll (false);
			selection [e.ItemIndex] = !selection[e.ItemIndex] ;
		}

		#endregion  	
		


		#region Public Properties 

		[Browsable(false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public TaskStorages Storages
		{
			get 
			{
				return storages ;
			}
			set 
			{
				// The existing collection is refilled instead of replaced, so the getter keeps
				// returning the same instance. Passing that same instance in would empty it at
				// Clear before the copy, which is why callers pass a clone.
				storages.Clear ();
				foreach (string storage in value) storages.Add (storage);
				// Rebuilding the bits drops any previous selection; SelectedLocations must be set
				// after this.
				selection = new BitArray (storages.Count) ;
				items = new StorageInfo[storages.Count] ;

				for (int index = 0; index < items.Length; index++)
				{
					try
					{
						// A failure to read a storage is swallowed, leaving a null entry that
						// NeedData renders with dashes.
						items[index] = new StorageInfo(storages[index], false);
					}
					catch{}
				}

				storageView.Count = storages.Count ;
			}
		}	

		public void UpdateStorageViewCount ()
		{
			// Rebuilds bits and cache for the current contents of storages, for callers that
			// changed the collection through the getter; like the setter, it clears the selection.
			selection = new BitArray (storages.Count) ;
			items = new StorageInfo[storages.Count] ;

			for (int index = 0; index < items.Length; index++)
			{
				try
				{
					items[index] = new StorageInfo(storages[index], false);
				}
				catch{}
			}

			storageView.Count = storages.Count ;
		}


	
		[Browsable(false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public SyviNia.Database.Storage[] SelectedStorages
		{
			get 
			{	
				ArrayList view = new ArrayList () ;

				for (int index = 0 ; index < selection.Length ; index++)
				{
					// Each checked path is turned into a storage object through Analyzer.Storages,
					// in list order.
					if (selection[index]) view.Add (Analyzer.Storages[storages[index]]);
				}

                return (SyviNia.Database.Storage[])view.ToArray (typeof(SyviNia.Database.Storage));
			}
		}
	


		[Browsable(false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public string[] SelectedLocations
		{
			get 
			{	
				ArrayList view = new ArrayList () ;

				for (int index = 0 ; index < selection.Length ; index++)
				{
					if (selection[index]) view.Add (storages[index]);
				}

				return (string[])view.ToArray (typeof (string));
			}
			set 
			{
				// Null clears every bit. Any other array only sets bits for paths found in the
				// list, leaving earlier checks in place and skipping unknown paths.
				if (value == null)
				{
					selection.SetAll (false);
					return;
				}
				else foreach (string location in value)
				{
					int index = storages.IndexOf (location) ;
					if (index > -1) selection[index] = true ;
				}
			}
		}
	

		public bool MultiSelect
		{
			get 
			{
				return multiSelect ;
			}
			set 
			{
				multiSelect = value ;
				storageView.IsRadio = !value;
			}
		}
	

		public bool ShowSpyBar 
		{
			set {storageSpyBar.Visible = value;}
		}

		public bool ShowSpyBarAddButtonOnly
		{
			set 
			{
				storageSpyBar.Items ["All"].Visible =  !value ;
				storageSpyBar.Items ["None"].Visible =  !value ;
				storageSpyBar.Items ["Invert"].Visible =  !value ;
				storageSpyBar.Items ["AddStorage"].Visible =  value ;
			}
		}

		public bool ShowSpyBarAllButtons
		{
			set 
			{
				storageSpyBar.Items ["All"].Visible =  value ;
				storageSpyBar.Items ["None"].Visible =  value ;
				storageSpyBar.Items ["Invert"].Visible =  value ;
				storageSpyBar.Items ["AddStorage"].Visible =  value ;
			}
		}

		public bool IsTask
		{
			// ShowMultiSelectButtons also toggles the separator, so whichever of the two setters
			// runs last decides whether it shows.
			set {AddStorage.Visible = storageToolStripSeparator.Visible = value;}
		}

		public bool ShowMultiSelectButtons
		{
			set 
			{
				Invert.Visible = value;
				None.Visible = value;
				All.Visible = value;
				storageToolStripSeparator.Visible = value;
			}
		}

		#endregion 



		private void storageSpyBar_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			string n = e.ClickedItem.Name;

			switch (n)
			{
				case "All" :
                    for (int index = 0; index < selection.Length; selection[index++] = true) ;
					break ;

				case "None" :
                    for (int index = 0; index < selection.Length; selection[index++] = false) ;
					break ;

				case "Invert" :
					for (int index = 0 ; index < selection.Length ; index++)
					{
						selection[index] = !selection[index] ;
					}

					break ;

				case "AddStorage" :
					
					AddNewStorage () ;
					
					break ;
			}

			// Repainting makes the view ask NeedCheckState again, so the changed bits appear.
			storageView.Invalidate () ;
		}

		private void AddNewStorage ()
		{
			CreateStorageLocation file = new CreateStorageLocation(true) ;

			if (file.Execute ())
			{
				// When the dialog's date-prefix option is on, the name gets the prefix before
				// being joined to the Storages folder path.
				string name = file.DatePrefix ? "?d " + file.StorageName : file.StorageName ;
				string filename = System.IO.Path.Combine (Analyzer.Paths["Storages"], name) ;
				if (multiSelect)
				{
					if (filename != null && filename != string.Empty)
					{
						// The current selection is captured before Storages is assigned, because
						// that assignment clears every bit; it is then reapplied with the new path
						// added.
						ArrayList selection = new ArrayList (this.SelectedLocations);
						if (!storages.Contains(filename))
						{
							storages.Add (filename);
							this.Storages = (TaskStorages)storages.Clone ();
						}
						selection.Add (filename);
						this.SelectedLocations = (string[])selection.ToArray (typeof (string));
					}
				}
				else AddNonMultiStorage (filename);
			}
		}

		public void AddNonMultiStorage (string storage)
		{
			if (storage != null && storage != string.Empty)
			{
				if (!storages.Contains(storage))
				{
					storages.Add (storage);
					this.Storages = (TaskStorages)storages.Clone ();
				}
				// Other bits are cleared first so the storage is the only selected entry.
				selection.SetAll (false);
				this.SelectedLocations = new string[] {storage} ;
			}
		}

	} 	
}
