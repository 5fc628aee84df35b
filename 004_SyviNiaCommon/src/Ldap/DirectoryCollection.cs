/*
 * Holds a list of directory connection settings and moves it to and from XML, with XmlSupport
 * driving the reads and writes and calling back into the element and hook members here. Each entry
 * is read or written as its own structured child of a single "Directories" element.
 */
using System.Collections.Generic;
using System.Xml;
using SyviNia.Library;

namespace SyviNia.Common.Ldap
{
    public class DirectoryCollection : System.Collections.IEnumerable, ISyviNiaStructuredXml
    {
        private List<DirectoryConnectInfo> directories = new List<DirectoryConnectInfo>();

        public DirectoryCollection()
        {
        }

        #region ISyviNiaStructuredXml members

        public void ReadAttribute(XmlReader reader)
        {
        }

        public void ReadElement(XmlReader reader)
        {
            // An empty <Directories/> has no end tag, so ReadStartElement alone consumes it and
            // ReadEndElement must not be called.
            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("Directories");
            }
            else
            {
                reader.ReadStartElement("Directories");
                // Each child node up to the closing tag is read as one DirectoryConnectInfo and
                // appended.
                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    DirectoryConnectInfo directory = new DirectoryConnectInfo();
                    XmlSupport.ReadStructured(reader, directory);
                    directories.Add(directory);
                }
                reader.ReadEndElement();
            }
        }

        public void WriteAttributes(XmlWriter writer)
        {
        }

        public void WriteElements(XmlWriter writer)
        {
            writer.WriteStartElement("Directories");
            foreach(DirectoryConnectInfo directory in directories)
            {
                XmlSupport.WriteStructured(writer, directory);
            }
            writer.WriteEndElement();
        }
        #endregion

        #region ISyviNiaXml members

        public string XmlElement
        {
            get { return "Directories"; }
        }

        public void XmlPostRead()
        {
        }

        public void XmlPreRead()
        {
            // Empties the list, so entries read afterwards replace the current ones instead of
            // adding to them.
            directories.Clear();
        }
        #endregion

        public void Read(XmlReader reader)
        {
            XmlSupport.ReadStructured(reader, this);
        }

        public void Write(XmlWriter writer)
        {
            XmlSupport.WriteStructured(writer, this);
        }

        /// <summary>
        /// Duplicates are allowed; Remove takes out only the first equal entry and does nothing if
        /// none matches.
        /// </summary>
        public void Add(DirectoryConnectInfo connection)
        {
            directories.Add(connection);
        }

        public void Remove(DirectoryConnectInfo connection)
        {
            directories.Remove(connection);
        }

        #region IEnumerable members

        /// <summary>
        /// Items come back typed as object, so callers must cast to DirectoryConnectInfo.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return directories.GetEnumerator();
        }
        #endregion

    }
}
