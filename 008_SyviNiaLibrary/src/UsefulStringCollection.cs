using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text;
using System.Xml;

namespace SyviNia.Library
{
	/// <summary>
	/// StringCollection that adds a couple of useful features
	/// </summary>
	[Serializable]
	public class UsefulStringCollection : StringCollection, ICloneable, ISyviNiaXml, IComparer
	{
		/// <summary>
		/// Creates and returns a copy of this UsefulStringCollection
		/// </summary>
		/// <returns>Object that is a copy of this UsefulStringCollection</returns>
		public object Clone()
		{
			// CreateInstance keeps the runtime subclass type. Derived classes need a public
			// parameterless constructor.
			UsefulStringCollection newUSC = (UsefulStringCollection)Activator.CreateInstance(this.GetType());
			newUSC.Separator = this.Separator;
			foreach (String str in this)
			{
				newUSC.Add(str);
			}
			return newUSC;
		}

		/// <summary>
		/// Returns an array of strings as a copy of the strings in this collection
		/// </summary>
		/// <returns>Array of strings</returns>
		public string[] ToArray()
		{
			string[] array = new string[Count];
			for (int i = 0; i < Count; ++i)
				array[i] = this[i];
			return array;
		}

		/// <summary>
		/// The default separator to use if none is specified in ToString
		/// </summary>
		public string Separator = @", ";

		/// <summary>
		/// Gets a string representation of the strings separated by the default separator
		/// </summary>
		/// <returns>A string with each string delimited by the default separator</returns>
		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder();
			foreach (String str in this)
			{
				buffer.Append(str);
				buffer.Append(Separator);
			}

			// Removes the trailing separator. An empty collection produces "".
			if (buffer.Length >= Separator.Length)
				buffer.Remove(buffer.Length - Separator.Length, Separator.Length);
			return buffer.ToString();
		}
		/// <summary>
		/// Gets a string representation of the strings delimited by the specified separator
		/// </summary>
		/// <param name="separator">Separator to use.</param>
		/// <returns>A string with each string delimited by the specified separator.</returns>
		public string ToString(string separator)
		{
			// The separator passed here replaces the default for all later ToString calls.
			Separator = separator;
			return ToString();
		}

		/// <summary>
		/// Gets a string representation of the strings in CSV format
		/// </summary>
		/// <returns>A CSV format string of the strings in this collection</returns>
		public string ToCSV()
		{
			StringBuilder buffer = new StringBuilder();
			foreach (String str in this)
			{
				string temp = str;
				char[] csvCheck = new char[] { ' ', ',', '"' };
				// Entries with spaces, commas or quotes are wrapped in quotes. Embedded quotes are
				// not doubled.
				if (temp.IndexOfAny(csvCheck) == -1)
				{
					buffer.Append(temp);
				}
				else
				{
					buffer.Append('"');
					buffer.Append(temp);
					buffer.Append('"');
				}
				buffer.Append(',');
			}

			// Strip off the extra comma if needed.
			if (buffer.Length >= 1)
				buffer.Remove(buffer.Length - 1, 1);

			return buffer.ToString();
		}

		/// <summary>
		/// Adds all the strings from another StringCollection to this UsefulStringCollection
		/// </summary>
		/// <param name="sc">Source StringCollection to copy from</param>
		public void Add(StringCollection sc)
		{
			if (sc != null)
			{
				foreach (string str in sc)
					Add(str);
			}
		}

		/// <summary>
		/// Adds all the specified strings to the collection
		/// </summary>
		/// <param name="strings">String array to copy from</param>
		public void Add(string[] strings)
		{
			// A null array throws, unlike the StringCollection overload, which ignores null.
			foreach (String str in strings)
				Add(str);
		}

		/// <summary>
		/// Check if the index is valid for this UsefulStringCollection
		/// </summary>
		/// <param name="index">Index to check</param>
		/// <returns>True if the index is valid</returns>
		public bool Valid(int index)
		{
			return (index > -1) && (index < Count);
		}

		/// <summary>
		/// The arguments are swapped, so this comparer sorts in descending case-insensitive order.
		/// </summary>
		int IComparer.Compare(object x, object y)
		{
			CaseInsensitiveComparer cic = new CaseInsensitiveComparer();
			return cic.Compare(y, x);
		}

		/// <summary>
		/// Sorts this UsefulStringCollection
		/// </summary>
		public void Sort()
		{
			Sort(false);
		}

		/// <summary>
		/// Sorts this UsefulStringCollection
		/// </summary>
		/// <param name="sortReverse">True to sort in reverse order, false to sort forwards</param>
		public void Sort(bool sortReverse)
		{
			ArrayList temp = new ArrayList(this);
			if (!sortReverse)
			{
				// The forward sort uses the default comparer of ArrayList, which depends on
				// culture and case.
				temp.Sort();
				this.Clear();
				foreach (String str in temp)
					Add(str);
			}
			else
			{
				// A throwaway instance supplies the reversing IComparer implementation.
				IComparer reverse = new UsefulStringCollection();
				temp.Sort(reverse);
				this.Clear();
				foreach (String str in temp)
					Add(str);
			}
		}

		#region ISyviNiaXml Members

		///  <summary>
		/// Read this UsefulStringCollection from XML
		/// </summary>
		/// <param name="reader">XmlReader to read from</param>
		public void Read(XmlReader reader)
		{
			Clear();
			// An empty element has no end tag, so only the start element is consumed.
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement();
				return;
			}
			reader.ReadStartElement();
			// Each child is read as a text element. Content that is not an element stops this loop
			// badly.
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				this.Add(reader.ReadElementString());
			}
			reader.ReadEndElement();
		}

		/// <summary>
		/// Writes this UsefulStringCollection to XML
		/// </summary>
		/// <param name="writer">XmlWriter to write to</param>
		public virtual void Write(XmlWriter writer)
		{
			Write(writer, @"usefulStringCollection");
		}

		/// <summary>
		/// Writes this UsefulStringCollection to XML
		/// </summary>
		/// <param name="writer">XmlWriter to write to</param>
		/// <param name="name">Name of the element to write</param>
		public void Write(XmlWriter writer, string name)
		{
			writer.WriteStartElement(name);
			foreach (String str in this)
				writer.WriteElementString(@"entry", str);
			writer.WriteEndElement();
		}

		#endregion
	}
}
