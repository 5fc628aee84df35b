/*
 * Walks a user through software registration as one form whose full-size panels are shown one at a
 * time. The page to reopen on is kept in info.RegPage: 0 details, 1 unlock-code entry, 2 manual
 * registration, 3 complete, 4 registration file. Entered details are copied into the shared
 * RegistrationInfo by Commit and saved before any server call. Requesting and verifying an unlock
 * code run through asynchronously invoked delegates whose callbacks run off the UI thread and
 * marshal results back with Invoke to FormRequestComplete or FormVerifyComplete, which switch
 * panels and save the new page. Manual registration either emails a request string from a
 * BackgroundWorker or lets the user copy it, then accepts a registration file that is checked for
 * expiry before being loaded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows.Forms;
using Microsoft.Win32;
using SyviNia.Common;
using SyviNia.Common.Display;
using static SyviNia.Common.Resources.Strings;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Common.Display
{
	public class RegistrationDialog : Dialog
	{
		/// <summary>
		/// Context-scoped lookup for the result texts such as "UnlockCodeRequested" and "WebError"
		/// used by the async callbacks and the email path; it is assigned in the constructor after
		/// InitializeComponent.
		/// </summary>
		private SyviNia.Library.Localizer localizer;
		private static Regex emailValidator = new Regex(@".*@.*\..*", RegexOptions.Compiled);
		/// <summary>
		/// badge supplies the serial prefix and manual-email address from its properties; info is
		/// the persisted registration state that Restore reads and Commit writes.
		/// </summary>
		private BadgeInfo badge;
		private RegistrationInfo info;
		/// <summary>
		/// Both delegates take (badge, info) and are started with BeginInvoke so the network call
		/// doesn't block the form; EndInvoke in RequestComplete and VerifyComplete rethrows
		/// whatever the call threw.
		/// </summary>
		private Registration.RegistrationDelegate requestDelegate = new Registration.RegistrationDelegate(Registration.RequestUnlock);
		private Registration.RegistrationDelegate verifyDelegate = new Registration.RegistrationDelegate(Registration.VerifyUnlock);
		private IContainer components;
		private Panel detailsPanel;
		private TextBox companyText;
		private Label companyLabel;
		private FlowLayoutPanel flowLayoutPanel2;
		private Label serialPrefixLabel;
		private TextBox serialPart1;
		private Label label12;
		private TextBox serialPart2;
		private Label label13;
		private TextBox serialPart3;
		private Button SerialButton;
		private Label label14;
		private TextBox emailText;
		private Label emailLabel;
		private TextBox usernameText;
		private Label usernameLabel;
		private Label TitleLabel;
		private Panel requestPanel;
		private Label requestLabel;
		private Panel unlockPanel;
		private Label unlockTitleLabel;
		private Button pasteUnlock;
		private TextBox unlockText;
		private Label unlockInfoLabel;
		private LinkLabel cancelRegLabel;
		private Label UnlockRequestProgressLabel;
		private Panel activatingPanel;
		private Label softwareActivationLabel;
		private Label completeLabel;
		private Panel completePanel;
		private Label RegisteredInfoLabel;
		private Label RegisteredLabel;
		private LinkLabel revertLinkLabel;
		private Panel requestErrorPanel;
		private LinkLabel manualRegLinkLabel;
		private Label errorInfoLabel;
		private Label errorLabel;
		private Panel manualPanel;
		private Label manualUnlockLabel;
		private Label manualInfoLabel;
		private Label manualTitleLabel;
		private Label manualInfo2Label;
		private Panel unlockErrorPanel;
		private Label unlockErrorInfoLabel;
		private Label unlockErrorLabel;
		private Label unlockErrorCodeLabel;
		private HelpProvider helpProvider;
		private Label label4;
		private Label submitResultLabel;
		private Label errorInfo2Label;
		private Label unlockErrorInfo3Label;
		private Label completeResultLabel;
		private Button cancelPanel1Button;
		private Button SubmitRequestButton;
		private Button UnlockButton;
		private Button UnlockLaterButton;
		private Button closeDoneButton;
		private Button reenterButton;
		private Button cancelUnlockErrorButton;
		private Button manualEnterUnlockButton;
		private Button closeManualButton;
		private Button requestErrorCloseButton;
		private Button requestErrorResubmitButton;
		private Button reRegisterButton;
		private Panel EmailingPanel;
		private Label label1;
		private Label label2;
		private SyviNia.Controls.GelProgress EmailGatheringProgress;
		private SyviNia.Controls.GelProgress completeProgress;
		private SyviNia.Controls.GelProgress submitProgress;
		private OpenFileDialog openRegFileDialog;
		private Label manualInfo3Label;
		private LinkLabel trialExtensionLabel;
		private Panel ManualRegUnlockPanel;
		private Label label7;
		private Label ManualRegUnlockLabel;
		private LinkLabel RetrunToManualUnlockLabel;
		private TextBox RegFileTextBox;
		private Button browseButton;
		private Label label5;
		private Button manRegUnlockButton;
		private Button manRegUnlockLaterButton;
		private LinkLabel manCancelLinkLabel;
		private LinkLabel CopyToClipboardLinkLabel;
		private LinkLabel WebPageLinkLabel;
		private LinkLabel manualCancelLinkLabel;
		private Label ManualEmailLabel;
		private Label manualInfo4Label;
		private Label label3;
		private LinkLabel cancelLinkLabel;
		private Panel panel1;
		private Label expireLabel;
		private Label label6;
		private HtmlRenderControl privacyHtmlRenderControl;
		private CheckBox privacyCheckBox;
		private ToolTip submitToolTip;

		/// <summary>
		/// badge and info must be assigned before SetExpireString and Restore read them, and
		/// Restore runs last so the panel it shows reflects the saved page rather than the designer
		/// defaults.
		/// </summary>
		public RegistrationDialog(BadgeInfo badge, RegistrationInfo info)
		{
			InitializeComponent();
			this.badge = badge;
			this.info = info;

			// Both result labels start blank; the unlock-error one would otherwise show its
			// designer text.
			submitResultLabel.Text = "";
			completeResultLabel.Text = "";
			SetExpireString();

			localizer = SyviNia.Common.Resources.Strings.Localizer.GetContext("RegistrationDialog");
			SyviNia.Common.Resources.Strings.Localizer.Localize(this);

			revertLinkLabel.Visible = false;

			// Fills in the manual registration string up front so page 2 is ready if Restore opens
			// it directly.
			manualUnlockLabel.Text = info.GetManualStringNonEscaped();


			// The privacy notice is assembled as HTML with two embedded anchors for
			// privacyHtmlRenderControl, whose links are then drawn blue.
			var translatedPrivacyPolicy = "<a href=\"http://go.ralroro.example/?id=69\">Privacy Policy</a>";
			var translatedPrivacyCenter = "<a href=\"http://go.ralroro.example/?id=70\">Privacy Center</a>";
			privacyHtmlRenderControl.Html = $"I understand these details will be stored and used in strict accordance with Ralroro's{translatedPrivacyPolicy}. For more information please visit our{translatedPrivacyCenter}.";

			privacyHtmlRenderControl.Options.ColorLink = Color.Blue;

			Restore();
		}

		/// <summary>
		/// Shows info.Action on the complete page; it is called again after each successful unlock
		/// so the text follows the updated info.
		/// </summary>
		void SetExpireString()
		{
			expireLabel.Text = info.Action;
		}

		/// <summary>
		/// Exposes the form's HelpProvider so callers can attach help topics to its controls.
		/// </summary>
		public HelpProvider HelpProvider
		{
			get
			{
				return helpProvider;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegistrationDialog));
			this.detailsPanel = new System.Windows.Forms.Panel();
			this.TitleLabel = new System.Windows.Forms.Label();
			this.privacyHtmlRenderControl = new SyviNia.Library.HtmlRenderControl();
			this.privacyCheckBox = new System.Windows.Forms.CheckBox();
			this.trialExtensionLabel = new System.Windows.Forms.LinkLabel();
			this.SubmitRequestButton = new System.Windows.Forms.Button();
			this.cancelPanel1Button = new System.Windows.Forms.Button();
			this.companyText = new System.Windows.Forms.TextBox();
			this.companyLabel = new System.Windows.Forms.Label();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.serialPrefixLabel = new System.Windows.Forms.Label();
			this.serialPart1 = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.serialPart2 = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.serialPart3 = new System.Windows.Forms.TextBox();
			this.SerialButton = new System.Windows.Forms.Button();
			this.label14 = new System.Windows.Forms.Label();
			this.emailText = new System.Windows.Forms.TextBox();
			this.emailLabel = new System.Windows.Forms.Label();
			this.usernameText = new System.Windows.Forms.TextBox();
			this.usernameLabel = new System.Windows.Forms.Label();
			this.requestPanel = new System.Windows.Forms.Panel();
			this.submitProgress = new SyviNia.Controls.GelProgress();
			this.UnlockRequestProgressLabel = new System.Windows.Forms.Label();
			this.requestLabel = new System.Windows.Forms.Label();
			this.unlockPanel = new System.Windows.Forms.Panel();
			this.UnlockButton = new System.Windows.Forms.Button();
			this.UnlockLaterButton = new System.Windows.Forms.Button();
			this.cancelRegLabel = new System.Windows.Forms.LinkLabel();
			this.unlockInfoLabel = new System.Windows.Forms.Label();
			this.unlockTitleLabel = new System.Windows.Forms.Label();
			this.pasteUnlock = new System.Windows.Forms.Button();
			this.unlockText = new System.Windows.Forms.TextBox();
			this.activatingPanel = new System.Windows.Forms.Panel();
			this.completeProgress = new SyviNia.Controls.GelProgress();
			this.softwareActivationLabel = new System.Windows.Forms.Label();
			this.completeLabel = new System.Windows.Forms.Label();
			this.completePanel = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.expireLabel = new System.Windows.Forms.Label();
			this.reRegisterButton = new System.Windows.Forms.Button();
			this.closeDoneButton = new System.Windows.Forms.Button();
			this.RegisteredInfoLabel = new System.Windows.Forms.Label();
			this.RegisteredLabel = new System.Windows.Forms.Label();
			this.revertLinkLabel = new System.Windows.Forms.LinkLabel();
			this.requestErrorPanel = new System.Windows.Forms.Panel();
			this.label6 = new System.Windows.Forms.Label();
			this.requestErrorResubmitButton = new System.Windows.Forms.Button();
			this.requestErrorCloseButton = new System.Windows.Forms.Button();
			this.errorInfo2Label = new System.Windows.Forms.Label();
			this.submitResultLabel = new System.Windows.Forms.Label();
			this.manualRegLinkLabel = new System.Windows.Forms.LinkLabel();
			this.errorInfoLabel = new System.Windows.Forms.Label();
			this.errorLabel = new System.Windows.Forms.Label();
			this.manualPanel = new System.Windows.Forms.Panel();
			this.ManualEmailLabel = new System.Windows.Forms.Label();
			this.manualInfo4Label = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.manualCancelLinkLabel = new System.Windows.Forms.LinkLabel();
			this.WebPageLinkLabel = new System.Windows.Forms.LinkLabel();
			this.CopyToClipboardLinkLabel = new System.Windows.Forms.LinkLabel();
			this.manualInfo3Label = new System.Windows.Forms.Label();
			this.manualEnterUnlockButton = new System.Windows.Forms.Button();
			this.closeManualButton = new System.Windows.Forms.Button();
			this.manualInfo2Label = new System.Windows.Forms.Label();
			this.manualUnlockLabel = new System.Windows.Forms.Label();
			this.manualInfoLabel = new System.Windows.Forms.Label();
			this.manualTitleLabel = new System.Windows.Forms.Label();
			this.cancelLinkLabel = new System.Windows.Forms.LinkLabel();
			this.unlockErrorPanel = new System.Windows.Forms.Panel();
			this.label4 = new System.Windows.Forms.Label();
			this.cancelUnlockErrorButton = new System.Windows.Forms.Button();
			this.reenterButton = new System.Windows.Forms.Button();
			this.unlockErrorInfo3Label = new System.Windows.Forms.Label();
			this.completeResultLabel = new System.Windows.Forms.Label();
			this.unlockErrorCodeLabel = new System.Windows.Forms.Label();
			this.unlockErrorInfoLabel = new System.Windows.Forms.Label();
			this.unlockErrorLabel = new System.Windows.Forms.Label();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.EmailingPanel = new System.Windows.Forms.Panel();
			this.EmailGatheringProgress = new SyviNia.Controls.GelProgress();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.openRegFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.ManualRegUnlockPanel = new System.Windows.Forms.Panel();
			this.RetrunToManualUnlockLabel = new System.Windows.Forms.LinkLabel();
			this.RegFileTextBox = new System.Windows.Forms.TextBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.manRegUnlockButton = new System.Windows.Forms.Button();
			this.manRegUnlockLaterButton = new System.Windows.Forms.Button();
			this.manCancelLinkLabel = new System.Windows.Forms.LinkLabel();
			this.label7 = new System.Windows.Forms.Label();
			this.ManualRegUnlockLabel = new System.Windows.Forms.Label();
			this.submitToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.detailsPanel.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.requestPanel.SuspendLayout();
			this.unlockPanel.SuspendLayout();
			this.activatingPanel.SuspendLayout();
			this.completePanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.requestErrorPanel.SuspendLayout();
			this.manualPanel.SuspendLayout();
			this.unlockErrorPanel.SuspendLayout();
			this.EmailingPanel.SuspendLayout();
			this.ManualRegUnlockPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// detailsPanel
			// 
			this.detailsPanel.BackColor = System.Drawing.SystemColors.Window;
			this.detailsPanel.Controls.Add(this.TitleLabel);
			this.detailsPanel.Controls.Add(this.privacyHtmlRenderControl);
			this.detailsPanel.Controls.Add(this.privacyCheckBox);
			this.detailsPanel.Controls.Add(this.trialExtensionLabel);
			this.detailsPanel.Controls.Add(this.SubmitRequestButton);
			this.detailsPanel.Controls.Add(this.cancelPanel1Button);
			this.detailsPanel.Controls.Add(this.companyText);
			this.detailsPanel.Controls.Add(this.companyLabel);
			this.detailsPanel.Controls.Add(this.flowLayoutPanel2);
			this.detailsPanel.Controls.Add(this.label14);
			this.detailsPanel.Controls.Add(this.emailText);
			this.detailsPanel.Controls.Add(this.emailLabel);
			this.detailsPanel.Controls.Add(this.usernameText);
			this.detailsPanel.Controls.Add(this.usernameLabel);
			this.detailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.detailsPanel.Location = new System.Drawing.Point(0, 0);
			this.detailsPanel.Name = "detailsPanel";
			this.detailsPanel.Size = new System.Drawing.Size(400, 409);
			this.detailsPanel.TabIndex = 1;
			this.detailsPanel.Visible = false;
			// 
			// TitleLabel
			// 
			this.TitleLabel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.TitleLabel.Location = new System.Drawing.Point(11, 12);
			this.TitleLabel.Name = "TitleLabel";
			this.TitleLabel.Size = new System.Drawing.Size(377, 32);
			this.TitleLabel.TabIndex = 1;
			this.TitleLabel.Text = "The following information is required to generate your unlock code. Please enter the information and click 'Request Unlock Code'.";
			// 
			// privacyHtmlRenderControl
			// 
			this.privacyHtmlRenderControl.Html = "privacy policy display";
			this.privacyHtmlRenderControl.Location = new System.Drawing.Point(31, 310);
			this.privacyHtmlRenderControl.Name = "privacyHtmlRenderControl";
			this.privacyHtmlRenderControl.Size = new System.Drawing.Size(351, 13);
			this.privacyHtmlRenderControl.TabIndex = 58;
			this.submitToolTip.SetToolTip(this.privacyHtmlRenderControl, "You must agree to the terms and conditions to enable submission");
			this.privacyHtmlRenderControl.Visible = false;
			// 
			// privacyCheckBox
			// 
			this.privacyCheckBox.AutoSize = true;
			this.privacyCheckBox.Location = new System.Drawing.Point(10, 310);
			this.privacyCheckBox.Name = "privacyCheckBox";
			this.privacyCheckBox.Size = new System.Drawing.Size(15, 14);
			this.privacyCheckBox.TabIndex = 8;
			this.privacyCheckBox.UseVisualStyleBackColor = true;
			this.privacyCheckBox.Visible = false;
			this.privacyCheckBox.CheckedChanged += new System.EventHandler(this.privacyCheckBox_CheckedChanged);
			// 
			// trialExtensionLabel
			// 
			this.trialExtensionLabel.AutoSize = true;
			this.trialExtensionLabel.Location = new System.Drawing.Point(11, 375);
			this.trialExtensionLabel.Name = "trialExtensionLabel";
			this.trialExtensionLabel.Size = new System.Drawing.Size(105, 13);
			this.trialExtensionLabel.TabIndex = 9;
			this.trialExtensionLabel.TabStop = true;
			this.trialExtensionLabel.Text = "Use Registration File";
			this.trialExtensionLabel.UseMnemonic = false;
			this.trialExtensionLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.trialExtensionLabel_LinkClicked);
			// 
			// SubmitRequestButton
			// 
			this.SubmitRequestButton.Location = new System.Drawing.Point(159, 370);
			this.SubmitRequestButton.Name = "SubmitRequestButton";
			this.SubmitRequestButton.Size = new System.Drawing.Size(128, 23);
			this.SubmitRequestButton.TabIndex = 10;
			this.SubmitRequestButton.Text = "&Request Unlock Code";
			this.SubmitRequestButton.UseVisualStyleBackColor = true;
			this.SubmitRequestButton.Click += new System.EventHandler(this.SubmitRequestButton_Click);
			// 
			// cancelPanel1Button
			// 
			this.cancelPanel1Button.Location = new System.Drawing.Point(289, 370);
			this.cancelPanel1Button.Name = "cancelPanel1Button";
			this.cancelPanel1Button.Size = new System.Drawing.Size(92, 23);
			this.cancelPanel1Button.TabIndex = 11;
			this.cancelPanel1Button.Text = "Unlock &Later";
			this.cancelPanel1Button.UseVisualStyleBackColor = true;
			this.cancelPanel1Button.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// companyText
			// 
			this.companyText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.companyText.BackColor = System.Drawing.SystemColors.Window;
			this.companyText.ForeColor = System.Drawing.SystemColors.WindowText;
			this.companyText.Location = new System.Drawing.Point(11, 127);
			this.companyText.Name = "companyText";
			this.companyText.Size = new System.Drawing.Size(370, 21);
			this.companyText.TabIndex = 5;
			// 
			// companyLabel
			// 
			this.companyLabel.Location = new System.Drawing.Point(8, 108);
			this.companyLabel.Name = "companyLabel";
			this.companyLabel.Size = new System.Drawing.Size(128, 16);
			this.companyLabel.TabIndex = 40;
			this.companyLabel.Text = "Company Name";
			this.companyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// flowLayoutPanel2
			// 
			this.flowLayoutPanel2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.flowLayoutPanel2.Controls.Add(this.serialPrefixLabel);
			this.flowLayoutPanel2.Controls.Add(this.serialPart1);
			this.flowLayoutPanel2.Controls.Add(this.label12);
			this.flowLayoutPanel2.Controls.Add(this.serialPart2);
			this.flowLayoutPanel2.Controls.Add(this.label13);
			this.flowLayoutPanel2.Controls.Add(this.serialPart3);
			this.flowLayoutPanel2.Controls.Add(this.SerialButton);
			this.flowLayoutPanel2.Location = new System.Drawing.Point(11, 72);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			this.flowLayoutPanel2.Size = new System.Drawing.Size(371, 33);
			this.flowLayoutPanel2.TabIndex = 39;
			// 
			// serialPrefixLabel
			// 
			this.serialPrefixLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.serialPrefixLabel.Location = new System.Drawing.Point(3, 0);
			this.serialPrefixLabel.Name = "serialPrefixLabel";
			this.serialPrefixLabel.Size = new System.Drawing.Size(32, 19);
			this.serialPrefixLabel.TabIndex = 0;
			this.serialPrefixLabel.Text = "AA";
			this.serialPrefixLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// serialPart1
			// 
			this.serialPart1.Location = new System.Drawing.Point(41, 3);
			this.serialPart1.MaxLength = 4;
			this.serialPart1.Name = "serialPart1";
			this.serialPart1.Size = new System.Drawing.Size(34, 21);
			this.serialPart1.TabIndex = 1;
			this.serialPart1.Text = "AAAA";
			this.serialPart1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.serialPart1_KeyPress);
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(81, 0);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(11, 18);
			this.label12.TabIndex = 1;
			this.label12.Text = "-";
			this.label12.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// serialPart2
			// 
			this.serialPart2.Location = new System.Drawing.Point(98, 3);
			this.serialPart2.MaxLength = 4;
			this.serialPart2.Name = "serialPart2";
			this.serialPart2.Size = new System.Drawing.Size(34, 21);
			this.serialPart2.TabIndex = 2;
			this.serialPart2.Text = "AAAA";
			this.serialPart2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.serialPart2_KeyPress);
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(138, 0);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(11, 18);
			this.label13.TabIndex = 4;
			this.label13.Text = "-";
			this.label13.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// serialPart3
			// 
			this.serialPart3.Location = new System.Drawing.Point(155, 3);
			this.serialPart3.MaxLength = 4;
			this.serialPart3.Name = "serialPart3";
			this.serialPart3.Size = new System.Drawing.Size(34, 21);
			this.serialPart3.TabIndex = 3;
			this.serialPart3.Text = "AAAA";
			this.serialPart3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.serialPart3_KeyPress);
			// 
			// SerialButton
			// 
			this.SerialButton.Location = new System.Drawing.Point(195, 3);
			this.SerialButton.Name = "SerialButton";
			this.SerialButton.Size = new System.Drawing.Size(75, 23);
			this.SerialButton.TabIndex = 4;
			this.SerialButton.Text = "&Paste";
			this.SerialButton.UseVisualStyleBackColor = true;
			this.SerialButton.Click += new System.EventHandler(this.SerialButton_Click);
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(11, 53);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(128, 16);
			this.label14.TabIndex = 38;
			this.label14.Text = "Serial Number";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// emailText
			// 
			this.emailText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.emailText.Location = new System.Drawing.Point(11, 211);
			this.emailText.Name = "emailText";
			this.emailText.Size = new System.Drawing.Size(370, 21);
			this.emailText.TabIndex = 7;
			// 
			// emailLabel
			// 
			this.emailLabel.Location = new System.Drawing.Point(8, 192);
			this.emailLabel.Name = "emailLabel";
			this.emailLabel.Size = new System.Drawing.Size(373, 23);
			this.emailLabel.TabIndex = 36;
			this.emailLabel.Text = "Email Address (The Unlock Code will be sent to this address)";
			this.emailLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// usernameText
			// 
			this.usernameText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.usernameText.Location = new System.Drawing.Point(10, 168);
			this.usernameText.Name = "usernameText";
			this.usernameText.Size = new System.Drawing.Size(371, 21);
			this.usernameText.TabIndex = 6;
			// 
			// usernameLabel
			// 
			this.usernameLabel.Location = new System.Drawing.Point(8, 149);
			this.usernameLabel.Name = "usernameLabel";
			this.usernameLabel.Size = new System.Drawing.Size(128, 16);
			this.usernameLabel.TabIndex = 34;
			this.usernameLabel.Text = "Contact Name";
			this.usernameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// requestPanel
			// 
			this.requestPanel.BackColor = System.Drawing.SystemColors.Window;
			this.requestPanel.Controls.Add(this.submitProgress);
			this.requestPanel.Controls.Add(this.UnlockRequestProgressLabel);
			this.requestPanel.Controls.Add(this.requestLabel);
			this.requestPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.requestPanel.Location = new System.Drawing.Point(0, 0);
			this.requestPanel.Name = "requestPanel";
			this.requestPanel.Size = new System.Drawing.Size(400, 409);
			this.requestPanel.TabIndex = 2;
			this.requestPanel.Visible = false;
			// 
			// submitProgress
			// 
			this.submitProgress.Location = new System.Drawing.Point(14, 123);
			this.submitProgress.Marquee = true;
			this.submitProgress.Name = "submitProgress";
			this.submitProgress.Size = new System.Drawing.Size(363, 23);
			this.submitProgress.TabIndex = 11;
			// 
			// UnlockRequestProgressLabel
			// 
			this.UnlockRequestProgressLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.UnlockRequestProgressLabel.Location = new System.Drawing.Point(15, 18);
			this.UnlockRequestProgressLabel.Name = "UnlockRequestProgressLabel";
			this.UnlockRequestProgressLabel.Size = new System.Drawing.Size(368, 40);
			this.UnlockRequestProgressLabel.TabIndex = 6;
			this.UnlockRequestProgressLabel.Text = "Submitting Unlock Request";
			// 
			// requestLabel
			// 
			this.requestLabel.Location = new System.Drawing.Point(14, 76);
			this.requestLabel.Name = "requestLabel";
			this.requestLabel.Size = new System.Drawing.Size(368, 40);
			this.requestLabel.TabIndex = 3;
			this.requestLabel.Text = "Please wait while your unlock code request is submitted to the registrations server.";
			// 
			// unlockPanel
			// 
			this.unlockPanel.BackColor = System.Drawing.SystemColors.Window;
			this.unlockPanel.Controls.Add(this.UnlockButton);
			this.unlockPanel.Controls.Add(this.UnlockLaterButton);
			this.unlockPanel.Controls.Add(this.cancelRegLabel);
			this.unlockPanel.Controls.Add(this.unlockInfoLabel);
			this.unlockPanel.Controls.Add(this.unlockTitleLabel);
			this.unlockPanel.Controls.Add(this.pasteUnlock);
			this.unlockPanel.Controls.Add(this.unlockText);
			this.unlockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.unlockPanel.Location = new System.Drawing.Point(0, 0);
			this.unlockPanel.Name = "unlockPanel";
			this.unlockPanel.Size = new System.Drawing.Size(400, 409);
			this.unlockPanel.TabIndex = 3;
			this.unlockPanel.Visible = false;
			// 
			// UnlockButton
			// 
			this.UnlockButton.Enabled = false;
			this.UnlockButton.Location = new System.Drawing.Point(203, 365);
			this.UnlockButton.Name = "UnlockButton";
			this.UnlockButton.Size = new System.Drawing.Size(84, 23);
			this.UnlockButton.TabIndex = 3;
			this.UnlockButton.Text = "&Unlock";
			this.UnlockButton.UseVisualStyleBackColor = true;
			this.UnlockButton.Click += new System.EventHandler(this.UnlockButton_Click);
			// 
			// UnlockLaterButton
			// 
			this.UnlockLaterButton.Location = new System.Drawing.Point(293, 365);
			this.UnlockLaterButton.Name = "UnlockLaterButton";
			this.UnlockLaterButton.Size = new System.Drawing.Size(84, 23);
			this.UnlockLaterButton.TabIndex = 4;
			this.UnlockLaterButton.Text = "Unlock &Later";
			this.UnlockLaterButton.UseVisualStyleBackColor = true;
			this.UnlockLaterButton.Click += new System.EventHandler(this.UnlockLaterButton_Click);
			// 
			// cancelRegLabel
			// 
			this.cancelRegLabel.AutoSize = true;
			this.cancelRegLabel.Location = new System.Drawing.Point(94, 375);
			this.cancelRegLabel.Name = "cancelRegLabel";
			this.cancelRegLabel.Size = new System.Drawing.Size(100, 13);
			this.cancelRegLabel.TabIndex = 5;
			this.cancelRegLabel.TabStop = true;
			this.cancelRegLabel.Text = "Cancel Registration";
			this.cancelRegLabel.Visible = false;
			this.cancelRegLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.cancelRegLabel_LinkClicked);
			// 
			// unlockInfoLabel
			// 
			this.unlockInfoLabel.Location = new System.Drawing.Point(15, 58);
			this.unlockInfoLabel.Name = "unlockInfoLabel";
			this.unlockInfoLabel.Size = new System.Drawing.Size(368, 24);
			this.unlockInfoLabel.TabIndex = 12;
			this.unlockInfoLabel.Text = "Allow up to 24 hours to receive your unlock code, then enter it below.";
			// 
			// unlockTitleLabel
			// 
			this.unlockTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.unlockTitleLabel.Location = new System.Drawing.Point(14, 21);
			this.unlockTitleLabel.Name = "unlockTitleLabel";
			this.unlockTitleLabel.Size = new System.Drawing.Size(368, 23);
			this.unlockTitleLabel.TabIndex = 11;
			this.unlockTitleLabel.Text = "Unlock Code Successfully Requested";
			// 
			// pasteUnlock
			// 
			this.pasteUnlock.Location = new System.Drawing.Point(314, 102);
			this.pasteUnlock.Name = "pasteUnlock";
			this.pasteUnlock.Size = new System.Drawing.Size(64, 23);
			this.pasteUnlock.TabIndex = 2;
			this.pasteUnlock.Text = "&Paste";
			this.pasteUnlock.UseVisualStyleBackColor = true;
			this.pasteUnlock.Click += new System.EventHandler(this.pasteUnlock_Click);
			// 
			// unlockText
			// 
			this.unlockText.Location = new System.Drawing.Point(18, 103);
			this.unlockText.Name = "unlockText";
			this.unlockText.Size = new System.Drawing.Size(288, 21);
			this.unlockText.TabIndex = 1;
			this.unlockText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.unlockText_KeyUp);
			// 
			// activatingPanel
			// 
			this.activatingPanel.BackColor = System.Drawing.SystemColors.Window;
			this.activatingPanel.Controls.Add(this.completeProgress);
			this.activatingPanel.Controls.Add(this.softwareActivationLabel);
			this.activatingPanel.Controls.Add(this.completeLabel);
			this.activatingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.activatingPanel.Location = new System.Drawing.Point(0, 0);
			this.activatingPanel.Name = "activatingPanel";
			this.activatingPanel.Size = new System.Drawing.Size(400, 409);
			this.activatingPanel.TabIndex = 4;
			this.activatingPanel.Visible = false;
			// 
			// completeProgress
			// 
			this.completeProgress.Location = new System.Drawing.Point(19, 93);
			this.completeProgress.Marquee = true;
			this.completeProgress.Name = "completeProgress";
			this.completeProgress.Size = new System.Drawing.Size(363, 23);
			this.completeProgress.TabIndex = 10;
			// 
			// softwareActivationLabel
			// 
			this.softwareActivationLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.softwareActivationLabel.Location = new System.Drawing.Point(16, 18);
			this.softwareActivationLabel.Name = "softwareActivationLabel";
			this.softwareActivationLabel.Size = new System.Drawing.Size(368, 35);
			this.softwareActivationLabel.TabIndex = 8;
			this.softwareActivationLabel.Text = "Activating Software";
			// 
			// completeLabel
			// 
			this.completeLabel.Location = new System.Drawing.Point(17, 55);
			this.completeLabel.Name = "completeLabel";
			this.completeLabel.Size = new System.Drawing.Size(368, 40);
			this.completeLabel.TabIndex = 5;
			this.completeLabel.Text = "Please wait while your software is activated.";
			// 
			// completePanel
			// 
			this.completePanel.BackColor = System.Drawing.SystemColors.Window;
			this.completePanel.Controls.Add(this.panel1);
			this.completePanel.Controls.Add(this.reRegisterButton);
			this.completePanel.Controls.Add(this.closeDoneButton);
			this.completePanel.Controls.Add(this.RegisteredInfoLabel);
			this.completePanel.Controls.Add(this.RegisteredLabel);
			this.completePanel.Controls.Add(this.revertLinkLabel);
			this.completePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.completePanel.Location = new System.Drawing.Point(0, 0);
			this.completePanel.Name = "completePanel";
			this.completePanel.Size = new System.Drawing.Size(400, 409);
			this.completePanel.TabIndex = 5;
			this.completePanel.Visible = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.expireLabel);
			this.panel1.Location = new System.Drawing.Point(22, 119);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(363, 100);
			this.panel1.TabIndex = 4;
			// 
			// expireLabel
			// 
			this.expireLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.expireLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.expireLabel.Location = new System.Drawing.Point(0, 0);
			this.expireLabel.Name = "expireLabel";
			this.expireLabel.Size = new System.Drawing.Size(363, 100);
			this.expireLabel.TabIndex = 4;
			this.expireLabel.Text = "Your software will expire in X days.";
			// 
			// reRegisterButton
			// 
			this.reRegisterButton.Location = new System.Drawing.Point(309, 364);
			this.reRegisterButton.Name = "reRegisterButton";
			this.reRegisterButton.Size = new System.Drawing.Size(75, 23);
			this.reRegisterButton.TabIndex = 2;
			this.reRegisterButton.Text = "&Re-Register";
			this.reRegisterButton.UseVisualStyleBackColor = true;
			this.reRegisterButton.Click += new System.EventHandler(this.reRegisterButton_Click);
			// 
			// closeDoneButton
			// 
			this.closeDoneButton.Location = new System.Drawing.Point(228, 364);
			this.closeDoneButton.Name = "closeDoneButton";
			this.closeDoneButton.Size = new System.Drawing.Size(75, 23);
			this.closeDoneButton.TabIndex = 1;
			this.closeDoneButton.Text = "&Close";
			this.closeDoneButton.UseVisualStyleBackColor = true;
			this.closeDoneButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// RegisteredInfoLabel
			// 
			this.RegisteredInfoLabel.AutoSize = true;
			this.RegisteredInfoLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.RegisteredInfoLabel.Location = new System.Drawing.Point(22, 88);
			this.RegisteredInfoLabel.Name = "RegisteredInfoLabel";
			this.RegisteredInfoLabel.Size = new System.Drawing.Size(235, 20);
			this.RegisteredInfoLabel.TabIndex = 2;
			this.RegisteredInfoLabel.Text = "Your software is now registered.";
			// 
			// RegisteredLabel
			// 
			this.RegisteredLabel.AutoSize = true;
			this.RegisteredLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.RegisteredLabel.Location = new System.Drawing.Point(17, 21);
			this.RegisteredLabel.Name = "RegisteredLabel";
			this.RegisteredLabel.Size = new System.Drawing.Size(145, 29);
			this.RegisteredLabel.TabIndex = 1;
			this.RegisteredLabel.Text = "Thank You!";
			// 
			// revertLinkLabel
			// 
			this.revertLinkLabel.AutoSize = true;
			this.revertLinkLabel.Location = new System.Drawing.Point(28, 369);
			this.revertLinkLabel.Name = "revertLinkLabel";
			this.revertLinkLabel.Size = new System.Drawing.Size(112, 13);
			this.revertLinkLabel.TabIndex = 3;
			this.revertLinkLabel.TabStop = true;
			this.revertLinkLabel.Text = "Revert to trial version";
			this.revertLinkLabel.Visible = false;
			this.revertLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.revertLinkLabel_LinkClicked);
			// 
			// requestErrorPanel
			// 
			this.requestErrorPanel.BackColor = System.Drawing.SystemColors.Window;
			this.requestErrorPanel.Controls.Add(this.label6);
			this.requestErrorPanel.Controls.Add(this.requestErrorResubmitButton);
			this.requestErrorPanel.Controls.Add(this.requestErrorCloseButton);
			this.requestErrorPanel.Controls.Add(this.errorInfo2Label);
			this.requestErrorPanel.Controls.Add(this.submitResultLabel);
			this.requestErrorPanel.Controls.Add(this.manualRegLinkLabel);
			this.requestErrorPanel.Controls.Add(this.errorInfoLabel);
			this.requestErrorPanel.Controls.Add(this.errorLabel);
			this.requestErrorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.requestErrorPanel.Location = new System.Drawing.Point(0, 0);
			this.requestErrorPanel.Name = "requestErrorPanel";
			this.requestErrorPanel.Size = new System.Drawing.Size(400, 409);
			this.requestErrorPanel.TabIndex = 6;
			this.requestErrorPanel.Visible = false;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label6.Location = new System.Drawing.Point(20, 59);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(293, 13);
			this.label6.TabIndex = 4;
			this.label6.Text = "SyviNia Vantage had a problem requesting an unlock code.";
			// 
			// requestErrorResubmitButton
			// 
			this.requestErrorResubmitButton.Location = new System.Drawing.Point(190, 359);
			this.requestErrorResubmitButton.Name = "requestErrorResubmitButton";
			this.requestErrorResubmitButton.Size = new System.Drawing.Size(75, 23);
			this.requestErrorResubmitButton.TabIndex = 1;
			this.requestErrorResubmitButton.Text = "Re-&Submit";
			this.requestErrorResubmitButton.UseVisualStyleBackColor = true;
			this.requestErrorResubmitButton.Click += new System.EventHandler(this.requestErrorResubmitButton_Click);
			// 
			// requestErrorCloseButton
			// 
			this.requestErrorCloseButton.Location = new System.Drawing.Point(271, 359);
			this.requestErrorCloseButton.Name = "requestErrorCloseButton";
			this.requestErrorCloseButton.Size = new System.Drawing.Size(97, 23);
			this.requestErrorCloseButton.TabIndex = 3;
			this.requestErrorCloseButton.Text = "Unlock &Later";
			this.requestErrorCloseButton.UseVisualStyleBackColor = true;
			this.requestErrorCloseButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// errorInfo2Label
			// 
			this.errorInfo2Label.AutoSize = true;
			this.errorInfo2Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.errorInfo2Label.Location = new System.Drawing.Point(19, 80);
			this.errorInfo2Label.Name = "errorInfo2Label";
			this.errorInfo2Label.Size = new System.Drawing.Size(87, 13);
			this.errorInfo2Label.TabIndex = 5;
			this.errorInfo2Label.Text = "Error Information:";
			// 
			// submitResultLabel
			// 
			this.submitResultLabel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.submitResultLabel.Location = new System.Drawing.Point(20, 99);
			this.submitResultLabel.Name = "submitResultLabel";
			this.submitResultLabel.Size = new System.Drawing.Size(361, 62);
			this.submitResultLabel.TabIndex = 6;
			// 
			// manualRegLinkLabel
			// 
			this.manualRegLinkLabel.AutoSize = true;
			this.manualRegLinkLabel.Location = new System.Drawing.Point(83, 364);
			this.manualRegLinkLabel.Name = "manualRegLinkLabel";
			this.manualRegLinkLabel.Size = new System.Drawing.Size(102, 13);
			this.manualRegLinkLabel.TabIndex = 2;
			this.manualRegLinkLabel.TabStop = true;
			this.manualRegLinkLabel.Text = "Manual Registration";
			this.manualRegLinkLabel.UseMnemonic = false;
			this.manualRegLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.manualRegLinkLabel_LinkClicked);
			// 
			// errorInfoLabel
			// 
			this.errorInfoLabel.Location = new System.Drawing.Point(20, 171);
			this.errorInfoLabel.Name = "errorInfoLabel";
			this.errorInfoLabel.Size = new System.Drawing.Size(365, 128);
			this.errorInfoLabel.TabIndex = 7;
			this.errorInfoLabel.Text = resources.GetString("errorInfoLabel.Text");
			// 
			// errorLabel
			// 
			this.errorLabel.AutoSize = true;
			this.errorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.errorLabel.Location = new System.Drawing.Point(16, 18);
			this.errorLabel.Name = "errorLabel";
			this.errorLabel.Size = new System.Drawing.Size(295, 24);
			this.errorLabel.TabIndex = 0;
			this.errorLabel.Text = "Error Requesting Unlock Code";
			// 
			// manualPanel
			// 
			this.manualPanel.BackColor = System.Drawing.SystemColors.Window;
			this.manualPanel.Controls.Add(this.ManualEmailLabel);
			this.manualPanel.Controls.Add(this.manualInfo4Label);
			this.manualPanel.Controls.Add(this.label3);
			this.manualPanel.Controls.Add(this.manualCancelLinkLabel);
			this.manualPanel.Controls.Add(this.WebPageLinkLabel);
			this.manualPanel.Controls.Add(this.CopyToClipboardLinkLabel);
			this.manualPanel.Controls.Add(this.manualInfo3Label);
			this.manualPanel.Controls.Add(this.manualEnterUnlockButton);
			this.manualPanel.Controls.Add(this.closeManualButton);
			this.manualPanel.Controls.Add(this.manualInfo2Label);
			this.manualPanel.Controls.Add(this.manualUnlockLabel);
			this.manualPanel.Controls.Add(this.manualInfoLabel);
			this.manualPanel.Controls.Add(this.manualTitleLabel);
			this.manualPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.manualPanel.Location = new System.Drawing.Point(0, 0);
			this.manualPanel.Name = "manualPanel";
			this.manualPanel.Size = new System.Drawing.Size(400, 409);
			this.manualPanel.TabIndex = 7;
			this.manualPanel.Visible = false;
			// 
			// ManualEmailLabel
			// 
			this.ManualEmailLabel.AutoSize = true;
			this.ManualEmailLabel.Location = new System.Drawing.Point(38, 316);
			this.ManualEmailLabel.Name = "ManualEmailLabel";
			this.ManualEmailLabel.Size = new System.Drawing.Size(53, 13);
			this.ManualEmailLabel.TabIndex = 11;
			this.ManualEmailLabel.Text = "<EMAIL>";
			// 
			// manualInfo4Label
			// 
			this.manualInfo4Label.AutoSize = true;
			this.manualInfo4Label.Location = new System.Drawing.Point(25, 301);
			this.manualInfo4Label.Name = "manualInfo4Label";
			this.manualInfo4Label.Size = new System.Drawing.Size(193, 13);
			this.manualInfo4Label.TabIndex = 10;
			this.manualInfo4Label.Text = "4. Your registration file will be sent to: ";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(25, 259);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(17, 13);
			this.label3.TabIndex = 9;
			this.label3.Text = "3.";
			// 
			// manualCancelLinkLabel
			// 
			this.manualCancelLinkLabel.AutoSize = true;
			this.manualCancelLinkLabel.Location = new System.Drawing.Point(27, 370);
			this.manualCancelLinkLabel.Name = "manualCancelLinkLabel";
			this.manualCancelLinkLabel.Size = new System.Drawing.Size(100, 13);
			this.manualCancelLinkLabel.TabIndex = 8;
			this.manualCancelLinkLabel.TabStop = true;
			this.manualCancelLinkLabel.Text = "&Cancel Registration";
			this.manualCancelLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.cancelRegLabel_LinkClicked);
			// 
			// WebPageLinkLabel
			// 
			this.WebPageLinkLabel.AutoSize = true;
			this.WebPageLinkLabel.Location = new System.Drawing.Point(38, 235);
			this.WebPageLinkLabel.Name = "WebPageLinkLabel";
			this.WebPageLinkLabel.Size = new System.Drawing.Size(192, 13);
			this.WebPageLinkLabel.TabIndex = 7;
			this.WebPageLinkLabel.TabStop = true;
			this.WebPageLinkLabel.Text = "http://syvinia.example/manualregistration";
			this.WebPageLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.WebPageLinkLabel_LinkClicked);
			// 
			// CopyToClipboardLinkLabel
			// 
			this.CopyToClipboardLinkLabel.AutoSize = true;
			this.CopyToClipboardLinkLabel.Location = new System.Drawing.Point(292, 199);
			this.CopyToClipboardLinkLabel.Name = "CopyToClipboardLinkLabel";
			this.CopyToClipboardLinkLabel.Size = new System.Drawing.Size(93, 13);
			this.CopyToClipboardLinkLabel.TabIndex = 6;
			this.CopyToClipboardLinkLabel.TabStop = true;
			this.CopyToClipboardLinkLabel.Text = "&Copy to Clipboard";
			this.CopyToClipboardLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.CopyToClipboardLinkLabel_LinkClicked);
			// 
			// manualInfo3Label
			// 
			this.manualInfo3Label.Location = new System.Drawing.Point(38, 259);
			this.manualInfo3Label.Name = "manualInfo3Label";
			this.manualInfo3Label.Size = new System.Drawing.Size(340, 35);
			this.manualInfo3Label.TabIndex = 5;
			this.manualInfo3Label.Text = "Allow up to 24hrs to receive your registration file from support@syvinia.example then click the Unlock button below";
			// 
			// manualEnterUnlockButton
			// 
			this.manualEnterUnlockButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.manualEnterUnlockButton.Location = new System.Drawing.Point(158, 364);
			this.manualEnterUnlockButton.Name = "manualEnterUnlockButton";
			this.manualEnterUnlockButton.Size = new System.Drawing.Size(107, 23);
			this.manualEnterUnlockButton.TabIndex = 3;
			this.manualEnterUnlockButton.Text = "&Unlock";
			this.manualEnterUnlockButton.UseVisualStyleBackColor = true;
			this.manualEnterUnlockButton.Click += new System.EventHandler(this.manualUnlockButton_Click);
			// 
			// closeManualButton
			// 
			this.closeManualButton.Location = new System.Drawing.Point(271, 364);
			this.closeManualButton.Name = "closeManualButton";
			this.closeManualButton.Size = new System.Drawing.Size(106, 23);
			this.closeManualButton.TabIndex = 4;
			this.closeManualButton.Text = "Unlock &Later";
			this.closeManualButton.UseVisualStyleBackColor = true;
			this.closeManualButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// manualInfo2Label
			// 
			this.manualInfo2Label.AutoSize = true;
			this.manualInfo2Label.Location = new System.Drawing.Point(25, 215);
			this.manualInfo2Label.Name = "manualInfo2Label";
			this.manualInfo2Label.Size = new System.Drawing.Size(226, 13);
			this.manualInfo2Label.TabIndex = 3;
			this.manualInfo2Label.Text = "2. Paste the above text into the webpage at:";
			// 
			// manualUnlockLabel
			// 
			this.manualUnlockLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.manualUnlockLabel.Location = new System.Drawing.Point(28, 82);
			this.manualUnlockLabel.Name = "manualUnlockLabel";
			this.manualUnlockLabel.Size = new System.Drawing.Size(349, 114);
			this.manualUnlockLabel.TabIndex = 2;
			this.manualUnlockLabel.Text = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";
			this.manualUnlockLabel.UseMnemonic = false;
			// 
			// manualInfoLabel
			// 
			this.manualInfoLabel.Location = new System.Drawing.Point(25, 64);
			this.manualInfoLabel.Name = "manualInfoLabel";
			this.manualInfoLabel.Size = new System.Drawing.Size(349, 26);
			this.manualInfoLabel.TabIndex = 1;
			this.manualInfoLabel.Text = "1. Copy the text below to your clipboard";
			// 
			// manualTitleLabel
			// 
			this.manualTitleLabel.AutoSize = true;
			this.manualTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.manualTitleLabel.Location = new System.Drawing.Point(27, 28);
			this.manualTitleLabel.Name = "manualTitleLabel";
			this.manualTitleLabel.Size = new System.Drawing.Size(194, 24);
			this.manualTitleLabel.TabIndex = 0;
			this.manualTitleLabel.Text = "Manual Registration";
			// 
			// cancelLinkLabel
			// 
			this.cancelLinkLabel.AutoSize = true;
			this.cancelLinkLabel.Location = new System.Drawing.Point(17, 339);
			this.cancelLinkLabel.Name = "cancelLinkLabel";
			this.cancelLinkLabel.Size = new System.Drawing.Size(142, 13);
			this.cancelLinkLabel.TabIndex = 2;
			this.cancelLinkLabel.TabStop = true;
			this.cancelLinkLabel.Text = "Request a New Unlock Code";
			this.cancelLinkLabel.Visible = false;
			this.cancelLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.cancelRegLabel_LinkClicked);
			// 
			// unlockErrorPanel
			// 
			this.unlockErrorPanel.BackColor = System.Drawing.SystemColors.Window;
			this.unlockErrorPanel.Controls.Add(this.label4);
			this.unlockErrorPanel.Controls.Add(this.cancelLinkLabel);
			this.unlockErrorPanel.Controls.Add(this.cancelUnlockErrorButton);
			this.unlockErrorPanel.Controls.Add(this.reenterButton);
			this.unlockErrorPanel.Controls.Add(this.unlockErrorInfo3Label);
			this.unlockErrorPanel.Controls.Add(this.completeResultLabel);
			this.unlockErrorPanel.Controls.Add(this.unlockErrorCodeLabel);
			this.unlockErrorPanel.Controls.Add(this.unlockErrorInfoLabel);
			this.unlockErrorPanel.Controls.Add(this.unlockErrorLabel);
			this.unlockErrorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.unlockErrorPanel.Location = new System.Drawing.Point(0, 0);
			this.unlockErrorPanel.Name = "unlockErrorPanel";
			this.unlockErrorPanel.Size = new System.Drawing.Size(400, 409);
			this.unlockErrorPanel.TabIndex = 8;
			this.unlockErrorPanel.Visible = false;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(19, 64);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(350, 15);
			this.label4.TabIndex = 4;
			this.label4.Text = "An error has occurred while attempting to unlock the software.";
			// 
			// cancelUnlockErrorButton
			// 
			this.cancelUnlockErrorButton.Location = new System.Drawing.Point(281, 365);
			this.cancelUnlockErrorButton.Name = "cancelUnlockErrorButton";
			this.cancelUnlockErrorButton.Size = new System.Drawing.Size(97, 23);
			this.cancelUnlockErrorButton.TabIndex = 3;
			this.cancelUnlockErrorButton.Text = "Unlock &Later";
			this.cancelUnlockErrorButton.UseVisualStyleBackColor = true;
			this.cancelUnlockErrorButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// reenterButton
			// 
			this.reenterButton.Location = new System.Drawing.Point(122, 365);
			this.reenterButton.Name = "reenterButton";
			this.reenterButton.Size = new System.Drawing.Size(153, 23);
			this.reenterButton.TabIndex = 1;
			this.reenterButton.Text = "&Re-Submit Unlock Code";
			this.reenterButton.UseVisualStyleBackColor = true;
			this.reenterButton.Click += new System.EventHandler(this.reenterButton_Click);
			// 
			// unlockErrorInfo3Label
			// 
			this.unlockErrorInfo3Label.Location = new System.Drawing.Point(19, 83);
			this.unlockErrorInfo3Label.Name = "unlockErrorInfo3Label";
			this.unlockErrorInfo3Label.Size = new System.Drawing.Size(263, 16);
			this.unlockErrorInfo3Label.TabIndex = 5;
			this.unlockErrorInfo3Label.Text = "Error Information:";
			// 
			// completeResultLabel
			// 
			this.completeResultLabel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.completeResultLabel.Location = new System.Drawing.Point(20, 102);
			this.completeResultLabel.Name = "completeResultLabel";
			this.completeResultLabel.Size = new System.Drawing.Size(364, 77);
			this.completeResultLabel.TabIndex = 6;
			this.completeResultLabel.Text = "<>";
			// 
			// unlockErrorCodeLabel
			// 
			this.unlockErrorCodeLabel.Location = new System.Drawing.Point(42, 207);
			this.unlockErrorCodeLabel.Name = "unlockErrorCodeLabel";
			this.unlockErrorCodeLabel.Size = new System.Drawing.Size(263, 26);
			this.unlockErrorCodeLabel.TabIndex = 8;
			this.unlockErrorCodeLabel.Text = "<unlock code here>";
			// 
			// unlockErrorInfoLabel
			// 
			this.unlockErrorInfoLabel.Location = new System.Drawing.Point(20, 183);
			this.unlockErrorInfoLabel.Name = "unlockErrorInfoLabel";
			this.unlockErrorInfoLabel.Size = new System.Drawing.Size(358, 19);
			this.unlockErrorInfoLabel.TabIndex = 7;
			this.unlockErrorInfoLabel.Text = "Please check your Unlock Code and then try again.";
			// 
			// unlockErrorLabel
			// 
			this.unlockErrorLabel.AutoSize = true;
			this.unlockErrorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.unlockErrorLabel.Location = new System.Drawing.Point(16, 21);
			this.unlockErrorLabel.Name = "unlockErrorLabel";
			this.unlockErrorLabel.Size = new System.Drawing.Size(242, 24);
			this.unlockErrorLabel.TabIndex = 0;
			this.unlockErrorLabel.Text = "Error Unlocking Software";
			// 
			// EmailingPanel
			// 
			this.EmailingPanel.BackColor = System.Drawing.SystemColors.Window;
			this.EmailingPanel.Controls.Add(this.EmailGatheringProgress);
			this.EmailingPanel.Controls.Add(this.label1);
			this.EmailingPanel.Controls.Add(this.label2);
			this.EmailingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.EmailingPanel.Location = new System.Drawing.Point(0, 0);
			this.EmailingPanel.Name = "EmailingPanel";
			this.EmailingPanel.Size = new System.Drawing.Size(400, 409);
			this.EmailingPanel.TabIndex = 10;
			this.EmailingPanel.Visible = false;
			// 
			// EmailGatheringProgress
			// 
			this.EmailGatheringProgress.Location = new System.Drawing.Point(19, 93);
			this.EmailGatheringProgress.Marquee = true;
			this.EmailGatheringProgress.Name = "EmailGatheringProgress";
			this.EmailGatheringProgress.Size = new System.Drawing.Size(363, 23);
			this.EmailGatheringProgress.TabIndex = 9;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.label1.Location = new System.Drawing.Point(16, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(368, 35);
			this.label1.TabIndex = 8;
			this.label1.Text = "Emailing Manual Registration Request";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(17, 55);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(368, 40);
			this.label2.TabIndex = 5;
			this.label2.Text = "Please wait while your software sends this email.";
			// 
			// openRegFileDialog
			// 
			this.openRegFileDialog.Filter = "Vantage Registration Files|*.RegistrationSettings";
			this.openRegFileDialog.Title = "Select Your Registration File";
			// 
			// ManualRegUnlockPanel
			// 
			this.ManualRegUnlockPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.ManualRegUnlockPanel.BackColor = System.Drawing.SystemColors.Window;
			this.ManualRegUnlockPanel.Controls.Add(this.RetrunToManualUnlockLabel);
			this.ManualRegUnlockPanel.Controls.Add(this.RegFileTextBox);
			this.ManualRegUnlockPanel.Controls.Add(this.browseButton);
			this.ManualRegUnlockPanel.Controls.Add(this.label5);
			this.ManualRegUnlockPanel.Controls.Add(this.manRegUnlockButton);
			this.ManualRegUnlockPanel.Controls.Add(this.manRegUnlockLaterButton);
			this.ManualRegUnlockPanel.Controls.Add(this.manCancelLinkLabel);
			this.ManualRegUnlockPanel.Controls.Add(this.label7);
			this.ManualRegUnlockPanel.Controls.Add(this.ManualRegUnlockLabel);
			this.ManualRegUnlockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ManualRegUnlockPanel.Location = new System.Drawing.Point(0, 0);
			this.ManualRegUnlockPanel.Name = "ManualRegUnlockPanel";
			this.ManualRegUnlockPanel.Size = new System.Drawing.Size(400, 409);
			this.ManualRegUnlockPanel.TabIndex = 11;
			this.ManualRegUnlockPanel.Visible = false;
			// 
			// RetrunToManualUnlockLabel
			// 
			this.RetrunToManualUnlockLabel.AutoSize = true;
			this.RetrunToManualUnlockLabel.Location = new System.Drawing.Point(19, 187);
			this.RetrunToManualUnlockLabel.Name = "RetrunToManualUnlockLabel";
			this.RetrunToManualUnlockLabel.Size = new System.Drawing.Size(102, 13);
			this.RetrunToManualUnlockLabel.TabIndex = 6;
			this.RetrunToManualUnlockLabel.TabStop = true;
			this.RetrunToManualUnlockLabel.Text = "Manual Registration";
			this.RetrunToManualUnlockLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.manualRegLinkLabel_LinkClicked);
			// 
			// RegFileTextBox
			// 
			this.RegFileTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.RegFileTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
			this.RegFileTextBox.Location = new System.Drawing.Point(22, 159);
			this.RegFileTextBox.Name = "RegFileTextBox";
			this.RegFileTextBox.Size = new System.Drawing.Size(329, 21);
			this.RegFileTextBox.TabIndex = 1;
			// 
			// browseButton
			// 
			this.browseButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.browseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.browseButton.Location = new System.Drawing.Point(359, 159);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new System.Drawing.Size(22, 22);
			this.browseButton.TabIndex = 2;
			this.browseButton.Text = "...";
			this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(22, 135);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(354, 23);
			this.label5.TabIndex = 30;
			this.label5.Text = "Select your Registration File";
			// 
			// manRegUnlockButton
			// 
			this.manRegUnlockButton.Location = new System.Drawing.Point(208, 370);
			this.manRegUnlockButton.Name = "manRegUnlockButton";
			this.manRegUnlockButton.Size = new System.Drawing.Size(84, 23);
			this.manRegUnlockButton.TabIndex = 3;
			this.manRegUnlockButton.Text = "&Unlock";
			this.manRegUnlockButton.UseVisualStyleBackColor = true;
			this.manRegUnlockButton.Click += new System.EventHandler(this.manRegUnlockButton_Click);
			// 
			// manRegUnlockLaterButton
			// 
			this.manRegUnlockLaterButton.Location = new System.Drawing.Point(298, 370);
			this.manRegUnlockLaterButton.Name = "manRegUnlockLaterButton";
			this.manRegUnlockLaterButton.Size = new System.Drawing.Size(84, 23);
			this.manRegUnlockLaterButton.TabIndex = 4;
			this.manRegUnlockLaterButton.Text = "Unlock &Later";
			this.manRegUnlockLaterButton.UseVisualStyleBackColor = true;
			this.manRegUnlockLaterButton.Click += new System.EventHandler(this.UnlockLaterButton_Click);
			// 
			// manCancelLinkLabel
			// 
			this.manCancelLinkLabel.AutoSize = true;
			this.manCancelLinkLabel.Location = new System.Drawing.Point(101, 375);
			this.manCancelLinkLabel.Name = "manCancelLinkLabel";
			this.manCancelLinkLabel.Size = new System.Drawing.Size(100, 13);
			this.manCancelLinkLabel.TabIndex = 5;
			this.manCancelLinkLabel.TabStop = true;
			this.manCancelLinkLabel.Text = "Cancel Registration";
			this.manCancelLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.cancelRegLabel_LinkClicked);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(17, 64);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(364, 60);
			this.label7.TabIndex = 1;
			this.label7.Text = "You will receive your registration file via email (allow up to 24 hours); once received please enter it below. ";
			// 
			// ManualRegUnlockLabel
			// 
			this.ManualRegUnlockLabel.AutoSize = true;
			this.ManualRegUnlockLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.ManualRegUnlockLabel.Location = new System.Drawing.Point(16, 21);
			this.ManualRegUnlockLabel.Name = "ManualRegUnlockLabel";
			this.ManualRegUnlockLabel.Size = new System.Drawing.Size(220, 24);
			this.ManualRegUnlockLabel.TabIndex = 0;
			this.ManualRegUnlockLabel.Text = "Use a Registration File";
			// 
			// submitToolTip
			// 
			this.submitToolTip.ShowAlways = true;
			// 
			// RegistrationDialog
			// 
			this.ClientSize = new System.Drawing.Size(400, 409);
			this.Controls.Add(this.detailsPanel);
			this.Controls.Add(this.requestErrorPanel);
			this.Controls.Add(this.requestPanel);
			this.Controls.Add(this.completePanel);
			this.Controls.Add(this.ManualRegUnlockPanel);
			this.Controls.Add(this.unlockErrorPanel);
			this.Controls.Add(this.manualPanel);
			this.Controls.Add(this.EmailingPanel);
			this.Controls.Add(this.activatingPanel);
			this.Controls.Add(this.unlockPanel);
			this.Name = "RegistrationDialog";
			this.Text = "Registration";
			this.detailsPanel.ResumeLayout(false);
			this.detailsPanel.PerformLayout();
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel2.PerformLayout();
			this.requestPanel.ResumeLayout(false);
			this.unlockPanel.ResumeLayout(false);
			this.unlockPanel.PerformLayout();
			this.activatingPanel.ResumeLayout(false);
			this.completePanel.ResumeLayout(false);
			this.completePanel.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.requestErrorPanel.ResumeLayout(false);
			this.requestErrorPanel.PerformLayout();
			this.manualPanel.ResumeLayout(false);
			this.manualPanel.PerformLayout();
			this.unlockErrorPanel.ResumeLayout(false);
			this.unlockErrorPanel.PerformLayout();
			this.EmailingPanel.ResumeLayout(false);
			this.ManualRegUnlockPanel.ResumeLayout(false);
			this.ManualRegUnlockPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Copies saved info into the detail fields and shows the panel for info.RegPage. Each
		/// panel starts hidden from InitializeComponent, so a page value outside 0 to 4 leaves none
		/// visible.
		/// </summary>
		protected void Restore()
		{
			usernameText.Text = info.Username;
			usernameLabel.Text = "Contact Name";
			companyText.Text = info.Company;
			emailText.Text = info.Email;
			serialPrefixLabel.Text = badge.Properties.GetString("Registration.SerialPrefix");

			// With a two-character prefix a valid serial is 16 long, e.g. "AB1234-5678-9012" with
			// dashes at 6 and 11, so Substring(2,4), (7,4) and (12,4) give "1234", "5678" and
			// "9012". A null or malformed serial clears all three boxes instead.
			if (ValidateSerial(info.Serial))
			{
				serialPart1.Text = info.Serial.Substring(2, 4);
				serialPart2.Text = info.Serial.Substring(7, 4);
				serialPart3.Text = info.Serial.Substring(12, 4);
			}
			else
			{
				ClearSerial();
			}

			// A saved complete page is dropped back to the details page when a subscription has
			// expired, or for a non-subscription when it is both registered and expired; the
			// change is committed at once so the next open starts there too.
			if (info.RegPage == 3)
			{
				if (info.IsSubscription)
				{
					if (info.IsSubscriptionExpired)
					{
						info.RegPage = 0;
						info.Commit();
					}
				}
				else
				{
					if (info.IsRegistered && info.IsExpired)
					{
						info.RegPage = 0;
						info.Commit();
					}
				}
			}

			if (info.RegPage == 0)
			{
				detailsPanel.Visible = true;
				return;
			}
			if (info.RegPage == 1)
			{
				unlockPanel.Visible = true;
				// The cancel link is shown only on the unlock page, so a pending request can be
				// abandoned from there.
				cancelRegLabel.Visible = true;
				return;
			}
			if (info.RegPage == 2)
			{
				manualPanel.Visible = true;
				return;
			}
			if (info.RegPage == 3)
			{
				completePanel.Visible = true;
				return;
			}
			if (info.RegPage == 4)
			{
				ManualRegUnlockPanel.Visible = true;
				return;
			}
		}

		/// <summary>
		/// Called before every request, verify and email so the server and the manual string see
		/// what is on screen. The dialog has no address, phone or fax inputs, so those fields are
		/// always written as "-".
		/// </summary>
		protected void Commit()
		{
			info.Username = usernameText.Text;
			info.Company = companyText.Text;
			info.Email = emailText.Text;
			info.Serial = GetSerial();
			info.Address1 = "-";
			info.Address2 = "-";
			info.City = "-";
			info.State = "-";
			info.Postcode = "-";
			info.Country = "-";
			info.Phone = "-";
			info.Fax = "-";
			info.Commit();
		}

		/// <summary>
		/// True when Email.IsConfigured or the default value under HKLM\SOFTWARE\Clients\Mail is a
		/// non-empty string. An exception from IsConfigured only counts as not configured, but any
		/// exception while reading the registry makes the whole result false.
		/// </summary>
		bool PcHasEmail()
		{
			bool emailConfigured = false;
			try
			{
				emailConfigured = Email.IsConfigured;
			}
			catch
			{
				emailConfigured = false;
			}

			try
			{
				object existingMailClients = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Clients\Mail", "", "none");	
				return emailConfigured || (existingMailClients.ToString() != null && existingMailClients.ToString() != "");
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// After confirmation the server notice is best effort: its failure is only traced and the
		/// local revert still runs. A failure in RevertTrial or CommitAll shows the message and
		/// keeps the dialog open; only success closes it.
		/// </summary>
		void RevertToTrial(object sender, EventArgs e)
		{
			if (MessageBox.Show("This will deregister your software and re-start the evaluation. Are you sure you want to proceed?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				try
				{
					Registration.NotifyTrialRevert(badge, info);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.WriteLine(string.Format("Unable to notify registration server of trial revert: {0}", ex.ToString()));
				}
				try
				{
					info.RevertTrial();
					info.CommitAll();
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
		/// Builds prefix + part1 + "-" + part2 + "-" + part3 with no dash after the prefix;
		/// four-digit parts give a length of prefix length plus 14, which is what ValidateSerial
		/// expects.
		/// </summary>
		string GetSerial()
		{
			return string.Format("{0}{1}-{2}-{3}", badge.Properties.GetString("Registration.SerialPrefix"), serialPart1.Text, serialPart2.Text, serialPart3.Text);
		}

		bool ValidateSerial()
		{
			return ValidateSerial(GetSerial());
		}

		bool ValidateSerial(string serial)
		{
			string prefix = badge.Properties.GetString("Registration.SerialPrefix");

			// Checks shape only: ordinal prefix match, total length prefix+14, and dashes at
			// prefix+4 and prefix+9, with the length tested before indexing. With prefix "AB",
			// "AB1234-5678-9012" passes and "AB123-45678-9012" fails on the dash positions; digits
			// are not checked here.
			return (serial != null)
				&& serial.StartsWith(prefix, StringComparison.Ordinal)
				&& (serial.Length == (14 + prefix.Length))
				&& serial[4 + prefix.Length] == '-'
				&& serial[9 + prefix.Length] == '-';
		}

		void ClearSerial()
		{
			serialPart1.Text = "";
			serialPart2.Text = "";
			serialPart3.Text = "";
		}

		/// <summary>
		/// Pastes only when the clipboard text passes ValidateSerial, splitting what follows its
		/// first two characters on '-' into the three boxes. Failing text leaves the boxes
		/// unchanged, while a clipboard with no text clears them.
		/// </summary>
		private void SerialButton_Click(object sender, EventArgs e)
		{
			if (Clipboard.ContainsText())
			{
				string text = Clipboard.GetText();
				if (ValidateSerial(text))
				{
					string prefix = text.Substring(0, 2);
					string[] parts = text.Substring(2).Split('-');

					serialPart1.Text = parts[0];
					serialPart2.Text = parts[1];
					serialPart3.Text = parts[2];
				}
			}
			else
			{
				ClearSerial();
			}
		}

		/// <summary>
		/// Moves focus to the next box once it holds four characters and the caret sits at the end,
		/// so editing in the middle doesn't jump.
		/// </summary>
		private void serialPart1_TextChanged(object sender, EventArgs e)
		{
			if (serialPart1.Text.Length == 4 && serialPart1.SelectionStart == 4)
				serialPart2.Focus();
		}

		private void serialPart2_TextChanged(object sender, EventArgs e)
		{
			if (serialPart2.Text.Length == 4 && serialPart2.SelectionStart == 4)
				serialPart3.Focus();
		}

		/// <summary>
		/// Backspace in an empty box sends focus back to the previous box with the caret at its
		/// end.
		/// </summary>
		private void serialPart2_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Back && serialPart2.Text == "")
			{
				serialPart1.Focus();
				serialPart1.SelectionStart = serialPart1.Text.Length;
			}
		}

		private void serialPart3_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Back && serialPart3.Text == "")
			{
				serialPart2.Focus();
				serialPart2.SelectionStart = serialPart2.Text.Length;
			}
		}

		/// <summary>
		/// Runs on the UI thread via Invoke. Success saves Submit and page 1 and shows the unlock
		/// page. A failure whose text contains "Unlock code not unique" also goes to the unlock
		/// page, matched inside the formatted message; any other failure shows the request-error
		/// page. State is committed in every case.
		/// </summary>
		public void FormRequestComplete(string message, bool success)
		{
			submitResultLabel.ForeColor = success ? SystemColors.ControlText : Color.Red;
			submitResultLabel.Text = message;
			if (!success)
			{
				info.Submit = false;
				
				if (submitResultLabel.Text.Contains("Unlock code not unique"))
				{
					info.RegPage = 1;
					unlockPanel.Visible = true;
					requestPanel.Visible = false;
				}
				else
				{
					requestErrorPanel.Visible = true;
					requestPanel.Visible = false;
				}		
			}
			else
			{
				info.Submit = true;
				info.RegPage = 1;
				unlockPanel.Visible = true;
				requestPanel.Visible = false;
			}
			info.Commit();
		}

		/// <summary>
		/// Shared by FormRequestComplete and FormVerifyComplete so either can be passed to Invoke
		/// with a (message, success) argument array.
		/// </summary>
		delegate void UpdateDelegate(string message, bool success);

		/// <summary>
		/// Marshals a result to the form, doing nothing once the window has been closed.
		/// </summary>
		private void InvokeIfOpen(UpdateDelegate method, object[] args)
		{
			// The filter swallows InvalidOperationException only when the form is disposed, being
			// disposed or has no handle; anything else still reaches the caller.
			try
			{
				Invoke(method, args);
			}
			catch (InvalidOperationException) when (IsDisposed || Disposing || !IsHandleCreated)
			{
			}
		}

		/// <summary>
		/// Runs as the async callback on a worker thread; EndInvoke rethrows the request's
		/// exception, which the most specific catch formats. The success path calls Invoke
		/// directly, so if that throws, the general catch reports it through InvokeIfOpen.
		/// </summary>
		private void RequestComplete(IAsyncResult result)
		{
			try
			{
				requestDelegate.EndInvoke(result);
				Invoke(new UpdateDelegate(FormRequestComplete), new object[] { localizer["UnlockCodeRequested"], true });
			}
			catch (RegistrationException e)
			{
				InvokeIfOpen(new UpdateDelegate(FormRequestComplete), new object[] { localizer.GetFormat("RegistrationError", e.Message), false });
			}
			catch (WebException e)
			{
				InvokeIfOpen(new UpdateDelegate(FormRequestComplete), new object[] { localizer.GetFormat("WebError", e.Message), false });
			}
			catch (Exception e)
			{
				InvokeIfOpen(new UpdateDelegate(FormRequestComplete), new object[] { "Error : " + e.Message, false });
			}
		}

		/// <summary>
		/// Shows the progress panel and clears the previous result before starting, so the callback
		/// always finds requestPanel as the visible page to replace.
		/// </summary>
		private void RequestUnlock()
		{	
			requestPanel.Visible = true;
			detailsPanel.Visible = false;
			submitResultLabel.Text = "";
			submitResultLabel.ForeColor = SystemColors.ControlText;
			requestDelegate.BeginInvoke(badge, info, new AsyncCallback(RequestComplete), null);
		}

		bool ValidateUnlock(string unlock)
		{
			// Checks shape only: 24 characters with dashes at indexes 5, 11 and 17; the other
			// characters are not examined.
			return (unlock != null)
				&& (unlock.Length == 24)
				&& unlock[5] == '-' && unlock[11] == '-' && unlock[17] == '-';
		}

		/// <summary>
		/// The trimmed code is stored in info and the whole form committed before verification
		/// starts, so the verify call and any error page see the same code.
		/// </summary>
		private void VerifyUnlock()
		{
			activatingPanel.Visible = true;
			unlockPanel.Visible = false;
			completeResultLabel.Text = "";
			completeResultLabel.ForeColor = SystemColors.ControlText;
			info.Unlock = unlockText.Text.Trim();
			Commit();
			verifyDelegate.BeginInvoke(badge, info, new AsyncCallback(VerifyComplete), null);
		}

		/// <summary>
		/// On failure the saved page is left as it was and the attempted code is shown on the error
		/// page; success stores page 3, refreshes the expiry text and shows the complete page.
		/// </summary>
		private void FormVerifyComplete(string message, bool success)
		{
			completeResultLabel.ForeColor = success ? SystemColors.ControlText : Color.Red;
			completeResultLabel.Text = message;
			if (!success)
			{
				unlockErrorCodeLabel.Text = info.Unlock;
				info.Commit();
				unlockErrorPanel.Visible = true;
				activatingPanel.Visible = false;		
			}
			else
			{
				info.RegPage = 3;
				info.Commit();
				SetExpireString();
				completePanel.Visible = true;
				activatingPanel.Visible = false;
			}
		}

		/// <summary>
		/// Page 3 is committed here on the worker thread before the UI update, so a successful
		/// verification is saved even if marshalling to the form then fails. Each failure is traced
		/// with the full exception before its message goes to the form.
		/// </summary>
		private void VerifyComplete(IAsyncResult result)
		{
			try
			{
				verifyDelegate.EndInvoke(result);
				info.RegPage = 3;
				info.Commit();
				Invoke(new UpdateDelegate(FormVerifyComplete), new object[] { localizer["UnlockCompleted"], true });
			}
			catch (RegistrationException e)
			{
                System.Diagnostics.Trace.WriteLine(string.Format("Registration Verify Error: {0}: {1}", localizer.GetFormat("RegistrationError", e.Message), e.ToString()));
				InvokeIfOpen(new UpdateDelegate(FormVerifyComplete), new object[] { localizer.GetFormat("RegistrationError", e.Message), false });
			}
			catch (WebException e)
			{
                System.Diagnostics.Trace.WriteLine(string.Format("Registration Verify Error: {0}: {1}", localizer.GetFormat("WebError", e.Message), e.ToString()));
                InvokeIfOpen(new UpdateDelegate(FormVerifyComplete), new object[] { localizer.GetFormat("WebError", e.Message), false });
			}
			catch (UnauthorizedAccessException e)
			{
                System.Diagnostics.Trace.WriteLine(string.Format("Registration Verify Error: {0}: {1}", "Unauthorized Access: IO access/security error. ERROR: " + e.Message, e.ToString()));
                InvokeIfOpen(new UpdateDelegate(FormVerifyComplete), new object[] { "Unauthorized Access: IO access/security error. ERROR: " + e.Message, false });
			}
			catch (Exception e)
			{
                System.Diagnostics.Trace.WriteLine(string.Format("Registration Verify Error: {0}: {1}", "Unknown Error: " + e.Message, e.ToString()));
                InvokeIfOpen(new UpdateDelegate(FormVerifyComplete), new object[] { "Unknown Error: " + e.Message, false });
			}
		}

		/// <summary>
		/// Every field is checked without stopping at the first failure, so all bad fields turn
		/// Bisque together; colours are reset first so fields fixed since the last try lose their
		/// highlight. Only when all pass are details committed and the request sent.
		/// </summary>
		private void SubmitRequestButton_Click(object sender, EventArgs e)
		{
			bool okay = true;

			serialPart1.BackColor = SystemColors.Window;
			serialPart2.BackColor = SystemColors.Window;
			serialPart3.BackColor = SystemColors.Window;
			if (!ValidateSerial())
			{
				okay = false;
				serialPart1.BackColor = Color.Bisque;
				serialPart2.BackColor = Color.Bisque;
				serialPart3.BackColor = Color.Bisque;
			}

			companyText.BackColor = SystemColors.Window;
			if (string.IsNullOrEmpty(companyText.Text))
			{
				okay = false;
				companyText.BackColor = Color.Bisque;
			}
			usernameText.BackColor = SystemColors.Window;
			if (string.IsNullOrEmpty(usernameText.Text))
			{
				okay = false;
				usernameText.BackColor = Color.Bisque;
			}
			emailText.BackColor = SystemColors.Window;
			if (!emailValidator.IsMatch(emailText.Text))
			{
				okay = false;
				emailText.BackColor = Color.Bisque;
			}

			if (okay)
			{
				Commit();
				RequestUnlock();
			}
			else
			{
				MessageBox.Show("Further information is required before continuing. Update the highlighted fields and try again.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void UnlockButton_Click(object sender, EventArgs e)
		{
			// Empty and malformed codes give the same message; ValidateUnlock here is stricter
			// than the check that enables the button.
			if (unlockText.Text != "")
			{
				if (ValidateUnlock(unlockText.Text.Trim()))
					VerifyUnlock();
				else
					MessageBox.Show("Invalid Unlock Code.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
				MessageBox.Show("Invalid Unlock Code.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		

		/// <summary>
		/// Shared by the cancel links on the unlock, manual, registration-file and unlock-error
		/// pages. Clears Submit and the unlock code, returns to page 0 and hides each of those
		/// pages; the other saved details are kept.
		/// </summary>
		private void cancelRegLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (MessageBox.Show("Cancel Registration and start over?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				info.Submit = false;
				info.Unlock = "";
				info.RegPage = 0;
				info.Commit();
				detailsPanel.Visible = true;
				cancelRegLabel.Visible = false;
				unlockText.Text = "";
				UnlockButton.Enabled = false;
				unlockPanel.Visible = false;
				ManualRegUnlockPanel.Visible = false;
				manualPanel.Visible = false;
                unlockErrorPanel.Visible = false;
			}
		}

		private void revertLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			RevertToTrial(sender, e);
		}

		/// <summary>
		/// Used by manualRegLinkLabel and RetrunToManualUnlockLabel. It checks committed info, not
		/// the text boxes, and only an empty string counts as missing; with details present it
		/// rebuilds the manual string and address before showing page 2.
		/// </summary>
		private void manualRegLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (info.Email == "" || info.Company == "" || info.Serial == "")
			{
				if (MessageBox.Show("Unable to create a Manual unlock string as details are missing. Please fill in the Details page and click 'Request Unlock Code' to commit these details. Would you like to do this now?", "Error", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
				{
					info.RegPage = 0;
					info.Commit();
					detailsPanel.Visible = true;
					ManualRegUnlockPanel.Visible = false;
					requestErrorPanel.Visible = false;
				}
			}
			else
			{
				manualUnlockLabel.Text = info.GetManualStringNonEscaped();
				ManualEmailLabel.Text = info.Email;
				info.RegPage = 2;
				info.Commit();
				manualPanel.Visible = true;
				ManualRegUnlockPanel.Visible = false;
				requestErrorPanel.Visible = false;
			}
		}

		/// <summary>
		/// Commits first so the manual string matches the form. With a configured sender the
		/// request goes out in the background behind EmailingPanel; otherwise Email.Open is given
		/// the address, subject and body.
		/// </summary>
		private void DoEmail()
		{
			Commit();

            bool emailConfigured = false;
            try
            {
                emailConfigured = Email.IsConfigured;
            }
            catch
            {
                emailConfigured = false;
            }

            if (emailConfigured)
			{
				EmailingPanel.Visible = true;
				manualPanel.Visible = false;
				ThreadEmailRequest();
			}
			else
			{
				Email.Open(badge.Properties.GetString("Registration.ManualEmail"), localizer["ManualRegistration"], info.GetManualString());
			}
		}

		private void manualUnlockButton_Click(object sender, EventArgs e)
		{
			// Marks the request as submitted and moves to page 4, where the registration file is
			// chosen.
			if (MessageBox.Show("Please ensure you have received your manual registration file before continuing", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				info.Submit = true;
				info.RegPage = 4;
				info.Commit();
				ManualRegUnlockPanel.Visible = true;
				manualPanel.Visible = false;
			}
		}

		/// <summary>
		/// Clears the saved code but not unlockText, so the rejected code stays in the box for
		/// editing.
		/// </summary>
		private void reenterButton_Click(object sender, EventArgs e)
		{
			info.Unlock = "";
			info.Commit();
			unlockPanel.Visible = true;
			unlockErrorPanel.Visible = false;
		}

		/// <summary>
		/// Shared by the close and "Unlock Later" buttons on the details, complete, request-error,
		/// manual and unlock-error pages.
		/// </summary>
		private void closeButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Also wired to manRegUnlockLaterButton on the registration-file page.
		/// </summary>
		private void UnlockLaterButton_Click(object sender, EventArgs e)
		{
			MessageBox.Show("To unlock later, re-open the registration dialog by selecting Tools | Registration.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
			Close();
		}

		

		/// <summary>
		/// Re-checks the Unlock button after pasting, since a paste by button raises no KeyUp on
		/// the text box.
		/// </summary>
		private void pasteUnlock_Click(object sender, EventArgs e)
		{
			unlockText.Text = Clipboard.GetText().Trim();
			UnlockButtonEnabledStateCheck();
		}

		/// <summary>
		/// Enables Unlock for any 24-character text containing at least one dash;
		/// UnlockButton_Click still applies ValidateUnlock.
		/// </summary>
		void UnlockButtonEnabledStateCheck()
		{
			if (unlockText.Text.Length == 24 && unlockText.Text.Contains("-"))
			{
				UnlockButton.Enabled = true;
			}
			else
			{
				UnlockButton.Enabled = false;
			}
		}

		/// <summary>
		/// Returns to the details page with the earlier entries still in the boxes; the saved page
		/// is not changed.
		/// </summary>
		private void requestErrorResubmitButton_Click(object sender, EventArgs e)
		{
			detailsPanel.Visible = true;
			requestErrorPanel.Visible = false;
		}

		/// <summary>
		/// Goes back to page 0 so details can be resubmitted, leaving the current registration in
		/// info as it is.
		/// </summary>
		private void reRegisterButton_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("This will allow you to resubmit your data for a new unlock code. Are you sure you want to proceed?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				info.RegPage = 0;
				info.Commit();
				detailsPanel.Visible = true;
				completePanel.Visible = false;
			}
		}

		private void browseButton_Click(object sender, EventArgs e)
		{
			// RegFileTextBox changes only when the user picks a file; cancelling keeps the
			// previous path.
			unlockText.Text = "";
			if (openRegFileDialog.ShowDialog(this) == DialogResult.OK)
			{

				RegFileTextBox.Text = openRegFileDialog.FileName;
			}
		}

		/// <summary>
		/// Jumps straight to the registration-file page without validating or committing the
		/// details.
		/// </summary>
		private void trialExtensionLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			info.RegPage = 4;
			info.Commit();
			ManualRegUnlockPanel.Visible = true;
			detailsPanel.Visible = false;
		}

		/// <summary>
		/// The file is first read into a separate RegistrationInfo so an expired one is rejected
		/// without touching info; only then is it loaded into info. A file that loads but isn't
		/// registered sets page 0 and blanks RegisteredInfoLabel, yet the complete page is still
		/// shown. Any exception from reading or loading gives the invalid-file message.
		/// </summary>
		private void manRegUnlockButton_Click(object sender, EventArgs e)
		{
			try
			{
				RegistrationInfo manRegFileRegInfo = info.GetManualRegFile(RegFileTextBox.Text);
				// Expired means IsExpired, or registered with an expired subscription.
				if (manRegFileRegInfo.IsExpired || (manRegFileRegInfo.IsRegistered && manRegFileRegInfo.IsSubscriptionExpired))
				{
					MessageBox.Show("The selected Registration File has expired. Unable to unlock software.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else
				{
					info.LoadFromFile(RegFileTextBox.Text);

					if (info.IsRegistered)
					{
						info.RegPage = 3;
						info.Commit();
					}
					else
					{
						info.RegPage = 0;
						RegisteredInfoLabel.Text = "";
						info.Commit();
					}

					completeResultLabel.Text = localizer["UnlockCompleted"];
					SetExpireString();
					completePanel.Visible = true;
					ManualRegUnlockPanel.Visible = false;
				}
				manRegFileRegInfo = null;
			}
			catch
			{
				MessageBox.Show("The selected Registration File is invalid. Unable to unlock software.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void CopyToClipboardLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Copies the non-escaped form, the same text manualUnlockLabel displays.
			Clipboard.SetText(info.GetManualStringNonEscaped());
			MessageBox.Show("Your manual registration string has been copied to clipboard", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void WebPageLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Opens the link's own text through the shell, so changing the label text changes the
			// target.
			System.Diagnostics.Process.Start(WebPageLinkLabel.Text);
		}

		/// <summary>
		/// Email.Send runs on the worker thread and its result is captured in success. If Send
		/// throws, the work ends with success still false and the error message is shown. Started
		/// from the UI thread, RunWorkerCompleted runs there, so it can switch panels directly.
		/// </summary>
		public void ThreadEmailRequest()
		{
			BackgroundWorker w = new BackgroundWorker();
			w.WorkerReportsProgress = true;
			bool success = false;
			w.DoWork += (object o, DoWorkEventArgs args) =>
			{
				success = Email.Send(badge.Properties.GetString("Registration.ManualEmail"), localizer["ManualRegistration"], info.GetManualString());
			};

			w.ProgressChanged += (object o, ProgressChangedEventArgs args) =>
			{

			};

			w.RunWorkerCompleted += (object o, RunWorkerCompletedEventArgs args) =>
			{
				manualPanel.Visible = true;
				EmailingPanel.Visible = false;
				if (!success)
				{
					MessageBox.Show("Error sending email. Please 'Copy To Clipboard' and send the information manually.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else
				{
					MessageBox.Show("Email has been sent. Your manual registration file should arrive via email within 24hrs.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			};

			w.RunWorkerAsync();
		}

		/// <summary>
		/// Returns true, meaning suppress, for any character that is neither a digit nor a control
		/// character, so letters are dropped while Backspace and Ctrl shortcuts still get through.
		/// </summary>
		bool NumberOnlyCheck(char key)
		{
			if (!char.IsControl(key) && !char.IsDigit(key))
			{
				return true;
			}
			else
			{
				return false;
			}
		
		}

		private void serialPart1_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Assigning the result to Handled keeps non-digit characters out of the box; the other
			// two serial boxes do the same.
			e.Handled = NumberOnlyCheck(e.KeyChar);
		}

		private void serialPart2_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = NumberOnlyCheck(e.KeyChar);
		}

		private void serialPart3_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = NumberOnlyCheck(e.KeyChar);
		}

		private void unlockText_KeyUp(object sender, KeyEventArgs e)
		{
			// Re-checks on every key release so typing or deleting updates the Unlock button.
			UnlockButtonEnabledStateCheck();
		}

        private void privacyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            
        }
    }
}
