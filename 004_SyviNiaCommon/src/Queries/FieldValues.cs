/*
 * Holds an ordered tuple of values drawn from a fixed set of types (strings, integers, addresses,
 * dates, booleans, time spans and nested FieldValues), used as a comparable key. Equality and
 * hashing treat strings case-insensitively and other values by their own Equals. Write emits a
 * fieldValues element with one value child per item, tagged with the item's full type name. Read
 * parses that form back and also accepts short type names, recursing into nested tuples.
 */
using System;
using System.Net;
using System.Xml;
using System.Diagnostics;
using System.Collections;
using System.Text;

using SyviNia.Library;
using SyviNia.Common.Resources;

namespace SyviNia.Common.Queries
{
	[Serializable]
	public class FieldValues : ICloneable, ISyviNiaXml
	{
		/// <summary>
		/// Backing array; the Values property and ToArray hand out this same array, so changing it
		/// through them changes this instance.
		/// </summary>
		object[] values;
		public object[] Values { get { return values; } set { values = value; } }

		[Conditional("DEBUG")]
		void Validate(params object[] values)
		{
			foreach (object value in values)
			{
				if (!SupportedType(value))
					throw new InvalidOperationException(string.Format("Type '{0}' is not supported by FieldValues", value.GetType()));
			}
		}

		/// <summary>
		/// Stores the params array as given; with no arguments the tuple is empty.
		/// </summary>
		public FieldValues(params object[] values)
		{
			this.values = values;
		}

		public FieldValues(System.Xml.XmlReader reader)
		{
			// Starts empty so that, if the reader is not on a non-empty fieldValues element, Read
			// leaves zero values.
			values = new object[0];
			Read(reader);
		}

		/// <summary>
		/// Summing makes the hash independent of order, and lowercasing strings keeps values that
		/// Equals matches case-insensitively on the same hash, e.g. ("Ab", 1) and ("ab", 1).
		/// </summary>
		public override int GetHashCode()
		{
			int hashCode = 0;

			foreach (object value in values)
			{
				if (value is string)
					hashCode += ((string) value).ToLower().GetHashCode();
				else
					hashCode += value.GetHashCode();
			}

			return hashCode;
		}

		public override bool Equals(object value)
		{
			FieldValues other = value as FieldValues;

			// Tuples of different lengths never match; the loop below stops at the first
			// mismatching position.
			if (other == null || values.Length != other.values.Length)
				return false;
			else
			{
				bool matches = true;

				for (int i = 0; i < values.Length && matches; i++)
				{
					// Two strings are compared case-insensitively; any other pair uses this
					// side's Equals, so the test gives the same answer from either side.
					if (values[i] is string && other.values[i] is string)
						matches = values[i].ToString().ToLower().Equals(((string) other.values[i]).ToLower());
					else
						matches = values[i].Equals(other.values[i]);
				}

				return matches;
			}
		}

		public override string ToString()
		{
			if (values.Length == 0)
				return "()";

			StringBuilder builder = new StringBuilder();
			int i;

			builder.Append("(");

			// Every element but the last gets a trailing separator; i ends at Length - 1, so the
			// last element is appended after the loop, e.g. 1 and "x" give "(1, x)".
			for (i = 0; i < values.Length - 1; i++)
				builder.Append(values[i].ToString() + ", ");

			builder.Append(values[i].ToString());
			builder.Append(")");
			return builder.ToString();
		}

		public object[] ToArray()
		{
			return values;
		}

		public object Clone()
		{
			// The array is copied but its elements are shared, so nested FieldValues are not
			// cloned.
			return new FieldValues((object[]) values.Clone());
		}

		public FieldValues GetCopyOfValuesAppended(object newObject)
		{
			object[] newValues;
			int i;

			// With two values this builds a three-slot array with newObject at index 2; this
			// instance is left unchanged.
			newValues = new object[values.Length + 1];

			for(i = 0; i < values.Length; i++)
				newValues[i] = values[i];

			newValues[i] = newObject;

			return new FieldValues(newValues);
		}

		void Clear()
		{
			values= new object[0];
		}

		public void Read(XmlReader reader)
		{
			// Acts only on a non-empty fieldValues element; otherwise neither the values nor the
			// reader position change.
			if (!reader.IsEmptyElement && reader.Name == "fieldValues")
			{
				reader.ReadStartElement("fieldValues");
				ArrayList resultValues = new ArrayList();
				while(reader.NodeType != XmlNodeType.EndElement)
				{
					if (reader.Name == "value")
					{
						// The type attribute must be read before the element content is consumed.
						reader.MoveToAttribute("type");
						string type = reader.Value;
						reader.MoveToElement();
						// A nested tuple is a value element wrapping its own fieldValues element;
						// an empty nested element is stepped over, leaving that tuple with zero
						// values.
						if (type == "FieldValues" || type == "SyviNia.Common.Queries.FieldValues")
						{
							reader.ReadStartElement("value");
							FieldValues fieldValues = new FieldValues();
							if (reader.IsEmptyElement && reader.Name == "fieldValues")
								reader.Read();
							else
								fieldValues.Read(reader);
							resultValues.Add(fieldValues);
							reader.ReadEndElement();
						}
						else
						{
							string stringValue = "";
							// An empty value element leaves stringValue as "".
							if (reader.IsEmptyElement)
								reader.ReadStartElement("value");
							else
								stringValue = reader.ReadElementString();
							// Short and full type names are both accepted; Write emits the full
							// name, and any other name throws.
							switch(type)
							{
								case "String":
								case "System.String":
									resultValues.Add(stringValue);
									break;
								case "Int32":
								case "System.Int32":
									resultValues.Add(int.Parse(stringValue));
									break;
								case "Int64":
								case "System.Int64":
									resultValues.Add(long.Parse(stringValue));
									break;
								case "IPAddress":
								case "System.Net.IPAddress":
									resultValues.Add(IPAddress.Parse(stringValue));
									break;
								case "IPv4":
								case "SyviNia.Library.IPv4":
									resultValues.Add(IPv4.Parse(stringValue));
									break;
								case "IPv6":
								case "SyviNia.Library.IPv6":
									resultValues.Add(IPv6.Parse(stringValue));
									break;
								case "DateTime":
								case "System.DateTime":
									resultValues.Add(DateTime.Parse(stringValue));
									break;
								case "TimeSpan":
								case "System.TimeSpan":
									resultValues.Add(TimeSpan.Parse(stringValue));
									break;
								case "Boolean":
								case "System.Boolean":
									resultValues.Add(bool.Parse(stringValue));
									break;
								default:
									throw new InvalidOperationException(Strings.Localizer.GetFormat("FieldValues.UnexpectedType", type));
							}
						}
					}
					else
						reader.Skip();
				}
				reader.ReadEndElement();
				// Values are replaced only once the closing element has been read.
				values = (object[]) resultValues.ToArray(typeof(object));
			}
		}

		/// <summary>
		/// Exact type match, so subclasses of these types are rejected.
		/// </summary>
		bool SupportedType(object o)
		{
			Type t = o.GetType();

			return t == typeof(FieldValues)
				|| t == typeof(string)
				|| t == typeof(int)
				|| t == typeof(long)
				|| t == typeof(IPAddress)
				|| t == typeof(IPv4)
				|| t == typeof(IPv6)
				|| t == typeof(DateTime)
				|| t == typeof(bool)
				|| t == typeof(TimeSpan);
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("fieldValues");
			foreach (object value in values)
			{
				if (! SupportedType(value))
					throw new InvalidOperationException(string.Format("Type '{0}' is not supported for serialization by FieldValues", value.GetType()));

				writer.WriteStartElement("value");
				writer.WriteAttributeString("type", value.GetType().FullName);
				// A nested tuple is written as a child fieldValues element inside its value
				// element.
				if (value is FieldValues)
					((FieldValues) value).Write(writer);
				else
					writer.WriteString(value.ToString());
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}
}
