using System;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Common.Display;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Protects web module permissions with a password: for each protected permission, changing
	/// it away from its default mode asks for the password. Stored in the options as
	/// "PermissionSecurity.&lt;permission&gt;" (on/off), "..._defaultMode" and "..._Password"
	/// (a salted hash).
	/// </summary>
	public class WebModulePermissionSecurityDialog : OkCancelDialog
	{
		private DataGridView grid;
		private DataGridViewTextBoxColumn nameColumn;
		private DataGridViewCheckBoxColumn protectColumn;
		private DataGridViewComboBoxColumn modeColumn;
		private TextBox passwordBox;
		private TextBox confirmBox;

		public WebModulePermissionSecurityDialog()
		{
			InitializeComponent();
			Analyzer.Localize(this);
		}

		protected override void Restore()
		{
			base.Restore();
			grid.Rows.Clear();
			foreach (string permission in Classes.Modules.WebModule.PermissionsList)
			{
				string key = "PermissionSecurity." + permission;
				// A permission never saved before shows as unprotected with Deny as its default
				// mode.
				grid.Rows.Add(permission, Analyzer.Options.GetBoolean(key, false),
					Analyzer.Options.GetString(key + "_defaultMode", PermissionMode.Deny.ToString()));
			}
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);
			// The mismatch check comes first. An empty password is accepted only when every ticked
			// permission already has a stored password.
			if (passwordBox.Text != confirmBox.Text)
				e.Append("The passwords do not match");
			else if (passwordBox.Text == "" && AnyNewlyProtected())
				e.Append("You must provide a password for the protected permissions");
		}

		/// <summary>
		/// True when a permission is ticked that has no stored password yet.
		/// </summary>
		private bool AnyNewlyProtected()
		{
			foreach (DataGridViewRow row in grid.Rows)
				if ((bool)row.Cells[protectColumn.Index].Value &&
					!Analyzer.Options.Contains("PermissionSecurity." + row.Cells[nameColumn.Index].Value + "_Password"))
					return true;
			return false;
		}

		protected override void Commit()
		{
			foreach (DataGridViewRow row in grid.Rows)
			{
				string key = "PermissionSecurity." + (string)row.Cells[nameColumn.Index].Value;
				bool protect = (bool)row.Cells[protectColumn.Index].Value;
				// Protection and default mode are written for every row, ticked or not. Unticking
				// a row does not remove its stored password.
				Analyzer.Options.SetBoolean(key, protect);
				Analyzer.Options.SetString(key + "_defaultMode", (string)row.Cells[modeColumn.Index].Value);
				// An empty password keeps the stored one.
				if (protect && passwordBox.Text != "")
					Analyzer.Options.SetString(key + "_Password", Analyzer.Passwords.Store("_permsec", passwordBox.Text));
			}
			// The options are written before the base commit runs.
			base.Commit();
		}

		private void InitializeComponent()
		{
			this.grid = new DataGridView();
			this.nameColumn = new DataGridViewTextBoxColumn();
			this.protectColumn = new DataGridViewCheckBoxColumn();
			this.modeColumn = new DataGridViewComboBoxColumn();
			this.passwordBox = new TextBox();
			this.confirmBox = new TextBox();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();

			this.nameColumn.HeaderText = "Permission";
			this.nameColumn.Name = "nameColumn";
			this.nameColumn.ReadOnly = true;
			this.nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.protectColumn.HeaderText = "Protected";
			this.protectColumn.Name = "protectColumn";
			this.protectColumn.Width = 70;
			this.modeColumn.HeaderText = "Default";
			this.modeColumn.Name = "modeColumn";
			this.modeColumn.Items.AddRange(Enum.GetNames(typeof(PermissionMode)));
			this.modeColumn.Width = 90;

			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			this.grid.RowHeadersVisible = false;
			this.grid.BackgroundColor = SystemColors.Window;
			this.grid.Columns.AddRange(new DataGridViewColumn[] { this.nameColumn, this.protectColumn, this.modeColumn });
			this.grid.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			this.grid.Location = new Point(8, 8);
			this.grid.Name = "grid";
			this.grid.Size = new Size(384, 220);

			Label passwordLabel = new Label();
			passwordLabel.Text = "Password";
			passwordLabel.AutoSize = true;
			passwordLabel.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
			passwordLabel.Location = new Point(8, 241);
			this.passwordBox.Name = "passwordBox";
			this.passwordBox.UseSystemPasswordChar = true;
			this.passwordBox.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
			this.passwordBox.Location = new Point(110, 238);
			this.passwordBox.Size = new Size(180, 20);
			Label confirmLabel = new Label();
			confirmLabel.Text = "Confirm";
			confirmLabel.AutoSize = true;
			confirmLabel.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
			confirmLabel.Location = new Point(8, 267);
			this.confirmBox.Name = "confirmBox";
			this.confirmBox.UseSystemPasswordChar = true;
			this.confirmBox.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
			this.confirmBox.Location = new Point(110, 264);
			this.confirmBox.Size = new Size(180, 20);

			this.clientPanel.Controls.AddRange(new Control[] { this.grid, passwordLabel, this.passwordBox, confirmLabel, this.confirmBox });
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ClientSize = new Size(400, 340);
			this.Name = "WebModulePermissionSecurityDialog";
			this.Text = "Permission Security";
		}
	}
}
