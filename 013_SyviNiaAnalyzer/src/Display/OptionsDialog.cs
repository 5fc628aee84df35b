using System;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common.Display;
using SyviNia.Library;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Edits the program options (Analyzer.Options), one tab per group: general, summaries,
	/// import and e-mail. OK stores them and saves the settings.
	/// </summary>
	public class OptionsDialog : OkCancelDialog
	{
		private TabControl tabs;
		private TabPage generalTab;
		private TabPage summariesTab;
		private TabPage importTab;
		private TabPage emailTab;
		private CheckBox checkUpdatesOnStart;
		private CheckBox checkAnalysisOnImport;
		private CheckBox checkAdvancedSummaries;
		private CheckBox checkHideSingleValueSummaries;
		private CheckBox checkShowSummaryPreview;
		private CheckBox ignoreCheckBox;
		private NumericUpDown maxIssuesBox;
		private TextBox smtpServerBox;
		private NumericUpDown smtpPortBox;
		private TextBox fromNameBox;
		private TextBox fromAddressBox;
		private CheckBox emailSSL;
		private CheckBox checkSmtpLogin;
		private TextBox smtpUsernameBox;
		private TextBox smtpPasswordBox;
		private CheckBox EnableTraceLogCheckBox;
		private Button EmailTraceLog;

		public OptionsDialog()
		{
			InitializeComponent();
			Analyzer.Localize(this);
		}

		/// <summary>
		/// Opens the dialog on the tab with this name (for example "emailTab").
		/// </summary>
		public OptionsDialog(string tab) : this()
		{
			// The lookup is keyed by tab Name, and an unknown name leaves the first tab selected.
			if (tabs.TabPages.ContainsKey(tab))
				tabs.SelectedTab = tabs.TabPages[tab];
		}

		protected override void Restore()
		{
			base.Restore();
			PropertyBag options = Analyzer.Options;

			checkUpdatesOnStart.Checked = options.GetBoolean("CheckUpdatesOnStart", false);
			checkAnalysisOnImport.Checked = options.GetBoolean("AnalysisOnImport", false);
			checkAdvancedSummaries.Checked = options.GetBoolean("IncludeAdvancedSummaries", false);
			checkHideSingleValueSummaries.Checked = options.GetBoolean("HideSingleValueSummaries", false);
			checkShowSummaryPreview.Checked = options.GetBoolean("ShowSummaryPreview", false);
			ignoreCheckBox.Checked = options.GetBoolean("IssuesIgnore", false);
			// The value is clamped to the box's range of 1 to 1000000; a stored 0 shows as 1 and
			// is saved as 1 on OK.
			maxIssuesBox.Value = Math.Max(maxIssuesBox.Minimum, Math.Min(maxIssuesBox.Maximum, options.GetInt32("IssuesLimit", 100)));
			EnableTraceLogCheckBox.Checked = options.GetBoolean("TraceLog", false);

			smtpServerBox.Text = options.GetString("SmtpServer", "");
			// The port is clamped to 1 to 65535, and an unset option shows 25.
			smtpPortBox.Value = Math.Max(smtpPortBox.Minimum, Math.Min(smtpPortBox.Maximum, options.GetInt32("SmtpServerPort", 25)));
			fromNameBox.Text = options.GetString("EmailFromName", "");
			fromAddressBox.Text = options.GetString("EmailFromAddress", "");
			emailSSL.Checked = options.GetBoolean("EmailSSL", false);
			// The login box reflects whether the key exists, not its value, which is why Commit
			// removes the key rather than storing false.
			checkSmtpLogin.Checked = options.Contains("SmtpAuth");
			smtpUsernameBox.Text = options.GetString("SmtpUsername", "");
			// The box always opens empty, so the stored password is never shown.
			smtpPasswordBox.Text = "";
			// This is called directly because setting Checked raises CheckedChanged only when the
			// value changes.
			UpdateLoginState(null, EventArgs.Empty);
		}

		protected override void Commit()
		{
			PropertyBag options = Analyzer.Options;

			options.SetBoolean("CheckUpdatesOnStart", checkUpdatesOnStart.Checked);
			options.SetBoolean("AnalysisOnImport", checkAnalysisOnImport.Checked);
			options.SetBoolean("IncludeAdvancedSummaries", checkAdvancedSummaries.Checked);
			options.SetBoolean("HideSingleValueSummaries", checkHideSingleValueSummaries.Checked);
			options.SetBoolean("ShowSummaryPreview", checkShowSummaryPreview.Checked);
			options.SetBoolean("IssuesIgnore", ignoreCheckBox.Checked);
			options.SetInt32("IssuesLimit", (int)maxIssuesBox.Value);
			options.SetBoolean("TraceLog", EnableTraceLogCheckBox.Checked);

			// The server and address are trimmed, while the from name is kept as typed.
			options.SetString("SmtpServer", smtpServerBox.Text.Trim());
			options.SetInt32("SmtpServerPort", (int)smtpPortBox.Value);
			options.SetString("EmailFromName", fromNameBox.Text);
			options.SetString("EmailFromAddress", fromAddressBox.Text.Trim());
			options.SetBoolean("EmailSSL", emailSSL.Checked);
			// The mail code sends credentials whenever the SmtpAuth key exists.
			if (checkSmtpLogin.Checked)
			{
				options.SetBoolean("SmtpAuth", true);
				options.SetString("SmtpUsername", smtpUsernameBox.Text);
				// An empty box keeps the stored password.
				if (smtpPasswordBox.Text != "")
					options.SetString("SmtpPassword", RollingEncryption.Encode(smtpPasswordBox.Text, CryptoKeys.Common));
			}
			else
			{
				// Only the flag is removed; the stored user name and password stay in the options.
				options.Remove("SmtpAuth");
			}

			// The options are saved before base.Commit closes the dialog.
			Analyzer.CommitSettings();
			base.Commit();
		}

		/// <summary>
		/// Sends Trace.log to support through the SMTP server set on the e-mail tab.
		/// </summary>
		private void EmailTraceLog_Click(object sender, EventArgs e)
		{
			// The log is looked for in PathLocalData; if it is missing, a message is shown and no
			// task is started.
			if (!System.IO.File.Exists(System.IO.Path.Combine(Analyzer.PathLocalData, "Trace.log")))
			{
				MessageBox.Show(this, Analyzer.GetLocalizer("OptionsDialog")["EmailTraceLogExists"], Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			Analyzer.TaskManager.Run(new SyviNia.Analyzer.Classes.Tasks.EmailTraceLogTask());
		}

		private void UpdateLoginState(object sender, EventArgs e)
		{
			smtpUsernameBox.Enabled = smtpPasswordBox.Enabled = checkSmtpLogin.Checked;
		}

		private static CheckBox Check(Control page, string name, string text, int top)
		{
			CheckBox check = new CheckBox();
			check.Name = name;
			check.Text = text;
			check.AutoSize = true;
			check.Location = new Point(8, top);
			page.Controls.Add(check);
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
			box.Location = new Point(140, top);
			box.Size = new Size(220, 20);
			page.Controls.Add(caption);
			page.Controls.Add(box);
			return box;
		}

		private static NumericUpDown Number(Control page, string name, string label, int top, int max)
		{
			Label caption = new Label();
			caption.Name = name + "Label";
			caption.Text = label;
			caption.AutoSize = true;
			caption.Location = new Point(8, top + 3);
			NumericUpDown box = new NumericUpDown();
			box.Name = name;
			box.Minimum = 1;
			// Every number box has a minimum of 1.
			box.Maximum = max;
			box.Location = new Point(140, top);
			box.Size = new Size(80, 20);
			page.Controls.Add(caption);
			page.Controls.Add(box);
			return box;
		}

		private static TabPage Tab(string name, string text)
		{
			TabPage tab = new TabPage(text);
			tab.Name = name;
			return tab;
		}

		private void InitializeComponent()
		{
			this.tabs = new TabControl();
			this.generalTab = Tab("generalTab", "General");
			this.summariesTab = Tab("summariesTab", "Summaries");
			this.importTab = Tab("importTab", "Import");
			this.emailTab = Tab("emailTab", "E-mail");

			this.checkUpdatesOnStart = Check(this.generalTab, "checkUpdatesOnStart", "Check for updates on start", 8);
			this.checkAnalysisOnImport = Check(this.generalTab, "checkAnalysisOnImport", "Analyse after import", 32);
			this.EnableTraceLogCheckBox = Check(this.generalTab, "EnableTraceLogCheckBox", "Write a trace log", 56);
			this.EmailTraceLog = new Button();
			this.EmailTraceLog.Name = "EmailTraceLog";
			this.EmailTraceLog.Text = "E-mail trace log";
			this.EmailTraceLog.AutoSize = true;
			this.EmailTraceLog.Location = new Point(8, 80);
			this.EmailTraceLog.Click += new EventHandler(this.EmailTraceLog_Click);
			this.generalTab.Controls.Add(this.EmailTraceLog);

			this.checkAdvancedSummaries = Check(this.summariesTab, "checkAdvancedSummaries", "Include advanced summaries", 8);
			this.checkHideSingleValueSummaries = Check(this.summariesTab, "checkHideSingleValueSummaries", "Hide summaries with a single value", 32);
			this.checkShowSummaryPreview = Check(this.summariesTab, "checkShowSummaryPreview", "Show summary preview", 56);

			this.ignoreCheckBox = Check(this.importTab, "ignoreCheckBox", "Ignore import issues", 8);
			this.maxIssuesBox = Number(this.importTab, "maxIssuesBox", "Maximum issues", 34, 1000000);

			this.smtpServerBox = Box(this.emailTab, "smtpServerBox", "SMTP server", 8);
			this.smtpPortBox = Number(this.emailTab, "smtpPortBox", "Port", 34, 65535);
			this.fromNameBox = Box(this.emailTab, "fromNameBox", "From name", 60);
			this.fromAddressBox = Box(this.emailTab, "fromAddressBox", "From address", 86);
			this.emailSSL = Check(this.emailTab, "emailSSL", "Use SSL", 112);
			this.checkSmtpLogin = Check(this.emailTab, "checkSmtpLogin", "Server requires a login", 136);
			this.checkSmtpLogin.CheckedChanged += new EventHandler(this.UpdateLoginState);
			this.smtpUsernameBox = Box(this.emailTab, "smtpUsernameBox", "User name", 160);
			this.smtpPasswordBox = Box(this.emailTab, "smtpPasswordBox", "Password", 186);
			this.smtpPasswordBox.UseSystemPasswordChar = true;

			this.tabs.Dock = DockStyle.Fill;
			this.tabs.Name = "tabs";
			this.tabs.TabPages.AddRange(new TabPage[] { this.generalTab, this.summariesTab, this.importTab, this.emailTab });
			this.clientPanel.Controls.Add(this.tabs);

			this.ClientSize = new Size(420, 320);
			this.Name = "OptionsDialog";
			this.Text = "Options";
		}
	}
}
