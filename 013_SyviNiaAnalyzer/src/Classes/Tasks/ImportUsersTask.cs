using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Xml;
using SyviNia.Analyzer;
using SyviNia.Analyzer.Resources;
using SyviNia.Common;
using SyviNia.Analyzer.Accounts;
using SyviNia.Library;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Provides the ImportUsersTask for importing Windows User account data into alias fields.
	/// </summary>
	public class ImportUsersTask : Task, ISyviNiaXml
	{
		private string domainController;
		private bool prefixDomain;
		private string enteredDomainText;
		private bool suffixEnable;
		private string suffix;
		private bool clearBeforeImport;
		private string aliasTargetGroups;
		private string aliasTargetUsers;
		private string[] importGroups;
		private string[] importUsers;

		/// <summary>
		/// This holds the names of the groups currently being expanded, innermost on top, and lets
		/// ImportUsersFromGroup detect a group that contains itself through other groups.
		/// </summary>
		private Stack<string> groupStack = new Stack<string>();  // Track recursion, to avoid chasing our tails on circular group membership issues

		/// <summary>
		/// Initializes a new instance of the <see cref="ImportUsersTask"/> class.
		/// </summary>
		public ImportUsersTask()
		{
			enteredDomainText = System.Environment.UserDomainName;
			suffix = "";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ImportUsersTask"/> class for an <see cref="XmlReader">XmlReader</see>.
		/// </summary>
		/// <param name="reader">The <see cref="XmlReader">XmlReader</see> to read the Config from.</param>
		public ImportUsersTask( XmlReader reader )
		{
			Read(reader);
		}

		/// <summary>
		/// When overridden in a derived class, determines whether the <see cref="Task"/> is configured.
		/// </summary>
		public override bool IsConfigured
		{
			get
			{
				// Missing a target?
				return StringUtil.IsNullOrEmpty(aliasTargetGroups) == false || StringUtil.IsNullOrEmpty(aliasTargetUsers) == false;
			}
		}

		/// <summary>
		/// When overridden in a derived class, provides a description of what the task does.
		/// </summary>
		/// <param name="caption">Denotes the name of the application data to be rendered in a description string.</param>
		/// <returns>The description for what the task is doing.</returns>
		public override string Description(string caption)
		{
			// The description names the domain controller if one is set, otherwise the entered
			// domain.
			string dc = !StringUtil.IsNullOrEmpty(domainController)? domainController: enteredDomainText;
			string purpose = "Importing";
			if (StringUtil.IsNullOrEmpty(aliasTargetUsers) == false)
				purpose += $" user names into {aliasTargetUsers} and";
			if (StringUtil.IsNullOrEmpty(aliasTargetGroups) == false)
				purpose += $" user groups into {aliasTargetGroups} and";
			// chop off the trailing word
			int lastSpace = purpose.LastIndexOf(' ');
			if (lastSpace >= 0)
				purpose = purpose.Remove(lastSpace);
			purpose += $" from domain {dc}.";
			return purpose;
		}

		/// <summary>
		/// Gets the name of the image for use in the analyzer TaskPanel.
		/// </summary>
		public override string ImageName { get { return "ModuleAliases"; } }

		/// <summary>
		/// Gets or sets the name of the domain controller to import from.
		/// </summary>
		public string DomainController
		{
			get { return domainController; }
			set { domainController = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to prefix the domain name.
		/// </summary>
		public bool PrefixDomain
		{
			get { return prefixDomain; }
			set { prefixDomain = value; }
		}

		/// <summary>
		/// Gets or sets the manually entered domain name.
		/// </summary>
		public string EnteredDomainText
		{
			get { return enteredDomainText; }
			set { enteredDomainText = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the suffix will be used.
		/// </summary>
		public bool SuffixEnable
		{
			get { return suffixEnable; }
			set { suffixEnable = value; }
		}

		/// <summary>
		/// Gets or sets the suffix added to the domain name.
		/// </summary>
		public string Suffix
		{
			get { return suffix; }
			set { suffix = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="Alias">Alias</see> fields will be cleared before worked on.
		/// </summary>
		public bool ClearBeforeImport
		{
			get { return clearBeforeImport; }
			set { clearBeforeImport = value; }
		}

		/// <summary>
		/// Gets or sets the User Groups Alias field name.
		/// </summary>
		public string AliasTargetGroups
		{
			get { return aliasTargetGroups; }
			set { aliasTargetGroups = value; }
		}

		/// <summary>
		/// Gets or sets the Users Alias field name.
		/// </summary>
		public string AliasTargetUsers
		{
			get { return aliasTargetUsers; }
			set { aliasTargetUsers = value; }
		}

		/// <summary>
		/// Gets or sets the imported <see cref="Common.Group">Group</see> names.
		/// </summary>
		public string[] ImportGroups
		{
			get { return importGroups; }
			set { importGroups = value; }
		}

		/// <summary>
		/// Gets or sets the imported <see cref="Common.User">User</see> names.
		/// </summary>
		public string[] ImportUsers
		{
			get { return importUsers; }
			set { importUsers = value; }
		}

		/// <summary>
		/// Reads the persisted configuration for the <see cref="ImportUsersTask">ImportUsersTask</see> from an <see cref="XmlReader"/>.
		/// </summary>
		/// <param name="reader">The <see cref="XmlReader"/> to read the settings from.</param>
		public void Read(XmlReader reader)
		{
			// The element is expected to be non-empty and is read from start to end, with unknown
			// children skipped. Fields are reset before reading so that absent elements fall back
			// to defaults rather than to earlier values. clearBeforeImport is not reset here.
			reader.ReadStartElement("ImportUsersTask");

			domainController = "";
			prefixDomain = false;
			aliasTargetGroups = null;
			aliasTargetUsers = null;
			importGroups = null;
			importUsers = null;

			enteredDomainText = System.Environment.UserDomainName;
			suffix = "";
			suffixEnable = false;

			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch ( reader.Name )
				{
					case "domainController":
					{
						domainController = reader.ReadElementString();
						break;
					}
					case "prefixDomain":
					{
						prefixDomain = bool.Parse(reader.ReadElementString());
						break;
					}
					// The legacy enteredDomain flag can only turn prefixDomain on, never off.
					case "enteredDomain":
					{
						if (bool.Parse(reader.ReadElementString()))
							prefixDomain = true;
						break;
					}
					case "enteredDomainText":
					{
						enteredDomainText = reader.ReadElementString();
						break;
					}
					case "suffixEnable":
					{
						suffixEnable = SyviNia.Library.XmlSupport.ReadBoolean(reader, false);
						break;
					}
					case "suffix":
					{
						suffix = reader.ReadElementString();
						break;
					}
					case "aliasTargetGroups":
					{
						aliasTargetGroups = reader.ReadElementString();
						break;
					}
					case "aliasTargetUsers":
					{
						aliasTargetUsers = reader.ReadElementString();
						break;
					}
					case "importGroups":
					{
						importGroups = SyviNia.Library.XmlSupport.ReadStringArray(reader, "importGroups");
						break;
					}
					case "importUsers":
					{
						importUsers = SyviNia.Library.XmlSupport.ReadStringArray(reader, "importUsers");
						break;
					}
					case "clearBeforeImport":
					{
						clearBeforeImport = SyviNia.Library.XmlSupport.ReadBoolean(reader, false);
						break;
					}
					default:
					{
						reader.Skip();
						break;
					}
				}
			}

			reader.ReadEndElement();
		}
		/// <summary>
		/// Writes the persisted configuration for the <see cref="ImportUsersTask">ImportUsersTask</see> to an <see cref="XmlWriter"/>.
		/// </summary>
		/// <param name="writer">The <see cref="XmlWriter"/> to output the manifest to.</param>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("ImportUsersTask");

			// WriteElementString skips null values, so unset alias targets produce no element and
			// read back as null.
			writer.WriteElementString("domainController", domainController);
			writer.WriteElementString("prefixDomain", prefixDomain.ToString());
			writer.WriteElementString("enteredDomainText", enteredDomainText);
			writer.WriteElementString("suffixEnable", suffixEnable.ToString());
			writer.WriteElementString("suffix", suffix);
			writer.WriteElementString("aliasTargetGroups", aliasTargetGroups);
			writer.WriteElementString("aliasTargetUsers", aliasTargetUsers);
			writer.WriteElementString("clearBeforeImport", clearBeforeImport.ToString());

			if (importGroups != null)
			{
				SyviNia.Library.XmlSupport.WriteStringArray(writer, "importGroups", importGroups);
			}

			if (importUsers != null)
			{
				SyviNia.Library.XmlSupport.WriteStringArray(writer, "importUsers", importUsers);
			}

			writer.WriteEndElement();
		}
		/// <summary>
		/// Copy properties from another task to this task.
		/// </summary>
		/// <param name="source">Task to copy from.</param>
		public override void Assign(Task source)
		{
			ImportUsersTask task = (ImportUsersTask)source;

			domainController = task.domainController;
			prefixDomain = task.prefixDomain;
			enteredDomainText = task.enteredDomainText;
			suffixEnable = task.suffixEnable;
			suffix = task.suffix;
			aliasTargetGroups = task.aliasTargetGroups;
			aliasTargetUsers = task.aliasTargetUsers;
			clearBeforeImport = task.clearBeforeImport;
			importGroups = task.importGroups != null ? (string[])task.importGroups.Clone() : null;
			importUsers = task.importUsers != null ? (string[])task.importUsers.Clone() : null;
		}

		/// <summary>
		/// Called before processing begins.
		/// </summary>
		public override void Open()
		{
		}

		/// <summary>
		/// Called after processing is complete.
		/// </summary>
		public override void Close()
		{
		}

		private Group[] GetGroups(AccountInfo accountInfo, string[] groupNames)
		{
			List<Group> groups = new List<Group>();
			foreach (string groupName in groupNames)
			{
				Group g = accountInfo.GetGroup(groupName);
				if (g != null)
					groups.Add(g);
			}
			return groups.ToArray();
		}

		private User[] GetUsers(AccountInfo accountInfo, string[] userNames)
		{
			List<User> users = new List<User>();
			foreach (string userName in userNames)
			{
				User u = accountInfo.GetUser(userName);
				if (u != null)
					users.Add(u);
			}
			return users.ToArray();
		}

		/// <summary>
		/// Processes the task.
		/// </summary>
		public override void Process()
		{
			try
			{
				// An empty string is passed when no domain controller is set.
				AccountInfo accountInfo = new AccountInfo(domainController ?? "");
				Alias userAlias = Analyzer.Aliases[AliasTargetUsers];
				Alias groupAlias = Analyzer.Aliases[AliasTargetGroups];

				if (clearBeforeImport)
				{
					if (userAlias != null)
						userAlias.Entries.Clear();
					if (groupAlias != null)
						groupAlias.Entries.Clear();
				}
				ICollection userCollection;
				// Users are imported on their own only when there is no group target, or when an
				// explicit user list is given. Otherwise users enter the user alias only through
				// group membership in ImportGroupUser.
				if (userAlias != null &&
					(groupAlias == null ||
					(importUsers != null && importUsers.Length > 0)))		// don't import users if groups are being imported unless that are specified in the import list
				{
					if (importUsers != null && importUsers.Length > 0)
						userCollection = GetUsers(accountInfo, importUsers);
					else
						userCollection = accountInfo.Users;
					foreach (User u in userCollection)
					{
						ForceUser(userAlias, u);
					}
				}
				if (groupAlias != null)
				{
					ICollection groupCollection;
					if (importGroups != null && importGroups.Length > 0)
						groupCollection = GetGroups(accountInfo, importGroups);
					else
						groupCollection = accountInfo.Groups;
					foreach (Group grp in groupCollection)
					{
						ImportGroup(accountInfo, groupAlias, userAlias, grp);
					}
				}

				// Listeners are notified only after a successful run. COM failures from the domain
				// are reported to the synopsis instead of being rethrown.
				Analyzer.Dispatcher.Dispatch("AliasesChanged", this);
			}
			catch (COMException ex)
			{
				Analyzer.TraceException(ex);
				Synopsis.Add(Strings.Localizer.GetFormat("ImportUsersTask.ErrorDomainController", ex.Message));
			}
		}

		/// <summary>
		/// Users are skipped when the user alias has no entry for them yet, the display name equals
		/// the plain or prefixed account name, and there is no e-mail, because such an entry would
		/// add nothing beyond the name. The entry's values receive the adjusted account, for
		/// example "CORP\\jsmith" plus the suffix, and the bare account.
		/// </summary>
		private void ForceUser(Alias userAlias, User user)
		{
			if (userAlias.Entries.Contains(user.Name)
				|| user.Name != (prefixDomain ? enteredDomainText + "\\" + user.Account : user.Account)
				|| user.Email != null && user.Email != "")
			{
				AliasEntry ae = userAlias.Entries.Force(user.Name);
				if (user.Account != null && user.Account != "" && !ae.Values.Contains(user.Account))
				{
					if (prefixDomain || suffixEnable)
					{
						string s = user.Account;
						if (prefixDomain)
							s = enteredDomainText + "\\" + s;
						if (suffixEnable)
							s = s + suffix;
						ae.Values.Add(s);
					}
					ae.Values.Add(user.Account);
				}
				if (user.Email != null && user.Email != "" && !ae.Values.Contains(user.Email))
				{
					ae.Values.Add(user.Email);
				}
			}
		}

		private void ImportGroup(AccountInfo accountInfo, Alias groupAlias, Alias userAlias, Group group)
		{
			if ( group.Users.Count > 0 )
			{
				ImportUsersFromGroup(accountInfo, groupAlias, userAlias, group, group);		// Recurse
			}
		}

		/// <summary>
		/// source is the group being walked, while target stays the top-level group whose entry
		/// collects all nested members. Nested groups are flattened into that single entry.
		/// </summary>
		private void ImportUsersFromGroup(AccountInfo accountInfo, Alias groupAlias, Alias userAlias, Group source, Group target)
		{
			// A group already on the stack means a membership cycle. The path is logged and the
			// branch stops. sb.Insert builds the path outermost first, because Stack enumerates
			// from the top down.
			if (groupStack.Contains(source.Name))
			{
				// See if this group is listed multiple times in group membership.  When that happens we spin infinitely because
				// or import loop (down below) never finds a match but never exhausts recursion, either (no match because every
				// search of a sub group returns the group again for processing... 
				// For example:  Admins contains Users, Users contains Admins
				//               search(Admins) -> contains(Users) -> search(Users) -> contains(Admins) -> search(Admins) -> ad-infinitum...

				StringBuilder sb = new StringBuilder();
				foreach (string s in groupStack)
				{
					sb.Insert(0, " -> ");
					sb.Insert(0, s);
				}
				sb.Append(source.Name);

				Synopsis.Add($"Circular group containment detected in user groups at '{sb}'.", SynopsisMessageType.Warning);
				return;
			}

			// The pop in finally keeps the stack balanced when an exception leaves a nested call.
			groupStack.Push(source.Name);
			try
			{
				if (source.Users.Count > 0)
				{
					AliasEntry ae = groupAlias.Entries.Force(target.Name);

					foreach (string member in source.Users)
					{
						// A member name is tried as a user first and then as a group, and names
						// matching neither are ignored.
						User user = accountInfo.GetUser(member);
						if (user != null)
						{
							ImportGroupUser(accountInfo, groupAlias, userAlias, target, user, ae);
						}
						else
						{
							Group group = accountInfo.GetGroup(member);
							if (group != null)
							{
								ImportUsersFromGroup(accountInfo, groupAlias, userAlias, group, target);
							}
						}
					}
				}
			}
			finally
			{
				groupStack.Pop();
			}
		}

		private void ImportGroupUser(AccountInfo accountInfo, Alias groupAlias, Alias userAlias, Group group, 
			User user, AliasEntry ae)
		{
			// The user's name in the group entry doubles as the marker that this user has already
			// been added, which stops repeats through several nested paths.
			if (user != null && (!ae.Values.Contains(user.Name)))
			{
				// When a user list is set, group members are kept only if their distinguished name
				// is in that list.
				if (importUsers == null ||
					importUsers.Length == 0 ||
					(importUsers != null &&
					Array.Exists(importUsers, s => s == user.DistinguishedName)))
				{
					if (userAlias != null)
					{
						ae.Values.Add(user.Name);
						ForceUser(userAlias, user);
					}
					else
					{
						ae.Values.Add(user.Name);
						if (user.Account != null && user.Account != "" &&
							!ae.Values.Contains(user.Account))
						{
							if (prefixDomain || suffixEnable)
							{
								string s = user.Account;
								if (prefixDomain)
									s = enteredDomainText + "\\" + s;
								if (suffixEnable)
									s = s + suffix;
								ae.Values.Add(s);
							}

							ae.Values.Add(user.Account);
						}
						if (user.Email != null && user.Email != "" &&
							!ae.Values.Contains(user.Email))
							ae.Values.Add(user.Email);
					}
				}
			}
		}

		/// <summary>
		/// When overridden in a derived class, retrieves whether the <see cref="Task">Task</see> is a one shot.
		/// </summary>
		public override bool IsOneShot { get { return true; } }

		/// <summary>
		/// When overridden in a derived class, retrieves the name of the task.
		/// </summary>
		public override string Name { get { return "Import Windows Users"; } }

		/// <summary>
		/// When overridden in a derived class, retrieves the task's current status.
		/// </summary>
		public override string CurrentAction { get { return null; } }
	}
}
