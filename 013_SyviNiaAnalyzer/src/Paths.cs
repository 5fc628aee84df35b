/*
 * Holds named directory paths in a case-insensitive table, and reads and writes them as a paths
 * element made of entry children whose name attribute is the key and whose text is the path.
 */
using System;
using System.Collections;
using System.Xml;
using SyviNia.Library;

namespace SyviNia.Analyzer
{
    [Serializable]
    public class Paths : ICloneable, ISyviNiaXml
    {
        private Hashtable paths = new Hashtable(StringComparer.OrdinalIgnoreCase);

        public Paths()
        {
        }

        public int Count
        {
            get
            {
                return paths.Count;
            }
        }

        /// <summary>
        /// A snapshot copy of the names, in the table's enumeration order, which is not sorted.
        /// Write iterates over it.
        /// </summary>
        public string[] Keys
        {
            get
            {
                return (string[])new ArrayList(paths.Keys).ToArray(typeof(string));
            }
        }

        public bool ContainsKey(string name)
        {
            return paths.ContainsKey(name);
        }

        /// <summary>
        /// Getting an unknown name returns null. Setting adds a new entry or replaces the existing
        /// one, with names matched regardless of case.
        /// </summary>
        public string this[string name]
        {
            get
            {
                return (string)paths[name];
            }
            set
            {
                paths[name] = value;
            }
        }

        /// <summary>
        /// Overwrites entries of the same name in target and leaves its other entries in place.
        /// </summary>
        public void CopyTo(Paths target)
        {
            foreach (string name in paths.Keys)
            {
                target[name] = this[name];
            }
        }

        public object Clone()
        {
            Paths paths2 = new Paths();
            CopyTo(paths2);
            return paths2;
        }

        public void Clear()
        {
            paths.Clear();
        }

        #region Serialization

        public Paths(XmlReader reader)
        {
            Read(reader);
        }

        /// <summary>
        /// Clears existing entries first. Only the first attribute is checked for the name, so an
        /// entry without it gets the key "". Values are trimmed, and a name repeated in any letter
        /// case makes Hashtable.Add throw.
        /// </summary>
        public void Read(XmlReader reader)
        {
            Clear();

            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("paths");
            }
            else
            {
                reader.ReadStartElement("paths");

                while (reader.MoveToContent() != XmlNodeType.EndElement)
                {
                    string key = "";

                    reader.MoveToFirstAttribute();

                    if (reader.Name == "name")
                    {
                        key = reader.Value;
                    }

                    string val = reader.ReadElementString("entry").Trim();

                    paths.Add(key, val);
                }

                reader.ReadEndElement();
            }
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("paths");

            foreach (string key in Keys)
            {
                writer.WriteStartElement("entry");

                writer.WriteAttributeString("name", key);
                writer.WriteString(paths[key].ToString());

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        #endregion
    }
}
