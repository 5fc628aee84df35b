/*
 * Shows the analyzer's shared organization model, made of groups and people, as a tree on the left
 * and a detail pane on the right, with task pad links that open, save, import, export, clear and
 * edit it. Most edits follow one order: change Analyzer.Organization, call Modified, commit,
 * dispatch "OrganizationChanged", then rebuild through RefreshView, RefreshTree or RefreshTaskpad.
 * Selecting a node leads to Restore, which fills the detail pane and adds link labels whose clicks
 * find the linked entity in the tree again. Imports and alias conversion run on
 * Analyzer.TaskManager, and the form refreshes when their TaskFinish event arrives. The checked
 * view menu item picks the layout RefreshTree builds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyviNia.Analyzer.Display;
using SyviNia.Common;
using SyviNia.Controls;
using static SyviNia.Common.Organization;
using SyviNia.Library;
using System.IO;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Reports;
using SyviNia.Analyzer.Properties;
using SyviNia.Common.Display;
using System.Diagnostics;
using Group = SyviNia.Common.Organization.Group;

namespace SyviNia.Analyzer.Classes.Modules
{
	/// <summary>
	/// Works on the shared Analyzer.Organization rather than on a model of its own; the module
	/// object is used only by the open and save links.
	/// </summary>
	public class OrganizationModuleForm : ModuleForm
	{
		#region Members

		/// <summary>
		/// Set by the constructor; openLink calls its Load and saveLink calls its Save.
		/// </summary>
		private OrganizationModule module;
		private Person[] ungrouped;
		/// <summary>
		/// Index of the last selection the SelectionChanged handler acted on; an event that reports
		/// the same index again is ignored.
		/// </summary>
		private long previousSelectedIndex = 0;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.SplitContainer moduleSplit;
		private SyviNia.Controls.PaleHeaderBar paleHeaderBar1;
		private SyviNia.Controls.PaleHeaderBar paleHeaderBar2;
		private SyviNia.Analyzer.Display.AnalyzerTaskPadGroup analyzerTaskPadGroup1;
		private SyviNia.Controls.TaskPadLink importLink;
		private SyviNia.Controls.BorderPanel entityPanel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label entityNameLabel;
		private System.Windows.Forms.PictureBox entityIcon;
		private SyviNia.Controls.TaskPadLink saveLink;
		private SyviNia.Controls.TaskPadLink openLink;
		private SyviNia.Controls.Group group1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage detailsPage;
		private System.Windows.Forms.TextBox additionalAttributesBox;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox userDnBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox emailAddressBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox loginNameBox;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel personDetailsPanel;
		private System.Windows.Forms.Panel groupDetailsPanel;
		private System.Windows.Forms.Label membersLabel;
		private System.Windows.Forms.Panel groupMembersPanel;
		private SyviNia.Controls.ViewColumn viewColumn2;
		private SyviNia.Controls.ViewColumn viewColumn3;
		private SyviNia.Controls.ViewColumn viewColumn4;
		private SyviNia.Controls.ViewColumn viewColumn5;
		private System.Windows.Forms.Label entityPathLabel;
		private System.Windows.Forms.ToolTip toolTip;
		private SyviNia.Controls.TaskPadLink clearOrganizationLink;
		private SyviNia.Controls.TaskPadLink exportCsvLink;
		private SyviNia.Controls.TaskPadLink importCsvLink;
		private SyviNia.Analyzer.Display.AnalyzerTaskPadGroup peopleGroup;
		private SyviNia.Controls.TaskPadLink deletePersonLink;
		private SyviNia.Controls.TaskPadLink editPersonLink;
		private SyviNia.Controls.TaskPadLink addPersonLink;
		private SyviNia.Controls.TaskPadLink configureOrganizationLink;
		private System.Windows.Forms.SplitContainer organizationSplit;
		private System.Windows.Forms.Panel navPanel;
		private SyviNia.Controls.BorderPanel borderPanel4;
		private SyviNia.Controls.SpyBar organizationBar;
		private System.Windows.Forms.ToolStripDropDownButton viewMenu;
		private System.Windows.Forms.ToolStripMenuItem treeByGroupingItem;
		private System.Windows.Forms.ToolStripMenuItem treeByHierarchyItem;
		private SyviNia.Controls.ViewColumn viewColumn6;
		private System.Windows.Forms.TabPage hierarchyTab;
		private System.Windows.Forms.Panel personHierarchyPanel;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel subordinatesPanel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.LinkLabel managerLink;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label noManagerLabel;
		private System.Windows.Forms.Panel groupHierarchyPanel;
		private System.Windows.Forms.SaveFileDialog exportCsvDialog;
		private SyviNia.Analyzer.Display.AnalyzerTaskPadGroup aliasesGroup;
		private SyviNia.Controls.TaskPadLink convertAliasesLink;
		private System.Windows.Forms.ContextMenuStrip organizationContext;
		private System.Windows.Forms.ToolStripMenuItem addPersonToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editPersonToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deletePersonToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem configureGroupsToolStripMenuItem;
		private System.Windows.Forms.TextBox groupAttributesBox;
		private System.Windows.Forms.Label label8;
		private SyviNia.Controls.TaskPadLink editGroupLink;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem editGroupToolStripMenuItem;
		internal SyviNia.Controls.TreeView organizationTree;
		private SyviNia.Controls.ViewColumn viewColumn1;
		internal SyviNia.Controls.SpyBar findSpyBar;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		/// <summary>
		/// Its text is passed to the tree adapter as the search filter each time RefreshTree runs.
		/// </summary>
		internal System.Windows.Forms.ToolStripTextBox FindTextToolStripTextBox;
		private System.Windows.Forms.ToolStripButton FindToolStripButton;
		private System.Windows.Forms.ToolStripButton ClearToolStripButton;
		private System.Windows.Forms.ToolStripLabel findLabel;
		internal System.Windows.Forms.ToolStripTextBox findText;
		private System.Windows.Forms.ToolStripButton Find;
		private System.Windows.Forms.ToolStripButton Clear;
		private SyviNia.Controls.TaskPadLink SearchLink;
		private System.Windows.Forms.ToolStripMenuItem treeByAllUsersItem;
		private SyviNia.Controls.TaskPadLink missingManagersLink;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.ToolStripMenuItem treebyOnlyManagersItem;
		private System.Windows.Forms.ToolStripMenuItem treebyungroupedItem;

		#endregion


	//------------------------------------------------------------------------------------


		#region Methods

		public OrganizationModuleForm(OrganizationModule module)
		{
			// Must run first, because every line below uses controls that it creates.
			InitializeComponent();

			this.module = module;

			// When the toolbar icon set is null, the tree keeps its default images.
			if (Icons.Toolbar != null)
			{
				organizationTree.Images = Icons.Toolbar.ImageList;
				organizationTree.OverlayImages = Icons.Toolbar.ImageList;
			}

			Analyzer.ApplySpyBarSettings(findSpyBar);

			// The CSV export dialog opens in the folder configured under the "Organization" path
			// key.
			exportCsvDialog.InitialDirectory = Analyzer.Paths["Organization"];

			// Lets imports and alias conversions, which finish on the task manager, refresh this
			// view through TaskManager_TaskFinish.
			Analyzer.TaskManager.TaskFinish += new SyviNia.Analyzer.Classes.Tasks.TaskEventHandler(TaskManager_TaskFinish);
		}

		/// <summary>
		/// The task pad is refreshed against the selection as it stood before RefreshTree rebuilds
		/// the nodes.
		/// </summary>
		public void RefreshView()
		{
			RefreshTaskpad();
			RefreshTree();
		}

		/// <summary>
		/// Link visibility follows the type of the selected entity, and each context menu item's
		/// Enabled copies its link, so the menu and the task pad agree; organizationContext_Opening
		/// calls this so the menu is current when it appears.
		/// </summary>
		public void RefreshTaskpad()
		{
			addPersonLink.Visible = true;
			editPersonLink.Visible = (SelectedEntity != null && SelectedEntity is Person);
			deletePersonLink.Visible = (SelectedEntity != null && SelectedEntity is Person);
			editGroupLink.Visible = (SelectedEntity != null && SelectedEntity is Group);
			// The missing-managers export is offered only while the organization reports at least
			// one missing manager.
			missingManagersLink.Visible = (Analyzer.Organization.MissingManagers.Length > 0);

			addPersonToolStripMenuItem.Enabled = addPersonLink.Visible;
			editPersonToolStripMenuItem.Enabled = editPersonLink.Visible;
			deletePersonToolStripMenuItem.Enabled = deletePersonLink.Visible;
			editGroupToolStripMenuItem.Enabled = editGroupLink.Visible;

			// The aliases group appears only when the organization changed after the last alias
			// conversion.
			aliasesGroup.Visible = Analyzer.Organization.LastModified > Analyzer.Organization.LastAliasConversion;

		}

		/// <summary>
		/// Rebuilds every node from the organization, keeping the search filter and trying to
		/// reselect the previous node by its path.
		/// </summary>
		private void RefreshTree()
		{
			organizationTree.Clear();

			int count = 0;
			string[] selectedPath = (organizationTree.SelectedNode != null ? organizationTree.SelectedNode.Path : null);

			// Grouping is the default. The checks are tested in the order All, Hierarchy,
			// ManagersOnly, Ungrouped, so the first checked item wins; the menu handlers uncheck
			// every item before checking one.
			OrganizationTreeMode mode = OrganizationTreeMode.Grouping;
			if (treeByAllUsersItem.Checked)
				mode = OrganizationTreeMode.All;
			else if (treeByHierarchyItem.Checked)
				mode = OrganizationTreeMode.Hierarchy;
			else if (treebyOnlyManagersItem.Checked)
				mode = OrganizationTreeMode.ManagersOnly;
			else if (treebyungroupedItem.Checked)
				mode = OrganizationTreeMode.Ungrouped;

			// The adapter is built for its side effect of filling the tree; the instance is not
			// kept.
			new OrganizationTreeAdapter(organizationTree, Analyzer.Organization, mode, FindTextToolStripTextBox.Text);

			// The footer counts every user in the organization, not the nodes left by the filter;
			// 1234 users give "1,234 users" with the n0 format, the separator depending on
			// culture.
			count = Analyzer.Organization.Users.Count;
			if (selectedPath != null)
			{
				// With true, ancestors are expanded on the way, so a reselected node deep in the
				// tree is visible.
				organizationTree.SelectedNode = organizationTree.Nodes.ByPathExpand(selectedPath,true); // root node
			}

			organizationTree.Columns[0].Footer = String.Format("{0:n0} users", count);
		}

		#endregion


	//------------------------------------------------------------------------------------


		#region Event Handlers

		private void openLink_TaskClicked(object sender, EventArgs e)
		{
			// Loads through the module, commits the result, then rebuilds the task pad and the
			// tree.
			this.module.Load();
			Analyzer.CommitOrganization();
			RefreshView();
		}

		private void saveLink_TaskClicked(object sender, EventArgs e)
		{
			// Commits before saving, so the module writes the committed state.
			Analyzer.CommitOrganization();
			this.module.Save();
		}

		private void importLink_TaskClicked(object sender, EventArgs e)
		{
			// The wizard edits a clone, so cancelling leaves the stored settings as they were; on
			// success a second clone is stored, so the running task and the stored settings are
			// separate objects.
			ImportOrganizationTaskSettings settings = (ImportOrganizationTaskSettings)Analyzer.Settings.ImportOrganizationSettings.Clone();
			ImportOrganizationWizalog wiz = new ImportOrganizationWizalog(settings);
			if (wiz.Execute())
			{
				ImportOrganizationTask task = new ImportOrganizationTask();
				task.Settings = settings;

				Analyzer.Settings.ImportOrganizationSettings = (ImportOrganizationTaskSettings)settings.Clone();
				
				// The tree is not refreshed here; TaskManager_TaskFinish does that when the import
				// task ends.
				Analyzer.TaskManager.Run(task);
			}
		}

		private void organizationTree_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
		{
			// Stops a repeated event for the same index from rebuilding the detail pane again.
			if (this.organizationTree.SelectedIndex != previousSelectedIndex)
			{
				RefreshTaskpad();

				// A deselection hides the detail pane; a selection shows it only when a node is
				// actually selected.
				if (e.Selected)
				{
					this.entityPanel.Visible = (this.organizationTree.SelectedNode != null);

					if (this.entityPanel.Visible)
					{
						// Every node's UserData must hold an Entity for this cast and for Restore.
						Restore((Entity)organizationTree.SelectedNode.UserData);
					}
				}
				else
				{
					this.entityPanel.Visible = false;
				}

				previousSelectedIndex = this.organizationTree.SelectedIndex;
			}
		}

		/// <summary>
		/// Unlike the selection handler, it shows the pane without checking, so a node must be
		/// selected before it is called.
		/// </summary>
		public void DefaultSelectionRefresh()
		{
			RefreshTaskpad();

			this.entityPanel.Visible = true;
			Restore((Entity)organizationTree.SelectedNode.UserData);
		}

		/// <summary>
		/// Both import kinds replace the organization, so everything is rebuilt; alias conversion
		/// only changes whether the aliases group is shown, so only the task pad is refreshed.
		/// </summary>
		private void TaskManager_TaskFinish(object sender, TaskEventArgs e)
		{
			if (e.Task is ImportOrganizationTask || e.Task is ImportOrganizationCSVTask)
			{
				RefreshView();
			}
			else if (e.Task is ConvertOrganizationToAliasesTask)
			{
				RefreshTaskpad();
			}
		}

		/// <summary>
		/// Null when nothing is selected; otherwise the selected node's UserData cast to Entity.
		/// </summary>
		private Entity SelectedEntity
		{
			get
			{
				if (this.organizationTree.SelectedNode == null)
				{
					return null;
				}
			
				return (Entity)this.organizationTree.SelectedNode.UserData;
			}
		}

		/// <summary>
		/// Fills the detail pane for one entity, showing the person panels for a Person and the
		/// group panels for any other entity.
		/// </summary>
		private void Restore(Entity entity)
		{
			
			// Drops the tooltips of the entity shown before, since links are rebuilt below.
			toolTip.RemoveAll();

			entityNameLabel.Text = entity.Name;
			entityPathLabel.Text = entity.DisplayPath;

			// Cleared for groups too, so no subordinate links from a previous person stay behind.
			subordinatesPanel.Controls.Clear();

			if (entity is Person)
			{

				this.personDetailsPanel.Visible = true;
				this.personHierarchyPanel.Visible = true;
				this.groupDetailsPanel.Visible = false;
				this.groupHierarchyPanel.Visible = false;

				Person person = (Person)entity;

				// The 24-pixel manager glyph is used when the person has any subordinates.
				this.entityIcon.Image = (person.Subordinates.Count > 0) ? SyviNia.Analyzer.Properties.Resources.ManagerGlyph24 : SyviNia.Analyzer.Properties.Resources.UserGlyph24;

				// Build organization hierarchy
				Entity manager = Analyzer.Organization.ByQualified(person.Manager);
                // Three cases: the manager name resolves to an entity and becomes a link whose Tag
                // EntityLinkClicked reads; a name is set but does not resolve, so the raw text is
                // shown; or no name is set, so "(None specified)" is shown.
                if (manager != null)
                {
                    this.managerLink.Visible = true;
                    this.noManagerLabel.Visible = false;
                    this.managerLink.Text = manager.Name;
                    toolTip.SetToolTip(this.managerLink, manager.DisplayPath);
                    this.managerLink.Tag = manager;
                }
                else if(person.Manager!=null && person.Manager!="")
                {
                    this.managerLink.Visible = false;
                    noManagerLabel.Text = person.Manager;
                    noManagerLabel.Visible = true;
                }
                else
                {
                    noManagerLabel.Text = "(None specified)";
                    this.managerLink.Visible = false;
                    this.noManagerLabel.Visible = true;
                }

                if (person.Subordinates.Count > 0)
				{
					List<Person> subordinates = new List<Person>();
					// A name that does not resolve to a Person is still listed, wrapped as an
					// InvalidPerson, so the count stays equal to the stored subordinate list.
					foreach (string unique in person.Subordinates)
					{
						Entity sub = Analyzer.Organization.ByQualified(unique);
						if (sub != null && sub is Person)
						{
							subordinates.Add((Person)sub);
						}
						else
						{
                            subordinates.Add(new InvalidPerson(unique));
						}
					}

					// GeneratePeopleLinks also rewrites membersLabel, which sits on the group
					// panel that is hidden while a person is shown.
					GeneratePeopleLinks(subordinatesPanel, subordinates.ToArray());
				}
				else
				{
					// A plain label at the panel origin stands in place of an empty list.
					Label l = new Label();
					l.Text = "No subordinates";
					l.Left = 0;
					l.Top = 0;
					l.AutoSize = true;
					subordinatesPanel.Controls.Add(l);
				}

				userDnBox.Text = person.DistinguishedName;
				this.loginNameBox.Text = person.Login;
				this.emailAddressBox.Text = person.Email;
				// Each additional attribute appears on its own line.
				this.additionalAttributesBox.Lines = person.AdditionalAttributes.ToArray();
			}
			else
			{
 
				this.personDetailsPanel.Visible = false;
				this.personHierarchyPanel.Visible = false;
				this.groupDetailsPanel.Visible = true;
				this.groupHierarchyPanel.Visible = true;

				// Any entity that is not a Person is cast to Group here.
				Group group = (Group)entity;

				this.entityIcon.Image = SyviNia.Analyzer.Properties.Resources.ModuleOrganization24;
				this.groupAttributesBox.Lines = group.Attributes.ToArray();

				this.groupMembersPanel.Controls.Clear();
				// The member panel is cleared again inside GeneratePeopleLinks; the members come
				// from ByGroupMembership.
				GeneratePeopleLinks(this.groupMembersPanel, Analyzer.Organization.ByGroupMembership(group, false));

				GenerateGroupHierarchy(this.groupHierarchyPanel, group);
			}
			
		}

		/// <summary>
		/// Sorts the passed array in place, so the caller's array is reordered and Person must be
		/// comparable; then adds icon and link rows 19 pixels apart, at most 50 of them.
		/// </summary>
		private void GeneratePeopleLinks(Control target, Person[] people)
		{
			Array.Sort<Person>(people);
			target.Controls.Clear();

			membersLabel.Text = "Members";
			string suffix = " (0)";
			// Suffix examples: 0 people give " (0)", 7 give " (7)", 120 give " (Showing 50 of
			// 120)".
			if (people.Length > 0 && people.Length <= 50)
			{
				suffix = " (" + people.Length + ")";
			}
			else if (people.Length > 50)
			{
				suffix = " (Showing 50 of " + people.Length + ")";
			}
			membersLabel.Text += suffix;

			int top = 0;
			int count = 0;
			foreach (Person person in people)
			{
				// Only the first 50 people in sorted order are drawn; the fiftieth row sits at top
				// 49 × 19 = 931.
				if(count >= 50)
				{
					break;
				}
					
				PictureBox icon = new PictureBox();
				icon.Image = (person.Subordinates.Count > 0) ? SyviNia.Analyzer.Properties.Resources.ManagerGlyph : SyviNia.Analyzer.Properties.Resources.UserGlyph;
				icon.Size = new System.Drawing.Size(16, 16);
				icon.Left = 0;
				icon.Top = top;
				target.Controls.Add(icon);

				LinkLabel label = new LinkLabel();
				label.Text = person.Name;
				label.Left = 18;
				toolTip.SetToolTip(label, person.DisplayPath);
				label.Top = top + 2;
				label.Width = target.Width - 18;
				label.AutoSize = true;
				label.Tag = person;
				// The Tag carries the person, which EntityLinkClicked uses to find its tree node.
				label.LinkClicked += new LinkLabelLinkClickedEventHandler(EntityLinkClicked);
				target.Controls.Add(label);

				top += 19;
				count++;
			}
		}

		/// <summary>
		/// Draws a "Managers" list and a "Groups" staircase for a group and its ancestors.
		/// </summary>
		private void GenerateGroupHierarchy(Control target, Group leafGroup)
		{
			List<Group> hierarchy = new List<Group>();
			Group group = leafGroup;
			// Walks up to the root, inserting at the front so the list runs from the top down; the
			// group without a parent is left out, so root > A > B gives [A, B].
			while (group.Parent != null)
			{
				hierarchy.Insert(0, group);
				group = group.Parent;
			}
			
			// Clears groupHierarchyPanel rather than target; Restore passes that same panel as
			// target.
			groupHierarchyPanel.Controls.Clear();

			Label l = new Label();
			l.AutoSize = true;
			l.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			l.Location = new System.Drawing.Point(5, 8);
			l.Text = "Managers";
			target.Controls.Add(l);

			int left = 21;
			int top = 27;
			bool managersFound = false;
			// Lists the managers of each ancestor from the top down. managersFound becomes true
			// even when a reference does not resolve to a Person, so unresolved managers leave the
			// section empty with no "(None specified)" row.
			foreach (Group ancestor in hierarchy)
			{
				foreach (GroupManagers managers in ancestor.Managers)
				{
					managersFound = true;
					Entity e = Analyzer.Organization.ByQualified(managers.Manager);
					if (e is Person)
					{
						PictureBox icon = new PictureBox();
						icon.Image = SyviNia.Analyzer.Properties.Resources.ManagerGlyph;
						icon.Size = new System.Drawing.Size(16, 16);
						icon.Left = left;
						icon.Top = top;
						target.Controls.Add(icon);

						Person person = (Person)e;
						LinkLabel label = new LinkLabel();
						label.Text = person.Name;
						label.Left = left + 18;
						toolTip.SetToolTip(label, person.DisplayPath);
						label.Top = top + 2;
						label.Width = target.Width - 18;
						label.AutoSize = true;
						label.Tag = person;
						label.LinkClicked += new LinkLabelLinkClickedEventHandler(EntityLinkClicked);
						target.Controls.Add(label);

						// Manager rows start at top 27 and are 20 pixels apart.
						top += 20;
					}
						
				}
			}

			if (!managersFound)
			{
				PictureBox icon = new PictureBox();
				icon.Image = SyviNia.Analyzer.Properties.Resources.ManagerGlyph;
				icon.Size = new System.Drawing.Size(16, 16);
				icon.Left = left;
				icon.Top = top;
				target.Controls.Add(icon);

				
				l = new Label();
				l.AutoSize = true;
						
				l.Location = new System.Drawing.Point(left + 18, top);
				l.Text = "(None specified)";
				target.Controls.Add(l);

				top += 20;
			}

			// Leaves a 20-pixel gap before the "Groups" heading.
			top += 20;

			l = new Label();
			l.AutoSize = true;
			l.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			l.Location = new System.Drawing.Point(5, top);
			l.Size = new System.Drawing.Size(57, 13);
			l.TabIndex = 0;
			l.Text = "Groups";
			target.Controls.Add(l);

			top += 20;

			// Each level is indented 16 pixels more than its parent: left 21, 37, 53 and so on,
			// with rows 20 pixels apart.
			foreach (Group g in hierarchy)
			{
				PictureBox icon = new PictureBox();
				icon.Image = SyviNia.Analyzer.Properties.Resources.ModuleOrganization;
				icon.Size = new System.Drawing.Size(16, 16);
				icon.Left = left;
				icon.Top = top;
				target.Controls.Add(icon);

				LinkLabel label = new LinkLabel();
				label.Text = g.Name;
				label.Left = left + 18;
				toolTip.SetToolTip(label, g.DisplayPath);
				label.Top = top + 2;
				label.Width = target.Width - 18;
				label.AutoSize = true;
				label.Tag = g;
				label.LinkClicked += new LinkLabelLinkClickedEventHandler(EntityLinkClicked);
				target.Controls.Add(label);

				left += 16;
				top += 20;
			}
		}

		/// <summary>
		/// Finds the tree node for the entity in a link's Tag and selects it; when no node is found
		/// the selection stays as it was.
		/// </summary>
		private void EntityLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (sender != null && sender is LinkLabel && ((LinkLabel)sender).Tag != null)
			{
				Entity entity = (Entity)((LinkLabel)sender).Tag;

				SyviNia.Controls.TreeViewNode node = null;
				if (entity is Group)
				{
					// A group is found by its own path, expanding ancestors on the way.
					node = this.organizationTree.Nodes.ByPathExpand(((Group)entity).Path, true);
				}
				else if (entity is Person)
				{
					Person person = (Person)entity;
					// Expand known group paths

					TreeViewNode n = organizationTree.Nodes.ByPathExpand(person.GroupPath, true);
					if (n != null)
						n.Expanded = true;
					TreeViewNode match = (n != null) ? n.FindName(person.Name) : null;
					if (match != null)
					{
						node = match;
					}
				}


				if (node != null)
				{
					this.organizationTree.SelectedNode = node;
				}
			}
		}

		private void treeByGroupingItem_Click(object sender, EventArgs e)
		{
			// Every drop-down item is cast to ToolStripMenuItem, so the view menu must hold only
			// menu items; adding a separator would throw here.
			foreach (ToolStripMenuItem item in this.viewMenu.DropDownItems)
			{
				item.Checked = false;
			}

			this.treeByGroupingItem.Checked = true;
			RefreshTree();
		}

		private void treeByHierarchyItem_Click(object sender, EventArgs e)
		{
			foreach (ToolStripMenuItem item in this.viewMenu.DropDownItems)
			{
				item.Checked = false;
			}

			this.treeByHierarchyItem.Checked = true;
			RefreshTree();
		}

	


        private void treeByAllUsersItem_Click(object sender, EventArgs e)
		{
			foreach (ToolStripMenuItem item in this.viewMenu.DropDownItems)
			{
				item.Checked = false;
			}

			this.treeByAllUsersItem.Checked = true;
			RefreshTree();
		}

		private void convertAliasesLink_TaskClicked(object sender, EventArgs e)
		{
			ConvertToAliases();
		}

		/// <summary>
		/// Refreshes the task pad right after starting the task; TaskManager_TaskFinish refreshes
		/// it again when the conversion ends.
		/// </summary>
		private void ConvertToAliases()
		{
			ConvertOrganizationToAliasesTask task = new ConvertOrganizationToAliasesTask();
			
			Analyzer.TaskManager.Run(task);

			RefreshTaskpad();
		}

		private void clearOrganizationLink_TaskClicked(object sender, EventArgs e)
		{
			// Only a Yes answer clears; the empty organization is then committed and announced
			// before the view is rebuilt.
			if (MessageBox.Show("Are you sure you want to clear your Organization?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				Analyzer.Organization.Clear();
				Analyzer.CommitOrganization();
				Analyzer.Dispatcher.Dispatch("OrganizationChanged", this);
				RefreshView();
			}
		}

		/// <summary>
		/// Builds the node path of a person in the tree layout the view menu selects, so callers
		/// can select the person after RefreshTree.
		/// </summary>
		private string[] GetPersonPath(Person person)
		{
			if (treeByGroupingItem.Checked)
			{
				// Grouping layout: group path plus name, so ["Sales","East"] and "A" give
				// ["Sales","East","A"].
				string[] path = new string[person.GroupPath.Length+1];

				person.GroupPath.CopyTo(path, 0);
				path[path.Length - 1] = person.Name;

				return path;
			}
			else
			{
                Person p = person;
                List<string> level = new List<string>();

                // Other layouts: walks the manager chain upwards, inserting each name at the
                // front. If A is managed by B and B has no manager, the path is ["B","A"]; the
                // walk ends when ByUnique does not yield a Person.
                while (p != null)
				{
					level.Insert(0, p.Name);

					p = Analyzer.Organization.ByUnique(p.Manager) as Person;
				}

				return level.ToArray();
			}
		}

		/// <summary>
		/// A person node maps to the group at its group path, a group node to its own group; any
		/// other node gives null.
		/// </summary>
		private Group GroupByNode(TreeViewNode node)
		{
			if (node.UserData != null)
			{
				if (node.UserData is Person)
				{
					return Analyzer.Organization.Groups.ByPath(((Person)node.UserData).GroupPath);
				}
				else if (node.UserData is Group)
				{
					return (Group)node.UserData;
				}
			}

			return null;
		}

		private void addPersonLink_TaskClicked(object sender, EventArgs e)
		{
			// The limit applies only when the "Organization.UnlimitedUsers" permit is missing, the
			// copy is registered and the user level is positive; with a level of 500, adding a
			// person to 500 users is refused.
			if (Analyzer.Badge.Permits.Allow("Organization.UnlimitedUsers") == false &&
				Analyzer.RegistrationInfo.IsRegistered &&
				Analyzer.RegistrationInfo.UserLevel > 0 &&
				Analyzer.Organization.Users.Count >= Analyzer.RegistrationInfo.UserLevel)
			{
				MessageBox.Show("You have reached the user limit for your license (" + Analyzer.RegistrationInfo.UserLevel.ToString("n0") + " users). Please contact " + Analyzer.AppStrings["Links.Email.Support"] + " or your local " + Analyzer.AppStrings["Company"] + " representative.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			string[] groupPath = null;
			string manager = null;



			// New people start in the selection's context: a selected person gives its group path
			// and becomes the manager; a selected group gives its path.
			if (SelectedEntity != null)
			{
				if (SelectedEntity is Person)
				{
					groupPath = ((Person)SelectedEntity).GroupPath;
					manager = ((Person)SelectedEntity).UniqueName;
				}
				else if (SelectedEntity is Group)
				{
					string[] groupAliases = Analyzer.Organization.GroupAliases;
					string[] path = ((Group)SelectedEntity).Path;
					// The path is padded or cut to one entry per group alias: with 3 aliases,
					// ["Sales"] becomes ["Sales","",""].
					groupPath = new string[groupAliases.Length];
					for (int i = 0; i < groupPath.Length; i++)
					{
						groupPath[i] = (i < path.Length) ? path[i] : "";
					}
				}
			}

			OrganizationPersonDialog dialog = new OrganizationPersonDialog();
			dialog.Person = new Person();
			dialog.Person.GroupPath = groupPath;
			dialog.Person.Manager = manager;
			// A new GUID written as 32 hex digits without hyphens gives each new person a distinct
			// distinguished name.
			dialog.Person.DistinguishedName = Guid.NewGuid().ToString("N");

			if (dialog.Execute())
			{
				Analyzer.Organization.Add(dialog.Person);
				Analyzer.CommitOrganization();
				Analyzer.Dispatcher.Dispatch("OrganizationChanged", this);

				// The tree is rebuilt before the lookup, so the new person's node exists;
				// GetPersonPath must match the layout that was just built.
				RefreshTree();

				string[] path = GetPersonPath(dialog.Person);
				organizationTree.SelectedNode = this.organizationTree.Nodes.ByPath(path,true);
			}
		}

		private void editPersonLink_TaskClicked(object sender, EventArgs e)
		{
			if (SelectedEntity != null && SelectedEntity is Person)
			{
				EditPerson((Person)SelectedEntity);
			}
		}

		/// <summary>
		/// Returns true whenever the dialog is accepted, but commits and refreshes only when the
		/// dialog reports RequiresAliasUpdate; the drag-drop handler uses the result to know
		/// whether the edit was cancelled.
		/// </summary>
		private bool EditPerson(Person person)
		{
			OrganizationPersonDialog dialog = new OrganizationPersonDialog();
			dialog.Person = person;
			if (dialog.Execute())
			{
				if (dialog.RequiresAliasUpdate)
				{
					Analyzer.Organization.Modified();
					Analyzer.CommitOrganization();
					Analyzer.Dispatcher.Dispatch("OrganizationChanged", this);

					RefreshView();

					string[] path = GetPersonPath(dialog.Person);
					organizationTree.SelectedNode = this.organizationTree.Nodes.ByPath(path,true);
				}

				return true;
			}

			return false;
		}

		private void deletePersonLink_TaskClicked(object sender, EventArgs e)
		{
			if (SelectedEntity != null && SelectedEntity is Person)
			{
				Person person = (Person)SelectedEntity;
				if (MessageBox.Show(String.Format("Are you sure you want to delete '{0}'?", person.Name), "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// Delete, Modified, commit and dispatch run in that order; only the tree is
					// rebuilt, not the task pad.
					Analyzer.Organization.Delete(person);

					Analyzer.Organization.Modified();
					Analyzer.CommitOrganization();
					Analyzer.Dispatcher.Dispatch("OrganizationChanged", this);
					RefreshTree();
				}
			}
		}

		private void configureOrganizationLink_TaskClicked(object sender, EventArgs e)
		{
			OrganizationConfigureDialog dialog = new OrganizationConfigureDialog();
			// Only an accepted dialog marks the organization modified and commits it.
			if (dialog.Execute())
			{
				Analyzer.Organization.Modified();
				Analyzer.CommitOrganization();
				Analyzer.Dispatcher.Dispatch("OrganizationChanged", this);
				
				RefreshView();
			}
		}

		private void ungroupedPeople_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			// Fills one row from the ungrouped array at the requested index.
			e.Item.Image = Icons.Toolbar["UserGlyph"];
			e.Item[0] = ungrouped[e.Index].Name;
		}

		/// <summary>
		/// Handles only drags that start in this tree with a person node selected; other drops are
		/// ignored.
		/// </summary>
		private void organizationTree_DragDrop(object sender, DragEventArgs e)
		{
			SyviNia.Controls.View sourceView = e.Data.GetDataPresent(typeof(SyviNia.Controls.View)) ? (SyviNia.Controls.View)e.Data.GetData(typeof(SyviNia.Controls.View)) : null;
			TreeViewNode node = (sourceView == organizationTree ? organizationTree.SelectedNode : null);
			TreeViewNode targetNode = organizationTree.DragTargetNode;
			int childIndex = organizationTree.DragChildIndex;
			if (sourceView == organizationTree && node != null)
			{
				if (node.UserData is Person)
				{
					Person person = (Person)node.UserData;
					
					// A drop with no target node opens the person editor instead of moving.
					if (targetNode == null)
					{
						EditPerson(person);
					}
					else
					{
						Group group = GroupByNode(targetNode);
						// A group whose path has one entry per alias is a complete group, and the
						// person moves there directly; a shallower group sets the path and opens
						// the editor.
						if (group.Path.Length == Analyzer.Organization.GroupAliases.Length)
						{
							// Manager entries are removed under the qualified name read before the
							// move and added again under the name read after it, so groups that
							// override their managers keep the person listed if that name follows
							// GroupPath.
							List<Group> inheritTargets = new List<Group>();
							foreach (Group g in Analyzer.Organization.Groups)
							{
								if (g.OverrideManagers && g.ContainsManager(person.Qualified))
								{
									inheritTargets.Add(g);
									g.RemoveManager(person.Qualified);
								}
							}

							// Cloned so the person does not share the group's path array.
							person.GroupPath = (string[])group.Path.Clone();

							foreach (Group g in inheritTargets)
							{
								if (g.OverrideManagers)
								{
									g.Managers.Add(new GroupManagers(person.Qualified));
								}
							}
		

							RefreshView();
						}
						else
						{
							person.GroupPath = (string[])group.Path.Clone();
							if (EditPerson(person) == false)
							{
								// A cancelled edit leaves the person with an empty group path, not
								// the path it had before the drop.
								person.GroupPath = new string[] { };
							}
						}

						// Announces the change for both branches; this handler itself does not
						// commit.
						Analyzer.Dispatcher.Dispatch("OrganizationChanged", this);
					}

					// After any drop it handles, a person with subordinates is added as a manager
					// of the group at its path, unless already listed.
					if (person.GroupPath != null && person.HasSubordinates())
					{
						Group managerGroupTarget = Analyzer.Organization.Groups.ByPath(person.GroupPath);
						if (managerGroupTarget != null && managerGroupTarget.ContainsManager(person.Qualified) == false)
						{
							managerGroupTarget.Managers.Add(new GroupManagers(person.Qualified, GroupManagers.IconType.MANAGER));
						}
					}
				}
			}
		}

		private void importCsvLink_TaskClicked(object sender, EventArgs e)
		{
			// CSV import settings start fresh each time and, unlike the other import, are not
			// stored back.
			ImportOrganizationCSVTaskSettings settings = new ImportOrganizationCSVTaskSettings();
			ImportOrganizationCsvWizalog wiz = new ImportOrganizationCsvWizalog(settings);
			if (wiz.Execute())
			{
				ImportOrganizationCSVTask task = new ImportOrganizationCSVTask();
				task.Settings = (ImportOrganizationCSVTaskSettings)settings.Clone();

				Analyzer.TaskManager.Run(task);
			}
		}

		private void exportCsvLink_TaskClicked(object sender, EventArgs e)
		{
			if (exportCsvDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// Commits before exporting, so the file reflects the latest edits; any failure
					// is reported in a message box.
					Analyzer.CommitOrganization();
					Analyzer.Organization.ExportCSV(this.exportCsvDialog.FileName);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Converts without asking whenever a conversion is pending.
		/// </summary>
		public void CheckAliasConversion()
		{
			if (Analyzer.Organization.ConversionPending)
			{
				this.ConvertToAliases();
			}
		}

		/// <summary>
		/// Asks first; allowCancel adds a Cancel button. Converts only on Yes and returns the
		/// user's answer, or None when nothing is pending.
		/// </summary>
		internal DialogResult CheckAliasConversion(bool allowCancel)
		{
			if (Analyzer.Organization.ConversionPending)
			{
				DialogResult result = MessageBox.Show(
					"You have made changes to your organization without committing these changes to aliases. Your reports will not reflect these changes until this is done. Would you like to commit your changes to aliases now?",
					"Confirm",
					allowCancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);

				if (result == DialogResult.Yes)
				{
					ConvertToAliases();
				}

				return result;
			}

			return DialogResult.None;
		}

		private void editGroupLink_TaskClicked(object sender, EventArgs e)
		{
			if (SelectedEntity != null && SelectedEntity is Group)
			{
				EditGroup((Group)SelectedEntity);
			}
		}

		private void editGroupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (SelectedEntity != null && SelectedEntity is Group)
			{
				EditGroup((Group)SelectedEntity);
			}
		}

		/// <summary>
		/// Like EditPerson, but commits and refreshes only when the dialog reports the group was
		/// modified; returns whether the dialog was accepted.
		/// </summary>
		private bool EditGroup(Group group)
		{
			OrganizationGroupDialog dialog = new OrganizationGroupDialog();
			dialog.Group = group;
			if (dialog.Execute())
			{
				if (dialog.Modified)
				{
					Analyzer.Organization.Modified();
					Analyzer.CommitOrganization();
					Analyzer.Dispatcher.Dispatch("OrganizationChanged", this);

					RefreshView();
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Hiding the search bar also clears the search text, so the filter stops applying when
		/// RefreshView rebuilds the tree.
		/// </summary>
		private void SearchLink_TaskClicked(object sender, EventArgs e)
		{
			findSpyBar.Visible = !findSpyBar.Visible;
			
			if (findSpyBar.Visible)
				SearchLink.Text = "Hide Search";
			else
			{
				SearchLink.Text = "Show Search";
				FindTextToolStripTextBox.Text = "";
			}

			RefreshView();
		}

		private void ClearToolStripButton_Click(object sender, EventArgs e)
		{
			FindTextToolStripTextBox.Text = "";
			RefreshView();
		}

		private void FindTextToolStripTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter (13) applies the filter; Escape (27) clears it as the Clear button does.
			if (e.KeyChar == 13)
				RefreshView();
			else if (e.KeyChar == 27)
				ClearToolStripButton_Click(sender, e);
		}

		private void FindToolStripButton_Click(object sender, EventArgs e)
		{
			RefreshView();
		}

		private void organizationContext_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Brings each menu item's Enabled state up to date before the menu is shown.
			RefreshTaskpad();
		}

		private void organizationTree_DoubleClick(object sender, EventArgs e)
		{
			// Any entity that is not a Group is cast to Person and edited as one.
			if (SelectedEntity != null)
			{
				if (SelectedEntity is Group)
				{
					EditGroup((Group)SelectedEntity);
				}
				else
				{
					EditPerson((Person)SelectedEntity);
				}
			}
		}

		private void missingManagersLink_TaskClicked(object sender, EventArgs e)
		{
			// Writes the missing-managers report, then opens it with the program the system
			// associates with its file type; a file that is absent afterwards is traced and
			// reported.
			if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					Analyzer.CommitOrganization();
					Analyzer.Organization.ExportMissingManagers(this.saveFileDialog.FileName);

					if (File.Exists(this.saveFileDialog.FileName))
					{
						Process.Start(this.saveFileDialog.FileName);
					}
					else
					{
					Trace.WriteLine("Missing Managers export: File not found. : " + this.saveFileDialog.FileName);
					MessageBox.Show("Unable to open missing managers export file. File not found. : " + this.saveFileDialog.FileName);						
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}




        private void byOnlyManagersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (ToolStripMenuItem item in this.viewMenu.DropDownItems)
            {
                item.Checked = false;
            }

            this.treebyOnlyManagersItem.Checked = true;
            RefreshTree();

        }

        private void treebyungroupedItem_Click(object sender, EventArgs e)
        {
            foreach (ToolStripMenuItem item in this.viewMenu.DropDownItems)
            {
                item.Checked = false;
            }

            this.treebyungroupedItem.Checked = true;
            RefreshTree();
        }



		/// <summary>
		/// Disposes the designer container, which owns the context menu and the tooltip.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

        /// <summary>
        /// Builds and lays out the controls and wires their events. The tree accepts drops, which
        /// feeds organizationTree_DragDrop. The search bar and the entity pane start hidden, and
        /// "By Grouping" starts checked, so the first tree uses the grouping layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrganizationModuleForm));
            this.moduleSplit = new System.Windows.Forms.SplitContainer();
            this.organizationSplit = new System.Windows.Forms.SplitContainer();
            this.organizationTree = new SyviNia.Controls.TreeView();
            this.viewColumn1 = new SyviNia.Controls.ViewColumn();
            this.organizationContext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addPersonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editPersonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deletePersonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.editGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.configureGroupsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.findSpyBar = new SyviNia.Controls.SpyBar();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.FindTextToolStripTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.FindToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ClearToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.navPanel = new System.Windows.Forms.Panel();
            this.borderPanel4 = new SyviNia.Controls.BorderPanel();
            this.organizationBar = new SyviNia.Controls.SpyBar();
            this.viewMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.treeByGroupingItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeByHierarchyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeByAllUsersItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treebyOnlyManagersItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treebyungroupedItem = new System.Windows.Forms.ToolStripMenuItem();
            this.paleHeaderBar1 = new SyviNia.Controls.PaleHeaderBar();
            this.entityPanel = new SyviNia.Controls.BorderPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.detailsPage = new System.Windows.Forms.TabPage();
            this.groupDetailsPanel = new System.Windows.Forms.Panel();
            this.groupAttributesBox = new System.Windows.Forms.TextBox();
            this.groupMembersPanel = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.membersLabel = new System.Windows.Forms.Label();
            this.personDetailsPanel = new System.Windows.Forms.Panel();
            this.additionalAttributesBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.emailAddressBox = new System.Windows.Forms.TextBox();
            this.userDnBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.loginNameBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.hierarchyTab = new System.Windows.Forms.TabPage();
            this.personHierarchyPanel = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.subordinatesPanel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.managerLink = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.noManagerLabel = new System.Windows.Forms.Label();
            this.groupHierarchyPanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.entityPathLabel = new System.Windows.Forms.Label();
            this.entityNameLabel = new System.Windows.Forms.Label();
            this.entityIcon = new System.Windows.Forms.PictureBox();
            this.paleHeaderBar2 = new SyviNia.Controls.PaleHeaderBar();
            this.viewColumn6 = new SyviNia.Controls.ViewColumn();
            this.viewColumn2 = new SyviNia.Controls.ViewColumn();
            this.viewColumn3 = new SyviNia.Controls.ViewColumn();
            this.viewColumn4 = new SyviNia.Controls.ViewColumn();
            this.viewColumn5 = new SyviNia.Controls.ViewColumn();
            this.analyzerTaskPadGroup1 = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
            this.exportCsvLink = new SyviNia.Controls.TaskPadLink();
            this.importCsvLink = new SyviNia.Controls.TaskPadLink();
            this.clearOrganizationLink = new SyviNia.Controls.TaskPadLink();
            this.saveLink = new SyviNia.Controls.TaskPadLink();
            this.openLink = new SyviNia.Controls.TaskPadLink();
            this.importLink = new SyviNia.Controls.TaskPadLink();
            this.group1 = new SyviNia.Controls.Group();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.peopleGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
            this.missingManagersLink = new SyviNia.Controls.TaskPadLink();
            this.SearchLink = new SyviNia.Controls.TaskPadLink();
            this.editGroupLink = new SyviNia.Controls.TaskPadLink();
            this.deletePersonLink = new SyviNia.Controls.TaskPadLink();
            this.editPersonLink = new SyviNia.Controls.TaskPadLink();
            this.addPersonLink = new SyviNia.Controls.TaskPadLink();
            this.configureOrganizationLink = new SyviNia.Controls.TaskPadLink();
            this.exportCsvDialog = new System.Windows.Forms.SaveFileDialog();
            this.aliasesGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
            this.convertAliasesLink = new SyviNia.Controls.TaskPadLink();
            this.findLabel = new System.Windows.Forms.ToolStripLabel();
            this.findText = new System.Windows.Forms.ToolStripTextBox();
            this.Find = new System.Windows.Forms.ToolStripButton();
            this.Clear = new System.Windows.Forms.ToolStripButton();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.moduleControls.SuspendLayout();
            this.dockTaskPad.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.moduleSplit)).BeginInit();
            this.moduleSplit.Panel1.SuspendLayout();
            this.moduleSplit.Panel2.SuspendLayout();
            this.moduleSplit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.organizationSplit)).BeginInit();
            this.organizationSplit.Panel1.SuspendLayout();
            this.organizationSplit.SuspendLayout();
            this.organizationContext.SuspendLayout();
            this.findSpyBar.SuspendLayout();
            this.navPanel.SuspendLayout();
            this.borderPanel4.SuspendLayout();
            this.organizationBar.SuspendLayout();
            this.entityPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.detailsPage.SuspendLayout();
            this.groupDetailsPanel.SuspendLayout();
            this.personDetailsPanel.SuspendLayout();
            this.hierarchyTab.SuspendLayout();
            this.personHierarchyPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.entityIcon)).BeginInit();
            this.analyzerTaskPadGroup1.SuspendLayout();
            this.peopleGroup.SuspendLayout();
            this.aliasesGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // moduleControls
            // 
            this.moduleControls.Controls.Add(this.moduleSplit);
            this.moduleControls.Size = new System.Drawing.Size(525, 446);
            // 
            // dockTaskPad
            // 
            this.dockTaskPad.Controls.Add(this.aliasesGroup);
            this.dockTaskPad.Controls.Add(this.peopleGroup);
            this.dockTaskPad.Controls.Add(this.analyzerTaskPadGroup1);
            this.dockTaskPad.Size = new System.Drawing.Size(200, 446);
            // 
            // moduleSplit
            // 
            this.moduleSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.moduleSplit.Location = new System.Drawing.Point(0, 0);
            this.moduleSplit.Name = "moduleSplit";
            // 
            // moduleSplit.Panel1
            // 
            this.moduleSplit.Panel1.Controls.Add(this.organizationSplit);
            this.moduleSplit.Panel1.Controls.Add(this.paleHeaderBar1);
            // 
            // moduleSplit.Panel2
            // 
            this.moduleSplit.Panel2.Controls.Add(this.entityPanel);
            this.moduleSplit.Panel2.Controls.Add(this.paleHeaderBar2);
            this.moduleSplit.Size = new System.Drawing.Size(525, 446);
            this.moduleSplit.SplitterDistance = 172;
            this.moduleSplit.TabIndex = 0;
            // 
            // organizationSplit
            // 
            this.organizationSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.organizationSplit.Location = new System.Drawing.Point(0, 31);
            this.organizationSplit.Name = "organizationSplit";
            this.organizationSplit.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // organizationSplit.Panel1
            // 
            this.organizationSplit.Panel1.Controls.Add(this.organizationTree);
            this.organizationSplit.Panel1.Controls.Add(this.findSpyBar);
            this.organizationSplit.Panel1.Controls.Add(this.navPanel);
            this.organizationSplit.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.organizationSplit.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.organizationSplit.Panel2Collapsed = true;
            this.organizationSplit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.organizationSplit.Size = new System.Drawing.Size(172, 415);
            this.organizationSplit.SplitterDistance = 248;
            this.organizationSplit.TabIndex = 27;
            // 
            // organizationTree
            // 
            this.organizationTree.AllowDrop = true;
            this.organizationTree.BackColor = System.Drawing.SystemColors.Window;
            this.organizationTree.Changing = false;
            this.organizationTree.Columns.Add(this.viewColumn1);
            this.organizationTree.ContextMenuStrip = this.organizationContext;
            this.organizationTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.organizationTree.DoubleClickExpand = false;
            this.organizationTree.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.organizationTree.Location = new System.Drawing.Point(0, 28);
            this.organizationTree.Name = "organizationTree";
            this.organizationTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.organizationTree.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.organizationTree.SelectedIndex = -1;
            this.organizationTree.SelectedNode = null;
            this.organizationTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.organizationTree.ShowBorder = false;
            this.organizationTree.ShowFooter = true;
            this.organizationTree.ShowHeader = false;
            this.organizationTree.Size = new System.Drawing.Size(172, 387);
            this.organizationTree.TabIndex = 29;
            this.organizationTree.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.organizationTree_SelectionChanged);
            this.organizationTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.organizationTree_DragDrop);
            this.organizationTree.DoubleClick += new System.EventHandler(this.organizationTree_DoubleClick);
            // 
            // viewColumn1
            // 
            this.viewColumn1.FillWidth = true;
            this.viewColumn1.ID = "Entity";
            this.viewColumn1.Text = "Entity";
            this.viewColumn1.TextFormat.Alignment = System.Drawing.StringAlignment.Near;
            this.viewColumn1.TextFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            this.viewColumn1.TextFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            this.viewColumn1.TextFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            this.viewColumn1.TextFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn1.Width = 171;
            // 
            // organizationContext
            // 
            this.organizationContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addPersonToolStripMenuItem,
            this.editPersonToolStripMenuItem,
            this.deletePersonToolStripMenuItem,
            this.toolStripSeparator1,
            this.editGroupToolStripMenuItem,
            this.toolStripMenuItem1,
            this.configureGroupsToolStripMenuItem});
            this.organizationContext.Name = "organizationContext";
            this.organizationContext.Size = new System.Drawing.Size(169, 126);
            this.organizationContext.Opening += new System.ComponentModel.CancelEventHandler(this.organizationContext_Opening);
            // 
            // addPersonToolStripMenuItem
            // 
            this.addPersonToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.New;
            this.addPersonToolStripMenuItem.Name = "addPersonToolStripMenuItem";
            this.addPersonToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.addPersonToolStripMenuItem.Text = "&Add Person";
            this.addPersonToolStripMenuItem.Click += new System.EventHandler(this.addPersonLink_TaskClicked);
            // 
            // editPersonToolStripMenuItem
            // 
            this.editPersonToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
            this.editPersonToolStripMenuItem.Name = "editPersonToolStripMenuItem";
            this.editPersonToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.editPersonToolStripMenuItem.Text = "&Edit Person";
            this.editPersonToolStripMenuItem.Click += new System.EventHandler(this.editPersonLink_TaskClicked);
            // 
            // deletePersonToolStripMenuItem
            // 
            this.deletePersonToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
            this.deletePersonToolStripMenuItem.Name = "deletePersonToolStripMenuItem";
            this.deletePersonToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.deletePersonToolStripMenuItem.Text = "&Delete Person";
            this.deletePersonToolStripMenuItem.Click += new System.EventHandler(this.deletePersonLink_TaskClicked);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(165, 6);
            // 
            // editGroupToolStripMenuItem
            // 
            this.editGroupToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
            this.editGroupToolStripMenuItem.Name = "editGroupToolStripMenuItem";
            this.editGroupToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.editGroupToolStripMenuItem.Text = "Edit Group";
            this.editGroupToolStripMenuItem.Click += new System.EventHandler(this.editGroupToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(165, 6);
            // 
            // configureGroupsToolStripMenuItem
            // 
            this.configureGroupsToolStripMenuItem.Image = global::SyviNia.Analyzer.Properties.Resources.Directory;
            this.configureGroupsToolStripMenuItem.Name = "configureGroupsToolStripMenuItem";
            this.configureGroupsToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.configureGroupsToolStripMenuItem.Text = "&Configure Groups";
            this.configureGroupsToolStripMenuItem.Click += new System.EventHandler(this.configureOrganizationLink_TaskClicked);
            // 
            // findSpyBar
            // 
            this.findSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.FindTextToolStripTextBox,
            this.FindToolStripButton,
            this.ClearToolStripButton});
            this.findSpyBar.Location = new System.Drawing.Point(0, 28);
            this.findSpyBar.Name = "findSpyBar";
            this.findSpyBar.Size = new System.Drawing.Size(172, 25);
            this.findSpyBar.TabIndex = 28;
            this.findSpyBar.Text = "spyBar4";
            this.findSpyBar.Visible = false;
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(42, 22);
            this.toolStripLabel1.Text = "Search";
            // 
            // FindTextToolStripTextBox
            // 
            this.FindTextToolStripTextBox.Name = "FindTextToolStripTextBox";
            this.FindTextToolStripTextBox.Size = new System.Drawing.Size(100, 25);
            // Mono lays a tool strip text box out at the width of its text: the minimum keeps the empty box visible.
            this.FindTextToolStripTextBox.TextBox.MinimumSize = new System.Drawing.Size(100, 0);
            this.FindTextToolStripTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FindTextToolStripTextBox_KeyPress);
            // 
            // FindToolStripButton
            // 
            this.FindToolStripButton.Image = global::SyviNia.Analyzer.Properties.Resources.FilterGlyph;
            this.FindToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.FindToolStripButton.Name = "FindToolStripButton";
            this.FindToolStripButton.Size = new System.Drawing.Size(50, 20);
            this.FindToolStripButton.Text = "Find";
            this.FindToolStripButton.Click += new System.EventHandler(this.FindToolStripButton_Click);
            // 
            // ClearToolStripButton
            // 
            this.ClearToolStripButton.Image = global::SyviNia.Analyzer.Properties.Resources.ClearGlyph;
            this.ClearToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ClearToolStripButton.Name = "ClearToolStripButton";
            this.ClearToolStripButton.Size = new System.Drawing.Size(54, 20);
            this.ClearToolStripButton.Text = "Clear";
            this.ClearToolStripButton.Click += new System.EventHandler(this.ClearToolStripButton_Click);
            // 
            // navPanel
            // 
            this.navPanel.Controls.Add(this.borderPanel4);
            this.navPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.navPanel.Location = new System.Drawing.Point(0, 0);
            this.navPanel.Name = "navPanel";
            this.navPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.navPanel.Size = new System.Drawing.Size(172, 28);
            this.navPanel.TabIndex = 27;
            // 
            // borderPanel4
            // 
            this.borderPanel4.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderPanel4.Controls.Add(this.organizationBar);
            this.borderPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderPanel4.Location = new System.Drawing.Point(0, 0);
            this.borderPanel4.Name = "borderPanel4";
            this.borderPanel4.ShowBorder = false;
            this.borderPanel4.Size = new System.Drawing.Size(172, 24);
            this.borderPanel4.TabIndex = 4;
            // 
            // organizationBar
            // 
            this.organizationBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.organizationBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.organizationBar.Font = new System.Drawing.Font("Tahoma", 9F);
            this.organizationBar.GripMargin = new System.Windows.Forms.Padding(0);
            this.organizationBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.organizationBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewMenu});
            this.organizationBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.organizationBar.Location = new System.Drawing.Point(0, 0);
            this.organizationBar.Name = "organizationBar";
            this.organizationBar.Padding = new System.Windows.Forms.Padding(0);
            this.organizationBar.Size = new System.Drawing.Size(172, 24);
            this.organizationBar.TabIndex = 18;
            // 
            // viewMenu
            // 
            this.viewMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.treeByGroupingItem,
            this.treeByHierarchyItem,
            this.treeByAllUsersItem,
            this.treebyOnlyManagersItem,
            this.treebyungroupedItem});
            this.viewMenu.Image = global::SyviNia.Analyzer.Properties.Resources.MagnifyingGlassGlyph;
            this.viewMenu.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.viewMenu.Name = "viewMenu";
            this.viewMenu.Size = new System.Drawing.Size(63, 21);
            this.viewMenu.Text = "View";
            // 
            // treeByGroupingItem
            // 
            this.treeByGroupingItem.Checked = true;
            this.treeByGroupingItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.treeByGroupingItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleOrganization;
            this.treeByGroupingItem.Name = "treeByGroupingItem";
            this.treeByGroupingItem.Size = new System.Drawing.Size(170, 22);
            this.treeByGroupingItem.Text = "By &Grouping";
            this.treeByGroupingItem.Click += new System.EventHandler(this.treeByGroupingItem_Click);
            // 
            // treeByHierarchyItem
            // 
            this.treeByHierarchyItem.Image = global::SyviNia.Analyzer.Properties.Resources.ManagerGlyph;
            this.treeByHierarchyItem.Name = "treeByHierarchyItem";
            this.treeByHierarchyItem.Size = new System.Drawing.Size(170, 22);
            this.treeByHierarchyItem.Text = "By &Hierarchy";
            this.treeByHierarchyItem.Click += new System.EventHandler(this.treeByHierarchyItem_Click);
            // 
            // treeByAllUsersItem
            // 
            this.treeByAllUsersItem.Image = global::SyviNia.Analyzer.Properties.Resources.UserGlyph;
            this.treeByAllUsersItem.Name = "treeByAllUsersItem";
            this.treeByAllUsersItem.Size = new System.Drawing.Size(170, 22);
            this.treeByAllUsersItem.Text = "By &All Users";
            this.treeByAllUsersItem.Click += new System.EventHandler(this.treeByAllUsersItem_Click);
            // 
            // treebyOnlyManagersItem
            // 
            this.treebyOnlyManagersItem.Image = global::SyviNia.Analyzer.Properties.Resources.ManagerGlyph;
            this.treebyOnlyManagersItem.Name = "treebyOnlyManagersItem";
            this.treebyOnlyManagersItem.Size = new System.Drawing.Size(170, 22);
            this.treebyOnlyManagersItem.Text = "By Only Managers";
            this.treebyOnlyManagersItem.Click += new System.EventHandler(this.byOnlyManagersToolStripMenuItem_Click);
            // 
            // treebyungroupedItem
            // 
            this.treebyungroupedItem.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleOrganization;
            this.treebyungroupedItem.Name = "treebyungroupedItem";
            this.treebyungroupedItem.Size = new System.Drawing.Size(170, 22);
            this.treebyungroupedItem.Text = "By Ungrouped";
            this.treebyungroupedItem.Click += new System.EventHandler(this.treebyungroupedItem_Click);
            // 
            // paleHeaderBar1
            // 
            this.paleHeaderBar1.caption = "Organization";
            this.paleHeaderBar1.ColorBottom = System.Drawing.Color.White;
            this.paleHeaderBar1.ColorShadow = System.Drawing.Color.Transparent;
            this.paleHeaderBar1.ColorText = System.Drawing.SystemColors.WindowText;
            this.paleHeaderBar1.ColorTop = System.Drawing.Color.White;
            this.paleHeaderBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.paleHeaderBar1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.paleHeaderBar1.Gel = false;
            this.paleHeaderBar1.ImageIndex = 0;
            this.paleHeaderBar1.ImageList = null;
            this.paleHeaderBar1.Location = new System.Drawing.Point(0, 0);
            this.paleHeaderBar1.Name = "paleHeaderBar1";
            this.paleHeaderBar1.Shadow = false;
            this.paleHeaderBar1.Size = new System.Drawing.Size(172, 31);
            this.paleHeaderBar1.TabIndex = 1;
            // 
            // entityPanel
            // 
            this.entityPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.entityPanel.Controls.Add(this.panel2);
            this.entityPanel.Controls.Add(this.panel1);
            this.entityPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.entityPanel.Location = new System.Drawing.Point(0, 31);
            this.entityPanel.Name = "entityPanel";
            this.entityPanel.ShowBorder = false;
            this.entityPanel.Size = new System.Drawing.Size(349, 415);
            this.entityPanel.TabIndex = 4;
            this.entityPanel.Visible = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tabControl1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 41);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(8);
            this.panel2.Size = new System.Drawing.Size(349, 374);
            this.panel2.TabIndex = 0;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.detailsPage);
            this.tabControl1.Controls.Add(this.hierarchyTab);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(8, 8);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(333, 358);
            this.tabControl1.TabIndex = 9;
            // 
            // detailsPage
            // 
            this.detailsPage.AutoScroll = true;
            this.detailsPage.Controls.Add(this.groupDetailsPanel);
            this.detailsPage.Controls.Add(this.personDetailsPanel);
            this.detailsPage.Location = new System.Drawing.Point(4, 22);
            this.detailsPage.Name = "detailsPage";
            this.detailsPage.Size = new System.Drawing.Size(325, 332);
            this.detailsPage.TabIndex = 0;
            this.detailsPage.Text = "Details";
            this.detailsPage.UseVisualStyleBackColor = true;
            // 
            // groupDetailsPanel
            // 
            this.groupDetailsPanel.AutoScroll = true;
            this.groupDetailsPanel.Controls.Add(this.groupAttributesBox);
            this.groupDetailsPanel.Controls.Add(this.groupMembersPanel);
            this.groupDetailsPanel.Controls.Add(this.label8);
            this.groupDetailsPanel.Controls.Add(this.membersLabel);
            this.groupDetailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupDetailsPanel.Location = new System.Drawing.Point(0, 0);
            this.groupDetailsPanel.Name = "groupDetailsPanel";
            this.groupDetailsPanel.Size = new System.Drawing.Size(325, 332);
            this.groupDetailsPanel.TabIndex = 9;
            // 
            // groupAttributesBox
            // 
            this.groupAttributesBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupAttributesBox.BackColor = System.Drawing.SystemColors.Control;
            this.groupAttributesBox.Location = new System.Drawing.Point(24, 24);
            this.groupAttributesBox.Multiline = true;
            this.groupAttributesBox.Name = "groupAttributesBox";
            this.groupAttributesBox.ReadOnly = true;
            this.groupAttributesBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.groupAttributesBox.Size = new System.Drawing.Size(290, 48);
            this.groupAttributesBox.TabIndex = 6;
            // 
            // groupMembersPanel
            // 
            this.groupMembersPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupMembersPanel.AutoSize = true;
            this.groupMembersPanel.Location = new System.Drawing.Point(24, 96);
            this.groupMembersPanel.Name = "groupMembersPanel";
            this.groupMembersPanel.Size = new System.Drawing.Size(289, 16);
            this.groupMembersPanel.TabIndex = 4;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(8, 8);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "Attributes";
            // 
            // membersLabel
            // 
            this.membersLabel.AutoSize = true;
            this.membersLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.membersLabel.Location = new System.Drawing.Point(8, 80);
            this.membersLabel.Name = "membersLabel";
            this.membersLabel.Size = new System.Drawing.Size(60, 13);
            this.membersLabel.TabIndex = 0;
            this.membersLabel.Text = "Members";
            // 
            // personDetailsPanel
            // 
            this.personDetailsPanel.Controls.Add(this.additionalAttributesBox);
            this.personDetailsPanel.Controls.Add(this.label5);
            this.personDetailsPanel.Controls.Add(this.emailAddressBox);
            this.personDetailsPanel.Controls.Add(this.userDnBox);
            this.personDetailsPanel.Controls.Add(this.label3);
            this.personDetailsPanel.Controls.Add(this.loginNameBox);
            this.personDetailsPanel.Controls.Add(this.label6);
            this.personDetailsPanel.Controls.Add(this.label4);
            this.personDetailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personDetailsPanel.Location = new System.Drawing.Point(0, 0);
            this.personDetailsPanel.Name = "personDetailsPanel";
            this.personDetailsPanel.Size = new System.Drawing.Size(325, 332);
            this.personDetailsPanel.TabIndex = 8;
            // 
            // additionalAttributesBox
            // 
            this.additionalAttributesBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.additionalAttributesBox.BackColor = System.Drawing.SystemColors.Control;
            this.additionalAttributesBox.Location = new System.Drawing.Point(24, 168);
            this.additionalAttributesBox.Multiline = true;
            this.additionalAttributesBox.Name = "additionalAttributesBox";
            this.additionalAttributesBox.ReadOnly = true;
            this.additionalAttributesBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.additionalAttributesBox.Size = new System.Drawing.Size(290, 64);
            this.additionalAttributesBox.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(8, 152);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(124, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Additional attributes";
            // 
            // emailAddressBox
            // 
            this.emailAddressBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.emailAddressBox.Location = new System.Drawing.Point(24, 72);
            this.emailAddressBox.Name = "emailAddressBox";
            this.emailAddressBox.ReadOnly = true;
            this.emailAddressBox.Size = new System.Drawing.Size(291, 21);
            this.emailAddressBox.TabIndex = 4;
            // 
            // userDnBox
            // 
            this.userDnBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.userDnBox.Location = new System.Drawing.Point(24, 120);
            this.userDnBox.Name = "userDnBox";
            this.userDnBox.ReadOnly = true;
            this.userDnBox.Size = new System.Drawing.Size(290, 21);
            this.userDnBox.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(8, 104);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(118, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Distinguished Name";
            // 
            // loginNameBox
            // 
            this.loginNameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.loginNameBox.Location = new System.Drawing.Point(24, 24);
            this.loginNameBox.Name = "loginNameBox";
            this.loginNameBox.ReadOnly = true;
            this.loginNameBox.Size = new System.Drawing.Size(291, 21);
            this.loginNameBox.TabIndex = 3;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(8, 56);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(85, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "Email address";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(8, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Login name";
            // 
            // hierarchyTab
            // 
            this.hierarchyTab.Controls.Add(this.personHierarchyPanel);
            this.hierarchyTab.Controls.Add(this.groupHierarchyPanel);
            this.hierarchyTab.Location = new System.Drawing.Point(4, 22);
            this.hierarchyTab.Name = "hierarchyTab";
            this.hierarchyTab.Padding = new System.Windows.Forms.Padding(3);
            this.hierarchyTab.Size = new System.Drawing.Size(325, 332);
            this.hierarchyTab.TabIndex = 2;
            this.hierarchyTab.Text = "Hierarchy";
            this.hierarchyTab.UseVisualStyleBackColor = true;
            // 
            // personHierarchyPanel
            // 
            this.personHierarchyPanel.AutoScroll = true;
            this.personHierarchyPanel.Controls.Add(this.pictureBox1);
            this.personHierarchyPanel.Controls.Add(this.subordinatesPanel);
            this.personHierarchyPanel.Controls.Add(this.label2);
            this.personHierarchyPanel.Controls.Add(this.managerLink);
            this.personHierarchyPanel.Controls.Add(this.label1);
            this.personHierarchyPanel.Controls.Add(this.noManagerLabel);
            this.personHierarchyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personHierarchyPanel.Location = new System.Drawing.Point(3, 3);
            this.personHierarchyPanel.Name = "personHierarchyPanel";
            this.personHierarchyPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.personHierarchyPanel.Size = new System.Drawing.Size(319, 326);
            this.personHierarchyPanel.TabIndex = 7;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::SyviNia.Analyzer.Properties.Resources.ManagerGlyph;
            this.pictureBox1.Location = new System.Drawing.Point(21, 24);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // subordinatesPanel
            // 
            this.subordinatesPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.subordinatesPanel.AutoSize = true;
            this.subordinatesPanel.Location = new System.Drawing.Point(21, 74);
            this.subordinatesPanel.Name = "subordinatesPanel";
            this.subordinatesPanel.Size = new System.Drawing.Size(291, 16);
            this.subordinatesPanel.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(5, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Subordinates";
            // 
            // managerLink
            // 
            this.managerLink.AutoSize = true;
            this.managerLink.Location = new System.Drawing.Point(40, 24);
            this.managerLink.Name = "managerLink";
            this.managerLink.Size = new System.Drawing.Size(49, 13);
            this.managerLink.TabIndex = 1;
            this.managerLink.TabStop = true;
            this.managerLink.Text = "Manager";
            this.managerLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.EntityLinkClicked);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(5, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Manager";
            // 
            // noManagerLabel
            // 
            this.noManagerLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.noManagerLabel.Location = new System.Drawing.Point(43, 24);
            this.noManagerLabel.Name = "noManagerLabel";
            this.noManagerLabel.Size = new System.Drawing.Size(269, 28);
            this.noManagerLabel.TabIndex = 4;
            this.noManagerLabel.Text = "(None specified)";
            // 
            // groupHierarchyPanel
            // 
            this.groupHierarchyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupHierarchyPanel.Location = new System.Drawing.Point(3, 3);
            this.groupHierarchyPanel.Name = "groupHierarchyPanel";
            this.groupHierarchyPanel.Size = new System.Drawing.Size(319, 326);
            this.groupHierarchyPanel.TabIndex = 8;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.entityPathLabel);
            this.panel1.Controls.Add(this.entityNameLabel);
            this.panel1.Controls.Add(this.entityIcon);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(349, 41);
            this.panel1.TabIndex = 4;
            // 
            // entityPathLabel
            // 
            this.entityPathLabel.AutoSize = true;
            this.entityPathLabel.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.entityPathLabel.Location = new System.Drawing.Point(41, 23);
            this.entityPathLabel.Name = "entityPathLabel";
            this.entityPathLabel.Size = new System.Drawing.Size(30, 12);
            this.entityPathLabel.TabIndex = 2;
            this.entityPathLabel.Text = "Name";
            // 
            // entityNameLabel
            // 
            this.entityNameLabel.AutoSize = true;
            this.entityNameLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.entityNameLabel.Location = new System.Drawing.Point(40, 6);
            this.entityNameLabel.Name = "entityNameLabel";
            this.entityNameLabel.Size = new System.Drawing.Size(48, 17);
            this.entityNameLabel.TabIndex = 1;
            this.entityNameLabel.Text = "Name";
            // 
            // entityIcon
            // 
            this.entityIcon.Location = new System.Drawing.Point(8, 8);
            this.entityIcon.Name = "entityIcon";
            this.entityIcon.Size = new System.Drawing.Size(24, 24);
            this.entityIcon.TabIndex = 0;
            this.entityIcon.TabStop = false;
            // 
            // paleHeaderBar2
            // 
            this.paleHeaderBar2.caption = "Entity Properties";
            this.paleHeaderBar2.ColorBottom = System.Drawing.Color.White;
            this.paleHeaderBar2.ColorShadow = System.Drawing.Color.Transparent;
            this.paleHeaderBar2.ColorText = System.Drawing.SystemColors.WindowText;
            this.paleHeaderBar2.ColorTop = System.Drawing.Color.White;
            this.paleHeaderBar2.Dock = System.Windows.Forms.DockStyle.Top;
            this.paleHeaderBar2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.paleHeaderBar2.Gel = false;
            this.paleHeaderBar2.ImageIndex = 0;
            this.paleHeaderBar2.ImageList = null;
            this.paleHeaderBar2.Location = new System.Drawing.Point(0, 0);
            this.paleHeaderBar2.Name = "paleHeaderBar2";
            this.paleHeaderBar2.Shadow = false;
            this.paleHeaderBar2.Size = new System.Drawing.Size(349, 31);
            this.paleHeaderBar2.TabIndex = 2;
            // 
            // viewColumn6
            // 
            this.viewColumn6.FillWidth = true;
            this.viewColumn6.ID = "ViewColumn";
            this.viewColumn6.Text = "ViewColumn";
            this.viewColumn6.TextFormat.Alignment = System.Drawing.StringAlignment.Near;
            this.viewColumn6.TextFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            this.viewColumn6.TextFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            this.viewColumn6.TextFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            this.viewColumn6.TextFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn6.Width = 171;
            // 
            // viewColumn2
            // 
            this.viewColumn2.FillWidth = true;
            this.viewColumn2.ID = "Permission";
            this.viewColumn2.Text = "Permission";
            this.viewColumn2.TextFormat.Alignment = System.Drawing.StringAlignment.Near;
            this.viewColumn2.TextFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            this.viewColumn2.TextFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            this.viewColumn2.TextFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            this.viewColumn2.TextFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn2.Width = 149;
            // 
            // viewColumn3
            // 
            this.viewColumn3.ID = "Allow";
            this.viewColumn3.OwnerDraw = true;
            this.viewColumn3.Text = "Allow";
            this.viewColumn3.TextFormat.Alignment = System.Drawing.StringAlignment.Near;
            this.viewColumn3.TextFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            this.viewColumn3.TextFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            this.viewColumn3.TextFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            this.viewColumn3.TextFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // viewColumn4
            // 
            this.viewColumn4.ID = "Deny";
            this.viewColumn4.OwnerDraw = true;
            this.viewColumn4.Text = "Deny";
            this.viewColumn4.TextFormat.Alignment = System.Drawing.StringAlignment.Near;
            this.viewColumn4.TextFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            this.viewColumn4.TextFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            this.viewColumn4.TextFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            this.viewColumn4.TextFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // viewColumn5
            // 
            this.viewColumn5.ID = "Inherit";
            this.viewColumn5.OwnerDraw = true;
            this.viewColumn5.Text = "Inherit";
            this.viewColumn5.TextFormat.Alignment = System.Drawing.StringAlignment.Near;
            this.viewColumn5.TextFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            this.viewColumn5.TextFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            this.viewColumn5.TextFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            this.viewColumn5.TextFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // analyzerTaskPadGroup1
            // 
            this.analyzerTaskPadGroup1.AutoSize = true;
            this.analyzerTaskPadGroup1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.analyzerTaskPadGroup1.Controls.Add(this.exportCsvLink);
            this.analyzerTaskPadGroup1.Controls.Add(this.importCsvLink);
            this.analyzerTaskPadGroup1.Controls.Add(this.clearOrganizationLink);
            this.analyzerTaskPadGroup1.Controls.Add(this.saveLink);
            this.analyzerTaskPadGroup1.Controls.Add(this.openLink);
            this.analyzerTaskPadGroup1.Controls.Add(this.importLink);
            this.analyzerTaskPadGroup1.Dock = System.Windows.Forms.DockStyle.Top;
            this.analyzerTaskPadGroup1.Expanded = true;
            this.analyzerTaskPadGroup1.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.analyzerTaskPadGroup1.Location = new System.Drawing.Point(8, 8);
            this.analyzerTaskPadGroup1.Name = "analyzerTaskPadGroup1";
            this.analyzerTaskPadGroup1.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
            this.analyzerTaskPadGroup1.Size = new System.Drawing.Size(184, 168);
            this.analyzerTaskPadGroup1.TabIndex = 0;
            this.analyzerTaskPadGroup1.Text = "Organization";
            // 
            // exportCsvLink
            // 
            this.exportCsvLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.exportCsvLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.exportCsvLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.exportCsvLink.ID = null;
            this.exportCsvLink.Image = global::SyviNia.Analyzer.Properties.Resources.Export;
            this.exportCsvLink.Location = new System.Drawing.Point(12, 135);
            this.exportCsvLink.Name = "exportCsvLink";
            this.exportCsvLink.Size = new System.Drawing.Size(160, 21);
            this.exportCsvLink.TabIndex = 7;
            this.exportCsvLink.Text = "Export to CSV";
            this.exportCsvLink.TaskClicked += new System.EventHandler(this.exportCsvLink_TaskClicked);
            // 
            // importCsvLink
            // 
            this.importCsvLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.importCsvLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.importCsvLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.importCsvLink.ID = null;
            this.importCsvLink.Image = global::SyviNia.Analyzer.Properties.Resources.Import;
            this.importCsvLink.Location = new System.Drawing.Point(12, 114);
            this.importCsvLink.Name = "importCsvLink";
            this.importCsvLink.Size = new System.Drawing.Size(160, 21);
            this.importCsvLink.TabIndex = 6;
            this.importCsvLink.Text = "Import from CSV";
            this.importCsvLink.TaskClicked += new System.EventHandler(this.importCsvLink_TaskClicked);
            // 
            // clearOrganizationLink
            // 
            this.clearOrganizationLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.clearOrganizationLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.clearOrganizationLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.clearOrganizationLink.ID = null;
            this.clearOrganizationLink.Image = global::SyviNia.Analyzer.Properties.Resources.Nuke;
            this.clearOrganizationLink.Location = new System.Drawing.Point(12, 93);
            this.clearOrganizationLink.Name = "clearOrganizationLink";
            this.clearOrganizationLink.Size = new System.Drawing.Size(160, 21);
            this.clearOrganizationLink.TabIndex = 4;
            this.clearOrganizationLink.Text = "Clear Organization";
            this.clearOrganizationLink.TaskClicked += new System.EventHandler(this.clearOrganizationLink_TaskClicked);
            // 
            // saveLink
            // 
            this.saveLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.saveLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.saveLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.saveLink.ID = null;
            this.saveLink.Image = global::SyviNia.Analyzer.Properties.Resources.Save;
            this.saveLink.Location = new System.Drawing.Point(12, 72);
            this.saveLink.Name = "saveLink";
            this.saveLink.Size = new System.Drawing.Size(160, 21);
            this.saveLink.TabIndex = 2;
            this.saveLink.Text = "Save";
            this.saveLink.TaskClicked += new System.EventHandler(this.saveLink_TaskClicked);
            // 
            // openLink
            // 
            this.openLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.openLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.openLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.openLink.ID = null;
            this.openLink.Image = global::SyviNia.Analyzer.Properties.Resources.Folder;
            this.openLink.Location = new System.Drawing.Point(12, 51);
            this.openLink.Name = "openLink";
            this.openLink.Size = new System.Drawing.Size(160, 21);
            this.openLink.TabIndex = 1;
            this.openLink.Text = "Open";
            this.openLink.TaskClicked += new System.EventHandler(this.openLink_TaskClicked);
            // 
            // importLink
            // 
            this.importLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.importLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.importLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.importLink.ID = null;
            this.importLink.Image = global::SyviNia.Analyzer.Properties.Resources.ImportUser;
            this.importLink.Location = new System.Drawing.Point(12, 30);
            this.importLink.Name = "importLink";
            this.importLink.Size = new System.Drawing.Size(160, 21);
            this.importLink.TabIndex = 0;
            this.importLink.Text = "Import Organization";
            this.importLink.TaskClicked += new System.EventHandler(this.importLink_TaskClicked);
            // 
            // group1
            // 
            this.group1.Text = "Hello";
            // 
            // peopleGroup
            // 
            this.peopleGroup.AutoSize = true;
            this.peopleGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.peopleGroup.Controls.Add(this.missingManagersLink);
            this.peopleGroup.Controls.Add(this.SearchLink);
            this.peopleGroup.Controls.Add(this.editGroupLink);
            this.peopleGroup.Controls.Add(this.deletePersonLink);
            this.peopleGroup.Controls.Add(this.editPersonLink);
            this.peopleGroup.Controls.Add(this.addPersonLink);
            this.peopleGroup.Controls.Add(this.configureOrganizationLink);
            this.peopleGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.peopleGroup.Expanded = true;
            this.peopleGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.peopleGroup.Location = new System.Drawing.Point(8, 176);
            this.peopleGroup.Name = "peopleGroup";
            this.peopleGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
            this.peopleGroup.Size = new System.Drawing.Size(184, 189);
            this.peopleGroup.TabIndex = 9;
            this.peopleGroup.Text = "People";
            // 
            // missingManagersLink
            // 
            this.missingManagersLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.missingManagersLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.missingManagersLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.missingManagersLink.ID = "Search";
            this.missingManagersLink.Image = global::SyviNia.Analyzer.Properties.Resources.Manager;
            this.missingManagersLink.Location = new System.Drawing.Point(12, 156);
            this.missingManagersLink.Name = "missingManagersLink";
            this.missingManagersLink.Size = new System.Drawing.Size(160, 21);
            this.missingManagersLink.TabIndex = 6;
            this.missingManagersLink.Text = "Find Missing Managers";
            this.missingManagersLink.TaskClicked += new System.EventHandler(this.missingManagersLink_TaskClicked);
            // 
            // SearchLink
            // 
            this.SearchLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.SearchLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.SearchLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.SearchLink.ID = "Search";
            this.SearchLink.Image = global::SyviNia.Analyzer.Properties.Resources.PageQuestion;
            this.SearchLink.Location = new System.Drawing.Point(12, 135);
            this.SearchLink.Name = "SearchLink";
            this.SearchLink.Size = new System.Drawing.Size(160, 21);
            this.SearchLink.TabIndex = 5;
            this.SearchLink.Text = "Show Search";
            this.SearchLink.TaskClicked += new System.EventHandler(this.SearchLink_TaskClicked);
            // 
            // editGroupLink
            // 
            this.editGroupLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.editGroupLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.editGroupLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.editGroupLink.ID = null;
            this.editGroupLink.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
            this.editGroupLink.Location = new System.Drawing.Point(12, 114);
            this.editGroupLink.Name = "editGroupLink";
            this.editGroupLink.Size = new System.Drawing.Size(160, 21);
            this.editGroupLink.TabIndex = 4;
            this.editGroupLink.Text = "Edit Group";
            this.editGroupLink.TaskClicked += new System.EventHandler(this.editGroupLink_TaskClicked);
            // 
            // deletePersonLink
            // 
            this.deletePersonLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.deletePersonLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.deletePersonLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.deletePersonLink.ID = null;
            this.deletePersonLink.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
            this.deletePersonLink.Location = new System.Drawing.Point(12, 93);
            this.deletePersonLink.Name = "deletePersonLink";
            this.deletePersonLink.Size = new System.Drawing.Size(160, 21);
            this.deletePersonLink.TabIndex = 2;
            this.deletePersonLink.Text = "Delete Person";
            this.deletePersonLink.TaskClicked += new System.EventHandler(this.deletePersonLink_TaskClicked);
            // 
            // editPersonLink
            // 
            this.editPersonLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.editPersonLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.editPersonLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.editPersonLink.ID = null;
            this.editPersonLink.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
            this.editPersonLink.Location = new System.Drawing.Point(12, 72);
            this.editPersonLink.Name = "editPersonLink";
            this.editPersonLink.Size = new System.Drawing.Size(160, 21);
            this.editPersonLink.TabIndex = 1;
            this.editPersonLink.Text = "Edit Person";
            this.editPersonLink.TaskClicked += new System.EventHandler(this.editPersonLink_TaskClicked);
            // 
            // addPersonLink
            // 
            this.addPersonLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.addPersonLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.addPersonLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.addPersonLink.ID = null;
            this.addPersonLink.Image = global::SyviNia.Analyzer.Properties.Resources.New;
            this.addPersonLink.Location = new System.Drawing.Point(12, 51);
            this.addPersonLink.Name = "addPersonLink";
            this.addPersonLink.Size = new System.Drawing.Size(160, 21);
            this.addPersonLink.TabIndex = 0;
            this.addPersonLink.Text = "Add Person";
            this.addPersonLink.TaskClicked += new System.EventHandler(this.addPersonLink_TaskClicked);
            // 
            // configureOrganizationLink
            // 
            this.configureOrganizationLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.configureOrganizationLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.configureOrganizationLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.configureOrganizationLink.ID = null;
            this.configureOrganizationLink.Image = global::SyviNia.Analyzer.Properties.Resources.Directory;
            this.configureOrganizationLink.Location = new System.Drawing.Point(12, 30);
            this.configureOrganizationLink.Name = "configureOrganizationLink";
            this.configureOrganizationLink.Size = new System.Drawing.Size(160, 21);
            this.configureOrganizationLink.TabIndex = 3;
            this.configureOrganizationLink.Text = "Configure Groups";
            this.configureOrganizationLink.TaskClicked += new System.EventHandler(this.configureOrganizationLink_TaskClicked);
            // 
            // exportCsvDialog
            // 
            this.exportCsvDialog.DefaultExt = "csv";
            this.exportCsvDialog.Filter = "CSV Files (*.csv)|*.csv|All Files|*.*";
            // 
            // aliasesGroup
            // 
            this.aliasesGroup.AutoSize = true;
            this.aliasesGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.aliasesGroup.Controls.Add(this.convertAliasesLink);
            this.aliasesGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.aliasesGroup.Expanded = true;
            this.aliasesGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.aliasesGroup.Location = new System.Drawing.Point(8, 365);
            this.aliasesGroup.Name = "aliasesGroup";
            this.aliasesGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
            this.aliasesGroup.Size = new System.Drawing.Size(184, 63);
            this.aliasesGroup.TabIndex = 10;
            this.aliasesGroup.Text = "Aliases";
            // 
            // convertAliasesLink
            // 
            this.convertAliasesLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.convertAliasesLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.convertAliasesLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.convertAliasesLink.ID = null;
            this.convertAliasesLink.Image = global::SyviNia.Analyzer.Properties.Resources.SyncUser;
            this.convertAliasesLink.Location = new System.Drawing.Point(12, 30);
            this.convertAliasesLink.Name = "convertAliasesLink";
            this.convertAliasesLink.Size = new System.Drawing.Size(160, 21);
            this.convertAliasesLink.TabIndex = 4;
            this.convertAliasesLink.Text = "Convert to Aliases";
            this.convertAliasesLink.TaskClicked += new System.EventHandler(this.convertAliasesLink_TaskClicked);
            // 
            // findLabel
            // 
            this.findLabel.Name = "findLabel";
            this.findLabel.Size = new System.Drawing.Size(30, 22);
            this.findLabel.Text = "Find";
            // 
            // findText
            // 
            this.findText.Name = "findText";
            this.findText.Size = new System.Drawing.Size(100, 25);
            // Mono lays a tool strip text box out at the width of its text: the minimum keeps the empty box visible.
            this.findText.TextBox.MinimumSize = new System.Drawing.Size(100, 0);
            // 
            // Find
            // 
            this.Find.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.Find.Image = ((System.Drawing.Image)(resources.GetObject("Find.Image")));
            this.Find.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Find.Name = "Find";
            this.Find.Size = new System.Drawing.Size(23, 22);
            this.Find.Text = "Find";
            // 
            // Clear
            // 
            this.Clear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.Clear.Image = ((System.Drawing.Image)(resources.GetObject("Clear.Image")));
            this.Clear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Clear.Name = "Clear";
            this.Clear.Size = new System.Drawing.Size(23, 22);
            this.Clear.Text = "Clear";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "csv";
            this.saveFileDialog.Filter = "TXT Files (*.txt)|*.txt|All Files|*.*";
            // 
            // OrganizationModuleForm
            // 
            this.ClientSize = new System.Drawing.Size(725, 446);
            this.Name = "OrganizationModuleForm";
            this.Controls.SetChildIndex(this.dockTaskPad, 0);
            this.Controls.SetChildIndex(this.moduleControls, 0);
            this.moduleControls.ResumeLayout(false);
            this.dockTaskPad.ResumeLayout(false);
            this.dockTaskPad.PerformLayout();
            this.moduleSplit.Panel1.ResumeLayout(false);
            this.moduleSplit.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.moduleSplit)).EndInit();
            this.moduleSplit.ResumeLayout(false);
            this.organizationSplit.Panel1.ResumeLayout(false);
            this.organizationSplit.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.organizationSplit)).EndInit();
            this.organizationSplit.ResumeLayout(false);
            this.organizationContext.ResumeLayout(false);
            this.findSpyBar.ResumeLayout(false);
            this.findSpyBar.PerformLayout();
            this.navPanel.ResumeLayout(false);
            this.borderPanel4.ResumeLayout(false);
            this.borderPanel4.PerformLayout();
            this.organizationBar.ResumeLayout(false);
            this.organizationBar.PerformLayout();
            this.entityPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.detailsPage.ResumeLayout(false);
            this.groupDetailsPanel.ResumeLayout(false);
            this.groupDetailsPanel.PerformLayout();
            this.personDetailsPanel.ResumeLayout(false);
            this.personDetailsPanel.PerformLayout();
            this.hierarchyTab.ResumeLayout(false);
            this.personHierarchyPanel.ResumeLayout(false);
            this.personHierarchyPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.entityIcon)).EndInit();
            this.analyzerTaskPadGroup1.ResumeLayout(false);
            this.peopleGroup.ResumeLayout(false);
            this.aliasesGroup.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
