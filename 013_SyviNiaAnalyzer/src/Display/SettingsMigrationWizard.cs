/*
 * Runs a wizard that migrates settings from another installed version. The user picks either a
 * folder found under the per-user application-data company folder or a custom .Settings file,
 * reviews the paths it holds, confirms Windows credentials for scheduled tasks, then watches the
 * migration run. OnNext does the work on each page change: it first validates the page being left,
 * then prepares the page being entered, feeding the chosen SettingsInfo and the credentials into
 * one shared SettingsMigrationEngine. Once the engine starts, a timer polls it to refresh the
 * progress list and bar, and the Allow* overrides block navigation while it runs. Commit saves the
 * analyzer options and propagates them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Controls;
using System.Collections.Generic;
using SyviNia.Library;
using System.Text;
using System.Security.Principal;

namespace SyviNia.Analyzer.Display {
    public class SettingsMigrationWizard : Wizard {
        private System.ComponentModel.IContainer components;
        private WizardInnerPage locationPage;
        private System.Windows.Forms.Button settingsBrowseButton;
        private System.Windows.Forms.TextBox settingsLocationBox;
        private WizardInnerPage detailsPage;
        private PictureBox pictureBox1;
        private TextBox detailsBox;
        private Label label2;
        private WizardInnerPage progressPage;
        private SyviNia.Controls.View progressView;
        private ViewColumn viewColumn1;
        private GelProgress progressBar;
        private Label activityLabel;
        private Timer engineCheckTimer;
        private CheckView migrateApplicationView;
        private RadioButton migrateCustomRadio;
        private RadioButton migrateAppRadio;
        private OpenFileDialog openSettingsDialog;
        private ViewColumn viewColumn2;
        private WizardInnerPage taskPage;
        private Label label1;
        private Panel authPanel;
        private TextBox passwordBox;
        private Label passwordLabel;
        private TextBox usernameBox;
        private Label usernameLabel;
        /// <summary>
        /// Index into settingsLocations of the checked application row; -1 means none, which is set
        /// when the scan finds no settings files.
        /// </summary>
        int selectedSettingsInfo = -1;
        List<SettingsInfo> settingsLocations = new List<SettingsInfo>();

        /// <summary>
        /// One engine instance serves the whole wizard, so the paths set on the details page and
        /// the credentials set on the task page are both in place when Start is called.
        /// </summary>
        SettingsMigrationEngine engine = new SettingsMigrationEngine();
        /// <summary>
        /// The toolbar image list is attached only if it has been loaded.
        /// </summary>
        public SettingsMigrationWizard() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            if (Icons.Toolbar != null)
                progressView.Images = Icons.Toolbar.ImageList;
        }

        /// <summary>
        /// The overwrite warning is appended only when the stored FirstRun option is false; an
        /// absent option reads as true, so no warning is shown. Sequence fixes the page order that
        /// OnNext relies on.
        /// </summary>
        protected override void Restore() {
            base.Restore();

            //Update Text
            string welcomeText = "This wizard will guide you through the process of migrating settings from previous versions of SyviNia Vantage.";

            if (Analyzer.Options.GetBoolean("FirstRun", true) == false)
                welcomeText += "\n\n\n\nWARNING: Migrating your settings from another version will clear and overwrite your existing settings. Are you sure you want to continue?";

            firstPage.Text = welcomeText;

            progressView.Images = Icons.Toolbar.ImageList;

            this.Sequence = new WizardPage[]{this.firstPage,
                                                this.locationPage,
                                                this.detailsPage,
                                                this.taskPage,
                                                this.progressPage,
                                                this.lastPage };

            usernameBox.Text = WindowsIdentity.GetCurrent().Name;
        }

        /// <summary>
        /// Saves the analyzer options before propagating them, so the propagated reload sees the
        /// migrated values.
        /// </summary>
        protected override void Commit() {
            base.Commit();

            Analyzer.Commit();

            //Propagate
            Analyzer.PropagateReloadedOptions();

        }

        /// <summary>
        /// Describes one candidate settings file. For a path ending in Vendor\Tool\Main.Settings,
        /// SettingsName is Main, Folder is the full Vendor\Tool directory and Name is Tool.
        /// </summary>
        class SettingsInfo {
            private readonly string name;
            private string settingsName;
            private readonly string folder;

            public SettingsInfo(string path) {
                this.settingsName = Path.GetFileNameWithoutExtension(path);
                this.folder = Path.GetDirectoryName(path);

                this.name = Path.GetFileName(folder);
            }

            public string Name {
                get { return this.name; }
            }

            public string SettingsName {
                get { return settingsName; }
                set { settingsName = value; }
            }

            public string Folder => this.folder;

            /// <summary>
            /// Sniffs the file rather than trusting its extension. It returns false with an empty
            /// error when the file is missing or its first trimmed line is not exactly
            /// "&lt;settings&gt;", which is a case-sensitive match. It returns false with the
            /// exception message when reading throws.
            /// </summary>
            public static bool IsSettings(string file, out string error) {
                try {
                    error = "";

                    if (!File.Exists(file))
                        return false;

                    using (StreamReader reader = new StreamReader(file)) {
                        string firstLine = reader.ReadLine();

                        return firstLine != null && string.Compare(firstLine.Trim(), "<settings>") == 0;
                    }
                }
                catch (Exception ex) {
                    Trace.WriteLine("Error while migrating settings. ERROR: " + ex.ToString());
                    error = ex.Message;
                    return false;
                }
            }
        }

        protected override void OnNext(WizardPage oldPage, ref WizardPage newPage, ref bool allow) {
            // Validation of the page being left runs before preparation of the page being entered;
            // setting allow to false and returning skips that preparation.
            base.OnNext(oldPage, ref newPage, ref allow);

            if (oldPage == this.locationPage) {
                String error;
                // The file check applies only to the manual choice; scanned entries were already
                // checked when the list was built.
                if (migrateCustomRadio.Checked && SettingsInfo.IsSettings(settingsLocationBox.Text, out error) == false) {

                    if (String.IsNullOrEmpty(error))
                        MessageBox.Show("The selected option does not have a valid settings file. Unable to migrate data." + error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show("The selected option's settings file was unable to be read due to an error. Error:" + error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    allow = false;
                    return;
                }
            }

            if (oldPage == this.taskPage) {
                // Splits the account at the first backslash: for CORP\svc the domain is CORP and
                // the user is svc.
                int uIdx = usernameBox.Text.IndexOf('\\');
                string domain = usernameBox.Text.Substring(0, uIdx);

                string user = usernameBox.Text.Substring(uIdx + 1);
                string guidance;
                if (Authentication.PasswordChecker(user, passwordBox.Text, domain, out guidance) == false) {
                    MessageBox.Show("Your authentication details are required to complete your settings migration. \n\n Error:" + guidance, "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    allow = false;
                    return;
                }

                // Credentials are handed to the engine only after the password check passes.
                engine.UpdateTaskAuth(usernameBox.Text, passwordBox.Text);
            }

            if (newPage == locationPage) {
                Cursor.Current = Cursors.WaitCursor;
                try {
                    settingsLocations.Clear();
                    // Scans every sibling folder of this application under
                    // ApplicationData\<Company>, skipping the current application's own data
                    // folder by exact string match. Files that fail IsSettings are dropped
                    // silently.
                    foreach (string dir in Directory.GetDirectories(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        Analyzer.AppStrings["Company"]))) {
                        if (dir == Analyzer.PathAppData)
                            continue;
                        string[] files = Directory.GetFiles(dir, "*.Settings");

                        string error = "";
                        foreach (string file in files) {
                            if (SettingsInfo.IsSettings(file, out error))
                                this.settingsLocations.Add(new SettingsInfo(file));
                        }
                    }
                    // With no candidates, the application list is disabled and the manual option
                    // is forced.
                    if (settingsLocations.Count > 0) {
                        this.selectedSettingsInfo = 0;
                        this.migrateAppRadio.Checked = true;
                    }
                    else {
                        this.selectedSettingsInfo = -1;
                        this.migrateAppRadio.Enabled = false;
                        this.migrateApplicationView.Enabled = false;
                        this.migrateCustomRadio.Checked = true;
                    }

                    // The sort runs after index 0 is chosen, but the index is only looked up
                    // later, so the first alphabetical entry (ignoring case) is the default.
                    settingsLocations.Sort(delegate(SettingsInfo a, SettingsInfo b) {
                        return string.Compare(a.Name, b.Name, true);
                    });

                    this.migrateApplicationView.Count = settingsLocations.Count;
                }
                finally {
                    Cursor.Current = Cursors.Default;
                }
            }
            else if (newPage == detailsPage) {
                // Points the engine at the chosen file and calls Prepare before the old settings
                // are read back for display.
                var settingsInfo = GetSelectedSettings();
                this.engine.ApplicationName = settingsInfo.SettingsName;
                this.engine.SettingsLocation = settingsInfo.Folder;
                this.engine.Prepare();

                StringBuilder text = new StringBuilder();
                text.Append(Analyzer.Badge.Properties.GetString("Registration.Product") + " will use the follow paths from " + settingsInfo.Name + ":");
                text.Append(Environment.NewLine);

                var pathStage = (SettingsMigrationEngine.OptionsMigrationStage)this.engine.Stages[0];

                foreach (string title in this.engine.OldSettings.paths.Keys) {
                    // Style paths are left out of the summary; every other entry is listed as its
                    // title line followed by its path line.
                    if (title == "Styles")
                        continue;
                    text.Append(Environment.NewLine);
                    text.Append(title);
                    text.Append(Environment.NewLine);
                    text.Append(this.engine.OldSettings.paths[title]);
                    text.Append(Environment.NewLine);
                }

                text.Append(Environment.NewLine);

                this.detailsBox.Text = text.ToString();
            }
            else if (newPage == this.progressPage) {
                // The row count must be set before Start so that each stage has a row for
                // ProgressView_NeedData to fill.
                this.progressView.Count = engine.Stages.Count;
                this.engine.Start();
                // The wait cursor set here is reset by the timer tick once the engine stops.
                this.engineCheckTimer.Enabled = true;

                Cursor.Current = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// A manual choice builds a fresh SettingsInfo from the text box on each call; otherwise it
        /// returns the scanned entry at the selected index.
        /// </summary>
        private SettingsInfo GetSelectedSettings() {
            if (!this.migrateAppRadio.Checked)
                return new SettingsInfo(this.settingsLocationBox.Text);

            return settingsLocations[selectedSettingsInfo];
        }

        private bool EngineRunning {
            get { return engine != null && engine.Running; }
        }

        /// <summary>
        /// Going back is refused on the progress and last pages even after the engine stops.
        /// </summary>
        protected override bool AllowPrevious {
            get {
                //Ensure migration is not running.
                return base.AllowPrevious
                    && !this.EngineRunning
                    && this.ActivePage != progressPage
                    && this.ActivePage != lastPage;
            }
        }

        protected override bool AllowNext {
            get {
                return base.AllowNext && !this.EngineRunning;
            }
        }

        protected override bool AllowFinish {
            get {
                return base.AllowFinish && !this.EngineRunning;
            }
        }

        /// <summary>
        /// Cancel ignores the base rule and depends only on whether the engine is running.
        /// </summary>
        protected override bool AllowCancel {
            get {
                return !this.EngineRunning;
            }
        }

        protected override void OnPrevious(WizardPage oldPage, ref WizardPage newPage, ref bool allow) {
            base.OnPrevious(oldPage, ref newPage, ref allow);

        }

        /// <summary>
        /// Opens in the company application-data folder with the current text preselected; a
        /// cancelled dialog leaves the box unchanged. Setting the box text raises TextChanged,
        /// which selects the manual option.
        /// </summary>
        private void SettingsBrowseButton_Click(object sender, EventArgs e) {
            this.openSettingsDialog.InitialDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                Analyzer.AppStrings["Company"]);
            this.openSettingsDialog.FileName = this.settingsLocationBox.Text;

            if (this.openSettingsDialog.ShowDialog(this) != DialogResult.OK)
                return;

            this.settingsLocationBox.Text = this.openSettingsDialog.FileName;
        }

        /// <summary>
        /// Polls the engine on the UI thread. With three stages and Current at 1, the bar shows 1
        /// of 3, and row 1 is scrolled into view if it exists.
        /// </summary>
        private void EngineCheckTimer_Tick(Object sender = null, EventArgs e = null) {
            this.activityLabel.Text = engine.Activity;
            this.progressBar.Maximum = engine.Stages.Count;
            this.progressBar.Value = engine.Current;

            if (this.progressView.Valid(engine.Current))
                this.progressView.MakeVisible(engine.Current);

            this.progressView.Invalidate();

            // When the engine stops, the bar is forced full, polling ends and UpdateButtons
            // re-reads the Allow* properties, which now permit navigation again. Errors in the
            // synopsis are reported in the label and in a dialog.
            if (!engine.Running) {
                Cursor.Current = Cursors.Default;
                Synopsis s = engine.BuildSynopsis();
                activityLabel.Text = "Completed. ";

                if (s.Entries.Count > 0)
                    activityLabel.Text += "Errors were encountered during the migration process.";

                progressBar.Value = progressBar.Maximum;

                engineCheckTimer.Enabled = false;
                UpdateButtons();

                if (s.Entries.Count > 0)
                    SynopsisDialog.Execute(this, s);
            }
        }

        /// <summary>
        /// Shows each stage's name with an icon for its status; a status not listed here leaves the
        /// item's image unchanged.
        /// </summary>
        private void ProgressView_NeedData(Object sender, ViewNeedDataEventArgs e) {
            SettingsMigrationEngine.Stage stage = engine.Stages[e.Index];
            e.Item[0] = stage.Name;

            switch (stage.Status) {
                case SettingsMigrationEngine.StageStatus.Pending: {
                        e.Item.Image = Icons.Toolbar["Default"];
                        break;
                    }
                case SettingsMigrationEngine.StageStatus.Running: {
                        e.Item.Image = Icons.Toolbar["Run"];
                        break;
                    }
                case SettingsMigrationEngine.StageStatus.Succeeded: {
                        e.Item.Image = Icons.Toolbar["Tick"];
                        break;
                    }
                case SettingsMigrationEngine.StageStatus.Failed: {
                        e.Item.Image = Icons.Toolbar["Cross"];
                        break;
                    }
            }
        }

        /// <summary>
        /// Only the row whose index equals selectedSettingsInfo is shown checked, so the list acts
        /// as a single choice.
        /// </summary>
        private void MigrateApplicationView_NeedCheckState(object sender, NeedCheckStateEventArgs e) {
            e.State = e.Index == this.selectedSettingsInfo;
        }

        private void MigrateApplicationView_NeedData(object sender, ViewNeedDataEventArgs e) {
            e.Item[0] = settingsLocations[e.Index].Name;
        }

        /// <summary>
        /// Clicking a row also switches to the application option, but only while that option is
        /// enabled.
        /// </summary>
        private void MigrateApplicationView_StateClicked(object sender, ViewStateClickedEventArgs e) {
            if (migrateAppRadio.Enabled)
                migrateAppRadio.Checked = true;

            this.selectedSettingsInfo = e.ItemIndex;
        }

        /// <summary>
        /// Typing in the path box switches to the manual option, but only while that option is
        /// enabled.
        /// </summary>
        private void SettingsLocationBox_TextChanged(object sender, EventArgs e) {
            if (migrateCustomRadio.Enabled)
                migrateCustomRadio.Checked = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Builds the location, details, task and progress pages and wires their events.
        /// engineCheckTimer is given no Interval, so it uses the Windows Forms default of 100 ms.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            this.locationPage = new SyviNia.Common.Display.WizardInnerPage();
            this.migrateApplicationView = new SyviNia.Controls.CheckView();
            this.viewColumn2 = new SyviNia.Controls.ViewColumn();
            this.settingsLocationBox = new System.Windows.Forms.TextBox();
            this.migrateCustomRadio = new System.Windows.Forms.RadioButton();
            this.migrateAppRadio = new System.Windows.Forms.RadioButton();
            this.settingsBrowseButton = new System.Windows.Forms.Button();
            this.detailsPage = new SyviNia.Common.Display.WizardInnerPage();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.detailsBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.progressPage = new SyviNia.Common.Display.WizardInnerPage();
            this.progressView = new SyviNia.Controls.View();
            this.viewColumn1 = new SyviNia.Controls.ViewColumn();
            this.progressBar = new SyviNia.Controls.GelProgress();
            this.activityLabel = new System.Windows.Forms.Label();
            this.engineCheckTimer = new System.Windows.Forms.Timer(this.components);
            this.openSettingsDialog = new System.Windows.Forms.OpenFileDialog();
            this.taskPage = new SyviNia.Common.Display.WizardInnerPage();
            this.authPanel = new System.Windows.Forms.Panel();
            this.passwordBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.usernameBox = new System.Windows.Forms.TextBox();
            this.usernameLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.locationPage.SuspendLayout();
            this.detailsPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.progressPage.SuspendLayout();
            this.taskPage.SuspendLayout();
            this.authPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // firstPage
            //
            this.firstPage.Image = global::SyviNia.Analyzer.Properties.Resources.Wizard;
            this.firstPage.Title = "Welcome to the Settings Migration Wizard";
            //
            // lastPage
            //
            this.lastPage.Image = global::SyviNia.Analyzer.Properties.Resources.Wizard;
            this.lastPage.Title = "Completing the Task Migration Wizard";
            //
            // locationPage
            //
            this.locationPage.Controls.Add(this.migrateApplicationView);
            this.locationPage.Controls.Add(this.settingsLocationBox);
            this.locationPage.Controls.Add(this.migrateCustomRadio);
            this.locationPage.Controls.Add(this.migrateAppRadio);
            this.locationPage.Controls.Add(this.settingsBrowseButton);
            this.locationPage.Description = "Select an application to migrate your data from";
            this.locationPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.locationPage.HelpTopic = null;
            this.locationPage.Location = new System.Drawing.Point(0, 0);
            this.locationPage.Name = "locationPage";
            this.locationPage.Size = new System.Drawing.Size(512, 312);
            this.locationPage.TabIndex = 8;
            this.locationPage.Title = "Settings to Migrate";
            //
            // migrateApplicationView
            //
            this.migrateApplicationView.AllowSelection = false;
            this.migrateApplicationView.BackColor = System.Drawing.SystemColors.Window;
            this.migrateApplicationView.Columns.Add(this.viewColumn2);
            this.migrateApplicationView.IsRadio = true;
            this.migrateApplicationView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.migrateApplicationView.Location = new System.Drawing.Point(72, 104);
            this.migrateApplicationView.Name = "migrateApplicationView";
            this.migrateApplicationView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.migrateApplicationView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.migrateApplicationView.SelectedIndex = -1;
            this.migrateApplicationView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.migrateApplicationView.ShowFooter = false;
            this.migrateApplicationView.ShowHeader = false;
            this.migrateApplicationView.Size = new System.Drawing.Size(392, 128);
            this.migrateApplicationView.TabIndex = 1;
            this.migrateApplicationView.NeedCheckState += new SyviNia.Controls.NeedCheckStateEventHandler(this.MigrateApplicationView_NeedCheckState);
            this.migrateApplicationView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.MigrateApplicationView_NeedData);
            this.migrateApplicationView.StateClicked += new SyviNia.Controls.ViewStateClickedEventHandler(this.MigrateApplicationView_StateClicked);
            //
            // viewColumn2
            //
            this.viewColumn2.FillWidth = true;
            this.viewColumn2.ID = "ViewColumn";
            this.viewColumn2.Text = "ViewColumn";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn2.TextFormat = stringFormat1;
            this.viewColumn2.Width = 389;
            //
            // settingsLocationBox
            //
            this.settingsLocationBox.Location = new System.Drawing.Point(72, 264);
            this.settingsLocationBox.Name = "settingsLocationBox";
            this.settingsLocationBox.Size = new System.Drawing.Size(312, 20);
            this.settingsLocationBox.TabIndex = 3;
            this.settingsLocationBox.TextChanged += new System.EventHandler(this.SettingsLocationBox_TextChanged);
            //
            // migrateCustomRadio
            //
            this.migrateCustomRadio.AutoSize = true;
            this.migrateCustomRadio.Location = new System.Drawing.Point(48, 240);
            this.migrateCustomRadio.Name = "migrateCustomRadio";
            this.migrateCustomRadio.Size = new System.Drawing.Size(180, 17);
            this.migrateCustomRadio.TabIndex = 2;
            this.migrateCustomRadio.Text = "Select settings location manually";
            this.migrateCustomRadio.UseVisualStyleBackColor = true;
            //
            // migrateAppRadio
            //
            this.migrateAppRadio.AutoSize = true;
            this.migrateAppRadio.Checked = true;
            this.migrateAppRadio.Location = new System.Drawing.Point(48, 80);
            this.migrateAppRadio.Name = "migrateAppRadio";
            this.migrateAppRadio.Size = new System.Drawing.Size(267, 17);
            this.migrateAppRadio.TabIndex = 0;
            this.migrateAppRadio.TabStop = true;
            this.migrateAppRadio.Text = "Select application to migrate path information from";
            this.migrateAppRadio.UseVisualStyleBackColor = true;
            //
            // settingsBrowseButton
            //
            this.settingsBrowseButton.Location = new System.Drawing.Point(392, 263);
            this.settingsBrowseButton.Name = "settingsBrowseButton";
            this.settingsBrowseButton.Size = new System.Drawing.Size(75, 23);
            this.settingsBrowseButton.TabIndex = 4;
            this.settingsBrowseButton.Text = "&Browse...";
            this.settingsBrowseButton.UseVisualStyleBackColor = true;
            this.settingsBrowseButton.Click += new System.EventHandler(this.SettingsBrowseButton_Click);
            //
            // detailsPage
            //
            this.detailsPage.Controls.Add(this.pictureBox1);
            this.detailsPage.Controls.Add(this.detailsBox);
            this.detailsPage.Controls.Add(this.label2);
            this.detailsPage.Description = "The following migrated paths will be used";
            this.detailsPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detailsPage.HelpTopic = null;
            this.detailsPage.Location = new System.Drawing.Point(0, 0);
            this.detailsPage.Name = "detailsPage";
            this.detailsPage.Size = new System.Drawing.Size(512, 312);
            this.detailsPage.TabIndex = 9;
            this.detailsPage.Title = "File Locations";
            //
            // pictureBox1
            //
            this.pictureBox1.Image = global::SyviNia.Analyzer.Properties.Resources.InfoBalloon;
            this.pictureBox1.Location = new System.Drawing.Point(48, 280);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            //
            // detailsBox
            //
            this.detailsBox.Location = new System.Drawing.Point(48, 72);
            this.detailsBox.Multiline = true;
            this.detailsBox.Name = "detailsBox";
            this.detailsBox.ReadOnly = true;
            this.detailsBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.detailsBox.Size = new System.Drawing.Size(416, 200);
            this.detailsBox.TabIndex = 1;
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(72, 280);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(320, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "These paths can be changed later via TOOLS | OPTIONS | PATHS";
            //
            // progressPage
            //
            this.progressPage.Controls.Add(this.progressView);
            this.progressPage.Controls.Add(this.progressBar);
            this.progressPage.Controls.Add(this.activityLabel);
            this.progressPage.Description = "Please wait while your paths and tasks are migrated";
            this.progressPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressPage.HelpTopic = null;
            this.progressPage.Location = new System.Drawing.Point(0, 0);
            this.progressPage.Name = "progressPage";
            this.progressPage.Size = new System.Drawing.Size(512, 312);
            this.progressPage.TabIndex = 10;
            this.progressPage.Title = "Migration Status";
            //
            // progressView
            //
            this.progressView.BackColor = System.Drawing.SystemColors.Control;
            //
            // progressView.Columns
            //
            this.progressView.Columns.Add(this.viewColumn1);
            this.progressView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.progressView.Location = new System.Drawing.Point(48, 72);
            this.progressView.Name = "progressView";
            this.progressView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.progressView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.progressView.SelectedIndex = -1;
            this.progressView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.progressView.ShowFocusedItem = false;
            this.progressView.ShowFooter = false;
            this.progressView.ShowHeader = false;
            this.progressView.ShowSelectedItem = false;
            this.progressView.ShowSortHighlight = false;
            this.progressView.Size = new System.Drawing.Size(416, 168);
            this.progressView.TabIndex = 1;
            this.progressView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.ProgressView_NeedData);
            //
            // viewColumn1
            //
            this.viewColumn1.FillWidth = true;
            this.viewColumn1.ID = "Item";
            this.viewColumn1.Text = "Item";
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn1.TextFormat = stringFormat2;
            this.viewColumn1.Width = 413;
            //
            // progressBar
            //
            this.progressBar.Location = new System.Drawing.Point(48, 280);
            this.progressBar.Marquee = false;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(416, 17);
            this.progressBar.TabIndex = 2;
            //
            // activityLabel
            //
            this.activityLabel.Location = new System.Drawing.Point(48, 248);
            this.activityLabel.Name = "activityLabel";
            this.activityLabel.Size = new System.Drawing.Size(416, 32);
            this.activityLabel.TabIndex = 3;
            this.activityLabel.Text = "Ready.";
            //
            // engineCheckTimer
            //
            this.engineCheckTimer.Tick += new System.EventHandler(this.EngineCheckTimer_Tick);
            //
            // openSettingsDialog
            //
            this.openSettingsDialog.DefaultExt = "Settings";
            this.openSettingsDialog.Filter = "Settings Files|*.Settings";
            this.openSettingsDialog.Title = "Select settings file";
            //
            // taskPage
            //
            this.taskPage.Controls.Add(this.authPanel);
            this.taskPage.Controls.Add(this.label1);
            this.taskPage.Description = "The following authentication details will be used to update your tasks";
            this.taskPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.taskPage.HelpTopic = null;
            this.taskPage.Location = new System.Drawing.Point(0, 0);
            this.taskPage.Name = "taskPage";
            this.taskPage.Size = new System.Drawing.Size(512, 312);
            this.taskPage.TabIndex = 11;
            this.taskPage.Title = "Tasks";
            //
            // authPanel
            //
            this.authPanel.Controls.Add(this.passwordBox);
            this.authPanel.Controls.Add(this.passwordLabel);
            this.authPanel.Controls.Add(this.usernameBox);
            this.authPanel.Controls.Add(this.usernameLabel);
            this.authPanel.Location = new System.Drawing.Point(72, 114);
            this.authPanel.Name = "authPanel";
            this.authPanel.Size = new System.Drawing.Size(280, 54);
            this.authPanel.TabIndex = 7;
            //
            // passwordBox
            //
            this.passwordBox.Location = new System.Drawing.Point(104, 24);
            this.passwordBox.Name = "passwordBox";
            this.passwordBox.PasswordChar = '*';
            this.passwordBox.Size = new System.Drawing.Size(168, 20);
            this.passwordBox.TabIndex = 3;
            this.passwordBox.UseSystemPasswordChar = true;
            //
            // passwordLabel
            //
            this.passwordLabel.Location = new System.Drawing.Point(0, 24);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(104, 21);
            this.passwordLabel.TabIndex = 2;
            this.passwordLabel.Text = "Password";
            this.passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // usernameBox
            //
            this.usernameBox.Enabled = false;
            this.usernameBox.Location = new System.Drawing.Point(104, 0);
            this.usernameBox.Name = "usernameBox";
            this.usernameBox.Size = new System.Drawing.Size(168, 20);
            this.usernameBox.TabIndex = 1;
            //
            // usernameLabel
            //
            this.usernameLabel.Location = new System.Drawing.Point(0, 0);
            this.usernameLabel.Name = "usernameLabel";
            this.usernameLabel.Size = new System.Drawing.Size(104, 21);
            this.usernameLabel.TabIndex = 0;
            this.usernameLabel.Text = "Username";
            this.usernameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // label1
            //
            this.label1.Location = new System.Drawing.Point(48, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(436, 39);
            this.label1.TabIndex = 4;
            this.label1.Text = "Scheduled tasks associated with the previous version must be reassociated with th" +
    "is version. Enter your credentials below so that Windows Scheduled Tasks can be " +
    "updated.";
            //
            // SettingsMigrationWizard
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(512, 350);
            this.Controls.Add(this.taskPage);
            this.Controls.Add(this.detailsPage);
            this.Controls.Add(this.locationPage);
            this.Controls.Add(this.progressPage);
            this.Name = "SettingsMigrationWizard";
            this.Text = "Settings Migration Wizard";
            this.Controls.SetChildIndex(this.firstPage, 0);
            this.Controls.SetChildIndex(this.lastPage, 0);
            this.Controls.SetChildIndex(this.progressPage, 0);
            this.Controls.SetChildIndex(this.locationPage, 0);
            this.Controls.SetChildIndex(this.detailsPage, 0);
            this.Controls.SetChildIndex(this.taskPage, 0);
            this.locationPage.ResumeLayout(false);
            this.locationPage.PerformLayout();
            this.detailsPage.ResumeLayout(false);
            this.detailsPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.progressPage.ResumeLayout(false);
            this.taskPage.ResumeLayout(false);
            this.authPanel.ResumeLayout(false);
            this.authPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
