/*
 * A four-page wizard that chooses people, sets password rules, generates a password for each
 * person and can email the passwords to them. The passwords array is the shared state: it is
 * filled when the generate page is shown and nothing has been generated yet, or when Regenerate is
 * clicked. The list view, the CSV export, the cancel prompt and Commit all read that array. Commit
 * saves each password against its person and then, if distribution is checked, runs a mail task
 * and reports how it ended.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common;
using SyviNia.Common.Display;
using static SyviNia.Common.Organization;

namespace SyviNia.Analyzer.Display
{
	public class OrganizationAssignPasswordsWizalog : Wizalog
	{
		/// <summary>
		/// Starts as an empty array rather than null, so the Length checks in Commit,
		/// RefreshPasswords and buttonCancel_Click work before anything is generated; it is
		/// replaced only after a generation task succeeds.
		/// </summary>
		private OrganizationPasswordInfo[] passwords = new OrganizationPasswordInfo[0];

		/// <summary>
		/// One options object is reused; its starting values are overwritten from the four number
		/// boxes whenever PasswordOptions is read.
		/// </summary>
		private SyviNia.Common.PasswordGenerator.Options passwordOptions = new SyviNia.Common.PasswordGenerator.Options(8, 1, 1, 1);

		private IContainer components;

		private WizalogPage passwordStylePage;

		private Label label1;

		private NumericUpDown passwordLengthBox;

		private NumericUpDown symbolCountBox;

		private NumericUpDown numberCountBox;

		private NumericUpDown capitalCountBox;

		private Label label4;

		private Label label3;

		private Label label2;

		private GroupBox groupBox1;

		private Label example2Label;

		private Label example1Label;

		private Button generateExamplesButton;

		private WizalogPage generatePage;

		private WizalogPage peoplePage;

		private OrganizationSelectEntityListFrame peopleFrame;

		private Label label5;

		private SyviNia.Controls.View passwordView;

		private SyviNia.Controls.ViewColumn viewColumn1;

		private SyviNia.Controls.ViewColumn viewColumn2;

		private SyviNia.Controls.ViewColumn viewColumn3;

		private SyviNia.Controls.ViewColumn viewColumn4;

		private Button exportPasswordsButton;

		private Button regenerateButton;

		private SaveFileDialog exportPasswordsDialog;

		private WizalogPage distributePage;

		private Button emailOptionsButton;

		private TextBox distributionBodyBox;

		private Label label7;

		private TextBox distributionSubjectBox;

		private Label label6;

		private Panel distributePanel;

		private CheckBox distributeBox;

		/// <summary>
		/// Copies the current box values into the shared options object and returns that same
		/// instance, so each read matches what the boxes show at that moment.
		/// </summary>
		private SyviNia.Common.PasswordGenerator.Options PasswordOptions
		{
			get
			{
				this.passwordOptions.Length = (int)this.passwordLengthBox.Value;
				this.passwordOptions.Capitals = (int)this.capitalCountBox.Value;
				this.passwordOptions.Digits = (int)this.numberCountBox.Value;
				this.passwordOptions.Symbols = (int)this.symbolCountBox.Value;
				return this.passwordOptions;
			}
		}

		public OrganizationAssignPasswordsWizalog()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Handles ValueChanged for all four number boxes (length, capitals, digits, symbols), so
		/// any change refreshes the examples.
		/// </summary>
		private void symbolCountBox_ValueChanged(object sender, EventArgs e)
		{
			this.GenerateExamplePasswords();
		}

		/// <summary>
		/// Fills both example labels from the box values. If the generator throws for the chosen
		/// values, both labels are cleared and the exception message is shown instead.
		/// </summary>
		private void GenerateExamplePasswords()
		{
			try
			{
				this.example1Label.Text = SyviNia.Common.PasswordGenerator.GeneratePassword((int)this.passwordLengthBox.Value, (int)this.capitalCountBox.Value, (int)this.numberCountBox.Value, (int)this.symbolCountBox.Value);
				this.example2Label.Text = SyviNia.Common.PasswordGenerator.GeneratePassword((int)this.passwordLengthBox.Value, (int)this.capitalCountBox.Value, (int)this.numberCountBox.Value, (int)this.symbolCountBox.Value);
			}
			catch (Exception ex)
			{
				this.example1Label.Text = "";
				this.example2Label.Text = "";
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		protected override void Restore()
		{
			base.Restore();
			// Runs after the base restore so the examples reflect the initial box values.
			this.GenerateExamplePasswords();
		}

		protected override void Commit()
		{
			base.Commit();
			// Each person's Password becomes whatever Analyzer.Passwords.Store returns for the
			// login and generated password; with an empty array nothing is stored.
			OrganizationPasswordInfo[] array = this.passwords;
			for (int i = 0; i < array.Length; i++)
			{
				OrganizationPasswordInfo organizationPasswordInfo = array[i];
				organizationPasswordInfo.Person.Password = Analyzer.Passwords.Store(organizationPasswordInfo.Person.Login, organizationPasswordInfo.AssignedPassword);
			}
			if (this.distributeBox.Checked)
			{
				OrganizationPasswordDistributionTask organizationPasswordDistributionTask = new OrganizationPasswordDistributionTask(this.passwords, this.distributionSubjectBox.Text, this.distributionBodyBox.Text);
				// Success and Failed each show their message and return; any other task result
				// falls through to the interrupted warning.
				switch (SynchronousTaskDialog.Execute(SyviNia.Analyzer.Properties.Resources.Mail32, organizationPasswordDistributionTask))
				{
				case TaskResult.Success:
					MessageBox.Show("Passwords were distributed", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				case TaskResult.Failed:
					MessageBox.Show("Failed to distribute passwords: " + ((organizationPasswordDistributionTask.Error != null) ? organizationPasswordDistributionTask.Error.Message : "Unspecified error"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
				MessageBox.Show("Password distribution was interrupted", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void generateExamplesButton_Click(object sender, EventArgs e)
		{
			this.GenerateExamplePasswords();
		}

		private void pageManager_DisplayPageChanged(object sender, WizalogPageManagerDisplayPageChangedEventArgs e)
		{
			// Generation only happens automatically while nothing is held, so going back and
			// forward keeps the existing set; the Regenerate button forces a new one.
			if (e.Displayed == this.generatePage.Index && (this.passwords == null || this.passwords.Length == 0))
			{
				this.GeneratePasswords();
			}
		}

		private void GeneratePasswords()
		{
			// An empty selection on the people page means every user in the organization;
			// otherwise the selected entities are resolved to people.
			Person[] array = (this.peopleFrame.Entities.Count > 0) ? Analyzer.Organization.PeopleByQualified(this.peopleFrame.Entities.ToArray()) : Analyzer.Organization.Users.ToArray();
			OrganizationPasswordInfo[] array2 = new OrganizationPasswordInfo[array.Length];
			for (int i = 0; i < array.Length; i++)
			{
				array2[i] = new OrganizationPasswordInfo(array[i]);
			}
			OrganizationPasswordGenerationTask organizationPasswordGenerationTask = new OrganizationPasswordGenerationTask(array2, this.PasswordOptions);
			if (SynchronousTaskDialog.Execute(SyviNia.Analyzer.Properties.Resources.Padlock32, organizationPasswordGenerationTask) == TaskResult.Success)
			{
				// Only a successful task replaces the held set, so a failed or interrupted run
				// leaves the previous passwords and view unchanged.
				this.passwords = array2;
				this.RefreshPasswords();
			}
		}

		private void RefreshPasswords()
		{
			// Setting Count makes the view ask for row contents through NeedData.
			this.passwordView.Count = this.passwords.Length;
			this.exportPasswordsButton.Enabled = (this.passwords.Length != 0);
		}

		private void passwordView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
		{
			if (this.passwords != null)
			{
				// e.Index selects the row; the item slots follow the column order Name, Login,
				// Email, Password.
				OrganizationPasswordInfo organizationPasswordInfo = this.passwords[e.Index];
				e.Item[0] = ((Entity)organizationPasswordInfo.Person).Name;
				e.Item[1] = organizationPasswordInfo.Person.Login;
				e.Item[2] = organizationPasswordInfo.Person.Email;
				e.Item[3] = organizationPasswordInfo.AssignedPassword;
			}
		}

		private void regenerateButton_Click(object sender, EventArgs e)
		{
			this.GeneratePasswords();
		}

		private void exportPasswordsButton_Click(object sender, EventArgs e)
		{
			if (this.exportPasswordsDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// Writes a header line and then one quoted line per person in the same order
					// as the view; any exception while writing is shown as a message.
					using (StreamWriter streamWriter = new StreamWriter(this.exportPasswordsDialog.FileName))
					{
						streamWriter.WriteLine("\"Name\",\"Login\",\"Email\",\"Password\"");
						OrganizationPasswordInfo[] array = this.passwords;
						for (int i = 0; i < array.Length; i++)
						{
							OrganizationPasswordInfo organizationPasswordInfo = array[i];
							streamWriter.WriteLine(string.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\"", new object[]
							{
								((Entity)organizationPasswordInfo.Person).Name,
								organizationPasswordInfo.Person.Login,
								organizationPasswordInfo.Person.Email,
								organizationPasswordInfo.AssignedPassword
							}));
						}
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		private void emailOptionsButton_Click(object sender, EventArgs e)
		{
			OptionsDialog optionsDialog = new OptionsDialog("emailTab");
			optionsDialog.Execute();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// Setting DialogResult to None keeps the dialog open when the user answers No; with
			// nothing generated, cancel closes without asking.
			if (this.passwords.Length != 0 && MessageBox.Show("You have generated passwords that have not yet been committed. Are you sure you want to cancel?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				base.DialogResult = DialogResult.None;
			}
		}

		private void distributeBox_CheckedChanged(object sender, EventArgs e)
		{
			// The subject, body and email options can only be edited while distribution is
			// checked; the panel starts disabled.
			this.distributePanel.Enabled = this.distributeBox.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Adds the pages in the order people, style, generate, distribute, and wires all four
		/// number boxes to one handler. The subject and body templates contain %name%, %login%,
		/// %email% and %password% placeholders, which are passed unchanged to the distribution
		/// task.
		/// </summary>
		private void InitializeComponent()
		{
			System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat4 = new System.Drawing.StringFormat();
			this.passwordStylePage = new SyviNia.Common.Display.WizalogPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.generateExamplesButton = new System.Windows.Forms.Button();
			this.example2Label = new System.Windows.Forms.Label();
			this.example1Label = new System.Windows.Forms.Label();
			this.symbolCountBox = new System.Windows.Forms.NumericUpDown();
			this.numberCountBox = new System.Windows.Forms.NumericUpDown();
			this.capitalCountBox = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.passwordLengthBox = new System.Windows.Forms.NumericUpDown();
			this.generatePage = new SyviNia.Common.Display.WizalogPage();
			this.regenerateButton = new System.Windows.Forms.Button();
			this.exportPasswordsButton = new System.Windows.Forms.Button();
			this.passwordView = new SyviNia.Controls.View();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.viewColumn2 = new SyviNia.Controls.ViewColumn();
			this.viewColumn3 = new SyviNia.Controls.ViewColumn();
			this.viewColumn4 = new SyviNia.Controls.ViewColumn();
			this.peoplePage = new SyviNia.Common.Display.WizalogPage();
			this.label5 = new System.Windows.Forms.Label();
			this.peopleFrame = new SyviNia.Analyzer.Display.OrganizationSelectEntityListFrame();
			this.exportPasswordsDialog = new System.Windows.Forms.SaveFileDialog();
			this.distributePage = new SyviNia.Common.Display.WizalogPage();
			this.distributePanel = new System.Windows.Forms.Panel();
			this.emailOptionsButton = new System.Windows.Forms.Button();
			this.distributionBodyBox = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.distributionSubjectBox = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.distributeBox = new System.Windows.Forms.CheckBox();
			base.lowerPanel.SuspendLayout();
			base.clientPanel.SuspendLayout();
			base.buttonsPanel.SuspendLayout();
			this.passwordStylePage.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.symbolCountBox).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.numberCountBox).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.capitalCountBox).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.passwordLengthBox).BeginInit();
			this.generatePage.SuspendLayout();
			this.peoplePage.SuspendLayout();
			this.distributePage.SuspendLayout();
			this.distributePanel.SuspendLayout();
			base.SuspendLayout();
			base.pageManager.DisplayPage = 3;
			base.pageManager.Pages.Add(this.peoplePage);
			base.pageManager.Pages.Add(this.passwordStylePage);
			base.pageManager.Pages.Add(this.generatePage);
			base.pageManager.Pages.Add(this.distributePage);
			base.pageManager.DisplayPageChanged += new SyviNia.Common.Display.WizalogPageManagerDisplayPageChangedEventHandler(this.pageManager_DisplayPageChanged);
			base.buttonOk.BackColor = System.Drawing.SystemColors.Control;
			base.buttonOk.UseVisualStyleBackColor = false;
			base.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
			base.buttonCancel.UseVisualStyleBackColor = false;
			base.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			this.passwordStylePage.Controls.Add(this.groupBox1);
			this.passwordStylePage.Controls.Add(this.symbolCountBox);
			this.passwordStylePage.Controls.Add(this.numberCountBox);
			this.passwordStylePage.Controls.Add(this.capitalCountBox);
			this.passwordStylePage.Controls.Add(this.label4);
			this.passwordStylePage.Controls.Add(this.label3);
			this.passwordStylePage.Controls.Add(this.label2);
			this.passwordStylePage.Controls.Add(this.label1);
			this.passwordStylePage.Controls.Add(this.passwordLengthBox);
			this.passwordStylePage.Description = "Select the complexity of the generated passwords";
			this.passwordStylePage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.passwordStylePage.Indent = 0;
			this.passwordStylePage.Location = new System.Drawing.Point(0, 0);
			this.passwordStylePage.Manager = base.pageManager;
			this.passwordStylePage.Name = "passwordStylePage";
			this.passwordStylePage.Size = new System.Drawing.Size(392, 293);
			this.passwordStylePage.TabIndex = 0;
			this.passwordStylePage.Text = "Password Style";
			this.passwordStylePage.Title = "Password Style";
			this.groupBox1.Controls.Add(this.generateExamplesButton);
			this.groupBox1.Controls.Add(this.example2Label);
			this.groupBox1.Controls.Add(this.example1Label);
			this.groupBox1.Location = new System.Drawing.Point(16, 120);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(360, 104);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Examples";
			this.generateExamplesButton.Location = new System.Drawing.Point(24, 72);
			this.generateExamplesButton.Name = "generateExamplesButton";
			this.generateExamplesButton.Size = new System.Drawing.Size(75, 23);
			this.generateExamplesButton.TabIndex = 1;
			this.generateExamplesButton.Text = "Generate";
			this.generateExamplesButton.UseVisualStyleBackColor = true;
			this.generateExamplesButton.Click += new System.EventHandler(this.generateExamplesButton_Click);
			this.example2Label.AutoSize = true;
			this.example2Label.Location = new System.Drawing.Point(16, 48);
			this.example2Label.Name = "example2Label";
			this.example2Label.Size = new System.Drawing.Size(47, 13);
			this.example2Label.TabIndex = 0;
			this.example2Label.Text = "Example";
			this.example1Label.AutoSize = true;
			this.example1Label.Location = new System.Drawing.Point(16, 32);
			this.example1Label.Name = "example1Label";
			this.example1Label.Size = new System.Drawing.Size(47, 13);
			this.example1Label.TabIndex = 0;
			this.example1Label.Text = "Example";
			this.symbolCountBox.Location = new System.Drawing.Point(128, 88);
			this.symbolCountBox.Name = "symbolCountBox";
			this.symbolCountBox.Size = new System.Drawing.Size(48, 20);
			this.symbolCountBox.TabIndex = 3;
			this.symbolCountBox.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.symbolCountBox.ValueChanged += new System.EventHandler(this.symbolCountBox_ValueChanged);
			this.numberCountBox.Location = new System.Drawing.Point(128, 64);
			this.numberCountBox.Name = "numberCountBox";
			this.numberCountBox.Size = new System.Drawing.Size(48, 20);
			this.numberCountBox.TabIndex = 2;
			this.numberCountBox.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.numberCountBox.ValueChanged += new System.EventHandler(this.symbolCountBox_ValueChanged);
			this.capitalCountBox.Location = new System.Drawing.Point(128, 40);
			this.capitalCountBox.Name = "capitalCountBox";
			this.capitalCountBox.Size = new System.Drawing.Size(48, 20);
			this.capitalCountBox.TabIndex = 1;
			this.capitalCountBox.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.capitalCountBox.ValueChanged += new System.EventHandler(this.symbolCountBox_ValueChanged);
			this.label4.Location = new System.Drawing.Point(16, 88);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(112, 21);
			this.label4.TabIndex = 2;
			this.label4.Text = "Symbols";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label3.Location = new System.Drawing.Point(16, 64);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(112, 21);
			this.label3.TabIndex = 2;
			this.label3.Text = "Numbers";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label2.Location = new System.Drawing.Point(16, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(112, 21);
			this.label2.TabIndex = 2;
			this.label2.Text = "Capital Letters";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 21);
			this.label1.TabIndex = 2;
			this.label1.Text = "Password Length";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.passwordLengthBox.Location = new System.Drawing.Point(128, 16);
			this.passwordLengthBox.Name = "passwordLengthBox";
			this.passwordLengthBox.Size = new System.Drawing.Size(48, 20);
			this.passwordLengthBox.TabIndex = 0;
			this.passwordLengthBox.Value = new decimal(new int[]
			{
				8,
				0,
				0,
				0
			});
			this.passwordLengthBox.ValueChanged += new System.EventHandler(this.symbolCountBox_ValueChanged);
			this.generatePage.Controls.Add(this.regenerateButton);
			this.generatePage.Controls.Add(this.exportPasswordsButton);
			this.generatePage.Controls.Add(this.passwordView);
			this.generatePage.Description = "Generate passwords";
			this.generatePage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generatePage.Indent = 0;
			this.generatePage.Location = new System.Drawing.Point(0, 0);
			this.generatePage.Manager = base.pageManager;
			this.generatePage.Name = "generatePage";
			this.generatePage.Size = new System.Drawing.Size(392, 293);
			this.generatePage.TabIndex = 0;
			this.generatePage.Text = "Generate";
			this.generatePage.Title = "Generate";
			this.regenerateButton.Location = new System.Drawing.Point(8, 256);
			this.regenerateButton.Name = "regenerateButton";
			this.regenerateButton.Size = new System.Drawing.Size(88, 24);
			this.regenerateButton.TabIndex = 1;
			this.regenerateButton.Text = "Regenerate";
			this.regenerateButton.UseVisualStyleBackColor = true;
			this.regenerateButton.Click += new System.EventHandler(this.regenerateButton_Click);
			this.exportPasswordsButton.Enabled = false;
			this.exportPasswordsButton.Location = new System.Drawing.Point(296, 256);
			this.exportPasswordsButton.Name = "exportPasswordsButton";
			this.exportPasswordsButton.Size = new System.Drawing.Size(88, 24);
			this.exportPasswordsButton.TabIndex = 1;
			this.exportPasswordsButton.Text = "Export CSV";
			this.exportPasswordsButton.UseVisualStyleBackColor = true;
			this.exportPasswordsButton.Click += new System.EventHandler(this.exportPasswordsButton_Click);
			this.passwordView.BackColor = System.Drawing.SystemColors.Window;
			this.passwordView.Columns.Add(this.viewColumn1);
			this.passwordView.Columns.Add(this.viewColumn2);
			this.passwordView.Columns.Add(this.viewColumn3);
			this.passwordView.Columns.Add(this.viewColumn4);
			this.passwordView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.passwordView.Location = new System.Drawing.Point(8, 8);
			this.passwordView.Name = "passwordView";
			this.passwordView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.passwordView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.passwordView.SelectedIndex = -1;
			this.passwordView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.passwordView.ShowFooter = false;
			this.passwordView.Size = new System.Drawing.Size(376, 240);
			this.passwordView.TabIndex = 0;
			this.passwordView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.passwordView_NeedData);
			this.viewColumn1.ID = "Name";
			this.viewColumn1.Text = "Name";
			stringFormat.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat;
			this.viewColumn1.Width = 85;
			this.viewColumn2.ID = "Login";
			this.viewColumn2.Text = "Login";
			stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn2.TextFormat = stringFormat2;
			this.viewColumn2.Width = 85;
			this.viewColumn3.ID = "Email";
			this.viewColumn3.Text = "Email";
			stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn3.TextFormat = stringFormat3;
			this.viewColumn3.Width = 85;
			this.viewColumn4.ID = "Password";
			this.viewColumn4.Text = "Password";
			stringFormat4.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat4.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat4.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn4.TextFormat = stringFormat4;
			this.viewColumn4.Width = 85;
			this.peoplePage.Controls.Add(this.label5);
			this.peoplePage.Controls.Add(this.peopleFrame);
			this.peoplePage.Description = "Select the people or groups to generate new passwords for";
			this.peoplePage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.peoplePage.Indent = 0;
			this.peoplePage.Location = new System.Drawing.Point(0, 0);
			this.peoplePage.Manager = base.pageManager;
			this.peoplePage.Name = "peoplePage";
			this.peoplePage.Size = new System.Drawing.Size(392, 293);
			this.peoplePage.TabIndex = 0;
			this.peoplePage.Text = "Select People";
			this.peoplePage.Title = "Select People";
			this.label5.Location = new System.Drawing.Point(8, 8);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(376, 30);
			this.label5.TabIndex = 1;
			this.label5.Text = "If this page is left blank, new passwords will be generated for everyone in the organization.";
			this.peopleFrame.BackColor = System.Drawing.SystemColors.Window;
			this.peopleFrame.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.peopleFrame.Location = new System.Drawing.Point(8, 48);
			this.peopleFrame.Name = "peopleFrame";
			this.peopleFrame.Size = new System.Drawing.Size(376, 232);
			this.peopleFrame.TabIndex = 0;
			this.exportPasswordsDialog.DefaultExt = "csv";
			this.exportPasswordsDialog.Filter = "Comma Separated Files (*.csv)|*.csv|All Files|*.*";
			this.distributePage.Controls.Add(this.distributePanel);
			this.distributePage.Controls.Add(this.distributeBox);
			this.distributePage.Description = "Distribute the generated passwords to users via email";
			this.distributePage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.distributePage.Indent = 0;
			this.distributePage.Location = new System.Drawing.Point(0, 0);
			this.distributePage.Manager = base.pageManager;
			this.distributePage.Name = "distributePage";
			this.distributePage.Size = new System.Drawing.Size(392, 293);
			this.distributePage.TabIndex = 0;
			this.distributePage.Text = "Distribute";
			this.distributePage.Title = "Distribute";
			this.distributePanel.Controls.Add(this.emailOptionsButton);
			this.distributePanel.Controls.Add(this.distributionBodyBox);
			this.distributePanel.Controls.Add(this.label7);
			this.distributePanel.Controls.Add(this.distributionSubjectBox);
			this.distributePanel.Controls.Add(this.label6);
			this.distributePanel.Enabled = false;
			this.distributePanel.Location = new System.Drawing.Point(8, 32);
			this.distributePanel.Name = "distributePanel";
			this.distributePanel.Size = new System.Drawing.Size(376, 248);
			this.distributePanel.TabIndex = 7;
			this.emailOptionsButton.Location = new System.Drawing.Point(280, 216);
			this.emailOptionsButton.Name = "emailOptionsButton";
			this.emailOptionsButton.Size = new System.Drawing.Size(91, 23);
			this.emailOptionsButton.TabIndex = 5;
			this.emailOptionsButton.Text = "Email Options";
			this.emailOptionsButton.UseVisualStyleBackColor = true;
			this.emailOptionsButton.Click += new System.EventHandler(this.emailOptionsButton_Click);
			this.distributionBodyBox.Location = new System.Drawing.Point(72, 24);
			this.distributionBodyBox.Multiline = true;
			this.distributionBodyBox.Name = "distributionBodyBox";
			this.distributionBodyBox.Size = new System.Drawing.Size(296, 184);
			this.distributionBodyBox.TabIndex = 3;
			this.distributionBodyBox.Text = "\r\nYour password for web module has been updated;\r\n\r\nName: %name%\r\nLogin: %login%\r\nEmail: %email%\r\nNew Password: %password%\r\n\r\nTo login, click here: <insert web module url here>\r\n";
			this.label7.Location = new System.Drawing.Point(8, 24);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(64, 21);
			this.label7.TabIndex = 2;
			this.label7.Text = "Body";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.distributionSubjectBox.Location = new System.Drawing.Point(72, 0);
			this.distributionSubjectBox.Name = "distributionSubjectBox";
			this.distributionSubjectBox.Size = new System.Drawing.Size(296, 21);
			this.distributionSubjectBox.TabIndex = 1;
			this.distributionSubjectBox.Text = "New Password for %name%";
			this.label6.Location = new System.Drawing.Point(8, 0);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(64, 21);
			this.label6.TabIndex = 0;
			this.label6.Text = "Subject";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.distributeBox.AutoSize = true;
			this.distributeBox.Location = new System.Drawing.Point(8, 8);
			this.distributeBox.Name = "distributeBox";
			this.distributeBox.Size = new System.Drawing.Size(168, 17);
			this.distributeBox.TabIndex = 6;
			this.distributeBox.Text = "Distribute passwords to users";
			this.distributeBox.UseVisualStyleBackColor = true;
			this.distributeBox.CheckedChanged += new System.EventHandler(this.distributeBox_CheckedChanged);
			base.ClientSize = new System.Drawing.Size(554, 390);
			base.Name = "OrganizationAssignPasswordsWizalog";
			this.Text = "Assign Passwords";
			this.lowerPanel.ResumeLayout(false);
			base.clientPanel.ResumeLayout(false);
			base.buttonsPanel.ResumeLayout(false);
			this.passwordStylePage.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.symbolCountBox).EndInit();
			((System.ComponentModel.ISupportInitialize)this.numberCountBox).EndInit();
			((System.ComponentModel.ISupportInitialize)this.capitalCountBox).EndInit();
			((System.ComponentModel.ISupportInitialize)this.passwordLengthBox).EndInit();
			this.generatePage.ResumeLayout(false);
			this.peoplePage.ResumeLayout(false);
			this.distributePage.ResumeLayout(false);
			this.distributePage.PerformLayout();
			this.distributePanel.ResumeLayout(false);
			this.distributePanel.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
