/*
 * A user control that lists the entries of one alias in a virtual list and lets the user add,
 * edit, delete, sort and drag in entries. Setting Alias sets the row count, the footer and which
 * menu items are enabled. The list then raises NeedData for each row it draws, and aliasValuesData
 * fills that row from the entry at the same index. Edits go through modal forms, after which the
 * list's Count is set from the entries again. AddKey and DeleteKey raise ListChanged, and
 * selection changes update the Edit and Delete items and raise SelectionChanged.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Controls;
using SyviNia.Library;
using static SyviNia.Library.EyeCandy;
using System.Drawing;

namespace SyviNia.Analyzer.Display
{
	public class AliasFrame : Frame
	{
		public event EventHandler ListChanged;
		public event EventHandler SelectionChanged;

		private ViewColumn	viewColumn2;
		private ViewColumn	viewColumn3;
		private ViewColumn viewColumn4;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.Windows.Forms.ContextMenu contextMenu1;
		internal Controls.View	aliasValues;
		private System.Windows.Forms.MenuItem menuAdd;
		private System.Windows.Forms.MenuItem menuEdit;
		private System.Windows.Forms.MenuItem menuDelete;
		private System.ComponentModel.Container components = null;
		private Localizer			localizer;
		/// <summary>
		/// When true, each row takes its entry's own color instead of alternating stripes.
		/// </summary>
		private bool				colored;

		[System.ComponentModel.Browsable(true)]
		public Color				StripeColor = Color.CornflowerBlue;
		private Alias				alias;

		#region Data
		/// <summary>
		/// Orders entries by the clicked column: 0 compares keys, 1 compares the entries' string
		/// form, 2 compares value counts. The result is multiplied by direction, so -1 reverses it.
		/// Any other column, or an argument that is not an AliasEntry, yields 0 and the pair counts
		/// as equal.
		/// </summary>
		private class	AliasEntryComparer : IComparer
		{
			private int column;
			/// <summary>
			/// Defaults to 1, ascending, when the parameterless constructor is used.
			/// </summary>
			private int direction = 1;

			public AliasEntryComparer()
			{
			}

			public AliasEntryComparer(int column, int direction)
			{
				this.column = column;
				this.direction = direction;
			}

			public int Compare(object x, object y)
			{
				if(!(x is AliasEntry) || !(y is AliasEntry))
					return 0;

				switch(this.column)
				{
					case 0:
						return Comparer.Default.Compare(
							((AliasEntry)x).Key,
							((AliasEntry)y).Key
							) * direction;
					case 1:
						return Comparer.Default.Compare(
							((AliasEntry)x).ToString(),
							((AliasEntry)y).ToString()
							) * direction;
					case 2:
						return Comparer.Default.Compare(
							((AliasEntry)x).Values.Count,
							((AliasEntry)y).Values.Count
							) * direction;
				}

				return 0;
			}
		}
		#endregion

		/// <summary>
		/// Both collections are handed to ConfigureAliasForm by Configure; the owner fills them.
		/// </summary>
		public readonly Hashtable AllSummaries = new Hashtable();
		public Aliases AllAliases;

		public AliasFrame()
		{
			InitializeComponent();

			this.localizer = Analyzer.GetLocalizer("AliasFrame");
		}

		/// <summary> 
		/// Clean up any resources being used.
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
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
            this.viewColumn2 = new SyviNia.Controls.ViewColumn();
            this.viewColumn3 = new SyviNia.Controls.ViewColumn();
            this.viewColumn4 = new SyviNia.Controls.ViewColumn();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuAdd = new System.Windows.Forms.MenuItem();
            this.menuEdit = new System.Windows.Forms.MenuItem();
            this.menuDelete = new System.Windows.Forms.MenuItem();
            this.aliasValues = new SyviNia.Controls.View();
            this.SuspendLayout();
            // 
            // viewColumn2
            // 
            this.viewColumn2.ID = "Groups";
            this.viewColumn2.Text = "Groups";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = ((System.Drawing.StringFormatFlags)(System.Drawing.StringFormatFlags.NoWrap));
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn2.TextFormat = stringFormat1;
            this.viewColumn2.Width = 110;
            // 
            // viewColumn3
            // 
            this.viewColumn3.FillWidth = true;
            this.viewColumn3.ID = "Items";
            this.viewColumn3.Text = "Items";
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.FormatFlags = ((System.Drawing.StringFormatFlags)(System.Drawing.StringFormatFlags.NoWrap));
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn3.TextFormat = stringFormat2;
            this.viewColumn3.Width = 430;
            // 
            // viewColumn4
            // 
            this.viewColumn4.ID = "Count";
            this.viewColumn4.Text = "Count";
            stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat3.FormatFlags = ((System.Drawing.StringFormatFlags)(System.Drawing.StringFormatFlags.NoWrap));
            stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn4.TextFormat = stringFormat3;
            this.viewColumn4.Width = 35;
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuAdd,
            this.menuEdit,
            this.menuDelete});
            // 
            // menuAdd
            // 
            this.menuAdd.Enabled = false;
            this.menuAdd.Index = 0;
            this.menuAdd.Shortcut = System.Windows.Forms.Shortcut.Ins;
            this.menuAdd.Text = "Add";
            this.menuAdd.Click += new System.EventHandler(this.menuAdd_Click);
            // 
            // menuEdit
            // 
            this.menuEdit.Enabled = false;
            this.menuEdit.Index = 1;
            this.menuEdit.Shortcut = System.Windows.Forms.Shortcut.F2;
            this.menuEdit.Text = "Edit";
            this.menuEdit.Click += new System.EventHandler(this.menuEdit_Click);
            // 
            // menuDelete
            // 
            this.menuDelete.Enabled = false;
            this.menuDelete.Index = 2;
            this.menuDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.menuDelete.Text = "Delete";
            this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
            // 
            // aliasValues
            // 
            this.aliasValues.AllowDrop = true;
            this.aliasValues.BackColor = System.Drawing.SystemColors.Window;
            this.aliasValues.Columns.Add(this.viewColumn2);
            this.aliasValues.Columns.Add(this.viewColumn3);
            this.aliasValues.Columns.Add(this.viewColumn4);
            this.aliasValues.ContextMenu = this.contextMenu1;
            this.aliasValues.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aliasValues.ItemHeightMax = 40;
            this.aliasValues.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.aliasValues.Location = new System.Drawing.Point(0, 0);
            this.aliasValues.MultiSelect = true;
            this.aliasValues.Name = "aliasValues";
            this.aliasValues.OpacityColumnSort = 32;
            this.aliasValues.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.aliasValues.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.aliasValues.SelectedIndex = -1;
            this.aliasValues.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.aliasValues.ShowBorder = false;
            this.aliasValues.Size = new System.Drawing.Size(576, 376);
            this.aliasValues.TabIndex = 7;
            this.aliasValues.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.aliasValues_SelectionChanged);
            this.aliasValues.ColumnClicked += new SyviNia.Controls.ViewColumnClickedEventHandler(this.aliasValues_ColumnClicked);
            this.aliasValues.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.aliasValuesData);
            this.aliasValues.DoubleClick += new System.EventHandler(this.aliasValues_DoubleClick);
            this.aliasValues.DragDrop += new System.Windows.Forms.DragEventHandler(this.aliasValues_DragDrop);
            this.aliasValues.DragEnter += new System.Windows.Forms.DragEventHandler(this.aliasValues_DragEnter);
            this.aliasValues.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.aliasValues_KeyPress);
            // 
            // AliasFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.aliasValues);
            this.Name = "AliasFrame";
            this.Size = new System.Drawing.Size(576, 376);
            this.Load += new System.EventHandler(this.AliasFrame_Load);
            this.ResumeLayout(false);

		}
		#endregion

		[Description("Does this alias have color, as in Live, or not, as in Analyzer?")]
		public bool Colored
		{
			get
			{
				return this.colored;
			}
			set
			{
				this.colored = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public Alias Alias
		{
			get
			{
				return this.alias;
			}
			set
			{
				this.alias = value;

				// The virtual list shows exactly Count rows, so a null alias gives an empty list;
				// the footer is built from the same count.
				this.aliasValues.Count = this.alias == null ? 0 : this.alias.Entries.Count;

				this.aliasValues.Columns[0].Footer = this.localizer.GetFormat("ItemCount", this.aliasValues.Count);

				// Adding needs an alias to add into, while Edit and Delete also need a selected
				// row that lies within the entries.
				this.menuAdd.Enabled =
					this.alias != null;
				
				this.menuEdit.Enabled =
					this.menuDelete.Enabled = 
					this.ValidSelection;

			}
		}

		[System.ComponentModel.Browsable(false)]
		public AliasEntry AliasEntry
		{
			get
			{
				// Uses the single SelectedIndex and returns null when there is no alias or the
				// index is out of range, for example -1.
				if(this.alias != null && this.alias.Entries.Valid(this.aliasValues.SelectedIndex))
					return this.alias.Entries[this.aliasValues.SelectedIndex];
				else
					return null;
			}
		}

		public void Configure()
		{
			// Aliases are committed globally only when the dialog reports success.
			using(ConfigureAliasForm f = new ConfigureAliasForm(this.alias, this.AllSummaries, this.AllAliases))
				if(f.Execute(this.FindForm()))
					Analyzer.CommitAliases();
		}

		public void AddKey()
		{
			// New entries start with an empty key. The object handed to AliasForm is the one added
			// afterwards, not f.Entry.
			AliasEntry entry = null;
			if(this.alias is StringAlias)
				entry = new StringAliasEntry("");
			else if(this.alias is SubnetAlias)
				entry = new SubnetAliasEntry("");

			using(AliasForm f = new AliasForm(this.alias, entry))
				if(f.Execute(this.FindForm()))
				{
					if(this.alias is StringAlias)
						((StringAliasEntries)((StringAlias)this.alias).Entries).Add((StringAliasEntry)entry);
					else if(this.alias is SubnetAlias)
						((SubnetAliasEntries)((SubnetAlias)this.alias).Entries).Add((SubnetAliasEntry)entry);

					// Count is raised by one rather than re-read, and Invalidate repaints the
					// rows.
					aliasValues.Count++;
					this.aliasValues.Invalidate();

					this.OnListChanged();
				}
		}

		public void DeleteKey()
		{
			Localizer loc = Analyzer.GetLocalizer("Modules.Alias");

			if(MessageBox.Show(loc["ConfirmDeleteGroup"], loc["DeleteGroup"], MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				int [] sel = this.aliasValues.Selected.GetIndexes();

				// Indexes are sorted and removed from the highest down, so a removal never shifts
				// one still pending. Selecting {5, 2} removes 5 and then 2; removing 2 first would
				// move the old entry 5 to index 4.
				Array.Sort(sel);

				for(int i = sel.Length - 1; i >= 0; i--)
					if(this.alias.Entries.Valid(sel[i]))
						this.alias.Entries.RemoveAt(sel[i]);

				this.aliasValues.Selected.Clear();

				// Selection moves to the lowest deleted position if an entry now sits there,
				// otherwise to 0. With five entries, deleting only index 4 leaves index 4 invalid,
				// so the selection goes to 0.
				if(sel.Length > 0 && this.alias.Entries.Valid(sel[0]))
					this.aliasValues.SelectedIndex = sel[0];
				else
					this.aliasValues.SelectedIndex = 0;

				this.aliasValues.Count = this.alias.Entries.Count;

				this.OnListChanged();
			}
		}

		public void Edit()
		{
			if(this.alias is StringAlias)
			{
				if(this.alias.Entries.Valid(this.aliasValues.SelectedIndex))
				{
					// The form edits a clone, so Cancel leaves the stored entry untouched; on OK
					// the form's entry replaces that slot.
					AliasForm f = new AliasForm(this.alias, (StringAliasEntry)((StringAlias)this.alias).Entries[this.aliasValues.SelectedIndex].Clone());
					if(f.Execute(this.FindForm()))
					{
						((StringAlias)this.alias).Entries[this.aliasValues.SelectedIndex] = (StringAliasEntry)f.Entry;
					}
				}
			}else if(this.alias is SubnetAlias)
			{
				if(this.alias.Entries.Valid(this.aliasValues.SelectedIndex))
				{
					AliasForm f = new AliasForm(this.alias, (SubnetAliasEntry)((SubnetAlias)this.alias).Entries[this.aliasValues.SelectedIndex].Clone());
					if(f.Execute(this.FindForm()))
					{
						((SubnetAlias)this.alias).Entries[this.aliasValues.SelectedIndex] = (SubnetAliasEntry)f.Entry;
					}
				}
			}
		}

		public void AddValue()
		{
			string s = "";
			if(this.alias is StringAlias)
			{
				if(this.alias.Entries.Valid(this.aliasValues.SelectedIndex))
				{
					// s starts empty and is passed by ref, so it carries both the initial text and
					// what the user entered.
					if(InputDialog.StringInput(this.localizer["AddItem"], this.localizer["AddItemText"], ref s))
					{
						((StringAlias)this.alias).
							Entries[this.aliasValues.SelectedIndex].Values.Add(s);
					}
				}
			}else if(this.alias is SubnetAlias)
			{
				if(this.alias.Entries.Valid(this.aliasValues.SelectedIndex))
					if(InputDialog.StringInput(this.localizer["AddItem"], this.localizer["AddItemSubnet"], ref s))
					{
						// Any parse failure is caught and reported together with the entered text,
						// and nothing is added.
						try
						{
							((SubnetAlias)this.alias).
								Entries[this.aliasValues.SelectedIndex].Values.Add(Subnet.Parse(s));
						}
						catch
						{
							MessageBox.Show(this.localizer.GetFormat("RequireSubnetOrIP", s));
						}
					}
			}

			// Repaints so the Count column shows the new number of values.
			this.aliasValues.Invalidate();
		}

		public void EditColor()
		{
			using(ColorDialog f = new ColorDialog())
			{
				if(this.alias.Entries.Valid(this.aliasValues.SelectedIndex))
				{
					// The dialog opens on the entry's current color, and the new color is stored
					// only on OK.
					f.Color = ((StringAlias)this.alias).
						Entries[this.aliasValues.SelectedIndex].Color;

					if(f.ShowDialog(this.FindForm()) == DialogResult.OK)
					{
						((StringAlias)this.alias).
							Entries[this.aliasValues.SelectedIndex].Color = f.Color;
					}
				}
			}
		}

		public bool ValidSelection
		{
			get
			{
                return this.alias != null && this.alias.Entries.Valid(this.aliasValues.SelectedIndex);
			}
		}

		protected void OnListChanged()
		{
			// Both events are raised with null EventArgs.
			if(this.ListChanged != null)
				this.ListChanged(this, null);
		}

		protected void OnSelectionChanged()
		{
			if(this.SelectionChanged != null)
				this.SelectionChanged(this, null);
		}

		private void AliasFrame_Load(object sender, EventArgs e)
		{
			// The designer sets NoWrap on all three columns; this clears it for Groups and Items
			// so their text can wrap within ItemHeightMax, while Count stays on one line.
			aliasValues.Columns[0].TextFormat.FormatFlags &= ~StringFormatFlags.NoWrap;
			aliasValues.Columns[1].TextFormat.FormatFlags &= ~StringFormatFlags.NoWrap;
		}

		private void aliasValuesData(object sender, ViewNeedDataEventArgs e) 
		{ 
			AliasEntry alias = null;
			// Rows with no matching entry are left unfilled.
			if(this.alias != null && this.alias.Entries.Valid(e.Index))
				alias = this.alias.Entries[e.Index];

			if(alias != null)
			{
				e.Item[0] = alias.Key;
				e.Item[1] = alias.ToString();
				e.Item[2] = alias.Values.Count.ToString();
				// Uncolored rows alternate: even indexes are white and odd ones use Colors.Stripe,
				// so index 3 is striped.
				e.Item.BackColor = (this.Colored ? alias.Color : (e.Index % 2) == 0 ? Color.White : Colors.Stripe);
			}
		}

		private void		aliasValues_DoubleClick(object sender, EventArgs e)
		{
			this.Edit();
		}

		private void aliasValues_ColumnClicked(object sender, ViewColumnClickedEventArgs e)
		{
			// Sorting reorders the entries themselves, and because rows are fetched by index, the
			// display follows the new order.
			if(this.alias != null)
				this.alias.Entries.Sort(new AliasEntryComparer(e.ColumnIndex, e.SortDirection));
		}

		private void aliasValues_DragEnter(object sender, DragEventArgs e)
		{
			// Every drag is offered as a move; the payload is checked only on drop.
			e.Effect = DragDropEffects.Move;
		}

		private void aliasValues_DragDrop(object sender, DragEventArgs e)
		{
			// Only drops that carry a View are handled, and the first-column text of each selected
			// source row is what gets used.
			if(!e.Data.GetDataPresent(typeof(Controls.View)))
				return;

			Controls.View source = (Controls.View)e.Data.GetData(typeof(Controls.View));
			ViewHitTestInfo pt = this.aliasValues.HitTest(this.aliasValues.PointToClient(new Point(e.X, e.Y)));

			// A drop on an existing row appends the texts to that entry's values, for string
			// aliases only. A drop elsewhere builds a new entry whose key is the first text and
			// whose values are all the texts, and it is added after AliasForm confirms it.
			if(pt.Type == ViewHitTestType.Item)
			{
				foreach(int j in source.Selected)
				{
					if(source[j].ColumnCount > 0)
					{
						if(this.alias is StringAlias)
							((StringAlias)this.alias).
								Entries[pt.Index].Values.Add(source[j][0]);
					}
				}
			}else
			{
				StringCollection sc = new StringCollection();

				foreach(int j in source.Selected)
				{
					if(source[j].ColumnCount > 0)
						sc.Add(source[j][0]);
				}

				if(this.alias is StringAlias)
				{
					using(AliasForm f = new AliasForm(this.alias, new StringAliasEntry(sc[0], sc)))
						if(f.Execute(this.FindForm()))
							((StringAliasEntries)this.alias.Entries).Add((StringAliasEntry)f.Entry);
				}else if(this.alias is SubnetAlias)
				{
					using(AliasForm f = new AliasForm(this.alias, new SubnetAliasEntry(sc[0], sc)))
						if(f.Execute(this.FindForm()))
							((SubnetAliasEntries)this.alias.Entries).Add((SubnetAliasEntry)f.Entry);
				}
				// The count is re-read from the entries after the form closes.
				this.aliasValues.Count = this.alias == null ? 0 : this.alias.Entries.Count;
			}
		}

		private void aliasValues_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
		{
			// Edit and Delete follow whether the new selection points at a valid entry.
			this.menuEdit.Enabled =
				this.menuDelete.Enabled = 
				this.ValidSelection;

			this.OnSelectionChanged();
		}

		public void SetWatermark(Image watermark)
		{
			this.aliasValues.Watermark = watermark;
		}

		private void menuAdd_Click(object sender, EventArgs e)
		{
			this.AddKey();
		}

		private void menuEdit_Click(object sender, EventArgs e)
		{
			this.Edit();
		}

		private void menuDelete_Click(object sender, EventArgs e)
		{
			this.DeleteKey();
		}

		/// <summary>
		/// Resyncs the row count after the entries have changed outside this control.
		/// </summary>
		public override void Refresh()
		{
			base.Refresh();

			if(this.alias != null)
				this.aliasValues.Count = this.alias.Entries.Count;
		}

		private void aliasValues_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter opens the editor, just as a double-click does.
			if(e.KeyChar == '\r')
				this.Edit();
		}
	}
}
