using System;
using SyviNia.Library;
using SyviNia.Controls;
using SyviNia.Common.Display;

namespace SyviNia.Loader.Inputs.Display
{
	/// <summary>
	/// Edits one event log computer: a name or address, which is required, and either the login
	/// of the server above it or its own user name and password.
	/// </summary>
	public class ComputerBrowseAddDialog : OkCancelDialog
	{
		/// <summary>
		/// The given instance is kept, so Commit changes the caller's object.
		/// </summary>
		private InputEventContainer input;

		public ComputerBrowseAddDialog(InputEventContainer input)
			: base()
		{
			InitializeComponent();

			this.input = input;

			computerTextBox.Text = input.InputName;
			inheritCheckBox.Checked = input.UseInheritedLogin;
			if (!input.UseInheritedLogin)
			{
				userNameTextBox.Text = input.Options != null ? input.Options.Username : "";
				passwordTextBox.Text = input.Password;
			}
			UpdateLoginState();
		}

		public InputEventContainer Input
		{
			get { return input; }
		}

		private void UpdateLoginState()
		{
			userNameTextBox.Enabled = !inheritCheckBox.Checked;
			passwordTextBox.Enabled = !inheritCheckBox.Checked;
		}

		private void inheritCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			UpdateLoginState();
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);

			// Only the name is checked. An empty user name or password is accepted.
			if (string.IsNullOrEmpty(computerTextBox.Text))
			{
				e.Append("A computer name/IP has not been entered.");
				e.Valid = false;
			}
		}

		protected override void Commit()
		{
			base.Commit();

			input.InputName = computerTextBox.Text;
			input.UseInheritedLogin = inheritCheckBox.Checked;
			if (!inheritCheckBox.Checked)
			{
				if (input.Options == null)
					input.Options = new System.Management.ConnectionOptions();
				input.Options.Username = userNameTextBox.Text;
				input.Options.Password = passwordTextBox.Text;
				input.Password = passwordTextBox.Text;
			}
		}

		#region Windows Forms Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.TextBox passwordTextBox;

		private System.Windows.Forms.TextBox userNameTextBox;

		private System.Windows.Forms.TextBox computerTextBox;

		private System.Windows.Forms.CheckBox inheritCheckBox;

		private System.Windows.Forms.Label passwordLabel;

		private System.Windows.Forms.Label userNameLabel;

		private System.Windows.Forms.Label computerLabel;

		private void InitializeComponent()
		{
			this.computerLabel = new System.Windows.Forms.Label();
			this.userNameLabel = new System.Windows.Forms.Label();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.computerTextBox = new System.Windows.Forms.TextBox();
			this.inheritCheckBox = new System.Windows.Forms.CheckBox();
			this.userNameTextBox = new System.Windows.Forms.TextBox();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			this.lowerPanel.Location = new System.Drawing.Point(0, 122);
			this.lowerPanel.Size = new System.Drawing.Size(325, 40);
			this.clientPanel.Controls.Add(this.passwordTextBox);
			this.clientPanel.Controls.Add(this.userNameTextBox);
			this.clientPanel.Controls.Add(this.inheritCheckBox);
			this.clientPanel.Controls.Add(this.computerTextBox);
			this.clientPanel.Controls.Add(this.passwordLabel);
			this.clientPanel.Controls.Add(this.userNameLabel);
			this.clientPanel.Controls.Add(this.computerLabel);
			this.clientPanel.Size = new System.Drawing.Size(325, 122);
			this.buttonsPanel.Location = new System.Drawing.Point(149, 0);
			this.computerLabel.AutoSize = true;
			this.computerLabel.Location = new System.Drawing.Point(12, 20);
			this.computerLabel.Name = "computerLabel";
			this.computerLabel.TabIndex = 0;
			this.computerLabel.Text = "Computer Name/IP";
			this.computerTextBox.Location = new System.Drawing.Point(116, 17);
			this.computerTextBox.Name = "computerTextBox";
			this.computerTextBox.Size = new System.Drawing.Size(194, 20);
			this.computerTextBox.TabIndex = 1;
			this.inheritCheckBox.AutoSize = true;
			this.inheritCheckBox.Location = new System.Drawing.Point(116, 45);
			this.inheritCheckBox.Name = "inheritCheckBox";
			this.inheritCheckBox.TabIndex = 2;
			this.inheritCheckBox.Text = "Use the server's login";
			this.inheritCheckBox.CheckedChanged += new System.EventHandler(this.inheritCheckBox_CheckedChanged);
			this.userNameLabel.AutoSize = true;
			this.userNameLabel.Location = new System.Drawing.Point(55, 72);
			this.userNameLabel.Name = "userNameLabel";
			this.userNameLabel.TabIndex = 3;
			this.userNameLabel.Text = "Username";
			this.userNameTextBox.Location = new System.Drawing.Point(116, 69);
			this.userNameTextBox.Name = "userNameTextBox";
			this.userNameTextBox.Size = new System.Drawing.Size(194, 20);
			this.userNameTextBox.TabIndex = 4;
			this.passwordLabel.AutoSize = true;
			this.passwordLabel.Location = new System.Drawing.Point(57, 98);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.TabIndex = 5;
			this.passwordLabel.Text = "Password";
			this.passwordTextBox.Location = new System.Drawing.Point(116, 95);
			this.passwordTextBox.Name = "passwordTextBox";
			this.passwordTextBox.PasswordChar = '*';
			this.passwordTextBox.Size = new System.Drawing.Size(194, 20);
			this.passwordTextBox.TabIndex = 6;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(325, 162);
			this.Name = "ComputerBrowseAddDialog";
			this.Text = "Add Computer";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
