using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;

namespace SyviNia.Analyzer.Accounts
{
	/// <summary>
	/// The user and group accounts of a Windows domain, read from its directory over LDAP. Users
	/// and groups are keyed by distinguished name, which is also how group members are listed.
	/// </summary>
	public class AccountInfo
	{
		private readonly string domain;
		private Dictionary<string, User> users;
		private Dictionary<string, Group> groups;

		/// <summary>
		/// domain names the domain controller to ask; an empty string asks the machine's own
		/// domain.
		/// </summary>
		public AccountInfo(string domain)
		{
			this.domain = domain ?? "";
		}

		public ICollection Users
		{
			get { Load(); return new List<User>(users.Values); }
		}

		public ICollection Groups
		{
			get { Load(); return new List<Group>(groups.Values); }
		}

		/// <summary>
		/// The user with this distinguished name, or null.
		/// </summary>
		public User GetUser(string name)
		{
			Load();
			User user;
			return name != null && users.TryGetValue(name, out user) ? user : null;
		}

		/// <summary>
		/// The group with this distinguished name, or null.
		/// </summary>
		public Group GetGroup(string name)
		{
			Load();
			Group group;
			return name != null && groups.TryGetValue(name, out group) ? group : null;
		}

		private void Load()
		{
			if (users != null)
				return;

			Dictionary<string, User> foundUsers = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);
			Dictionary<string, Group> foundGroups = new Dictionary<string, Group>(StringComparer.OrdinalIgnoreCase);

			// Failures come out as COMException, as the Windows directory interfaces raise them.
			try
			{
			using (DirectoryEntry root = domain == "" ? new DirectoryEntry() : new DirectoryEntry("LDAP://" + domain))
			using (DirectorySearcher searcher = new DirectorySearcher(root, "(|(&(objectCategory=person)(objectClass=user))(objectClass=group))",
				new string[] { "objectClass", "distinguishedName", "cn", "displayName", "sAMAccountName", "mail", "member" }))
			{
				searcher.PageSize = 1000;
				using (SearchResultCollection results = searcher.FindAll())
				{
					foreach (SearchResult result in results)
					{
						string dn = Value(result, "distinguishedName");
						if (dn == null)
							continue;
						if (result.Properties["objectClass"].Contains("group"))
						{
							List<string> members = new List<string>();
							foreach (object member in result.Properties["member"])
								members.Add(member.ToString());
							foundGroups[dn] = new Group(Value(result, "cn") ?? dn, dn, members);
						}
						else
						{
							foundUsers[dn] = new User(Value(result, "displayName") ?? Value(result, "cn") ?? dn,
								Value(result, "sAMAccountName"), Value(result, "mail"), dn);
						}
					}
				}
			}

			}
			catch (Exception e) when (!(e is System.Runtime.InteropServices.COMException))
			{
				throw new System.Runtime.InteropServices.COMException(e.Message, e);
			}

			users = foundUsers;
			groups = foundGroups;
		}

		private static string Value(SearchResult result, string property)
		{
			ResultPropertyValueCollection values = result.Properties[property];
			return values != null && values.Count > 0 ? values[0].ToString() : null;
		}
	}

	/// <summary>
	/// A user account: display name, logon name, e-mail address and distinguished name.
	/// </summary>
	public class User
	{
		private readonly string name, account, email, distinguishedName;

		public User(string name, string account, string email, string distinguishedName)
		{
			this.name = name;
			this.account = account;
			this.email = email;
			this.distinguishedName = distinguishedName;
		}

		public string Name { get { return name; } }
		public string Account { get { return account; } }
		public string Email { get { return email; } }
		public string DistinguishedName { get { return distinguishedName; } }
	}

	/// <summary>
	/// A group account with the distinguished names of its members (users or groups).
	/// </summary>
	public class Group
	{
		private readonly string name, distinguishedName;
		private readonly List<string> users;

		public Group(string name, string distinguishedName, List<string> users)
		{
			this.name = name;
			this.distinguishedName = distinguishedName;
			this.users = users;
		}

		public string Name { get { return name; } }
		public string DistinguishedName { get { return distinguishedName; } }
		public List<string> Users { get { return users; } }
	}
}
