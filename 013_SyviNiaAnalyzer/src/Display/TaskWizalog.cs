/*
 * Provides a three-page wizard dialog (general, schedule, authentication) that edits an analyzer
 * job and mirrors its schedule into Windows Task Scheduler. Restore fills the controls from the
 * job and from the scheduler task whose name is the application name followed by the job key in
 * brackets. ValidatePage checks one page at a time; for the authentication page it runs a password
 * check that sets FailedAuthenticationCheck and AuthError. OnValidate then writes the name and
 * email recipients onto the job and creates, updates or deletes the scheduler task, which is why
 * Commit is empty. The schedule checkbox decides whether the recurrence frame, the authentication
 * page and the Next button are enabled.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Principal;

using SyviNia.Common.Display;
using SyviNia.Library;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Controls;

using Microsoft.Win32.TaskScheduler;

using Task = SyviNia.Analyzer.Classes.Tasks.Job;

namespace SyviNia.Analyzer.Display
{
	public class TaskWizalog : SyviNia.Common.Display.Wizalog
	{
		private SyviNia.Common.Display.WizalogPage pageGeneral;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textName;
		private System.Windows.Forms.CheckBox checkEmailResults;
		private System.Windows.Forms.TextBox textEmailResults;
		private SyviNia.Common.Display.RecurrenceFrame recurrenceFrame;
		private SyviNia.Common.Display.WizalogPage pageSchedule;
        /// <summary>
        /// Reachable only while scheduling is enabled; Restore and
        /// EnableScheduleCheck_CheckedChanged set its button from the schedule checkbox.
        /// </summary>
        private SyviNia.Common.Display.WizalogPage authPage;
        private SyviNia.Controls.BorderPanel borderPanel1;
		private System.Windows.Forms.TextBox textKey;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox enableScheduleCheck;
		private System.Windows.Forms.LinkLabel labelNoEdit;
        private Label usernameLabel;
        private TextBox passwordBox;
        private Label passwordLabel;
        private TextBox usernameBox;
        private Panel authPanel;
        /// <summary>
        /// Filled through the out parameter of the password check in ValidatePage and appended to
        /// the failure message in OnValidate; reset to empty before each check.
        /// </summary>
        private string AuthError = "";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Supplies the NewTask, EditTask, RequireName and SchedulerUnavailable strings used below.
		/// </summary>
		private Localizer localizer;
		/// <summary>
		/// The single trigger read from the scheduler in Restore, kept as the baseline for
		/// ScheduleChanged; null when the scheduler task has zero or several triggers.
		/// </summary>
		private Trigger previousTrigger;

		/// <summary>
		/// The job is stored last; Restore and OnValidate read it and its Key without null checks.
		/// </summary>
		public TaskWizalog(Task task)
			: base()
		{
			InitializeComponent();
			Analyzer.Localize(this);
			localizer = Analyzer.GetLocalizer("TaskWizalog");
			EyeCandy.UpdateUI(this);

			this.task = task;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.pageGeneral = new SyviNia.Common.Display.WizalogPage();
            this.labelNoEdit = new System.Windows.Forms.LinkLabel();
            this.checkEmailResults = new System.Windows.Forms.CheckBox();
            this.textName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textEmailResults = new System.Windows.Forms.TextBox();
            this.pageSchedule = new SyviNia.Common.Display.WizalogPage();
            this.enableScheduleCheck = new System.Windows.Forms.CheckBox();
            this.borderPanel1 = new SyviNia.Controls.BorderPanel();
            this.recurrenceFrame = new SyviNia.Common.Display.RecurrenceFrame();
            this.textKey = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.authPage = new SyviNia.Common.Display.WizalogPage();
            this.authPanel = new System.Windows.Forms.Panel();
            this.passwordBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.usernameBox = new System.Windows.Forms.TextBox();
            this.usernameLabel = new System.Windows.Forms.Label();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.pageGeneral.SuspendLayout();
            this.pageSchedule.SuspendLayout();
            this.borderPanel1.SuspendLayout();
            this.authPage.SuspendLayout();
            this.authPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageManager
            // 
            this.pageManager.DisplayPage = 2;
            this.pageManager.Pages.Add(this.pageGeneral);
            this.pageManager.Pages.Add(this.pageSchedule);
            this.pageManager.Pages.Add(this.authPage);
            // 
            // pageGeneral
            // 
            this.pageGeneral.Controls.Add(this.labelNoEdit);
            this.pageGeneral.Controls.Add(this.checkEmailResults);
            this.pageGeneral.Controls.Add(this.textName);
            this.pageGeneral.Controls.Add(this.label1);
            this.pageGeneral.Controls.Add(this.textEmailResults);
            this.pageGeneral.Description = "Set up your task properties.";
            this.pageGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageGeneral.HelpTopic = null;
            this.pageGeneral.Indent = 0;
            this.pageGeneral.Location = new System.Drawing.Point(0, 0);
            this.pageGeneral.Manager = this.pageManager;
            this.pageGeneral.Name = "pageGeneral";
            this.pageGeneral.Size = new System.Drawing.Size(392, 295);
            this.pageGeneral.TabIndex = 0;
            this.pageGeneral.Text = "General";
            this.pageGeneral.Title = "General Options";
            // 
            // labelNoEdit
            // 
            this.labelNoEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelNoEdit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelNoEdit.LinkArea = new System.Windows.Forms.LinkArea(76, 4);
            this.labelNoEdit.Location = new System.Drawing.Point(8, 240);
            this.labelNoEdit.Name = "labelNoEdit";
            this.labelNoEdit.Size = new System.Drawing.Size(376, 48);
            this.labelNoEdit.TabIndex = 11;
            this.labelNoEdit.TabStop = true;
            this.labelNoEdit.Text = "Windows Task Scheduler contains advanced configuration for this task. Click here " +
    "to edit.";
            this.labelNoEdit.UseCompatibleTextRendering = true;
            // 
            // checkEmailResults
            // 
            this.checkEmailResults.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkEmailResults.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkEmailResults.Location = new System.Drawing.Point(8, 40);
            this.checkEmailResults.Name = "checkEmailResults";
            this.checkEmailResults.Size = new System.Drawing.Size(296, 24);
            this.checkEmailResults.TabIndex = 4;
            this.checkEmailResults.Text = "Send task results by email";
            this.checkEmailResults.CheckedChanged += new System.EventHandler(this.CheckEmailResults_CheckedChanged);
            // 
            // textName
            // 
            this.textName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textName.Location = new System.Drawing.Point(64, 8);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(320, 20);
            this.textName.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textEmailResults
            // 
            this.textEmailResults.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textEmailResults.Location = new System.Drawing.Point(8, 64);
            this.textEmailResults.Name = "textEmailResults";
            this.textEmailResults.Size = new System.Drawing.Size(376, 20);
            this.textEmailResults.TabIndex = 5;
            // 
            // pageSchedule
            // 
            this.pageSchedule.Controls.Add(this.enableScheduleCheck);
            this.pageSchedule.Controls.Add(this.borderPanel1);
            this.pageSchedule.Controls.Add(this.textKey);
            this.pageSchedule.Controls.Add(this.label2);
            this.pageSchedule.Description = "Select when you would like the task to run.";
            this.pageSchedule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageSchedule.HelpTopic = null;
            this.pageSchedule.Indent = 0;
            this.pageSchedule.Location = new System.Drawing.Point(0, 0);
            this.pageSchedule.Manager = this.pageManager;
            this.pageSchedule.Name = "pageSchedule";
            this.pageSchedule.Size = new System.Drawing.Size(392, 295);
            this.pageSchedule.TabIndex = 0;
            this.pageSchedule.Text = "Schedule";
            this.pageSchedule.Title = "Schedule Options";
            // 
            // enableScheduleCheck
            // 
            this.enableScheduleCheck.AutoSize = true;
            this.enableScheduleCheck.Checked = true;
            this.enableScheduleCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.enableScheduleCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.enableScheduleCheck.Location = new System.Drawing.Point(8, 8);
            this.enableScheduleCheck.Name = "enableScheduleCheck";
            this.enableScheduleCheck.Size = new System.Drawing.Size(228, 18);
            this.enableScheduleCheck.TabIndex = 7;
            this.enableScheduleCheck.Text = "Run task using Windows Task Scheduler";
            this.enableScheduleCheck.CheckedChanged += new System.EventHandler(this.EnableScheduleCheck_CheckedChanged);
            // 
            // borderPanel1
            // 
            this.borderPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderPanel1.Controls.Add(this.recurrenceFrame);
            this.borderPanel1.Location = new System.Drawing.Point(8, 56);
            this.borderPanel1.Name = "borderPanel1";
            this.borderPanel1.Padding = new System.Windows.Forms.Padding(1);
            this.borderPanel1.ShowBorder = true;
            this.borderPanel1.Size = new System.Drawing.Size(376, 232);
            this.borderPanel1.TabIndex = 6;
            // 
            // recurrenceFrame
            // 
            this.recurrenceFrame.BackColor = System.Drawing.Color.Transparent;
            this.recurrenceFrame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recurrenceFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.recurrenceFrame.Location = new System.Drawing.Point(1, 1);
            this.recurrenceFrame.Name = "recurrenceFrame";
            this.recurrenceFrame.Size = new System.Drawing.Size(374, 230);
            this.recurrenceFrame.TabIndex = 0;
            // 
            // textKey
            // 
            this.textKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textKey.BackColor = System.Drawing.SystemColors.Control;
            this.textKey.Location = new System.Drawing.Point(64, 32);
            this.textKey.Name = "textKey";
            this.textKey.Size = new System.Drawing.Size(320, 20);
            this.textKey.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(8, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 21);
            this.label2.TabIndex = 4;
            this.label2.Text = "Key";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // authPage
            // 
            this.authPage.Controls.Add(this.authPanel);
            this.authPage.Description = "Please enter your username and password";
            this.authPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.authPage.HelpTopic = null;
            this.authPage.Indent = 0;
            this.authPage.Location = new System.Drawing.Point(0, 0);
            this.authPage.Manager = this.pageManager;
            this.authPage.Name = "authPage";
            this.authPage.Size = new System.Drawing.Size(392, 295);
            this.authPage.TabIndex = 0;
            this.authPage.Text = "Authentication";
            this.authPage.Title = "Authentication";
            // 
            // authPanel
            // 
            this.authPanel.Controls.Add(this.passwordBox);
            this.authPanel.Controls.Add(this.passwordLabel);
            this.authPanel.Controls.Add(this.usernameBox);
            this.authPanel.Controls.Add(this.usernameLabel);
            this.authPanel.Location = new System.Drawing.Point(8, 8);
            this.authPanel.Name = "authPanel";
            this.authPanel.Size = new System.Drawing.Size(280, 56);
            this.authPanel.TabIndex = 6;
            // 
            // passwordBox
            // 
            this.passwordBox.Location = new System.Drawing.Point(104, 24);
            this.passwordBox.Name = "passwordBox";
            this.passwordBox.PasswordChar = '*';
            this.passwordBox.Size = new System.Drawing.Size(168, 21);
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
            this.usernameBox.Size = new System.Drawing.Size(168, 21);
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
            // TaskWizalog
            // 
            this.ClientSize = new System.Drawing.Size(554, 390);
            this.Name = "TaskWizalog";
            this.Text = "Task Options";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.pageGeneral.ResumeLayout(false);
            this.pageGeneral.PerformLayout();
            this.pageSchedule.ResumeLayout(false);
            this.pageSchedule.PerformLayout();
            this.borderPanel1.ResumeLayout(false);
            this.authPage.ResumeLayout(false);
            this.authPanel.ResumeLayout(false);
            this.authPanel.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		protected override void Restore()
		{
			// A job with a null name is treated as new and titled accordingly; otherwise its name
			// goes into the EditTask format.
			Text = task.Name == null
				? localizer["NewTask"]
				: localizer.GetFormat("EditTask", task.Name);

			textName.Text = task.Name;
			textKey.Text = task.Key.ToString();

			// A null recipient list means no email; an empty string still counts as email enabled,
			// with an empty address box.
			checkEmailResults.Checked = task.EmailRecipients != null;
			textEmailResults.Text =	checkEmailResults.Checked ? task.EmailRecipients : "";
			textEmailResults.Enabled = checkEmailResults.Checked;

            usernameBox.Text = WindowsIdentity.GetCurrent().Name;
			try
			{
			using (TaskService taskService = Job.OpenScheduler())
			{
				labelNoEdit.Visible = false;

				// This name format also appears in OnValidate and LabelNoEdit_LinkClicked; all of
				// them must match. For key 7 the name is the application name followed by " [7]".
				Microsoft.Win32.TaskScheduler.Task task = taskService.GetTask(String.Format(
					"{0} [{1}]",
					Analyzer.AppStrings.GetString("Name"),
					this.task.Key));

                // Enable schedule check despite no task
                if (this.task.Name == "" || this.task.Name == null)
                {
                    // Setting Checked to true when the box is already checked raises no change
                    // event, so firstRun is cleared here by hand; later toggles then drive
                    // NextEnable directly.
                    enableScheduleCheck.Checked = true;

                    firstRun = false;
                }
                else
                {
                    // An existing job counts as scheduled only when the scheduler holds a task
                    // under its name; unchecking here raises the change event while firstRun is
                    // still true.
                    enableScheduleCheck.Checked = (task != null);
                }

				if (task != null)
				{
                    // The credential fields stay editable only on NT-family platforms.
                    authPanel.Enabled = Environment.OSVersion.Platform == PlatformID.Win32NT;
					// The recurrence frame edits exactly one trigger, so a scheduler task with
					// zero or several triggers shows the link to the scheduler's own dialog
					// instead.
					if (task.Definition.Triggers.Count == 1 && task.Definition.Triggers[0] != null)
					{

						// The chained assignment gives the frame and the change baseline the same
						// trigger.
						recurrenceFrame.Trigger =
							previousTrigger =
							task.Definition.Triggers[0];
						labelNoEdit.Visible = false;
					}
					else
					{
						labelNoEdit.Visible = true;
						previousTrigger = null;
					}
				}
			}
			}
			catch (Exception ex) when (ex is TypeInitializationException || ex is NotSupportedException)
			{
				// No Task Scheduler on this system: the job can be kept and run, but not scheduled.
				Trace.WriteLine("TASKWizalog: " + ex.ToString());
				labelNoEdit.Visible = false;
				// The chained assignment disables and unchecks the box; if it was checked, this
				// raises EnableScheduleCheck_CheckedChanged, which disables the recurrence frame
				// and the authentication page.
				enableScheduleCheck.Checked = enableScheduleCheck.Enabled = false;
			}

            // Runs on both the normal and the no-scheduler path, so the authentication page
            // follows the final state of the checkbox.
            authPage.Button.Enabled = enableScheduleCheck.Checked;
		}

		/// <summary>
		/// The job is written in OnValidate, so nothing remains to do here.
		/// </summary>
		protected override void Commit()
		{

		}

        /// <summary>
        /// Collects every problem into e rather than stopping at the first, then applies the edits
        /// to the job and to the scheduler.
        /// </summary>
        protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);

            Trace.WriteLine("TASKWizalog: Validating task...");
			if (textName.Text == "")
			{
				e.Append(localizer["RequireName"]);
			}

			// The recurrence frame is checked only while scheduling is on, so a half-filled
			// schedule does not block an unscheduled job.
			if (enableScheduleCheck.Checked)
				recurrenceFrame.OnValidate(e);


            // FailedAuthenticationCheck is set only by ValidatePage for the authentication page;
            // if that page was never checked, it keeps its default of false.
            if (enableScheduleCheck.Checked && FailedAuthenticationCheck)
            {
                e.Append("Authentication failed. Please check your authentication details. Error: "+this.AuthError);
            }

            Trace.WriteLine("TASKWizalog: Standard validating over...checking task object");
            try
            {
                // These values are written onto the job whether or not earlier checks appended
                // messages.
                task.SetName(textName.Text);
                task.EmailRecipients = checkEmailResults.Checked
                    ? textEmailResults.Text
                    : null;


                Trace.WriteLine("TASKWizalog: Task name and email set");
                if (enableScheduleCheck.Checked)
                {
                    if (!FailedAuthenticationCheck)
                    {
                        Trace.WriteLine("TASKWizalog: Task is scheduled so update Windows Task Scheduler.");

                        int s1 = usernameBox.Text.IndexOf('\\');
                        string usernameStrip = usernameBox.Text.Substring(0, s1);
                        string username = usernameBox.Text.Substring(s1 + 1);

                        using (TaskService taskService = Job.OpenScheduler())
                        {
                            string name = String.Format(
                                "{0} [{1}]",
                                Analyzer.AppStrings.GetString("Name"),
                                this.task.Key);

                            Microsoft.Win32.TaskScheduler.Task task = taskService.GetTask(name);
                            if (task == null)
                            {
                                try
                                {
                                    // if no task then add task
                                    Trace.WriteLine("TASKWizalog: Task does not exist so try to create it.");
                                    // The action reruns this executable with the arguments "-task
                                    // <key>" (for key 7, "-task 7"), using the application
                                    // directory as the working directory; Path.Combine returns
                                    // argv[0] unchanged when it is already rooted.
                                    task = taskService.AddTask(
                                        name,
                                        recurrenceFrame.Trigger,
                                        new ExecAction(
                                            System.IO.Path.Combine(
                                                AppDomain.CurrentDomain.BaseDirectory,
                                                Environment.GetCommandLineArgs()[0]),
                                            "-task " + this.task.Key.ToString(),
                                            AppDomain.CurrentDomain.BaseDirectory),
                                        null, null,
                                        TaskLogonType.InteractiveToken,
                                        null);
                                }
                                catch (Exception ex)
                                {
                                    // The creation error is appended to e, so validation fails and
                                    // the user sees the message.
                                    Trace.WriteLine("TASKWizalog: Task creation failed; unable to set task object information.");
                                    Trace.WriteLine("TASKWizalog: " + ex.ToString());
                                    e.Append(ex.Message);
                                }
                            }
                            else
                            {
                                // if there is a task then replace task triggers
                                Trace.WriteLine("TASKWizalog: Clearing and reassigning trigger.");
                                // Any extra triggers are dropped, so the scheduler task ends with
                                // only the trigger from the frame.
                                task.Definition.Triggers.Clear();
                                task.Definition.Triggers.Add(recurrenceFrame.Trigger);
                            }

                            // These settings apply to new and existing scheduler tasks alike;
                            // parallel instances let a new run start while an earlier one is still
                            // going.
                            task.Definition.Settings.AllowHardTerminate = false;
                            task.Definition.Settings.MultipleInstances = TaskInstancesPolicy.Parallel;
                            task.Definition.Settings.ExecutionTimeLimit = TimeSpan.Zero;
                            task.Definition.RegistrationInfo.Author = usernameBox.Text;

                            task.Definition.RegistrationInfo.Source =
                                    Analyzer.AppStrings.GetString("Name");

                            // The task is first saved at the limited run level, so if the second
                            // save at Highest throws, the task stays registered at the limited
                            // level.
                            task.Definition.Principal.RunLevel = TaskRunLevel.LUA;
                            try
                            {
                                Trace.WriteLine("TASKWizalog: Saving task....");
                                // Win10TaskIssues selects a pure Password logon; otherwise
                                // InteractiveTokenOrPassword is used, and both saves make the same
                                // choice.
                                if (Analyzer.Win10TaskIssues)
                                {
                                    taskService.RootFolder.RegisterTaskDefinition(
                                        task.Name, task.Definition,
                                        TaskCreation.CreateOrUpdate,
                                        usernameBox.Text,
                                        passwordBox.Text,
                                        TaskLogonType.Password,
                                        null);
                                }
                                else
                                {
                                    taskService.RootFolder.RegisterTaskDefinition(
                                        task.Name, task.Definition,
                                        TaskCreation.CreateOrUpdate,
                                        usernameBox.Text,
                                        passwordBox.Text,
                                        TaskLogonType.InteractiveTokenOrPassword,
                                        null);
                                }

                                Trace.WriteLine("TASKWizalog: Attempting High Priority assignment of task....");
                                // The second save sends the same definition and credentials,
                                // changing only the run level.
                                task.Definition.Principal.RunLevel = TaskRunLevel.Highest;

                                if (Analyzer.Win10TaskIssues)
                                {
                                    taskService.RootFolder.RegisterTaskDefinition(
                                        task.Name, task.Definition,
                                        TaskCreation.CreateOrUpdate,
                                        usernameBox.Text,
                                        passwordBox.Text,
                                        TaskLogonType.Password,
                                        null);
                                }
                                else
                                {
                                    taskService.RootFolder.RegisterTaskDefinition(
                                        task.Name, task.Definition,
                                        TaskCreation.CreateOrUpdate,
                                        usernameBox.Text,
                                        passwordBox.Text,
                                        TaskLogonType.InteractiveTokenOrPassword,
                                        null);
                                }
                            }
                            catch (System.UnauthorizedAccessException)
                            {
                                // None of these save handlers append to e, so a failed save is
                                // only traced and validation can still pass.
                                Trace.WriteLine("TASKWizalog: Password incorrect or incorrect privileges level.");
                            }
                            catch (System.Runtime.InteropServices.COMException ex)
                            {
                                Trace.WriteLine("TASKWizalog: " + ex.ToString());
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine("TASKWizalog: Error while saving task.");
                                Trace.WriteLine("TASKWizalog: info: task name: " + task.Name);
                                Trace.WriteLine("TASKWizalog: info: task save path: " + task.Path);
                                Trace.WriteLine("TASKWizalog: error: " + ex.ToString());
                            }
                        }
                    }
                }
                else
                {
                    // Turning scheduling off removes the scheduler task, while the job itself
                    // stays in place.
                    Trace.WriteLine("TASKWizalog: Task not scheduled so delete task from Windows Task Scheduler (if it exists).");
                    using (TaskService taskService = Job.OpenScheduler())
                    {
                        string name = String.Format(
                            "{0} [{1}]",
                            Analyzer.AppStrings.GetString("Name"),
                            task.Key);

                        // The lookup guards the delete, so the delete call only runs for a task
                        // that is registered.
                        if (taskService.GetTask(name) != null)
                        {
                            Trace.WriteLine("TASKWizalog: Deleting task");
                            taskService.RootFolder.DeleteTask(name, true);
                        }
                    }
                }
            }
            catch (Exception ex) when (ex is TypeInitializationException || ex is NotSupportedException)
            {
                // The scheduler cannot be reached: once the job's own checks passed, it is still saved,
                // and the user is told.
                Trace.WriteLine("TASKWizalog: " + ex.ToString());
                // The warning appears only when no other validation message was collected; a
                // TypeInitializationException carries the real cause as its inner exception, so
                // that message is shown.
                if (e.Valid)
                    MessageBox.Show(this, localizer.GetFormat("SchedulerUnavailable", (ex.InnerException ?? ex).Message), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("TASKWizalog: " + ex.ToString());
                // Any other failure, including one from opening the scheduler, becomes a
                // validation message.
                e.Append(ex.Message);
            }
		}

		/// <summary>
		/// Pages other than the three known ones are always reported as valid.
		/// </summary>
		protected override WizalogPageStatus ValidatePage(WizalogPage page)
		{
			if (page == pageGeneral)
			{
				if (textName.Text == "")
				{
					return WizalogPageStatus.Invalid;
				}
			}
			else if (page == pageSchedule)
			{
				if (enableScheduleCheck.Checked)
				{
					// A fresh argument object is used only to learn validity; its messages are
					// discarded.
					ValidateEventArgs e = new ValidateEventArgs();
					recurrenceFrame.OnValidate(e);

					if (!e.Valid)
					{
						return WizalogPageStatus.Invalid;
					}
				}
			}
			else if (page == authPage)
			{
                if (enableScheduleCheck.Checked) 
                {
                    // The error text and the flag are reset before each check, so an earlier
                    // failure is not reported after a successful retry.
                    AuthError = "";

                    FailedAuthenticationCheck = false;
                    int s1 = usernameBox.Text.IndexOf('\\');

                    string usernameStrip = usernameBox.Text.Substring(0, s1);
                    string username = usernameBox.Text.Substring(s1 + 1);

                    // The password check receives the user part, the password and the domain part,
                    // in that order; on failure it leaves its message in AuthError for OnValidate.
                    bool passwordStatus = Authentication.PasswordChecker(username,passwordBox.Text, usernameStrip, out AuthError);

                    if (!passwordStatus)
                    {
                        FailedAuthenticationCheck = true;
                        return WizalogPageStatus.Invalid;
                    }

                    Trace.WriteLine("TASKWizalog: authentication test successful.");
                }
			}

			return WizalogPageStatus.Valid;
		}

		/// <summary>
		/// Reports whether the frame's trigger differs from previousTrigger: a missing baseline
		/// counts as changed; then the start date, hour and minute, the trigger type, and the
		/// fields specific to that type are compared. Seconds are not compared, so starts at
		/// 09:30:15 and 09:30:45 with equal other fields count as unchanged.
		/// </summary>
		private bool ScheduleChanged()
		{
			if (previousTrigger == null)
			{
				return true;
			}

			Trigger trigger = recurrenceFrame.Trigger;
			if (previousTrigger.StartBoundary.Date
				!= trigger.StartBoundary.Date)
			{
				return true;
			}

			if (previousTrigger.StartBoundary.Hour
				!= trigger.StartBoundary.Hour)
			{
				return true;
			}

			if (previousTrigger.StartBoundary.Minute
				!= trigger.StartBoundary.Minute)
			{
				return true;
			}

			// The casts below depend on this check: once the types are equal, each cast of the
			// pair succeeds.
			if (previousTrigger.GetType()
				!= trigger.GetType())
			{
				return true;
			}

			if (previousTrigger.GetType()
				== typeof(DailyTrigger))
			{
				DailyTrigger a = (DailyTrigger)previousTrigger;
				DailyTrigger b = (DailyTrigger)trigger;
				// For example, a daily trigger every 2 days replaced by one every 3 days counts as
				// changed here, even with the same start time.
				if (a.DaysInterval
					!= b.DaysInterval)
				{
					return true;
				}
			}
			else if (previousTrigger.GetType()
				== typeof(WeeklyTrigger))
			{
				WeeklyTrigger a = (WeeklyTrigger)previousTrigger;
				WeeklyTrigger b = (WeeklyTrigger)trigger;
				if (a.WeeksInterval
					!= b.WeeksInterval)
				{
					return true;
				}

				// DaysOfWeek is a flags value, so any added or removed weekday makes it differ.
				if (a.DaysOfWeek
					!= b.DaysOfWeek)
				{
					return true;
				}
			}
			else if (previousTrigger.GetType()
				== typeof(MonthlyTrigger))
			{
				MonthlyTrigger a = (MonthlyTrigger)previousTrigger;
				MonthlyTrigger b = (MonthlyTrigger)trigger;
				if (a.MonthsOfYear
					!= b.MonthsOfYear)
				{
					return true;
				}

				// Day lists count as different whenever the comparer returns nonzero.
				if (ArraySupport.Compare(a.DaysOfMonth, b.DaysOfMonth)
					!= 0)
				{
					return true;
				}
			}
			else if (previousTrigger.GetType()
				== typeof(MonthlyDOWTrigger))
			{
				MonthlyDOWTrigger a = (MonthlyDOWTrigger)previousTrigger;
				MonthlyDOWTrigger b = (MonthlyDOWTrigger)trigger;
				if (a.MonthsOfYear
					!= b.MonthsOfYear)
				{
					return true;
				}

				if (a.DaysOfWeek
					!= b.DaysOfWeek)
				{
					return true;
				}

				if (a.WeeksOfMonth
					!= b.WeeksOfMonth)
				{
					return true;
				}
			}

			return false;
		}

		private void CheckEmailResults_CheckedChanged(object sender, System.EventArgs e)
		{
			// Unchecking also clears the address, so no stale recipients reach OnValidate.
			textEmailResults.Enabled = checkEmailResults.Checked;
			if (!checkEmailResults.Checked)
			{
				textEmailResults.Text = "";
			}
		}

		private void LabelNoEdit_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// This uses the same task name format as Restore and OnValidate, then opens the
			// scheduler's own property dialog for that task.
			using (TaskService taskService = new TaskService())
			{
				Microsoft.Win32.TaskScheduler.Task task = taskService.GetTask(String.Format(
					"{0} [{1}]",
					Analyzer.AppStrings.GetString("Name"),
					this.task.Key));

				task.ShowPropertyPage();
			}
		}


		/// <summary>
		/// Returns the job passed to the constructor, with the name and recipients that OnValidate
		/// wrote onto it.
		/// </summary>
		public Task Task
		{
			get
			{
				return task;
			}
		}

        /// <summary>
        /// Set to true until the first schedule change event runs, or until Restore clears it for a
        /// new job.
        /// </summary>
        bool firstRun = true;
        /// <summary>
        /// Set by ValidatePage for the authentication page and read in OnValidate both to report
        /// the failure and to skip the scheduler update.
        /// </summary>
        private bool FailedAuthenticationCheck;
        private Task task;

        /// <summary>
        /// The first change event after construction leaves Next enabled whatever the box shows;
        /// every later event makes Next follow the box. For an existing job with no scheduler task,
        /// Restore unchecks the box, which uses up that first event, so Next stays enabled.
        /// </summary>
        private void EnableScheduleCheck_CheckedChanged(object sender, EventArgs e)
        {
            authPage.Button.Enabled = enableScheduleCheck.Checked;
            recurrenceFrame.Enabled = enableScheduleCheck.Checked;

            if (firstRun)
            {
                NextEnable = true;
                firstRun = false;
            }
            else
            {
                NextEnable = enableScheduleCheck.Checked;
            }            
        }
    }
}
