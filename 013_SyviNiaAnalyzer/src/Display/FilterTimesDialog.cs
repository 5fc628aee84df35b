/*
 * Edits a time-of-day filter criterion: a combo picks which DateTime member the filter applies to,
 * and a virtual list and a time picker show the criterion's time ranges. Restore fills the combo,
 * hands the picker the criterion's range list and subscribes to its Changed event so that changes
 * raised there redraw both views. Commit writes the chosen member back before the base commit. The
 * list view holds no rows: it is given only a count and asks for each row's text through NeedData.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Controls;

namespace SyviNia.Analyzer.Display
{
public class FilterTimesDialog : FilterDialog
{

	public FilterTimesDialog()
	{
		InitializeComponent();
		Analyzer.Localize(this);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterTimesDialog));
		this.summaryCombo = new System.Windows.Forms.ComboBox();
		this.label1 = new System.Windows.Forms.Label();
		this.timePicker1 = new SyviNia.Controls.TimePicker();
		this.panel1 = new System.Windows.Forms.Panel();
		this.valuesView = new SyviNia.Controls.View();
		this.viewColumn1 = new SyviNia.Controls.ViewColumn();
		this.valuesSpyBar = new SyviNia.Controls.SpyBar();
		this.Add = new System.Windows.Forms.ToolStripButton();
		this.Edit = new System.Windows.Forms.ToolStripButton();
		this.Delete = new System.Windows.Forms.ToolStripButton();
		this.ClearAll = new System.Windows.Forms.ToolStripButton();
		this.lowerPanel.SuspendLayout();
		this.clientPanel.SuspendLayout();
		this.buttonsPanel.SuspendLayout();
		this.panel1.SuspendLayout();
		this.valuesSpyBar.SuspendLayout();
		this.SuspendLayout();
		//
		// lowerPanel
		//
		this.lowerPanel.Location = new System.Drawing.Point(0, 286);
		this.lowerPanel.Size = new System.Drawing.Size(448, 40);
		//
		// clientPanel
		//
		this.clientPanel.Controls.Add(this.panel1);
		this.clientPanel.Controls.Add(this.timePicker1);
		this.clientPanel.Controls.Add(this.label1);
		this.clientPanel.Controls.Add(this.summaryCombo);
		this.clientPanel.Size = new System.Drawing.Size(448, 286);
		//
		// buttonsPanel
		//
		this.buttonsPanel.Location = new System.Drawing.Point(272, 0);
		//
		// summaryCombo
		//
		this.summaryCombo.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right);
		this.summaryCombo.DisplayMember = "DisplayName";
		this.summaryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.summaryCombo.Location = new System.Drawing.Point(96, 16);
		this.summaryCombo.MaxDropDownItems = 20;
		this.summaryCombo.Name = "summaryCombo";
		this.summaryCombo.Size = new System.Drawing.Size(334, 21);
		this.summaryCombo.TabIndex = 1;
		//
		// label1
		//
		this.label1.Location = new System.Drawing.Point(0, 16);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(96, 23);
		this.label1.TabIndex = 0;
		this.label1.Text = "Summary";
		this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		//
		// timePicker1
		//
		this.timePicker1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right);
		this.timePicker1.EndTime = System.TimeSpan.Parse("1.00:00:00");
		this.timePicker1.Location = new System.Drawing.Point(8, 48);
		this.timePicker1.Name = "timePicker1";
		this.timePicker1.Size = new System.Drawing.Size(430, 40);
		this.timePicker1.StartTime = System.TimeSpan.Parse("00:00:00");
		this.timePicker1.TabIndex = 8;
		//
		// panel1
		//
		this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right;
		this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
		this.panel1.Controls.Add(this.valuesView);
		this.panel1.Controls.Add(this.valuesSpyBar);
		this.panel1.Location = new System.Drawing.Point(16, 96);
		this.panel1.Name = "panel1";
		this.panel1.Padding = new System.Windows.Forms.Padding(1);
		this.panel1.Size = new System.Drawing.Size(416, 184);
		this.panel1.TabIndex = 9;
		//
		// valuesView
		//
		this.valuesView.BackColor = System.Drawing.SystemColors.Window;
		this.valuesView.Columns.Add(this.viewColumn1);
		this.valuesView.Dock = System.Windows.Forms.DockStyle.Fill;
		this.valuesView.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.valuesView.LinkColor = System.Drawing.SystemColors.HotTrack;
		this.valuesView.Location = new System.Drawing.Point(1, 26);
		this.valuesView.MultiSelect = true;
		this.valuesView.Name = "valuesView";
		this.valuesView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
		this.valuesView.SelectedColor = System.Drawing.SystemColors.Highlight;
		this.valuesView.SelectedIndex = -1;
		this.valuesView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
		this.valuesView.ShowFooter = false;
		this.valuesView.ShowHeader = false;
		this.valuesView.Size = new System.Drawing.Size(414, 157);
		this.valuesView.TabIndex = 9;
		this.valuesView.DoubleClick += new System.EventHandler(this.valuesView_DoubleClick);
		this.valuesView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.valuesView_NeedData);
		this.valuesView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.valuesView_SelectionChanged);
		//
		// viewColumn1
		//
		this.viewColumn1.FillWidth = true;
		this.viewColumn1.Text = "Item";
		StringFormat stringFormat1 = new StringFormat();
		stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
		stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
		stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
		stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
		stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
		this.viewColumn1.TextFormat = stringFormat1;
		this.viewColumn1.Width = 411;
		//
		// valuesSpyBar
		//
		this.valuesSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																					   this.Add,
																					   this.Edit,
																					   this.Delete,
																					   this.ClearAll});
		this.valuesSpyBar.Location = new System.Drawing.Point(1, 1);
		this.valuesSpyBar.Name = "valuesSpyBar";
		this.valuesSpyBar.Size = new System.Drawing.Size(414, 25);
		this.valuesSpyBar.TabIndex = 10;
		this.valuesSpyBar.Text = "spyBar1";
		this.valuesSpyBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.valuesSpyBar_ItemClicked);
		//
		// Add
		//
		this.Add.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
		this.Add.Image = ((System.Drawing.Image)(resources.GetObject("Add.Image")));
		this.Add.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.Add.Name = "Add";
		this.Add.Size = new System.Drawing.Size(30, 22);
		this.Add.Text = "Add";
		//
		// Edit
		//
		this.Edit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
		this.Edit.Image = ((System.Drawing.Image)(resources.GetObject("Edit.Image")));
		this.Edit.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.Edit.Name = "Edit";
		this.Edit.Size = new System.Drawing.Size(29, 22);
		this.Edit.Text = "Edit";
		//
		// Delete
		//
		this.Delete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
		this.Delete.Image = ((System.Drawing.Image)(resources.GetObject("Delete.Image")));
		this.Delete.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.Delete.Name = "Delete";
		this.Delete.Size = new System.Drawing.Size(42, 22);
		this.Delete.Text = "Delete";
		//
		// ClearAll
		//
		this.ClearAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
		this.ClearAll.Image = ((System.Drawing.Image)(resources.GetObject("ClearAll.Image")));
		this.ClearAll.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.ClearAll.Name = "ClearAll";
		this.ClearAll.Size = new System.Drawing.Size(50, 22);
		this.ClearAll.Text = "Clear All";
		//
		// FilterTimesDialog
		//
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
		this.ClientSize = new System.Drawing.Size(448, 326);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
		this.MinimumSize = new System.Drawing.Size(300, 200);
		this.Name = "FilterTimesDialog";
		this.Text = "Time Filters";
		this.lowerPanel.ResumeLayout(false);
		this.clientPanel.ResumeLayout(false);
		this.buttonsPanel.ResumeLayout(false);
		this.panel1.ResumeLayout(false);
		this.panel1.PerformLayout();
		this.valuesSpyBar.ResumeLayout(false);
		this.valuesSpyBar.PerformLayout();
		this.ResumeLayout(false);

	}

	private System.Windows.Forms.ComboBox summaryCombo;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Panel panel1;
	private SyviNia.Controls.View valuesView;
	private SyviNia.Controls.ViewColumn viewColumn1;
	private SyviNia.Controls.SpyBar valuesSpyBar;
	private System.Windows.Forms.ToolStripButton Add;
	private System.Windows.Forms.ToolStripButton Edit;
	private System.Windows.Forms.ToolStripButton Delete;
	private System.Windows.Forms.ToolStripButton ClearAll;
	private SyviNia.Controls.TimePicker timePicker1;

	private TimeCriterion criterion;

	/// <summary>
	/// The setter ignores any value that is not a TimeCriterion and keeps the previous one; Restore
	/// and the handlers dereference criterion, so a TimeCriterion must be assigned before the
	/// dialog restores.
	/// </summary>
	public override Criterion Criterion
	{
		set
		{
			if(value is TimeCriterion)
			{
				criterion = (TimeCriterion)value;
			}
		}
		get
		{
			return criterion;
		}
	}

	protected override void Restore()
	{
		base.Restore();

		if (Icons.Toolbar != null)
		{
			valuesSpyBar.Items["Add"].Image = Icons.Toolbar.GetImage("New");
			valuesSpyBar.Items["Edit"].Image = Icons.Toolbar.GetImage("Edit");
			valuesSpyBar.Items["Delete"].Image = Icons.Toolbar.GetImage("Delete");
			valuesSpyBar.Items["ClearAll"].Image = Icons.Toolbar.GetImage("Nuke");
		}

		// Matching is by name rather than reference; if nothing matches, the first listed DateTime
		// member is selected below.
		string memberName = criterion.Member == null ? "" : criterion.Member.Name;
		foreach(Member member in Member.GetSortedMembers(Schema, AllowedMembers))
		{
			if(!member.IsHidden && member.Type == typeof(DateTime))
			{
				summaryCombo.Items.Add(member);
				if(member.Name == memberName)
				{
					summaryCombo.SelectedItem = member;
				}
			}
		}
		if(summaryCombo.Items.Count > 0 && summaryCombo.SelectedIndex == -1)
		{
			summaryCombo.SelectedIndex = 0;
		}

		timePicker1.Times = criterion.Times.Items;
		criterion.Times.Changed += new TimeRangeChangedEventHandler(Times_Changed);

		RefreshView();
	}

	protected override void Commit()
	{
		criterion.Member = summaryCombo.SelectedItem as Member;
		base.Commit();
	}

	private void RefreshView()
	{
		valuesView.Count = criterion.Times.Items.Count;
		timePicker1.Invalidate();
	}

	private void valuesView_DoubleClick(object sender, EventArgs e)
	{
		EditValue();
	}

	private void UpdateButtonState()
	{
		// Skipped when the toolbar has no items, since the lookups by name below would then find
		// nothing.
		if (valuesSpyBar.Items.Count > 0)
		{
			valuesSpyBar.Items["Edit"].Enabled = (valuesView.SelectedIndex != -1);
			valuesSpyBar.Items["Delete"].Enabled = (valuesView.SelectedIndex != -1);
			valuesSpyBar.Items["ClearAll"].Enabled = (criterion.Times.Items.Count > 0);
		}
	}

	private void valuesView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
	{
		UpdateButtonState();
	}

	private void AddValue()
	{
		FilterTimeDialog dialog = new FilterTimeDialog();
		if(dialog.Execute(FindForm()))
		{
			// A range whose lower bound is not below its upper wraps past midnight and is split in
			// two, e.g. 22:00–02:00 becomes 22:00–1.00:00:00 plus 00:00–02:00.
			if(dialog.TimeRange.Lower < dialog.TimeRange.Upper)
			{
				criterion.Times.Add(dialog.TimeRange.Lower, dialog.TimeRange.Upper);
			}
			else
			{
				criterion.Times.Add(dialog.TimeRange.Lower, new TimeSpan(1, 0, 0, 0));
				criterion.Times.Add(new TimeSpan(0), dialog.TimeRange.Upper);
			}

			RefreshView();
		}
	}

	private void EditValue()
	{
		if(valuesView.SelectedIndex == -1)
		{
			return;
		}

		FilterTimeDialog dialog = new FilterTimeDialog();
		dialog.TimeRange = (TimeRange)criterion.Times.Items[valuesView.SelectedIndex].Clone();

		if(dialog.Execute(FindForm()))
		{
			// The entry is replaced in place and the row count is unchanged, so repainting is
			// enough.
			criterion.Times.Items[valuesView.SelectedIndex] = dialog.TimeRange;
			valuesView.Invalidate();
		}
	}

	private void DeleteValue()
	{
		// Indexes are sorted and removed from the highest down so each removal leaves the
		// remaining positions valid, e.g. selection {3,1} removes 3, then 1.
		int[] indexes = valuesView.Selected.GetIndexes();
		Array.Sort(indexes);

		for(int i = indexes.Length - 1; i >= 0; i--)
		{
			criterion.Times.Items.RemoveAt(indexes[i]);
		}

		valuesView.Selected.Clear();
		UpdateButtonState();
		RefreshView();
	}

	private void ClearAllValues()
	{
		criterion.Times.Clear();
		RefreshView();
	}

	private void valuesView_NeedData(object sender, ViewNeedDataEventArgs e)
	{
		valuesView.Stripe(e, SyviNia.Library.EyeCandy.Colors.Stripe);

		//This will pull the "virtual" item we want
		TimeRange timeRange = criterion.Times.Items[e.Index];
		e.Item[0] = timeRange.ToString();
	}

	private void Times_Changed(object sender, TimeRangeChangedEventArgs e)
	{
		RefreshView();
	}

	private void valuesSpyBar_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
	{
		switch(e.ClickedItem.Name)
		{
			case "Add":
				AddValue();
				break;
			case "Edit":
				EditValue();
				break;
			case "Delete":
				DeleteValue();
				break;
			case "ClearAll":
				ClearAllValues();
				break;
		}
	}
}

}
