/*
 * Edits one alias group: a group name plus a list of values that are plain strings or Subnet
 * objects, depending on the kind of alias. Restore loads the name and values into the dialog,
 * OnValidate checks the name, and Commit writes the name back. Value changes go straight into
 * entry.Values as the user works, from the context menu, the toolbar, the item keys and the paste
 * handler. A search filter copies matching values into a second list, and the useSearchList flag
 * chooses which list the virtual view reads. Each change reruns the filter while it is active and
 * then calls RefreshUI, so row numbers match the list being shown.
 */
namespace SyviNia.Analyzer.Display
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Net;
	using System.Text;
	using System.Windows.Forms;

	using SyviNia.Common;
	using SyviNia.Common.Display;
	using SyviNia.Library;

	/// <summary>
	/// Built on OkCancelDialog, which provides lowerPanel, clientPanel, buttonsPanel and buttonOk
	/// and calls the overridden OnValidate, Restore and Commit.
	/// </summary>
	public class AliasForm : OkCancelDialog
	{
		#region Build in code

		private ContextMenu contextMenu1;
		private MenuItem add;
		private MenuItem edit;
		private MenuItem delete;
		private MenuItem menuItem4;
		private MenuItem copy;
		private MenuItem paste;
		private ColorDialog colorDialog1;
		private Button colorButton;
		private TextBox keyName;
		private Label Group;
		private Panel panel1;
		private Panel panel2;
		private SyviNia.Controls.SpyBar spyBar;
		private ToolStripButton AddButton;
		private ToolStripButton EditButton;
		private ToolStripButton DeleteButton;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton CopyButton;
		private ToolStripDropDownButton AddSubnetToolStripDropDownButton;
		private ToolStripMenuItem addIPToolStripMenuItem;
		private ToolStripMenuItem addSubnetToolStripMenuItem;
		private SyviNia.Controls.View itemsView;
		private SyviNia.Controls.ViewColumn values;
		internal SyviNia.Controls.SpyBar findSpyBar;
		private ToolStripLabel findLabel;
		internal ToolStripTextBox findText;
		private ToolStripButton Find;
		private ToolStripButton Clear;
		private MenuItem menuItem2;
		private MenuItem move;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton MoveButton;
		private ToolStripButton PasteButton;

		/// <summary>
		/// The toolbar buttons have no Click handlers of their own; spyBar_ItemClicked sends each
		/// one to its handler by Name. The context menu items share the same handlers.
		/// </summary>
		private void InitializeComponent()
		{
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.add = new System.Windows.Forms.MenuItem();
			this.edit = new System.Windows.Forms.MenuItem();
			this.delete = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.move = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.copy = new System.Windows.Forms.MenuItem();
			this.paste = new System.Windows.Forms.MenuItem();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.colorButton = new System.Windows.Forms.Button();
			this.keyName = new System.Windows.Forms.TextBox();
			this.Group = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.itemsView = new SyviNia.Controls.View();
			this.values = new SyviNia.Controls.ViewColumn();
			this.findSpyBar = new SyviNia.Controls.SpyBar();
			this.findLabel = new System.Windows.Forms.ToolStripLabel();
			this.findText = new System.Windows.Forms.ToolStripTextBox();
			this.Find = new System.Windows.Forms.ToolStripButton();
			this.Clear = new System.Windows.Forms.ToolStripButton();
			this.spyBar = new SyviNia.Controls.SpyBar();
			this.AddSubnetToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.addIPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addSubnetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.AddButton = new System.Windows.Forms.ToolStripButton();
			this.EditButton = new System.Windows.Forms.ToolStripButton();
			this.DeleteButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.MoveButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.CopyButton = new System.Windows.Forms.ToolStripButton();
			this.PasteButton = new System.Windows.Forms.ToolStripButton();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.findSpyBar.SuspendLayout();
			this.spyBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 326);
			this.lowerPanel.Size = new System.Drawing.Size(379, 40);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.panel1);
			this.clientPanel.Controls.Add(this.colorButton);
			this.clientPanel.Controls.Add(this.keyName);
			this.clientPanel.Controls.Add(this.Group);
			this.clientPanel.Size = new System.Drawing.Size(379, 326);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(203, 0);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.add,
            this.edit,
            this.delete,
            this.menuItem2,
            this.move,
            this.menuItem4,
            this.copy,
            this.paste});
			// 
			// add
			// 
			this.add.Index = 0;
			this.add.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.add.Text = "Add";
			this.add.Click += new System.EventHandler(this.add_Click);
			// 
			// edit
			// 
			this.edit.Index = 1;
			this.edit.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.edit.Text = "Edit";
			this.edit.Click += new System.EventHandler(this.edit_Click);
			// 
			// delete
			// 
			this.delete.Index = 2;
			this.delete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.delete.Text = "Delete";
			this.delete.Click += new System.EventHandler(this.delete_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 3;
			this.menuItem2.Text = "-";
			// 
			// move
			// 
			this.move.Index = 4;
			this.move.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.move.Text = "Move";
			this.move.Click += new System.EventHandler(this.move_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 5;
			this.menuItem4.Text = "-";
			// 
			// copy
			// 
			this.copy.Index = 6;
			this.copy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.copy.Text = "Copy";
			this.copy.Click += new System.EventHandler(this.copy_Click);
			// 
			// paste
			// 
			this.paste.Index = 7;
			this.paste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.paste.Text = "Paste";
			this.paste.Click += new System.EventHandler(this.paste_Click);
			// 
			// colorButton
			// 
			this.colorButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.colorButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.colorButton.Location = new System.Drawing.Point(297, 7);
			this.colorButton.Name = "colorButton";
			this.colorButton.Size = new System.Drawing.Size(72, 22);
			this.colorButton.TabIndex = 2;
			this.colorButton.Text = "&Set Color";
			this.colorButton.Visible = false;
			this.colorButton.Click += new System.EventHandler(this.colorButton_Click);
			// 
			// keyName
			// 
			this.keyName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)); 
			this.keyName.Location = new System.Drawing.Point(56, 7);
			this.keyName.Name = "keyName";
			this.keyName.Size = new System.Drawing.Size(233, 20);
			this.keyName.TabIndex = 1;
			// 
			// Group
			// 
			this.Group.Location = new System.Drawing.Point(8, 7);
			this.Group.Name = "Group";
			this.Group.Size = new System.Drawing.Size(40, 20);
			this.Group.TabIndex = 0;
			this.Group.Text = "Group";
			this.Group.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Location = new System.Drawing.Point(8, 37);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(1);
			this.panel1.Size = new System.Drawing.Size(361, 279);
			this.panel1.TabIndex = 3;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.SystemColors.Control;
			this.panel2.Controls.Add(this.itemsView);
			this.panel2.Controls.Add(this.findSpyBar);
			this.panel2.Controls.Add(this.spyBar);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(1, 1);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(359, 277);
			this.panel2.TabIndex = 0;
			// 
			// itemsView
			// 
			this.itemsView.BackColor = System.Drawing.SystemColors.Window;
			this.itemsView.Columns.Add(this.values);
			this.itemsView.ContextMenu = this.contextMenu1;
			this.itemsView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.itemsView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.itemsView.Location = new System.Drawing.Point(0, 50);
			this.itemsView.MultiSelect = true;
			this.itemsView.Name = "itemsView";
			this.itemsView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.itemsView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.itemsView.SelectedIndex = -1;
			this.itemsView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.itemsView.ShowBorder = false;
			this.itemsView.Size = new System.Drawing.Size(359, 227);
			this.itemsView.TabIndex = 11;
			this.itemsView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.itemsView_SelectionChanged);
			this.itemsView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.itemsViewData);
			this.itemsView.DoubleClick += new System.EventHandler(this.edit_Click);
			this.itemsView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.itemsView_KeyDown);
			// 
			// values
			// 
			this.values.FillWidth = true;
			this.values.ID = "values";
			this.values.Text = "Values";
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.values.TextFormat = stringFormat1;
			this.values.Width = 358;
			// 
			// findSpyBar
			// 
			this.findSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.findLabel,
            this.findText,
            this.Find,
            this.Clear});
			this.findSpyBar.Location = new System.Drawing.Point(0, 25);
			this.findSpyBar.Name = "findSpyBar";
			this.findSpyBar.Size = new System.Drawing.Size(359, 25);
			this.findSpyBar.TabIndex = 10;
			this.findSpyBar.Text = "spyBar4";
			// 
			// findLabel
			// 
			this.findLabel.BackColor = System.Drawing.Color.Transparent;
			this.findLabel.Name = "findLabel";
			this.findLabel.Size = new System.Drawing.Size(42, 22);
			this.findLabel.Text = "Search";
			// 
			// findText
			// 
			this.findText.AcceptsReturn = true;
			this.findText.Name = "findText";
			this.findText.Size = new System.Drawing.Size(100, 25);
			// Mono lays a tool strip text box out at the width of its text: the minimum keeps the empty box visible.
			this.findText.TextBox.MinimumSize = new System.Drawing.Size(100, 0);
			this.findText.Leave += new System.EventHandler(this.findText_Leave);
			this.findText.Enter += new System.EventHandler(this.findText_Enter);
			this.findText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.findText_KeyUp);
			// 
			// Find
			// 
			this.Find.Image = global::SyviNia.Analyzer.Properties.Resources.PageSearch;
			this.Find.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Find.Name = "Find";
			this.Find.Size = new System.Drawing.Size(62, 22);
			this.Find.Text = "Search";
			this.Find.Click += new System.EventHandler(this.Find_Click);
			// 
			// Clear
			// 
			this.Clear.Image = global::SyviNia.Analyzer.Properties.Resources.FindClear;
			this.Clear.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.Clear.Name = "Clear";
			this.Clear.Size = new System.Drawing.Size(54, 22);
			this.Clear.Text = "Clear";
			this.Clear.Click += new System.EventHandler(this.Clear_Click);
			// 
			// spyBar
			// 
			this.spyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddSubnetToolStripDropDownButton,
            this.AddButton,
            this.EditButton,
            this.DeleteButton,
            this.toolStripSeparator2,
            this.MoveButton,
            this.toolStripSeparator1,
            this.CopyButton,
            this.PasteButton});
			this.spyBar.Location = new System.Drawing.Point(0, 0);
			this.spyBar.Name = "spyBar";
			this.spyBar.Size = new System.Drawing.Size(359, 25);
			this.spyBar.TabIndex = 2;
			this.spyBar.Text = "spyBar1";
			this.spyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.spyBar_ItemClicked);
			// 
			// AddSubnetToolStripDropDownButton
			// 
			this.AddSubnetToolStripDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addIPToolStripMenuItem,
            this.addSubnetToolStripMenuItem});
			this.AddSubnetToolStripDropDownButton.Image = global::SyviNia.Analyzer.Properties.Resources.GreenPlus;
			this.AddSubnetToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.AddSubnetToolStripDropDownButton.Name = "AddSubnetToolStripDropDownButton";
			this.AddSubnetToolStripDropDownButton.Size = new System.Drawing.Size(58, 22);
			this.AddSubnetToolStripDropDownButton.Text = "Add";
			this.AddSubnetToolStripDropDownButton.Visible = false;
			// 
			// addIPToolStripMenuItem
			// 
			this.addIPToolStripMenuItem.Name = "addIPToolStripMenuItem";
			this.addIPToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
			this.addIPToolStripMenuItem.Text = "Add &IP";
			this.addIPToolStripMenuItem.Click += new System.EventHandler(this.add_Click);
			// 
			// addSubnetToolStripMenuItem
			// 
			this.addSubnetToolStripMenuItem.Name = "addSubnetToolStripMenuItem";
			this.addSubnetToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
			this.addSubnetToolStripMenuItem.Text = "Add &Subnet";
			this.addSubnetToolStripMenuItem.Click += new System.EventHandler(this.addSubnetToolStripMenuItem_Click);
			// 
			// AddButton
			// 
			this.AddButton.Image = global::SyviNia.Analyzer.Properties.Resources.GreenPlus;
			this.AddButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.AddButton.Name = "AddButton";
			this.AddButton.Size = new System.Drawing.Size(49, 22);
			this.AddButton.Tag = "1";
			this.AddButton.Text = "Add";
			// 
			// EditButton
			// 
			this.EditButton.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
			this.EditButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.EditButton.Name = "EditButton";
			this.EditButton.Size = new System.Drawing.Size(47, 22);
			this.EditButton.Tag = "1";
			this.EditButton.Text = "Edit";
			// 
			// DeleteButton
			// 
			this.DeleteButton.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
			this.DeleteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.DeleteButton.Name = "DeleteButton";
			this.DeleteButton.Size = new System.Drawing.Size(60, 22);
			this.DeleteButton.Tag = "1";
			this.DeleteButton.Text = "Delete";
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// MoveButton
			// 
			this.MoveButton.Image = global::SyviNia.Analyzer.Properties.Resources.BlueArrowCurve;
			this.MoveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.MoveButton.Name = "MoveButton";
			this.MoveButton.Size = new System.Drawing.Size(57, 22);
			this.MoveButton.Text = "Move";
			this.MoveButton.ToolTipText = "Move to another alias group";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// CopyButton
			// 
			this.CopyButton.Image = global::SyviNia.Analyzer.Properties.Resources.Copy;
			this.CopyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.CopyButton.Name = "CopyButton";
			this.CopyButton.Size = new System.Drawing.Size(55, 22);
			this.CopyButton.Tag = "1";
			this.CopyButton.Text = "Copy";
			// 
			// PasteButton
			// 
			this.PasteButton.Image = global::SyviNia.Analyzer.Properties.Resources.Paste;
			this.PasteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.PasteButton.Name = "PasteButton";
			this.PasteButton.Size = new System.Drawing.Size(55, 22);
			this.PasteButton.Tag = "1";
			this.PasteButton.Text = "Paste";
			// 
			// AliasForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(379, 366);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MinimumSize = new System.Drawing.Size(354, 186);
			this.Name = "AliasForm";
			this.Text = "Alias";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.findSpyBar.ResumeLayout(false);
			this.findSpyBar.PerformLayout();
			this.spyBar.ResumeLayout(false);
			this.spyBar.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Holds the values that match the current search. The handlers map a view row back to
		/// entry.Values by passing the row's displayed text to entry.IndexOfValue, so a row number
		/// is never used as an index into entry.Values.
		/// </summary>
		private ArrayList search = new ArrayList();
		private Library.Localizer localizer;

		#region Alias information

		private AliasEntry entry;

		public AliasEntry Entry
		{
			get { return entry; }
			set { entry = value; }
		}

		Alias alias;

		public Common.Alias Alias
		{
			get { return alias; }
			set { alias = value; }
		}
		#endregion

		#region Construction

		/// <summary>
		/// InitializeComponent must run first, because UpdateUI and Localize work on the controls
		/// it creates.
		/// </summary>
		public AliasForm()
		{
			this.InitializeComponent();
			Library.EyeCandy.UpdateUI(this);

            Analyzer.Localize(this);
			localizer = Analyzer.GetLocalizer("AliasForm");
		}

		/// <summary>
		/// Both arguments must be non-null, since Restore, OnValidate and every handler read them.
		/// A subnet alias shows the drop-down that offers "Add IP" and "Add Subnet"; any other
		/// alias shows the plain Add button.
		/// </summary>
		public AliasForm(Alias alias, AliasEntry entry)
			: this()
		{
			this.alias = alias;
			this.entry = entry;

			AddSubnetToolStripDropDownButton.Visible = alias is SubnetAlias;
			AddButton.Visible = !(alias is SubnetAlias);
		}
		#endregion

		#region Validation

		protected override void OnValidate(ValidateEventArgs e)
		{
			if (keyName.Text.Trim() == "")
			{
				e.Valid = false;
				e.Message = localizer["RequireGroupName"];
				return;
			}

			// A new entry has an empty key, so any existing key with the typed name is a clash. An
			// existing entry may keep its own name in any case, because the case-insensitive
			// compare skips the lookup: renaming "Web" to "WEB" passes, while renaming it to
			// another key already in use fails.
			if (entry.Key == "" && alias.Entries.Contains(keyName.Text) ||
				entry.Key != "" && String.Compare(entry.Key, keyName.Text, true) != 0 && alias.Entries.Contains(keyName.Text))
			{
				e.Valid = false;
				e.Message = localizer["KeyAlreadyExists"];
			}
		}
		#endregion

		#region Preparation and population

		/// <summary>
		/// The title shows an add prompt for an empty key and an edit prompt otherwise. The search
		/// list is primed with every value, and the filter starts off.
		/// </summary>
		protected override void Restore()
		{
			this.Text = (entry.Key == "" ? localizer["AddGroup"] : localizer.GetFormat("EditGroup", entry.Key));
			keyName.Text = entry.Key;

			entry.SortValues(1);

			this.useSearchList = false;
			search.AddRange(entry.Values);

			RefreshUI();
		}
		#endregion

		#region Retrival

		/// <summary>
		/// Only the name needs writing here, because the values were already changed in place.
		/// </summary>
		protected override void Commit()
		{
			entry.Key = keyName.Text;

			entry.SortValues(1);
		}
		#endregion

		#region User Interface Refresh

		/// <summary>
		/// The count comes from the list the view is reading. Invalidate makes the view repaint,
		/// and itemsViewData then fills each visible row.
		/// </summary>
		private void RefreshUI()
		{
			int count = entry.Values.Count;
			if (useSearchList)
				count = search.Count;

			this.itemsView.Columns[0].Footer = this.localizer.GetFormat("AliasForm.CountItems", count);
			this.itemsView.Count = count;
			this.itemsView.Invalidate();

			UpdateButtonState();
		}

		/// <summary>
		/// Edit needs exactly one selected row, while Delete and Move accept any selection. Copy
		/// needs at least one row, because with nothing selected it copies every value. Each
		/// context menu item takes its toolbar button's state.
		/// </summary>
		private void UpdateButtonState()
		{
			spyBar.Items["EditButton"].Enabled = (itemsView.SelectedIndex > -1 && itemsView.Selected.Count == 1);
			edit.Enabled = spyBar.Items["EditButton"].Enabled;

			spyBar.Items["DeleteButton"].Enabled = (itemsView.SelectedIndex > -1);
			delete.Enabled = spyBar.Items["DeleteButton"].Enabled;

			spyBar.Items["MoveButton"].Enabled = (itemsView.SelectedIndex > -1);
			move.Enabled = spyBar.Items["MoveButton"].Enabled;

			spyBar.Items["CopyButton"].Enabled = (itemsView.Count > 0);
			copy.Enabled = spyBar.Items["CopyButton"].Enabled;
		}
		#endregion

		/// <summary>
		/// The view is virtual and asks for one row at a time. The bounds checks leave a row blank
		/// when the index lies beyond the list being read.
		/// </summary>
		private void itemsViewData(object sender, Controls.ViewNeedDataEventArgs e)
		{
			((Controls.View)sender).Stripe(e, Library.EyeCandy.Colors.Stripe);

			if (e.Index > -1)
			{
				if (useSearchList)
				{
					if (search.Count > e.Index)
						e.Item[0] = search[e.Index].ToString();
				}
				else if (entry.Values.Count > e.Index)
					e.Item[0] = entry.Values[e.Index].ToString();
			}
		}

		private void itemsView_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Insert:
					add_Click(sender, null);
					break;
				case Keys.Enter:
				case Keys.F2:
					edit_Click(sender, null);
					break;
				case Keys.Delete:
					delete_Click(sender, null);
					break;
				case Keys.X:
					move_Click(sender, null);
					break;
				case Keys.C:
					// Copy and paste need Control alone; Control plus Shift does not match.
					if (e.Modifiers == Keys.Control)
						copy_Click(sender, null);
					break;
				case Keys.V:
					if (e.Modifiers == Keys.Control)
						paste_Click(sender, null);
					break;
			}
		}

		private object GetValue(Alias alias, string newItem)
		{
			return GetValue(alias, newItem, false);
		}

		private object GetValue(Alias alias, string newItem, bool edit)
		{
			return GetValue(alias, newItem, edit, false);
		}

		/// <summary>
		/// Returns the string or Subnet to store, or null to store nothing. When it rejects an add,
		/// it shows a message and reopens an input prompt. That new prompt does its own adding, and
		/// the caller that first got null adds nothing.
		/// </summary>
		private object GetValue(Alias alias, string newItem, bool edit, bool sub)
		{
			if (alias is StringAlias)
			{
				if (newItem != "" && !entry.ContainsValue(newItem))
					return newItem;

				// During an edit, an empty or duplicate string is rejected silently, so the old
				// value stays.
				if (!edit)
				{
					if (newItem == "")
						MessageBox.Show("Please enter a value. Blank is not a valid value.",
										"Information",
										MessageBoxButtons.OK,
										MessageBoxIcon.Information);
					else
						MessageBox.Show("This value already exists in this alias group",
										"Information",
										MessageBoxButtons.OK,
										MessageBoxIcon.Information);

					add_Click(null, null);
				}
			}
			else if (alias is SubnetAlias)
			{
				Subnet sub2;
				IPAddress address;
				if (Subnet.TryParse(newItem))
					sub2 = Subnet.Parse(newItem);
				else if (IPAddress.TryParse(newItem, out address))
					sub2 = new Subnet(address, (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 ? 128 : 32));
				else
				{
					MessageBox.Show(localizer["RequireSubnetOrIP"],
									"Error",
									MessageBoxButtons.OK,
									MessageBoxIcon.Error);

					// The retry prompt matches where the input came from: the subnet dialog when
					// sub is set, the edit prompt while editing is set, and otherwise the add
					// prompt.
					if (sub)
						addSubnetToolStripMenuItem_Click(null, null);
					else if (editing)
						edit_Click(null, null);
					else
						add_Click(null, null);

					return null;
				}

				if (sub2 != null)
				{
					if (!entry.ContainsValue(sub2))
						return sub2;

					if (!edit)
					{
						MessageBox.Show("This subnet/IP already exists in this alias group",
										"Information",
										MessageBoxButtons.OK,
										MessageBoxIcon.Information);

						if (sub)
							addSubnetToolStripMenuItem_Click(null, null);
						else if (editing)
							edit_Click(null, null);
						else
							add_Click(null, null);
					}
				}
				else
				{
					MessageBox.Show(localizer["InvalidSubnetOrIP"],
									"Error",
									MessageBoxButtons.OK,
									MessageBoxIcon.Error);

					if (sub)
						addSubnetToolStripMenuItem_Click(null, null);
					else if (editing)
						edit_Click(null, null);
					else
						add_Click(null, null);

					return null;
				}
			}

			return null;
		}

		/// <summary>
		/// After the add, the filter is rerun, so the new value shows only if it matches the search
		/// text.
		/// </summary>
		private void add_Click(object sender, EventArgs e)
		{
			string itemValue = "";

			if (InputDialog.StringInput(localizer["AddItem"], localizer["AddItemPrompt"], ref itemValue))
			{
				object value = GetValue(alias, itemValue.Trim());

				if (value != null)
				{
					entry.Values.Add(value);
					if (useSearchList)
						Search(findText.Text);
					RefreshUI();
				}
			}
		}

		private void edit_Click(object sender, EventArgs e)
		{
			if (itemsView.SelectedIndex > -1)
			{
				// Tells GetValue to reopen the edit prompt rather than the add prompt when the
				// input is rejected.
				editing = true;
				string itemValue = itemsView[itemsView.SelectedIndex][0].ToString();
				// The index is looked up before the prompt opens. It comes from the selected row's
				// displayed text, so it stays correct while the filter is on.
				int index = entry.IndexOfValue(itemsView[itemsView.SelectedIndex][0]);
				if (InputDialog.StringInput(localizer["EditItem"], localizer["EditItemPrompt"], ref itemValue))
				{
					object value = GetValue(alias, itemValue.Trim(), true);

					if (value != null)
					{
						entry.Values[index] = value;
						if (useSearchList)
							Search(findText.Text);
					}
				}
				editing = false;
				RefreshUI();
			}
		}

		private void delete_Click(object sender, EventArgs e)
		{
			if (itemsView.SelectedIndex > -1)
			{
				int[] indexes = itemsView.Selected.GetIndexes();

				// Rows are read from last to first. When no filter is on, the view reads
				// entry.Values directly, so each removal shifts only the rows after it, and those
				// rows have already been handled.
				for (int i = indexes.Length - 1; i > -1; i--)
				{
					int index = entry.IndexOfValue(itemsView[indexes[i]][0]);
					entry.Values.RemoveAt(index);
				}

				int count = entry.Values.Count;
				if (useSearchList)
				{
					Search(findText.Text);
					count = search.Count;
				}

				// After deleting several rows, nothing is selected. After deleting one row, the
				// same position is kept, or it moves to the new last row. For example, deleting
				// row 4 of five leaves a count of 4, so row 3 is selected; deleting the only row
				// selects -1.
				if (indexes.Length > 1)
					itemsView.SelectedIndex = -1;
				else if (indexes[0] < count)
					itemsView.SelectedIndex = indexes[0];
				else
					itemsView.SelectedIndex = count - 1;

				RefreshUI();
			}
		}

		private void move_Click(object sender, EventArgs e)
		{
			if (itemsView.Selected.Count > 0)
			{
				QuickAlias quick = new QuickAlias();
				quick.Aliases.Add(alias);

				if (itemsView.Selected.Count > 1)
					quick.ItemName = "(Multiple)";
				else
					quick.ItemName = entry.Values[entry.IndexOfValue(itemsView[itemsView.SelectedIndex][0])].ToString();

				// Execute returning true means the user chose a target alias and key. Each value
				// is added to that entry, as a string or as a Subnet parsed again from its text. A
				// value the target already holds is reported instead. delete_Click then removes
				// every selected row from this entry.
				if (quick.Execute())
				{
					int[] indexes = itemsView.Selected.GetIndexes();

					for (int j = indexes.Length - 1; j > -1; j--)
					{
						int index = entry.IndexOfValue(itemsView[indexes[j]][0]);
						string value = entry.Values[index].ToString();

						if (!quick.Alias.Entries.Force(quick.Key).ContainsValue(value))
						{
							if (quick.Alias is StringAlias)
								quick.Alias.Entries.Force(quick.Key).Values.Add(value);
							else if (quick.Alias is SubnetAlias)
								quick.Alias.Entries.Force(quick.Key).Values.Add(Subnet.Parse(value));
						}
						else
							MessageBox.Show(FindForm(), "Value already exists in the chosen Alias group.");
					}

					delete_Click(sender, e);
				}
			}
		}

		private void copy_Click(object sender, EventArgs e)
		{
			StringBuilder sb = new StringBuilder();

			if (itemsView.Selected.Count > 0)
			{
				foreach (int i in itemsView.Selected.GetIndexes())
				{
					sb.Append(itemsView[i][0]);
					sb.Append("\r\n");
				}
			}
			else
			{
				foreach (object o in entry.Values)
				{
					sb.Append(o.ToString());
					sb.Append("\r\n");
				}
			}

			// Drops the trailing line break. For example, "a\r\nb\r\n" (six characters) becomes
			// "a\r\nb". With no text, nothing is removed and an empty string goes to the
			// clipboard.
			if (sb.Length >= 2)
				sb.Remove(sb.Length - 2, 2);
			Clipboard.SetDataObject(sb.ToString());
			MessageBox.Show("Item(s) have been copied to the clipboard");
		}

		private void paste_Click(object sender, EventArgs e)
		{
			IDataObject data = Clipboard.GetDataObject();

			// The clipboard text is split only at CRLF pairs. The last piece, after the final
			// pair, is handled on its own after the loop.
			if (data.GetDataPresent(DataFormats.Text))
			{
				string text = (string)data.GetData(DataFormats.Text);
				string value = "";

				if (alias is StringAlias)
				{
					int newIndex = text.IndexOf("\r\n", StringComparison.Ordinal);

					while (newIndex > -1)
					{
						value = text.Substring(0, newIndex);

						if (!entry.ContainsValue(value))
							entry.Values.Add(value);

						text = text.Remove(0, newIndex + 2);
						newIndex = text.IndexOf("\r\n", StringComparison.Ordinal);
					}

					// There might be another seperator then.
					if (text.Trim() != "" && !entry.Values.Contains(text))
						entry.Values.Add(text);
				}
				else if (alias is SubnetAlias)
				{
					Subnet s;
					IPAddress a;
					List<string> invalidSubnets = new List<string>();

					int newIndex = text.IndexOf("\r\n", StringComparison.Ordinal);

					while (newIndex > -1)
					{
						value = text.Substring(0, newIndex);

						if (!entry.ContainsValue(value))
						{
							s = null;
							a = IPHelper.Blank;

							// Each line is parsed the same way as in GetValue. Lines that parse
							// neither as a subnet nor as an address are collected and reported
							// together, so one bad line does not stop the rest of the paste.
							if (Subnet.TryParse(value))
								s = Subnet.Parse(value);
							else if (IPAddress.TryParse(value, out a))
								s = new Subnet(a, (a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 ? 128 : 32));
							else
								invalidSubnets.Add(value);

							if (s != null && !entry.ContainsValue(s))
								entry.Values.Add(s);
						}

						text = text.Remove(0, newIndex + 2);
						newIndex = text.IndexOf("\r\n", StringComparison.Ordinal);
					}

					// There might be another seperator then.
					if (text.Trim() != "" && !entry.ContainsValue(text))
					{
						s = null;
						if (Subnet.TryParse(text))
							s = Subnet.Parse(text);
						else if (IPAddress.TryParse(text, out a))
							s = new Subnet(a, (a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 ? 128 : 32));
						else
							invalidSubnets.Add(text);

						if (s != null && !entry.ContainsValue(s))
							entry.Values.Add(s);
					}

					if (invalidSubnets.Count > 0)
					{
						string invalid = "";
						foreach (string subnet in invalidSubnets)
							invalid += ", " + subnet;
						// Joining gives ", a, b", and trimming the comma leaves " a, b", which
						// follows the colon in the message.
						invalid = invalid.TrimStart(',');

						MessageBox.Show("The following pasted items could not be added as they were not valid subnet(s)/IP(s):" + invalid,
										"Information",
										MessageBoxButtons.OK,
										MessageBoxIcon.Information);
					}
				}

				if (useSearchList)
					Search(findText.Text);
				RefreshUI();
				MessageBox.Show("Paste complete");
			}
		}

		private void colorButton_Click(object sender, EventArgs e)
		{
			// The dialog opens on the button's current color, and the chosen color is stored on
			// the entry as well as shown on the button.
			colorDialog1.Color = colorButton.BackColor;

			if (colorDialog1.ShowDialog() == DialogResult.OK)
			{
				colorButton.BackColor = colorDialog1.Color;
				entry.Color = colorDialog1.Color;
			}
		}

		private void itemsView_SelectionChanged(object sender, Controls.ViewSelectionChangedEventArgs e)
		{
			UpdateButtonState();
		}

		private void spyBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// The drop-down button and the separators match no case, so clicking them does nothing
			// here. The drop-down's own items have their own Click handlers.
			switch (e.ClickedItem.Name)
			{
				case "AddButton":
					add_Click(sender, null);
					break;
				case "EditButton":
					edit_Click(sender, null);
					break;
				case "DeleteButton":
					delete_Click(sender, null);
					break;
				case "MoveButton":
					move_Click(sender, null);
					break;
				case "CopyButton":
					copy_Click(sender, null);
					break;
				case "PasteButton":
					paste_Click(sender, null);
					break;
			}
		}

		private void addSubnetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AliasSubnetDialog addSubDialog = new AliasSubnetDialog();
			if (addSubDialog.Execute(this))
			{
				// The chosen subnet is turned into text and passed back through GetValue with sub
				// set. A duplicate therefore reopens this dialog rather than the add prompt.
				object value = GetValue(alias, addSubDialog.NewSubnet.ToString(), false, true);

				if (value != null)
				{
					entry.Values.Add(value);
					RefreshUI();
				}
			}
		}

		private void itemsView_ColumnClicked(object sender, Controls.ViewColumnClickedEventArgs e)
		{
			entry.SortValues(e.SortDirection);
		}

		private void Find_Click(object sender, EventArgs e)
		{
			Search(findText.Text);
			RefreshUI();
		}

		private void Clear_Click(object sender, EventArgs e)
		{
			ClearSearch();
			RefreshUI();
		}

		/// <summary>
		/// The match is a case-insensitive substring test. Empty search text matches every value,
		/// because IndexOf of "" returns 0. Any alias that is not a string alias is read as a list
		/// of Subnet objects.
		/// </summary>
		private void Search(string value)
		{
			useSearchList = true;
			search.Clear();
			if (alias is StringAlias)
			{
				foreach (string s in entry.Values)
				{
					if (s.IndexOf(value, StringComparison.OrdinalIgnoreCase) > -1)
						search.Add(s);
				}
			}
			else
			{
				foreach (Subnet s in entry.Values)
				{
					if (s.ToString().IndexOf(value, StringComparison.OrdinalIgnoreCase) > -1)
						search.Add(s);
				}
			}
		}

		/// <summary>
		/// Refills the search list with every value, even though the view reads entry.Values while
		/// the filter is off.
		/// </summary>
		private void ClearSearch()
		{
			useSearchList = false;
			this.search.Clear();
			this.search.AddRange(entry.Values);
			findText.Text = "";
		}

		private void findText_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				Search(findText.Text);
				RefreshUI();
			}
		}

		private void findText_Enter(object sender, EventArgs e)
		{
			// While the search box has focus, Enter runs the search through findText_KeyUp instead
			// of pressing OK. Leaving the box restores buttonOk as the accept button.
			AcceptButton = null;
		}

		private void findText_Leave(object sender, EventArgs e)
		{
			AcceptButton = buttonOk;
		}

		/// <summary>
		/// True only while edit_Click is running, so that GetValue can choose the edit prompt for a
		/// retry.
		/// </summary>
		bool editing = false;
		bool useSearchList = false;
	}
}
