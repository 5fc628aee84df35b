using System;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common.Display;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// A message box with a "Don't show this message again" check box. Once the user ticks it and
	/// gives the expected answer, later calls with the same key return that answer at once.
	/// </summary>
	public class DontShowAgainDialog : Dialog
	{
		private PictureBox iconBox;
		private Label messageLabel;
		private CheckBox dontCheckBox;
		private FlowLayoutPanel buttonsPanel;

		public DontShowAgainDialog(string text, MessageBoxIcon icon, MessageBoxButtons buttons)
		{
			InitializeComponent();
			Analyzer.Localize(this);
			Text = Application.ProductName;
			messageLabel.Text = text;
			iconBox.Image = IconFor(icon);
			AddButtons(buttons);
		}

		/// <summary>
		/// Shows an information message with an OK button.
		/// </summary>
		public static DialogResult Show(IWin32Window owner, string key, string text)
		{
			return Show(owner, key, text, DialogResult.OK, MessageBoxIcon.Information, MessageBoxButtons.OK);
		}

		/// <summary>
		/// Shows the message unless it was turned off for this key; then returns result, the
		/// answer that was given when it was turned off.
		/// </summary>
		public static DialogResult Show(IWin32Window owner, string key, string text, DialogResult result, MessageBoxIcon icon, MessageBoxButtons buttons)
		{
			string option = "DontShowAgain." + key;
			if (Analyzer.Options.GetBoolean(option, false))
				return result;

			using (DontShowAgainDialog dialog = new DontShowAgainDialog(text, icon, buttons))
			{
				DialogResult answer = owner == null ? dialog.ShowDialog() : dialog.ShowDialog(owner);
				if (dialog.dontCheckBox.Checked && answer == result)
					Analyzer.Options.SetBoolean(option, true);
				return answer;
			}
		}

		private static Image IconFor(MessageBoxIcon icon)
		{
			switch (icon)
			{
				case MessageBoxIcon.Question: return SystemIcons.Question.ToBitmap();
				case MessageBoxIcon.Exclamation: return SystemIcons.Exclamation.ToBitmap();
				case MessageBoxIcon.Error: return SystemIcons.Error.ToBitmap();
				case MessageBoxIcon.Information: return SystemIcons.Information.ToBitmap();
				default: return null;
			}
		}

		private void AddButtons(MessageBoxButtons buttons)
		{
			DialogResult[] results;
			switch (buttons)
			{
				case MessageBoxButtons.OKCancel: results = new DialogResult[] { DialogResult.OK, DialogResult.Cancel }; break;
				case MessageBoxButtons.YesNo: results = new DialogResult[] { DialogResult.Yes, DialogResult.No }; break;
				case MessageBoxButtons.YesNoCancel: results = new DialogResult[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel }; break;
				case MessageBoxButtons.RetryCancel: results = new DialogResult[] { DialogResult.Retry, DialogResult.Cancel }; break;
				case MessageBoxButtons.AbortRetryIgnore: results = new DialogResult[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore }; break;
				default: results = new DialogResult[] { DialogResult.OK }; break;
			}

			// The panel flows right to left, so the buttons are added last first.
			for (int i = results.Length - 1; i >= 0; i--)
			{
				Button button = new Button();
				button.Text = results[i].ToString();
				button.DialogResult = results[i];
				buttonsPanel.Controls.Add(button);
				if (i == 0)
					AcceptButton = button;
			}
			// Escape answers Cancel where there is one, else the only button.
			foreach (Control control in buttonsPanel.Controls)
				if (((Button)control).DialogResult == DialogResult.Cancel || results.Length == 1)
					CancelButton = (IButtonControl)control;
		}

		private void InitializeComponent()
		{
			this.iconBox = new PictureBox();
			this.messageLabel = new Label();
			this.dontCheckBox = new CheckBox();
			this.buttonsPanel = new FlowLayoutPanel();
			this.SuspendLayout();
			//
			// iconBox
			//
			this.iconBox.Location = new Point(12, 12);
			this.iconBox.Name = "iconBox";
			this.iconBox.Size = new Size(32, 32);
			this.iconBox.SizeMode = PictureBoxSizeMode.CenterImage;
			//
			// messageLabel
			//
			this.messageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			this.messageLabel.Location = new Point(56, 12);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new Size(320, 72);
			//
			// dontCheckBox
			//
			this.dontCheckBox.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
			this.dontCheckBox.AutoSize = true;
			this.dontCheckBox.Location = new Point(12, 96);
			this.dontCheckBox.Name = "dontCheckBox";
			this.dontCheckBox.Text = "Don't show this message again";
			//
			// buttonsPanel
			//
			this.buttonsPanel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
			this.buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
			this.buttonsPanel.Location = new Point(136, 120);
			this.buttonsPanel.Name = "buttonsPanel";
			this.buttonsPanel.Size = new Size(250, 32);
			//
			// DontShowAgainDialog
			//
			this.ClientSize = new Size(390, 160);
			this.Controls.Add(this.iconBox);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.dontCheckBox);
			this.Controls.Add(this.buttonsPanel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DontShowAgainDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
