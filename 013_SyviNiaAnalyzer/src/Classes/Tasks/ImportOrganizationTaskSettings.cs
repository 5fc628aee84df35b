/*
 * Holds the settings for importing users from a directory into an organization: how to connect,
 * which LDAP filter to run, which attributes give each user's name, email, login and manager,
 * extra attributes with optional text around their values, grouping levels and merge settings.
 * Clear sets empty values, and Reset or DefaultSettings build Active Directory-style defaults on
 * top of it. Read and Write serialize everything under one ImportOrganizationTaskSettings XML
 * element, and Read also accepts the older flat connection elements. Clone makes a deep copy. The
 * nested AdditionalAttribute stores its data as XML attributes through XmlSupport's structured
 * helpers, and GroupingLevel writes one Level element per level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SyviNia.Common.Ldap;
using static SyviNia.Common.Organization;
using SyviNia.Library;

namespace SyviNia.Analyzer.Classes.Tasks
{
    /// <summary>
    /// Clear runs in the parameterless constructor, so every field is set before use. A bare
    /// instance therefore has an empty query and empty attribute names; the defaults only come from
    /// Reset or DefaultSettings.
    /// </summary>
    public class ImportOrganizationTaskSettings : ISyviNiaXml, ICloneable
    {
        /// <summary>
        /// LDAP filter that matches objects that are both of class person and of category user.
        /// Reset uses it, and DefaultQuery exposes it.
        /// </summary>
        private const string defaultQuery = "(&(objectClass=person)(objectCategory=user))";

        #region Properties

        private string query;
        private DirectoryConnectInfo directory;
        private string nameAttribute;
        private string emailAttribute;
        private string loginAttribute;
        private string loginPrefix;
        private string loginSuffix;
        private string managerAttribute;
        private bool useDefaultAD;
        private GroupingLevel[] grouping;
        private bool importUnGroupedUsers;
        /// <summary>
        /// Clear replaces this list, so the initializer value never outlives the constructor. Clone
        /// relies on the new instance's empty list when it adds copies.
        /// </summary>
        private List<AdditionalAttribute> additionalAttributes = new List<AdditionalAttribute>();
        private MergeSettings mergeSettings;

        #endregion

        #region Object management

        /// <summary>
        /// Leaves an instance with empty values, not defaults; see DefaultSettings.
        /// </summary>
        public ImportOrganizationTaskSettings()
        {
            Clear();
        }

        /// <summary>
        /// Read calls Clear again itself, so values from this() do not leak into the result.
        /// </summary>
        public ImportOrganizationTaskSettings(XmlReader reader) 
            : this() 
        {
            Read(reader); 
        }
        #endregion

        #region Public API

        /// <summary>
        /// Always returns the constant filter, whatever Query currently holds.
        /// </summary>
        public string DefaultQuery
        {
            get { return defaultQuery; }
        }

        public string Query
        {
            get { return query; }
            set { query = value; }
        }

        public DirectoryConnectInfo Directory
        {
            get{ return directory;}
            set{ directory = value; }
        }

        public string NameAttribute
        {
            get{ return nameAttribute;}
            set{ nameAttribute = value; }
        }

        public string EmailAttribute
        {
            get{ return emailAttribute;}
            set{ emailAttribute = value; }
        }

        public string LoginAttribute
        {
            get{ return loginAttribute;}
            set{ loginAttribute = value; }
        }

        public string LoginPrefix
        {
            get{ return loginPrefix;}
            set{ loginPrefix = value; }
        }

        public string LoginSuffix
        {
            get{ return loginSuffix;}
            set{ loginSuffix = value; }
        }

        /// <summary>
        /// The setter swaps the list reference. Clear and Read each start a fresh list rather than
        /// emptying the old one.
        /// </summary>
        public List<AdditionalAttribute> AdditionalAttributes
        {
            get{ return additionalAttributes;}
            set{ additionalAttributes = value; }
        }

        public string ManagerAttribute
        {
            get{ return managerAttribute;}
            set{ managerAttribute = value; }
        }

        public bool UseDefaultAD
        {
            get{ return useDefaultAD; }
            set{ useDefaultAD = value; }
        }

        public GroupingLevel[] Grouping
        {
            get{ return grouping;}
            set{ grouping = value; }
        }

        public bool ImportUnGroupedUsers
        {
            get{ return importUnGroupedUsers;}
            set{ importUnGroupedUsers = value; }
        }

        public MergeSettings MergeSettings
        {
            get{ return mergeSettings; }
            set{ mergeSettings = value; }
        }

        /// <summary>
        /// Builds the full default set: an LDAP directory with empty source, credentials and root
        /// DN, the default query, the AD attribute names, ungrouped users imported, and the office
        /// and department levels. Additional attributes stay empty and merge settings stay new, as
        /// Clear left them.
        /// </summary>
        public void Reset()
        {
            Clear();

            // Replaces the directory object Clear just made, with the string fields set to empty
            // strings explicitly.
            directory = new DirectoryConnectInfo();

            directory.SourceType = DirectorySourceType.Ldap;
            directory.Source = "";
            directory.Username = "";
            directory.Password = "";
            directory.RootDN = "";
            query = defaultQuery;
            // Also sets UseDefaultAD to true.
            RestoreADDefaults();
            importUnGroupedUsers = true;
            grouping = DefaultGroupings();
        }

        /// <summary>
        /// Sets the standard Active Directory names cn, mail, sAMAccountName and manager. Prefix
        /// and suffix become null, so Write leaves those elements out. The query, the grouping
        /// levels and the additional attributes are left untouched.
        /// </summary>
        public void RestoreADDefaults()
        {
            UseDefaultAD = true;
            nameAttribute = "cn";
            emailAttribute = "mail";
            loginAttribute = "sAMAccountName";
            loginPrefix = null;
            loginSuffix = null;
            managerAttribute = "manager";
        }

        /// <summary>
        /// Returns a new array each call, office level first, then department. Both levels have
        /// relative node height 0 and are not relative to root.
        /// </summary>
        public GroupingLevel[] DefaultGroupings()
        {
            GroupingLevel atLocationLevel = new GroupingLevel(
                "Office",
                0,
                "physicalDeliveryOfficeName",
                false);
                
            GroupingLevel atDepartmentsLevel= new GroupingLevel(
                "Departments",
                0,
                "department",
                false);

            return new GroupingLevel[] { atLocationLevel, atDepartmentsLevel };
        }

        /// <summary>
        /// Shorthand for a new instance followed by Reset.
        /// </summary>
        public static ImportOrganizationTaskSettings DefaultSettings()
        {
            ImportOrganizationTaskSettings settings = new ImportOrganizationTaskSettings();
            settings.Reset();
            return settings;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Null prefix and suffix mean absent, which matters to Write. UseDefaultAD and
        /// importUnGroupedUsers start true here, but Read turns both to false before parsing.
        /// </summary>
        private void Clear()
        {
            directory = new DirectoryConnectInfo();
            directory.SourceType = DirectorySourceType.Ldap;
            UseDefaultAD = true;
            query = "";
            nameAttribute = "";
            emailAttribute = "";
            loginAttribute = "";
            loginPrefix = null;
            loginSuffix = null;
            importUnGroupedUsers = true;
            additionalAttributes = new List<AdditionalAttribute>();
            managerAttribute = "";
            grouping = new GroupingLevel[0];
            mergeSettings = new MergeSettings();
        }

        /// <summary>
        /// The reader must be on the ImportOrganizationTaskSettings start element, otherwise
        /// ReadStartElement throws XmlException. Children are dispatched by name, in any order,
        /// until the closing tag, and unknown children are skipped. Fields whose element is missing
        /// keep their Clear values.
        /// </summary>
        public void Read(XmlReader reader)
        {
            Clear();

            // A file without UseDefaultAD or UnGrouped elements reads these as false. A new
            // instance has them as true.
            UseDefaultAD = false;
            importUnGroupedUsers = false;

            reader.ReadStartElement("ImportOrganizationTaskSettings");

            // Each case must consume its whole element. Otherwise the loop would see the same node
            // again.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                // Old-style Server, Username, Password and RootDN elements fill the same directory
                // object as the structured DirectoryConnectInfo element. If a file has both,
                // whichever comes later wins for each field.
                switch (reader.Name)
                {
                    // Read properties as they occurred in older versions
                    case "Server": directory.Source = reader.ReadElementString(); break;
                    case "Username": directory.Username = reader.ReadElementString(); break;
                    case "Password": directory.Password = reader.ReadElementString(); break;
                    case "RootDN": directory.RootDN = reader.ReadElementString(); break;
                    
                    // Read the current format for directory connect info
                    case "DirectoryConnectInfo":
                        // Fills the existing directory object in place instead of creating a new
                        // one.
                        XmlSupport.ReadStructured(reader, directory);
                        break;

                    // Continue with the remaining regular properties
                    case "Query": query = reader.ReadElementString(); break;
                    case "NameAttribute": nameAttribute = reader.ReadElementString(); break;
                    case "EmailAttribute": emailAttribute = reader.ReadElementString(); break;
                    case "LoginAttribute": loginAttribute = reader.ReadElementString(); break;
                    case "LoginPrefix": loginPrefix = reader.ReadElementString(); break;
                    case "LoginSuffix": loginSuffix = reader.ReadElementString(); break;
                    case "MergeSettings":
                        // The MergeSettings constructor consumes the whole element.
                        mergeSettings = new MergeSettings(reader);
                        break;
                    case "UnGrouped": importUnGroupedUsers = XmlSupport.ReadBoolean(reader, true); break;
                    case "UseDefaultAD": this.useDefaultAD = XmlSupport.ReadBoolean(reader, true); break;
                    case "AdditionalAttributeDetails":
                    {
                        // An empty element has no end tag, so ReadStartElement alone consumes it,
                        // and a following ReadEndElement would throw.
                        if (reader.IsEmptyElement)
                        {
                            reader.ReadStartElement("AdditionalAttributeDetails");
                            break;
                        }

                        reader.ReadStartElement("AdditionalAttributeDetails");

                        // Each AdditionalAttribute constructor reads one child element through
                        // XmlSupport.ReadStructured.
                        while (reader.NodeType != XmlNodeType.EndElement)
                        {
                            additionalAttributes.Add(new AdditionalAttribute(reader));
                        }

                        reader.ReadEndElement();

                        break;
                    }
                    case "ManagerAttribute": managerAttribute = reader.ReadElementString(); break;
                    case "GroupingLevels":
                    {
                        // This local list shadows the field, which is assigned after parsing. If
                        // no GroupingLevels element appears, the field keeps the empty array from
                        // Clear.
                        List<GroupingLevel> grouping = new List<GroupingLevel>();
                              
                        if (reader.IsEmptyElement)
                        {
                            reader.ReadStartElement("GroupingLevels");
                        }
                        else
                        {
                            reader.ReadStartElement("GroupingLevels");
                            while (reader.NodeType != XmlNodeType.EndElement)
                            {
                                // Only Level elements become levels. Anything else is skipped,
                                // because GroupingLevel.Read returns without moving on non-Level
                                // nodes and the loop would spin.
                                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Level")
                                {
                                    grouping.Add(new GroupingLevel(reader));
                                }
                                else
                                {
                                    reader.Skip();
                                }
                            }
                            reader.ReadEndElement();
                        }

                        // Replaces any earlier levels, so an empty GroupingLevels element gives an
                        // empty array.
                        this.grouping = grouping.ToArray();
                        break;
                    }
                    default: reader.Skip(); break;
                }
            }

            reader.ReadEndElement(); // ImportOrganizationTaskSettings
        }

        /// <summary>
        /// Read finds elements by name, so the fixed order here only matters for readability.
        /// Booleans are written as True or False by bool.ToString. The two wrapper elements are
        /// always written, and when they have no children XmlWriter emits them self-closed, which
        /// Read handles in its IsEmptyElement branch.
        /// </summary>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("ImportOrganizationTaskSettings");

            // Connection info is always written in the structured form, never as the old flat
            // elements.
            XmlSupport.WriteStructured(writer, this.directory);

            writer.WriteElementString("UseDefaultAD", useDefaultAD.ToString());
            writer.WriteElementString("Query", query);
            writer.WriteElementString("NameAttribute", nameAttribute);
            writer.WriteElementString("EmailAttribute", emailAttribute);
            writer.WriteElementString("LoginAttribute", loginAttribute);
            // Null and empty differ: a null prefix or suffix is left out and reads back as null,
            // while an empty string is written and reads back as empty.
            if (loginPrefix != null) { writer.WriteElementString("LoginPrefix", loginPrefix); }
            if (loginSuffix != null) { writer.WriteElementString("LoginSuffix", loginSuffix); }
            writer.WriteElementString("UnGrouped", importUnGroupedUsers.ToString());
            writer.WriteElementString("ManagerAttribute", managerAttribute);
        
            // Each AdditionalAttribute writes its own element inside this wrapper.
            writer.WriteStartElement("AdditionalAttributeDetails");
            foreach (AdditionalAttribute aa in additionalAttributes)
            {
                aa.Write(writer);
            }
            writer.WriteEndElement();

            XmlSupport.WriteStructured(writer, this.mergeSettings);

            writer.WriteStartElement("GroupingLevels");
            foreach (GroupingLevel level in grouping)
            {
                level.Write(writer);
            }
            writer.WriteEndElement();

            writer.WriteEndElement(); // ImportOrganizationTaskSettings
        }
        
        /// <summary>
        /// Deep copy: the directory, the merge settings, each additional attribute and each
        /// grouping level are cloned. Strings are shared, since they are immutable.
        /// </summary>
        public object Clone()
        {
            ImportOrganizationTaskSettings c = new ImportOrganizationTaskSettings();

            c.directory = (DirectoryConnectInfo)this.directory.Clone();
            c.mergeSettings = (MergeSettings)this.mergeSettings.Clone();
            c.query = this.query;
            c.nameAttribute = this.nameAttribute;
            c.emailAttribute = this.emailAttribute;
            c.loginAttribute = this.loginAttribute;
            c.loginPrefix = this.loginPrefix;
            c.loginSuffix = this.loginSuffix;
            c.managerAttribute = this.managerAttribute;
            c.useDefaultAD = this.useDefaultAD;
            c.importUnGroupedUsers = this.importUnGroupedUsers;
        
            // The new instance's list starts empty, from Clear in the constructor, so these adds
            // do not duplicate anything.
            foreach (AdditionalAttribute aa in this.additionalAttributes)
            {
                c.additionalAttributes.Add((AdditionalAttribute)aa.Clone());
            }

            c.grouping = new GroupingLevel[this.grouping.Length];
            for (int i = 0; i < this.grouping.Length; ++i)
                c.grouping[i] = (GroupingLevel)this.grouping[i].Clone();
        
            return c;
        }

        #endregion

        #region Helper classes

        /// <summary>
        /// An extra directory attribute to import, with optional text before and after its value.
        /// Read and Write pass this object to XmlSupport, whose ISyviNiaStructuredXml members
        /// supply the element name, attribute handling and a pre-read reset.
        /// </summary>
        public class AdditionalAttribute : ISyviNiaXml, ISyviNiaStructuredXml, ICloneable
        {
            private string attribute;
            private string prefix;
            private string suffix;

            #region ISyviNiaStructuredXml Members

            public AdditionalAttribute() :
                this("", null, null)
            {
            }

            public AdditionalAttribute(string attribute, string prefix, string suffix)
            {
                this.attribute = attribute;
                this.prefix = prefix;
                this.suffix = suffix;
            }

            public AdditionalAttribute(XmlReader reader)
            {
                Read(reader);
            }

            public string Attribute
            {
                get { return attribute; }
                set { attribute = value; }
            }

            public string Prefix
            {
                get { return prefix; }
                set { prefix = value; }
            }

            public string Suffix
            {
                get { return suffix; }
                set { suffix = value; }
            }

            public void Clear()
            {
                attribute = "";
                prefix = null;
                suffix = null;
            }

            /// <summary>
            /// Null parts show as empty. For example, prefix "ext-", attribute "telephoneNumber"
            /// and a null suffix give "ext-(telephoneNumber)".
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0}({1}){2}", prefix ?? "", attribute, suffix ?? "");
            }

            #endregion

            #region ICloneable Members

            /// <summary>
            /// A copy with the same three strings.
            /// </summary>
            public object Clone()
            {
                return new AdditionalAttribute(attribute, prefix, suffix);
            }

            #endregion

            #region ISyviNiaXml Members

            public void Read(XmlReader reader) 
            { 
                XmlSupport.ReadStructured(reader, this); 
            }

            public void Write(XmlWriter writer) 
            { 
                XmlSupport.WriteStructured(writer, this); 
            }

            #endregion
        
            #region ISyviNiaStructuredXml Members

            public string XmlElement
            {
                get { return "AdditionalAttribute"; }
            }

            /// <summary>
            /// Resets to an empty attribute and null prefix and suffix, so XML attributes missing
            /// from the element keep those values.
            /// </summary>
            public void XmlPreRead()
            {
                Clear();
            }

            public void XmlPostRead() { }

            /// <summary>
            /// Unknown attributes are ignored. A Prefix or Suffix that is present but empty becomes
            /// "" rather than null.
            /// </summary>
            public void ReadAttribute(XmlReader reader)
            {
                switch (reader.Name)
                {
                    case "Attribute": attribute = reader.Value; break;
                    case "Prefix": prefix = reader.Value; break;
                    case "Suffix": suffix = reader.Value; break;
                    default: break;
                }
            }

            /// <summary>
            /// Attribute is always written. Prefix and Suffix are written only when non-null, so a
            /// null comes back as null after a round trip.
            /// </summary>
            public void WriteAttributes(XmlWriter writer)
            {
                writer.WriteAttributeString("Attribute", attribute);
                if (prefix != null) { writer.WriteAttributeString("Prefix", prefix); }
                if (suffix != null) { writer.WriteAttributeString("Suffix", suffix); }
            }

            /// <summary>
            /// There are no child elements; all data travels in XML attributes.
            /// </summary>
            public void ReadElement(XmlReader reader) { }

            public void WriteElements(XmlWriter writer) { }

            #endregion
        }

        /// <summary>
        /// One grouping level: a display name, the directory attribute that supplies its value, a
        /// relative node height and a relative-to-root flag. It is serialized as a single Level
        /// element that carries all four as XML attributes.
        /// </summary>
        public class GroupingLevel : ISyviNiaXml, ICloneable
        {
            #region Modes
            public enum Mode
            {
                /// <summary>
                /// Read (alternative) name from user object
                /// </summary>
                UserAttribute,

                /// <summary>
                /// Read (alternative) name from node in parent relative direction
                /// </summary>
                UserParentAttribute
            }
            #endregion

            #region Private members

            /// <summary>
            /// The parameterless constructor leaves name and attribute null until they are set.
            /// </summary>
            private string name;
            private int relativeNodeHeight;
            private string attribute;
            private bool relativeToRoot;
        
            #endregion

            #region Object management

            public GroupingLevel() { }

            public GroupingLevel(XmlReader reader) :
                this()
            {
                Read(reader);
            }

            public GroupingLevel(string name, int relativeNodeHeight, string attribute, bool relative) :
                this()
            {
                this.name = name;
                this.relativeNodeHeight = relativeNodeHeight;
                this.attribute = attribute;
                this.relativeToRoot = relative;
            }

            #endregion

            #region Public API

            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public int RelativeNodeHeight
            {
                get { return relativeNodeHeight; }
                set { relativeNodeHeight = value; }
            }

            public string Attribute
            {
                get { return attribute; }
                set { attribute = value; }
            }

            public bool RelativeToRoot
            {
                get { return relativeToRoot; }
                set { relativeToRoot = value; }
            }

            #endregion

            #region Implementation
            
            /// <summary>
            /// Does nothing unless the reader is on a "Level" element. Callers loop until they
            /// reach an end element, so they must skip any other child themselves.
            /// </summary>
            public void Read(XmlReader reader)
            {
                if (reader.Name != "Level")
                {
                    return;
                }

                // Resets first, so attributes missing from the element give an empty string, 0, an
                // empty string and false.
                name = "";
                relativeNodeHeight = 0;
                attribute = "";
                relativeToRoot = false;

                while (reader.MoveToNextAttribute())
                {
                    switch (reader.Name)
                    {
                        case "Name": name = reader.Value; break;
                        // int.Parse and bool.Parse throw FormatException on malformed text.
                        // bool.Parse accepts the True or False that Write produces.
                        case "RelativeNodeHeight": relativeNodeHeight = int.Parse(reader.Value); break;
                        case "Attribute": attribute = reader.Value; break;
                        case "Relative": relativeToRoot = bool.Parse(reader.Value); break;
                        default: break;
                    }
                }

                // ReadStartElement first moves the reader back from the last attribute to the
                // element. Write emits Level without children, so this consumes the element
                // completely.
                reader.ReadStartElement("Level");
            }

            /// <summary>
            /// Writes all four values as attributes and no content, so XmlWriter produces a
            /// self-closing Level that Read consumes in one step.
            /// </summary>
            public void Write(XmlWriter writer)
            {
                writer.WriteStartElement("Level");

                writer.WriteAttributeString("Name", name);
                writer.WriteAttributeString("RelativeNodeHeight", relativeNodeHeight.ToString());
                writer.WriteAttributeString("Attribute", attribute);
                writer.WriteAttributeString("Relative", relativeToRoot.ToString());

                writer.WriteEndElement();  //Level
            }

            public object Clone()
            {
                // Copies the four values into a new instance.
                return new GroupingLevel(name, relativeNodeHeight, attribute, relativeToRoot);
            }

        #endregion
        }
    #endregion
    }
}
