using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;

using SyviNia.Database.Resources;
using SyviNia.Library;

namespace SyviNia.Database
{
	/// <summary>
	/// Reads and writes the values of the storage streams: little-endian numbers, length-prefixed
	/// UTF-8 strings (length -1 for null), tagged values of any type and application blobs. An
	/// instance keeps a small buffer, so it must not be shared between threads.
	/// </summary>
	public sealed class SerializerHelper
	{
		/// <summary>
		/// A string longer than this is taken for damaged data.
		/// </summary>
		private const int MaxStringLength = 256 * 1024 * 1024;

		/// <summary>
		/// These numbers are written into stored data; changing or reusing one makes existing
		/// streams read back as a different type.
		/// </summary>
		private enum Tag : byte
		{
			Null = 0,
			String = 1,
			Int32 = 2,
			Int64 = 3,
			Boolean = 4,
			DateTime = 5,
			TimeSpan = 6,
			Double = 7,
			Single = 8,
			Int16 = 9,
			Byte = 10,
			Char = 11,
			Guid = 12,
			IPAddress = 13,
			IPEndPoint = 14,
			WebAddress = 15,
			Type = 16,
			Enum = 17,
			Array = 18,
			Stream = 19,
			Xml = 20,
			Binary = 21,
			Decimal = 22
		}

		/// <summary>
		/// Sixteen bytes covers the widest fixed value, which is eight bytes, and lets ReadString
		/// decode short strings without allocating.
		/// </summary>
		private byte[] buffer = new byte[16];

		public SerializerHelper()
		{
		}

		#region Primitives

		/// <summary>
		/// Stream.Read may return fewer bytes than asked, so this loops. A zero read means the
		/// stream ended inside a value, and it throws rather than return a partial one.
		/// </summary>
		private void Fill(Stream stream, byte[] bytes, int count)
		{
			int offset = 0;
			while (offset < count)
			{
				int read = stream.Read(bytes, offset, count - offset);
				if (read <= 0)
				{
					throw new EndOfStreamException();
				}
				offset += read;
			}
		}

		public void WriteInt32(Stream stream, int value)
		{
			// The lowest byte goes first whatever the machine's order: 0x01020304 is written as 04
			// 03 02 01.
			buffer[0] = (byte)value;
			buffer[1] = (byte)(value >> 8);
			buffer[2] = (byte)(value >> 16);
			buffer[3] = (byte)(value >> 24);
			stream.Write(buffer, 0, 4);
		}

		public int ReadInt32(Stream stream)
		{
			Fill(stream, buffer, 4);
			// The top byte shifted by 24 lands in the sign bit, so negative values come back
			// unchanged.
			return buffer[0] | (buffer[1] << 8) | (buffer[2] << 16) | (buffer[3] << 24);
		}

		public void WriteInt64(Stream stream, long value)
		{
			for (int i = 0; i < 8; i++)
			{
				buffer[i] = (byte)(value >> (8 * i));
			}
			stream.Write(buffer, 0, 8);
		}

		public long ReadInt64(Stream stream)
		{
			Fill(stream, buffer, 8);
			long value = 0;
			// The value is built from the highest byte down. Each byte is unsigned, so OR-ing it
			// in never spreads a sign.
			for (int i = 7; i >= 0; i--)
			{
				value = (value << 8) | buffer[i];
			}
			return value;
		}

		public void WriteInt16(Stream stream, short value)
		{
			buffer[0] = (byte)value;
			buffer[1] = (byte)(value >> 8);
			stream.Write(buffer, 0, 2);
		}

		public short ReadInt16(Stream stream)
		{
			Fill(stream, buffer, 2);
			// The cast restores the sign: bytes FF FF give 0xFFFF, which becomes -1.
			return (short)(buffer[0] | (buffer[1] << 8));
		}

		public void WriteByte(Stream stream, byte value)
		{
			buffer[0] = value;
			stream.Write(buffer, 0, 1);
		}

		public byte ReadByte(Stream stream)
		{
			Fill(stream, buffer, 1);
			return buffer[0];
		}

		public void WriteBoolean(Stream stream, bool value)
		{
			WriteByte(stream, value ? (byte)1 : (byte)0);
		}

		public bool ReadBoolean(Stream stream)
		{
			// Any non-zero byte reads as true.
			return ReadByte(stream) != 0;
		}

		public void WriteChar(Stream stream, char value)
		{
			WriteInt16(stream, (short)value);
		}

		public char ReadChar(Stream stream)
		{
			return (char)ReadInt16(stream);
		}

		public void WriteSingle(Stream stream, float value)
		{
			// GetBytes and ToInt32 use the same machine order, so only the bit pattern passes
			// through; WriteInt32 sets the stream order.
			WriteInt32(stream, BitConverter.ToInt32(BitConverter.GetBytes(value), 0));
		}

		public float ReadSingle(Stream stream)
		{
			return BitConverter.ToSingle(BitConverter.GetBytes(ReadInt32(stream)), 0);
		}

		public void WriteDouble(Stream stream, double value)
		{
			WriteInt64(stream, BitConverter.DoubleToInt64Bits(value));
		}

		public double ReadDouble(Stream stream)
		{
			return BitConverter.Int64BitsToDouble(ReadInt64(stream));
		}

		public void WriteDateTime(Stream stream, DateTime value)
		{
			// ToBinary keeps the DateTime's Kind, so FromBinary gives back a matching UTC, local
			// or unspecified value.
			WriteInt64(stream, value.ToBinary());
		}

		public DateTime ReadDateTime(Stream stream)
		{
			return DateTime.FromBinary(ReadInt64(stream));
		}

		public void WriteTimeSpan(Stream stream, TimeSpan value)
		{
			WriteInt64(stream, value.Ticks);
		}

		public TimeSpan ReadTimeSpan(Stream stream)
		{
			return new TimeSpan(ReadInt64(stream));
		}

		public void WriteBytes(Stream stream, byte[] value)
		{
			// Unlike WriteString there is no null marker here, so value must not be null.
			WriteInt32(stream, value.Length);
			stream.Write(value, 0, value.Length);
		}

		public byte[] ReadBytes(Stream stream)
		{
			int length = ReadInt32(stream);
			// The length is checked before allocating, so a damaged length fails here rather than
			// asking for a huge array.
			if (length < 0 || length > MaxStringLength)
			{
				throw new InvalidDataException(Strings.Localizer["SerializerHelper.StringTooBig"]);
			}
			byte[] bytes = new byte[length];
			Fill(stream, bytes, length);
			return bytes;
		}

		public void WriteString(Stream stream, string value)
		{
			if (value == null)
			{
				// Null is written as -1, kept apart from 0, so null and the empty string both
				// round trip.
				WriteInt32(stream, -1);
				return;
			}
			// The prefix is the UTF-8 byte count, not the character count: "é" takes 2 bytes.
			byte[] bytes = Encoding.UTF8.GetBytes(value);
			WriteInt32(stream, bytes.Length);
			stream.Write(bytes, 0, bytes.Length);
		}

		public string ReadString(Stream stream)
		{
			int length = ReadInt32(stream);
			if (length == -1)
			{
				return null;
			}
			if (length < -1 || length > MaxStringLength)
			{
				throw new InvalidDataException(Strings.Localizer["SerializerHelper.StringTooBig"]);
			}
			// Strings of up to 16 bytes decode from the shared buffer. GetString reads only length
			// bytes, so stale bytes after them do not matter. A length of 0 reads nothing and
			// gives "".
			byte[] bytes = length <= buffer.Length ? buffer : new byte[length];
			Fill(stream, bytes, length);
			return Encoding.UTF8.GetString(bytes, 0, length);
		}

		#endregion

		#region Tagged values

		/// <summary>
		/// Writes a value of any supported type behind a one-byte tag naming its kind.
		/// </summary>
		public void WriteValue(Stream stream, object value)
		{
			if (value == null)
			{
				WriteByte(stream, (byte)Tag.Null);
			}
			else if (value is string)
			{
				WriteByte(stream, (byte)Tag.String);
				WriteString(stream, (string)value);
			}
			else if (value is Enum)
			{
				WriteByte(stream, (byte)Tag.Enum);
				WriteString(stream, XmlSupport.GetTypeString(value.GetType()));
				// The value is widened to Int64 so an enum of any underlying type fits; the type
				// name lets ReadValue rebuild the enum.
				WriteInt64(stream, Convert.ToInt64(value));
			}
			else if (value is int)
			{
				WriteByte(stream, (byte)Tag.Int32);
				WriteInt32(stream, (int)value);
			}
			else if (value is long)
			{
				WriteByte(stream, (byte)Tag.Int64);
				WriteInt64(stream, (long)value);
			}
			else if (value is bool)
			{
				WriteByte(stream, (byte)Tag.Boolean);
				WriteBoolean(stream, (bool)value);
			}
			else if (value is DateTime)
			{
				WriteByte(stream, (byte)Tag.DateTime);
				WriteDateTime(stream, (DateTime)value);
			}
			else if (value is TimeSpan)
			{
				WriteByte(stream, (byte)Tag.TimeSpan);
				WriteTimeSpan(stream, (TimeSpan)value);
			}
			else if (value is double)
			{
				WriteByte(stream, (byte)Tag.Double);
				WriteDouble(stream, (double)value);
			}
			else if (value is float)
			{
				WriteByte(stream, (byte)Tag.Single);
				WriteSingle(stream, (float)value);
			}
			else if (value is short)
			{
				WriteByte(stream, (byte)Tag.Int16);
				WriteInt16(stream, (short)value);
			}
			else if (value is byte)
			{
				WriteByte(stream, (byte)Tag.Byte);
				WriteByte(stream, (byte)value);
			}
			else if (value is char)
			{
				WriteByte(stream, (byte)Tag.Char);
				WriteChar(stream, (char)value);
			}
			else if (value is decimal)
			{
				WriteByte(stream, (byte)Tag.Decimal);
				// GetBits gives four ints: low, middle, high, then sign and scale. ReadValue reads
				// them back in this order.
				foreach (int part in decimal.GetBits((decimal)value))
				{
					WriteInt32(stream, part);
				}
			}
			else if (value is Guid)
			{
				WriteByte(stream, (byte)Tag.Guid);
				WriteBytes(stream, ((Guid)value).ToByteArray());
			}
			else if (value is IPAddress)
			{
				WriteByte(stream, (byte)Tag.IPAddress);
				// IPv4 takes four bytes and IPv6 sixteen; the length prefix tells them apart. The
				// IPv6 scope id is not stored.
				WriteBytes(stream, ((IPAddress)value).GetAddressBytes());
			}
			else if (value is IPEndPoint)
			{
				WriteByte(stream, (byte)Tag.IPEndPoint);
				// The address goes as a tagged value, so ReadValue reads its tag before the port.
				WriteValue(stream, ((IPEndPoint)value).Address);
				WriteInt32(stream, ((IPEndPoint)value).Port);
			}
			else if (value is WebAddress)
			{
				WebAddress address = (WebAddress)value;
				WriteByte(stream, (byte)Tag.WebAddress);
				// These six fields must stay in the order ReadValue reads them.
				WriteString(stream, address.Scheme);
				WriteString(stream, address.UserInfo);
				WriteString(stream, address.Host);
				WriteInt32(stream, address.RawPort);
				WriteString(stream, address.Resource);
				WriteString(stream, address.Query);
			}
			else if (value is Type)
			{
				WriteByte(stream, (byte)Tag.Type);
				WriteString(stream, XmlSupport.GetTypeString((Type)value));
			}
			else if (value is Array)
			{
				Array array = (Array)value;
				WriteByte(stream, (byte)Tag.Array);
				// The element type and count come first, then each item with its own tag, so an
				// object[] may hold mixed supported types.
				WriteString(stream, XmlSupport.GetTypeString(value.GetType().GetElementType()));
				WriteInt32(stream, array.Length);
				foreach (object item in array)
				{
					WriteValue(stream, item);
				}
			}
			else if (value is Stream)
			{
				Stream source = (Stream)value;
				MemoryStream copy = new MemoryStream();
				// A seekable source is copied from its start and left rewound. Any other source is
				// copied from where it stands and left at its end.
				if (source.CanSeek)
				{
					source.Seek(0, SeekOrigin.Begin);
				}
				source.CopyTo(copy);
				if (source.CanSeek)
				{
					source.Seek(0, SeekOrigin.Begin);
				}
				WriteByte(stream, (byte)Tag.Stream);
				WriteBytes(stream, copy.ToArray());
			}
			else if (value is ISyviNiaXml)
			{
				StringBuilder xml = new StringBuilder();
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.OmitXmlDeclaration = true;
				using (XmlWriter writer = XmlWriter.Create(xml, settings))
				{
					// ReadValue expects this "value" wrapper around the object's own XML.
					writer.WriteStartElement("value");
					((ISyviNiaXml)value).Write(writer);
					writer.WriteEndElement();
				}
				WriteByte(stream, (byte)Tag.Xml);
				WriteString(stream, XmlSupport.GetTypeString(value.GetType()));
				WriteString(stream, xml.ToString());
			}
			else if (value.GetType().IsSerializable)
			{
				MemoryStream data = new MemoryStream();
				new BinaryFormatter().Serialize(data, value);
				WriteByte(stream, (byte)Tag.Binary);
				WriteBytes(stream, data.ToArray());
			}
			else
			{
				throw new NotSupportedException(Strings.Localizer.GetFormat("SerializerBuilder.UnsupportedType", value.GetType()));
			}
		}

		/// <summary>
		/// Reads a value written by WriteValue.
		/// </summary>
		public object ReadValue(Stream stream)
		{
			Tag tag = (Tag)ReadByte(stream);
			switch (tag)
			{
				case Tag.Null:
					return null;
				case Tag.String:
					return ReadString(stream);
				case Tag.Int32:
					return ReadInt32(stream);
				case Tag.Int64:
					return ReadInt64(stream);
				case Tag.Boolean:
					return ReadBoolean(stream);
				case Tag.DateTime:
					return ReadDateTime(stream);
				case Tag.TimeSpan:
					return ReadTimeSpan(stream);
				case Tag.Double:
					return ReadDouble(stream);
				case Tag.Single:
					return ReadSingle(stream);
				case Tag.Int16:
					return ReadInt16(stream);
				case Tag.Byte:
					return ReadByte(stream);
				case Tag.Char:
					return ReadChar(stream);
				case Tag.Decimal:
					// C# evaluates array initialisers left to right, so the four reads follow the
					// stream order.
					return new decimal(new int[] { ReadInt32(stream), ReadInt32(stream), ReadInt32(stream), ReadInt32(stream) });
				case Tag.Guid:
					return new Guid(ReadBytes(stream));
				case Tag.IPAddress:
					return new IPAddress(ReadBytes(stream));
				case Tag.IPEndPoint:
				{
					IPAddress address = (IPAddress)ReadValue(stream);
					return new IPEndPoint(address, ReadInt32(stream));
				}
				case Tag.WebAddress:
				{
					string scheme = ReadString(stream);
					string userInfo = ReadString(stream);
					string host = ReadString(stream);
					int port = ReadInt32(stream);
					string resource = ReadString(stream);
					string query = ReadString(stream);
					return new WebAddress(scheme, userInfo, host, port, resource, query);
				}
				case Tag.Type:
					return XmlSupport.GetType(ReadString(stream));
				case Tag.Enum:
				{
					Type type = XmlSupport.GetType(ReadString(stream));
					return Enum.ToObject(type, ReadInt64(stream));
				}
				case Tag.Array:
				{
					Type elementType = XmlSupport.GetType(ReadString(stream));
					int length = ReadInt32(stream);
					if (length < 0 || length > MaxStringLength)
					{
						throw new InvalidDataException(Strings.Localizer["SerializerHelper.StringTooBig"]);
					}
					// Each element carries its own tag, and SetValue throws when one does not fit
					// the element type.
					Array array = Array.CreateInstance(elementType, length);
					for (int i = 0; i < length; i++)
					{
						array.SetValue(ReadValue(stream), i);
					}
					return array;
				}
				case Tag.Stream:
					// The result is a new MemoryStream at position 0 holding the copied bytes.
					return new MemoryStream(ReadBytes(stream));
				case Tag.Xml:
				{
					Type type = XmlSupport.GetType(ReadString(stream));
					string xml = ReadString(stream);
					using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
					{
						reader.MoveToContent();
						reader.ReadStartElement("value");
						reader.MoveToContent();
						object result;
						// A constructor taking an XmlReader is used when there is one. Otherwise
						// the type needs a parameterless constructor and must implement
						// ISyviNiaXml. Either way the reader is on the first node inside "value".
						if (type.GetConstructor(new Type[] { typeof(XmlReader) }) != null)
						{
							result = Activator.CreateInstance(type, new object[] { reader });
						}
						else
						{
							result = Activator.CreateInstance(type);
							((ISyviNiaXml)result).Read(reader);
						}
						return result;
					}
				}
				case Tag.Binary:
					return new BinaryFormatter().Deserialize(new MemoryStream(ReadBytes(stream)));
				default:
					// Position - 1 points back at the tag byte just read; -1 is used when the
					// stream cannot seek.
					throw new InvalidDataException(Strings.Localizer.GetFormat("SerializerHelper.UnknownTagInReadValue",
						(int)tag, stream.CanSeek ? stream.Position - 1 : -1));
			}
		}

		#endregion

		#region Application blobs

		/// <summary>
		/// Writes a flag and, for a bag, its XML; every record gets an entry, so the app stream
		/// stays in step with the data streams.
		/// </summary>
		public void WritePropertyBag(Stream stream, PropertyBag bag)
		{
			if (bag == null)
			{
				WriteBoolean(stream, false);
				return;
			}
			StringBuilder xml = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create(xml, settings))
			{
				writer.WriteStartElement("blob");
				bag.Write(writer);
				writer.WriteEndElement();
			}
			WriteBoolean(stream, true);
			WriteString(stream, xml.ToString());
		}

		/// <summary>
		/// Returns null at the end of the stream or for a record stored without a blob.
		/// </summary>
		public PropertyBag ReadPropertyBag(Stream stream)
		{
			// Stream.ReadByte gives -1 at the end instead of throwing, so a stream with fewer
			// entries than records reads the rest as having no blob.
			int flag = stream.ReadByte();
			if (flag <= 0)
			{
				return null;
			}
			using (XmlReader reader = XmlReader.Create(new StringReader(ReadString(stream))))
			{
				reader.MoveToContent();
				// A self-closing blob element gives an empty bag.
				if (reader.IsEmptyElement)
				{
					return new PropertyBag();
				}
				reader.ReadStartElement("blob");
				return new PropertyBag(reader);
			}
		}

		#endregion
	}
}
