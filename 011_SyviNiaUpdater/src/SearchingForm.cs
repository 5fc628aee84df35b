namespace SyviNia.Updater
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The window shown while the updater asks the update service for a newer version
    /// </summary>
    public class SearchingForm : Form
    {
        private Label labelMessage;
        private ProgressBar progressBar;

        /// <summary>
        /// A new searching window
        /// </summary>
        /// <param name="what">What is being updated, as shown to the user (e.g. "software")</param>
        public SearchingForm(string what)
        {
            labelMessage = new Label();
            progressBar = new ProgressBar();
            SuspendLayout();
            labelMessage.Location = new Point(12, 12);
            labelMessage.Size = new Size(320, 20);
            labelMessage.Text = "Searching for updates to your " + what + "...";
            progressBar.Location = new Point(12, 40);
            progressBar.Size = new Size(320, 20);
            progressBar.Style = ProgressBarStyle.Marquee;
            ClientSize = new Size(344, 72);
            Controls.Add(labelMessage);
            Controls.Add(progressBar);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ControlBox = false;
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Check for Updates";
            ResumeLayout(false);
        }
    }
}
