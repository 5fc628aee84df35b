/*
 * Holds the list of junk URL strings loaded from XML. Read walks sibling nodes until an end
 * element or the end of input, steps into the JunkUrlCollection element and takes the JunkURLs
 * array from inside it, skipping any other element.
 */
using System.Collections.Generic;
using System.Xml;
using SyviNia.Library;

namespace SyviNia.Common {
	public class JunkUrlCollection : ISyviNiaXml {
		public JunkUrlCollection() {
			this.JunkURLs = new List<string>();
		}

		public List<string> JunkURLs {
			get;
			private set;
		}

		public void Read(XmlReader reader) {
			while ((reader.NodeType != XmlNodeType.EndElement) && (reader.NodeType != XmlNodeType.None)) {
				switch (reader.Name) {
					case "JunkUrlCollection":
						reader.ReadStartElement("JunkUrlCollection");

						while (reader.NodeType != XmlNodeType.EndElement) {
							switch (reader.Name) {
								case "JunkURLs":
									// Cleared first, so a repeated array replaces the list rather
									// than appending to it.
									this.JunkURLs.Clear();
									this.JunkURLs.AddRange(XmlSupport.ReadArray<string>(reader, "JunkURLs"));
									break;
								default:
									reader.Skip();
									break;
							}
						}

						reader.ReadEndElement();
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		public void Write(XmlWriter writer) {

		}
	}
}
