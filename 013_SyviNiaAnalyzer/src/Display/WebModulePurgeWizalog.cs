/*
 * Dialog that edits a WebModulePurgeSettings in place over two pages: one chooses web modules, the
 * other chooses the item types and the age range. Restore copies the settings into the controls,
 * and Commit copies the controls back before base.Commit runs. ValidatePage stops either page from
 * passing while its selection is empty.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Common.Display;
using SyviNia.Analyzer.Classes.Tasks;

namespace SyviNia.Analyzer.Display {
	public class WebModulePurgeWizalog : Wizalog {
		private WebModulePurgeSettings settings;

		public WebModulePurgeWizalog(WebModulePurgeSettings settings) {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.settings = settings;
		}

		protected override void Restore() {
			base.Restore();

			selectionFrame.SelectedWebModules = settings.Servers;

			allRadio.Checked = settings.Mode == WebModulePurgeMode.All;
			byAgeAbsoluteRadio.Checked = settings.Mode == WebModulePurgeMode.ByAgeAbsolute;
			byAgeRelativeRadio.Checked = settings.Mode == WebModulePurgeMode.ByAgeRelative;
			// NumericUpDown throws when the value lies outside its Minimum and Maximum, so a
			// stored limit below the control's minimum stops Restore here.
			relativeBox.Value = settings.RelativeLimit;
			// The combo items are the unit names, so the enum's name finds its entry; a name
			// missing from the list gives -1, which falls back to index 0, the "Hour" entry.
			relativeUnitBox.SelectedIndex = relativeUnitBox.Items.IndexOf(settings.RelativeUnit.ToString());

			if (relativeUnitBox.SelectedIndex == -1) {
				relativeUnitBox.SelectedIndex = 0;
			}

			absoluteLimitBox.Value = settings.AbsoluteLimit;

			purgeAnalysesBox.Checked = settings.PurgeAnalyses;
			purgeReportsBox.Checked = settings.PurgeReports;
			purgeStoragesBox.Checked = settings.PurgeStorages;
		}

		protected override void Commit() {
			settings.Servers = selectionFrame.SelectedWebModules;

			// If none of the three radios is checked, Mode keeps its previous value.
			if (allRadio.Checked) {
				settings.Mode = WebModulePurgeMode.All;
			}
			else if (byAgeAbsoluteRadio.Checked) {
				settings.Mode = WebModulePurgeMode.ByAgeAbsolute;
			}
			else if (byAgeRelativeRadio.Checked) {
				settings.Mode = WebModulePurgeMode.ByAgeRelative;
			}

			settings.AbsoluteLimit = absoluteLimitBox.Value;
			settings.RelativeLimit = (int)relativeBox.Value;
			// Restore leaves a unit selected and the list style stops it being cleared, so
			// SelectedItem is a unit name that Enum.Parse can read.
			settings.RelativeUnit = (WebModulePurgeRelativeUnit)Enum.Parse(typeof(WebModulePurgeRelativeUnit), (string)relativeUnitBox.SelectedItem);

			settings.PurgeAnalyses = purgeAnalysesBox.Checked;
			settings.PurgeReports = purgeReportsBox.Checked;
			settings.PurgeStorages = purgeStoragesBox.Checked;

			base.Commit();
		}

		protected override WizalogPageStatus ValidatePage(WizalogPage page) {
			// The module page needs at least one module, matching IsConfigured on the task. The
			// range page needs at least one item type, since a run with none checked would purge
			// nothing.
			if (page == webModulePage && selectionFrame.SelectedWebModules.Length == 0) {
				return WizalogPageStatus.Invalid;
			}

			if (page == rangePage && !purgeAnalysesBox.Checked && !purgeReportsBox.Checked && !purgeStoragesBox.Checked) {
				return WizalogPageStatus.Invalid;
			}

			return WizalogPageStatus.Valid;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Designer Code

		private IContainer components = null;
		private WizalogPage webModulePage;
		private WebModuleSelectFrame selectionFrame;
		private WizalogPage rangePage;
		private ComboBox relativeUnitBox;
		private NumericUpDown relativeBox;
		private RadioButton byAgeAbsoluteRadio;
		private RadioButton byAgeRelativeRadio;
		private RadioButton allRadio;
		private DateTimePicker absoluteLimitBox;
		private CheckBox purgeStoragesBox;
		private CheckBox purgeReportsBox;
		private CheckBox purgeAnalysesBox;
		private GroupBox groupBox2;
		private GroupBox groupBox1;

		private void InitializeComponent() {
			this.webModulePage = new WizalogPage();
			this.selectionFrame = new WebModuleSelectFrame();
			this.rangePage = new WizalogPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.purgeStoragesBox = new System.Windows.Forms.CheckBox();
			this.purgeReportsBox = new System.Windows.Forms.CheckBox();
			this.purgeAnalysesBox = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.absoluteLimitBox = new System.Windows.Forms.DateTimePicker();
			this.relativeUnitBox = new System.Windows.Forms.ComboBox();
			this.relativeBox = new System.Windows.Forms.NumericUpDown();
			this.byAgeAbsoluteRadio = new System.Windows.Forms.RadioButton();
			this.byAgeRelativeRadio = new System.Windows.Forms.RadioButton();
			this.allRadio = new System.Windows.Forms.RadioButton();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.webModulePage.SuspendLayout();
			this.rangePage.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.relativeBox)).BeginInit();
			this.SuspendLayout();
			// 
			// pageManager
			// 
			this.pageManager.DisplayPage = 1;
			this.pageManager.Pages.Add(this.webModulePage);
			this.pageManager.Pages.Add(this.rangePage);
			// 
			// webModulePage
			// 
			this.webModulePage.Controls.Add(this.selectionFrame);
			this.webModulePage.Description = "Select the web modules to purge from";
			this.webModulePage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webModulePage.HelpTopic = null;
			this.webModulePage.Indent = 0;
			this.webModulePage.Location = new System.Drawing.Point(0, 0);
			this.webModulePage.Manager = this.pageManager;
			this.webModulePage.Name = "webModulePage";
			this.webModulePage.Size = new System.Drawing.Size(392, 293);
			this.webModulePage.TabIndex = 0;
			this.webModulePage.Text = "Web Modules";
			this.webModulePage.Title = "Web Modules";
			// 
			// selectionFrame
			// 
			this.selectionFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.selectionFrame.BackColor = System.Drawing.Color.Transparent;
			this.selectionFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.selectionFrame.Location = new System.Drawing.Point(16, 8);
			this.selectionFrame.MultiSelect = true;
			this.selectionFrame.Name = "selectionFrame";
			this.selectionFrame.Size = new System.Drawing.Size(360, 280);
			this.selectionFrame.TabIndex = 0;
			// 
			// rangePage
			// 
			this.rangePage.Controls.Add(this.groupBox2);
			this.rangePage.Controls.Add(this.groupBox1);
			this.rangePage.Description = "Specify the range of data to purge";
			this.rangePage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rangePage.HelpTopic = null;
			this.rangePage.Indent = 0;
			this.rangePage.Location = new System.Drawing.Point(0, 0);
			this.rangePage.Manager = this.pageManager;
			this.rangePage.Name = "rangePage";
			this.rangePage.Size = new System.Drawing.Size(392, 293);
			this.rangePage.TabIndex = 0;
			this.rangePage.Text = "Purge Range";
			this.rangePage.Title = "Purge Range";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.purgeStoragesBox);
			this.groupBox2.Controls.Add(this.purgeReportsBox);
			this.groupBox2.Controls.Add(this.purgeAnalysesBox);
			this.groupBox2.Location = new System.Drawing.Point(16, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(360, 104);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Types";
			// 
			// purgeStoragesBox
			// 
			this.purgeStoragesBox.AutoSize = true;
			this.purgeStoragesBox.Location = new System.Drawing.Point(16, 72);
			this.purgeStoragesBox.Name = "purgeStoragesBox";
			this.purgeStoragesBox.Size = new System.Drawing.Size(69, 17);
			this.purgeStoragesBox.TabIndex = 2;
			this.purgeStoragesBox.Text = "Storages";
			this.purgeStoragesBox.UseVisualStyleBackColor = true;
			// 
			// purgeReportsBox
			// 
			this.purgeReportsBox.AutoSize = true;
			this.purgeReportsBox.Location = new System.Drawing.Point(16, 48);
			this.purgeReportsBox.Name = "purgeReportsBox";
			this.purgeReportsBox.Size = new System.Drawing.Size(64, 17);
			this.purgeReportsBox.TabIndex = 1;
			this.purgeReportsBox.Text = "Reports";
			this.purgeReportsBox.UseVisualStyleBackColor = true;
			// 
			// purgeAnalysesBox
			// 
			this.purgeAnalysesBox.AutoSize = true;
			this.purgeAnalysesBox.Location = new System.Drawing.Point(16, 24);
			this.purgeAnalysesBox.Name = "purgeAnalysesBox";
			this.purgeAnalysesBox.Size = new System.Drawing.Size(69, 17);
			this.purgeAnalysesBox.TabIndex = 0;
			this.purgeAnalysesBox.Text = "Analyses";
			this.purgeAnalysesBox.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.absoluteLimitBox);
			this.groupBox1.Controls.Add(this.relativeUnitBox);
			this.groupBox1.Controls.Add(this.relativeBox);
			this.groupBox1.Controls.Add(this.byAgeAbsoluteRadio);
			this.groupBox1.Controls.Add(this.byAgeRelativeRadio);
			this.groupBox1.Controls.Add(this.allRadio);
			this.groupBox1.Location = new System.Drawing.Point(16, 120);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(360, 160);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Range";
			// 
			// absoluteLimitBox
			// 
			this.absoluteLimitBox.Location = new System.Drawing.Point(32, 128);
			this.absoluteLimitBox.Name = "absoluteLimitBox";
			this.absoluteLimitBox.Size = new System.Drawing.Size(312, 21);
			this.absoluteLimitBox.TabIndex = 5;
			// 
			// relativeUnitBox
			// 
			this.relativeUnitBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.relativeUnitBox.FormattingEnabled = true;
			this.relativeUnitBox.Items.AddRange(new object[] {
            "Hour",
            "Day",
            "Week",
            "Month",
            "Year"});
			this.relativeUnitBox.Location = new System.Drawing.Point(112, 72);
			this.relativeUnitBox.Name = "relativeUnitBox";
			this.relativeUnitBox.Size = new System.Drawing.Size(96, 21);
			this.relativeUnitBox.TabIndex = 3;
			// 
			// relativeBox
			// 
			this.relativeBox.Location = new System.Drawing.Point(32, 72);
			this.relativeBox.Maximum = new decimal(new int[] {
            -2147483648,
            0,
            0,
            0});
			this.relativeBox.Name = "relativeBox";
			this.relativeBox.Size = new System.Drawing.Size(72, 21);
			this.relativeBox.TabIndex = 2;
			// 
			// byAgeAbsoluteRadio
			// 
			this.byAgeAbsoluteRadio.AutoSize = true;
			this.byAgeAbsoluteRadio.Location = new System.Drawing.Point(16, 104);
			this.byAgeAbsoluteRadio.Name = "byAgeAbsoluteRadio";
			this.byAgeAbsoluteRadio.Size = new System.Drawing.Size(133, 17);
			this.byAgeAbsoluteRadio.TabIndex = 4;
			this.byAgeAbsoluteRadio.Text = "Files created before...";
			this.byAgeAbsoluteRadio.UseVisualStyleBackColor = true;
			// 
			// byAgeRelativeRadio
			// 
			this.byAgeRelativeRadio.AutoSize = true;
			this.byAgeRelativeRadio.Location = new System.Drawing.Point(16, 48);
			this.byAgeRelativeRadio.Name = "byAgeRelativeRadio";
			this.byAgeRelativeRadio.Size = new System.Drawing.Size(110, 17);
			this.byAgeRelativeRadio.TabIndex = 1;
			this.byAgeRelativeRadio.Text = "Files older than...";
			this.byAgeRelativeRadio.UseVisualStyleBackColor = true;
			// 
			// allRadio
			// 
			this.allRadio.AutoSize = true;
			this.allRadio.Checked = true;
			this.allRadio.Location = new System.Drawing.Point(16, 24);
			this.allRadio.Name = "allRadio";
			this.allRadio.Size = new System.Drawing.Size(60, 17);
			this.allRadio.TabIndex = 0;
			this.allRadio.TabStop = true;
			this.allRadio.Text = "All Files";
			this.allRadio.UseVisualStyleBackColor = true;
			// 
			// WebModulePurgeWizalog
			// 
			this.ClientSize = new System.Drawing.Size(554, 390);
			this.Name = "WebModulePurgeWizalog";
			this.Text = "Purge Web Module";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.webModulePage.ResumeLayout(false);
			this.rangePage.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.relativeBox)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
