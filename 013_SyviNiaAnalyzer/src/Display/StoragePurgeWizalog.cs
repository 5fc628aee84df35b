/*
 * A two-page wizard dialog edits a StoragePurgeTaskSettings object in place: the first page picks
 * one or more storages, the second picks which data to purge (all, a date range, before or after a
 * date, or older than a relative span). Restore copies the settings into the controls, Commit
 * copies the chosen controls back, and ValidatePage keeps the first page from passing until a
 * storage is selected. The radio buttons share one CheckedChanged handler that enables only the
 * inputs belonging to the checked mode. The constructor must be given a non-empty storage list,
 * because Restore throws otherwise.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SyviNia.Common.Display;
using SyviNia.Analyzer.Classes.Tasks;

namespace SyviNia.Analyzer.Display
{
	public class StoragePurgeWizalog : Wizalog
	{
		/// <summary>
		/// Settings object shared with the caller; Commit writes into it directly rather than
		/// returning a copy.
		/// </summary>
		private StoragePurgeTaskSettings settings;
        private bool isTask;

		#region Components

		private System.ComponentModel.IContainer components = null;
		private SyviNia.Common.Display.WizalogPage wizalogPage1;
		private SyviNia.Common.Display.WizalogPage wizalogPage2;
		private SelectStorageFrame storageFrame;
		private RadioButton allRadio;
		private RadioButton relativeRadio;
		private RadioButton afterRadio;
		private RadioButton beforeRadio;
		private RadioButton rangeRadio;
		private DateTimePicker afterPicker;
		private DateTimePicker beforePicker;
		private DateTimePicker endPicker;
		private DateTimePicker startPicker;
		private Label label1;
		private ComboBox relativeUnitsBox;
		private NumericUpDown relativeCountBox;
        private Panel relativePanel;

		#endregion
		
		public StoragePurgeWizalog(StoragePurgeTaskSettings settings, TaskStorages storages, bool task)
		{
			InitializeComponent();

			this.settings = settings;
            storageFrame.Storages = storages;
			// Overrides the designer's MultiSelect = false, so several storages can be purged at
			// once.
			storageFrame.MultiSelect = true;
            isTask = task;
        }

        protected override void Restore()
        {
            // The storage list passed to the constructor must already hold entries; an empty list
            // aborts restoring the page state.
            if (storageFrame.Storages.Count <= 0)
            {
                throw new InvalidOperationException("Storages have not been assigned");
            }

            storageFrame.IsTask = isTask;

            if (settings.Storages != null)
            {
                if (settings.Storages.Length > 0)
                {
                    // Saved locations that are absent from the offered list are appended, so
                    // SelectedLocations below can select every one of them.
                    foreach (string location in settings.Storages)
                    {
                        if (!storageFrame.Storages.Contains(location))
                        {
                            storageFrame.Storages.Add(location);
                        }
                    }
                }

                storageFrame.UpdateStorageViewCount();
                storageFrame.SelectedLocations = settings.Storages;
            }

            switch (settings.Mode)
			{
                case StoragePurgeMode.All:
                    allRadio.Checked = true;
                    break;

				case StoragePurgeMode.Range:
					rangeRadio.Checked = true;
					break;

				case StoragePurgeMode.Before:
					beforeRadio.Checked = true;
                    break;

				case StoragePurgeMode.After:
					afterRadio.Checked = true;
                    break;

                case StoragePurgeMode.Relative:
                    relativeRadio.Checked = true;
                    break;

                // Any unrecognised mode falls back to a specific date range.
                default:
                    rangeRadio.Checked = true;
                    break;
			}

			startPicker.Value = settings.Start;
			endPicker.Value = settings.End;
			// Before and After have no fields of their own: Before reuses End and After reuses
			// Start.
			beforePicker.Value = settings.End;
			afterPicker.Value = settings.Start;
			// The count box accepts 1 to int.MaxValue, so a stored RelativeCount of 0 or below
			// falls outside its range and the assignment fails.
			relativeCountBox.Value = settings.RelativeCount;

			// The items are the enum names as strings, which lets Commit turn the selected text
			// back into a TimeUnit with Enum.Parse.
			relativeUnitsBox.Items.AddRange(new object[] { Common.TimeUnit.Year.ToString(), Common.TimeUnit.Month.ToString(), Common.TimeUnit.Day.ToString() });
			if (relativeUnitsBox.Items.IndexOf(settings.RelativeUnit.ToString()) > -1)
			{
				relativeUnitsBox.SelectedIndex = relativeUnitsBox.Items.IndexOf(settings.RelativeUnit.ToString());
			}
			else
			{
				// A stored unit other than Year, Month or Day is shown as Day.
				relativeUnitsBox.SelectedIndex = relativeUnitsBox.Items.IndexOf(Common.TimeUnit.Day.ToString());
			}
		}
		
		protected override void Commit()
		{
			// Commit writes only the fields used by the chosen mode; for example, choosing Before
			// updates End and leaves Start as it was.
			settings.Storages = storageFrame.SelectedLocations;

			if (allRadio.Checked)
			{
				settings.Mode = StoragePurgeMode.All;
			}
			else if (rangeRadio.Checked)
			{
				settings.Mode = StoragePurgeMode.Range;
				settings.Start = startPicker.Value;
				settings.End = endPicker.Value;
			}
			else if (beforeRadio.Checked)
			{
				settings.Mode = StoragePurgeMode.Before;
				settings.End = beforePicker.Value;
			}
			else if (afterRadio.Checked)
			{
				settings.Mode = StoragePurgeMode.After;
				settings.Start = afterPicker.Value;
			}
			else if (relativeRadio.Checked)
			{
				settings.Mode = StoragePurgeMode.Relative;
				// The cast cannot overflow because the box's maximum is int.MaxValue.
				settings.RelativeCount = (int)relativeCountBox.Value;
				settings.RelativeUnit = (SyviNia.Common.TimeUnit)Enum.Parse(typeof(SyviNia.Common.TimeUnit), (string)relativeUnitsBox.SelectedItem);
			}
		}

		protected override WizalogPageStatus ValidatePage(WizalogPage page)
		{
			// Only the storage page is checked; the date page is always accepted.
			if ((page == wizalogPage1) && storageFrame.SelectedLocations.Length == 0)
			{
				return WizalogPageStatus.Invalid;
			}
			return WizalogPageStatus.Valid;
		}

		#region Controls

		/// <summary>
		/// Handles CheckedChanged for all five radios, so it also runs for the radio being
		/// unchecked; it reads the current state of each one and does not rely on the sender.
		/// </summary>
		private void ModeChanged(object sender, EventArgs e)
		{
			startPicker.Enabled = rangeRadio.Checked;
			endPicker.Enabled = rangeRadio.Checked;
			afterPicker.Enabled = afterRadio.Checked;
			beforePicker.Enabled = beforeRadio.Checked;
			relativePanel.Enabled = relativeRadio.Checked;
		}

		#endregion

		#region Dispose and InitializeComponent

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

		private void InitializeComponent()
		{
            this.wizalogPage1 = new WizalogPage();
            this.storageFrame = new SelectStorageFrame();
            this.wizalogPage2 = new WizalogPage();
            this.relativePanel = new System.Windows.Forms.Panel();
            this.relativeUnitsBox = new System.Windows.Forms.ComboBox();
            this.relativeCountBox = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.afterPicker = new System.Windows.Forms.DateTimePicker();
            this.beforePicker = new System.Windows.Forms.DateTimePicker();
            this.endPicker = new System.Windows.Forms.DateTimePicker();
            this.startPicker = new System.Windows.Forms.DateTimePicker();
            this.allRadio = new System.Windows.Forms.RadioButton();
            this.relativeRadio = new System.Windows.Forms.RadioButton();
            this.afterRadio = new System.Windows.Forms.RadioButton();
            this.beforeRadio = new System.Windows.Forms.RadioButton();
            this.rangeRadio = new System.Windows.Forms.RadioButton();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.wizalogPage1.SuspendLayout();
            this.wizalogPage2.SuspendLayout();
            this.relativePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.relativeCountBox)).BeginInit();
            this.SuspendLayout();
            // 
            // pageManager
            // 
            this.pageManager.DisplayPage = 0;
            this.pageManager.Pages.Add(this.wizalogPage1);
            this.pageManager.Pages.Add(this.wizalogPage2);
            // 
            // wizalogPage1
            // 
            this.wizalogPage1.Controls.Add(this.storageFrame);
            this.wizalogPage1.Description = "Select the storages to purge data from";
            this.wizalogPage1.Dock = DockStyle.Fill;
            this.wizalogPage1.HelpTopic = null;
            this.wizalogPage1.Indent = 0;
            this.wizalogPage1.Location = new Point(0, 0);
            this.wizalogPage1.Manager = this.pageManager;
            this.wizalogPage1.Name = "wizalogPage1";
            this.wizalogPage1.Size = new Size(392, 293);
            this.wizalogPage1.TabIndex = 0;
            this.wizalogPage1.Text = "Storages";
            this.wizalogPage1.Title = "Storages";
            // 
            // storageFrame
            // 
            this.storageFrame.BackColor = Color.Transparent;
            this.storageFrame.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.storageFrame.Location = new Point(16, 8);
            this.storageFrame.MultiSelect = false;
            this.storageFrame.Name = "storageFrame";
            this.storageFrame.ShowBorder = true;
            this.storageFrame.Size = new Size(360, 280);
            this.storageFrame.TabIndex = 0;
            // 
            // wizalogPage2
            // 
            this.wizalogPage2.Controls.Add(this.relativePanel);
            this.wizalogPage2.Controls.Add(this.label1);
            this.wizalogPage2.Controls.Add(this.afterPicker);
            this.wizalogPage2.Controls.Add(this.beforePicker);
            this.wizalogPage2.Controls.Add(this.endPicker);
            this.wizalogPage2.Controls.Add(this.startPicker);
            this.wizalogPage2.Controls.Add(this.allRadio);
            this.wizalogPage2.Controls.Add(this.relativeRadio);
            this.wizalogPage2.Controls.Add(this.afterRadio);
            this.wizalogPage2.Controls.Add(this.beforeRadio);
            this.wizalogPage2.Controls.Add(this.rangeRadio);
            this.wizalogPage2.Description = "Select the range of data you want to purge";
            this.wizalogPage2.Dock = DockStyle.Fill;
            this.wizalogPage2.HelpTopic = null;
            this.wizalogPage2.Indent = 0;
            this.wizalogPage2.Location = new Point(0, 0);
            this.wizalogPage2.Manager = this.pageManager;
            this.wizalogPage2.Name = "wizalogPage2";
            this.wizalogPage2.Size = new Size(392, 293);
            this.wizalogPage2.TabIndex = 0;
            this.wizalogPage2.Text = "Date Range";
            this.wizalogPage2.Title = "Date Range";
            // 
            // relativePanel
            // 
            this.relativePanel.Controls.Add(this.relativeUnitsBox);
            this.relativePanel.Controls.Add(this.relativeCountBox);
            this.relativePanel.Location = new Point(128, 136);
            this.relativePanel.Name = "relativePanel";
            this.relativePanel.Size = new Size(192, 23);
            this.relativePanel.TabIndex = 23;
            // 
            // relativeUnitsBox
            // 
            this.relativeUnitsBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.relativeUnitsBox.Location = new Point(72, 0);
            this.relativeUnitsBox.Name = "relativeUnitsBox";
            this.relativeUnitsBox.Size = new Size(119, 21);
            this.relativeUnitsBox.TabIndex = 22;
            // 
            // relativeCountBox
            // 
            this.relativeCountBox.Location = new Point(0, 0);
            this.relativeCountBox.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.relativeCountBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.relativeCountBox.Name = "relativeCountBox";
            this.relativeCountBox.Size = new Size(64, 20);
            this.relativeCountBox.TabIndex = 21;
            this.relativeCountBox.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.Location = new Point(176, 34);
            this.label1.Name = "label1";
            this.label1.Size = new Size(24, 20);
            this.label1.TabIndex = 9;
            this.label1.Text = "to";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // afterPicker
            // 
            this.afterPicker.CustomFormat = SyviNia.Analyzer.Resources.strings.InputWizalog_EditTableDescription;
            this.afterPicker.Format = DateTimePickerFormat.Short;
            this.afterPicker.Location = new Point(128, 104);
            this.afterPicker.Name = "afterPicker";
            this.afterPicker.Size = new Size(136, 20);
            this.afterPicker.TabIndex = 8;
            // 
            // beforePicker
            // 
            this.beforePicker.CustomFormat = SyviNia.Analyzer.Resources.strings.InputWizalog_EditTableDescription;
            this.beforePicker.Format = DateTimePickerFormat.Short;
            this.beforePicker.Location = new Point(128, 72);
            this.beforePicker.Name = "beforePicker";
            this.beforePicker.Size = new Size(136, 20);
            this.beforePicker.TabIndex = 7;
            // 
            // endPicker
            // 
            this.endPicker.CustomFormat = SyviNia.Analyzer.Resources.strings.InputWizalog_EditTableDescription;
            this.endPicker.Format = DateTimePickerFormat.Short;
            this.endPicker.Location = new Point(208, 34);
            this.endPicker.Name = "endPicker";
            this.endPicker.Size = new Size(136, 20);
            this.endPicker.TabIndex = 6;
            // 
            // startPicker
            // 
            this.startPicker.CustomFormat = SyviNia.Analyzer.Resources.strings.InputWizalog_EditTableDescription;
            this.startPicker.Format = DateTimePickerFormat.Short;
            this.startPicker.Location = new Point(32, 34);
            this.startPicker.Name = "startPicker";
            this.startPicker.Size = new Size(136, 20);
            this.startPicker.TabIndex = 5;
            // 
            // allRadio
            // 
            this.allRadio.AutoSize = true;
            this.allRadio.Location = new Point(16, 168);
            this.allRadio.Name = "allRadio";
            this.allRadio.Size = new Size(60, 17);
            this.allRadio.TabIndex = 4;
            this.allRadio.TabStop = true;
            this.allRadio.Text = "All data";
            this.allRadio.UseVisualStyleBackColor = true;
            this.allRadio.CheckedChanged += new EventHandler(this.ModeChanged);
            // 
            // relativeRadio
            // 
            this.relativeRadio.AutoSize = true;
            this.relativeRadio.Location = new Point(16, 138);
            this.relativeRadio.Name = "relativeRadio";
            this.relativeRadio.Size = new Size(98, 17);
            this.relativeRadio.TabIndex = 3;
            this.relativeRadio.TabStop = true;
            this.relativeRadio.Text = "Data older than";
            this.relativeRadio.UseVisualStyleBackColor = true;
            this.relativeRadio.CheckedChanged += new EventHandler(this.ModeChanged);
            // 
            // afterRadio
            // 
            this.afterRadio.AutoSize = true;
            this.afterRadio.Location = new Point(16, 106);
            this.afterRadio.Name = "afterRadio";
            this.afterRadio.Size = new Size(72, 17);
            this.afterRadio.TabIndex = 2;
            this.afterRadio.TabStop = true;
            this.afterRadio.Text = "Data after";
            this.afterRadio.UseVisualStyleBackColor = true;
            this.afterRadio.CheckedChanged += new EventHandler(this.ModeChanged);
            // 
            // beforeRadio
            // 
            this.beforeRadio.AutoSize = true;
            this.beforeRadio.Location = new Point(16, 74);
            this.beforeRadio.Name = "beforeRadio";
            this.beforeRadio.Size = new Size(81, 17);
            this.beforeRadio.TabIndex = 1;
            this.beforeRadio.TabStop = true;
            this.beforeRadio.Text = "Data before";
            this.beforeRadio.UseVisualStyleBackColor = true;
            this.beforeRadio.CheckedChanged += new EventHandler(this.ModeChanged);
            // 
            // rangeRadio
            // 
            this.rangeRadio.AutoSize = true;
            this.rangeRadio.Location = new Point(16, 10);
            this.rangeRadio.Name = "rangeRadio";
            this.rangeRadio.Size = new Size(117, 17);
            this.rangeRadio.TabIndex = 0;
            this.rangeRadio.TabStop = true;
            this.rangeRadio.Text = "Specific date range";
            this.rangeRadio.UseVisualStyleBackColor = true;
            this.rangeRadio.CheckedChanged += new EventHandler(this.ModeChanged);
            // 
            // StoragePurgeWizalog
            // 
            this.ClientSize = new Size(554, 390);
            this.Name = "StoragePurgeWizalog";
            this.Text = "Purge Storage";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.wizalogPage1.ResumeLayout(false);
            this.wizalogPage2.ResumeLayout(false);
            this.wizalogPage2.PerformLayout();
            this.relativePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.relativeCountBox)).EndInit();
            this.ResumeLayout(false);
        }
		#endregion
	}
}
