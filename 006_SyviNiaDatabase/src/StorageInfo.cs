/*
 * Identifies a storage by a Guid and carries a property bag, reading and writing both as a
 * storageInfo XML element with guid and properties children. The parameterless constructor makes a
 * new random Guid and an empty bag, while the XmlReader constructor fills both from XML.
 */
using System;
using System.Xml;
using SyviNia.Library;

namespace SyviNia.Database
{
	public class StorageInfo : ISyviNiaXml
	{
		#region Construction ///////////////////////////////////////////////////

		public StorageInfo()
		{
			this.guid	= Guid.NewGuid();
			this.properties = new PropertyBag();
		}

		public StorageInfo(Guid guid, PropertyBag properties)
		{
			this.guid		= guid;
			this.properties = properties;
		}

		public StorageInfo(XmlReader reader)
		{
			Read(reader);
		}

		#endregion

		#region Fields /////////////////////////////////////////////////////////

		private Guid		guid;
		private PropertyBag properties;

		#endregion

		#region Properties /////////////////////////////////////////////////////

		public Guid Guid
		{
			get
			{
				return guid;
			}
		}

		public PropertyBag Properties
		{
			get
			{
				return properties;
			}
		}

		#endregion

		#region IXmlSerialization Members //////////////////////////////////////

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("storageInfo");
			
			writer.WriteElementString("guid", guid.ToString());

			writer.WriteStartElement("properties");
			properties.Write(writer);
			writer.WriteEndElement();

			writer.WriteEndElement();
		}

		public void Read(XmlReader reader)
		{
			// An empty storageInfo element is consumed and both fields keep their defaults, which
			// leaves properties null.
			if(reader.IsEmptyElement)
			{
				reader.ReadStartElement("storageInfo");
				return;
			}

			reader.ReadStartElement("storageInfo");

			// Children may come in any order; the loop stops at the storageInfo end tag, which the
			// line after the loop consumes.
			while(reader.NodeType != XmlNodeType.EndElement)
			{
				switch(reader.Name)
				{
					case "guid":
						guid = new Guid(reader.ReadElementString("guid"));
						break;
					case "properties":
						reader.ReadStartElement("properties");
						properties = new PropertyBag(reader);
						reader.ReadEndElement();
						break;
					default:
						// An unknown child is read and dropped so the loop moves past it.
						reader.ReadElementString();
						break;
				}
			}
			reader.ReadEndElement();
		}

		#endregion
	}
}
