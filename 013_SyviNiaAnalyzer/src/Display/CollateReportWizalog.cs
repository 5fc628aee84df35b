using System;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Analyzer.Classes;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Controls;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Wizard that sets up a report collation: which tag and template to collate, over which
	/// date range, and how the collated document is produced (the report generation wizard's
	/// settings). It edits Settings in place when it closes with OK.
	/// </summary>
	public class CollateReportWizalog : Wizalog
	{
		private ReportCollationTaskSettings settings = new ReportCollationTaskSettings();

		private WizalogPage collationPage;
		private WizalogPage rangePage;
		private WizalogPage documentPage;
		private RadioTreeView collationTree;
		private RadioButton absoluteRadio;
		private RadioButton relativeRadio;
		private DateTimePicker rangeAbsoluteStart;
		private DateTimePicker rangeAbsoluteEnd;
		private NumericUpDown relativeTimePeriods;
		private ComboBox relativeTimeUnits;
		private CheckBox relativeIncludeCurrent;
		private Button documentButton;

		public CollateReportWizalog()
		{
			InitializeComponent();
			Analyzer.Localize(this);
		}

		public ReportCollationTaskSettings Settings
		{
			get { return settings; }
			set { settings = value; }
		}

		protected override void Restore()
		{
			base.Restore();

			// The tree must be built before Select, or there is no node to check.
			ReportCollationTreeBuilder.Build(collationTree, Analyzer.Collation);
			ReportCollationTreeBuilder.Select(collationTree, settings.Tag, settings.Template);

			absoluteRadio.Checked = settings.RangeMode == CollationRangeMode.Absolute;
			relativeRadio.Checked = settings.RangeMode == CollationRangeMode.Relative;
			// Stored dates such as DateTime.MinValue lie outside the picker's range, and setting
			// Value to one of them would throw.
			rangeAbsoluteStart.Value = Clamp(settings.AbsoluteStart);
			rangeAbsoluteEnd.Value = Clamp(settings.AbsoluteEnd);

			// The list is cleared so that a repeated Restore does not add the units twice.
			relativeTimeUnits.Items.Clear();
			foreach (TimeUnit unit in Enum.GetValues(typeof(TimeUnit)))
			{
				// The item text is the enum name, which Commit parses back with Enum.Parse, so the
				// items must stay as enum names.
				int index = relativeTimeUnits.Items.Add(unit.ToString());
				if (unit == settings.RelativeUnit)
					relativeTimeUnits.SelectedIndex = index;
			}
			// A count of zero or less is shown as 1, the control's minimum, because a value below
			// it would throw.
			relativeTimePeriods.Value = Math.Max(1, settings.RelativeCount);
			relativeIncludeCurrent.Checked = settings.RelativeIncludeCurrent;
		}

		/// <summary>
		/// Keeps a stored date inside the range a date picker accepts.
		/// </summary>
		private static DateTime Clamp(DateTime value)
		{
			if (value < DateTimePicker.MinimumDateTime)
				return DateTimePicker.MinimumDateTime;
			if (value > DateTimePicker.MaximumDateTime)
				return DateTimePicker.MaximumDateTime;
			return value;
		}

		protected override void Commit()
		{
			string tag, template;
			// If the checked node does not resolve to a tag and template, the previous ones are
			// kept.
			if (ReportCollationTreeBuilder.Info(collationTree.CheckedNode, out tag, out template))
			{
				settings.Tag = tag;
				settings.Template = template;
			}

			settings.RangeMode = relativeRadio.Checked ? CollationRangeMode.Relative : CollationRangeMode.Absolute;
			// The absolute dates are saved even in relative mode, so switching back keeps them.
			settings.AbsoluteStart = rangeAbsoluteStart.Value;
			settings.AbsoluteEnd = rangeAbsoluteEnd.Value;
			if (relativeTimeUnits.SelectedIndex != -1)
				settings.RelativeUnit = (TimeUnit)Enum.Parse(typeof(TimeUnit), (string)relativeTimeUnits.SelectedItem);
			settings.RelativeCount = (int)relativeTimePeriods.Value;
			settings.RelativeIncludeCurrent = relativeIncludeCurrent.Checked;

			base.Commit();
		}

		protected override WizalogPageStatus ValidatePage(WizalogPage page)
		{
			string tag, template;
			if (page == collationPage && !ReportCollationTreeBuilder.Info(collationTree.CheckedNode, out tag, out template))
				return WizalogPageStatus.Invalid;
			// Start after end is invalid only when the absolute range is chosen.
			if (page == rangePage && absoluteRadio.Checked && rangeAbsoluteStart.Value > rangeAbsoluteEnd.Value)
				return WizalogPageStatus.Invalid;
			return base.ValidatePage(page);
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);

			string tag, template;
			if (!ReportCollationTreeBuilder.Info(collationTree.CheckedNode, out tag, out template))
				e.Append("You must select a tag and template to collate reports from");
			if (absoluteRadio.Checked && rangeAbsoluteStart.Value > rangeAbsoluteEnd.Value)
				e.Append("The start of the range must not be after its end");
		}

		private void DocumentButton_Click(object sender, EventArgs e)
		{
			using (GenerateReportWizalog wizalog = new GenerateReportWizalog())
			{
				// The inner wizard edits a clone, so cancelling it leaves settings unchanged.
				wizalog.ReportSettings = (ReportGenerationSettings)settings.ReportSettings.Clone();
				wizalog.DocumentName = wizalog.ReportSettings.Name;
				if (wizalog.Execute(this))
					settings.ReportSettings = wizalog.ReportSettings;
			}
		}

		private void RangeRadio_CheckedChanged(object sender, EventArgs e)
		{
			// Enables only the controls of the chosen range mode.
			rangeAbsoluteStart.Enabled = rangeAbsoluteEnd.Enabled = absoluteRadio.Checked;
			relativeTimePeriods.Enabled = relativeTimeUnits.Enabled = relativeIncludeCurrent.Enabled = relativeRadio.Checked;
		}

		private static WizalogPage Page(string name, string title, string description)
		{
			WizalogPage page = new WizalogPage();
			page.Name = name;
			page.Text = title;
			page.Title = title;
			page.Description = description;
			page.Dock = DockStyle.Fill;
			return page;
		}

		private void InitializeComponent()
		{
			this.collationPage = Page("collationPage", "Reports", "Select the tag and template of the reports to collate");
			this.rangePage = Page("rangePage", "Range", "Select the dates the collation covers");
			this.documentPage = Page("documentPage", "Document", "Set how the collated document is produced");

			this.collationTree = new RadioTreeView();
			this.collationTree.Dock = DockStyle.Fill;
			this.collationTree.Name = "collationTree";
			// The tree draws its nodes' names in its one column.
			this.collationTree.Columns.Add(new ViewColumn { FillWidth = true });
			this.collationTree.ShowHeader = false;
			this.collationPage.Controls.Add(this.collationTree);

			this.absoluteRadio = new RadioButton();
			this.absoluteRadio.Name = "absoluteRadio";
			this.absoluteRadio.Text = "Between";
			this.absoluteRadio.AutoSize = true;
			this.absoluteRadio.Location = new Point(8, 8);
			this.absoluteRadio.CheckedChanged += new EventHandler(this.RangeRadio_CheckedChanged);
			this.rangeAbsoluteStart = new DateTimePicker();
			this.rangeAbsoluteStart.Name = "rangeAbsoluteStart";
			this.rangeAbsoluteStart.Location = new Point(28, 32);
			this.rangeAbsoluteStart.Size = new Size(160, 20);
			this.rangeAbsoluteEnd = new DateTimePicker();
			this.rangeAbsoluteEnd.Name = "rangeAbsoluteEnd";
			this.rangeAbsoluteEnd.Location = new Point(200, 32);
			this.rangeAbsoluteEnd.Size = new Size(160, 20);
			this.relativeRadio = new RadioButton();
			this.relativeRadio.Name = "relativeRadio";
			this.relativeRadio.Text = "The last";
			this.relativeRadio.AutoSize = true;
			this.relativeRadio.Location = new Point(8, 68);
			this.relativeRadio.CheckedChanged += new EventHandler(this.RangeRadio_CheckedChanged);
			this.relativeTimePeriods = new NumericUpDown();
			this.relativeTimePeriods.Name = "relativeTimePeriods";
			this.relativeTimePeriods.Minimum = 1;
			this.relativeTimePeriods.Maximum = int.MaxValue;
			this.relativeTimePeriods.Location = new Point(28, 92);
			this.relativeTimePeriods.Size = new Size(70, 20);
			this.relativeTimeUnits = new ComboBox();
			this.relativeTimeUnits.Name = "relativeTimeUnits";
			this.relativeTimeUnits.DropDownStyle = ComboBoxStyle.DropDownList;
			this.relativeTimeUnits.Location = new Point(106, 92);
			this.relativeTimeUnits.Size = new Size(100, 20);
			this.relativeIncludeCurrent = new CheckBox();
			this.relativeIncludeCurrent.Name = "relativeIncludeCurrent";
			this.relativeIncludeCurrent.Text = "Include the current period";
			this.relativeIncludeCurrent.AutoSize = true;
			this.relativeIncludeCurrent.Location = new Point(28, 120);
			this.rangePage.Controls.AddRange(new Control[] { this.absoluteRadio, this.rangeAbsoluteStart, this.rangeAbsoluteEnd,
				this.relativeRadio, this.relativeTimePeriods, this.relativeTimeUnits, this.relativeIncludeCurrent });

			this.documentButton = new Button();
			this.documentButton.Name = "documentButton";
			this.documentButton.Text = "Document settings...";
			this.documentButton.AutoSize = true;
			this.documentButton.Location = new Point(8, 8);
			this.documentButton.Click += new EventHandler(this.DocumentButton_Click);
			this.documentPage.Controls.Add(this.documentButton);

			foreach (WizalogPage page in new WizalogPage[] { this.collationPage, this.rangePage, this.documentPage })
			{
				page.Manager = this.pageManager;
				this.pageManager.Pages.Add(page);
			}

			this.Name = "CollateReportWizalog";
			this.Text = "Collate Reports";
		}
	}
}
