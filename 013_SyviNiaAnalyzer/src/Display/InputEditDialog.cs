/*
 * Provides a Windows Forms dialog that edits one Input's import settings: an input-specific form
 * from Input.Form(), date format, time offset, enabled state, and, in Full mode, loader format and
 * filters. The constructor stores the input and mode, and Restore builds the dialog. Restore
 * measures vertPadding first, which UpdateHeight depends on. OnValidate checks the offset text
 * before the input form's own check. Commit then writes every control value back into the input,
 * calls AlterInputs for containers, and calls Update unless UpdateInput is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using SyviNia.Common.Display;
using SyviNia.Loader.Inputs;
using SyviNia.Library;
using SyviNia.Common;
using static SyviNia.Loader.Resources.Strings;
using SyviNia.Loader.Display;
namespace SyviNia.Analyzer.Display
{
    public class InputEditDialog : SyviNia.Common.Display.OkCancelDialog
    {
        /// <summary>
        /// Height of the dialog not used by the General page content or the info panel; measured
        /// once in Restore, and UpdateHeight adds the current panel heights back onto it.
        /// </summary>
        private int vertPadding;
        /// <summary>
        /// When false, Commit still writes all values into the input but skips input.Update().
        /// </summary>
        private bool updateInput = true;

        public enum Mode
        {
            GeneralOnly,
            Full
        }
        private Mode mode;
        private Input input;
        private ParentForm inputForm;
        /// <summary>
        /// Combo entry that stands for an empty DateTime: Restore selects it when the stored format
        /// is "", and Commit turns it back into "".
        /// </summary>
        private string defaultAutoString = "(Automatic)";
        public string storage;
        /// <summary>
        /// Whole-hour offsets from -13 to +13, 27 entries, matching the combo's MaxDropDownItems;
        /// Commit parses the chosen text with TimeSpan.Parse.
        /// </summary>
        private string[] offset =
        {
            "-13:00:00",
            "-12:00:00",
            "-11:00:00",
            "-10:00:00",
            "-09:00:00",
            "-08:00:00",
            "-07:00:00",
            "-06:00:00",
            "-05:00:00",
            "-04:00:00",
            "-03:00:00",
            "-02:00:00",
            "-01:00:00",
            "00:00:00",
            "01:00:00",
            "02:00:00",
            "03:00:00",
            "04:00:00",
            "05:00:00",
            "06:00:00",
            "07:00:00",
            "08:00:00",
            "09:00:00",
            "10:00:00",
            "11:00:00",
            "12:00:00",
            "13:00:00"
        };
        private bool editable;
        private bool prompt;
        /// <summary>
        /// Copied from inputForm.DeleteData during Commit.
        /// </summary>
        public bool Reload;
        /// <summary>
        /// Starts empty and is replaced in Commit only when the input is an InputEventPCContainer.
        /// </summary>
        List<string> EventServers = new List<string>();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button moreButton;
        private System.Windows.Forms.Panel generalPanel;
        private System.Windows.Forms.Panel morePanel;
        private System.Windows.Forms.Panel inputFormPanel;
        protected System.Windows.Forms.CheckBox enabledCheckBox;
        protected System.Windows.Forms.ComboBox timeOffsetComboBox;
        protected System.Windows.Forms.ComboBox dateTimeComboBox;
        protected System.Windows.Forms.Label timeOffsetLabel;
        protected System.Windows.Forms.Label dateTimeLabel;
        protected System.Windows.Forms.CheckBox getCheckBox;
        protected System.Windows.Forms.Label displayLabel;
        protected System.Windows.Forms.TextBox displayNameTextBox;
        private System.Windows.Forms.TabControl inputTabs;
        private System.Windows.Forms.TabPage generalPage;
        private System.Windows.Forms.TabPage formatPage;
        private System.Windows.Forms.Panel inputInfoPanel;
        private System.Windows.Forms.Label inputDetailsLabel;
        private System.Windows.Forms.Label inputNameLabel;
        private System.Windows.Forms.PictureBox inputIcon;
        private System.Windows.Forms.TabPage filtersPage;
        private LoaderSelectionFrame loaderFrame;
        private InputFiltersFrame filtersFrame;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// readOnly hides OK and relabels Cancel as Close. editing and showPrompt are held until
        /// Restore hands them to the input form. Event container, event log and NtServer inputs
        /// lose the Format tab here.
        /// </summary>
        public InputEditDialog(Input input, Mode mode, bool readOnly, bool editing, bool showPrompt = true)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.input = input;
            this.mode = mode;

            if (readOnly)
            {
                buttonOk.Visible = false;
                buttonCancel.Text = "&Close";
            }

            this.editable = editing;
            this.prompt = showPrompt;

            if (input is InputEventContainer ||
                input is InputEventPCContainer ||
                input is NtServer ||
                input is InputEventLog ||
                input is InputEventSessionLog)
                inputTabs.TabPages.Remove(formatPage);
        }

        public bool UpdateInput
        {
            get { return updateInput; }
            set { updateInput = value; }
        }

        protected override void Restore()
        {
            base.Restore();
            // Uses the General page's inner height (295 minus 8 + 8 padding = 279 at design size)
            // and the info panel height (37). This runs before the input form is added, so the
            // figure reflects the dialog's fixed chrome only.
            vertPadding = Height - (generalPage.Height - (generalPage.Padding.Top + generalPage.Padding.Bottom)) - inputInfoPanel.Height;

            // A new form is created on every Restore and receives the editing and prompt flags
            // before it is shown.
            this.inputForm = input.Form();
            this.inputForm.Editing = this.editable;
            this.inputForm.Prompt = this.prompt;

            SyviNia.Loader.Resources.Strings.Localizer.Localize(this.inputForm);
            this.inputForm.AutoScaleMode = AutoScaleMode.Inherit;
            this.inputForm.Parent = this.inputFormPanel;
            this.inputForm.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.inputForm.AutoSize = true;
            // The panel takes the form's auto-sized height before the form is docked Fill, so the
            // panel keeps the form's natural height.
            this.inputFormPanel.Height = this.inputForm.Height;
            this.inputForm.Dock = DockStyle.Fill;
            this.inputForm.Show();
            this.Text = this.inputForm.Title + " - " + InputTreeBuilder.NameByInput(input);

            if (this.inputForm.Controls.Count == 0)
                this.inputFormPanel.Visible = false;
            else
                this.inputForm.Focus();

            // Added while the list is empty, so index 0 is this entry; the combo is Sorted, so
            // later items are placed alphabetically around it.
            this.dateTimeComboBox.Items.Add(defaultAutoString);
            this.dateTimeComboBox.SelectedIndex = 0;

            System.Globalization.DateTimeFormatInfo info = System.Globalization.DateTimeFormatInfo.InvariantInfo;
            this.dateTimeComboBox.Items.AddRange(info.GetAllDateTimePatterns());

            foreach (string offsetVal in offset)
            {
                this.timeOffsetComboBox.Items.Add(offsetVal);
            }
            this.timeOffsetComboBox.SelectedIndex = this.timeOffsetComboBox.FindString("00:00:00");

            if (input != null)
            {
                int idx = -1;
                // A stored format not among the invariant-culture patterns is added and selected;
                // Add returns its position in the sorted list.
                if (input.DateTime != null)
                {
                    // Only an item equal to the stored text, case included, is selected. An empty
                    // stored format selects the automatic entry.
                    idx = this.dateTimeComboBox.Items.IndexOf(input.DateTime.ToString() == "" ? defaultAutoString : input.DateTime.ToString());
                    if (idx > -1)
                    {
                        this.dateTimeComboBox.SelectedIndex = idx;
                    }
                    else
                    {
                        this.dateTimeComboBox.SelectedIndex = this.dateTimeComboBox.Items.Add(input.DateTime.ToString());
                    }
                }

                // FindString is a case-insensitive prefix search. An offset of 02:00:00 is found
                // in the list, while 05:30:00 is not, so it is appended and selected.
                idx = this.timeOffsetComboBox.FindString(input.Offset.ToString());
                if (idx > -1)
                {
                    this.timeOffsetComboBox.SelectedIndex = idx;
                }
                else
                {
                    this.timeOffsetComboBox.SelectedIndex = this.timeOffsetComboBox.Items.Add(input.Offset.ToString());
                }

                this.enabledCheckBox.Checked = input.Enabled;
                this.enabledCheckBox.Enabled = !input.Deleted;

                // Display-name and get-latest controls apply only to InputContainer inputs. The
                // display-name visibility set here is overwritten below by the ShowDisplayName
                // option for every input type.
                displayLabel.Visible = input is InputContainer;
                displayNameTextBox.Visible = input is InputContainer;
                displayNameTextBox.Text = input is InputContainer ? (input as InputContainer).DisplayName : "";

                getCheckBox.Visible = input is InputContainer;
                getCheckBox.Checked = input is InputContainer ? (input as InputContainer).GetLatest : false;
            }

            this.inputInfoPanel.Visible = this.mode == Mode.Full;
            if (this.inputInfoPanel.Visible == true)
            {
                this.inputNameLabel.Text = InputTreeBuilder.NameByInput(input);
                // When nothing has been imported, the {0} slot is left out of the format. For
                // example, with Records sizing, 1500 used, 3000 size and 42 hits, the label reads
                // "1,500 imported / 3,000 total / 42 records imported", shown on three lines, in a
                // culture that groups with commas.
                string imported = input.TotalBytesUsed == 0 ? "{1} total\n{2:n0} records" : "{0} imported\n{1} total\n{2:n0} records imported";
                this.inputDetailsLabel.Text = string.Format(imported, input.SizeType == InputSizeType.Records ? input.TotalBytesUsed.ToString("n0") : Metrics.ToSize(input.TotalBytesUsed), input.SizeType == InputSizeType.Records ? input.Size.ToString("n0") : Metrics.ToSize(input.Size), input.TotalHits);
                this.inputIcon.Image = Icons.Toolbar.GetImage(InputTreeBuilder.ImageNameByInput(input));
            }
            // GeneralOnly drops the Filters and Format tabs. In Full mode, the filters frame reads
            // the loader frame's schemas only after the loader's type, group, input and format
            // have been set.
            switch (mode)
            {
                case Mode.GeneralOnly:
                    this.inputTabs.TabPages.Remove(filtersPage);
                    this.inputTabs.TabPages.Remove(formatPage);
                    break;
                case Mode.Full:
                    this.moreButton.Visible = false;
                    this.morePanel.Visible = true;
                    this.loaderFrame.LoaderType = input.GetDataType();
                    this.loaderFrame.LoaderGroup = input.Group;
                    this.loaderFrame.Input = input;
                    this.loaderFrame.LoaderFormat = input.Format;
                    this.loaderFrame.ScrollToSelected();
                    this.filtersFrame.Schemas = this.loaderFrame.Schemas;
                    this.filtersFrame.Restore(input);
                    this.filtersFrame.BuildFilterTabs();
                    break;
            }

            displayLabel.Visible = Analyzer.Options.GetBoolean("ShowDisplayName", false);
            displayNameTextBox.Visible = Analyzer.Options.GetBoolean("ShowDisplayName", false);
            // Runs last because it reads the visibility and heights of panels changed above.
            UpdateHeight();
        }


        public List<string> GetEventServers
        {
            get
            {
                return EventServers;
            }
        }

        /// <summary>
        /// The input form commits first. The offset is parsed without a guard, which relies on
        /// OnValidate having accepted the text. The wait cursor is reset in finally even if a step
        /// throws.
        /// </summary>
        protected override void Commit()
        {
            base.Commit();
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                inputForm.Commit();
                Reload = inputForm.DeleteData;
                if (input is InputEventPCContainer)
                    EventServers = (inputForm as WindowsEventPCForm).ServerList;
                // SelectedItem is null when the user typed a format rather than picking one, so
                // the typed Text is used.
                string dateTime = this.dateTimeComboBox.SelectedItem == null ? this.dateTimeComboBox.Text : this.dateTimeComboBox.SelectedItem.ToString();
                if (dateTime == defaultAutoString)
                    this.input.DateTime = "";
                else
                    this.input.DateTime = dateTime;

                this.input.Offset = TimeSpan.Parse(this.timeOffsetComboBox.Text.ToString());
                this.input.Enabled = this.enabledCheckBox.Checked;
                if (input is InputContainer)
                {
                    (input as InputContainer).GetLatest = getCheckBox.Checked;
                    (input as InputContainer).DisplayName = displayNameTextBox.Text;
                }

                bool conversionChange = false;

                switch (mode)
                {
                    case Mode.GeneralOnly:
                        break;
                    case Mode.Full:
                        this.moreButton.Visible = false;
                        this.morePanel.Visible = true;
                        if (input is InputContainer)
                        {
                            // Compared before the assignments below overwrite Group and Format;
                            // only a container whose group or format actually changed gets
                            // conversionChange true.
                            if (input.Group != loaderFrame.LoaderGroup || input.Format != loaderFrame.LoaderFormat)
                                conversionChange = true;
                        }
                        this.input.Group = loaderFrame.LoaderGroup;
                        this.input.Format = loaderFrame.LoaderFormat;
                        this.filtersFrame.Commit(input);
                        break;
                }

                // Every container receives AlterInputs, with or without a conversion change.
                if (input is InputContainer)
                    (input as InputContainer).AlterInputs(conversionChange);

                if (UpdateInput)
                    this.input.Update();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The colon test adds to TimeSpan.Parse: "5" parses as five days, and "5" without a colon
        /// is rejected. If the offset fails, the input form is not asked.
        /// </summary>
        protected override void OnValidate(ValidateEventArgs e)
        {
            base.OnValidate(e);
            try
            {
                TimeSpan.Parse(timeOffsetComboBox.Text.ToString());
                if (!timeOffsetComboBox.Text.Contains(":"))
                    throw new FormatException();
            }
            catch
            {
                e.Append("Invalid Time Offset. Please ensure that the time offset is in the form " +
                    "HH:MM:SS ('Hours:Minutes:Seconds').");
                e.Valid = false;
                return;
            }
            try
            {
                // An exception from the form's Validation leaves e.Valid as the base call set it.
                e.Valid = this.inputForm.Validation();
            }
            catch
            {
                return;
            }
        }

        #region Display

        private void UpdateHeight()
        {
            int totalGeneralHeight = this.inputFormPanel.Height + (this.morePanel.Visible ? this.morePanel.Height : 0) + (this.inputInfoPanel.Visible ? this.inputInfoPanel.Height : 0);
            // Full mode never goes below 440. For example, vertPadding 100 plus panels 100 + 135 +
            // 37 = 372 becomes 440, while GeneralOnly would use 372.
            this.Height = this.mode == Mode.Full ? Math.Max(440, vertPadding + totalGeneralHeight) : vertPadding + totalGeneralHeight;
        }

        /// <summary>
        /// Shows the hidden settings panel once, and the disabled button stops a second expansion.
        /// </summary>
        private void moreButton_Click(object sender, EventArgs e)
        {
            this.morePanel.Visible = true;
            this.moreButton.Enabled = false;
            this.UpdateHeight();
        }

        /// <summary>
        /// A different loader selection can change the schemas, so the filter tabs are rebuilt from
        /// them.
        /// </summary>
        private void loaderFrame_Changed(object sender, EventArgs e)
        {
            this.filtersFrame.Schemas = this.loaderFrame.Schemas;
            this.filtersFrame.BuildFilterTabs();
        }

        /// <summary>
        /// Keeps the selected loader in view each time the Format tab is opened.
        /// </summary>
        private void inputTabs_Selected(object sender, TabControlEventArgs e)
        {
            if (e.TabPage == formatPage)
                this.loaderFrame.ScrollToSelected();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. moreButton and the display-name controls start hidden; Restore decides
        /// whether to show them. The offset combo's MaxLength of 8 fits "00:00:00" but not the
        /// nine-character negative offsets.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputEditDialog));
            this.moreButton = new System.Windows.Forms.Button();
            this.generalPanel = new System.Windows.Forms.Panel();
            this.morePanel = new System.Windows.Forms.Panel();
            this.displayLabel = new System.Windows.Forms.Label();
            this.displayNameTextBox = new System.Windows.Forms.TextBox();
            this.getCheckBox = new System.Windows.Forms.CheckBox();
            this.enabledCheckBox = new System.Windows.Forms.CheckBox();
            this.timeOffsetComboBox = new System.Windows.Forms.ComboBox();
            this.dateTimeComboBox = new System.Windows.Forms.ComboBox();
            this.timeOffsetLabel = new System.Windows.Forms.Label();
            this.dateTimeLabel = new System.Windows.Forms.Label();
            this.inputFormPanel = new System.Windows.Forms.Panel();
            this.inputTabs = new System.Windows.Forms.TabControl();
            this.generalPage = new System.Windows.Forms.TabPage();
            this.formatPage = new System.Windows.Forms.TabPage();
            this.filtersPage = new System.Windows.Forms.TabPage();
            this.inputInfoPanel = new System.Windows.Forms.Panel();
            this.inputDetailsLabel = new System.Windows.Forms.Label();
            this.inputNameLabel = new System.Windows.Forms.Label();
            this.inputIcon = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.loaderFrame = new LoaderSelectionFrame();
            this.filtersFrame = new InputFiltersFrame();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.generalPanel.SuspendLayout();
            this.morePanel.SuspendLayout();
            this.inputTabs.SuspendLayout();
            this.generalPage.SuspendLayout();
            this.formatPage.SuspendLayout();
            this.filtersPage.SuspendLayout();
            this.inputInfoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.inputIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lowerPanel
            // 
            this.lowerPanel.Controls.Add(this.moreButton);
            this.lowerPanel.Location = new System.Drawing.Point(0, 374);
            this.lowerPanel.Size = new System.Drawing.Size(394, 40);
            this.lowerPanel.Controls.SetChildIndex(this.moreButton, 0);
            this.lowerPanel.Controls.SetChildIndex(this.buttonsPanel, 0);
            // 
            // clientPanel
            // 
            this.clientPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.clientPanel.Controls.Add(this.inputTabs);
            this.clientPanel.Controls.Add(this.inputInfoPanel);
            this.clientPanel.Padding = new System.Windows.Forms.Padding(8);
            this.clientPanel.Size = new System.Drawing.Size(394, 374);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(218, 0);
            // 
            // moreButton
            // 
            this.moreButton.Location = new System.Drawing.Point(8, 8);
            this.moreButton.Name = "moreButton";
            this.moreButton.Size = new System.Drawing.Size(75, 23);
            this.moreButton.TabIndex = 1;
            this.moreButton.Text = "More >>";
            this.moreButton.UseVisualStyleBackColor = true;
            this.moreButton.Visible = false;
            this.moreButton.Click += new System.EventHandler(this.moreButton_Click);
            // 
            // generalPanel
            // 
            this.generalPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.generalPanel.Controls.Add(this.morePanel);
            this.generalPanel.Controls.Add(this.inputFormPanel);
            this.generalPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.generalPanel.Location = new System.Drawing.Point(8, 8);
            this.generalPanel.Name = "generalPanel";
            this.generalPanel.Size = new System.Drawing.Size(354, 279);
            this.generalPanel.TabIndex = 0;
            // 
            // morePanel
            // 
            this.morePanel.AutoSize = true;
            this.morePanel.Controls.Add(this.displayLabel);
            this.morePanel.Controls.Add(this.displayNameTextBox);
            this.morePanel.Controls.Add(this.getCheckBox);
            this.morePanel.Controls.Add(this.enabledCheckBox);
            this.morePanel.Controls.Add(this.timeOffsetComboBox);
            this.morePanel.Controls.Add(this.dateTimeComboBox);
            this.morePanel.Controls.Add(this.timeOffsetLabel);
            this.morePanel.Controls.Add(this.dateTimeLabel);
            this.morePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.morePanel.Location = new System.Drawing.Point(0, 100);
            this.morePanel.Name = "morePanel";
            this.morePanel.Padding = new System.Windows.Forms.Padding(8);
            this.morePanel.Size = new System.Drawing.Size(354, 135);
            this.morePanel.TabIndex = 1;
            // 
            // displayLabel
            // 
            this.displayLabel.Location = new System.Drawing.Point(3, 104);
            this.displayLabel.Name = "displayLabel";
            this.displayLabel.Size = new System.Drawing.Size(71, 20);
            this.displayLabel.TabIndex = 31;
            this.displayLabel.Text = "Display Name";
            this.displayLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.displayLabel.Visible = false;
            // 
            // displayNameTextBox
            // 
            this.displayNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.displayNameTextBox.Location = new System.Drawing.Point(80, 104);
            this.displayNameTextBox.Name = "displayNameTextBox";
            this.displayNameTextBox.Size = new System.Drawing.Size(274, 20);
            this.displayNameTextBox.TabIndex = 30;
            this.displayNameTextBox.Visible = false;
            // 
            // getCheckBox
            // 
            this.getCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.getCheckBox.Location = new System.Drawing.Point(3, 80);
            this.getCheckBox.Name = "getCheckBox";
            this.getCheckBox.Size = new System.Drawing.Size(173, 20);
            this.getCheckBox.TabIndex = 11;
            this.getCheckBox.Text = "Get latest (Add new files)";
            // 
            // enabledCheckBox
            // 
            this.enabledCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.enabledCheckBox.Location = new System.Drawing.Point(3, 8);
            this.enabledCheckBox.Name = "enabledCheckBox";
            this.enabledCheckBox.Size = new System.Drawing.Size(120, 20);
            this.enabledCheckBox.TabIndex = 6;
            this.enabledCheckBox.Text = "Enable Importing";
            // 
            // timeOffsetComboBox
            // 
            this.timeOffsetComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.timeOffsetComboBox.Location = new System.Drawing.Point(80, 56);
            this.timeOffsetComboBox.MaxDropDownItems = 27;
            this.timeOffsetComboBox.MaxLength = 8;
            this.timeOffsetComboBox.Name = "timeOffsetComboBox";
            this.timeOffsetComboBox.Size = new System.Drawing.Size(274, 21);
            this.timeOffsetComboBox.TabIndex = 8;
            this.toolTip1.SetToolTip(this.timeOffsetComboBox, "Hour:Minute:Second");
            // 
            // dateTimeComboBox
            // 
            this.dateTimeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dateTimeComboBox.Location = new System.Drawing.Point(80, 32);
            this.dateTimeComboBox.MaxDropDownItems = 20;
            this.dateTimeComboBox.Name = "dateTimeComboBox";
            this.dateTimeComboBox.Size = new System.Drawing.Size(274, 21);
            this.dateTimeComboBox.Sorted = true;
            this.dateTimeComboBox.TabIndex = 7;
            // 
            // timeOffsetLabel
            // 
            this.timeOffsetLabel.Location = new System.Drawing.Point(3, 56);
            this.timeOffsetLabel.Name = "timeOffsetLabel";
            this.timeOffsetLabel.Size = new System.Drawing.Size(80, 20);
            this.timeOffsetLabel.TabIndex = 10;
            this.timeOffsetLabel.Text = "Time Offset";
            this.timeOffsetLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dateTimeLabel
            // 
            this.dateTimeLabel.Location = new System.Drawing.Point(3, 32);
            this.dateTimeLabel.Name = "dateTimeLabel";
            this.dateTimeLabel.Size = new System.Drawing.Size(80, 20);
            this.dateTimeLabel.TabIndex = 9;
            this.dateTimeLabel.Text = "Date Format";
            this.dateTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // inputFormPanel
            // 
            this.inputFormPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.inputFormPanel.Location = new System.Drawing.Point(0, 0);
            this.inputFormPanel.Name = "inputFormPanel";
            this.inputFormPanel.Size = new System.Drawing.Size(354, 100);
            this.inputFormPanel.TabIndex = 0;
            // 
            // inputTabs
            // 
            this.inputTabs.Controls.Add(this.generalPage);
            this.inputTabs.Controls.Add(this.formatPage);
            this.inputTabs.Controls.Add(this.filtersPage);
            this.inputTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.inputTabs.Location = new System.Drawing.Point(8, 45);
            this.inputTabs.Name = "inputTabs";
            this.inputTabs.SelectedIndex = 0;
            this.inputTabs.Size = new System.Drawing.Size(378, 321);
            this.inputTabs.TabIndex = 1;
            this.inputTabs.Selected += new System.Windows.Forms.TabControlEventHandler(this.inputTabs_Selected);
            // 
            // generalPage
            // 
            this.generalPage.Controls.Add(this.generalPanel);
            this.generalPage.Location = new System.Drawing.Point(4, 22);
            this.generalPage.Name = "generalPage";
            this.generalPage.Padding = new System.Windows.Forms.Padding(8);
            this.generalPage.Size = new System.Drawing.Size(370, 295);
            this.generalPage.TabIndex = 0;
            this.generalPage.Text = "General";
            this.generalPage.UseVisualStyleBackColor = true;
            // 
            // formatPage
            // 
            this.formatPage.Controls.Add(this.loaderFrame);
            this.formatPage.Location = new System.Drawing.Point(4, 22);
            this.formatPage.Name = "formatPage";
            this.formatPage.Padding = new System.Windows.Forms.Padding(8);
            this.formatPage.Size = new System.Drawing.Size(370, 295);
            this.formatPage.TabIndex = 2;
            this.formatPage.Text = "Format";
            this.formatPage.UseVisualStyleBackColor = true;
            // 
            // filtersPage
            // 
            this.filtersPage.Controls.Add(this.filtersFrame);
            this.filtersPage.Location = new System.Drawing.Point(4, 22);
            this.filtersPage.Name = "filtersPage";
            this.filtersPage.Padding = new System.Windows.Forms.Padding(8);
            this.filtersPage.Size = new System.Drawing.Size(370, 295);
            this.filtersPage.TabIndex = 3;
            this.filtersPage.Text = "Filters";
            this.filtersPage.UseVisualStyleBackColor = true;
            // 
            // inputInfoPanel
            // 
            this.inputInfoPanel.AutoSize = true;
            this.inputInfoPanel.Controls.Add(this.inputDetailsLabel);
            this.inputInfoPanel.Controls.Add(this.inputNameLabel);
            this.inputInfoPanel.Controls.Add(this.inputIcon);
            this.inputInfoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.inputInfoPanel.Location = new System.Drawing.Point(8, 8);
            this.inputInfoPanel.Name = "inputInfoPanel";
            this.inputInfoPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.inputInfoPanel.Size = new System.Drawing.Size(378, 37);
            this.inputInfoPanel.TabIndex = 3;
            // 
            // inputDetailsLabel
            // 
            this.inputDetailsLabel.AutoSize = true;
            this.inputDetailsLabel.Location = new System.Drawing.Point(24, 16);
            this.inputDetailsLabel.Name = "inputDetailsLabel";
            this.inputDetailsLabel.Size = new System.Drawing.Size(35, 13);
            this.inputDetailsLabel.TabIndex = 2;
            this.inputDetailsLabel.Text = "label2";
            // 
            // inputNameLabel
            // 
            this.inputNameLabel.AutoSize = true;
            this.inputNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.inputNameLabel.Location = new System.Drawing.Point(24, 0);
            this.inputNameLabel.Name = "inputNameLabel";
            this.inputNameLabel.Size = new System.Drawing.Size(41, 13);
            this.inputNameLabel.TabIndex = 1;
            this.inputNameLabel.Text = "label1";
            // 
            // inputIcon
            // 
            this.inputIcon.Location = new System.Drawing.Point(0, 0);
            this.inputIcon.Name = "inputIcon";
            this.inputIcon.Size = new System.Drawing.Size(16, 16);
            this.inputIcon.TabIndex = 0;
            this.inputIcon.TabStop = false;
            // 
            // loaderFrame
            // 
            this.loaderFrame.BackColor = System.Drawing.Color.Transparent;
            this.loaderFrame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.loaderFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.loaderFrame.Input = null;
            this.loaderFrame.LoaderFormat = null;
            this.loaderFrame.LoaderGroup = null;
            this.loaderFrame.LoaderType = null;
            this.loaderFrame.Location = new System.Drawing.Point(8, 8);
            this.loaderFrame.Name = "loaderFrame";
            this.loaderFrame.Size = new System.Drawing.Size(354, 279);
            this.loaderFrame.TabIndex = 0;
            this.loaderFrame.Changed += new System.EventHandler(this.loaderFrame_Changed);
            // 
            // filtersFrame
            // 
            this.filtersFrame.BackColor = System.Drawing.Color.Transparent;
            this.filtersFrame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filtersFrame.FilterSettings = ((System.Collections.Hashtable)(resources.GetObject("filtersFrame.FilterSettings")));
            this.filtersFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.filtersFrame.Location = new System.Drawing.Point(8, 8);
            this.filtersFrame.Name = "filtersFrame";
            this.filtersFrame.Schemas = null;
            this.filtersFrame.Size = new System.Drawing.Size(354, 279);
            this.filtersFrame.TabIndex = 0;
            // 
            // InputEditDialog
            // 
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(394, 414);
            this.Name = "InputEditDialog";
            this.Text = "Input";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.clientPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.generalPanel.ResumeLayout(false);
            this.generalPanel.PerformLayout();
            this.morePanel.ResumeLayout(false);
            this.morePanel.PerformLayout();
            this.inputTabs.ResumeLayout(false);
            this.generalPage.ResumeLayout(false);
            this.formatPage.ResumeLayout(false);
            this.filtersPage.ResumeLayout(false);
            this.inputInfoPanel.ResumeLayout(false);
            this.inputInfoPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.inputIcon)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
