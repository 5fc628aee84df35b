using System;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common.Display;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Asks the user for one line of text (or a password) under a prompt.
	/// </summary>
	public class InputDialog : OkCancelDialog
	{
		private Label promptLabel;
		private TextBox valueBox;

		public InputDialog(string title, string prompt, string value, bool password)
		{
			InitializeComponent();
			Text = title;
			promptLabel.Text = prompt;
			valueBox.Text = value ?? "";
			valueBox.UseSystemPasswordChar = password;
		}

		public string Value
		{
			get { return valueBox.Text; }
		}

		/// <summary>
		/// Shows the dialog with value as the initial text; on OK, value gets the text entered and
		/// the result is true.
		/// </summary>
		public static bool StringInput(string title, string prompt, ref string value)
		{
			return Input(title, prompt, ref value, false);
		}

		/// <summary>
		/// As StringInput, with the typed characters hidden.
		/// </summary>
		public static bool PasswordInput(string title, string prompt, ref string value)
		{
			return Input(title, prompt, ref value, true);
		}

		private static bool Input(string title, string prompt, ref string value, bool password)
		{
			using (InputDialog dialog = new InputDialog(title, prompt, value, password))
			{
				if (!dialog.Execute(Analyzer.MainForm))
					return false;
				value = dialog.Value;
				return true;
			}
		}

		private void InitializeComponent()
		{
			this.promptLabel = new Label();
			this.valueBox = new TextBox();
			this.clientPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// promptLabel
			//
			this.promptLabel.Location = new Point(8, 8);
			this.promptLabel.Name = "promptLabel";
			this.promptLabel.Size = new Size(330, 32);
			//
			// valueBox
			//
			this.valueBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.valueBox.Location = new Point(8, 44);
			this.valueBox.Name = "valueBox";
			this.valueBox.Size = new Size(330, 20);
			//
			// clientPanel
			//
			this.clientPanel.Controls.Add(this.promptLabel);
			this.clientPanel.Controls.Add(this.valueBox);
			//
			// InputDialog
			//
			this.ClientSize = new Size(350, 130);
			this.Name = "InputDialog";
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
