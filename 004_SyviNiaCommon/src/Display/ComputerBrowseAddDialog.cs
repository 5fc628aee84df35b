/*
 * Edits a Computer's name, user name and password in a modal OK/Cancel form. The constructor
 * copies the given object's fields into the text boxes, OnValidate rejects an empty name, and
 * Commit writes the boxes back into the same object, which the Computer property then returns.
 */
using SyviNia.Library;
using SyviNia.Controls;

namespace SyviNia.Common.Display
{
	public class ComputerBrowseAddDialog : OkCancelDialog
	{
		/// <summary>
		/// The second constructor replaces this with the caller's object; the parameterless one
		/// leaves this fresh instance for Commit to fill.
		/// </summary>
		Computer computer = new Computer();
		
		public ComputerBrowseAddDialog()
			: base()
		{
			InitializeComponent();
		}
		
		public ComputerBrowseAddDialog(Computer computer)
			: base()
		{
			InitializeComponent();
			
			// Keeps the caller's reference, so Commit updates that instance rather than a copy.
			this.computer = computer;
			
			computerTextBox.Text = computer.Name;
			userNameTextBox.Text = computer.UserName;
			passwordTextBox.Text = computer.Password;
		}
		
		public Computer Computer
		{
			get { return computer; }
		}

		protected override void OnValidate(ValidateEventArgs e) 
		{
			base.OnValidate(e);
			
			// Only the name is required; user name and password may stay empty.
			if (string.IsNullOrEmpty(computerTextBox.Text))
			{
				e.Append("A computer name/IP has not been entered.");
				e.Valid = false;
			}
		}
		
		protected override void Commit()
		{
			base.Commit();
			
			computer.Name = computerTextBox.Text;
			computer.UserName = userNameTextBox.Text;
			computer.Password = passwordTextBox.Text;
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
		
		// NOTE: The following procedure is required by the Windows Forms Designer
		// It can be modified using the Windows Forms Designer.  
		// Do not modify it using the code editor.
		
		private System.Windows.Forms.TextBox passwordTextBox;
		
		private System.Windows.Forms.TextBox userNameTextBox;
		
		private System.Windows.Forms.TextBox computerTextBox;

		private System.Windows.Forms.Label passwordLabel;

		private System.Windows.Forms.Label userNameLabel;

		private System.Windows.Forms.Label computerLabel;

		private void InitializeComponent()
		{
			this.computerLabel = new System.Windows.Forms.Label();
			this.userNameLabel = new System.Windows.Forms.Label();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.computerTextBox = new System.Windows.Forms.TextBox();
			this.userNameTextBox = new System.Windows.Forms.TextBox();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			this.lowerPanel.Location = new System.Drawing.Point(0, 96);
			this.lowerPanel.Size = new System.Drawing.Size(325, 40);
			this.clientPanel.Controls.Add(this.passwordTextBox);
			this.clientPanel.Controls.Add(this.userNameTextBox);
			this.clientPanel.Controls.Add(this.computerTextBox);
			this.clientPanel.Controls.Add(this.passwordLabel);
			this.clientPanel.Controls.Add(this.userNameLabel);
			this.clientPanel.Controls.Add(this.computerLabel);
			this.clientPanel.Size = new System.Drawing.Size(325, 96);
			this.buttonsPanel.Location = new System.Drawing.Point(149, 0);
			this.computerLabel.AutoSize = true;
			this.computerLabel.Location = new System.Drawing.Point(12, 20);
			this.computerLabel.Name = "computerLabel";
			this.computerLabel.Size = new System.Drawing.Size(98, 13);
			this.computerLabel.TabIndex = 0;
			this.computerLabel.Text = "Computer Name/IP";
			this.userNameLabel.AutoSize = true;
			this.userNameLabel.Location = new System.Drawing.Point(55, 46);
			this.userNameLabel.Name = "userNameLabel";
			this.userNameLabel.Size = new System.Drawing.Size(55, 13);
			this.userNameLabel.TabIndex = 1;
			this.userNameLabel.Text = "Username";
			this.passwordLabel.AutoSize = true;
			this.passwordLabel.Location = new System.Drawing.Point(57, 72);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.Size = new System.Drawing.Size(53, 13);
			this.passwordLabel.TabIndex = 2;
			this.passwordLabel.Text = "Password";
			this.computerTextBox.Location = new System.Drawing.Point(116, 17);
			this.computerTextBox.Name = "computerTextBox";
			this.computerTextBox.Size = new System.Drawing.Size(194, 20);
			this.computerTextBox.TabIndex = 3;
			this.userNameTextBox.Location = new System.Drawing.Point(116, 43);
			this.userNameTextBox.Name = "userNameTextBox";
			this.userNameTextBox.Size = new System.Drawing.Size(194, 20);
			this.userNameTextBox.TabIndex = 4;
			this.passwordTextBox.Location = new System.Drawing.Point(116, 69);
			this.passwordTextBox.Name = "passwordTextBox";
			this.passwordTextBox.PasswordChar = '*';
			this.passwordTextBox.Size = new System.Drawing.Size(194, 20);
			this.passwordTextBox.TabIndex = 5;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(325, 136);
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
