/*
 * Extends the ContainerForm panel with a choice between Windows authentication and a username and
 * password for an InputOnlineContainer. The two radio buttons' Click handlers enable or disable
 * the credential group. CheckForChanges adds login differences to the base check, and Commit
 * writes the login settings into container before running the base Commit. Both container and the
 * inherited folder field must be assigned first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Loader.Inputs;
using SyviNia.Loader.Resources;

namespace SyviNia.Loader.Display
{
	public class SecurityForm : ContainerForm
	{
		protected System.Windows.Forms.RadioButton windowsRadioButton;
		protected System.Windows.Forms.RadioButton loginRadioButton;
		protected System.Windows.Forms.GroupBox loginGroupBox;
		protected System.Windows.Forms.Label usernameLabel;
		protected System.Windows.Forms.Label passwordLabel;
		protected System.Windows.Forms.TextBox usernameTextBox;
		protected System.Windows.Forms.TextBox passwordTextBox;
		protected System.Windows.Forms.GroupBox authenticationGroupBox;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Separate from the inherited folder field; holds the login settings this form reads and
		/// writes.
		/// </summary>
		internal SyviNia.Loader.Inputs.InputOnlineContainer container;

		public SecurityForm()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		#region Windows Forms Designer

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		private void InitializeComponent()
		{
			authenticationGroupBox = new System.Windows.Forms.GroupBox();
			loginGroupBox = new System.Windows.Forms.GroupBox();
			passwordTextBox = new System.Windows.Forms.TextBox();
			usernameTextBox = new System.Windows.Forms.TextBox();
			passwordLabel = new System.Windows.Forms.Label();
			usernameLabel = new System.Windows.Forms.Label();
			loginRadioButton = new System.Windows.Forms.RadioButton();
			windowsRadioButton = new System.Windows.Forms.RadioButton();
			authenticationGroupBox.SuspendLayout();
			loginGroupBox.SuspendLayout();
			SuspendLayout();
			// 
			// authenticationGroupBox
			// 
			authenticationGroupBox.Controls.Add(loginGroupBox);
			authenticationGroupBox.Controls.Add(loginRadioButton);
			authenticationGroupBox.Controls.Add(windowsRadioButton);
			authenticationGroupBox.Location = new System.Drawing.Point(0, 48);
			authenticationGroupBox.Name = "authenticationGroupBox";
			authenticationGroupBox.Size = new System.Drawing.Size(288, 145);
			authenticationGroupBox.TabIndex = 7;
			authenticationGroupBox.TabStop = false;
			authenticationGroupBox.Text = "Authentication";
			// 
			// loginGroupBox
			// 
			loginGroupBox.Controls.Add(passwordTextBox);
			loginGroupBox.Controls.Add(usernameTextBox);
			loginGroupBox.Controls.Add(passwordLabel);
			loginGroupBox.Controls.Add(usernameLabel);
			loginGroupBox.Location = new System.Drawing.Point(24, 64);
			loginGroupBox.Name = "loginGroupBox";
			loginGroupBox.Size = new System.Drawing.Size(240, 72);
			loginGroupBox.TabIndex = 2;
			loginGroupBox.TabStop = false;
			// 
			// passwordTextBox
			// 
			passwordTextBox.Location = new System.Drawing.Point(72, 40);
			passwordTextBox.Name = "passwordTextBox";
			passwordTextBox.PasswordChar = '*';
			passwordTextBox.Size = new System.Drawing.Size(160, 20);
			passwordTextBox.TabIndex = 3;
			// 
			// usernameTextBox
			// 
			usernameTextBox.Location = new System.Drawing.Point(72, 13);
			usernameTextBox.Name = "usernameTextBox";
			usernameTextBox.Size = new System.Drawing.Size(160, 20);
			usernameTextBox.TabIndex = 2;
			// 
			// passwordLabel
			// 
			passwordLabel.BackColor = System.Drawing.Color.Transparent;
			passwordLabel.Location = new System.Drawing.Point(8, 42);
			passwordLabel.Name = "passwordLabel";
			passwordLabel.Size = new System.Drawing.Size(64, 16);
			passwordLabel.TabIndex = 1;
			passwordLabel.Text = "Password";
			// 
			// usernameLabel
			// 
			usernameLabel.BackColor = System.Drawing.Color.Transparent;
			usernameLabel.Location = new System.Drawing.Point(8, 16);
			usernameLabel.Name = "usernameLabel";
			usernameLabel.Size = new System.Drawing.Size(64, 16);
			usernameLabel.TabIndex = 0;
			usernameLabel.Text = "Username";
			// 
			// loginRadioButton
			// 
			loginRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			loginRadioButton.Location = new System.Drawing.Point(8, 40);
			loginRadioButton.Name = "loginRadioButton";
			loginRadioButton.Size = new System.Drawing.Size(216, 24);
			loginRadioButton.TabIndex = 1;
			loginRadioButton.Text = "Enter a username and password";
			loginRadioButton.Click += new System.EventHandler(loginRadioButton_Click);
			// 
			// windowsRadioButton
			// 
			windowsRadioButton.Checked = true;
			windowsRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			windowsRadioButton.Location = new System.Drawing.Point(8, 16);
			windowsRadioButton.Name = "windowsRadioButton";
			windowsRadioButton.Size = new System.Drawing.Size(216, 24);
			windowsRadioButton.TabIndex = 0;
			windowsRadioButton.TabStop = true;
			windowsRadioButton.Text = "Use Windows Authentication";
			windowsRadioButton.Click += new System.EventHandler(windowsRadioButton_Click);
			// 
			// SecurityForm
			// 
			ClientSize = new System.Drawing.Size(288, 201);
			Controls.Add(authenticationGroupBox);
			Name = "SecurityForm";
			Controls.SetChildIndex(maskTextBox, 0);
			Controls.SetChildIndex(pathTextBox, 0);
			Controls.SetChildIndex(maskLabel, 0);
			Controls.SetChildIndex(pathLabel, 0);
			Controls.SetChildIndex(authenticationGroupBox, 0);
			authenticationGroupBox.ResumeLayout(false);
			loginGroupBox.ResumeLayout(false);
			loginGroupBox.PerformLayout();
			ResumeLayout(false);
			PerformLayout();

		}

		private void windowsRadioButton_Click(object sender, System.EventArgs e)
		{
			loginGroupBox.Enabled = false;
		}

		private void loginRadioButton_Click(object sender, System.EventArgs e)
		{
			loginGroupBox.Enabled = true;
		}

		public override bool CheckForChanges() 
		{
			if (base.CheckForChanges()) 
				return true;

			if (container.WindowsLogin != windowsRadioButton.Checked) 
				return true;

			// Credentials are compared only when the stored settings use a username login; if both
			// sides use Windows login, typed text is ignored.
			if (!container.WindowsLogin) 
			{
				if (container.Username != usernameTextBox.Text) 
					return true;

				if (container.Password != passwordTextBox.Text) 
					return true;
			}

			return false;
		}

		public override bool Commit() 
		{
			// Both are cleared first, so a Windows login leaves them null instead of keeping
			// earlier credentials.
			container.Username = null;
			container.Password = null;
			container.WindowsLogin = windowsRadioButton.Checked;

			if (!container.WindowsLogin) 
			{
				container.Username = usernameTextBox.Text;
				container.Password = passwordTextBox.Text;
			}

			if (!base.Commit()) 
				return false;

			return true;
		}

	}
}
