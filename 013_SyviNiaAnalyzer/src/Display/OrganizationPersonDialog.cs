/*
 * Edits one Person held in Analyzer.Organization through a tabbed dialog. Person must be set
 * before Restore runs, because Restore copies the person's fields, manager, subordinates and group
 * path into the controls and builds one GroupingEditor per group alias. OnValidate checks required
 * text and rejects manager choices that would form a loop. Commit first calls CheckIfModified
 * against the old values. It then writes the fields back, relinks manager and subordinate lists on
 * both sides, replaces the group path and re-adds the person to group manager lists it was removed
 * from.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyviNia.Common.Display;
using System.Drawing;
using SyviNia.Analyzer.Properties;
using static SyviNia.Common.Organization;

namespace SyviNia.Analyzer.Display
{
	public class OrganizationPersonDialog : OkCancelDialog
	{
		private Person person;
		
		/// <summary>
		/// Holds one editor per group alias, in level order, so an editor's index equals its Level;
		/// editor_Changed relies on this.
		/// </summary>
		private List<GroupingEditor> groupingEditors = new List<GroupingEditor>();

		/// <summary>
		/// Set during Commit: true when any edited field, the subordinate set, the manager or the
		/// group path differed from the stored values before they were overwritten.
		/// </summary>
		public bool RequiresAliasUpdate;

		private System.ComponentModel.IContainer components;
		private Panel panel2;
		private TabControl tabControl1;
		private TabPage generalPage;
		private Panel personDetailsPanel;
		private TextBox additionalAttributesBox;
		private Label label5;
		private TextBox userDnBox;
		private Label label3;
		private TextBox emailAddressBox;
		private TextBox loginNameBox;
		private Label label6;
		private Label label4;
		private Panel groupDetailsPanel;
		private Panel groupMembersPanel;
		private Label label7;
		private TabPage hierarchyPage;
		private OrganizationSelectEntityListFrame selectSubordinatesFrame;
		private OrganizationSelectEntityFrame selectManagerFrame;
		private Label label2;
		private Label label1;
		private GroupBox groupingBox;
		private PictureBox entityIcon;
		private TextBox displayNameBox;
		private Panel directoryWarningPanel;
		private Label directoryWarningLabel;
		private PictureBox pictureBox1;


		/// <summary>
		///   Initialises a new instance of the <see cref="OrganizationPersonDialog">
		///   OrganizationPersonDialog</see> class.
		/// </summary>
		public OrganizationPersonDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		///   Gets or sets the person whose properties are displayed by the dialog.
		/// </summary>
		public Person Person
		{
			get { return person; }
			set { person = value; }
		}

		/// <summary>
		///   Validates the dialog's inputs.
		/// </summary>
		/// <param name="e">
		///   A <see cref="ValidateEventArgs">ValidateEventArgs</see> representing
		///   the event.
		/// </param>
		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate (e);
			
			if (displayNameBox.Text.Trim() == "")
			{
				e.Append("A display name must be entered");
			}
			
			if (loginNameBox.Text.Trim() == "")
			{
				e.Append("A login name must be entered");
			}
			
			foreach (GroupingEditor editor in groupingEditors)
			{
				if (editor.Value.Trim() == "")
				{
					e.Append("You must enter a value for " + editor.Name);
				}
			}

			// Entities holds qualified names, which Restore builds as "person:" plus a unique
			// name.
			if (selectManagerFrame.Entities.Length != 0)
			{
				if (selectManagerFrame.Entities[0] == person.Qualified)
				{
					e.Append("A person must not be their own manager");
				}
				
				// Walks up from the chosen manager through each Manager link, and stops once a
				// lookup yields no Person. Example: A manages B; editing A and choosing B gives B,
				// then B's manager A, which matches and is rejected.
				for (Person manager = Analyzer.Organization.ByQualified(selectManagerFrame.Entities[0]) as Person;
					manager != null; manager = Analyzer.Organization.ByUnique(manager.Manager) as Person)
				{
					if (manager.Qualified == person.Qualified)
					{
						e.Append("A person must not be a subordinate of one of their own subordinates");
						break;
					}
				}
			}
			
			if (selectSubordinatesFrame.Entities.Contains(person.Qualified))
			{
				e.Append("A person must not be their own subordinate");
			}
		}

		/// <summary>
		///   Transfers data from the underlying object model to the user interface.
		/// </summary>
		protected override void Restore()
		{
			base.Restore ();
			
			// An empty name marks a person being added, so the title changes.
			if (person.Name == "")
			{
				Text = "Add Person";
			}

			displayNameBox.Text = person.Name;
			loginNameBox.Text = person.Login;
			emailAddressBox.Text = person.Email;
			userDnBox.Text = person.DistinguishedName;
			additionalAttributesBox.Lines = person.AdditionalAttributes.ToArray();

			// Manager is stored as a unique name, so it gets the same qualified prefix the frame
			// uses.
			selectManagerFrame.Entities =
				person.Manager != null ? new string[] { "person:" + person.Manager } : new string[] { };

			foreach (string subordinate in person.Subordinates)
			{
				selectSubordinatesFrame.Entities.Add("person:" + subordinate);
			}

			// The Entities list is filled directly, so the view is refreshed afterwards.
			selectSubordinatesFrame.RefreshView();
			
			// A missing path becomes one empty string per alias, so every level has a value to
			// pass to its editor.
			if (person.GroupPath == null)
			{
				person.GroupPath = new string[Analyzer.Organization.GroupAliases.Length];
				
				for ( int i = 0; i < person.GroupPath.Length; i++)
				{
					person.GroupPath[i] = "";
				}
			}

			groupingBox.Visible = Analyzer.Organization.GroupAliases.Length != 0;

			if (groupingBox.Visible)
			{
				// Rows are stacked 24 pixels apart from 24 down; three aliases give rows at 24, 48
				// and 72.
				int y = 24;

				for (int i = 0; i < Analyzer.Organization.GroupAliases.Length; i++)
				{
					// The editor takes the last element of this array as its selection and the
					// elements before it as the parent path for its choices.
					GroupingEditor editor = new GroupingEditor(groupingBox, i, y, Group.PartialPath(person.GroupPath, i + 1));
					editor.Changed += new EventHandler(editor_Changed);
					groupingEditors.Add(editor);
					y += 24;
				}
			}
			
			// The label text has a {0} placeholder filled with the source; Custom leaves it as is,
			// and the panel is hidden then.
			switch (person.Source)
			{
				case Origin.CSV:
					directoryWarningLabel.Text = String.Format(directoryWarningLabel.Text, "CSV file");
					break;
				case Origin.Directory:
					directoryWarningLabel.Text = String.Format(directoryWarningLabel.Text, "directory");
					break;
			}
			
			directoryWarningPanel.Visible = person.Source != Origin.Custom;
		}

		/// <summary>
		///   Transfers data from the user interface to the underlying object model.
		/// </summary>
		protected override void Commit()
		{
			base.Commit ();
			// Must run before any field is copied, since it compares the stored values with the
			// controls.
			CheckIfModified();

			// Remove the person from any groups which use them as a manager
			
			List<Group> groupsToRestore = new List<Group>();
			
			// Groups listing the person as a manager lose that entry now and get it back at the
			// end. Its icon then depends on whether the person has subordinates after the
			// relinking below.
			foreach (Group group in Analyzer.Organization.Groups)
			{
				if (group.ContainsManager(person.Qualified))
				{
					groupsToRestore.Add(group);
					group.RemoveManager(person.Qualified);
				}
			}
			
			// Transfer properties to this person's object
			
			person.Name = displayNameBox.Text;
			person.Login = loginNameBox.Text;
			person.Email = emailAddressBox.Text;
			person.AdditionalAttributes.Clear();
			person.AdditionalAttributes.AddRange(additionalAttributesBox.Lines);
			
			// If the person has a defined manager, remove them from the list of subordinates -- if a new
			// manager is defined, they will be added again
			
			if (person.Manager != null)
			{
				Entity otherManager = Analyzer.Organization.ByUnique(person.Manager);
				
				if (otherManager != null && otherManager is Person)
				{
					(otherManager as Person).Subordinates.Remove(person.UniqueName);
				}
			}
			
			// Commit changes to the person's object and to the corresponding manager
			
			Entity manager = selectManagerFrame.Entities != null && selectManagerFrame.Entities.Length != 0 ?
				Analyzer.Organization.ByQualified(selectManagerFrame.Entities[0]) : null;
				
			// The link is kept on both sides: the person names the manager and the manager lists
			// the person.
			if (manager != null && manager is Person)
			{
				person.Manager = ((Person) manager).UniqueName;
				(manager as Person).Subordinates.Add(person.UniqueName);
			}
			else
			{
				person.Manager = null;
			}

			// Remove the person from any person they were previously a manager at
			
			foreach (string unique in person.Subordinates)
			{
				if (!selectSubordinatesFrame.Entities.Contains(unique))
				{
					Analyzer.Organization.ByUnique(unique).Manager = null;
				}
			}

			// The subordinate list is rebuilt entirely from the frame's selection.
			person.Subordinates.Clear();

			// Each chosen subordinate is first taken out of its present manager's list, so that no
			// one stays listed under two managers.
			foreach (string qualified in selectSubordinatesFrame.Entities)
			{
				Entity otherPerson = Analyzer.Organization.ByQualified(qualified);

				if (otherPerson is Person)
				{
					// Remove this person as a subordinate of the person's present manager
					
					if ((otherPerson as Person).Manager != null)
					{
						Entity otherManager = Analyzer.Organization.ByUnique((otherPerson as Person).Manager);

						if (otherManager != null && otherManager is Person)
						{
							(otherManager as Person).Subordinates.Remove((otherPerson as Person).UniqueName);
						}
					}
					
					// Assign new manager, and add as a subordinate
					
					(otherPerson as Person).Manager = person.UniqueName;
					person.Subordinates.Add((otherPerson as Person).UniqueName);
				}
			}

			// Commit grouping

			List<string> path = new List<string>();

			foreach (GroupingEditor editor in groupingEditors)
			{
				path.Add(editor.Value);
			}

			// The editors' values form the new path in level order. Force is called on it before
			// the old path goes to Prune.
			string[] partialPath = path.ToArray();
			string[] oldPath = person.GroupPath;

			person.GroupPath = partialPath;
			Analyzer.Organization.Groups.Force(partialPath);
			Analyzer.Organization.Prune(oldPath);

			// Re-add the person as a manager for any other groups required
			
			foreach (Group group in groupsToRestore)
			{
				// Someone with subordinates gets the MANAGER icon; otherwise the default
				// constructor is used.
				if (person.HasSubordinates())
				{
					group.Managers.Add(new GroupManagers(person.Qualified, GroupManagers.IconType.MANAGER));
				}
				else
				{
					group.Managers.Add(new GroupManagers(person.Qualified));
				}
			}
			
			// Called once, after every hierarchy and grouping change above.
			Analyzer.Organization.InvalidateMap();
		}
		
		/// <summary>
		/// Stops at the first difference found. Attribute lines are compared by count and then by
		/// containment, so reordering alone is no change: stored ["a","b"] against box lines
		/// ["b","a"] leaves the flag false.
		/// </summary>
		private void CheckIfModified()
		{
			RequiresAliasUpdate = false;
			
			if (person.Name != displayNameBox.Text)
			{
				RequiresAliasUpdate = true;
				return;
			}
			
			if (person.Login != loginNameBox.Text)
			{
				RequiresAliasUpdate = true;
				return;
			}

			if (person.Email != emailAddressBox.Text)
			{
				RequiresAliasUpdate = true;
				return;
			}

			List<string> lines = new List<string>();

			lines.AddRange(additionalAttributesBox.Lines);

			if (person.AdditionalAttributes.Count != lines.Count)
			{
				RequiresAliasUpdate = true;
				return;
			}
			
			foreach (string s in person.AdditionalAttributes)
			{
				if (!lines.Contains(s))
				{
					RequiresAliasUpdate = true;
					return;
				}
			}
			
			lines.Clear();
			lines = null;
			
			// Stored subordinates are unique names, so the prefix is added before looking them up
			// in the frame.
			if (person.Subordinates.Count != selectSubordinatesFrame.Entities.Count)
			{
				RequiresAliasUpdate = true;
				return;
			}
			
			foreach (string unique in person.Subordinates)
			{
				if (!selectSubordinatesFrame.Entities.Contains("person:" + unique))
				{
					RequiresAliasUpdate = true;
					return;
				}
			}

			Entity oldManager = Analyzer.Organization.ByUnique(person.Manager);
			Entity newManager = selectManagerFrame.Entities != null && selectManagerFrame.Entities.Length != 0 ?
				Analyzer.Organization.ByQualified(selectManagerFrame.Entities[0]) : null;

			// A change is a manager added, a manager removed, or managers whose qualified names
			// differ.
			if (oldManager == null && newManager != null || oldManager != null && newManager == null ||
				oldManager != null && newManager != null && oldManager.Qualified != newManager.Qualified)
			{
				RequiresAliasUpdate = true;
				return;
			}
			
			if (person.GroupPath.Length != groupingEditors.Count)
			{
				RequiresAliasUpdate = true;
				return;
			}
			
			List<string> path = new List<string>();

			foreach (GroupingEditor editor in groupingEditors)
			{
				path.Add(editor.Value);
			}
			
			// Path values are checked by containment, not per level, after the length check.
			foreach (string value in person.GroupPath)
			{
				if (!path.Contains(value))
				{
					RequiresAliasUpdate = true;
					return;
				}
			}
		}

		/// <summary>
		/// Keeps lower levels consistent with the one edited. Example with three levels where level
		/// 0 changes: the path starts as [v0], level 1's choices are rebuilt under [v0], its
		/// current text is appended, then level 2's choices are rebuilt under [v0, v1].
		/// </summary>
		private void editor_Changed(object sender, EventArgs e)
		{
			int level = (sender as GroupingEditor).Level;
			List<string> partialPath = new List<string>();

			for (int i = 0; i <= level; i++)
			{
				partialPath.Add(groupingEditors[i].Value);
			}

			for (int i = level + 1; i < groupingEditors.Count; i++)
			{
				groupingEditors[i].RebuildValueBox(partialPath.ToArray());
				partialPath.Add(groupingEditors[i].Value);
			}
		}

		/// <summary>
		///   Releases the resources used by the dialog.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.panel2 = new Panel();
			this.tabControl1 = new TabControl();
			this.generalPage = new TabPage();
			this.personDetailsPanel = new Panel();
			this.displayNameBox = new TextBox();
			this.groupingBox = new GroupBox();
			this.entityIcon = new PictureBox();
			this.additionalAttributesBox = new TextBox();
			this.label5 = new Label();
			this.emailAddressBox = new TextBox();
			this.userDnBox = new TextBox();
			this.label3 = new Label();
			this.loginNameBox = new TextBox();
			this.label6 = new Label();
			this.label4 = new Label();
			this.groupDetailsPanel = new Panel();
			this.groupMembersPanel = new Panel();
			this.label7 = new Label();
			this.hierarchyPage = new TabPage();
			this.selectSubordinatesFrame = new OrganizationSelectEntityListFrame();
			this.selectManagerFrame = new OrganizationSelectEntityFrame();
			this.label2 = new Label();
			this.label1 = new Label();
			this.directoryWarningPanel = new Panel();
			this.directoryWarningLabel = new Label();
			this.pictureBox1 = new PictureBox();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.panel2.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.generalPage.SuspendLayout();
			this.personDetailsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.entityIcon)).BeginInit();
			this.groupDetailsPanel.SuspendLayout();
			this.hierarchyPage.SuspendLayout();
			this.directoryWarningPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new Point(0, 437);
			this.lowerPanel.Size = new Size(393, 40);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.panel2);
			this.clientPanel.Size = new Size(393, 437);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new Point(217, 0);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.tabControl1);
			this.panel2.Controls.Add(this.directoryWarningPanel);
			this.panel2.Dock = DockStyle.Fill;
			this.panel2.Location = new Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Padding = new Padding(8);
			this.panel2.Size = new Size(393, 437);
			this.panel2.TabIndex = 5;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.generalPage);
			this.tabControl1.Controls.Add(this.hierarchyPage);
			this.tabControl1.Dock = DockStyle.Fill;
			this.tabControl1.Location = new Point(8, 48);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new Size(377, 381);
			this.tabControl1.TabIndex = 9;
			// 
			// generalPage
			// 
			this.generalPage.AutoScroll = true;
			this.generalPage.Controls.Add(this.personDetailsPanel);
			this.generalPage.Controls.Add(this.groupDetailsPanel);
			this.generalPage.Location = new Point(4, 22);
			this.generalPage.Name = "generalPage";
			this.generalPage.Size = new Size(369, 355);
			this.generalPage.TabIndex = 0;
			this.generalPage.Text = "General";
			this.generalPage.UseVisualStyleBackColor = true;
			// 
			// personDetailsPanel
			// 
			this.personDetailsPanel.AutoScroll = true;
			this.personDetailsPanel.Controls.Add(this.displayNameBox);
			this.personDetailsPanel.Controls.Add(this.groupingBox);
			this.personDetailsPanel.Controls.Add(this.entityIcon);
			this.personDetailsPanel.Controls.Add(this.additionalAttributesBox);
			this.personDetailsPanel.Controls.Add(this.label5);
			this.personDetailsPanel.Controls.Add(this.emailAddressBox);
			this.personDetailsPanel.Controls.Add(this.userDnBox);
			this.personDetailsPanel.Controls.Add(this.label3);
			this.personDetailsPanel.Controls.Add(this.loginNameBox);
			this.personDetailsPanel.Controls.Add(this.label6);
			this.personDetailsPanel.Controls.Add(this.label4);
			this.personDetailsPanel.Dock = DockStyle.Fill;
			this.personDetailsPanel.Location = new Point(0, 0);
			this.personDetailsPanel.Name = "personDetailsPanel";
			this.personDetailsPanel.Size = new Size(369, 355);
			this.personDetailsPanel.TabIndex = 8;
			// 
			// displayNameBox
			// 
			this.displayNameBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.displayNameBox.Location = new Point(40, 16);
			this.displayNameBox.Name = "displayNameBox";
			this.displayNameBox.Size = new Size(319, 20);
			this.displayNameBox.TabIndex = 0;
			// 
			// groupingBox
			// 
			this.groupingBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.groupingBox.AutoSize = true;
			this.groupingBox.Location = new Point(8, 192);
			this.groupingBox.Name = "groupingBox";
			this.groupingBox.Size = new Size(351, 24);
			this.groupingBox.TabIndex = 5;
			this.groupingBox.TabStop = false;
			this.groupingBox.Text = "Grouping Properties";
			// 
			// entityIcon
			// 
			this.entityIcon.Image = Properties.Resources.UserGlyph24;
			this.entityIcon.Location = new Point(8, 10);
			this.entityIcon.Name = "entityIcon";
			this.entityIcon.Size = new Size(24, 24);
			this.entityIcon.TabIndex = 0;
			this.entityIcon.TabStop = false;
			// 
			// additionalAttributesBox
			// 
			this.additionalAttributesBox.AcceptsReturn = true;
			this.additionalAttributesBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.additionalAttributesBox.BackColor = SystemColors.Window;
			this.additionalAttributesBox.Location = new Point(120, 112);
			this.additionalAttributesBox.Multiline = true;
			this.additionalAttributesBox.Name = "additionalAttributesBox";
			this.additionalAttributesBox.ScrollBars = ScrollBars.Vertical;
			this.additionalAttributesBox.Size = new Size(239, 72);
			this.additionalAttributesBox.TabIndex = 4;
			// 
			// label5
			// 
			this.label5.Location = new Point(8, 112);
			this.label5.Name = "label5";
			this.label5.Size = new Size(104, 21);
			this.label5.TabIndex = 0;
			this.label5.Text = "Additional attributes";
			this.label5.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// emailAddressBox
			// 
			this.emailAddressBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.emailAddressBox.Location = new Point(120, 64);
			this.emailAddressBox.Name = "emailAddressBox";
			this.emailAddressBox.Size = new Size(239, 20);
			this.emailAddressBox.TabIndex = 2;
			// 
			// userDnBox
			// 
			this.userDnBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.userDnBox.Location = new Point(120, 88);
			this.userDnBox.Name = "userDnBox";
			this.userDnBox.ReadOnly = true;
			this.userDnBox.Size = new Size(239, 20);
			this.userDnBox.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.Location = new Point(8, 88);
			this.label3.Name = "label3";
			this.label3.Size = new Size(104, 21);
			this.label3.TabIndex = 0;
			this.label3.Text = "Distinguished Name";
			this.label3.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// loginNameBox
			// 
			this.loginNameBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.loginNameBox.Location = new Point(120, 40);
			this.loginNameBox.Name = "loginNameBox";
			this.loginNameBox.Size = new Size(239, 20);
			this.loginNameBox.TabIndex = 1;
			// 
			// label6
			// 
			this.label6.Location = new Point(8, 64);
			this.label6.Name = "label6";
			this.label6.Size = new Size(104, 21);
			this.label6.TabIndex = 2;
			this.label6.Text = "Email address";
			this.label6.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Location = new Point(8, 40);
			this.label4.Name = "label4";
			this.label4.Size = new Size(104, 21);
			this.label4.TabIndex = 1;
			this.label4.Text = "Login name";
			this.label4.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// groupDetailsPanel
			// 
			this.groupDetailsPanel.Controls.Add(this.groupMembersPanel);
			this.groupDetailsPanel.Controls.Add(this.label7);
			this.groupDetailsPanel.Dock = DockStyle.Fill;
			this.groupDetailsPanel.Location = new Point(0, 0);
			this.groupDetailsPanel.Name = "groupDetailsPanel";
			this.groupDetailsPanel.Size = new Size(369, 355);
			this.groupDetailsPanel.TabIndex = 9;
			// 
			// groupMembersPanel
			// 
			this.groupMembersPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.groupMembersPanel.AutoSize = true;
			this.groupMembersPanel.Location = new Point(24, 24);
			this.groupMembersPanel.Name = "groupMembersPanel";
			this.groupMembersPanel.Size = new Size(333, 16);
			this.groupMembersPanel.TabIndex = 4;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.label7.Location = new Point(8, 8);
			this.label7.Name = "label7";
			this.label7.Size = new Size(60, 13);
			this.label7.TabIndex = 0;
			this.label7.Text = "Members";
			// 
			// hierarchyPage
			// 
			this.hierarchyPage.Controls.Add(this.selectSubordinatesFrame);
			this.hierarchyPage.Controls.Add(this.selectManagerFrame);
			this.hierarchyPage.Controls.Add(this.label2);
			this.hierarchyPage.Controls.Add(this.label1);
			this.hierarchyPage.Location = new Point(4, 22);
			this.hierarchyPage.Name = "hierarchyPage";
			this.hierarchyPage.Padding = new Padding(3);
			this.hierarchyPage.Size = new Size(369, 355);
			this.hierarchyPage.TabIndex = 1;
			this.hierarchyPage.Text = "Hierarchy";
			this.hierarchyPage.UseVisualStyleBackColor = true;
			// 
			// selectSubordinatesFrame
			// 
			this.selectSubordinatesFrame.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.selectSubordinatesFrame.BackColor = Color.Transparent;
			this.selectSubordinatesFrame.Flags = OrganizationBrowseFlags.UsersOnly;
			this.selectSubordinatesFrame.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.selectSubordinatesFrame.Location = new Point(96, 40);
			this.selectSubordinatesFrame.Name = "selectSubordinatesFrame";
			this.selectSubordinatesFrame.Size = new Size(263, 305);
			this.selectSubordinatesFrame.TabIndex = 10;
			// 
			// selectManagerFrame
			// 
			this.selectManagerFrame.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.selectManagerFrame.BackColor = Color.Transparent;
			this.selectManagerFrame.Entities = new string[] { "" };
			this.selectManagerFrame.Flags = OrganizationBrowseFlags.UsersOnly;
			this.selectManagerFrame.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.selectManagerFrame.Location = new Point(96, 8);
			this.selectManagerFrame.Name = "selectManagerFrame";
			this.selectManagerFrame.Size = new Size(263, 22);
			this.selectManagerFrame.TabIndex = 9;
			// 
			// label2
			// 
			this.label2.Location = new Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new Size(80, 21);
			this.label2.TabIndex = 8;
			this.label2.Text = "Subordinates";
			this.label2.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.Location = new Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new Size(80, 21);
			this.label1.TabIndex = 6;
			this.label1.Text = "Manager";
			this.label1.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// directoryWarningPanel
			// 
			this.directoryWarningPanel.Controls.Add(this.directoryWarningLabel);
			this.directoryWarningPanel.Controls.Add(this.pictureBox1);
			this.directoryWarningPanel.Dock = DockStyle.Top;
			this.directoryWarningPanel.Location = new Point(8, 8);
			this.directoryWarningPanel.Name = "directoryWarningPanel";
			this.directoryWarningPanel.Size = new Size(377, 40);
			this.directoryWarningPanel.TabIndex = 10;
			// 
			// directoryWarningLabel
			// 
			this.directoryWarningLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.directoryWarningLabel.Location = new Point(24, 0);
			this.directoryWarningLabel.Name = "directoryWarningLabel";
			this.directoryWarningLabel.Size = new Size(351, 40);
			this.directoryWarningLabel.TabIndex = 1;
			this.directoryWarningLabel.Text = "This person was imported from a {0}. Changes made here may not be retained during the next import.";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = Properties.Resources.Warning;
			this.pictureBox1.Location = new Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(16, 16);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// OrganizationPersonDialog
			// 
			this.ClientSize = new Size(393, 477);
			this.Name = "OrganizationPersonDialog";
			this.Text = "Edit Person";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.generalPage.ResumeLayout(false);
			this.personDetailsPanel.ResumeLayout(false);
			this.personDetailsPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.entityIcon)).EndInit();
			this.groupDetailsPanel.ResumeLayout(false);
			this.groupDetailsPanel.PerformLayout();
			this.hierarchyPage.ResumeLayout(false);
			this.directoryWarningPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}
		
		/// <summary>
		/// One label and combo box for a single grouping level, placed inside the group box at the
		/// given y.
		/// </summary>
		private class GroupingEditor
		{
			private string name;
			private int level;
			private Label label;
			private ComboBox valueBox;

			public GroupingEditor(GroupBox parent, int level, int y, string[] pathToCurrent)
			{
				this.level = level;
				name = Analyzer.Organization.GroupAliases[level];
				label = new Label();
				label.Text = name;
				label.AutoSize = false;
				label.Location = new Point(16, y);
				label.Size = new Size(96, 21);
				label.TextAlign = ContentAlignment.MiddleLeft;
				label.Parent = parent;
				valueBox = new ComboBox();
				valueBox.Sorted = true;
				
				// With a null or empty path the box starts with no items and no selection.
				if (pathToCurrent != null && pathToCurrent.Length != 0)
				{
					RebuildValueBox(Group.PartialPath(pathToCurrent, pathToCurrent.Length - 1));
					valueBox.SelectedItem = pathToCurrent[pathToCurrent.Length - 1];
				}
				
				valueBox.Location = new Point(112, y);
				// Stretches to 16 pixels from the parent's right edge; with a width of 351 and a
				// left of 112 this gives 223.
				valueBox.Size = new Size(parent.Width - (16 + valueBox.Left), 21);
				valueBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				valueBox.Parent = parent;
				// Subscribed after the initial selection, so building an editor raises no Changed
				// event.
				valueBox.TextChanged += new EventHandler(valueBox_TextChanged);
			}
			
			private void valueBox_TextChanged(object sender, EventArgs e)
			{
				OnChanged();
			}
			
			/// <summary>
			/// A null path leaves the items as they are. Otherwise the items are replaced by the
			/// names of the child groups at that path, and none are added if no group matches.
			/// </summary>
			public void RebuildValueBox(string[] pathToValues)
			{
				if (pathToValues != null)
				{
					valueBox.Items.Clear();
					Group parentGroup = Analyzer.Organization.Groups.ByPath(pathToValues);

					if (parentGroup != null)
					{
						foreach (Group child in parentGroup)
						{
							valueBox.Items.Add(child.Name);
						}
					}
				}
			}
			
			public string Name
			{
				get { return name; }
			}
			
			public int Level
			{
				get { return level; }
			}

			public Label Label
			{
				get { return label; }
			}

			public ComboBox ValueBox
			{
				get { return valueBox; }
			}
			
			/// <summary>
			/// Reads the box text, so typed values that are not in the list also count.
			/// </summary>
			public string Value
			{
				get { return valueBox.Text; }
				set { valueBox.Text = value; }
			}
			
			/// <summary>
			/// Raised on every text change of the box, including typing.
			/// </summary>
			protected void OnChanged()
			{
				if (Changed != null)
				{
					Changed(this, EventArgs.Empty);
				}
			}
			
			public event EventHandler Changed;
		}
	}
}
