/*
 * Collects a password, typed twice, and a default permission state, both exposed read-only after
 * OK. Validation rejects mismatched entries. Commit copies the text and maps the radio buttons to
 * a PermissionMode.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using SyviNia.Controls;
using static SyviNia.Common.Resources.Strings;

namespace SyviNia.Common.Display
{
	public class PermissionsPasswordDialog : OkCancelDialog
	{
		/// <summary>
		/// Pass stays "" and DefaultLockState stays Deny unless Commit runs, so after Cancel both
		/// keep these defaults.
		/// </summary>
		private string password = "";
		private PermissionMode defaultLockState = PermissionMode.Deny;

		public PermissionsPasswordDialog() : base()
		{
			InitializeComponent();
			// Localization runs after InitializeComponent so that the controls it updates already
			// exist.
			Localizer.Localize(this);
		}
		
		#region Properties
		
		public string Pass
		{
			get
			{
				return password;
			}
		}
		
		public PermissionMode DefaultLockState
		{
			get
			{
				return defaultLockState;
			}
		}
		
		#endregion
		
		protected override void Commit()
		{
			base.Commit();
			password = Password.Text;

			// Allow and Deny are tested explicitly, and anything else maps to Inherit. Deny is
			// checked when the dialog opens.
			if (AllowRadioButton.Checked)
			{
				defaultLockState = PermissionMode.Allow;
			}
			else if (DenyRadioButton.Checked)
			{
				defaultLockState = PermissionMode.Deny;
			}
			else
			{
				defaultLockState = PermissionMode.Inherit;
			}
		}
		
		protected override void Restore()
		{
			base.Restore();
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);
			
			// The comparison is exact and case-sensitive. Two empty boxes match, so an empty
			// password passes validation.
			if (Password.Text != ConfirmPassword.Text)
			{
				e.Append("Passwords do not match.");
			}
		}
		
		private void PasswordCheck_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				// PerformClick goes through the OK path, so validation still applies before
				// Commit.
				buttonOk.PerformClick();
			}
		}
		
		#region Windows Form Designer generated code
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			
			base.Dispose(disposing);
		}
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label promptLabel;
		private System.Windows.Forms.Label label1;
		internal System.Windows.Forms.TextBox Password;
		internal System.Windows.Forms.TextBox ConfirmPassword;
		private System.Windows.Forms.RadioButton InheritRadioButton;
		private System.Windows.Forms.RadioButton DenyRadioButton;
		private System.Windows.Forms.RadioButton AllowRadioButton;
		private System.Windows.Forms.Label DefaultPermissionStateLabel;

		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.ConfirmPassword = new System.Windows.Forms.TextBox();
			this.Password = new System.Windows.Forms.TextBox();
			this.promptLabel = new System.Windows.Forms.Label();
			this.DefaultPermissionStateLabel = new System.Windows.Forms.Label();
			this.AllowRadioButton = new System.Windows.Forms.RadioButton();
			this.DenyRadioButton = new System.Windows.Forms.RadioButton();
			this.InheritRadioButton = new System.Windows.Forms.RadioButton();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.InheritRadioButton);
			this.clientPanel.Controls.Add(this.DenyRadioButton);
			this.clientPanel.Controls.Add(this.AllowRadioButton);
			this.clientPanel.Controls.Add(this.DefaultPermissionStateLabel);
			this.clientPanel.Controls.Add(this.label2);
			this.clientPanel.Controls.Add(this.promptLabel);
			this.clientPanel.Controls.Add(this.label1);
			this.clientPanel.Controls.Add(this.Password);
			this.clientPanel.Controls.Add(this.ConfirmPassword);
			this.clientPanel.Size = new System.Drawing.Size(284, 143);
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 143);
			this.lowerPanel.Size = new System.Drawing.Size(284, 40);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(108, 0);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(7, 106);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(97, 13);
			this.label2.TabIndex = 15;
			this.label2.Text = "Confirm Password:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(7, 81);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(57, 13);
			this.label1.TabIndex = 14;
			this.label1.Text = "Password:";
			// 
			// ConfirmPassword
			// 
			this.ConfirmPassword.Location = new System.Drawing.Point(108, 103);
			this.ConfirmPassword.Name = "ConfirmPassword";
			this.ConfirmPassword.Size = new System.Drawing.Size(164, 20);
			this.ConfirmPassword.TabIndex = 12;
			this.ConfirmPassword.UseSystemPasswordChar = true;
			// 
			// Password
			// 
			this.Password.Location = new System.Drawing.Point(108, 78);
			this.Password.Name = "Password";
			this.Password.Size = new System.Drawing.Size(164, 20);
			this.Password.TabIndex = 11;
			this.Password.UseSystemPasswordChar = true;
			// 
			// promptLabel
			// 
			this.promptLabel.Location = new System.Drawing.Point(7, 58);
			this.promptLabel.Name = "promptLabel";
			this.promptLabel.Size = new System.Drawing.Size(264, 13);
			this.promptLabel.TabIndex = 13;
			this.promptLabel.Text = "Create a password to protect this permission with";
			// 
			// DefaultPermissionStateLabel
			// 
			this.DefaultPermissionStateLabel.AutoSize = true;
			this.DefaultPermissionStateLabel.Location = new System.Drawing.Point(7, 13);
			this.DefaultPermissionStateLabel.Name = "DefaultPermissionStateLabel";
			this.DefaultPermissionStateLabel.Size = new System.Drawing.Size(211, 13);
			this.DefaultPermissionStateLabel.TabIndex = 16;
			this.DefaultPermissionStateLabel.Text = "Choose a default state for this permission:";
			// 
			// AllowRadioButton
			// 
			this.AllowRadioButton.AutoSize = true;
			this.AllowRadioButton.Location = new System.Drawing.Point(107, 29);
			this.AllowRadioButton.Name = "AllowRadioButton";
			this.AllowRadioButton.Size = new System.Drawing.Size(50, 17);
			this.AllowRadioButton.TabIndex = 17;
			this.AllowRadioButton.Text = "Allow";
			this.AllowRadioButton.UseVisualStyleBackColor = true;
			// 
			// DenyRadioButton
			// 
			this.DenyRadioButton.AutoSize = true;
			this.DenyRadioButton.Checked = true;
			this.DenyRadioButton.Location = new System.Drawing.Point(163, 29);
			this.DenyRadioButton.Name = "DenyRadioButton";
			this.DenyRadioButton.Size = new System.Drawing.Size(50, 17);
			this.DenyRadioButton.TabIndex = 18;
			this.DenyRadioButton.TabStop = true;
			this.DenyRadioButton.Text = "Deny";
			this.DenyRadioButton.UseVisualStyleBackColor = true;
			// 
			// InheritRadioButton
			// 
			this.InheritRadioButton.AutoSize = true;
			this.InheritRadioButton.Location = new System.Drawing.Point(219, 29);
			this.InheritRadioButton.Name = "InheritRadioButton";
			this.InheritRadioButton.Size = new System.Drawing.Size(57, 17);
			this.InheritRadioButton.TabIndex = 19;
			this.InheritRadioButton.Text = "Inherit";
			this.InheritRadioButton.UseVisualStyleBackColor = true;
			// 
			// PermissionsPasswordDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 183);
			this.Name = "PermissionsPasswordDialog";
			this.Text = "Lock Permission";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
