/*
 * Holds an organization chart in memory: a tree of groups under a root group with no name, a flat
 * list of people, and lookups that map names and qualified strings such as "group:/Sales/East" or
 * "person:unique" to those entities. Data comes in through XML Read, through ImportCSV (which
 * builds a separate Organization and then merges it in), or through Merge of another Organization.
 * Two dictionaries keyed by unique name and by name must be refreshed with BuildCache after bulk
 * changes. A case-insensitive name map is built lazily by PrepareMap and dropped by InvalidateMap.
 * ByAccess combines these lookups into the list of people an Access rule reaches, and Modified
 * stamps LastModified so ConversionPending can compare it with LastAliasConversion.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Data.SqlClient;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;

using SyviNia.Library;
using System.Text.RegularExpressions;

namespace SyviNia.Common
{
	public class Organization : ISyviNiaXml {
		/// <summary>
		/// Merge uses Source to decide which existing users belong to the incoming organization and
		/// can be deleted when they no longer appear in it.
		/// </summary>
		public enum Origin { Custom, CSV, Directory }
		/// <summary>
		/// Three flags read by Organization.Merge and Person.Merge; all default to true through
		/// Clear.
		/// </summary>
		public class MergeSettings : ISyviNiaStructuredXml, System.ICloneable {
			/// <summary>
			/// A single mutable instance shared by every caller, so setting its properties changes
			/// it for all of them; Organization.Merge writes to OverwriteUsers and
			/// OverwriteUserDetails when Overwrite is true.
			/// </summary>
			public static readonly MergeSettings DefaultOverwrite = new MergeSettings(true, true, true);

			bool overwrite;
			bool overwriteUsers;
			bool overwriteUserDetails;

			public MergeSettings() {
				Clear();
			}
			public MergeSettings(XmlReader reader) {
				reader.ReadStructured(this);
			}
			public MergeSettings(bool overwrite, bool overwriteUsers, bool overwriteUserDetails) {
				this.overwrite = overwrite;
				this.overwriteUsers = overwriteUsers;
				this.overwriteUserDetails = overwriteUserDetails;
			}

			#region Properties
			public bool Overwrite {
				get { return overwrite; }
				set { overwrite = value; }
			}
			public bool OverwriteUsers {
				get { return overwriteUsers; }
				set { overwriteUsers = value; }
			}
			public bool OverwriteUserDetails {
				get { return overwriteUserDetails; }
				set { overwriteUserDetails = value; }
			}
			#endregion

			#region ISyviNiaXml Members
			public void Clear() {
				overwrite = true;
				overwriteUsers = true;
				overwriteUserDetails = true;
			}
			#endregion

			#region ISyviNiaStructuredXml Members
			public string XmlElement {
				get { return "MergeSettings"; }
			}
			/// <summary>
			/// Resetting to all true before the attributes are read means any attribute missing
			/// from the element stays true.
			/// </summary>
			public void XmlPreRead() {
				Clear();
			}
			public void XmlPostRead() {
			}
			/// <summary>
			/// The third attribute is spelled "OverwriteUsersDetails", the same as in
			/// WriteAttributes, so a round trip works. Boolean.Parse accepts "True" or "False" in
			/// any case and throws on anything else. Unknown attributes are ignored.
			/// </summary>
			public void ReadAttribute(XmlReader reader) {
				switch(reader.Name) {
					case "Overwrite": overwrite = Boolean.Parse(reader.Value); break;
					case "OverwriteUsers": overwriteUsers = Boolean.Parse(reader.Value); break;
					case "OverwriteUsersDetails": overwriteUserDetails = Boolean.Parse(reader.Value); break;
				}
			}
			/// <summary>
			/// bool.ToString gives "True" or "False", which Boolean.Parse in ReadAttribute reads
			/// back.
			/// </summary>
			public void WriteAttributes(XmlWriter writer) {
				writer.WriteAttributeString("Overwrite", overwrite.ToString());
				writer.WriteAttributeString("OverwriteUsers", overwriteUsers.ToString());
				writer.WriteAttributeString("OverwriteUsersDetails", overwriteUserDetails.ToString());
			}
			public void ReadElement(XmlReader reader) {
			}
			public void WriteElements(XmlWriter writer) {
			}
			#endregion

			#region ICloneable Members
			public object Clone() {
				return new MergeSettings(overwrite, overwriteUsers, overwriteUserDetails);
			}
			#endregion
		}

		/// <summary>
		/// Describes who may be reached from an attributed entity; ByAccess turns it into a list of
		/// people.
		/// </summary>
		public class Access : ISyviNiaXml, System.ICloneable {
			bool everybody;
			bool attributed;
			bool specific;
			string[] specificEntities;

			bool managers;
			int managerLevelRestriction;

			/// <summary>
			/// Everybody defaults to true, so a new Access resolves to every user; the empty array
			/// keeps Clone and Write from meeting a null list.
			/// </summary>
			public Access() {
				everybody = true;
				specificEntities = new string[0];
			}
			/// <summary>
			/// This constructor does not run the parameterless one, so a field whose element is
			/// missing from the XML keeps its language default: false, 0 or null, not true or an
			/// empty array.
			/// </summary>
			public Access(XmlReader reader) {
				Read(reader);
			}

			#region Properties
			public bool Everybody {
				get { return everybody; }
				set { everybody = value; }
			}
			public bool Attributed {
				get { return attributed; }
				set { attributed = value; }
			}
			public bool Specific {
				get { return specific; }
				set { specific = value; }
			}
			public string[] SpecificEntities {
				get { return specificEntities; }
				set { specificEntities = value; }
			}
			public bool Managers {
				get { return managers; }
				set { managers = value; }
			}
			public int ManagerLevelRestriction {
				get { return managerLevelRestriction; }
				set { managerLevelRestriction = value; }
			}
			#endregion

			#region ISyviNiaXml Members
			/// <summary>
			/// The reader must sit on the Access element. Each known child is parsed with
			/// bool.Parse or int.Parse, and a value that does not parse throws.
			/// </summary>
			public void Read(XmlReader reader) {
				reader.ReadStartElement();

				// Unknown child elements and other nodes are skipped, so the loop always advances.
				while(reader.NodeType != XmlNodeType.EndElement) {
					switch(reader.Name) {
						case "Everybody": everybody = bool.Parse(reader.ReadElementString("Everybody")); break;
						case "Attributed": attributed = bool.Parse(reader.ReadElementString("Attributed")); break;
						case "Specific": specific = bool.Parse(reader.ReadElementString("Specific")); break;
						case "SpecificEntities": specificEntities = reader.ReadStringArray("SpecificEntities"); break;
						case "Managers": managers = bool.Parse(reader.ReadElementString("Managers")); break;
						case "ManagerLevelRestriction": managerLevelRestriction = int.Parse(reader.ReadElementString("ManagerLevelRestriction")); break;
						default: reader.Skip(); break;
					}
				}

				// Consumes the closing Access tag, leaving the reader on the following node.
				reader.ReadEndElement();
			}

			/// <summary>
			/// Writes the same child names that Read recognises; Read accepts them in any order.
			/// </summary>
			public void Write(XmlWriter writer) {
				writer.WriteStartElement("Access");

				writer.WriteElementString("Everybody", everybody.ToString());
				writer.WriteElementString("Attributed", attributed.ToString());
				writer.WriteElementString("Specific", specific.ToString());

				writer.WriteStringArray("SpecificEntities", specificEntities);

				writer.WriteElementString("Managers", managers.ToString());
				writer.WriteElementString("ManagerLevelRestriction", managerLevelRestriction.ToString());

				writer.WriteEndElement();
			}
			#endregion

			#region ICloneable Members
			/// <summary>
			/// Copies the SpecificEntities array so the clone's list can be replaced element by
			/// element without touching this one; the strings themselves are immutable.
			/// </summary>
			public object Clone() {
				return new Access() {
					Everybody = Everybody,
					Attributed = Attributed,
					Managers = Managers,
					ManagerLevelRestriction = ManagerLevelRestriction,
					Specific = Specific,
					SpecificEntities = (string[])SpecificEntities.Clone()
				};
			}
			#endregion
		}

		/// <summary>
		/// Base for Person and Group. Read and Write give the XML frame: Read calls Clear, opens
		/// ElementName, and hands each child element to the most derived ReadElement, which falls
		/// back to this class for Name and Source and skips anything else.
		/// </summary>
		public abstract class Entity : ISyviNiaXml, IComparable {
			private string name=null;
			private Origin source;

			#region Properties
			/// <summary>
			/// Gets Organization qualified path online by tree descent (which means entities don't physically know who they are related to)
			/// </summary>
			public abstract string Qualified { get; }
			/// <summary>
			/// Gets or sets the true name of the entity
			/// </summary>
			public string Name {
				get { return name; }
				set { name=value; }
			}
			/// <summary>
			/// Gets or sets the source of the entity
			/// </summary>
			public Origin Source {
				get { return source; }
				set { source=value; }
			}
			/// <summary>
			/// Gets the full path representing the entity in the organization hiearchy
			/// </summary>
			public virtual string DisplayPath {
				get { return name; }
			}
			#endregion

			#region IEntity Members

			/// <summary>
			/// Element name used by both Read and Write: "User" for Person and "Group" for Group.
			/// </summary>
			protected abstract string ElementName { get; }

			public override string ToString() {
				return DisplayPath;
			}
			public virtual void Clear() {
				name=null;
				source=Origin.Custom;
			}
			/// <summary>
			/// Calling Clear first means a reused object does not keep values from an earlier read.
			/// </summary>
			public void Read(XmlReader reader) {
				Clear();
				reader.ReadStartElement(ElementName);
				while(reader.NodeType!=XmlNodeType.EndElement) ReadElement(reader);
				reader.ReadEndElement();
			}
			protected virtual void ReadElement(XmlReader reader) {
				switch(reader.Name) {
					case "Name": name=reader.ReadElementString(); break;
					// Enum.Parse throws when the text is not one of Custom, CSV or Directory.
					case "Source": source=(Origin)Enum.Parse(typeof(Origin), reader.ReadElementString()); break;
					default: reader.Skip(); break;
				}
			}
			public void Write(XmlWriter writer) {
				writer.WriteStartElement(ElementName);
				WriteElements(writer);
				writer.WriteEndElement();
			}
			protected virtual void WriteElements(XmlWriter writer) {
				writer.WriteElementString("Name", name);
				writer.WriteElementString("Source", source.ToString());
			}
			#endregion

			#region IComparable Members
			/// <summary>
			/// Culture-sensitive comparison of Name with another Entity's Name. An argument that is
			/// not an Entity fails the cast, and a null Name on this entity throws.
			/// </summary>
			public int CompareTo(object obj) {
				return name.CompareTo(((Entity)obj).name);
			}

			#endregion
		}

		/// <summary>
		/// A user. Manager and Subordinates hold unique names (see UniqueName), and GroupPath lists
		/// group names from the first level under the root down to the user's group, the same shape
		/// as Group.Path.
		/// </summary>
		public class Person : Entity {
			string manager;
			/// <summary>
			/// Rebuilt from every user's Manager by Organization.BuildSubordinates; Person.Merge
			/// and ReadElement also change it.
			/// </summary>
			List<string> subordinates;
			string[] groupPath;
			string distinguishedName;
			string password;
			string login;
			string email;
			List<string> additionalAttributes;
			public Person() {
				manager=null;
				groupPath = new string[0];
				subordinates = new List<string>();
				additionalAttributes = new List<string>();
				password = null;
			}

			#region Properties
			public string Manager {
				get { return manager; }
				set { manager=value; }
			}
			public List<string> Subordinates {
				get { return subordinates; }
			}
			/// <summary>
			/// Trims each element of the caller's array in place before storing that same array, so
			/// {" Sales ", "East"} becomes {"Sales", "East"} for the caller too.
			/// </summary>
			public string[] GroupPath {
				get { return groupPath; }
				set {
					if(value != null)
						for(int i = 0; i < value.Length; i++)
							if(value[i] != null) value[i] = value[i].Trim();
					groupPath=value;
				}
			}
			public string DistinguishedName {
				get { return distinguishedName; }
				set { distinguishedName=value; }
			}
			public string Password {
				get { return password; }
				set { password=value; }
			}
			/// <summary>
			/// The key used by usersByDN, ByUnique and Qualified: DistinguishedName when it is
			/// non-empty, else Name. For example, an empty DN and the Name "Ann" give "Ann".
			/// </summary>
			public string UniqueName {
				get { return distinguishedName != null && distinguishedName != "" ? distinguishedName : Name; }
			}
			/// <summary>
			/// With the example above this gives "person:Ann", which ByQualified strips back to
			/// "Ann" and looks up through ByUnique.
			/// </summary>
			public override string Qualified {
				get { return "person:" + UniqueName; }
			}
			public string Login {
				get { return login; }
				set { login=value; }
			}
			public string Email {
				get { return email; }
				set { email=value; }
			}
			public List<string> AdditionalAttributes {
				get { return additionalAttributes; }
			}
			#endregion

			#region IEntity Members
			/// <summary>
			/// Subordinates are not emptied here, so reading XML into a reused Person appends to
			/// any subordinates it already had.
			/// </summary>
			public override void Clear() {
				base.Clear();

				login=null;
				email=null;
				password=null;

				distinguishedName=null;
				manager=null;

				groupPath=new string[0];
				additionalAttributes.Clear();
			}
			public bool HasSubordinates() {
				return (Subordinates!=null) && (Subordinates.Count>0);
			}
			/// <summary>
			/// Joins the group path and the name; {"Sales", "East"} and "Ann" give "Sales &gt; East
			/// &gt; Ann", and an empty path gives just the name.
			/// </summary>
			public override string DisplayPath {
				get {
					string result="";
					foreach(string item in groupPath) result+=item+" > ";
					return result+Name;
				}
			}

			/// <summary>
			/// When OverwriteUserDetails is set, copies name, login, email, group path (the same
			/// array object) and manager, replaces subordinates with the other person's list and
			/// empties the attribute list. DistinguishedName and Password are never copied. The
			/// attributes of the other person are then added in either case.
			/// </summary>
			public void Merge(Person user, MergeSettings settings) {
				if(settings.OverwriteUserDetails) {
					Name=user.Name;
					login=user.Login;
					email=user.email;

					groupPath=user.groupPath;
					manager=user.manager;
					
					subordinates.Clear();
					subordinates.AddRange(user.subordinates);

					additionalAttributes.Clear();
				}

				// With this person holding {a, b} and the other {b, c}, the result is {b, c} when
				// details are overwritten and {a, b, c} when they are not.
				foreach(string s in user.additionalAttributes)
					if(!additionalAttributes.Contains(s))
						additionalAttributes.Add(s);
			}

			protected override string ElementName {
				get { return "User"; }
			}

			/// <summary>
			/// Both "AssociatedNames" and "AdditionalAttributes" feed the same list, but
			/// WriteElements writes only "AdditionalAttributes". Subordinates and attributes are
			/// appended rather than replaced.
			/// </summary>
			protected override void ReadElement(XmlReader reader) {
				switch(reader.Name) {
					case "Login": login=reader.ReadElementString(); break;
					case "Email": email=reader.ReadElementString(); break;
					case "Manager": manager=reader.ReadElementString(); break;

					case "DistinguishedName": distinguishedName=reader.ReadElementString(); break;

					case "GroupPath": {
							groupPath=reader.ReadStringArray("GroupPath");
							// Trims like the GroupPath setter so names read from XML match the
							// trimmed names that Group.Add and Force store.
							for(int i=0; i<groupPath.Length; i++) groupPath[i]=groupPath[i].Trim();
						} break;
					case "AssociatedNames": additionalAttributes.AddRange(reader.ReadStringArray("AssociatedNames")); break;
					case "AdditionalAttributes": additionalAttributes.AddRange(reader.ReadStringArray("AdditionalAttributes")); break;
					case "Subordinates": subordinates.AddRange(reader.ReadStringArray("Subordinates")); break;

					case "Password": password = reader.ReadElementString(); break;

					default: base.ReadElement(reader); break;
				}
			}
			/// <summary>
			/// Optional strings are written only when non-null, so reading them back leaves absent
			/// ones at the null that Clear set. GroupPath and the two lists are always written,
			/// even when empty.
			/// </summary>
			protected override void WriteElements(XmlWriter writer) {
				base.WriteElements(writer);

				if(login!=null) writer.WriteElementString("Login", login);
				if(email!=null) writer.WriteElementString("Email", email);
				if(distinguishedName!=null) writer.WriteElementString("DistinguishedName", distinguishedName);
				if(manager!=null) writer.WriteElementString("Manager", manager);
				if(password!=null) writer.WriteElementString("Password", password);

				writer.WriteStringArray("GroupPath", groupPath);
				writer.WriteStringArray("AdditionalAttributes", additionalAttributes.ToArray());
				writer.WriteStringArray("Subordinates", subordinates.ToArray());
			}
			#endregion
		}
		/// <summary>
		/// A Person whose Name and DistinguishedName are both the given string, so its UniqueName
		/// and Qualified reflect that string.
		/// </summary>
		public class InvalidPerson : Person {
			public InvalidPerson(string unique) {
				Name = unique;
				DistinguishedName = unique;
			}

		}
		/// <summary>
		/// A node in the group tree. The Organization's root is created with a null name. Children
		/// are kept unique by name through Add, which also sets the parent link that Path,
		/// PathString and DisplayPath climb.
		/// </summary>
		public class Group : Entity {
			public const string Ungrouped = "Ungrouped";
			List<string> attributes = new List<string>();
			/// <summary>
			/// Each entry pairs a manager's qualified string with an icon kind; ContainsManager
			/// compares only the string.
			/// </summary>
			List<GroupManagers> managers = new List<GroupManagers>();
			List<Group> children = new List<Group>();
			/// <summary>
			/// In the private Merge, a target group with this flag set takes managers from the
			/// matching source group even when the overwrite argument is false.
			/// </summary>
			bool overrideManagers;
			Group parent;
			public Group(string name) {
				Name=name;
				OverrideManagers=true;
			}

			#region Properties
			public bool OverrideManagers {
				get { return overrideManagers; }
				set { overrideManagers = value; }
			}
			#endregion

			#region IEntity Members

			protected override string ElementName {
				get { return "Group"; }
			}

			/// <summary>
			/// The root yields its own name only.
			/// </summary>
			public override string DisplayPath {
				get {
					string result=Name;
					Group root=parent;
					while(root!=null && root.Parent!=null) {
						result=root.Name+" > "+result;
						root=root.Parent;
					}
					return result;
				}
			}

			public List<string> Attributes { get { return attributes; } }
			public List<GroupManagers> Managers { get { return managers; } set { managers = value; } }

			/// <summary>Gets a group managers in string array format</summary>
			/// <returns></returns>
			public string[] ManagersList() {
				List<string> result = new List<string>();
				foreach(GroupManagers managers in this.Managers) {
					result.Add(managers.Manager);
				}
				return result.ToArray();
			}

			/// <summary>
			/// Exact, case-sensitive comparison of the manager string; the icon is not compared.
			/// </summary>
			public bool ContainsManager(string qualifiedString) {
				for(int i = 0; i < Managers.Count; i++) {
					if(managers[i].Manager == qualifiedString)
						return true;
				}
				return false;
			}

			/// <summary>
			/// Only the first entry with a matching manager string is removed.
			/// </summary>
			public void RemoveManager(string qualifiedString) {
				int index = -1;
				for(int i = 0; i < Managers.Count; i++) {
					if(managers[i].Manager == qualifiedString) {
						index = i;
						break;
					}
				}
				if(index > -1)
					Managers.RemoveAt(index);
			}

			/// <summary>
			/// Merges by trimmed name. If a child with that name already exists, the given group is
			/// not attached: its managers are appended to the existing child without a duplicate
			/// check, its parent stays unset, and its children and attributes are not carried over.
			/// </summary>
			public void Add(Group group) {
				group.Name=group.Name.Trim();
				Group target=Find(group.Name);
				if(target==null) {
					children.Add(group);
					group.parent=this;
				}
				else if (group.managers != null && group.managers.Count>0) {
					target.Managers.AddRange(group.managers);
				}
			}
			/// <summary>
			/// Removes by reference and clears the parent link even when the group was not a child
			/// of this one.
			/// </summary>
			public void Remove(Group group) {
				children.Remove(group);
				group.parent=null;
			}

			public Group this[int index] {
				get { return children[index]; }
			}
			public int Count {
				get { return children.Count; }
			}

			/// <summary>Gets the parent group of the group</summary>
			public Group Parent {
				get { return parent; }
			}
			/// <summary>Gets the string qualified path of the group in the organization</summary>
			public override string Qualified {
				get {  return "group:" + this.PathString; }
			}
			/// <summary>Gets the path of the group in the organization in List format</summary>
			public string[] Path {
				get { 
					if(parent == null) return new string[0];
					List<string> path = new List<string>();
					path.Add(Name);
					Group temp = parent;
					while(temp.Parent != null) {
						path.Insert(0, temp.Name);
						temp = temp.Parent;
					}
					return path.ToArray();
				}
			}
			/// <summary>Gets the path of the group in the organization in string format</summary>
			public string PathString {
				get { 
					string tempName = Name;
					if(Name != null && Name.Contains("/"))
						tempName = Name.Replace("/", "\\/");
					string result = "/" + tempName;
					Group temp = parent;
					while(temp != null && temp.Name != null) {
						tempName = temp.Name;
						if(temp.Name.Contains("/"))
							tempName = temp.Name.Replace("/", "\\/");
						result = String.Format("/{0}{1}", tempName, result);
						temp = temp.Parent;
					}
					return result;
				}
			}

			/// <summary>
			/// Descends one exact child name at a time from this group; an empty path returns this
			/// group, and a missing step returns null.
			/// </summary>
			public Group ByPath(string[] path) {
				Group target = this;
				foreach(string item in path) {
					if(target==null) break;
					target = target.Find(item);
				}
				return target;
			}

			/// <summary>Extracts a traditional string<c>path</c> into an array removing the "/" seperator and escape characters</summary>
			/// <param name="line">The string path to extract</param>
			/// <returns></returns>
			public static string[] ExtractPath(string line) {
				if(!line.Contains("\\/"))
					return line.Split('/');
				ArrayList values = new ArrayList();
				int startingPoint = 0;
				for(int i = 0; i < line.Length; i++) {
					if(line[i] == '\\') {
						//If we have a backslash
						i++; //moves to the next character in line
						i++; //increments pass next character in line as not to hit '/'
						continue;
					}
					if(line[i] == '/') {
						string read = line.Substring(startingPoint, i - startingPoint);
						values.Add(read);
						startingPoint = i + 1;
					}
				}
				values.Add(line.Substring(startingPoint));
				
				//Checks for any escape characters and brings them back
				for(int j = 0; j < values.Count; j++) {
					if(values[j].ToString().Contains("\\/")) {
						string tempValue = values[j].ToString().Replace("\\/", "/");
						values.RemoveAt(j);
						values.Insert(j, tempValue);
					}
				}
				return (string[])values.ToArray(typeof(string));
			}
			/// <summary>Gets a group object by traversing through the tree down the path to the group</summary>
			/// <param name="path">Passes the path as a string instead of as an array</param>
			/// <returns>Group Object</returns>
			public Group ByPath(string path) {
				string[] pieces = ExtractPath(path);

				//Get the group pointer until it is null
				Group target = this;
				foreach(string item in pieces) {
					if(target == null) break;
					if(item == "") {
						//Root of organization chart group
						while(target.Parent != null)
							target = target.Parent;
					}
					else
						target = target.Find(item);
					if(target == null)
						return null;
				}
				return target;
			}
			/// <summary>
			/// Searches direct children only and returns the first with exactly this name.
			/// </summary>
			public Group Find(string name) {
				foreach(Group item in this) {
					if(item.Name==name) return item;
				}
				return null;
			}
			public IEnumerator GetEnumerator() {
				return children.GetEnumerator();
			}
			#endregion

			/// <summary>
			/// Resets the name to null through base.Clear, so a group read from XML takes its name
			/// only from the Name element. The parent link is kept.
			/// </summary>
			public override void Clear() {
				base.Clear();
				children.Clear();
				attributes.Clear();
				managers.Clear();

				OverrideManagers = true;
			}
			/// <summary>
			/// Nested Groups are read recursively and attached with Add, so same-named siblings in
			/// the XML collapse into one, as described for Add.
			/// </summary>
			protected override void ReadElement(XmlReader reader) {
				switch(reader.Name) {
					case "Groups": {
							if(reader.IsEmptyElement) {
								children.Clear();
								reader.ReadStartElement("Groups");
							} else {
								reader.ReadStartElement("Groups");
								while(reader.NodeType!=XmlNodeType.EndElement) {
									Group group=new Group("");
									group.Read(reader);
									this.Add(group);
								}
								reader.ReadEndElement();
							}
						}break;
					case "OverrideManagers": OverrideManagers=reader.ReadBoolean(true); break;
					case "Attributes": attributes.AddRange(reader.ReadArray<string>("Attributes")); break;
					// Expects alternating Manager and Icon elements; a pair is stored only when
					// its Icon arrives after a non-empty Manager, and duplicate manager strings
					// are skipped. Enum.Parse throws on an unknown icon name.
					case "GroupManagers": {
							//don't clear managers as we could be supplementing existing ones.
							reader.ReadStartElement("GroupManagers");

							string manager = "";
							GroupManagers.IconType icon = GroupManagers.IconType.MANAGER;
							//We need to add them to the authorized managers list
							while(reader.NodeType != XmlNodeType.EndElement) {
								switch(reader.Name) {
									case "Manager": manager = reader.ReadElementString("Manager"); break;
									case "Icon": 
										icon = (GroupManagers.IconType)Enum.Parse(typeof(GroupManagers.IconType), reader.ReadElementString("Icon"));
										if(manager != "") {
											if(!ContainsManager(manager))
												Managers.Add(new GroupManagers(manager, icon));
											manager = "";
										}
										break;
									default: reader.Skip(); break;
								}
							}

							reader.ReadEndElement();
						}break;
					default: base.ReadElement(reader);break;
				}
			}
			/// <summary>
			/// Writes Name and Source, then Attributes and GroupManagers only when non-empty, then
			/// OverrideManagers, then child groups. Managers come out as alternating Manager and
			/// Icon elements, the order ReadElement pairs them in.
			/// </summary>
			protected override void WriteElements(XmlWriter writer) {
				base.WriteElements(writer);

				if(attributes.Count > 0)
					writer.WriteArray<string>("Attributes",attributes.ToArray());
				if(Managers.Count > 0) {
					writer.WriteStartElement("GroupManagers");
					foreach(GroupManagers managers in Managers) {
						writer.WriteElementString("Manager", managers.Manager.ToString());
						writer.WriteElementString("Icon", managers.Icon.ToString());
					}
					writer.WriteEndElement();
				}
				

				writer.WriteElementString("OverrideManagers", OverrideManagers.ToString());

				writer.WriteStartElement("Groups");

				foreach(Group group in children) group.Write(writer);
				writer.WriteEndElement();
			}

			/// <summary>
			/// Walks the path from this group, creating each missing level with a trimmed name, and
			/// returns the deepest group; an empty path returns this group. Under a root holding
			/// only Sales, {"Sales", " East "} adds East under Sales.
			/// </summary>
			public Group Force(string[] path) {
				Group target=this;
				for(int i=0; i<path.Length; i++) {
					Group temp=target.Find(path[i].Trim());
					if(temp==null) {
						temp=new Group(path[i].Trim());
						target.Add(temp);
					}
					target=temp;
				}
				return target;
			}
			/// <summary>
			/// Walks source children in reverse, finds or creates the matching group by path,
			/// unions attributes, and recurses into each matched or created group.
			/// </summary>
			private void Merge(Group targetRoot, Group sourceRoot, Group source, bool overwriteGroupManagers) {
				for(int i=source.Count-1; i>-1; i--) {
					Group node=source[i];

					for(int j=0; j<node.Path.Length; j++) node.Path[j]=node.Path[j].Trim();

					// The target is resolved from the target root by the source node's full path,
					// so the match is by names rather than by object.
					Group target=targetRoot.ByPath(node.Path);
					bool isNew=target==null;
					// Source children always have a parent, so their Path has at least one element
					// and its last element is the node's own name.
					if(isNew) target=new Group(node.Path[node.Path.Length-1]);

					foreach(string attribute in node.Attributes) {
						if(!target.Attributes.Contains(attribute)) target.Attributes.Add(attribute);
					}

					// When the overwrite argument is set, the target's OverrideManagers is also
					// set to true. Managers are cloned so the two trees do not share GroupManagers
					// objects.
					if(target.OverrideManagers || overwriteGroupManagers) {

						if (overwriteGroupManagers)
							target.OverrideManagers = overwriteGroupManagers;

						foreach (GroupManagers manager in node.Managers) {
							if (!target.ContainsManager(manager.Manager))
								target.Managers.Add(manager.Clone());
						}
					}

					// A new group is attached under this group, which is the target counterpart of
					// source's parent, before recursing into it.
					if(isNew) {
						this.Add(target);
					}
					target.Merge(targetRoot, sourceRoot, node, overwriteGroupManagers);
				}

				// With overwrite set, direct children of this group whose path no longer exists in
				// the source tree are dropped, together with their subtrees.
				if(overwriteGroupManagers) {
					for(int i=children.Count-1; i>-1; i--) {
						Group child=children[i];
						if (sourceRoot.ByPath(child.Path) == null)
							children.RemoveAt(i);
					}
				}
			}
			public void Merge(Group source, bool overwriteGroupManagers) {
				this.Merge(this, source, source, overwriteGroupManagers);
			}

			/// <summary>
			/// Takes the first length elements, padding with "" if length exceeds the original:
			/// ({"A","B","C"}, 2) gives {"A","B"} and ({"A"}, 3) gives {"A","",""}. A null array or
			/// negative length gives an empty array.
			/// </summary>
			public static string[] PartialPath(string[] original, int length) {
				if(original==null || length<0) return new string[0];
				string[] partial=new string[length];
				for(int i=0; i<partial.Length; i++)
					partial[i]=i<original.Length?original[i]:"";
				return partial;
			}
		}

		/// <summary>
		/// A group manager entry: the manager's qualified string and the kind of icon to show,
		/// MANAGER, CSV (set by CSV import) or AUTO.
		/// </summary>
		public class GroupManagers {
			string manager;
			IconType icon;

			public enum IconType { MANAGER, CSV, AUTO }

			public GroupManagers(string manager) {
				Manager = manager;
				Icon = IconType.MANAGER;
			}
			public GroupManagers(string manager, IconType icon) {
				Manager = manager;
				Icon = icon;
			}

			/// <summary>
			/// MemberwiseClone copies a string reference and an enum value, so the copy can be
			/// changed without affecting the original.
			/// </summary>
			public GroupManagers Clone() {
				return (GroupManagers)MemberwiseClone();
			}

			/// <summary>The manager's qualified string path</summary>
			public string Manager {
				get { return manager; }
				set { manager = value; }
			}
			/// <summary>The icon that the manager should have displayed next to them</summary>
			public IconType Icon {
				get { return icon; }
				set { icon = value; }
			}
		}

		int blankGroupings;
		Group groups;
		List<Person> users=new List<Person>();
		/// <summary>
		/// Both dictionaries use the default case-sensitive comparer. Add keeps the first user for
		/// a key, while BuildCache lets the later user in the list win.
		/// </summary>
		Dictionary<string, Person> usersByDN = new Dictionary<string,Person>();
		Dictionary<string, Person> usersByName = new Dictionary<string,Person>();
		/// <summary>
		/// Filled from the CSV "Grouping" row or the XML, and joined without duplicates on a
		/// non-overwriting merge.
		/// </summary>
		string[] groupAliases;
		string[] missingManagers;
		Origin source;
		DateTime lastModified, lastAliasConversion;
		/// <summary>
		/// Case-insensitive under the current culture, so "ann" finds an entry added as "Ann". It
		/// stays empty until PrepareMap fills it.
		/// </summary>
		Dictionary<string, Entity> entityMap = new Dictionary<string, Entity>(StringComparer.Create(CultureInfo.CurrentCulture, true));

		public Organization() {
			entityMap = new Dictionary<string, Entity>(StringComparer.Create(CultureInfo.CurrentCulture, true));
			users=new List<Person>();
			usersByDN=new Dictionary<string, Person>();
			usersByName = new Dictionary<string, Person>();

			// The root has a null name; PathString, DisplayPath and Path rely on this to know
			// where the tree ends.
			groups=new Group(null);
			groupAliases = new string[0];
			missingManagers = new string[0];
			blankGroupings=0;
		}
		public Organization(XmlReader reader) : this() {
			Read(reader);
		}

		#region Properties
		public int BlankGroupings {
			get { return blankGroupings; }
			set { blankGroupings=value; }
		}

		public Group Groups { get { return groups; } }
		public List<Person> Users { get { return users; } }
		public string[] GroupAliases {
			get { return groupAliases; }
			set {
				groupAliases=value;
				Modified();
			}
		}
		public string[] MissingManagers {
			get { return missingManagers; }
			set { missingManagers=value; }
		}
		public Origin Source {
			get { return source; }
			set { source=value; }
		}
		public DateTime LastModified {
			get { return lastModified; }
			set { lastModified=value; }
		}
		public DateTime LastAliasConversion {
			get { return lastAliasConversion; }
			set { lastAliasConversion=value; }
		}
		/// <summary>
		/// False while the organization has never been modified; otherwise true when the last alias
		/// conversion is older than the last modification.
		/// </summary>
		public bool ConversionPending {
			get { return lastModified!=DateTime.MinValue && lastAliasConversion<lastModified; }
		}
		#endregion

		/// <summary>
		/// Uses local time.
		/// </summary>
		public void Modified() {
			LastModified=System.DateTime.Now;
		}
		/// <summary>
		/// Rebuilds both dictionaries from the user list. Merge, Read and ImportCSV call it after
		/// bulk changes, because ByUnique, ByQualified and BuildSubordinates read from these
		/// dictionaries.
		/// </summary>
		public void BuildCache() {
			usersByDN.Clear();
			usersByName.Clear();
			foreach(Person user in users) {
				usersByDN[user.UniqueName] = user;
				usersByName[user.Name] = user;
			}
		}

		/// <summary>
		/// Runs only when the map is empty. Each user is keyed by login, email, name and every
		/// additional attribute, and group attributes are added afterwards, so on a key clash the
		/// group or the later user wins.
		/// </summary>
		public void PrepareMap() {
			if(entityMap.Count==0) {
				foreach(Person user in users) {
					if(user.Login != null && user.Login != "") entityMap[user.Login]=user;
					if(user.Email != null && user.Email != "") entityMap[user.Email]=user;
					if(user.Name != null && user.Name != "") entityMap[user.Name]=user;
					foreach(string item in user.AdditionalAttributes) {
						if(item != null && item != "") entityMap[item] = user;
					}
				}
				this.RecursePrepareMap(groups);
			}
		}
		/// <summary>
		/// Depth-first over the whole tree, the root included.
		/// </summary>
		private void RecursePrepareMap(Group node) {
			foreach(string item in node.Attributes) {
				if(item != null && item != "") entityMap[item] = node;
			}
			foreach(Group item in node)
				this.RecursePrepareMap(item);
		}
		/// <summary>
		/// Add, Delete, Merge, Clear and Read call this so the next ByAssociatedName rebuilds the
		/// map from current data.
		/// </summary>
		public void InvalidateMap() {
			entityMap.Clear();
		}

		public Entity ByAssociatedName(string name) {
			PrepareMap();
			if(!entityMap.ContainsKey(name))
				return null;
			return entityMap[name];
		}

		/// <summary>
		/// Null or empty gives null, an unknown entity gives the input string back, and a known one
		/// gives its DisplayPath.
		/// </summary>
		public string EntityString(string qualified) {
			if(qualified == null || qualified == "")
				return null;

			Entity node = ByQualified(qualified);
			if(node == null) // If the entity was not found just display the qualified string again
				return qualified;
			return node.DisplayPath;
		}
		/// <summary>
		/// More than one entry gives a count such as "3 users or groups"; {0:n0} uses the current
		/// culture's digit grouping, so 1200 shows as "1,200" under en-US. A single entry is shown
		/// through the overload above.
		/// </summary>
		public string EntityString(string[] list) {
			if(list == null)
				return null;
			if(list.Length == 0)
				return null;
			if(list.Length > 1)
				return String.Format("{0:n0} users or groups", list.Length);
			return EntityString(list[0]);
		}
		public string EntityString(List<string> list) {
			return EntityString(list.ToArray());
		}
		/// <summary>
		/// Appends the user, keeps the first user already cached for its unique name or name,
		/// creates the user's group path in the tree, and drops the name map.
		/// </summary>
		public void Add(Person user) {
			users.Add(user);
			if(!usersByDN.ContainsKey(user.UniqueName))
				usersByDN.Add(user.UniqueName, user);
			if(!usersByName.ContainsKey(user.Name))
				usersByName.Add(user.Name, user);
			Force(user.GroupPath);
			InvalidateMap();
			Modified();
		}
		/// <summary>
		/// Removes the user's qualified string from the managers of the root's direct children,
		/// unlinks the user from its manager's subordinates, clears Manager on each subordinate,
		/// drops the cache entries and prunes groups the user leaves empty.
		/// </summary>
		public void Delete(Person user) {
			users.Remove(user);

			foreach(Group group in this.Groups) {
				group.RemoveManager(user.Qualified);
			}

			Entity manager = this.ByUnique(user.Manager);
			if(manager != null && manager is Person) {
				Person realManager = (Person)manager;
				if(realManager.Subordinates.Contains(user.UniqueName))
					realManager.Subordinates.Remove(user.UniqueName);
			}

			foreach(string unique in user.Subordinates) {
				Person subordinate=ByUnique(unique);
				if(subordinate!=null) subordinate.Manager=null;
			}
			if(usersByDN.ContainsKey(user.UniqueName))
				usersByDN.Remove(user.UniqueName);
			if(usersByName.ContainsKey(user.Name))
				usersByName.Remove(user.Name);
			Prune(user.GroupPath);
			InvalidateMap();
			Modified();
		}
		/// <summary>
		/// Lists each distinct Manager value that ByUnique cannot resolve, so the unique-name cache
		/// must be current when it runs.
		/// </summary>
		private void CheckforMissingManagers() {
			List<string> missingList = new List<string>();
			foreach(Person user in users) {
				if(user.Manager != null && user.Manager != "" && ByUnique(user.Manager) == null){
					if(!missingList.Contains(user.Manager))
						missingList.Add(user.Manager);
				}
			}
			this.missingManagers = missingList.ToArray();
		}
		/// <summary>
		/// With Overwrite set, this organization is cleared and the passed settings are changed so
		/// users and their details are overwritten too; otherwise group aliases are joined. Groups
		/// are merged, then each incoming user is either added as the same object or merged into
		/// the matching user found by qualified string. Subordinates, caches and the name map are
		/// rebuilt at the end.
		/// </summary>
		public void Merge(Organization sourceOrganization, MergeSettings mergeSettings) {
			source=sourceOrganization.Source;
			if(mergeSettings.Overwrite) {
				Clear();

				mergeSettings.OverwriteUserDetails=true;
				mergeSettings.OverwriteUsers=true;
				groupAliases = sourceOrganization.groupAliases;

			} else {
				List<string> aliases=new List<string>(groupAliases);

				foreach(string a in sourceOrganization.groupAliases) {
					if(!aliases.Contains(a)) aliases.Add(a);
				}

				groupAliases=aliases.ToArray();
			}
			this.groups.Merge(sourceOrganization.groups, mergeSettings.Overwrite);

			foreach(Person sub in sourceOrganization.users) {
				// Add updates the unique-name cache, so a later incoming user with the same unique
				// name in this loop is merged into the one just added.
				Person original=(Person)ByQualified(sub.Qualified);
				if(original==null) {
					Add(sub);
				} else {
					original.Merge(sub, mergeSettings);
				}
			}

			if(!mergeSettings.Overwrite && mergeSettings.OverwriteUsers) { // if we'd be disowning users about to be overwritten, don't bother removing them first cause they're coming straight back..
				// Runs backwards because Delete removes entries from this list.
				for(int i=users.Count-1; i>-1; i--) {
					// The lookup in the incoming organization depends on its caches having been
					// built; ImportCSV calls BuildCache on it before merging.
					if(users[i].Source==sourceOrganization.Source && sourceOrganization.ByQualified(users[i].Qualified)==null) {
						Delete(users[i]);
					}
				}
			}

			this.BuildSubordinates();
			this.BuildCache();
			this.InvalidateMap();
			this.Modified();
			this.CheckforMissingManagers();
		}
		/// <summary>
		/// BlankGroupings is left as it is.
		/// </summary>
		public void Clear() {
			source=Origin.Custom;
			lastModified=DateTime.MinValue;
			lastAliasConversion=DateTime.MinValue;

			InvalidateMap();

			users.Clear();
			usersByDN.Clear();
			usersByName.Clear();

			this.groups.Clear();
			this.groupAliases = new string[0];
			this.missingManagers = new string[0];
		}
		/// <summary>
		/// Resolves from the root, so "/Sales/East" and "Sales/East" reach the same group.
		/// </summary>
		public Group ByGroupPath(string groupPath) {
			return this.groups.ByPath(groupPath);
		}
		public Person ByUserName(string name) {
			if(name!=null) {
				Person target;
				if (usersByName.TryGetValue(name, out target)) return target;
			}
			return null;
		}
		public Person ByUnique(string unique) {
			if(unique!=null) {
				Person target;
				if (usersByDN.TryGetValue(unique, out target)) return target;
			}
			return null;
		}
		/// <summary>
		/// "group:/Sales" resolves as a group path and "person:Ann" as the unique name "Ann"; a
		/// string without either prefix is tried as a unique name. The ordinal prefix test is
		/// case-sensitive, so "Group:" is not recognised.
		/// </summary>
		public Entity ByQualified(string qualified) {
			if(qualified==null) return null;
			if(qualified.StartsWith("group:", StringComparison.Ordinal)) return ByGroupPath(qualified.Substring(6));
			else if(qualified.StartsWith("person:", StringComparison.Ordinal)) return ByUnique(qualified.Substring(7));
			else return ByUnique(qualified);
		}
		/// <summary>
		/// Expands groups to every member of their subtree, drops unknown entries and returns each
		/// person once, keyed by qualified string.
		/// </summary>
		public Person[] PeopleByQualified(string[] qualifiedEntities) {
			Dictionary<string, Person> result=new Dictionary<string, Person>();
			foreach(string q in qualifiedEntities) {
				Entity entity=ByQualified(q);
				if(entity is Person) {
					if(!result.ContainsKey(entity.Qualified)) result.Add(entity.Qualified, (Person)entity);
				} else if(entity is Group) {
					foreach(Person person in ByGroupMembership((Group)entity, true)) {
						if(!result.ContainsKey(person.Qualified)) result.Add(person.Qualified, person);
					}
				}
			}
			return new List<Person>(result.Values).ToArray();
		}

		public Person[] ByGroupMembership(Group group) { return ByGroupMembership(group, false); }
		/// <summary>
		/// The recursive form uses StringArrayComparer.IsEqualPartial on the group's Path and each
		/// user's GroupPath; the other form uses IsEqual.
		/// </summary>
		public Person[] ByGroupMembership(Group group, bool recursive) {
			List<Person> result=new List<Person>();
			foreach(Person item in users)
				if(recursive ? StringArrayComparer.IsEqualPartial(group.Path, item.GroupPath) : StringArrayComparer.IsEqual(group.Path, item.GroupPath))
					result.Add(item);
			return result.ToArray();
		}

		/// <summary>
		/// Everybody returns all users and ignores the other settings. Otherwise the attributed
		/// entity contributes: for a group, its managers when Attributed is set, and its ancestors'
		/// managers when Managers is set too; for a person, itself and its manager chain. Specific
		/// entries are added last. Each person appears once, in the order first reached.
		/// </summary>
		public Person[] ByAccess(string attributed, Access access) {
			List<Person> islanded=new List<Person>();
			if(access.Everybody) {
				islanded.AddRange(users);
			} else {
				Entity node=ByQualified(attributed);
				if(node!=null) {
					if(node is Group) {
						Group group=(Group)node;
						if(access.Attributed) {
							foreach(GroupManagers manager_icon_pair in group.Managers) {
								Entity manager=ByQualified(manager_icon_pair.Manager);
								if(manager!=null && manager is Person && !islanded.Contains((Person)manager)) islanded.Add((Person)manager);
							}
							if(access.Managers) {
								int manager_levels=access.ManagerLevelRestriction;
								// Each step finds the parent again by qualified path and climbs to
								// its Parent; the root is included. A restriction of 0 climbs to
								// the top, otherwise one level is counted per ancestor: with 2 on
								// Sales > East > North, East and Sales are visited and the root is
								// not.
								for(Group parent=group.Parent; parent!=null && (access.ManagerLevelRestriction==0 || manager_levels>0); parent=((Group)ByQualified(parent.Qualified)).Parent) {
									foreach(GroupManagers manager_icon_pair in parent.Managers) {
										Entity manager=ByQualified(manager_icon_pair.Manager);
										if(manager!=null && manager is Person && !islanded.Contains((Person)manager)) islanded.Add((Person)manager);
									}
									if(access.ManagerLevelRestriction != 0) {
										manager_levels--;
									}
								}
							}
						}
					} else if(node is Person) {
						if(access.Attributed && !islanded.Contains((Person)node)) islanded.Add((Person)node);
						if(access.Managers) {
							int manager_levels=access.ManagerLevelRestriction;
							// Walks up the manager chain through ByQualified; the chain ends when
							// a manager is empty, unknown or already listed, and a restriction of
							// 0 walks it to the top.
							for(Person p=(Person)ByQualified(((Person)node).Manager); p!=null && !islanded.Contains(p) && (access.ManagerLevelRestriction==0 || manager_levels>0); p=(Person)ByQualified(p.Manager)) {
								if(!islanded.Contains(p)) islanded.Add(p);
								// With a restriction of 1, only the direct manager is added before
								// the count reaches 0 and the loop stops.
								if(access.ManagerLevelRestriction != 0) {
									manager_levels--;
								}
							}
						}
					}
				}
				// A specific person is added directly; a specific group adds every member of its
				// subtree and its own managers, but not the managers of its ancestors.
				if(access.Specific) {
					foreach(string specific in access.SpecificEntities) {
						Entity specified=ByQualified(specific);
						if(specified!=null) {
							if(specified is Person) {
								if(!islanded.Contains((Person)specified)) islanded.Add((Person)specified);

							} else if(specified is Group) {

								Group group=(Group)specified;
								foreach(Person person in ByGroupMembership(group, true)) {
									if(!islanded.Contains(person)) islanded.Add(person);
								}
								foreach(GroupManagers manager_icon_pair in group.Managers) {
									Entity manager=ByQualified(manager_icon_pair.Manager);
									if(manager!=null && manager is Person && !islanded.Contains((Person)manager)) islanded.Add((Person)manager);
								}
							}
						}
					}
				}
			}
			return islanded.ToArray();
		}
		/// <summary>
		/// Exact group-path match only, so members of subgroups are not included.
		/// </summary>
		private Person[] GetGroupMembers(Group group) {
			List<Person> result=new List<Person>();
			string[] groupArray = group.Path;
			foreach(Person item in users)
				if(StringArrayComparer.IsEqual(item.GroupPath, groupArray))
					result.Add(item);
			return result.ToArray();
		}

		/// <summary>
		/// Clears every list first so that removed or reassigned managers leave no stale entries.
		/// It then resolves each non-empty Manager through ByUnique, so the unique-name cache must
		/// be current before this runs.
		/// </summary>
		public void BuildSubordinates() {

			//Clears all the subordinates
			foreach(Person user in users) {
				user.Subordinates.Clear();
			}

			//Adds all the subordinates
			foreach(Person user in users) {
				if(user.Manager != null && user.Manager != "") {
					Person manager = ByUnique(user.Manager);
					if(manager != null)
						manager.Subordinates.Add(user.UniqueName);
				}
			}

			Modified();
		}

		private void Force(string[] path) {
			this.groups.Force(path);
			Modified();
		}
		/// <summary>
		/// Starting at the given path, removes each group that no user's GroupPath still matches
		/// through ByGroupMembership, then moves up one level. It stops at the first missing group
		/// or still-populated group, and returns before calling Modified in those cases. With
		/// {"Sales", "East"} and nobody left in either, East and then Sales are removed.
		/// </summary>
		public void Prune(string[] path) {
			string[] tempPath = path;
			while(tempPath.Length != 0) {
				Group group = this.groups.ByPath(tempPath);
				if(group == null)
					return; //no logical path error
				if(ByGroupMembership(tempPath, false).Length != 0)
					return;
				group.Parent.Remove(group);
				tempPath = Group.PartialPath(tempPath, tempPath.Length - 1);
			}
			Modified();
		}
		/// <summary>
		/// Every user is tested with StringArrayComparer.IsEqualPartial against the given path; the
		/// partial argument is not read.
		/// </summary>
		public Person[] ByGroupMembership(string[] path, bool partial) {
			List<Person> result=new List<Person>();
			foreach(Person item in users)
				if(StringArrayComparer.IsEqualPartial(path, item.GroupPath))
					result.Add(item);
			return result.ToArray();
		}

		/// <summary>
		/// Creates or overwrites the file with a header line stamped with the local time, a blank
		/// line, and one missing manager per line.
		/// </summary>
		public void ExportMissingManagers(string filename) {
			using(Stream stream = File.Create(filename)) {
				using(StreamWriter writer=new StreamWriter(stream)) {
					writer.WriteLine("Missing Managers as at: " + DateTime.Now);
					writer.WriteLine();
					foreach(string item in this.MissingManagers) {
						writer.WriteLine(item);
					}
				}
			}
		}

		/// <summary>
		/// A backslash makes the following character literal, each separator ends a trimmed piece,
		/// and a trailing empty piece is not added. "Sales/R\/D" gives {"Sales", "R/D"}, "a/" gives
		/// {"a"}, and an empty string gives an empty array.
		/// </summary>
		private string[] EscapedSplit(string input, char separator) {
			List<string> result = new List<string>();
			StringBuilder builder = new StringBuilder();
			for(int i = 0; i < input.Length; i++) {
				if(input[i] == '\\') {
					if(++i >= input.Length) break;
				} else if(input[i] == separator) {
					result.Add(builder.ToString().Trim());
					builder.Length = 0;
					if(++i >= input.Length) break;
				}
				builder.Append(input[i]);
			}
			if(builder.Length>0) result.Add(builder.ToString().Trim());
			return result.ToArray();
		}
		public Organization ImportCSV(string filename, MergeSettings mergeSettings) {
			using(Stream stream=File.OpenRead(filename)) {
				return ImportCSV(stream, mergeSettings);
			}
		}
		/// <summary>
		/// Reads rows of four kinds: "Grouping", "GroupAttributes", "GroupManagers" and person rows
		/// with at least six columns; the "Name" header row and rows with an empty first column are
		/// skipped. It builds a separate Organization from the rows, merges that into this one, and
		/// returns the separate one. Disposing the StreamReader also closes the stream.
		/// </summary>
		public Organization ImportCSV(Stream stream, MergeSettings mergeSettings) {
			using(StreamReader reader=new StreamReader(stream)) {
				Organization organization=new Organization();
				organization.Source=Origin.CSV;
				string line;
				while((line=reader.ReadLine())!=null) {
					string[] args=StringSupport.ExtractQuotes(line, ",", false);
					if(args.Length==0) continue;

					switch(args[0]) {
						case "Grouping": {
								if(args.Length<2) break;
								// The setter also stamps the imported organization as modified.
								organization.GroupAliases=this.EscapedSplit(args[1], '/');

							} break;
						case "GroupAttributes": {
								if(args.Length<3) break;

								string[] path=this.EscapedSplit(args[1], '/');

								Group node=organization.Groups.Force(path);
								for(int i=2; i<args.Length; i++) {
									// Every column after the path may hold several values
									// separated by unescaped commas, the inverse of ArrayString
									// with ','.
									foreach(string attribute in this.EscapedSplit(args[i], ',')) {
										if(attribute.Length>0 && !node.Attributes.Contains(attribute)) node.Attributes.Add(attribute);
									}
								}
							} break;
						case "GroupManagers": {
								if(args.Length<3) break;

								string[] path = this.EscapedSplit(args[1], '/');
								Group node = organization.Groups.Force(path);

								for (int i=2; i<args.Length; i++) {
									foreach (string manager in this.EscapedSplit(args[i], ',')) {
										if (manager.Length>0 && !node.ContainsManager(manager)) {
											node.Managers.Add(new GroupManagers(manager,GroupManagers.IconType.CSV));
										}
									}
								}
							}break;
						default: {
								if(args[0]=="" || args[0]=="Name" || args.Length<6) break;

								Person person=new Person();
								person.Source=Origin.CSV;

								person.Name=args[0];

								person.DistinguishedName=args[1];
								// An empty manager column becomes null, so CheckforMissingManagers
								// does not list it.
								person.Manager=args[2]!="" ? args[2] : null;
								person.GroupPath=this.EscapedSplit(args[3], '/');
								person.Login=args[4];
								person.Email=args[5];
								for(int i=6; i<args.Length; i++) {
									foreach(string attribute in this.EscapedSplit(args[i], ',')) {
										if(attribute.Length>0 && !person.AdditionalAttributes.Contains(attribute)) person.AdditionalAttributes.Add(attribute);
									}
								}
								
								organization.Groups.Force(person.GroupPath);

								organization.Add(person);

							} break;
					}
				}
				// Merge resolves incoming users through this organization's caches, so these are
				// built before merging.
				organization.BuildSubordinates();
				organization.BuildCache();
				organization.InvalidateMap();
				this.Merge(organization, mergeSettings);
				return organization;
			}
		}
		public void ExportCSV(string filename) {
			using(Stream stream=File.Create(filename)) {
				this.ExportCSV(stream);
			}
		}

		/// <summary>
		/// Escapes backslashes, then the separator, before joining: {"Sales", "R/D"} with '/' gives
		/// "Sales/R\/D", which EscapedSplit reads back.
		/// </summary>
		string ArrayString(string[] path, char separator) {
			return this.ArrayString(path, separator, false);
		}
		/// <summary>
		/// When quoted is true, each item is also wrapped in double quotes with inner quotes
		/// escaped by a backslash.
		/// </summary>
		private string ArrayString(string[] path, char separator, bool quoted) {
			StringBuilder result=new StringBuilder();
			foreach(string item in path) {
				if(quoted) result.Append('"');

				string cooked=item.Replace("\\", "\\\\").Replace(separator.ToString(), "\\"+separator);
				if(quoted) cooked=cooked.Replace("\"", "\\\"");
				result.Append(cooked);

				if(quoted) result.Append('"');
				result.Append(separator);
			}
			// Drops the separator after the last item; an empty array gives "".
			if(result.Length>0) result.Length--;
			return result.ToString();
		}
		/// <summary>
		/// Writes the layout ImportCSV reads: the Grouping row, group attribute and manager rows, a
		/// blank line, a header row that import skips because its first column is "Name", then one
		/// row per person.
		/// </summary>
		public void ExportCSV(Stream stream) {
			using(StreamWriter writer=new StreamWriter(stream)) {
				writer.WriteLine("Grouping,\""+ArrayString(groupAliases, '/')+"\"");
				RecurseExportCSVGroupAttributes(writer, groups);
				writer.WriteLine();
				writer.WriteLine("Name,Unique,ManagerUnique,Group,Login,Email,Additional");
				foreach(Person person in users) {
					writer.WriteLine(
						"\""+person.Name+"\""
						+",\""+person.DistinguishedName+"\""
						+",\""+person.Manager+"\""
						+",\""+ArrayString(person.GroupPath, '/')+"\""
						+",\""+person.Login+"\""
						+",\""+person.Email+"\""
						+",\""+ArrayString(person.AdditionalAttributes.ToArray(), ',')+"\"");
				}
			}
		}
		/// <summary>
		/// Depth-first; the root is skipped because its Path is empty, and a group writes a row
		/// only for attributes or managers it actually has.
		/// </summary>
		void RecurseExportCSVGroupAttributes(StreamWriter writer, Group group) {
			if(group.Path.Length != 0) {
				if(group.Attributes.Count > 0) {
					writer.WriteLine(
						"GroupAttributes"
						+",\"" + ArrayString(group.Path, '/')+"\""
						+",\"" + ArrayString(group.Attributes.ToArray(), ',')+"\"");
				}

				if(group.Managers.Count > 0) {
					writer.WriteLine(
						"GroupManagers"
						+ ",\"" + ArrayString(group.Path, '/') + "\""
						+ ",\"" + ArrayString(group.ManagersList(), ',') + "\"");
				}
			}
			foreach(Group node in group) this.RecurseExportCSVGroupAttributes(writer, node);
		}

		/// <summary>
		/// The reader must sit on the Organization element. State is cleared after the start tag is
		/// consumed. The timestamps are kept in locals and assigned after the loop because Add
		/// calls Modified and would otherwise overwrite the stored LastModified with the current
		/// time.
		/// </summary>
		public void Read(XmlReader reader) {
			reader.ReadStartElement();
			this.Clear();
			DateTime modified=DateTime.MinValue, aliasConversion=DateTime.MinValue;
			bool missingLoaded = false;
			while(reader.NodeType != XmlNodeType.EndElement) {
				switch(reader.Name) {
					case "Source": source=(Origin)Enum.Parse(typeof(Origin), reader.ReadElementString("Source")); break;
					case "LastModified": modified=reader.ReadDateTime("LastModified",DateTime.MinValue); break;
					case "LastAliasConversion": aliasConversion=reader.ReadDateTime("LastAliasConversion",DateTime.MinValue); break;
					case "GroupAliases": groupAliases=reader.ReadStringArray("GroupAliases"); break;
					case "Groups": {
						if(reader.IsEmptyElement) reader.ReadStartElement();
						else {
							reader.ReadStartElement("Groups");
							while(reader.NodeType!=XmlNodeType.EndElement) {
								Group group=new Group("");
								group.Read(reader);
								// Goes through Group.Add, so same-named top-level groups in the
								// XML collapse into one.
								groups.Add(group);
							}
							reader.ReadEndElement();
						}
					} break;
					case "Users": {
						if(reader.IsEmptyElement) reader.ReadStartElement();
						else {
							reader.ReadStartElement("Users");
							while(reader.NodeType!=XmlNodeType.EndElement) {
								Person person=new Person();
								person.Read(reader);
								// Add also forces the user's group path, so groups named only in a
								// user's GroupPath still appear in the tree.
								this.Add(person);
							}
							reader.ReadEndElement();
						}
					} break;
					case "MissingManagers": 
						missingManagers = reader.ReadStringArray("MissingManagers");
						missingLoaded = true;
						break;
					default: reader.Skip(); break;
				}
			}
			reader.ReadEndElement();

			lastModified=modified;
			lastAliasConversion=aliasConversion;

			this.InvalidateMap();
			// Rebuilt after the loop so the caches follow BuildCache's rule of the later user
			// winning.
			this.BuildCache();

			// Missing managers are computed only when the XML did not store them.
			if(!missingLoaded)
				this.CheckforMissingManagers();
		}
		/// <summary>
		/// Read accepts these children in any order; GroupAliases and MissingManagers are left out
		/// when null.
		/// </summary>
		public void Write(XmlWriter writer) {
			writer.WriteStartElement("Organization");

			writer.WriteElementString("Source", source.ToString());
			writer.WriteDateTime("LastModified", lastModified);
			writer.WriteDateTime("LastAliasConversion", lastAliasConversion);

			if(groupAliases!=null) writer.WriteStringArray("GroupAliases", groupAliases);

			writer.WriteStartElement("Groups");
			foreach(Group group in groups) group.Write(writer);
			writer.WriteEndElement();
			writer.WriteStartElement("Users");
			foreach(Person person in users) person.Write(writer);
			writer.WriteEndElement();

			if(missingManagers != null) writer.WriteStringArray("MissingManagers", missingManagers);

			writer.WriteEndElement();
		}
	}
}
