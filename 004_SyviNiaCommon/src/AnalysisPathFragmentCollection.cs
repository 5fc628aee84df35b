/*
 * Keeps AnalysisPathFragment objects in insertion order and round-trips them through XML. Write
 * wraps each fragment's own output in a "fragments" element; Read consumes that element and builds
 * one fragment per child until its end tag.
 */
using System.Collections;
using System.Xml;
using SyviNia.Library;

namespace SyviNia.Common
{
	/// <summary>
	/// A collection of fragments
	/// </summary>
	public class AnalysisPathFragmentCollection : CollectionBase, ISyviNiaXml
	{
		public AnalysisPathFragmentCollection() : base()
		{}

		public int Add(AnalysisPathFragment item)
		{
			return this.List.Add(item);
		}

		public void Add(AnalysisPathFragmentCollection fragments)
		{
			foreach(AnalysisPathFragment fragment in fragments)
				Add(fragment);
		}
		  
		/// <summary>
		/// Grab the path fragment at the nominated index
		/// </summary>
		public AnalysisPathFragment this[int index]
		{
			get
			{
				return ((AnalysisPathFragment)List[index]);
			}
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("fragments");
			foreach(AnalysisPathFragment fragment in this)
				fragment.Write(writer);
			writer.WriteEndElement();
		}

		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("fragments");
			// Each AnalysisPathFragment constructor must consume its whole element, or this loop
			// never reaches the end tag.
			while(reader.NodeType != XmlNodeType.EndElement)
				this.Add(new AnalysisPathFragment(reader));
			reader.ReadEndElement();
		}
	}
}
