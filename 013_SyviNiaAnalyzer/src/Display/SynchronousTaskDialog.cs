/*
 * Runs one task through the shared TaskManager while showing a modal progress dialog, and returns
 * the task's result once the dialog has ended. Restore starts the task, and a timer then refreshes
 * the name, the current action and the progress bar. The dialog subscribes to the TaskFinish event
 * and ends itself when its own task finishes, mapping Success to OK and any other result to
 * Cancel. Cancel does not close the window directly; it asks the task to stop and waits for that
 * finish event.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common.Display;
using Common = SyviNia.Common;

namespace SyviNia.Analyzer.Display
{
    public class SynchronousTaskDialog : OkCancelDialog
    {
        private Task task;

        #region Constructor

        private SynchronousTaskDialog(Image image, Task task)
        {
            InitializeComponent();

            taskImage.Image = image;
            this.task = task;

            // Every task raises this event, so the handler below filters on the task it was given.
            SyviNia.Analyzer.Analyzer.TaskManager.TaskFinish += new TaskEventHandler(TaskManager_TaskFinish);
        }

        private void TaskManager_TaskFinish(object sender, TaskEventArgs e)
        {
            if (e.Task == task)
            {
                // Assigning DialogResult is what ends the dialog; the caller reads task.Result,
                // not this value.
                this.DialogResult = (task.Result == Common.TaskResult.Success)
                    ? DialogResult.OK
                    : DialogResult.Cancel;
            }
        }

        #endregion

        #region Static

        public static Common.TaskResult Execute(Image image, Task task)
        {
            SynchronousTaskDialog dialog = new SynchronousTaskDialog(image, task);
            dialog.Execute();
            // Reads the result after the dialog has ended.
            return task.Result;
        }

        #endregion

        #region Properties

        public int UpdateFrequency
        {
            get { return updateTimer.Interval; }
            set { updateTimer.Interval = value; }
        }

        #endregion

        #region Controls

        /// <summary>
        /// The designer sets this button's DialogResult to None, so a click only disables the
        /// button and requests a stop; the dialog stays open until the task reports that it has
        /// finished.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            buttonCancel.Enabled = false;
            task.Stop();
        }

        protected override void  Restore()
        {
 	        base.Restore();

            // The task is started only when the dialog restores, so it runs while the dialog is
            // up.
            SyviNia.Analyzer.Analyzer.TaskManager.Run(task);

            // Refreshes once before the first tick, so the 1000 ms default interval does not leave
            // placeholder labels on screen.
            UpdateProgress();
            updateTimer.Enabled = true;
        }

        private void updateTimer_Tick(object sender, EventArgs e)
        {
            UpdateProgress();
        }

        private void UpdateProgress()
        {
            this.Text = task.Name;

            taskNameLabel.Text = task.Name;
            taskActionLabel.Text = task.CurrentAction;

            taskProgress.Maximum = 100;
            // Progress is scaled from a fraction to a percentage, for example 0.42 becomes 42.
            taskProgress.Value = (int)(task.Progress * 100);

            taskProgress.Marquee = !task.ProgressKnown;
        }

        #endregion

        #region Dispose and InitializeComponent

        private System.ComponentModel.IContainer components = null;
        private Label taskActionLabel;
        private Label taskNameLabel;
        private PictureBox taskImage;
        private SyviNia.Controls.GelProgress taskProgress;
        private Timer updateTimer;
        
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.taskImage = new System.Windows.Forms.PictureBox();
            this.taskNameLabel = new System.Windows.Forms.Label();
            this.taskActionLabel = new System.Windows.Forms.Label();
            this.taskProgress = new SyviNia.Controls.GelProgress();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskImage)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Visible = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 83);
            this.lowerPanel.Size = new System.Drawing.Size(404, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.taskProgress);
            this.clientPanel.Controls.Add(this.taskActionLabel);
            this.clientPanel.Controls.Add(this.taskNameLabel);
            this.clientPanel.Controls.Add(this.taskImage);
            this.clientPanel.Size = new System.Drawing.Size(404, 83);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(228, 0);
            // 
            // taskImage
            // 
            this.taskImage.Location = new System.Drawing.Point(16, 16);
            this.taskImage.Name = "taskImage";
            this.taskImage.Size = new System.Drawing.Size(32, 32);
            this.taskImage.TabIndex = 0;
            this.taskImage.TabStop = false;
            // 
            // taskNameLabel
            // 
            this.taskNameLabel.AutoSize = true;
            this.taskNameLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.taskNameLabel.Location = new System.Drawing.Point(64, 16);
            this.taskNameLabel.Name = "taskNameLabel";
            this.taskNameLabel.Size = new System.Drawing.Size(41, 13);
            this.taskNameLabel.TabIndex = 1;
            this.taskNameLabel.Text = "label1";
            // 
            // taskActionLabel
            // 
            this.taskActionLabel.AutoSize = true;
            this.taskActionLabel.Location = new System.Drawing.Point(64, 32);
            this.taskActionLabel.Name = "taskActionLabel";
            this.taskActionLabel.Size = new System.Drawing.Size(35, 13);
            this.taskActionLabel.TabIndex = 2;
            this.taskActionLabel.Text = "label2";
            // 
            // taskProgress
            // 
            this.taskProgress.Location = new System.Drawing.Point(64, 56);
            this.taskProgress.Marquee = false;
            this.taskProgress.Name = "taskProgress";
            this.taskProgress.Size = new System.Drawing.Size(328, 17);
            this.taskProgress.TabIndex = 3;
            // 
            // updateTimer
            // 
            this.updateTimer.Interval = 1000;
            this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            // 
            // SynchronousTaskDialog
            // 
            this.ClientSize = new System.Drawing.Size(404, 123);
            this.Name = "SynchronousTaskDialog";
            this.Text = "Task";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.clientPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.taskImage)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
