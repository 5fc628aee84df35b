using System;
using System.Collections.Generic;
using System.Xml;

using SyviNia.Library;

namespace SyviNia.Common
{
	/// <summary>
	/// The web module permissions of every organization entity, keyed by the entity's qualified
	/// name. Stored as &lt;PermissionSet&gt; holding one &lt;Permissions&gt; element per entity.
	/// </summary>
	public class PermissionSet : ISyviNiaXml, ICloneable
	{
		private Dictionary<string, Permissions> permissions = new Dictionary<string, Permissions>();

		public PermissionSet()
		{
		}

		public PermissionSet(XmlReader reader)
		{
			Read(reader);
		}

		public ICollection<string> Entities
		{
			get
			{
				return new List<string>(permissions.Keys);
			}
		}

		public bool Contains(string entity)
		{
			return entity != null && permissions.ContainsKey(entity);
		}

		/// <summary>
		/// Adds or replaces the permissions of their entity.
		/// </summary>
		public void Add(Permissions entityPermissions)
		{
			permissions[entityPermissions.Entity] = entityPermissions;
		}

		public void Remove(string entity)
		{
			if (entity != null)
				permissions.Remove(entity);
		}

		public void Clear()
		{
			permissions.Clear();
		}

		/// <summary>
		/// The permissions of the entity of that qualified name; an entity with none gets an
		/// empty set, which is stored.
		/// </summary>
		public Permissions ByQualified(string qualified)
		{
			Permissions result;
			if (!permissions.TryGetValue(qualified, out result))
			{
				result = new Permissions(qualified, null);
				permissions[qualified] = result;
			}
			return result;
		}

		/// <summary>
		/// The mode that applies to the person: the person's own permissions, else those of the
		/// person's group and then each parent group up to the root; the first that allows or
		/// denies decides.
		/// </summary>
		public PermissionMode this[Organization organization, Organization.Person person, string permission]
		{
			get
			{
				if (person == null)
					return PermissionMode.Inherit;
				Permissions own;
				PermissionMode mode = permissions.TryGetValue(person.Qualified, out own) ? own.Effective(permission) : PermissionMode.Inherit;
				Organization.Group group = organization.ByGroupPath("/");
				if (group != null && person.GroupPath != null)
					group = group.ByPath(person.GroupPath);
				for (; mode == PermissionMode.Inherit && group != null; group = group.Parent)
				{
					Permissions groupPermissions;
					if (permissions.TryGetValue(group.Qualified, out groupPermissions))
						mode = groupPermissions.Effective(permission);
				}
				return mode;
			}
		}

		public Permissions ByEntity(Organization.Entity entity)
		{
			return ByQualified(entity.Qualified);
		}

		/// <summary>
		/// Gives every entity that follows a role that role's current permissions.
		/// </summary>
		public void UpdatePermissions(Roles roles)
		{
			foreach (Permissions entityPermissions in permissions.Values)
			{
				Role role = roles.Find(entityPermissions.RoleName);
				if (role == null || role.Permits == null)
					continue;

				string entity = entityPermissions.Entity;
				entityPermissions.Assign(role.Permits);
				entityPermissions.Entity = entity;
				entityPermissions.RoleName = role.Name;
			}
		}

		public object Clone()
		{
			PermissionSet clone = new PermissionSet();
			foreach (KeyValuePair<string, Permissions> pair in permissions)
				clone.permissions[pair.Key] = (Permissions)pair.Value.Clone();
			return clone;
		}

		public void Read(XmlReader reader)
		{
			permissions.Clear();
			reader.MoveToContent();
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement("PermissionSet");
				return;
			}

			reader.ReadStartElement("PermissionSet");
			while (reader.NodeType != XmlNodeType.EndElement && !reader.EOF)
			{
				if (reader.NodeType == XmlNodeType.Element && reader.Name == "Permissions")
				{
					Permissions entityPermissions = new Permissions(reader);
					if (entityPermissions.Entity != null)
						permissions[entityPermissions.Entity] = entityPermissions;
				}
				else
					reader.Skip();
			}
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("PermissionSet");
			foreach (Permissions entityPermissions in permissions.Values)
				entityPermissions.Write(writer);
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// The roles that entities' permissions can follow; one of them is the default role.
	/// Stored as &lt;Roles&gt; holding &lt;Role&gt; elements.
	/// </summary>
	public class Roles : ISyviNiaXml
	{
		private List<Role> roles = new List<Role>();

		public List<Role> ListofRoles
		{
			get
			{
				return roles;
			}
		}

		/// <summary>
		/// The role of that name, or null.
		/// </summary>
		public Role Find(string name)
		{
			if (name == null)
				return null;
			foreach (Role role in roles)
			{
				if (role.Name == name)
					return role;
			}
			return null;
		}

		/// <summary>
		/// The role marked as default, or the first role when none is.
		/// </summary>
		public Role GetDefaultRole()
		{
			foreach (Role role in roles)
			{
				if (role.DefaultRole)
					return role;
			}
			return (roles.Count > 0) ? roles[0] : null;
		}

		public Roles Clone()
		{
			Roles clone = new Roles();
			foreach (Role role in roles)
				clone.roles.Add((Role)role.Clone());
			return clone;
		}

		public void Read(XmlReader reader)
		{
			roles.Clear();
			reader.MoveToContent();
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement("Roles");
				return;
			}

			reader.ReadStartElement("Roles");
			while (reader.NodeType != XmlNodeType.EndElement && !reader.EOF)
			{
				if (reader.NodeType == XmlNodeType.Element && reader.Name == "Role")
					roles.Add(new Role(reader));
				else
					reader.Skip();
			}
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("Roles");
			foreach (Role role in roles)
				role.Write(writer);
			writer.WriteEndElement();
		}
	}
}
