using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Updater.Stub
{
    /// <summary>
    /// The progress window shown while the stub applies an update.
    /// </summary>
    public class InstallForm : Form
    {
        private Label labelMessage;
        private ProgressBar progressBar;

        public InstallForm()
        {
            labelMessage = new Label();
            progressBar = new ProgressBar();
            SuspendLayout();
            labelMessage.Location = new Point(12, 12);
            labelMessage.Size = new Size(320, 20);
            labelMessage.Text = "Installing update, please wait...";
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
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Update";
            ResumeLayout(false);
        }
    }
}
