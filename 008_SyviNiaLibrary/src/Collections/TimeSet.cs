using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace SyviNia.Library
{
	/// <summary>
	/// The times of day a criterion accepts, as a union of time ranges, saved as a
	/// timeRangeCollection element.
	/// </summary>
	[Serializable]
	public class TimeSet : ICloneable
	{
		private TimeRangeCollection items = new TimeRangeCollection();

		public TimeSet()
		{
		}

		public TimeSet(XmlReader reader)
		{
			Read(reader);
		}

		public TimeRangeCollection Items
		{
			get { return items; }
		}

		public event TimeRangeChangedEventHandler Changed
		{
			// Handlers attach to the collection itself. Clear and Read keep the same collection,
			// so handlers stay attached, and a clone gets none of them.
			add { items.Changed += value; }
			remove { items.Changed -= value; }
		}

		public void Add(TimeSpan lower, TimeSpan upper)
		{
			items.Add(new TimeRange(lower, upper));
		}

		public void Clear()
		{
			items.Clear();
		}

		public object Clone()
		{
			TimeSet result = new TimeSet();
			foreach (TimeRange range in items)
				result.items.Add((TimeRange)range.Clone());
			return result;
		}

		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder();
			foreach (TimeRange range in items)
			{
				if (buffer.Length > 0)
					buffer.Append(", ");
				buffer.Append(range.ToString());
			}
			return buffer.ToString();
		}

		public void Read(XmlReader reader)
		{
			items.Clear();
			// There is no MoveToContent here, so the reader must already be on the
			// timeRangeCollection element.
			bool empty = reader.IsEmptyElement;
			reader.ReadStartElement("timeRangeCollection");
			if (empty)
				return;

			reader.MoveToContent();
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				if (reader.Name == "timeRange")
				{
					// A missing attribute makes TimeSpan.Parse throw.
					TimeSpan lower = TimeSpan.Parse(reader.GetAttribute("lower"), CultureInfo.InvariantCulture);
					TimeSpan upper = TimeSpan.Parse(reader.GetAttribute("upper"), CultureInfo.InvariantCulture);
					items.Add(new TimeRange(lower, upper));
				}
				// Skip runs for every child, including after a timeRange's attributes are read,
				// and it steps over other elements.
				reader.Skip();
				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("timeRangeCollection");
			foreach (TimeRange range in items)
			{
				writer.WriteStartElement("timeRange");
				// The "c" format writes 1 h 30 min as "01:30:00", which Read parses back.
				writer.WriteAttributeString("lower", range.Lower.ToString("c", CultureInfo.InvariantCulture));
				writer.WriteAttributeString("upper", range.Upper.ToString("c", CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}
}
