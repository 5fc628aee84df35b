/*
 * Asks for a password twice in an OkCancelDialog and exposes the first entry through Password.
 * OnValidate marks the dialog invalid while the two fields differ and supplies a localized
 * message.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SyviNia.Common.Display;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Summary description for PasswordPromptDialog.
	/// </summary>
	public class PasswordPromptDialog : OkCancelDialog
	{
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.TextBox textPassword;
		private System.Windows.Forms.TextBox textConfirmPassword;
		private System.Windows.Forms.Label labelConfirmPassword;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public PasswordPromptDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            Analyzer.Localize(this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            this.labelPassword = new System.Windows.Forms.Label();
            this.textPassword = new System.Windows.Forms.TextBox();
            this.textConfirmPassword = new System.Windows.Forms.TextBox();
            this.labelConfirmPassword = new System.Windows.Forms.Label();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Name = "buttonOk";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Name = "buttonCancel";
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 72);
            this.lowerPanel.Name = "lowerPanel";
            this.lowerPanel.Size = new System.Drawing.Size(322, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.textConfirmPassword);
            this.clientPanel.Controls.Add(this.labelConfirmPassword);
            this.clientPanel.Controls.Add(this.textPassword);
            this.clientPanel.Controls.Add(this.labelPassword);
            this.clientPanel.Name = "clientPanel";
            this.clientPanel.Size = new System.Drawing.Size(322, 72);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(146, 0);
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new System.Drawing.Point(8, 8);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.TabIndex = 0;
            this.labelPassword.Text = "Password";
            this.labelPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textPassword
            // 
            this.textPassword.Location = new System.Drawing.Point(120, 8);
            this.textPassword.Name = "textPassword";
            this.textPassword.PasswordChar = '*';
            this.textPassword.Size = new System.Drawing.Size(192, 21);
            this.textPassword.TabIndex = 1;
            this.textPassword.Text = "";
            this.textPassword.UseSystemPasswordChar = true;
            // 
            // textConfirmPassword
            // 
            this.textConfirmPassword.Location = new System.Drawing.Point(121, 41);
            this.textConfirmPassword.Name = "textConfirmPassword";
            this.textConfirmPassword.PasswordChar = '*';
            this.textConfirmPassword.Size = new System.Drawing.Size(192, 21);
            this.textConfirmPassword.TabIndex = 3;
            this.textConfirmPassword.Text = "";
            this.textConfirmPassword.UseSystemPasswordChar = true;
            // 
            // labelConfirmPassword
            // 
            this.labelConfirmPassword.Location = new System.Drawing.Point(9, 41);
            this.labelConfirmPassword.Name = "labelConfirmPassword";
            this.labelConfirmPassword.TabIndex = 2;
            this.labelConfirmPassword.Text = "Confirm password";
            this.labelConfirmPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PasswordPromptDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(322, 112);
            this.Name = "PasswordPromptDialog";
            this.Text = "Set Password";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        protected override void OnValidate(ValidateEventArgs e)
        {
            // Check that the values are the same in both fields
            e.Valid = (textPassword.Text == textConfirmPassword.Text);

            if (!e.Valid)
                e.Message = Resources.Strings.Localizer["PasswordPromptDialog.PasswordsDifferent"];
        }

		public string Password
		{
			get
			{
				// Returns the first field's text; it matches the confirmation only after
				// validation has passed.
				return textPassword.Text;
			}
		}
    }
}
