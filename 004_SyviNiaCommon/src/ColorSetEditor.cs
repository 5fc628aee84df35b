/*
 * Lets the user edit a ColorSet through a two-column list: row 0 stands for the set's default
 * color, and each later row stands for one sorted entry, showing its name in the first column and
 * a drawn swatch in the second. Assigning ColorSet copies and sorts the entries and sets the row
 * count. The view then asks for row text through NeedData and for swatches through OwnerDrawCell.
 * Clicking a name link, double-clicking a row or pressing Auto opens the shared color dialog
 * preset with the current color, and an OK result writes back into the set and repaints the view.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Controls;
using SyviNia.Library;
using SyviNia.Common.Resources;

namespace SyviNia.Common
{
	public class ColorSetEditor : Display.Frame
	{
		private ViewColumn viewColumn1;
		private ViewColumn viewColumn2;
		private System.Windows.Forms.Panel panel1;
		private Button autoButton;
		private ColorDialog colorDialog;
		/// <summary>
		/// Sorted copy of the set's entries; list index i maps to view row i + 1 because row 0 is
		/// the default color. It stays null until a non-null ColorSet is assigned.
		/// </summary>
		private ArrayList colorEntries;
		private SyviNia.Controls.View colorView;
		private ColorSet colorSet;

		public ColorSetEditor()
		{
			InitializeComponent();

			// Runs after InitializeComponent so the localized strings overwrite the designer's
			// fixed texts.
			autoButton.Text = Strings.Localizer["ColorSetEditor.autoButton"];
			colorView.Columns[0].Text = Strings.Localizer["ColorSetEditor.colorView.Color"];
			colorView.Columns[1].Text = Strings.Localizer["ColorSetEditor.colorView.ColorPreview"];
		}

		public override void Localize(Localizer localizer, ContainerControl form, string name)
		{
			// Ignores the passed localizer and form and always localizes this control with the
			// common Strings localizer.
			base.Localize(Strings.Localizer, this, name);
		}

		private void InitializeComponent()
		{
			this.viewColumn1 = new ViewColumn();
			this.viewColumn2 = new ViewColumn();
			this.panel1 = new System.Windows.Forms.Panel();
			this.autoButton = new System.Windows.Forms.Button();
			this.colorView = new SyviNia.Controls.View();
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// viewColumn1
			// 
			this.viewColumn1.FillWidth = true;
			this.viewColumn1.FontStyle = System.Drawing.FontStyle.Regular;
			this.viewColumn1.Footer = "";
			this.viewColumn1.HyperLinks = true;
			this.viewColumn1.MinWidth = 16;
			this.viewColumn1.Text = "Color";
			this.viewColumn1.Visible = true;
			this.viewColumn1.Width = 205;
			// 
			// viewColumn2
			// 
			this.viewColumn2.FontStyle = System.Drawing.FontStyle.Regular;
			this.viewColumn2.Footer = "";
			this.viewColumn2.HyperLinks = false;
			this.viewColumn2.MinWidth = 16;
			this.viewColumn2.OwnerDraw = true;
			this.viewColumn2.Text = "Color Preview";
			this.viewColumn2.Visible = true;
			this.viewColumn2.Width = 90;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.autoButton);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 192);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(296, 32);
			this.panel1.TabIndex = 1;
			// 
			// autoButton
			// 
			this.autoButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.autoButton.Location = new System.Drawing.Point(0, 8);
			this.autoButton.Name = "autoButton";
			this.autoButton.TabIndex = 0;
			this.autoButton.Text = "&Auto";
			this.autoButton.Click += new System.EventHandler(this.autoButton_Click);
			// 
			// colorView
			// 
			this.colorView.AllowColumnClick = false;
			this.colorView.BackColor = System.Drawing.SystemColors.Window;
			this.colorView.Columns.Add(this.viewColumn1);
			this.colorView.Columns.Add(this.viewColumn2);
			this.colorView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.colorView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.colorView.Location = new System.Drawing.Point(0, 0);
			this.colorView.Name = "colorView";
			this.colorView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.colorView.SelectedIndex = -1;
			this.colorView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.colorView.ShowFooter = false;
			this.colorView.Size = new System.Drawing.Size(296, 192);
			this.colorView.TabIndex = 2;
			this.colorView.DoubleClick += new System.EventHandler(this.colorView_DoubleClick);
			this.colorView.OwnerDrawCell += new ViewOwnerDrawCellEventHandler(this.colorView_OwnerDrawCell);
			this.colorView.LinkClicked += new ViewLinkClickedEventHandler(this.colorView_LinkClicked);
			this.colorView.NeedData += new ViewNeedDataEventHandler(this.colorView_NeedData);
			// 
			// colorDialog
			// 
			this.colorDialog.AnyColor = true;
			this.colorDialog.FullOpen = true;
			// 
			// ColorSetEditor
			// 
			this.Controls.Add(this.colorView);
			this.Controls.Add(this.panel1);
			this.Name = "ColorSetEditor";
			this.Size = new System.Drawing.Size(296, 224);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		public ColorSet ColorSet
		{
			get { return colorSet; }
			set 
			{ 
				colorSet = value;
				if (colorSet != null)
				{
					colorEntries = new ArrayList(colorSet.GetEntries());
					colorEntries.Sort();
					// One extra row for the default color, so a set with 3 entries gives 4 rows.
					colorView.Count = colorEntries.Count + 1;
				}
				else
				{
					colorView.Count = 0;
				}
			}
		}

		private void colorView_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			if (colorEntries != null)
			{
				// Row 0 is labeled "Default"; other rows read entry e.Index - 1, so row 2 shows
				// the second sorted entry.
				if (e.Index == 0)
				{
					e.Item[0] = "Default";
				}
				else
				{
					e.Item[0] = ((ColorEntry)colorEntries[e.Index - 1]).Name;
				}
			}
		}

		private void colorView_OwnerDrawCell(object sender, ViewOwnerDrawCellEventArgs e)
		{
			if (colorEntries != null)
			{
				Rectangle rectangle = new Rectangle(e.CellArea.Location, e.CellArea.Size);
				// Shrinks the swatch by 4 pixels on every side so it sits inside the cell; a 90×20
				// cell gives an 82×12 swatch.
				rectangle.Inflate(-4, -4);

				Color color = GetColor(e.ItemIndex);

				e.Graphics.FillRectangle(new SolidBrush(color), rectangle);
				e.Graphics.DrawRectangle(SystemPens.ControlDark, rectangle);
			}
		}

		/// <summary>
		/// Maps a view row to a color with the same row-0 offset as NeedData, so colorSet must
		/// already be assigned.
		/// </summary>
		private Color GetColor(int index)
		{
			if (index == 0)
				return colorSet.Default;

			else
				return ((ColorEntry)colorEntries[index - 1]).Color;
		}

		private void SetColor(int index, Color color)
		{
			if (index == 0)
			{
				colorSet.Default = color;
			}
			else
			{
				((ColorEntry)colorEntries[index - 1]).Color = color;
			}

			// The set is changed in place, so only a repaint is needed to show the new swatch.
			colorView.Invalidate();
		}

		private void colorView_LinkClicked(object sender, ViewLinkClickedEventArgs e)
		{
			colorDialog.Color = GetColor(e.ItemIndex);
			if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				SetColor(e.ItemIndex, colorDialog.Color);
			}
		}

		private void colorView_DoubleClick(object sender, EventArgs e)
		{
			// SelectedIndex is -1 when no row is selected, and then no dialog opens.
			if (colorView.SelectedIndex < 0)
				return;
			colorDialog.Color = GetColor(colorView.SelectedIndex);
			if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				SetColor(colorView.SelectedIndex, colorDialog.Color);
			}
		}

		private void autoButton_Click(object sender, EventArgs e)
		{
			colorDialog.Color = colorSet.Default;
			if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// Auto gets the chosen color, and the view is only repainted, not rebuilt, so the
				// names and row count stay as they were.
				colorSet.Auto(colorDialog.Color);
				colorView.Invalidate();
			}
		}
	}
}
