using System;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Common.Display;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Adds a named role to a role collection: either an empty role to the given collection, or
	/// a role holding the given permissions to a copy of the program's roles (which is then
	/// named for the role). The resulting collection is Collection.
	/// </summary>
	public class ManageRolesAddDialog : OkCancelDialog
	{
		private readonly Roles collection;
		private readonly Permissions permissions;
		private TextBox nameBox;
		private TextBox descriptionBox;

		public ManageRolesAddDialog(Roles roles)
		{
			InitializeComponent();
			collection = roles;
		}

		public ManageRolesAddDialog(Permissions permissions)
		{
			InitializeComponent();
			// The dialog works on a clone, so the program's roles stay as they were unless the
			// caller adopts Collection.
			collection = Analyzer.RolesCollection.Clone();
			this.permissions = permissions;
		}

		public Roles Collection
		{
			get { return collection; }
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);
			// Names are trimmed here and in Commit, so the duplicate check sees the name that is
			// stored.
			string name = nameBox.Text.Trim();
			if (name == "")
				e.Append("You must provide a role name");
			else if (collection.Find(name) != null)
				e.Append(string.Format("A role named '{0}' already exists", name));
		}

		protected override void Commit()
		{
			string name = nameBox.Text.Trim();
			// The role holds a clone, so later edits to the given permissions don't reach it; only
			// the given object's RoleName is updated.
			Permissions permits = permissions != null ? (Permissions)permissions.Clone() : new Permissions();
			permits.RoleName = name;
			collection.ListofRoles.Add(new Role(name, descriptionBox.Text, false, permits));
			if (permissions != null)
				permissions.RoleName = name;
			base.Commit();
		}

		private void InitializeComponent()
		{
			Label nameLabel = new Label();
			nameLabel.Text = "Role name";
			nameLabel.AutoSize = true;
			nameLabel.Location = new Point(8, 11);
			this.nameBox = new TextBox();
			this.nameBox.Name = "nameBox";
			this.nameBox.Location = new Point(100, 8);
			this.nameBox.Size = new Size(230, 20);
			Label descriptionLabel = new Label();
			descriptionLabel.Text = "Description";
			descriptionLabel.AutoSize = true;
			descriptionLabel.Location = new Point(8, 37);
			this.descriptionBox = new TextBox();
			this.descriptionBox.Name = "descriptionBox";
			this.descriptionBox.Location = new Point(100, 34);
			this.descriptionBox.Size = new Size(230, 20);
			this.clientPanel.Controls.AddRange(new Control[] { nameLabel, this.nameBox, descriptionLabel, this.descriptionBox });
			this.ClientSize = new Size(345, 120);
			this.Name = "ManageRolesAddDialog";
			this.Text = "Add Role";
		}
	}
}
