namespace SyviNia.Updater
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Net;
    using System.Threading;
    using System.Windows.Forms;
    using SyviNia.Library;
    using SyviNia.Updater.UpdaterWebService;

    /// <summary>
    /// Downloads a package file to a local file, showing the progress and letting the user cancel
    /// </summary>
    public class DownloadForm : Form
    {
        private Label labelMessage;
        private ProgressBar progressBar;
        private Button buttonCancel;
        private UpdateFile file;
        private string outputFile;
        private WebClient client;

        private DownloadForm(UpdateFile file, string outputFile)
        {
            this.file = file;
            this.outputFile = outputFile;
            labelMessage = new Label();
            progressBar = new ProgressBar();
            buttonCancel = new Button();
            SuspendLayout();
            labelMessage.Location = new Point(12, 12);
            labelMessage.Size = new Size(360, 20);
            labelMessage.Text = "Downloading " + file.Filename + "...";
            progressBar.Location = new Point(12, 40);
            progressBar.Size = new Size(360, 20);
            buttonCancel.Location = new Point(297, 72);
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.Text = "Cancel";
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            ClientSize = new Size(384, 107);
            Controls.Add(labelMessage);
            Controls.Add(progressBar);
            Controls.Add(buttonCancel);
            CancelButton = buttonCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Downloading Update";
            ResumeLayout(false);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            client = WebAccess.GetClient();
            client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
            client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
            // the events then come on pool threads and are passed on to this window: under Mono the WinForms context
            // would post them to the first thread of the process that used it, which may not be this window's
            SynchronizationContext context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            client.DownloadFileAsync(new Uri(file.URL), outputFile);
            SynchronizationContext.SetSynchronizationContext(context);
        }

        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DownloadProgressChangedEventHandler(client_DownloadProgressChanged), sender, e);
                return;
            }
            progressBar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
        }

        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new AsyncCompletedEventHandler(client_DownloadFileCompleted), sender, e);
                return;
            }
            client.Dispose();
            if (e.Cancelled)
            {
                DialogResult = DialogResult.Cancel;
            }
            else if (e.Error != null)
            {
                MessageBox.Show(this, "Download failed: " + e.Error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.Abort;
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            buttonCancel.Enabled = false;
            client.CancelAsync();
        }

        /// <summary>
        /// Downloads the package file from its URL
        /// </summary>
        /// <param name="owner">The window owning the dialog (may be null)</param>
        /// <param name="file">The package file to download</param>
        /// <param name="outputFile">Where to save it</param>
        /// <returns>true if the whole file was downloaded</returns>
        public static bool Execute(IWin32Window owner, UpdateFile file, string outputFile)
        {
            using (DownloadForm form = new DownloadForm(file, outputFile))
            {
                return form.ShowDialog(owner) == DialogResult.OK;
            }
        }
    }
}
