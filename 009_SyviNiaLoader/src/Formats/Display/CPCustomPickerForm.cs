/*
 * A list picker: the caller passes an array of strings, the view shows one row per entry, and
 * SelectedItem reads or presets the row index (-1 for none), which the caller maps back to its own
 * data after the dialog ends.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Formats;
using SyviNia.Loader.Formats.Display;
using SyviNia.Common.Display;
using SyviNia.Loader.Resources;

namespace SyviNia.Loader.Formats.Display
{
	/// <summary>
	/// A Dialog that presents the summaries that are avaliable and asks the user to chose one.
	/// </summary>
	public class CPCustomPickerForm : OkCancelDialog
	{
		/// <summary>
		/// Get/Set the selected item. Returns -1 if nothing selected.
		/// </summary>
		public int SelectedItem 
		{
			get {return summaryListView.SelectedIndex;}
			set 
			{ 
				summaryListView.SelectedIndex=value;
			}
		}

		private System.Windows.Forms.Label label1;
		private SyviNia.Controls.ViewColumn viewColumn1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private SyviNia.Controls.View summaryListView;
		/// <summary>
		/// Holds the caller's array reference; fieldMapView_NeedData reads row text from it on
		/// demand.
		/// </summary>
		private string[] FieldList;

		public CPCustomPickerForm(string[] fieldList)
		{
			InitializeComponent();
			// Localize this Form
			Strings.Localizer.Localize(this);
			FieldList=fieldList;
			summaryListView.Count=fieldList.Length;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			this.label1 = new System.Windows.Forms.Label();
			this.summaryListView = new SyviNia.Controls.View();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 256);
			this.lowerPanel.Size = new System.Drawing.Size(202, 40);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.summaryListView);
			this.clientPanel.Controls.Add(this.label1);
			this.clientPanel.Size = new System.Drawing.Size(202, 256);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(26, 0);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(192, 40);
			this.label1.TabIndex = 0;
			this.label1.Text = "Please select the what summary you wish to link to this field:";
			// 
			// summaryListView
			// 
			this.summaryListView.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.summaryListView.BackColor = System.Drawing.SystemColors.Window;
			this.summaryListView.Columns.Add(this.viewColumn1);
			this.summaryListView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.summaryListView.Location = new System.Drawing.Point(8, 56);
			this.summaryListView.Name = "summaryListView";
			this.summaryListView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.summaryListView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.summaryListView.SelectedIndex = -1;
			this.summaryListView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.summaryListView.ShowFooter = false;
			this.summaryListView.Size = new System.Drawing.Size(184, 192);
			this.summaryListView.TabIndex = 1;
			this.summaryListView.DoubleClick += new System.EventHandler(this.summaryListView_DoubleClick);
			this.summaryListView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.fieldMapView_NeedData);
			// 
			// viewColumn1
			// 
			this.viewColumn1.FillWidth = true;
			this.viewColumn1.Text = "Summary List";
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = ((System.Drawing.StringFormatFlags) (System.Drawing.StringFormatFlags.NoWrap));
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat1;
			this.viewColumn1.Width = 181;
			// 
			// CPCustomPickerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(202, 296);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.Name = "CPCustomPickerForm";
			this.Text = "Custom configuration";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void fieldMapView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
		{
			e.Item[0]=FieldList[e.Index];
		}

		private void summaryListView_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-clicking a selected row sets DialogResult to OK, which ends a form shown with
			// ShowDialog; a double-click with nothing selected does nothing.
			if(summaryListView.SelectedIndex!=-1)
			{
				this.DialogResult=DialogResult.OK;
			}
		}
	}
}
