using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;

namespace SyviNia.Library
{
	/// <summary>
	/// Reading and writing of settings and data as XML: whole objects (ISyviNiaXml) to files and
	/// streams, structured objects (ISyviNiaStructuredXml), typed values, arrays and tables.
	/// Values are written in invariant form (dates and time spans as ticks), and a type is named
	/// by GetTypeString so that GetType finds it again.
	/// The element readers expect the reader on the element they read and leave it after it.
	/// </summary>
	public static class XmlSupport
	{
		#region Types

		/// <summary>
		/// "Full.Type.Name, Assembly" for types outside mscorlib, the full name for mscorlib ones.
		/// </summary>
		public static string GetTypeString(Type type)
		{
			if (type.Assembly == typeof(object).Assembly)
				return type.FullName;
			return type.FullName + ", " + type.Assembly.GetName().Name;
		}

		/// <summary>
		/// Finds a type named by GetTypeString (or any assembly-qualified or full name), also in
		/// the assemblies already loaded. Throws TypeLoadException when there is none.
		/// </summary>
		public static Type GetType(string name)
		{
			Type result = Type.GetType(name, false);
			if (result != null)
				return result;

			string fullName = name;
			string assemblyName = null;
			int depth = 0;
			for (int i = 0; i < name.Length; i++)
			{
				if (name[i] == '[')
					depth++;
				else if (name[i] == ']')
					depth--;
				else if (name[i] == ',' && depth == 0)
				{
					fullName = name.Substring(0, i).Trim();
					assemblyName = name.Substring(i + 1).Split(',')[0].Trim();
					break;
				}
			}

			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				result = assembly.GetType(fullName, false);
				if (result != null)
					return result;
			}

			if (assemblyName != null)
			{
				try
				{
					result = Assembly.Load(assemblyName).GetType(fullName, false);
				}
				catch (Exception)
				{
				}
				if (result != null)
					return result;
			}
			throw new TypeLoadException("Type '" + name + "' could not be found.");
		}

		#endregion

		#region Values

		/// <summary>
		/// Converts text, as written by the value's ToString, into a value of the type. Throws
		/// FormatException when the text does not fit the type.
		/// </summary>
		public static object Convert(string text, Type type)
		{
			try
			{
				return ConvertText(text, type, CultureInfo.CurrentCulture);
			}
			catch (Exception)
			{
			}
			try
			{
				return ConvertText(text, type, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				throw new FormatException(Resources.Strings.Localizer.GetFormat("XmlSupport.TypeCouldntConvertFromString", text, type.Name));
			}
		}

		private static object ConvertText(string text, Type type, CultureInfo culture)
		{
			if (type == typeof(string) || type == typeof(object))
				return text;
			if (type == typeof(DateTime))
			{
				long ticks;
				if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks))
					return new DateTime(ticks);
				return DateTime.Parse(text, culture);
			}
			if (type == typeof(TimeSpan))
			{
				long ticks;
				if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks))
					return new TimeSpan(ticks);
				return TimeSpan.Parse(text, culture);
			}
			if (type == typeof(bool))
				return ParseBoolean(text);
			if (type.IsEnum)
				return Enum.Parse(type, text, true);
			if (type == typeof(IPAddress))
				return IPAddress.Parse(text);
			if (type == typeof(Guid))
				return new Guid(text);
			if (type == typeof(Type))
				return GetType(text);
			if (typeof(IConvertible).IsAssignableFrom(type))
				return System.Convert.ChangeType(text, type, culture);

			MethodInfo parse = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(string) }, null);
			if (parse != null)
				return parse.Invoke(null, new object[] { text });

			TypeConverter converter = TypeDescriptor.GetConverter(type);
			if (converter != null && converter.CanConvertFrom(typeof(string)))
				return converter.ConvertFromString(null, culture, text);
			throw new FormatException();
		}

		/// <summary>
		/// Invariant text of a value, read back by Convert.
		/// </summary>
		private static string ValueToString(object value)
		{
			if (value is DateTime)
				return ((DateTime)value).Ticks.ToString(CultureInfo.InvariantCulture);
			if (value is TimeSpan)
				return ((TimeSpan)value).Ticks.ToString(CultureInfo.InvariantCulture);
			if (value is Type)
				return GetTypeString((Type)value);
			if (value is double)
				return ((double)value).ToString("R", CultureInfo.InvariantCulture);
			if (value is float)
				return ((float)value).ToString("R", CultureInfo.InvariantCulture);
			if (value is IFormattable)
				return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
			return value.ToString();
		}

		/// <summary>
		/// Invariant text of a value, as Convert reads it back.
		/// </summary>
		internal static string ToText(object value)
		{
			return ValueToString(value);
		}

		/// <summary>
		/// A value of the type from its invariant text (as ToText writes it).
		/// </summary>
		internal static object FromText(string text, Type type)
		{
			return StringToValue(text, type);
		}

		private static object StringToValue(string text, Type type)
		{
			return ConvertText(text, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// True for "True"/"true"/"1", false for "False"/"false"/"0".
		/// </summary>
		private static bool ParseBoolean(string text)
		{
			text = text.Trim();
			if (text == "1")
				return true;
			if (text == "0")
				return false;
			return bool.Parse(text);
		}

		#endregion

		#region Whole objects

		private static XmlReaderSettings ReaderSettings()
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreWhitespace = true;
			settings.IgnoreComments = true;
			settings.IgnoreProcessingInstructions = true;
			settings.CloseInput = false;
			return settings;
		}

		private static XmlWriterSettings WriterSettings()
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.IndentChars = "\t";
			settings.CloseOutput = false;
			return settings;
		}

		/// <summary>
		/// Reads a file written by Write into the object.
		/// </summary>
		public static void Read(string path, ISyviNiaXml value)
		{
			using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
				Read(stream, value);
		}

		public static void Read(Stream stream, ISyviNiaXml value)
		{
			using (XmlReader reader = XmlReader.Create(stream, ReaderSettings()))
			{
				reader.MoveToContent();
				value.Read(reader);
			}
		}

		/// <summary>
		/// Makes an object of the type from a file. The type needs a parameterless constructor
		/// and ISyviNiaXml, or a constructor taking an XmlReader.
		/// </summary>
		public static object Read(string path, Type type)
		{
			using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
				return Read(stream, type);
		}

		public static object Read(Stream stream, Type type)
		{
			using (XmlReader reader = XmlReader.Create(stream, ReaderSettings()))
			{
				reader.MoveToContent();
				return Create(reader, type);
			}
		}

		private static object Create(XmlReader reader, Type type)
		{
			ConstructorInfo empty = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (empty != null && typeof(ISyviNiaXml).IsAssignableFrom(type))
			{
				ISyviNiaXml result = (ISyviNiaXml)empty.Invoke(null);
				result.Read(reader);
				return result;
			}
			ConstructorInfo fromReader = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(XmlReader) }, null);
			if (fromReader == null)
				throw new InvalidOperationException("Type '" + type.FullName + "' can not be read from XML.");
			try
			{
				return fromReader.Invoke(new object[] { reader });
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		/// <summary>
		/// Writes the object as an XML file, replacing the file.
		/// </summary>
		public static void Write(string path, ISyviNiaXml value)
		{
			using (Stream stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
				Write(stream, value);
		}

		/// <summary>
		/// Writes the object as an XML document to the stream, which stays open.
		/// </summary>
		public static void Write(Stream stream, ISyviNiaXml value)
		{
			using (XmlWriter writer = XmlWriter.Create(stream, WriterSettings()))
			{
				writer.WriteStartDocument();
				value.Write(writer);
				writer.WriteEndDocument();
			}
		}

		#endregion

		#region Structured objects

		/// <summary>
		/// Reads the element named value.XmlElement: XmlPreRead, ReadAttribute for each
		/// attribute, ReadElement for each child element (it must consume the element), then
		/// XmlPostRead.
		/// </summary>
		public static void ReadStructured(this XmlReader reader, ISyviNiaStructuredXml value)
		{
			reader.MoveToContent();
			value.XmlPreRead();
			for (bool more = reader.MoveToFirstAttribute(); more; more = reader.MoveToNextAttribute())
				value.ReadAttribute(reader);
			reader.MoveToElement();

			bool empty = reader.IsEmptyElement;
			reader.ReadStartElement(value.XmlElement);
			if (!empty)
			{
				reader.MoveToContent();
				while (reader.NodeType != XmlNodeType.EndElement)
				{
					if (reader.NodeType == XmlNodeType.Element)
						value.ReadElement(reader);
					else
						reader.Skip();
					reader.MoveToContent();
				}
				reader.ReadEndElement();
			}
			value.XmlPostRead();
		}

		public static void WriteStructured(this XmlWriter writer, ISyviNiaStructuredXml value)
		{
			writer.WriteStartElement(value.XmlElement);
			value.WriteAttributes(writer);
			value.WriteElements(writer);
			writer.WriteEndElement();
		}

		#endregion

		#region Simple elements

		/// <summary>
		/// Text of the current element; the default when the element is empty.
		/// </summary>
		public static string ReadString(this XmlReader reader, string defaultValue)
		{
			string text = reader.ReadElementString();
			return text.Length == 0 ? defaultValue : text;
		}

		/// <summary>
		/// The current element as a boolean ("True"/"False" or "1"/"0"); the default when the
		/// element is empty.
		/// </summary>
		public static bool ReadBoolean(this XmlReader reader, bool defaultValue)
		{
			string text = reader.ReadElementString();
			return text.Trim().Length == 0 ? defaultValue : ParseBoolean(text);
		}

		public static int ReadInt(this XmlReader reader, string name)
		{
			return int.Parse(reader.ReadElementString(name), CultureInfo.InvariantCulture);
		}

		public static double ReadDouble(this XmlReader reader, string name)
		{
			return double.Parse(reader.ReadElementString(name), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Text of the element when the reader is on an element with the name; otherwise null,
		/// and the reader does not move.
		/// </summary>
		public static string ReadIfExists(this XmlReader reader, string name)
		{
			reader.MoveToContent();
			if (reader.NodeType != XmlNodeType.Element || reader.Name != name)
				return null;
			return reader.ReadElementString(name);
		}

		/// <summary>
		/// Writes the element only when the value is not null.
		/// </summary>
		public static void WriteIfExists(this XmlWriter writer, string name, string value)
		{
			if (value != null)
				writer.WriteElementString(name, value);
		}

		/// <summary>
		/// Writes the attribute only when the value is not null.
		/// </summary>
		public static void WriteAttributeIfExists(this XmlWriter writer, string name, string value)
		{
			if (value != null)
				writer.WriteAttributeString(name, value);
		}

		public static void WriteElement(this XmlWriter writer, string name, string value)
		{
			writer.WriteElementString(name, value);
		}

		public static void WriteElement(this XmlWriter writer, string name, bool value)
		{
			writer.WriteElementString(name, value.ToString());
		}

		public static void WriteElement(this XmlWriter writer, string name, int value)
		{
			writer.WriteElementString(name, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void WriteElement(this XmlWriter writer, string name, long value)
		{
			writer.WriteElementString(name, value.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The element's date, stored as ticks; the default when the element is empty.
		/// </summary>
		public static DateTime ReadDateTime(this XmlReader reader, string name, DateTime defaultValue)
		{
			string text = reader.ReadElementString(name);
			return text.Trim().Length == 0 ? defaultValue : (DateTime)StringToValue(text.Trim(), typeof(DateTime));
		}

		public static void WriteDateTime(this XmlWriter writer, string name, DateTime value)
		{
			writer.WriteElementString(name, ValueToString(value));
		}

		public static TimeSpan ReadTimeSpan(this XmlReader reader, string name, TimeSpan defaultValue)
		{
			string text = reader.ReadElementString(name);
			return text.Trim().Length == 0 ? defaultValue : (TimeSpan)StringToValue(text.Trim(), typeof(TimeSpan));
		}

		public static void WriteTimeSpan(this XmlWriter writer, string name, TimeSpan value)
		{
			writer.WriteElementString(name, ValueToString(value));
		}

		/// <summary>
		/// A colour as "#AARRGGBB", or by name for named colours.
		/// </summary>
		public static Color ReadColor(this XmlReader reader, string name)
		{
			string text = reader.ReadElementString(name).Trim();
			if (text.StartsWith("#"))
				return Color.FromArgb(int.Parse(text.Substring(1), NumberStyles.HexNumber));
			return Color.FromName(text);
		}

		public static void WriteColor(this XmlWriter writer, string name, Color value)
		{
			writer.WriteElementString(name, value.IsNamedColor ? value.Name : "#" + value.ToArgb().ToString("X8"));
		}

		#endregion

		#region Arrays

		/// <summary>
		/// Writes an element with one "item" element per value.
		/// </summary>
		public static void WriteArray<T>(this XmlWriter writer, string name, T[] values)
		{
			writer.WriteStartElement(name);
			if (values != null)
				foreach (T value in values)
					writer.WriteElementString("item", value == null ? "" : ValueToString(value));
			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads an element written by WriteArray.
		/// </summary>
		public static T[] ReadArray<T>(this XmlReader reader, string name)
		{
			List<T> result = new List<T>();
			reader.MoveToContent();
			bool empty = reader.IsEmptyElement;
			reader.ReadStartElement(name);
			if (empty)
				return result.ToArray();
			reader.MoveToContent();
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				if (reader.NodeType == XmlNodeType.Element)
					result.Add((T)StringToValue(reader.ReadElementString(), typeof(T)));
				else
					reader.Skip();
				reader.MoveToContent();
			}
			reader.ReadEndElement();
			return result.ToArray();
		}

		public static void WriteStringArray(this XmlWriter writer, string name, string[] values)
		{
			WriteArray<string>(writer, name, values);
		}

		public static string[] ReadStringArray(this XmlReader reader, string name)
		{
			return ReadArray<string>(reader, name);
		}

		public static void WriteIntArray(this XmlWriter writer, string name, int[] values)
		{
			WriteArray<int>(writer, name, values);
		}

		public static int[] ReadIntArray(this XmlReader reader, string name)
		{
			return ReadArray<int>(reader, name);
		}

		#endregion

		#region Binary and tables

		/// <summary>
		/// Writes a serializable object as Base64 of its binary serialization; null as an empty
		/// element.
		/// </summary>
		public static void WriteBinarySerialized(this XmlWriter writer, string name, object value)
		{
			writer.WriteStartElement(name);
			if (value != null)
				writer.WriteString(System.Convert.ToBase64String(Serialize(value)));
			writer.WriteEndElement();
		}

		public static object ReadBinarySerialized(this XmlReader reader, string name)
		{
			string text = reader.ReadElementString(name);
			if (text.Trim().Length == 0)
				return null;
			return Deserialize(System.Convert.FromBase64String(text));
		}

		private static byte[] Serialize(object value)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(stream, value);
				return stream.ToArray();
			}
		}

		private static object Deserialize(byte[] data)
		{
			using (MemoryStream stream = new MemoryStream(data))
				return new BinaryFormatter().Deserialize(stream);
		}

		private static bool IsTextType(Type type)
		{
			return type == typeof(string) || type.IsPrimitive || type.IsEnum || type == typeof(DateTime) || type == typeof(TimeSpan)
				|| type == typeof(decimal) || type == typeof(Guid) || type == typeof(IPAddress);
		}

		/// <summary>
		/// Writes a table as a "dataTable" element: its type, what the table itself saves when
		/// it is ISyviNiaXml, its columns with their types and its rows. Each cell names its
		/// type; cells of types without a text form are binary serialized.
		/// </summary>
		public static void WriteTable(this XmlWriter writer, DataTable table)
		{
			writer.WriteStartElement("dataTable");
			writer.WriteAttributeString("type", GetTypeString(table.GetType()));
			writer.WriteAttributeString("name", table.TableName);

			if (table is ISyviNiaXml)
			{
				writer.WriteStartElement("tableData");
				((ISyviNiaXml)table).Write(writer);
				writer.WriteEndElement();
			}

			writer.WriteStartElement("columns");
			foreach (DataColumn column in table.Columns)
			{
				writer.WriteStartElement("column");
				writer.WriteAttributeString("name", column.ColumnName);
				writer.WriteAttributeString("type", GetTypeString(column.DataType));
				if (column.Caption != column.ColumnName)
					writer.WriteAttributeString("caption", column.Caption);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			writer.WriteStartElement("rows");
			foreach (DataRow row in table.Rows)
			{
				if (row.RowState == DataRowState.Deleted)
					continue;
				writer.WriteStartElement("row");
				foreach (DataColumn column in table.Columns)
					WriteCell(writer, row[column]);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			writer.WriteEndElement();
		}

		private static void WriteCell(XmlWriter writer, object value)
		{
			writer.WriteStartElement("cell");
			if (value == null || value is DBNull)
				writer.WriteAttributeString("null", "1");
			else if (IsTextType(value.GetType()))
			{
				writer.WriteAttributeString("type", GetTypeString(value.GetType()));
				writer.WriteString(ValueToString(value));
			}
			else
			{
				writer.WriteAttributeString("binary", "1");
				writer.WriteString(System.Convert.ToBase64String(Serialize(value)));
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads a "dataTable" element written by WriteTable, as a table of the type it names.
		/// </summary>
		public static DataTable ReadTable(this XmlReader reader)
		{
			reader.MoveToContent();
			Type type = GetType(reader.GetAttribute("type"));
			DataTable table = (DataTable)Activator.CreateInstance(type, true);
			string name = reader.GetAttribute("name");
			if (name != null)
				table.TableName = name;

			bool empty = reader.IsEmptyElement;
			reader.ReadStartElement("dataTable");
			if (empty)
				return table;

			reader.MoveToContent();
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "tableData":
						if (reader.IsEmptyElement)
						{
							reader.Skip();
							break;
						}
						reader.ReadStartElement("tableData");
						reader.MoveToContent();
						((ISyviNiaXml)table).Read(reader);
						reader.MoveToContent();
						reader.ReadEndElement();
						break;
					case "columns":
						ReadColumns(reader, table);
						break;
					case "rows":
						ReadRows(reader, table);
						break;
					default:
						reader.Skip();
						break;
				}
				reader.MoveToContent();
			}
			reader.ReadEndElement();
			table.AcceptChanges();
			return table;
		}

		private static void ReadColumns(XmlReader reader, DataTable table)
		{
			bool empty = reader.IsEmptyElement;
			reader.ReadStartElement("columns");
			if (empty)
				return;
			reader.MoveToContent();
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				if (reader.Name == "column")
				{
					string name = reader.GetAttribute("name");
					Type type = GetType(reader.GetAttribute("type"));
					DataColumn column = table.Columns.Contains(name) ? table.Columns[name] : table.Columns.Add(name, type);
					string caption = reader.GetAttribute("caption");
					if (caption != null)
						column.Caption = caption;
				}
				reader.Skip();
				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}

		private static void ReadRows(XmlReader reader, DataTable table)
		{
			bool empty = reader.IsEmptyElement;
			reader.ReadStartElement("rows");
			if (empty)
				return;
			reader.MoveToContent();
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				if (reader.Name != "row")
				{
					reader.Skip();
					reader.MoveToContent();
					continue;
				}

				List<object> values = new List<object>();
				bool emptyRow = reader.IsEmptyElement;
				reader.ReadStartElement("row");
				if (!emptyRow)
				{
					reader.MoveToContent();
					while (reader.NodeType != XmlNodeType.EndElement)
					{
						values.Add(ReadCell(reader));
						reader.MoveToContent();
					}
					reader.ReadEndElement();
				}
				table.Rows.Add(values.ToArray());
				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}

		private static object ReadCell(XmlReader reader)
		{
			string isNull = reader.GetAttribute("null");
			string binary = reader.GetAttribute("binary");
			string type = reader.GetAttribute("type");
			string text = reader.ReadElementString();
			if (isNull == "1")
				return DBNull.Value;
			if (binary == "1")
				return Deserialize(System.Convert.FromBase64String(text));
			return StringToValue(text, GetType(type));
		}

		#endregion
	}
}
