using System;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Reports;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Wizard that sets up a report run: the storages to report on, the template, a filter, and
	/// the document (name, formats, where it goes, collation, e-mail). It edits ReportSettings in
	/// place when it closes with OK; the chosen template is SelectedTemplateID.
	/// </summary>
	public class GenerateReportWizalog : Wizalog
	{
		private ReportGenerationSettings reportSettings = new ReportGenerationSettings();
		private TaskStorages storages;
		private TemplateID selectedTemplateID;
		private Type schema;
		private bool isTask;

		private WizalogPage storagesPage;
		private WizalogPage templatePage;
		private WizalogPage filtersPage;
		private WizalogPage documentPage;
		private WizalogPage collationPage;
		private WizalogPage emailPage;
		private SelectStorageFrame selectStorageFrame;
		private SelectTemplateFrame selectTemplateFrame;
		private FilterFrame filterFrame;
		private DocumentFormatFrame formatFrame;
		private TextBox documentNameBox;
		private CheckBox prefixDateCheck;
		private CheckBox displayReportCheck;
		private CheckBox compressCheck;
		private TextBox publishLocationBox;
		private CheckBox checkRemember;
		private CheckBox collationBox;
		private ComboBox collationTagBox;
		private CheckBox emailCheckBox;
		private TextBox emailToBox;
		private TextBox emailCcBox;
		private TextBox emailBccBox;
		private TextBox emailSubjectBox;
		private Button buttonMail;

		public GenerateReportWizalog()
		{
			InitializeComponent();
			// Localization runs after InitializeComponent so the controls it works on already
			// exist.
			Analyzer.Localize(this);
		}

		/// <summary>
		/// Opens the wizard with this template already chosen.
		/// </summary>
		public GenerateReportWizalog(TemplateID template) : this()
		{
			// Restore hands this to the template frame as the initial choice.
			selectedTemplateID = template;
		}

		public ReportGenerationSettings ReportSettings
		{
			get { return reportSettings; }
			set { reportSettings = value; }
		}

		/// <summary>
		/// The storages offered; when none are given, every open storage is offered.
		/// </summary>
		public TaskStorages Storages
		{
			get { return storages; }
			set { storages = value; }
		}

		public TemplateID SelectedTemplateID
		{
			get { return selectedTemplateID; }
			set { selectedTemplateID = value; }
		}

		/// <summary>
		/// The schema of the chosen template; the filter page offers its members.
		/// </summary>
		public Type Schema
		{
			get { return schema; }
			set { schema = value; }
		}

		/// <summary>
		/// True when the wizard sets up a scheduled task rather than a run now.
		/// </summary>
		public bool IsTask
		{
			get { return isTask; }
			set { isTask = value; }
		}

		public string DocumentName
		{
			get { return documentNameBox.Text; }
			// Null becomes an empty box, so Restore then fills in the name from the settings.
			set { documentNameBox.Text = value ?? ""; }
		}

		protected override void Restore()
		{
			base.Restore();

			// The list built here is kept in the field, so a later Restore reuses it rather than
			// rebuilding it.
			if (storages == null)
			{
				storages = new TaskStorages();
				foreach (SyviNia.Database.Storage storage in Analyzer.Storages)
					storages.Add(storage.Location);
			}
			// Storages named in the settings are offered even when the list lacks them.
			foreach (string location in reportSettings.Storages)
				if (!storages.Contains(location))
					storages.Add(location);

			selectStorageFrame.IsTask = isTask;
			selectStorageFrame.Storages = storages;
			selectStorageFrame.SelectedLocations = reportSettings.Storages.ToArray();
			// The template frame offers templates from the selected storages, so this must follow
			// SelectedLocations.
			selectTemplateFrame.TStorages = selectStorageFrame.SelectedStorages;
			selectTemplateFrame.SelectedTemplate = selectedTemplateID;

			// UpdateSchema replaces the filter with an empty one when the schema changes, so the
			// saved filter is assigned after it.
			UpdateSchema();
			filterFrame.Filter = reportSettings.Filter;
			filterFrame.Restore();

			// A name set through DocumentName before the wizard opens takes precedence over the
			// settings.
			if (documentNameBox.Text == "")
				documentNameBox.Text = reportSettings.Name;
			formatFrame.SelectedReportFormats = reportSettings.Formats;
			prefixDateCheck.Checked = reportSettings.PrefixDate;
			displayReportCheck.Checked = reportSettings.DisplayReport;
			compressCheck.Checked = reportSettings.CompressReport;
			publishLocationBox.Text = reportSettings.PublishLocation;
			checkRemember.Checked = reportSettings.Remember;

			// The collation page is offered with the permit only, as in the web module's wizard.
			if (Analyzer.Badge.Permits.Allow("Report.Collation"))
			{
				collationBox.Checked = reportSettings.MakeCollatable;
				collationTagBox.Items.Clear();
				collationTagBox.Items.AddRange(Analyzer.Collation.GetTags());
				collationTagBox.Text = reportSettings.CollationTag;
			}
			else
				collationPage.Button.Visible = collationPage.Button.Enabled = false;
			// This runs in both branches; without the permit, the tag box follows the check box's
			// current state.
			collationTagBox.Enabled = collationBox.Checked;

			emailCheckBox.Checked = reportSettings.EmailReport;
			emailToBox.Text = reportSettings.EmailTo;
			emailCcBox.Text = reportSettings.EmailCc;
			emailBccBox.Text = reportSettings.EmailBcc;
			emailSubjectBox.Text = reportSettings.EmailSubject;
		}

		protected override void Commit()
		{
			base.Commit();

			// The selection replaces the stored list, so deselected storages are dropped.
			reportSettings.Storages.Clear();
			reportSettings.Storages.AddRange(selectStorageFrame.SelectedLocations);
			// The template goes to SelectedTemplateID, not into the settings.
			selectedTemplateID = selectTemplateFrame.SelectedTemplate;
			reportSettings.Filter = filterFrame.Commit();

			reportSettings.Name = documentNameBox.Text;
			reportSettings.Formats = formatFrame.SelectedReportFormats;
			reportSettings.PrefixDate = prefixDateCheck.Checked;
			reportSettings.DisplayReport = displayReportCheck.Checked;
			reportSettings.CompressReport = compressCheck.Checked;
			reportSettings.PublishLocation = publishLocationBox.Text;
			reportSettings.Remember = checkRemember.Checked;
			// These are written whether or not the collation page was offered.
			reportSettings.MakeCollatable = collationBox.Checked;
			reportSettings.CollationTag = collationTagBox.Text;

			reportSettings.EmailReport = emailCheckBox.Checked;
			reportSettings.EmailTo = emailToBox.Text;
			reportSettings.EmailCc = emailCcBox.Text;
			reportSettings.EmailBcc = emailBccBox.Text;
			reportSettings.EmailSubject = emailSubjectBox.Text;
		}

		protected override WizalogPageStatus ValidatePage(WizalogPage page)
		{
			if (page == storagesPage)
			{
				if (selectStorageFrame.SelectedLocations.Length == 0)
					return WizalogPageStatus.Invalid;
				// Only a changed selection re-points the template frame, and the schema refresh
				// may then clear the filter.
				if (selectTemplateFrame.TStorages != selectStorageFrame.SelectedStorages)
				{
					selectTemplateFrame.TStorages = selectStorageFrame.SelectedStorages;
					UpdateSchema();
				}
			}
			else if (page == templatePage)
			{
				if (selectTemplateFrame.SelectedTemplate == null)
					return WizalogPageStatus.Invalid;
				// This refresh on leaving the template page makes the filter page show the new
				// schema's members.
				UpdateSchema();
			}
			else if (page == documentPage)
			{
				// A name of only spaces counts as empty, and zero formats means none was chosen.
				if (documentNameBox.Text.Trim() == "" || formatFrame.SelectedReportFormats == 0)
					return WizalogPageStatus.Invalid;
			}
			else if (page == emailPage)
			{
				// A recipient is required only when e-mailing is on.
				if (emailCheckBox.Checked && emailToBox.Text.Trim() == "")
					return WizalogPageStatus.Invalid;
			}

			return base.ValidatePage(page);
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);

			// These repeat the page rules across the whole wizard, with one message per broken
			// rule.
			if (selectStorageFrame.SelectedLocations.Length == 0)
				e.Append("You must select a storage");
			if (selectTemplateFrame.SelectedTemplate == null)
				e.Append("You must select a template");
			if (documentNameBox.Text.Trim() == "")
				e.Append("You must provide a document name");
			if (formatFrame.SelectedReportFormats == 0)
				e.Append("You must select a document format");
			if (emailCheckBox.Checked && emailToBox.Text.Trim() == "")
				e.Append("You must provide an e-mail recipient");
		}

		/// <summary>
		/// A change of template schema replaces the filter with an empty one, since the old
		/// filter's members may not exist in the new schema.
		/// </summary>
		private void UpdateSchema()
		{
			TemplateID id = selectTemplateFrame.SelectedTemplate;
			Template template = id != null ? GlobalObject.GetTemplate(id) : null;
			// With no template, the current schema is kept, so the filter survives.
			Type newSchema = template != null ? template.Schema : schema;

			if (newSchema != filterFrame.Schema)
			{
				schema = newSchema;
				filterFrame.Schema = schema;
				filterFrame.Filter = new FilterDefinition();
				filterFrame.Restore();
			}
		}

		private void ButtonMail_Click(object sender, EventArgs e)
		{
			new OptionsDialog("emailTab").Execute(this);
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

		private static CheckBox Check(string name, string text, int top)
		{
			CheckBox check = new CheckBox();
			check.Name = name;
			check.Text = text;
			check.AutoSize = true;
			check.Location = new Point(8, top);
			return check;
		}

		private static TextBox Box(Control page, string name, string label, int top)
		{
			Label caption = new Label();
			caption.Name = name + "Label";
			caption.Text = label;
			caption.AutoSize = true;
			caption.Location = new Point(8, top + 3);
			TextBox box = new TextBox();
			box.Name = name;
			box.Location = new Point(110, top);
			box.Size = new Size(270, 20);
			box.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			page.Controls.Add(caption);
			page.Controls.Add(box);
			return box;
		}

		private void InitializeComponent()
		{
			this.storagesPage = Page("storagesPage", "Storages", "Select the storages to report on");
			this.templatePage = Page("templatePage", "Template", "Select the report template");
			this.filtersPage = Page("filtersPage", "Filters", "Restrict the data the report covers");
			this.documentPage = Page("documentPage", "Document", "Name the document and choose its formats");
			this.collationPage = Page("collationPage", "Collation", "Only reports with the same tag can be collated");
			this.emailPage = Page("emailPage", "E-mail", "Send the document by e-mail");

			this.selectStorageFrame = new SelectStorageFrame();
			this.selectStorageFrame.Dock = DockStyle.Fill;
			this.selectStorageFrame.MultiSelect = true;
			this.selectStorageFrame.Name = "selectStorageFrame";
			this.storagesPage.Controls.Add(this.selectStorageFrame);

			this.selectTemplateFrame = new SelectTemplateFrame();
			this.selectTemplateFrame.Dock = DockStyle.Fill;
			this.selectTemplateFrame.Name = "selectTemplateFrame";
			this.templatePage.Controls.Add(this.selectTemplateFrame);

			this.filterFrame = new FilterFrame();
			this.filterFrame.Dock = DockStyle.Fill;
			this.filterFrame.Name = "filterFrame";
			this.filtersPage.Controls.Add(this.filterFrame);

			this.documentNameBox = Box(this.documentPage, "documentNameBox", "Document name", 8);
			this.publishLocationBox = Box(this.documentPage, "publishLocationBox", "Publish to folder", 34);
			this.prefixDateCheck = Check("prefixDateCheck", "Prefix the name with the date", 60);
			this.displayReportCheck = Check("displayReportCheck", "Display the report when done", 82);
			this.compressCheck = Check("compressCheck", "Compress the report", 104);
			this.checkRemember = Check("checkRemember", "Remember these settings", 126);
			this.formatFrame = new DocumentFormatFrame();
			this.formatFrame.Name = "formatFrame";
			this.formatFrame.Location = new Point(8, 150);
			this.formatFrame.Size = new Size(372, 140);
			this.formatFrame.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			this.documentPage.Controls.AddRange(new Control[] { this.prefixDateCheck, this.displayReportCheck, this.compressCheck, this.checkRemember, this.formatFrame });

			this.collationBox = Check("collationBox", "Make this report available for collation", 8);
			this.collationBox.CheckedChanged += delegate { this.collationTagBox.Enabled = this.collationBox.Checked; };
			Label collationTagLabel = new Label();
			collationTagLabel.Name = "collationTagLabel";
			collationTagLabel.Text = "Enter a tag";
			collationTagLabel.AutoSize = true;
			collationTagLabel.Location = new Point(8, 37);
			this.collationTagBox = new ComboBox();
			this.collationTagBox.Name = "collationTagBox";
			this.collationTagBox.Sorted = true;
			this.collationTagBox.Location = new Point(110, 34);
			this.collationTagBox.Size = new Size(270, 21);
			this.collationTagBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.collationPage.Controls.AddRange(new Control[] { this.collationBox, collationTagLabel, this.collationTagBox });

			this.emailCheckBox = Check("emailCheckBox", "E-mail the report", 8);
			this.emailPage.Controls.Add(this.emailCheckBox);
			this.emailToBox = Box(this.emailPage, "emailToBox", "To", 34);
			this.emailCcBox = Box(this.emailPage, "emailCcBox", "Cc", 60);
			this.emailBccBox = Box(this.emailPage, "emailBccBox", "Bcc", 86);
			this.emailSubjectBox = Box(this.emailPage, "emailSubjectBox", "Subject", 112);
			this.buttonMail = new Button();
			this.buttonMail.Name = "buttonMail";
			this.buttonMail.Text = "E-mail options...";
			this.buttonMail.AutoSize = true;
			this.buttonMail.Location = new Point(110, 140);
			this.buttonMail.Click += new EventHandler(this.ButtonMail_Click);
			this.emailPage.Controls.Add(this.buttonMail);

			foreach (WizalogPage page in new WizalogPage[] { this.storagesPage, this.templatePage, this.filtersPage, this.documentPage, this.collationPage, this.emailPage })
			{
				page.Manager = this.pageManager;
				this.pageManager.Pages.Add(page);
			}

			this.Name = "GenerateReportWizalog";
			this.Text = "Generate Report";
		}
	}
}
