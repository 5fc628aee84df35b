/*
 * Permissions maps permission names to Allow or Deny, with an absent name meaning Inherit, and
 * Effective resolves a dotted name by walking up to its nearest defined ancestor. Read and Write
 * move a set to and from a "Permissions" XML element, and Read ends with XmlPostRead, which
 * renames some older keys and forces "Web Module" to Allow. Role wraps one Permissions with a
 * name, description and default flag, nesting its XML inside a "Role" element. PasswordHandler
 * builds a stored string from a username and password through nested FilterUtils.MD5 calls keyed
 * by a hex form of its salt.
 */
using System;
using System.Collections.Generic;
using SyviNia.Library;
using SyviNia.Controls;
using System.Xml;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Globalization;

namespace SyviNia.Common {
    public class Permissions : ISyviNiaXml, ICloneable {
        /// <summary>
        /// The indexer setter and Read store only Allow or Deny here, so a missing key is how
        /// Inherit is represented.
        /// </summary>
        private Dictionary<string, PermissionMode> permissions;
        private string entity, roleName;

        public Permissions() {
            this.permissions = new Dictionary<string, PermissionMode>();
        }

        public Permissions(Dictionary<string, PermissionMode> list)
            : this() {
            // The caller's dictionary is kept by reference, not copied, so later changes on either
            // side are seen by both.
            this.permissions = list;
        }

        public Permissions(string entity, string role) : this() {
            this.entity = entity;
            this.roleName = role;
        }

        public Permissions(XmlReader reader): this () {
            Read(reader);
        }

        public string Entity {
            get { return entity; }
            set { entity = value; }
        }

        public string RoleName {
            get { 
                // The getter writes "Custom" into the field as a side effect, so a later Write
                // emits that role name too.
                if (String.IsNullOrEmpty(roleName) && permissions.Keys.Count > 0) {
                    roleName = "Custom";
                }
                return roleName; 
            }
            set { roleName = value; }
        }

        public bool IsAllInherit {
            // After any Read this is false, because XmlPostRead always adds "Web Module".
            get { return permissions.Count == 0; }
        }

        public bool HasPermission(string permission) {
            return permissions.ContainsKey(permission);
        }

        public void Clear() {
            permissions.Clear();
        }

        public PermissionMode this[string permission] {
            get {
                // Undefined names return Inherit instead of throwing.
                if (!permissions.ContainsKey(permission)) {
                    return PermissionMode.Inherit;
                }
                return permissions[permission];
            }
            set {
                // Any value other than Allow or Deny removes the entry, keeping absence as the
                // only encoding of Inherit.
                if (value == PermissionMode.Allow || value == PermissionMode.Deny) {
                    permissions[permission] = value;
                } else if (permissions.ContainsKey(permission)) {
                    permissions.Remove(permission);
                }
            }
        }

        /// <summary>
        /// Strips one dotted segment at a time until a defined entry is found: with only "Report" =
        /// Deny, "Report.View.Export" tries "Report.View.Export", then "Report.View", then "Report"
        /// and returns Deny. A name with no defined prefix returns Inherit.
        /// </summary>
        public PermissionMode Effective(string permission) {
            string name = permission;
            PermissionMode mode;

            while (name != null && (mode = this[name]) == PermissionMode.Inherit) {
                int index = name.LastIndexOf('.');
                if (index > -1) {
                    name = name.Substring(0, index);
                } else {
                    name = null;
                }
            }
            // A non-null name here means the loop stopped on a defined entry, so the lookup
            // repeats to return it.
            if (name!=null) {
                return this[name];
            }

            return PermissionMode.Inherit;
        }

        public Dictionary<string, PermissionMode>.KeyCollection DefinedPermissions {
            // This is a live view of the dictionary, so changing permissions while enumerating it
            // throws.
            get { return permissions.Keys; }
        }

        public void Read(XmlReader reader) {
            // Earlier entries are dropped, but entity and role keep their values when the element
            // lacks those attributes.
            Clear();
            if (reader.IsEmptyElement) {
                // Attributes are taken before ReadStartElement, which moves past them and consumes
                // the whole empty element.
                entity = reader.GetAttribute("Entity") ?? entity;
                roleName = reader.GetAttribute("Role") ?? roleName;
                reader.ReadStartElement("Permissions");
                XmlPostRead();
                return;
            }
            // Read and process attributes
            bool more;
            for (more = reader.MoveToFirstAttribute(); more; more = reader.MoveToNextAttribute()) {
                switch (reader.Name) {
                    case "Entity":
                        entity = reader.Value;
                        break;
                    case "Role":
                        roleName = reader.Value;
                        break;
                }
            }
            // Go to elemnents
            reader.ReadStartElement("Permissions");
            // Each child is expected to be an empty Permission element, since ReadStartElement
            // below consumes only its start tag; the loop ends at the closing Permissions tag.
            while (reader.NodeType != XmlNodeType.EndElement) {
                string permission = "";
                PermissionMode mode = PermissionMode.Inherit;
                for (more = reader.MoveToFirstAttribute(); more; more = reader.MoveToNextAttribute()) {
                    switch (reader.Name) {
                        case "Name":
                            permission = reader.Value;
                            break;
                        case "Mode":
                            // Enum.Parse throws on a mode text that is not a PermissionMode name.
                            mode = (PermissionMode)(Enum.Parse(typeof(PermissionMode), reader.Value));
                            break;
                    }
                }
                // Go back to element and read it
                reader.MoveToElement();
                reader.ReadStartElement();
                // Entries with no Mode or with Inherit are skipped; a Mode without Name is stored
                // under the empty string.
                if (mode != PermissionMode.Inherit) {
                    permissions[permission] = mode;
                }
            }
            reader.ReadEndElement();
            XmlPostRead();
        }

        public void XmlPostRead() {
            if (String.IsNullOrEmpty(roleName) && permissions.Keys.Count > 0) {
                RoleName = "Custom";
            }
            // Each rename moves an older dotted key to its new name only when the new name is not
            // already set; if both exist, the old key stays.
            if (HasPermission("Web Module.Identify Users") && !HasPermission("Identify Users")) {
                permissions.Add("Identify Users", permissions["Web Module.Identify Users"]);
                permissions.Remove("Web Module.Identify Users");
            }
            if (HasPermission("Report.View") && !HasPermission("Report")) {
                permissions.Add("Report", permissions["Report.View"]);
                permissions.Remove("Report.View");
            }
            if (HasPermission("Analysis.View") && !HasPermission("Analysis")) {
                permissions.Add("Analysis", permissions["Analysis.View"]);
                permissions.Remove("Analysis.View");
            }
            if (HasPermission("Dynamic Report.View") && !HasPermission("Dynamic Report")) {
                permissions.Add("Dynamic Report", permissions["Dynamic Report.View"]);
                permissions.Remove("Dynamic Report.View");
            }
            if (HasPermission("Web Module.Login") && !HasPermission("Web Module")) {
                permissions.Add("Web Module", permissions["Web Module.Login"]);
                permissions.Remove("Web Module.Login");
            }
            // Whatever was read, including Deny, "Web Module" always ends as Allow.
            if (HasPermission("Web Module")) {
                permissions["Web Module"] = PermissionMode.Allow;
            } else {
                permissions.Add("Web Module", PermissionMode.Allow);
            }
        }

        public void Write(XmlWriter writer) {
            writer.WriteStartElement("Permissions");
            writer.WriteAttributeString("Entity", entity);
            writer.WriteAttributeString("Role", roleName);
            // Children follow the dictionary's enumeration order, and the result reads back
            // through Read, subject to XmlPostRead's changes.
            foreach (string permission in permissions.Keys) {
                writer.WriteStartElement("Permission");
                writer.WriteAttributeString("Name", permission);
                writer.WriteAttributeString("Mode", permissions[permission].ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public void Assign(Permissions permissions) {
            entity = permissions.entity;
            roleName = permissions.roleName;
            // Entries are copied one by one into this object's own dictionary, so unlike the list
            // constructor nothing is shared afterwards.
            this.permissions.Clear();
            foreach (string name in permissions.permissions.Keys) {
                this.permissions[name] = permissions.permissions[name];
            }
        }

        public object Clone() {
            Permissions result = new Permissions();
            result.Assign(this);
            return result;
        }

        public void Merge(Permissions source) {
             // Entries from source overwrite same-named ones, the rest are kept, and entity and
             // role name are left unchanged.
             foreach (string name in source.permissions.Keys) {
                 permissions[name] = source.permissions[name];
             }
         }    
    }


    public class Role : ISyviNiaXml {
        string name;
        Permissions permits;
        bool defaultRole;
        string description = "";

        public Role() {
        }

        public Role(XmlReader reader) {
            Read(reader);
        }

        public Role(string name, string description, bool defaultRole, Permissions permit) {
            this.name = name;
            this.description = description;
            this.permits = permit;
            this.defaultRole = defaultRole;
            // The passed Permissions is changed in place to carry this role's name; permit must
            // not be null.
            permits.RoleName = name;
        }

        public string Name {
            get { return name; }
            set { name = value; }
        }

        public string Description {
            get { return description; }
            set { description = value; }
        }

        public Permissions Permits {
            get { return permits; }
            set { permits = value; }
        }

        public bool DefaultRole {
            get { return defaultRole; }
            set { defaultRole = value; }
        }

        public void Assign(Role roleCopy) {
            name = roleCopy.Name;
            description = roleCopy.Description;
            defaultRole = roleCopy.DefaultRole;
            // Cloning gives the copy its own permission dictionary; this throws if the source has
            // no permits.
            permits = (Permissions) roleCopy.permits.Clone();
        }

        public object Clone() {
            Role result = new Role();
            result.Assign(this);

            return result;
        }

        public void Read(XmlReader reader) {
            bool more;
            for (more = reader.MoveToFirstAttribute(); more; more = reader.MoveToNextAttribute()) {
                switch (reader.Name) {
                    case "Name":
                        name = reader.Value;
                        break;
                    case "Description":
                        Description = reader.Value;
                        break;
                    case "DefaultRole":
                        defaultRole = Boolean.Parse(reader.Value);
                        break;
                }
            }
            // The order matters: attributes first, then the Role start tag, then the nested
            // Permissions element, then the closing Role tag. A Role element must therefore be
            // non-empty and hold one Permissions child.
            reader.ReadStartElement("Role");
            permits = new Permissions(reader);            
            reader.ReadEndElement();
        }

        public void Write(XmlWriter writer) {
            writer.WriteStartElement("Role");
            writer.WriteAttributeString("Name", name);
            writer.WriteAttributeString("Description", Description);
            // bool.ToString writes "True" or "False", which Boolean.Parse in Read accepts.
            writer.WriteAttributeString("DefaultRole", defaultRole.ToString());
            permits.Write(writer);
            writer.WriteEndElement();
        }
    }

    public class PasswordHandler {
        private long salt;

        public PasswordHandler(long salt) {
            this.salt = salt;
        }

        public string Store(string username, string password) {
            // The salt becomes 16 zero-padded lowercase hex digits: 255 gives "00000000000000ff",
            // and a negative salt such as -1 gives "ffffffffffffffff".
            string ssalt = salt.ToString("x16", CultureInfo.InvariantCulture);
            // The username is lowercased with the current culture, so its case does not change the
            // result; the password's case does.
            string hash1 = FilterUtils.MD5(username.ToLower(), ssalt);
            string hash2 = FilterUtils.MD5(password, ssalt);
            // Doubled braces are literal, so the final input is "{*" + hash1 + "*}{*" + hash2 +
            // "*}".
            return FilterUtils.MD5(String.Format("{{*{0}*}}{{*{1}*}}", hash1, hash2), ssalt);
        }

        public bool Validate(string username, string password, string hashed) {
            // The value is recomputed and compared by ordinal string equality, so a match needs
            // the same salt used when storing.
            return Store(username, password) == hashed;
        }
    }
}
