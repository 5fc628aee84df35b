/*
 * Edits a web module client's per-entity permission set in a WinForms frame. Assigning Client
 * loads a clone of the client's PermissionSet into the permissions field, and all edits go to that
 * working set. The edits come from the add, remove and clear buttons, from the role combo box, and
 * from the permissionsEditor panel. currentList holds the sorted keys behind the virtual
 * EntityView, and NeedData reads rows by index, so RefreshView must run after each change to the
 * set. Modified drives the Save and Revert buttons. Commit uploads the working set and copies it
 * back to client.Permissions, and Revert reloads from that copy. Assigning a role copies the
 * role's Permits into the entity's entry, and permissions marked as locked in the options need a
 * password before they can change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using SyviNia.Analyzer.Classes.Modules;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common;
using SyviNia.Common.Display;
using static SyviNia.Common.Organization;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Analyzer.Display
{
	public class WebModulePermissionsFrame : Frame
	{
		/// <summary>
		/// Backing field for Modified; write it through the property so the Save and Revert buttons
		/// stay in step.
		/// </summary>
		private bool modified;
		private Classes.WebModuleClient client;
		/// <summary>
		/// Working copy of the client's set, or null when no connected client with permissions is
		/// assigned; nothing here reaches the client until Commit succeeds.
		/// </summary>
		private PermissionSet permissions;
		/// <summary>
		/// Keys of permissions.Entities in display order; row i of EntityView always shows
		/// currentList[i], so this must be rebuilt after every change to permissions.
		/// </summary>
		private List<string> currentList = new List<string>();

		public WebModulePermissionsFrame()
		{
			InitializeComponent();

			if (Common.Icons.Toolbar != null)
			{
				EntityView.Images = Common.Icons.Toolbar.ImageList;
			}

			// The frame stays disabled until a connected client with permissions is assigned
			// through Client.
			Enabled = false;
		}

		public bool Modified
		{
			get
			{
				return modified;
			}
			set
			{
				modified = value;
				// Save and Revert are enabled and disabled together; the private Permissions
				// setter clears this flag whenever a new set is loaded.
				commitButton.Enabled = modified;
				revertButton.Enabled = modified;
			}
		}

		public Classes.WebModuleClient Client
		{
			get
			{
				return client;
			}
			set
			{
				client = value;

				// Without a connected client that has permissions, the frame is disabled and the
				// working set becomes null, which empties the list on the next RefreshView.
				if (client != null && client.Connected && client.Permissions != null)
				{
					Enabled = true;
					Permissions = (PermissionSet)client.Permissions.Clone();
				}
				else
				{
					Enabled = false;
					Permissions = null;
				}

				//recheck for new permssioned entities and ignore non exisitng organizational branches.
				RefreshView();
				CheckEntitiesExistance();

				RefreshView();

				if (EntityView.Selected.Count > -1)
				{
					// The handler reads neither argument, so passing nulls only re-syncs the
					// editor panel and role combo box with the new set.
					EntityView_SelectionChanged(null, null);
				}
			}
		}

		public PermissionSet Permissions
		{
			get
			{
				return permissions;
			}
			private set
			{
				// Loading a set, from Client or Revert, always leaves the frame unmodified.
				permissions = value;
				Modified = false;
			}
		}

		public void RefreshView()
		{
			// Rebuilds currentList from scratch and then resets EntityView.Count, which makes the
			// view request every row again through NeedData.
			currentList.Clear();

			if (permissions != null)
			{
				foreach (string key in permissions.Entities)
				{
					currentList.Add(key);
				}

				// Two keys that both resolve in the organization sort by entity Name; if either
				// key is unknown, the raw keys are compared instead. For example, entities named
				// "Zoe" and "Adam" list Adam first whatever their keys are.
				currentList.Sort(delegate (string a, string b) {
					Entity entityA = Analyzer.Organization.ByQualified(a);
					Entity entityB = Analyzer.Organization.ByQualified(b);

					if (entityA == null || entityB == null)
					{
						return a.CompareTo(b);
					}
					else
					{
						return entityA.Name.CompareTo(entityB.Name);
					}
				});
			}

			EntityView.Count = currentList.Count;

			clearButton.Enabled = (EntityView.Count > 0);
			// Remove also needs a selection, so it turns off after any refresh that leaves
			// SelectedIndex at -1.
			removeButton.Enabled = (EntityView.Count > 0 && EntityView.SelectedIndex != -1);
		}

		private Permissions SelectedPermissions(int index)
		{
			// An index of -1 means nothing is selected, and the method returns null.
			if (permissions != null && index != -1)
			{
				Entity e = Analyzer.Organization.ByQualified(currentList[index]);

				if (e != null)
				{
					// The lookup goes by resolved entity when the key still exists in the
					// organization. Otherwise it falls back to the stored key, so stale entries
					// can still be found and removed.
					return permissions.ByEntity(e);
				}
				else
				{
					return permissions.ByQualified(currentList[index]);
				}
			}

			return null;
		}

		private void SelectEntity(string entity)
		{
			// If the key is not in the list, IndexOf gives -1 and that value is passed to
			// SelectItem unchanged.
			EntityView.SelectItem(currentList.IndexOf(entity));
		}

		private string QualifiedKey(int index)
		{
			Entity entity = Analyzer.Organization.ByQualified(currentList[index]);
			// Role clones take this value as their Entity, so the later permissions.ByQualified
			// lookup finds the matching entry.
			return entity != null ? entity.Qualified : currentList[index];
		}

		private void EntityView_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			// Fills one virtual row. Keys that no longer resolve are shown with their raw text,
			// the role "Custom" and a question icon.
			Entity entity = Analyzer.Organization.ByQualified(currentList[e.Index]);

			if (permissions != null && entity != null)
			{
				e.Item[0] = entity.DisplayPath;

				Permissions perms = permissions.ByEntity(entity);

				e.Item[1] = perms.RoleName;

				int allowOrDeny = 0;
				int halfDenial = 0;

				// Only Allow and Deny are counted, and other modes leave both counters unchanged.
				// For example, 3 Allow and 0 Deny picks SelectAll, 0 Allow and 2 Deny picks
				// SelectNone, both gives PageKey, and neither gives Page.
				foreach (string name in perms.DefinedPermissions)
				{
					switch (perms[name])
					{
						case PermissionMode.Allow: allowOrDeny++; break;
						case PermissionMode.Deny: halfDenial++; break;
					}
				}

				if (allowOrDeny == 0 && halfDenial == 0)
				{
					e.Item.Image = Common.Icons.Toolbar["Page"];
				}
				else if (allowOrDeny == 0)
				{
					e.Item.Image = Common.Icons.Toolbar["SelectNone"];
				}
				else if (halfDenial == 0)
				{
					e.Item.Image = Common.Icons.Toolbar["SelectAll"];
				}
				else
				{
					e.Item.Image = Common.Icons.Toolbar["PageKey"];
				}
			}
			else
			{
				e.Item.Image = Common.Icons.Toolbar["PageQuestion"];
				e.Item[0] = currentList[e.Index];
				e.Item[1] = "Custom";
			}
		}

		/// <summary>
		/// Splits currentList into entities that still resolve, which are returned, and keys that
		/// do not. If any keys fail to resolve, the user is asked once through a dialog keyed
		/// "RemoveNonExistingEntities". On Yes, those keys are dropped from both the set and the
		/// list, and the change is committed right away. The nested Commit runs this check again,
		/// but by then nothing is left to remove, so there is no second prompt.
		/// </summary>
		private List<Entity> CheckEntitiesExistance()
		{
			List<Entity> list = new List<Entity>();
			List<string> removed = new List<string>();

			foreach (string key in currentList)
			{
				Entity entity = Analyzer.Organization.ByQualified(key);

				if (entity != null)
				{
					list.Add(entity);
				}
				else
				{
					removed.Add(key);
				}
			}

			if (removed.Count > 0)
			{
				if (DontShowAgainDialog.Show(this, "RemoveNonExistingEntities", "Some entities no longer exist in your organizational structure. Would you like them removed from your permissions list?", System.Windows.Forms.DialogResult.Yes, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
				{
					foreach (string key in removed)
					{
						permissions.Remove(key);
						// Removing the key from currentList as well keeps row indexes matching the
						// shrunken set until the next refresh.
						currentList.Remove(key);
					}

					Commit();
				}
			}

			return list;
		}

		/// <summary>
		/// Returns true when the counts differ or when any given key is missing from currentList.
		/// For example, current {a,b} with selection {b,a} gives false, while selection {a,c} gives
		/// true.
		/// </summary>
		private bool OrganizationPermissionListChanged(string[] entities)
		{
			if (currentList.Count != entities.Length)
			{
				return true;
			}
			else
			{
				foreach (string e in entities)
				{
					if (!currentList.Contains(e))
					{
						return true;
					}
				}

				return false;
			}
		}

		private void AddButton_Click(object sender, EventArgs e)
		{
			// The browse dialog is seeded with the entities that still exist, and its result
			// replaces the whole list. An unchanged selection leaves the set untouched and
			// Modified unset.
			OrganizationBrowseDialog2 dialog = new OrganizationBrowseDialog2(CheckEntitiesExistance());
			if (dialog.Execute())
			{
				string[] selectedEntities = dialog.SelectedEntities;
				if (OrganizationPermissionListChanged(selectedEntities))
				{	
					//add migration support:
					//this evaluates whether or not the selected entities are in the migrated - fully generated roles library and processes accordingly
					foreach (string entity in selectedEntities)
					{
						if (!permissions.Contains(entity))
						{
							// New entries start from the default role, passed through the lock
							// check, which may prompt for passwords.
							permissions.Add(CheckAllPermissionLock(entity));
						}
					}

					// Keys to drop are gathered first, because removing them inside the loop over
					// permissions.Entities would change the collection being enumerated.
					List<string> toBeRemoved = new List<string>();
					foreach (string entity in permissions.Entities)
					{
						bool isRemoved = true;
						foreach(string selectedEntity in selectedEntities)
						{
							if(selectedEntity == entity)
							{
								isRemoved = false;
								break;
							}
						}

						if (isRemoved)
						{
							toBeRemoved.Add(entity);
						}
					}

					if(toBeRemoved.Count > 0)
					{
						foreach(string remove in toBeRemoved)
						{
							permissions.Remove(remove);
						}
					}
					//end migration support

					RefreshView();

					if (selectedEntities.Length > 0)
					{
						// Selects the first chosen entity; if the sort moved it elsewhere,
						// SelectEntity looks up its new row.
						SelectEntity(selectedEntities[0]);
					}

					Modified = true;
				}
			}
		}

		private void RemoveButton_Click(object sender, EventArgs e)
		{
			if (EntityView.Selected.Count == 1)
			{
				if (System.Windows.Forms.MessageBox.Show("Are you sure you want to remove this permission?", "Confirmation",
					System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
				{
					// The entry is removed under the Entity stored on the Permissions object, not
					// under the list key.
					Permissions current = SelectedPermissions(EntityView.SelectedIndex);

					if (current != null)
					{
						permissions.Remove(current.Entity);
						RefreshView();
						Modified = true;
					}
				}
			}
			else if (System.Windows.Forms.MessageBox.Show("Are you sure you want to remove these permissions?", "Confirmation",
				System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
			{
				int[] indexes = EntityView.Selected.GetIndexes();

				// Indexes are processed from last to first because RefreshView rebuilds
				// currentList after each removal. Removing a higher row leaves lower rows unmoved,
				// so with {1,3}, row 3 goes first and row 1 still names the same key.
				for (int i = indexes.Length - 1; i > -1; i--)
				{
					Permissions current = SelectedPermissions(indexes[i]);

					if (current != null)
					{
						permissions.Remove(current.Entity);
						RefreshView();
						Modified = true;
					}
				}
			}
		}

		private void ClearButton_Click(object sender, EventArgs e)
		{
			if (System.Windows.Forms.MessageBox.Show("Are you sure you want to clear your permissions list?", "Confirmation",
				System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
			{
				// Only the working set is emptied; the client copy is untouched until Commit, so
				// Revert can still restore it.
				permissions.Clear();
				RefreshView();
				Modified = true;
			}
		}

		/// <summary>
		/// Returns if all selected indexes have the same role name i.e "custom", "default", etc. Returns true/false.
		/// </summary>
		private bool SameRoleName()
		{
			// we have to check all selected index for the same role name that way the ui refelects this and their choices
			int[] indexes = EntityView.Selected.GetIndexes();
			// An empty tmpRole means no role has been seen yet, so the first entry sets it and any
			// later mismatch returns false. A shared "Custom" role also returns false. For
			// example, Admin+Admin gives true, Admin+Custom gives false, and Custom+Custom gives
			// false.
			string tmpRole = "";

			for (int i = 0; i < indexes.Length; i++)
			{
				if (tmpRole == "")
				{
					tmpRole = permissions.ByQualified(currentList[indexes[i]]).RoleName;
				}
				else if (tmpRole != permissions.ByQualified(currentList[indexes[i]]).RoleName)
				{
					return false;
				}
			}

			if(tmpRole == "Custom")
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Event that triggers off a change of permissions on the rights permissions panel
		/// </summary>
		private void EntityView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
		{
			// The role label and combo box follow the Remove button, so they are usable only when
			// something is selected.
			removeButton.Enabled = (EntityView.Selected.Count > 0);

			RoleToolStripLabel.Enabled = removeButton.Enabled;
			RoleToolStripComboBox.Enabled = removeButton.Enabled;

			// fixup for bug SYVINIA-33.  Changing the view selection to multiple selects a^B, a, B all subsequently.
			if (EntityView.Selected.Count < 2)
			{
				permissionsEditor.Permissions = SelectedPermissions(EntityView.SelectedIndex);
			}
			else
			{
				//we have to check all selected index for the same role name that way the ui refelects this and their choices
				if (SameRoleName())
				{
					// When all selected entries share one non-Custom role, the first entry stands
					// in for all of them in the editor. Otherwise the editor is emptied.
					permissionsEditor.Permissions = SelectedPermissions(EntityView.Selected.First);
				}
				else
				{
					permissionsEditor.Permissions = null;
				}
			}

			UpdateRoleComboBox();
		}

		/// <summary>
		/// Updates the role combo box depending on what is selected.  
		/// </summary>
		private void UpdateRoleComboBox()
		{
			// Rebuilds the combo items from the role library each time, so roles that were added
			// or deleted show up right away.
			RoleToolStripComboBox.Items.Clear();

			if (EntityView.Selected.Count > 0)
			{
				// load the role combobox. fixed bug SYVINIA-44
				foreach (Role r in Analyzer.RolesCollection.ListofRoles)
				{
					RoleToolStripComboBox.Items.Add(r.Name);
				}

				SaveRoleToolStripButton.Visible = false;
				string role = "";

				if (EntityView.Selected.Count > 1)
				{
					//we have to check all selected index for the same role name that way the ui refelects this and their choices
					if (SameRoleName())
					{
						role = permissionsEditor.Permissions.RoleName;
					}
					else
					{
						permissionsEditor.Permissions = null;
						// A placeholder item represents a mixed selection;
						// RoleToolStripComboBox_SelectedIndexChanged removes it once the user
						// picks something else.
						RoleToolStripComboBox.Items.Add("Multiple Roles Selected");
						role = "Multiple Roles Selected";
					}
				}
				else
				{
					role = permissionsEditor.Permissions.RoleName;

					// If they manually changed the permissions of the role and their role doesn't exist anymore switch to custom.
					if (role != "Custom" && Analyzer.RolesCollection.Find(role) == null)
					{
						role = "Custom";
					}

					if (role == "Custom")
					{
						if (EntityView.Selected.Count == 1)
						{
							RoleToolStripComboBox.Items.Add("Custom");
							SaveRoleToolStripButton.Visible = true;
						}

						permissionsEditor.Permissions = SelectedPermissions(EntityView.SelectedIndex);
						permissionsEditor.Permissions.RoleName = role;
					}
					else
					{
						// For a named role, the entry is overwritten with a clone of the role's
						// current Permits each time it is selected, so it tracks later edits to
						// the role. Modified is not set here.
						Permissions roleClone = (Permissions)Analyzer.RolesCollection.Find(role).Permits.Clone();
						roleClone.Entity = QualifiedKey(EntityView.SelectedIndex);
						permissionsEditor.Permissions = roleClone;
						permissions.ByQualified(roleClone.Entity).Assign(roleClone);
					}
				}

				// we want to load the combobox "silently" so eventhandlers don't get fired.
				autoSelection = true;
				// autoSelection makes the SelectedIndexChanged handler return early, so this
				// programmatic selection does not reassign roles or set Modified. FindString gives
				// -1 for a missing name, which clears the selection.
				RoleToolStripComboBox.SelectedIndex = RoleToolStripComboBox.FindString(role);
				autoSelection = false;
			}
		}

		/// <summary>
		/// Makes sure we got the role provided is available in the library.
		/// </summary>
		/// <param name="name">
		///	The role name
		/// </param>
		private void CheckRoleExists(string name)
		{
			Role role = Analyzer.RolesCollection.Find(name); // should not return null...
		}

		// disables autoselection/eventhandler from being used
		private bool autoSelection = false;

		private void CommitButton_Click(object sender, EventArgs e)
		{
			Commit();
		}

		private void Commit()
		{
			// May prompt and drop stale keys before the upload.
			CheckEntitiesExistance();

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try
			{
				// When disconnected nothing is sent and Modified stays set, so the edits remain
				// pending in the local set.
				if (client.Connected)
				{
					try
					{
						client.Service.UploadPermissions(WebModuleHelper.Upload(client, this.permissions));
						// The client copy is refreshed only after a successful upload, keeping
						// Revert's source equal to the last saved state. On failure the error is
						// shown and Modified stays set.
						client.Permissions = (PermissionSet)permissions.Clone();
						Modified = false;
					}
					catch (Exception ex)
					{
						System.Windows.Forms.MessageBox.Show("Error while applying permission changes: " + ex.Message, "Error",
							System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					}
				}

				// Runs whether or not anything was uploaded, so the list always reflects the
				// working set.
				RefreshView();
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		private void PermissionsEditor_PermissionsChanged(object sender, System.EventArgs e)
		{
			// Any edit in the editor panel makes the set dirty. An entry labelled with a library
			// role no longer matches that role, so its label becomes "Custom".
			Modified = true;

			// if the role is set to something other than custom upon modifiying permissions change back to custom.
			if (permissionsEditor.Permissions.RoleName != "Custom")
			{
				if (EntityView.Selected.Count > 1)
				{
					int[] indexes = EntityView.Selected.GetIndexes();
					foreach (int index in indexes)
					{
						// Each selected entry is relabelled through a clone of its own values and
						// assigned back under its own key.
						Permissions clone = (Permissions)SelectedPermissions(index).Clone();
						clone.RoleName = "Custom";
						permissions.ByQualified(clone.Entity).Assign(clone);
					}
				}
				else
				{
					permissionsEditor.Permissions.RoleName = "Custom";
					permissions.ByQualified(permissionsEditor.Permissions.Entity).Assign(permissionsEditor.Permissions);
				}

				UpdateRoleComboBox();
			}

			if (RoleToolStripComboBox.Text == "Custom")
			{
				SaveRoleToolStripButton.Visible = true;
			}
			else
			{
				SaveRoleToolStripButton.Visible = false;
			}

			// Repaints the rows so NeedData can refresh their role text and icons.
			EntityView.Invalidate();
		}

		private void RevertButton_Click(object sender, EventArgs e)
		{
			Revert();
		}

		private void Revert()
		{
			if (client != null && client.Connected && client.Permissions != null)
			{
				// Uses the same precondition as the Client setter. The Permissions setter clears
				// Modified, and the selection is cleared before RefreshView so no stale row index
				// survives.
				Permissions = (PermissionSet)client.Permissions.Clone();
				EntityView.Selected.Clear();
				Analyzer.CommitWebModule();
				RefreshView();
				CheckEntitiesExistance();
			}
		}

		/// <summary>
		/// Commits pending edits without a prompt, but only when a connected client, a loaded set
		/// and unsaved changes all exist.
		/// </summary>
		public void CheckCommit()
		{
			if (client != null && client.Connected && permissions != null)
			{
				if (Modified)
				{
					Commit();
				}
			}
		}

		private void SaveRoleToolStripButton_Click(object sender, EventArgs e)
		{
			/* 
			 * This event handler is triggered wen the save role toolstrip button is clicked.  
			 * ManageRolesAddDialog allows the user to save current permission set into a role. 
			 * This method will load the dialog.
			 * 
			*/
			ManageRolesAddDialog addFrame = new ManageRolesAddDialog(permissionsEditor.Permissions);

			if (addFrame.Execute())
			{
				//we have to manually seclect the proper entities based upon how many were selected.
				if (EntityView.Selected.Count == 1) // single selecttion
				{
					permissionsEditor.Permissions = SelectedPermissions(EntityView.SelectedIndex);
				}
				else // multiple selection
				{
					// update the class permissions display and grab the selection.
					permissionsEditor.Permissions = SelectedPermissions(EntityView.Selected.First);

					// foreach selected index
					int[] indexes = EntityView.Selected.GetIndexes();
					// Every selected entry takes the RoleName of the first selected entry, so all
					// of them show the same role in the list.
					foreach (int i in indexes)
					{
						// apply the new role name
						SelectedPermissions(i).RoleName = permissionsEditor.Permissions.RoleName;
					}
				}


				// set the new role collection
				Analyzer.RolesCollection = addFrame.Collection;

				// in case something goes wrong let's at least update the displayed entities in the permissions panel
				Analyzer.CommitRoles();

				EntityView.Invalidate();
				UpdateRoleComboBox();
			}
		}

		/// <summary>
		/// Event method that triggers off the change of selection to the selected role or the change of actual selected.
		/// </summary>
		private void RoleToolStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Skips selections made by UpdateRoleComboBox, which surrounds them with
			// autoSelection.
			if (autoSelection)
			{
				return;
			}

			// Once a real choice is made, the "Multiple Roles Selected" placeholder and then
			// "Custom" are removed from the items, so neither can be picked again directly.
			int Mrs = RoleToolStripComboBox.FindString("Multiple Roles Selected");
			if (Mrs > -1 && RoleToolStripComboBox.Text != "Multiple Roles Selected")
			{
				RoleToolStripComboBox.Items.RemoveAt(Mrs);
			}

			int index = RoleToolStripComboBox.FindString("Custom");
			if (index > -1 && RoleToolStripComboBox.Text != "Custom")
			{
				RoleToolStripComboBox.Items.RemoveAt(index);
			}

			bool permissionsSet = true;
			Modified = true;

			if (EntityView.Selected.Count == 1)
			{
				if (RoleToolStripComboBox.Text == "Custom")
				{
					// Choosing Custom keeps the entry's existing values and only relabels it.
					permissionsEditor.Permissions = SelectedPermissions(EntityView.SelectedIndex);
					permissionsEditor.Permissions.RoleName = RoleToolStripComboBox.Text;
					permissions.ByQualified(permissionsEditor.Permissions.Entity).Assign(permissionsEditor.Permissions);
				}
				else
				{
					Permissions clone = (Permissions)Analyzer.RolesCollection.Find(RoleToolStripComboBox.Text).Permits.Clone();
					clone.Entity = QualifiedKey(EntityView.SelectedIndex);
					// The lock check may reset some permissions and relabel the clone as Custom,
					// so the editor and the entry receive the checked clone.
					permissionsSet = CheckAllPermissionLock(clone, RoleToolStripComboBox.Text);
					permissionsEditor.Permissions = clone;
					permissions.ByQualified(clone.Entity).Assign(clone);
				}
			}
			else if (RoleToolStripComboBox.Text != "Multiple Roles Selected")
			{
				// One clone is checked once. Its Entity is then retargeted for each selected row
				// before it is assigned, and the editor ends up showing the last row.
				Permissions clone = (Permissions)Analyzer.RolesCollection.Find(RoleToolStripComboBox.Text).Permits.Clone();
				permissionsSet = CheckAllPermissionLock(clone, RoleToolStripComboBox.Text);
				foreach (int i in EntityView.Selected.GetIndexes())
				{
					clone.Entity = QualifiedKey(i);
					permissionsEditor.Permissions = clone;
					permissions.ByQualified(clone.Entity).Assign(clone);
				}
			}

			if (!permissionsSet)
			{
				// After a refused lock, the combo box is rebuilt so it shows the role the entry
				// actually has now, usually Custom.
				UpdateRoleComboBox();
			}

			EntityView.Invalidate();
		}

		/// <summary>
		/// Checks only permissions whose "PermissionSecurity.&lt;perm&gt;" option is true. The
		/// baseline is Deny, replaced by the "_defaultMode" option when present (Enum.Parse throws
		/// on an unknown name), and then by the editor's current value when the editor holds
		/// permissions. Any difference asks for the password stored in "_Password". A cancel or a
		/// wrong password resets that permission to the baseline, sets RoleName to Custom and makes
		/// the method return false.
		/// </summary>
		public bool CheckAllPermissionLock(Permissions permits, string rolename)
		{
			string password = "";
			bool change = true;
			// The loop walks a clone's names, so writes to permits during the loop cannot disturb
			// it.
			Permissions templatePerms = (Permissions)permits.Clone();
			permits.RoleName = rolename;
			foreach (string perm in templatePerms.DefinedPermissions)
			{
				if (Analyzer.Options.GetBoolean("PermissionSecurity." + perm, false))
				{
					PermissionMode defaultmode = PermissionMode.Deny;
					if (Analyzer.Options.Contains("PermissionSecurity." + perm + "_defaultMode"))
					{
						defaultmode = (PermissionMode)Enum.Parse(typeof(PermissionMode), Analyzer.Options.GetString("PermissionSecurity." + perm + "_defaultMode"));
					}
					if (permissionsEditor.Permissions != null)
					{
						defaultmode = permissionsEditor.Permissions[perm];
					}
					if (permits[perm] != defaultmode)
					{
						if (InputDialog.PasswordInput("Password", "Enter current password for this permission: " + perm, ref password))
						{
							if (!Analyzer.Passwords.Validate("_permsec", password, Analyzer.Options.GetString("PermissionSecurity." + perm + "_Password")))
							{
								System.Windows.Forms.MessageBox.Show("Password was invalid.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
								permits[perm] = defaultmode;
								permits.RoleName = "Custom";
								change = false;
							}
						}
						else
						{
							permits[perm] = defaultmode;
							permits.RoleName = "Custom";
							change = false;
						}
					}
				}
			}
			templatePerms.Clear();
			templatePerms = null;
			return change;
		}

		/// <summary>
		/// Builds the starting entry for a newly added entity from the default role and checks
		/// every permission in WebModule.PermissionsList. The baseline comes only from the options,
		/// because no editor entry exists yet. Refused changes are reset and labelled Custom, and
		/// no success flag is returned.
		/// </summary>
		public Permissions CheckAllPermissionLock(string entity)
		{
			string password = "";
			Permissions result = (Permissions)Analyzer.DefaultRole().Permits.Clone();
			result.Entity = entity;
			foreach (string perm in WebModule.PermissionsList)
			{
				if (Analyzer.Options.GetBoolean("PermissionSecurity." + perm, false))
				{
					PermissionMode defaultmode = PermissionMode.Deny;
					if (Analyzer.Options.Contains("PermissionSecurity." + perm + "_defaultMode"))
					{
						defaultmode = (PermissionMode)Enum.Parse(typeof(PermissionMode), Analyzer.Options.GetString("PermissionSecurity." + perm + "_defaultMode"));
					}
					if (result[perm] != defaultmode)
					{
						if (InputDialog.PasswordInput("Password", "Enter current password for this permission: " + perm, ref password))
						{
							if (!Analyzer.Passwords.Validate("_permsec", password, Analyzer.Options.GetString("PermissionSecurity." + perm + "_Password")))
							{
								System.Windows.Forms.MessageBox.Show("Password was invalid.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
								result[perm] = defaultmode;
								result.RoleName = "Custom";
							}
						}
						else
						{
							result[perm] = defaultmode;
							result.RoleName = "Custom";
						}
					}
				}
			}
			return result;
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the designer's component container, when one exists, before the base
			// control cleans up.
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Lays out the frame: the entity list sits on the left of the splitter, and the role
		/// toolbar and permission editor sit on the right. The top toolbar holds the Save, Revert,
		/// Add, Remove and Clear buttons. Save and Revert start disabled until Modified becomes
		/// true, and Save as Role starts hidden.
		/// </summary>
		private void InitializeComponent()
		{
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            this.borderPanel2 = new SyviNia.Controls.BorderPanel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.EntityView = new SyviNia.Controls.View();
            this.entityColumn = new SyviNia.Controls.ViewColumn();
            this.roleColumn = new SyviNia.Controls.ViewColumn();
            this.spyBar2 = new SyviNia.Controls.SpyBar();
            this.SaveRoleToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.RoleToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.RoleToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.spyBar1 = new SyviNia.Controls.SpyBar();
            this.commitButton = new System.Windows.Forms.ToolStripButton();
            this.revertButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.addButton = new System.Windows.Forms.ToolStripButton();
            this.removeButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.clearButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.permissionsEditor = new SyviNia.Analyzer.Display.WebModulePermissionEditorFrame();
            this.borderPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.spyBar2.SuspendLayout();
            this.spyBar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // borderPanel2
            // 
            this.borderPanel2.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderPanel2.Controls.Add(this.splitContainer1);
            this.borderPanel2.Controls.Add(this.spyBar1);
            this.borderPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderPanel2.Location = new System.Drawing.Point(0, 0);
            this.borderPanel2.Name = "borderPanel2";
            this.borderPanel2.ShowBorder = false;
            this.borderPanel2.Size = new System.Drawing.Size(757, 427);
            this.borderPanel2.TabIndex = 17;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.EntityView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.permissionsEditor);
            this.splitContainer1.Panel2.Controls.Add(this.spyBar2);
            this.splitContainer1.Size = new System.Drawing.Size(757, 402);
            this.splitContainer1.SplitterDistance = 414;
            this.splitContainer1.TabIndex = 15;
            // 
            // EntityView
            // 
            this.EntityView.BackColor = System.Drawing.SystemColors.Window;
            this.EntityView.Columns.Add(this.entityColumn);
            this.EntityView.Columns.Add(this.roleColumn);
            this.EntityView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EntityView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.EntityView.Location = new System.Drawing.Point(0, 0);
            this.EntityView.MultiSelect = true;
            this.EntityView.Name = "EntityView";
            this.EntityView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.EntityView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.EntityView.SelectedIndex = -1;
            this.EntityView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.EntityView.ShowFooter = false;
            this.EntityView.Size = new System.Drawing.Size(414, 402);
            this.EntityView.TabIndex = 1;
            this.EntityView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.EntityView_NeedData);
            this.EntityView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.EntityView_SelectionChanged);
            // 
            // entityColumn
            // 
            this.entityColumn.ID = "Entity";
            this.entityColumn.Text = "User or Group";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.entityColumn.TextFormat = stringFormat1;
            this.entityColumn.Width = 300;
            // 
            // roleColumn
            // 
            this.roleColumn.FillWidth = true;
            this.roleColumn.ID = "Role";
            this.roleColumn.Text = "Role";
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.roleColumn.TextFormat = stringFormat2;
            this.roleColumn.Width = 111;
            // 
            // spyBar2
            // 
            this.spyBar2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.spyBar2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RoleToolStripLabel,
            this.RoleToolStripComboBox,
            this.toolStripSeparator4,
            this.SaveRoleToolStripButton});
            this.spyBar2.Location = new System.Drawing.Point(0, 0);
            this.spyBar2.Name = "spyBar2";
            this.spyBar2.Size = new System.Drawing.Size(339, 25);
            this.spyBar2.TabIndex = 15;
            this.spyBar2.Text = "spyBar2";
            // 
            // SaveRoleToolStripButton
            // 
            this.SaveRoleToolStripButton.Image = global::SyviNia.Analyzer.Properties.Resources.Save;
            this.SaveRoleToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SaveRoleToolStripButton.Name = "SaveRoleToolStripButton";
            this.SaveRoleToolStripButton.Size = new System.Drawing.Size(91, 22);
            this.SaveRoleToolStripButton.Text = "Save as Role";
            this.SaveRoleToolStripButton.Visible = false;
            this.SaveRoleToolStripButton.Click += new System.EventHandler(this.SaveRoleToolStripButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // RoleToolStripLabel
            // 
            this.RoleToolStripLabel.Enabled = false;
            this.RoleToolStripLabel.Name = "RoleToolStripLabel";
            this.RoleToolStripLabel.Size = new System.Drawing.Size(30, 22);
            this.RoleToolStripLabel.Text = "Role";
            // 
            // RoleToolStripComboBox
            // 
            this.RoleToolStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RoleToolStripComboBox.Enabled = false;
            this.RoleToolStripComboBox.Name = "RoleToolStripComboBox";
            this.RoleToolStripComboBox.Size = new System.Drawing.Size(150, 25);
            this.RoleToolStripComboBox.SelectedIndexChanged += new System.EventHandler(this.RoleToolStripComboBox_SelectedIndexChanged);
            // 
            // spyBar1
            // 
            this.spyBar1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.spyBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.commitButton,
            this.revertButton,
            this.toolStripSeparator2,
            this.addButton,
            this.removeButton,
            this.toolStripSeparator1,
            this.clearButton,
            this.toolStripSeparator3});
            this.spyBar1.Location = new System.Drawing.Point(0, 0);
            this.spyBar1.Name = "spyBar1";
            this.spyBar1.Size = new System.Drawing.Size(757, 25);
            this.spyBar1.TabIndex = 14;
            this.spyBar1.Text = "spyBar1";
            // 
            // commitButton
            // 
            this.commitButton.Enabled = false;
            this.commitButton.Image = global::SyviNia.Analyzer.Properties.Resources.Save;
            this.commitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.commitButton.Name = "commitButton";
            this.commitButton.Size = new System.Drawing.Size(51, 22);
            this.commitButton.Text = "Save";
            this.commitButton.Click += new System.EventHandler(this.CommitButton_Click);
            // 
            // revertButton
            // 
            this.revertButton.Enabled = false;
            this.revertButton.Image = global::SyviNia.Analyzer.Properties.Resources.GreenArrowCurve;
            this.revertButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.revertButton.Name = "revertButton";
            this.revertButton.Size = new System.Drawing.Size(60, 22);
            this.revertButton.Text = "Revert";
            this.revertButton.Click += new System.EventHandler(this.RevertButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // addButton
            // 
            this.addButton.Image = global::SyviNia.Analyzer.Properties.Resources.PagePlus;
            this.addButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(49, 22);
            this.addButton.Text = "Add";
            this.addButton.Click += new System.EventHandler(this.AddButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Image = global::SyviNia.Analyzer.Properties.Resources.PageMinus;
            this.removeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(70, 22);
            this.removeButton.Text = "Remove";
            this.removeButton.Click += new System.EventHandler(this.RemoveButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // clearButton
            // 
            this.clearButton.Image = global::SyviNia.Analyzer.Properties.Resources.SelectNone;
            this.clearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(54, 22);
            this.clearButton.Text = "Clear";
            this.clearButton.Click += new System.EventHandler(this.ClearButton_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // permissionsEditor
            // 
            this.permissionsEditor.BackColor = System.Drawing.Color.Transparent;
            this.permissionsEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.permissionsEditor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.permissionsEditor.Location = new System.Drawing.Point(0, 25);
            this.permissionsEditor.Name = "permissionsEditor";
            this.permissionsEditor.Permissions = null;
            this.permissionsEditor.Size = new System.Drawing.Size(339, 377);
            this.permissionsEditor.TabIndex = 16;
            this.permissionsEditor.PermissionsChanged += new System.EventHandler(this.PermissionsEditor_PermissionsChanged);
            // 
            // WebModulePermissionsFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.borderPanel2);
            this.Name = "WebModulePermissionsFrame";
            this.Size = new System.Drawing.Size(757, 427);
            this.borderPanel2.ResumeLayout(false);
            this.borderPanel2.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.spyBar2.ResumeLayout(false);
            this.spyBar2.PerformLayout();
            this.spyBar1.ResumeLayout(false);
            this.spyBar1.PerformLayout();
            this.ResumeLayout(false);

		}

		/// <summary>
		/// Designer-created controls, referenced by name throughout the handlers above.
		/// </summary>
		private BorderPanel borderPanel2;
        private View EntityView;
		private ViewColumn entityColumn;
		private SpyBar spyBar1;
		private System.Windows.Forms.ToolStripButton addButton;
		private System.Windows.Forms.ToolStripButton removeButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton clearButton;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton commitButton;
		private System.Windows.Forms.ToolStripButton revertButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private ViewColumn roleColumn;
		private WebModulePermissionEditorFrame permissionsEditor;
		private SpyBar spyBar2;
		private System.Windows.Forms.ToolStripButton SaveRoleToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripLabel RoleToolStripLabel;
		private System.Windows.Forms.ToolStripComboBox RoleToolStripComboBox;

		#endregion
	}
}
