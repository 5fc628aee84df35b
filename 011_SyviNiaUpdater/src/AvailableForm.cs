namespace SyviNia.Updater
{
    using System.Drawing;
    using System.Windows.Forms;
    using SyviNia.Updater.UpdaterWebService;

    /// <summary>
    /// Tells the user which newer package was found and asks whether to download and install it
    /// </summary>
    public class AvailableForm : Form
    {
        private Label labelMessage;
        private Button buttonInstall;
        private Button buttonCancel;

        private AvailableForm(UpdateFile file)
        {
            labelMessage = new Label();
            buttonInstall = new Button();
            buttonCancel = new Button();
            SuspendLayout();
            labelMessage.Location = new Point(12, 12);
            labelMessage.Size = new Size(360, 80);
            labelMessage.Text = string.Format(
                "A new version is available:\n\n{0} version {1} (released {2:yyyy-MM-dd})\n\nDo you want to download and install it now?",
                file.Filename, file.Version, file.Released);
            buttonInstall.Location = new Point(216, 100);
            buttonInstall.Size = new Size(75, 23);
            buttonInstall.Text = "Install";
            buttonInstall.DialogResult = DialogResult.OK;
            buttonCancel.Location = new Point(297, 100);
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            ClientSize = new Size(384, 135);
            Controls.Add(labelMessage);
            Controls.Add(buttonInstall);
            Controls.Add(buttonCancel);
            AcceptButton = buttonInstall;
            CancelButton = buttonCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Update Available";
            ResumeLayout(false);
        }

        /// <summary>
        /// Shows the package found and asks the user to install it
        /// </summary>
        /// <param name="owner">The window owning the dialog (may be null)</param>
        /// <param name="file">The package file offered</param>
        /// <returns>true if the user chose to install it</returns>
        public static bool Execute(IWin32Window owner, UpdateFile file)
        {
            using (AvailableForm form = new AvailableForm(file))
            {
                return form.ShowDialog(owner) == DialogResult.OK;
            }
        }
    }
}
