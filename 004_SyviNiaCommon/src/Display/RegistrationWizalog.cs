/*
 * Runs a five-page registration wizard that collects user, contact and serial details, requests an
 * unlock code from a registration server, then verifies the code the user enters. The base wizard
 * calls Restore to fill the controls from the RegistrationInfo and pick a starting page. Commit
 * copies the controls back and saves them. Moving to page 2 or page 4 starts an asynchronous
 * request or verification through delegates run on the thread pool. Their callbacks marshal the
 * result back to the UI thread, which updates a progress bar, a result label and the retry
 * buttons.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using SyviNia.Controls;
using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Common.Resources;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;

namespace SyviNia.Common.Display
{
	public class RegistrationWizalog : Wizalog
	{
		private WizalogPage registrationPage;
		private WizalogPage contactPage;
		private Label addressLabel;
		private Label cityLabel;
		private Label stateLabel;
		private Label postcodeLabel;
		private Label countryLabel;
		private Label phoneLabel;
		private Label faxLabel;
		private Label contactLabel;
		private Label registrationLabel;
		private Label usernameLabel;
		private Label companyNameLabel;
		private Label emailAddressLabel;
		private Label serialNumberLabel;
		private TextBox address1Text;
		private TextBox address2Text;
		private TextBox cityText;
		private TextBox stateText;
		private TextBox phoneText;
		private TextBox faxText;
		private ComboBox countryCombo;
		private TextBox usernameText;
		private TextBox companyText;
		private TextBox emailText;
		private TextBox postcodeText;
		private WizalogPage requestPage;
		private WizalogPage unlockPage;
		private WizalogPage completePage;
		private Label requestLabel;
		private ProgressBar submitProgress;
		private ProgressBar completeProgress;
		private Label completeLabel;
		private Label unlockLabel;
		private TextBox unlockText;
		private Label submitResultLabel;
		private Label completeResultLabel;
		private Button retryRequestButton;
		private Button retryUnlockButton;
		private FlowLayoutPanel flowLayoutPanel1;
		private Label serialPrefixLabel;
		private TextBox serialText1;
		private Label label2;
		private TextBox serialText2;
		private Label label3;
		private TextBox serialText3;
		private Button pasteSerial;
		private Button pasteUnlock;
		private Button emailSupportButton;
		private HelpProvider helpProvider;
		private System.ComponentModel.IContainer components;

		private Library.Localizer localizer;
		/// <summary>
		/// Each marquee wraps one page's progress bar and is switched on while a server call is
		/// pending and off when its result arrives.
		/// </summary>
		private ProgressBarMarquee submitMarquee;
		private ProgressBarMarquee completeMarquee;
		/// <summary>
		/// Lets the background completion callbacks hand their message and success flag to a method
		/// run on the UI thread through Invoke.
		/// </summary>
		private delegate void UpdateDelegate(string message, bool success);

		/// <summary>
		/// Both delegates are started with BeginInvoke, so the registration calls run off the UI
		/// thread and finish in RequestComplete or VerifyComplete.
		/// </summary>
		private Registration.RegistrationDelegate requestDelegate = new Registration.RegistrationDelegate(Registration.RequestUnlock);
		private Registration.RegistrationDelegate verifyDelegate = new Registration.RegistrationDelegate(Registration.VerifyUnlock);

		private BadgeInfo badge;
		private RegistrationInfo info;

		public RegistrationWizalog(BadgeInfo badge, RegistrationInfo info)
		{
			// 
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.badge = badge;
			this.info = info;

			submitMarquee = new ProgressBarMarquee(submitProgress);
			completeMarquee = new ProgressBarMarquee(completeProgress);
			submitResultLabel.Text = "";
			completeResultLabel.Text = "";

			localizer = Strings.Localizer.GetContext("RegistrationDialog");
			Strings.Localizer.Localize(this);

			// The revert link is added only when the badge permits it, the registration is not
			// expired, and the software is either registered or on a subscription that has not
			// expired.
			if (badge.Permits.Allow("Registration.TrialRevert") && !info.IsExpired)
			{
				if (info.IsRegistered || (info.IsSubscription && !info.IsSubscriptionExpired))
				{
					pageManager.AddLink("Revert to trial", new EventHandler(RevertToTrial));
				}
			}
		}

		private void RevertToTrial(object sender, EventArgs e)
		{
			if (MessageBox.Show("This will deregister your software and re-start the evaluation. Are you sure you want to proceed?",
				"Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				// A failure to notify the server is only traced, so the local revert still goes
				// ahead when the server cannot be reached.
				try
				{
					Registration.NotifyTrialRevert(badge, info);
				}
				catch (Exception ex)
				{
					Trace.WriteLine(string.Format("Unable to notify registration server of trial revert: {0}", ex));
				}

				// If the local revert or the save throws, the error is shown and the dialog stays
				// open. The dialog closes only after both succeed.
				try
				{
					info.RevertTrial();
					info.Commit();
				}
				catch (Exception ex)
				{
					MessageBox.Show("Unable to revert to trial: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				Close();
			}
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.registrationPage = new WizalogPage();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.serialPrefixLabel = new System.Windows.Forms.Label();
            this.serialText1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.serialText2 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.serialText3 = new System.Windows.Forms.TextBox();
            this.pasteSerial = new System.Windows.Forms.Button();
            this.serialNumberLabel = new System.Windows.Forms.Label();
            this.emailText = new System.Windows.Forms.TextBox();
            this.emailAddressLabel = new System.Windows.Forms.Label();
            this.companyText = new System.Windows.Forms.TextBox();
            this.companyNameLabel = new System.Windows.Forms.Label();
            this.usernameText = new System.Windows.Forms.TextBox();
            this.usernameLabel = new System.Windows.Forms.Label();
            this.registrationLabel = new System.Windows.Forms.Label();
            this.contactPage = new WizalogPage();
            this.faxLabel = new System.Windows.Forms.Label();
            this.phoneLabel = new System.Windows.Forms.Label();
            this.countryLabel = new System.Windows.Forms.Label();
            this.postcodeLabel = new System.Windows.Forms.Label();
            this.stateLabel = new System.Windows.Forms.Label();
            this.cityLabel = new System.Windows.Forms.Label();
            this.addressLabel = new System.Windows.Forms.Label();
            this.countryCombo = new System.Windows.Forms.ComboBox();
            this.faxText = new System.Windows.Forms.TextBox();
            this.phoneText = new System.Windows.Forms.TextBox();
            this.postcodeText = new System.Windows.Forms.TextBox();
            this.stateText = new System.Windows.Forms.TextBox();
            this.cityText = new System.Windows.Forms.TextBox();
            this.address2Text = new System.Windows.Forms.TextBox();
            this.address1Text = new System.Windows.Forms.TextBox();
            this.contactLabel = new System.Windows.Forms.Label();
            this.requestPage = new WizalogPage();
            this.emailSupportButton = new System.Windows.Forms.Button();
            this.retryRequestButton = new System.Windows.Forms.Button();
            this.submitResultLabel = new System.Windows.Forms.Label();
            this.submitProgress = new System.Windows.Forms.ProgressBar();
            this.requestLabel = new System.Windows.Forms.Label();
            this.unlockPage = new WizalogPage();
            this.pasteUnlock = new System.Windows.Forms.Button();
            this.unlockText = new System.Windows.Forms.TextBox();
            this.unlockLabel = new System.Windows.Forms.Label();
            this.completePage = new WizalogPage();
            this.retryUnlockButton = new System.Windows.Forms.Button();
            this.completeResultLabel = new System.Windows.Forms.Label();
            this.completeProgress = new System.Windows.Forms.ProgressBar();
            this.completeLabel = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.registrationPage.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.contactPage.SuspendLayout();
            this.requestPage.SuspendLayout();
            this.unlockPage.SuspendLayout();
            this.completePage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageManager
            // 
            this.pageManager.DisplayPage = 4;
            this.pageManager.Pages.Add(this.registrationPage);
            this.pageManager.Pages.Add(this.contactPage);
            this.pageManager.Pages.Add(this.requestPage);
            this.pageManager.Pages.Add(this.unlockPage);
            this.pageManager.Pages.Add(this.completePage);
            this.pageManager.Size = new System.Drawing.Size(554, 356);
            this.pageManager.DisplayPageChanging += new SyviNia.Common.Display.WizalogPageManagerDisplayPageChangingEventHandler(this.pageManager_DisplayPageChanging);
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 356);
            this.lowerPanel.Size = new System.Drawing.Size(554, 34);
            // 
            // clientPanel
            // 
            this.clientPanel.Size = new System.Drawing.Size(554, 356);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Size = new System.Drawing.Size(330, 33);
            // 
            // registrationPage
            // 
            this.registrationPage.Controls.Add(this.flowLayoutPanel1);
            this.registrationPage.Controls.Add(this.serialNumberLabel);
            this.registrationPage.Controls.Add(this.emailText);
            this.registrationPage.Controls.Add(this.emailAddressLabel);
            this.registrationPage.Controls.Add(this.companyText);
            this.registrationPage.Controls.Add(this.companyNameLabel);
            this.registrationPage.Controls.Add(this.usernameText);
            this.registrationPage.Controls.Add(this.usernameLabel);
            this.registrationPage.Controls.Add(this.registrationLabel);
            this.registrationPage.Description = "This information helps to register you correctly.";
            this.registrationPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.registrationPage.HelpTopic = null;
            this.registrationPage.Indent = 0;
            this.registrationPage.Location = new System.Drawing.Point(0, 0);
            this.registrationPage.Manager = this.pageManager;
            this.registrationPage.Name = "registrationPage";
            this.registrationPage.Size = new System.Drawing.Size(392, 296);
            this.registrationPage.TabIndex = 0;
            this.registrationPage.Text = "Registration Details";
            this.registrationPage.Title = "Registration Details";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.flowLayoutPanel1.Controls.Add(this.serialPrefixLabel);
            this.flowLayoutPanel1.Controls.Add(this.serialText1);
            this.flowLayoutPanel1.Controls.Add(this.label2);
            this.flowLayoutPanel1.Controls.Add(this.serialText2);
            this.flowLayoutPanel1.Controls.Add(this.label3);
            this.flowLayoutPanel1.Controls.Add(this.serialText3);
            this.flowLayoutPanel1.Controls.Add(this.pasteSerial);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(16, 225);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(360, 33);
            this.flowLayoutPanel1.TabIndex = 12;
            // 
            // serialPrefixLabel
            // 
            this.serialPrefixLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.serialPrefixLabel.Location = new System.Drawing.Point(3, 0);
            this.serialPrefixLabel.Name = "serialPrefixLabel";
            this.serialPrefixLabel.Size = new System.Drawing.Size(32, 19);
            this.serialPrefixLabel.TabIndex = 0;
            this.serialPrefixLabel.Text = "AA";
            this.serialPrefixLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // serialText1
            // 
            this.serialText1.Location = new System.Drawing.Point(41, 3);
            this.serialText1.MaxLength = 4;
            this.serialText1.Name = "serialText1";
            this.serialText1.Size = new System.Drawing.Size(34, 20);
            this.serialText1.TabIndex = 2;
            this.serialText1.Text = "AAAA";
            this.serialText1.TextChanged += new System.EventHandler(this.serialText1_TextChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(81, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(11, 18);
            this.label2.TabIndex = 1;
            this.label2.Text = "-";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // serialText2
            // 
            this.serialText2.Location = new System.Drawing.Point(98, 3);
            this.serialText2.MaxLength = 4;
            this.serialText2.Name = "serialText2";
            this.serialText2.Size = new System.Drawing.Size(34, 20);
            this.serialText2.TabIndex = 3;
            this.serialText2.Text = "AAAA";
            this.serialText2.TextChanged += new System.EventHandler(this.serialText2_TextChanged);
            this.serialText2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.serialText2_KeyUp);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(138, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 18);
            this.label3.TabIndex = 4;
            this.label3.Text = "-";
            this.label3.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // serialText3
            // 
            this.serialText3.Location = new System.Drawing.Point(155, 3);
            this.serialText3.MaxLength = 4;
            this.serialText3.Name = "serialText3";
            this.serialText3.Size = new System.Drawing.Size(34, 20);
            this.serialText3.TabIndex = 5;
            this.serialText3.Text = "AAAA";
            this.serialText3.KeyUp += new System.Windows.Forms.KeyEventHandler(this.serialText3_KeyUp);
            // 
            // pasteSerial
            // 
            this.pasteSerial.Location = new System.Drawing.Point(195, 3);
            this.pasteSerial.Name = "pasteSerial";
            this.pasteSerial.Size = new System.Drawing.Size(75, 23);
            this.pasteSerial.TabIndex = 6;
            this.pasteSerial.Text = "Paste";
            this.pasteSerial.UseVisualStyleBackColor = true;
            this.pasteSerial.Click += new System.EventHandler(this.pasteSerial_Click);
            // 
            // serialNumberLabel
            // 
            this.serialNumberLabel.Location = new System.Drawing.Point(16, 206);
            this.serialNumberLabel.Name = "serialNumberLabel";
            this.serialNumberLabel.Size = new System.Drawing.Size(128, 16);
            this.serialNumberLabel.TabIndex = 7;
            this.serialNumberLabel.Text = "Serial Number";
            this.serialNumberLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // emailText
            // 
            this.emailText.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.emailText.Location = new System.Drawing.Point(16, 176);
            this.emailText.Name = "emailText";
            this.emailText.Size = new System.Drawing.Size(360, 20);
            this.emailText.TabIndex = 6;
            // 
            // emailAddressLabel
            // 
            this.emailAddressLabel.Location = new System.Drawing.Point(16, 158);
            this.emailAddressLabel.Name = "emailAddressLabel";
            this.emailAddressLabel.Size = new System.Drawing.Size(128, 16);
            this.emailAddressLabel.TabIndex = 5;
            this.emailAddressLabel.Text = "Email Address";
            this.emailAddressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // companyText
            // 
            this.companyText.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.companyText.Location = new System.Drawing.Point(16, 128);
            this.companyText.Name = "companyText";
            this.companyText.Size = new System.Drawing.Size(360, 20);
            this.companyText.TabIndex = 4;
            // 
            // companyNameLabel
            // 
            this.companyNameLabel.Location = new System.Drawing.Point(16, 110);
            this.companyNameLabel.Name = "companyNameLabel";
            this.companyNameLabel.Size = new System.Drawing.Size(128, 16);
            this.companyNameLabel.TabIndex = 3;
            this.companyNameLabel.Text = "Company Name";
            this.companyNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // usernameText
            // 
            this.usernameText.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.usernameText.Location = new System.Drawing.Point(16, 80);
            this.usernameText.Name = "usernameText";
            this.usernameText.Size = new System.Drawing.Size(360, 20);
            this.usernameText.TabIndex = 2;
            // 
            // usernameLabel
            // 
            this.usernameLabel.Location = new System.Drawing.Point(16, 62);
            this.usernameLabel.Name = "usernameLabel";
            this.usernameLabel.Size = new System.Drawing.Size(128, 16);
            this.usernameLabel.TabIndex = 1;
            this.usernameLabel.Text = "Username";
            this.usernameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // registrationLabel
            // 
            this.registrationLabel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.registrationLabel.Location = new System.Drawing.Point(8, 16);
            this.registrationLabel.Name = "registrationLabel";
            this.registrationLabel.Size = new System.Drawing.Size(376, 32);
            this.registrationLabel.TabIndex = 0;
            this.registrationLabel.Text = "The following information is required to generate your unlock code. Please enter" +
                " the information and press Next.";
            // 
            // contactPage
            // 
            this.contactPage.Controls.Add(this.faxLabel);
            this.contactPage.Controls.Add(this.phoneLabel);
            this.contactPage.Controls.Add(this.countryLabel);
            this.contactPage.Controls.Add(this.postcodeLabel);
            this.contactPage.Controls.Add(this.stateLabel);
            this.contactPage.Controls.Add(this.cityLabel);
            this.contactPage.Controls.Add(this.addressLabel);
            this.contactPage.Controls.Add(this.countryCombo);
            this.contactPage.Controls.Add(this.faxText);
            this.contactPage.Controls.Add(this.phoneText);
            this.contactPage.Controls.Add(this.postcodeText);
            this.contactPage.Controls.Add(this.stateText);
            this.contactPage.Controls.Add(this.cityText);
            this.contactPage.Controls.Add(this.address2Text);
            this.contactPage.Controls.Add(this.address1Text);
            this.contactPage.Controls.Add(this.contactLabel);
            this.contactPage.Description = "This information helps to register you correctly.";
            this.contactPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contactPage.HelpTopic = null;
            this.contactPage.Indent = 0;
            this.contactPage.Location = new System.Drawing.Point(0, 0);
            this.contactPage.Manager = this.pageManager;
            this.contactPage.Name = "contactPage";
            this.contactPage.Size = new System.Drawing.Size(392, 296);
            this.contactPage.TabIndex = 0;
            this.contactPage.Text = "Contact Details";
            this.contactPage.Title = "Contact Details";
            // 
            // faxLabel
            // 
            this.faxLabel.AutoSize = true;
            this.faxLabel.Location = new System.Drawing.Point(224, 230);
            this.faxLabel.Name = "faxLabel";
            this.faxLabel.Size = new System.Drawing.Size(24, 13);
            this.faxLabel.TabIndex = 14;
            this.faxLabel.Text = "Fax";
            this.faxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // phoneLabel
            // 
            this.phoneLabel.AutoSize = true;
            this.phoneLabel.Location = new System.Drawing.Point(8, 230);
            this.phoneLabel.Name = "phoneLabel";
            this.phoneLabel.Size = new System.Drawing.Size(38, 13);
            this.phoneLabel.TabIndex = 12;
            this.phoneLabel.Text = "Phone";
            this.phoneLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // countryLabel
            // 
            this.countryLabel.AutoSize = true;
            this.countryLabel.Location = new System.Drawing.Point(8, 182);
            this.countryLabel.Name = "countryLabel";
            this.countryLabel.Size = new System.Drawing.Size(43, 13);
            this.countryLabel.TabIndex = 10;
            this.countryLabel.Text = "Country";
            this.countryLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // postcodeLabel
            // 
            this.postcodeLabel.AutoSize = true;
            this.postcodeLabel.Location = new System.Drawing.Point(304, 134);
            this.postcodeLabel.Name = "postcodeLabel";
            this.postcodeLabel.Size = new System.Drawing.Size(78, 13);
            this.postcodeLabel.TabIndex = 8;
            this.postcodeLabel.Text = "Post/ZIP Code";
            this.postcodeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // stateLabel
            // 
            this.stateLabel.AutoSize = true;
            this.stateLabel.Location = new System.Drawing.Point(136, 134);
            this.stateLabel.Name = "stateLabel";
            this.stateLabel.Size = new System.Drawing.Size(32, 13);
            this.stateLabel.TabIndex = 6;
            this.stateLabel.Text = "State";
            this.stateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cityLabel
            // 
            this.cityLabel.AutoSize = true;
            this.cityLabel.Location = new System.Drawing.Point(8, 134);
            this.cityLabel.Name = "cityLabel";
            this.cityLabel.Size = new System.Drawing.Size(24, 13);
            this.cityLabel.TabIndex = 4;
            this.cityLabel.Text = "City";
            this.cityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // addressLabel
            // 
            this.addressLabel.AutoSize = true;
            this.addressLabel.Location = new System.Drawing.Point(8, 62);
            this.addressLabel.Name = "addressLabel";
            this.addressLabel.Size = new System.Drawing.Size(45, 13);
            this.addressLabel.TabIndex = 1;
            this.addressLabel.Text = "Address";
            this.addressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // countryCombo
            // 
            this.countryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.countryCombo.Items.AddRange(new object[] {
            "AFGHANISTAN",
            "ALBANIA",
            "ALGERIA",
            "AMERICAN SAMOA",
            "ANDORRA",
            "ANGOLA",
            "ANGUILLA",
            "ANTIGUA AND BARBUDA",
            "ARGENTINA",
            "ARMENIA",
            "ARUBA",
            "AUSTRALIA",
            "AUSTRIA",
            "AZERBAIJAN",
            "BAHAMAS",
            "BAHRAIN",
            "BANGLADESH",
            "BARBADOS",
            "BELARUS",
            "BELGIUM",
            "BELIZE",
            "BENIN",
            "BERMUDA",
            "BHUTAN",
            "BOLIVIA",
            "BOSNIA AND HERZEGOWINA",
            "BOTSWANA",
            "BRAZIL",
            "BRUNEI DARUSSALAM",
            "BULGARIA",
            "BURKINA FASO",
            "BURMA",
            "BURUNDI",
            "CAMBODIA",
            "CAMEROON",
            "CANADA",
            "CAPE VERDE",
            "CAYMAN ISLANDS",
            "CENTRAL AFRICAN REPUBLIC",
            "CHAD",
            "CHANNEL ISLANDS (JERSEY AND GUERNSEY)",
            "CHILE",
            "CHINA",
            "CHRISTMAS ISLAND",
            "COCOS (KEELING) ISLANDS",
            "COLOMBIA",
            "COMOROS",
            "CONGO",
            "CONGO, DEMOCRATIC REPUBLIC OF THE",
            "COOK ISLANDS",
            "COSTA RICA",
            "COTE D IVOIRE",
            "COZUMEL",
            "CROATIA (HRVATSKA)",
            "CUBA",
            "CYPRUS",
            "CZECH REPUBLIC",
            "DENMARK",
            "DJIBOUTI",
            "DOMINICA",
            "DOMINICAN REPUBLIC",
            "EAST TIMOR",
            "ECUADOR",
            "EGYPT",
            "EL SALVADOR",
            "EQUATORIAL GUINEA",
            "ERITREA",
            "ESTONIA",
            "ETHIOPIA",
            "FALKLAND (MALVINAS) ISLANDS",
            "FAROE ISLANDS",
            "FEDERATED STATES OF MICRONESIA",
            "FIJI",
            "FINLAND",
            "FRANCE",
            "FRENCH GUIANA",
            "FRENCH POLYNESIA",
            "GABON",
            "GAMBIA",
            "GEORGIA",
            "GERMANY",
            "GHANA",
            "GIBRALTAR",
            "GREECE",
            "GREENLAND",
            "GRENADA",
            "GUADELOUPE",
            "GUAM",
            "GUATEMALA",
            "GUINEA",
            "GUINEA-BISSAU",
            "GUYANA",
            "HAITI",
            "HOLY SEE (VATICAN CITY STATE)",
            "HONDURAS",
            "HONG KONG",
            "HUNGARY",
            "ICELAND",
            "INDIA",
            "INDONESIA",
            "IRAN",
            "IRAQ",
            "IRELAND",
            "ISLE OF MAN",
            "ISRAEL",
            "ITALY",
            "JAMAICA",
            "JAPAN",
            "JORDAN",
            "KAZAKHSTAN",
            "KENYA",
            "KIRIBATI",
            "KUWAIT",
            "KYRGYZSTAN",
            "LAOS",
            "LATVIA",
            "LEBANON",
            "LESOTHO",
            "LIBERIA",
            "LIBYA",
            "LIECHTENSTEIN",
            "LITHUANIA",
            "LUXEMBOURG",
            "MACAU",
            "MACEDONIA",
            "MADAGASCAR",
            "MALAWI",
            "MALAYSIA",
            "MALDIVES",
            "MALI",
            "MALTA",
            "MARSHALL ISLANDS",
            "MARTINIQUE",
            "MAURITANIA",
            "MAURITIUS",
            "MAYOTTE",
            "MEXICO",
            "MOLDOVA",
            "MONACO",
            "MONGOLIA",
            "MONTSERRAT",
            "MOROCCO",
            "MOZAMBIQUE",
            "MYANMAR",
            "NAMIBIA",
            "NAURU",
            "NEPAL",
            "NETHERLANDS ANTILLES",
            "NETHERLANDS, THE",
            "NEW CALEDONIA",
            "NEW ZEALAND",
            "NICARAGUA",
            "NIGER",
            "NIGERIA",
            "NIUE",
            "NORFOLK ISLAND",
            "NORTH KOREA",
            "NORTHERN IRELAND",
            "NORTHERN MARIANA ISLANDS",
            "NORWAY",
            "OMAN",
            "PAKISTAN",
            "PALAU",
            "PANAMA",
            "PAPUA NEW GUINEA",
            "PARAGUAY",
            "PERU",
            "PHILIPPINES",
            "PITCAIRN",
            "POLAND",
            "PORTUGAL",
            "PUERTO RICO",
            "QATAR",
            "REUNION ISLAND",
            "ROMANIA",
            "RUSSIA",
            "RWANDA",
            "SAINT BARTS",
            "SAINT KITTS AND NEVIS",
            "SAINT LUCIA",
            "SAINT MARTIN/SINT MAARTEN",
            "SAINT VINCENT AND GRENADINES",
            "SAMOA",
            "SAN MARINO",
            "SAO TOME AND PRINCIPE",
            "SAUDI ARABIA",
            "SCOTLAND",
            "SENEGAL",
            "SERBIA AND MONTENEGRO (YUGOSLAVIA)",
            "SEYCHELLES",
            "SIERRA LEONE",
            "SINGAPORE",
            "SLOVAKIA",
            "SLOVENIA",
            "SOLOMON ISLANDS",
            "SOMALIA",
            "SOUTH AFRICA",
            "SOUTH KOREA",
            "SPAIN",
            "SRI LANKA",
            "ST. HELENA",
            "ST. PIERRE AND MIQUELON",
            "SUDAN",
            "SURINAME",
            "SVALBARD AND JAN MAYEN ISLANDS",
            "SWAZILAND",
            "SWEDEN",
            "SWITZERLAND",
            "SYRIA",
            "TAIWAN",
            "TAJIKISTAN",
            "TANZANIA",
            "THAILAND",
            "TOGO",
            "TOKELAU",
            "TONGA",
            "TRINIDAD AND TOBAGO",
            "TUNISIA",
            "TURKEY",
            "TURKMENISTAN",
            "TURKS AND CAICOS ISLANDS",
            "TUVALU",
            "UGANDA",
            "UKRAINE",
            "UNITED ARAB EMIRATES",
            "UNITED KINGDOM",
            "UNITED STATES",
            "URUGUAY",
            "UZBEKISTAN",
            "VANUATU",
            "VENEZUELA",
            "VIETNAM",
            "VIRGIN ISLANDS (BRITISH)",
            "VIRGIN ISLANDS (U.S.)",
            "WALES",
            "WALLIS AND FUTUNA ISLANDS",
            "WESTERN SAHARA",
            "YEMEN",
            "ZAIRE",
            "ZAMBIA",
            "ZIMBABWE"});
            this.countryCombo.Location = new System.Drawing.Point(8, 200);
            this.countryCombo.Name = "countryCombo";
            this.countryCombo.Size = new System.Drawing.Size(376, 21);
            this.countryCombo.TabIndex = 11;
            // 
            // faxText
            // 
            this.faxText.Location = new System.Drawing.Point(224, 248);
            this.faxText.Name = "faxText";
            this.faxText.Size = new System.Drawing.Size(160, 20);
            this.faxText.TabIndex = 15;
            // 
            // phoneText
            // 
            this.phoneText.Location = new System.Drawing.Point(8, 248);
            this.phoneText.Name = "phoneText";
            this.phoneText.Size = new System.Drawing.Size(208, 20);
            this.phoneText.TabIndex = 13;
            // 
            // postcodeText
            // 
            this.postcodeText.Location = new System.Drawing.Point(304, 152);
            this.postcodeText.Name = "postcodeText";
            this.postcodeText.Size = new System.Drawing.Size(80, 20);
            this.postcodeText.TabIndex = 9;
            // 
            // stateText
            // 
            this.stateText.Location = new System.Drawing.Point(136, 152);
            this.stateText.Name = "stateText";
            this.stateText.Size = new System.Drawing.Size(160, 20);
            this.stateText.TabIndex = 7;
            // 
            // cityText
            // 
            this.cityText.Location = new System.Drawing.Point(8, 152);
            this.cityText.Name = "cityText";
            this.cityText.Size = new System.Drawing.Size(122, 20);
            this.cityText.TabIndex = 5;
            // 
            // address2Text
            // 
            this.address2Text.Location = new System.Drawing.Point(8, 104);
            this.address2Text.Name = "address2Text";
            this.address2Text.Size = new System.Drawing.Size(376, 20);
            this.address2Text.TabIndex = 3;
            // 
            // address1Text
            // 
            this.address1Text.Location = new System.Drawing.Point(8, 80);
            this.address1Text.Name = "address1Text";
            this.address1Text.Size = new System.Drawing.Size(376, 20);
            this.address1Text.TabIndex = 2;
            // 
            // contactLabel
            // 
            this.contactLabel.Location = new System.Drawing.Point(8, 16);
            this.contactLabel.Name = "contactLabel";
            this.contactLabel.Size = new System.Drawing.Size(376, 40);
            this.contactLabel.TabIndex = 0;
            this.contactLabel.Text = "The following information enables us to confirm what region of the world you are " +
                "in, to improve our customer support department\'s ability to answer your queries" +
                ".";
            // 
            // requestPage
            // 
            this.requestPage.Controls.Add(this.emailSupportButton);
            this.requestPage.Controls.Add(this.retryRequestButton);
            this.requestPage.Controls.Add(this.submitResultLabel);
            this.requestPage.Controls.Add(this.submitProgress);
            this.requestPage.Controls.Add(this.requestLabel);
            this.requestPage.Description = "Request an Unlock Code.";
            this.requestPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.requestPage.HelpTopic = null;
            this.requestPage.Indent = 0;
            this.requestPage.Location = new System.Drawing.Point(0, 0);
            this.requestPage.Manager = this.pageManager;
            this.requestPage.Name = "requestPage";
            this.requestPage.Size = new System.Drawing.Size(392, 296);
            this.requestPage.TabIndex = 0;
            this.requestPage.Text = "Submit Details";
            this.requestPage.Title = "Submit Details";
            // 
            // emailSupportButton
            // 
            this.emailSupportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.emailSupportButton.Location = new System.Drawing.Point(188, 258);
            this.emailSupportButton.Name = "emailSupportButton";
            this.emailSupportButton.Size = new System.Drawing.Size(110, 23);
            this.emailSupportButton.TabIndex = 4;
            this.emailSupportButton.Text = "Email Support";
            this.emailSupportButton.UseVisualStyleBackColor = true;
            this.emailSupportButton.Visible = false;
            this.emailSupportButton.Click += new System.EventHandler(this.emailSupportButton_Click);
            // 
            // retryRequestButton
            // 
            this.retryRequestButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.retryRequestButton.Location = new System.Drawing.Point(304, 258);
            this.retryRequestButton.Name = "retryRequestButton";
            this.retryRequestButton.Size = new System.Drawing.Size(75, 23);
            this.retryRequestButton.TabIndex = 3;
            this.retryRequestButton.Text = "Retry";
            this.retryRequestButton.UseVisualStyleBackColor = true;
            this.retryRequestButton.Visible = false;
            this.retryRequestButton.Click += new System.EventHandler(this.retryButton_Click);
            // 
            // submitResultLabel
            // 
            this.submitResultLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.submitResultLabel.Location = new System.Drawing.Point(16, 79);
            this.submitResultLabel.Name = "submitResultLabel";
            this.submitResultLabel.Size = new System.Drawing.Size(363, 176);
            this.submitResultLabel.TabIndex = 2;
            this.submitResultLabel.Text = "Result from server:";
            // 
            // submitProgress
            // 
            this.submitProgress.Location = new System.Drawing.Point(16, 56);
            this.submitProgress.Name = "submitProgress";
            this.submitProgress.Size = new System.Drawing.Size(368, 16);
            this.submitProgress.TabIndex = 1;
            // 
            // requestLabel
            // 
            this.requestLabel.Location = new System.Drawing.Point(16, 16);
            this.requestLabel.Name = "requestLabel";
            this.requestLabel.Size = new System.Drawing.Size(368, 40);
            this.requestLabel.TabIndex = 0;
            this.requestLabel.Text = "Please wait while your unlock code request is submitted to the registrations serv" +
                "er.";
            // 
            // unlockPage
            // 
            this.unlockPage.Controls.Add(this.pasteUnlock);
            this.unlockPage.Controls.Add(this.unlockText);
            this.unlockPage.Controls.Add(this.unlockLabel);
            this.unlockPage.Description = "Enter your Unlock Code to activate your software.";
            this.unlockPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.unlockPage.HelpTopic = null;
            this.unlockPage.Indent = 0;
            this.unlockPage.Location = new System.Drawing.Point(0, 0);
            this.unlockPage.Manager = this.pageManager;
            this.unlockPage.Name = "unlockPage";
            this.unlockPage.Size = new System.Drawing.Size(392, 296);
            this.unlockPage.TabIndex = 0;
            this.unlockPage.Text = "Enter Unlock";
            this.unlockPage.Title = "Enter Unlock";
            // 
            // pasteUnlock
            // 
            this.pasteUnlock.Location = new System.Drawing.Point(312, 39);
            this.pasteUnlock.Name = "pasteUnlock";
            this.pasteUnlock.Size = new System.Drawing.Size(64, 23);
            this.pasteUnlock.TabIndex = 7;
            this.pasteUnlock.Text = "Paste";
            this.pasteUnlock.UseVisualStyleBackColor = true;
            this.pasteUnlock.Click += new System.EventHandler(this.pasteUnlock_Click);
            // 
            // unlockText
            // 
            this.unlockText.Location = new System.Drawing.Point(16, 40);
            this.unlockText.Name = "unlockText";
            this.unlockText.Size = new System.Drawing.Size(288, 20);
            this.unlockText.TabIndex = 1;
            // 
            // unlockLabel
            // 
            this.unlockLabel.Location = new System.Drawing.Point(16, 16);
            this.unlockLabel.Name = "unlockLabel";
            this.unlockLabel.Size = new System.Drawing.Size(368, 23);
            this.unlockLabel.TabIndex = 0;
            this.unlockLabel.Text = "Enter the unlock code you received.";
            // 
            // completePage
            // 
            this.completePage.Controls.Add(this.retryUnlockButton);
            this.completePage.Controls.Add(this.completeResultLabel);
            this.completePage.Controls.Add(this.completeProgress);
            this.completePage.Controls.Add(this.completeLabel);
            this.completePage.Description = "Your software is now fully functional.";
            this.completePage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.completePage.HelpTopic = null;
            this.completePage.Indent = 0;
            this.completePage.Location = new System.Drawing.Point(0, 0);
            this.completePage.Manager = this.pageManager;
            this.completePage.Name = "completePage";
            this.completePage.Size = new System.Drawing.Size(392, 296);
            this.completePage.TabIndex = 0;
            this.completePage.Text = "Unlock Complete";
            this.completePage.Title = "Unlock Complete";
            // 
            // retryUnlockButton
            // 
            this.retryUnlockButton.Location = new System.Drawing.Point(304, 256);
            this.retryUnlockButton.Name = "retryUnlockButton";
            this.retryUnlockButton.Size = new System.Drawing.Size(75, 23);
            this.retryUnlockButton.TabIndex = 5;
            this.retryUnlockButton.Text = "Retry";
            this.retryUnlockButton.UseVisualStyleBackColor = true;
            this.retryUnlockButton.Visible = false;
            this.retryUnlockButton.Click += new System.EventHandler(this.retryUnlockButton_Click);
            // 
            // completeResultLabel
            // 
            this.completeResultLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.completeResultLabel.Location = new System.Drawing.Point(16, 77);
            this.completeResultLabel.Name = "completeResultLabel";
            this.completeResultLabel.Size = new System.Drawing.Size(364, 178);
            this.completeResultLabel.TabIndex = 4;
            this.completeResultLabel.Text = "Result from server:";
            // 
            // completeProgress
            // 
            this.completeProgress.Location = new System.Drawing.Point(16, 56);
            this.completeProgress.Name = "completeProgress";
            this.completeProgress.Size = new System.Drawing.Size(368, 16);
            this.completeProgress.TabIndex = 3;
            // 
            // completeLabel
            // 
            this.completeLabel.Location = new System.Drawing.Point(16, 16);
            this.completeLabel.Name = "completeLabel";
            this.completeLabel.Size = new System.Drawing.Size(368, 40);
            this.completeLabel.TabIndex = 2;
            this.completeLabel.Text = "Please wait while your software is activated.";
            // 
            // RegistrationWizalog
            // 
            this.ClientSize = new System.Drawing.Size(554, 390);
            this.Name = "RegistrationWizalog";
            this.Text = "Registration";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.registrationPage.ResumeLayout(false);
            this.registrationPage.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.contactPage.ResumeLayout(false);
            this.contactPage.PerformLayout();
            this.requestPage.ResumeLayout(false);
            this.unlockPage.ResumeLayout(false);
            this.unlockPage.PerformLayout();
            this.completePage.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private string GetSerial()
		{
			// The prefix is joined to the first group with no dash. With prefix "AB" and groups
			// 1234, 5678 and 9ABC the result is "AB1234-5678-9ABC".
			return string.Format("{0}{1}-{2}-{3}",
				badge.Properties.GetString("Registration.SerialPrefix"),
				serialText1.Text, serialText2.Text, serialText3.Text);
		}
		
		private bool ValidateSerial()
		{
			return ValidateSerial(GetSerial());
		}

		private bool ValidateSerial(String serial)
		{
			String serialPrefix = badge.Properties.GetString("Registration.SerialPrefix");
			// Expects the prefix, three groups of four characters and two dashes. With a
			// two-character prefix the length must be 16 and the dashes must sit at indexes 6 and
			// 11. Only length, prefix and dash positions are checked, not the characters in the
			// groups.
			return serial != null && serial.StartsWith(serialPrefix) &&
				serial.Length == 14 + serialPrefix.Length && serial[4 + serialPrefix.Length] == '-' && serial[9 + serialPrefix.Length] == '-';
		}

		private void ClearSerial()
		{
			serialText1.Text = "";
			serialText2.Text = "";
			serialText3.Text = "";
		}

		private bool ValidateUnlock()
		{
			return ValidateUnlock(unlockText.Text);
		}

		private bool ValidateUnlock(String unlock)
		{
			// Requires exactly 24 characters with dashes at indexes 5, 11 and 17. That gives three
			// five-character groups followed by a six-character group.
			return unlock != null && unlock.Length == 24 && unlock[5] == '-' && unlock[11] == '-' && unlock[17] == '-';
		}

		protected override void Restore()
		{
			usernameText.Text = info.Username;
			companyText.Text = info.Company;
			emailText.Text = info.Email;
			serialPrefixLabel.Text = badge.Properties.GetString("Registration.SerialPrefix");
			if (ValidateSerial(info.Serial))
			{
				// The offsets 2, 7 and 12 are where the three groups start when the prefix is two
				// characters long, as in "AB1234-5678-9ABC".
				serialText1.Text = info.Serial.Substring(2, 4);
				serialText2.Text = info.Serial.Substring(7, 4);
				serialText3.Text = info.Serial.Substring(12, 4);
			}
			else
			{
				ClearSerial();
			}
			address1Text.Text = info.Address1;
			address2Text.Text = info.Address2;
			cityText.Text = info.City;
			stateText.Text = info.State;
			postcodeText.Text = info.Postcode;
			// If the saved country is not in the list, the current region's English name,
			// upper-cased to match the list entries, is tried next. If neither matches, the combo
			// stays unselected.
			countryCombo.SelectedIndex = countryCombo.Items.IndexOf(info.Country);
			if (countryCombo.SelectedIndex == -1)
				countryCombo.SelectedIndex = countryCombo.Items.IndexOf(RegionInfo.CurrentRegion.EnglishName.ToUpper());
			phoneText.Text = info.Phone;
			faxText.Text = info.Fax;
			unlockText.Text = info.Unlock;

		    // A request that already succeeded sets Submit, so the wizard reopens on the unlock
		    // page (index 3) instead of the first page.
		    pageManager.DisplayPage = info.Submit ? 3 : 0;
		}

		protected override void Commit()
		{
			info.Username = usernameText.Text;
			info.Company = companyText.Text;
			info.Email = emailText.Text;
			info.Serial = GetSerial();
			info.Address1 = address1Text.Text;
			info.Address2 = address2Text.Text;
			info.City = cityText.Text;
			info.State = stateText.Text;
			info.Postcode = postcodeText.Text;
			// The combo's displayed text is stored, which is an empty string when no country is
			// selected.
			info.Country = countryCombo.Text;
			info.Phone = phoneText.Text;
			info.Fax = faxText.Text;
			info.Unlock = unlockText.Text;

			info.Commit();
		}

		private void pageManager_DisplayPageChanging(object sender, WizalogPageManagerDisplayPageChangingEventArgs e)
		{
			// Page indexes follow the order pages were added. Index 2 is the submit page and index
			// 4 is the completion page, so entering either starts the matching server call.
			if (e.ToPage == 2)
			{
				RequestUnlock();
			}
			else if (e.ToPage == 4)
			{
				VerifyUnlock();
			}
		}

		public void FormRequestComplete(string message, bool success)
		{
			// Runs on the UI thread. A full bar and normal text mean success. An empty bar, red
			// text and the retry and email buttons mean failure.
			submitProgress.Value = success ? submitProgress.Maximum : submitProgress.Minimum;
			submitResultLabel.ForeColor = success ? SystemColors.ControlText : Color.Red;
			submitResultLabel.Text = message;
			retryRequestButton.Visible = !success;
			emailSupportButton.Visible = !success;
			submitMarquee.Marquee = false;
		}

		private void RequestComplete(IAsyncResult result)
		{
		    String message;
		    bool success = false;
		    try
		    {
		        // EndInvoke rethrows any exception raised by the request. Only registration and
		        // web errors are turned into messages here.
		        requestDelegate.EndInvoke(result);
                // Submit is saved at once so the unlock page is reached directly the next time the
                // wizard opens.
                info.Submit = true;
                info.Commit();
                message = localizer["UnlockCodeRequested"];
                success = true;
		    }
		    catch (RegistrationException ex)
		    {
                message = localizer.GetFormat("RegistrationError", ex.Message);
		    }
		    catch (WebException ex)
		    {
                message = localizer.GetFormat("WebError", ex.Message);
		    }
            // This callback normally runs on a thread-pool thread, so the controls are updated
            // through Invoke.
            if (InvokeRequired)
            {
                Invoke(new UpdateDelegate(FormRequestComplete), new object[] { message, success });
            }
            else
            {
                FormRequestComplete(message, success);
            }
		}

		private void RequestUnlock()
		{
			bool complete = usernameText.Text != "" &&
				companyText.Text != "" &&
				emailValidator.IsMatch(emailText.Text) &&
				ValidateSerial() &&
				address1Text.Text != "" &&
				cityText.Text != "" &&
				stateText.Text != "" &&
				postcodeText.Text != "" &&
				phoneText.Text != "";

			if (!complete)
			{
				submitResultLabel.Text = localizer["IncompleteInformation"];
				submitResultLabel.ForeColor = Color.Red;
				return;
			}

			submitResultLabel.Text = "";
			submitResultLabel.ForeColor = SystemColors.ControlText;

			submitMarquee.Marquee = true;
			// Commit runs before the call starts, so the background request reads the current
			// field values from info.
			Commit();
            // No asyncState is passed because RequestComplete reads everything it needs from the
            // fields.
            requestDelegate.BeginInvoke(badge, info, new AsyncCallback(RequestComplete), null);
		}

        private void FormVerifyComplete(string message, bool success)
        {
            completeProgress.Value = success ? completeProgress.Maximum : completeProgress.Minimum;
            completeResultLabel.ForeColor = success ? SystemColors.ControlText : Color.Red;
            completeResultLabel.Text = message;
            retryUnlockButton.Visible = !success;
            completeMarquee.Marquee = false;
        }

        private void VerifyComplete(IAsyncResult result)
        {
            String message;
            bool success = false;
            try
            {
                // On success the verification is expected to have updated info, which is then
                // saved. A failure leaves info unsaved.
                verifyDelegate.EndInvoke(result);
                info.Commit();
                message = localizer["UnlockCompleted"];
                success = true;
            }
            catch (RegistrationException ex)
            {
                message = localizer.GetFormat("RegistrationError", ex.Message);
            }
            catch (WebException ex)
            {
                message = localizer.GetFormat("WebError", ex.Message);
            }
            if (InvokeRequired)
            {
                Invoke(new UpdateDelegate(FormVerifyComplete), new object[] { message, success });
            }
            else
            {
                FormVerifyComplete(message, success);
            }
        }

		private void VerifyUnlock()
		{
			bool complete = ValidateUnlock();
			if (!complete)
			{
				completeResultLabel.Text = localizer["IncompleteInformation"];
				completeResultLabel.ForeColor = Color.Red;
				return;
			}

			completeResultLabel.Text = "";
			completeResultLabel.ForeColor = SystemColors.ControlText;
			completeMarquee.Marquee = true;
			Commit();
            // The UI is not locked during the call, so a retry click while a call is pending
            // starts a second one.
            verifyDelegate.BeginInvoke(badge, info, new AsyncCallback(VerifyComplete), null);
		}

		private void retryButton_Click(object sender, EventArgs e)
		{
			RequestUnlock();
		}

		private void retryUnlockButton_Click(object sender, EventArgs e)
		{
			VerifyUnlock();
		}

		private void pasteSerial_Click(object sender, EventArgs e)
		{
			if (Clipboard.ContainsText())
			{
				String serial = Clipboard.GetText();
				if (ValidateSerial(serial))
				{
					// Substring(2) skips a two-character prefix, then splitting on dashes yields
					// the three groups. For "AB1234-5678-9ABC" the parts are "1234", "5678" and
					// "9ABC".
					string[] parts = serial.Substring(2).Split(new char[] { '-' });
					serialText1.Text = parts[0];
					serialText2.Text = parts[1];
					serialText3.Text = parts[2];
				}
			}
			else
			{
				// The fields are cleared only when the clipboard holds no text. Text that fails
				// validation leaves the fields unchanged.
				ClearSerial();
			}
		}

		private void serialText1_TextChanged(object sender, EventArgs e)
		{
			// Focus moves on only when the caret is at the end. Editing inside a full group
			// therefore does not jump to the next box.
			if (serialText1.Text.Length == 4 && serialText1.SelectionStart == 4)
			{
				serialText2.Focus();
			}
		}

		private void serialText2_TextChanged(object sender, EventArgs e)
		{
			if (serialText2.Text.Length == 4 && serialText2.SelectionStart == 4)
			{
				serialText3.Focus();
			}
		}

		private void serialText2_KeyUp(object sender, KeyEventArgs e)
		{
			// Backspace in an empty group moves back to the previous group with the caret at its
			// end, so deletion carries on across boxes.
			if (e.KeyCode == Keys.Back && serialText2.Text == "")
			{
				serialText1.Focus();
				serialText1.SelectionStart = serialText1.Text.Length;
			}
		}

		private void serialText3_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Back && serialText3.Text == "")
			{
				serialText2.Focus();
				serialText2.SelectionStart = serialText2.Text.Length;
			}
		}

		private void pasteUnlock_Click(object sender, EventArgs e)
		{
			// Any clipboard text is taken as-is. Its format is checked only when moving to the
			// completion page.
			unlockText.Text = Clipboard.ContainsText() ? Clipboard.GetText() : "";
		}

		private void emailSupportButton_Click(object sender, EventArgs e)
		{
			// Commit first so the manual registration text is built from what is currently on
			// screen.
			Commit();
			Email.Open(badge.Properties.GetString("Registration.ManualEmail"), localizer["ManualRegistration"], info.GetManualString());
		}

		static Regex emailValidator = new Regex(@".*@.*\..*", RegexOptions.Compiled);
		
		public HelpProvider HelpProvider
		{
			get
			{
				return helpProvider;
			}
		}
	}
}
