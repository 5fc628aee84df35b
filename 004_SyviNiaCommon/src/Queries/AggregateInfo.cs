/*
 * Describes a summary column that pairs a column definition with an Aggregate kind, turns into a
 * Column for queries and round-trips through an aggregateInfo XML element. It is built either from
 * a member, whose IsAdvanced flag is passed to the base, or from an XmlReader via Read. Write
 * emits the same attributes that Read consumes, storing the aggregate as its integer value.
 * Equality extends the base comparison with the aggregate.
 */
using System;
using System.Xml;
using SyviNia.Library;

namespace SyviNia.Common.Queries
{
	[Serializable]
	public class AggregateInfo : ColumnInfo, ISyviNiaXml
	{
		private Aggregate aggregate;

		internal AggregateInfo ( Member member, string name, string description, string expression, Aggregate aggregate, Type type ) : base ( member, name, description, expression, type, (member != null && member.IsAdvanced) )
		{
			this.aggregate = aggregate;
		}

		public AggregateInfo ( XmlReader reader )
		{
			Read(reader);
		}

		public Aggregate Aggregate
		{
			get { return this.aggregate; }
		}

		public override Column ToColumn()
		{
			return new Column(expression, name, aggregate);
		}

		public override string ToString()
		{
			return name;
		}

		#region ISyviNiaXml Implementation

		public void Read(XmlReader reader)
		{
			if (reader.Name == "aggregateInfo")
			{
				// Type is cleared first so an element without a type attribute leaves it null
				// instead of keeping an earlier value; the other fields keep their current values
				// when their attribute is missing.
				type = null;
				while (reader.MoveToNextAttribute())
				{
					switch (reader.Name)
					{
						case "name":
							name = reader.Value;
							break;
						case "description":
							description = reader.Value;
							break;
						case "expression":
							expression = reader.Value;
							break;
						case "type":
							type = XmlSupport.GetType(reader.Value);
							break;
						case "aggregate":
							aggregate = (Aggregate) int.Parse(reader.Value);
							break;
					}
				}
				// Returns from the attributes to the element node so that ReadStartElement can
				// consume it.
				reader.MoveToElement();
			}
			// Child content is never read here: a non-empty element is expected to close right
			// after its start tag, since ReadEndElement follows directly.
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement("aggregateInfo");
			}
			else
			{
				reader.ReadStartElement("aggregateInfo");
				reader.ReadEndElement();
			}
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("aggregateInfo");
			writer.WriteAttributeString("name", name);
			writer.WriteAttributeString("description", description);
			writer.WriteAttributeString("expression", expression);
			writer.WriteAttributeString("type", XmlSupport.GetTypeString(type));
			writer.WriteAttributeString("aggregate", ((int) aggregate).ToString());
			writer.WriteEndElement();
		}

		#endregion

		#region Equals

		public override bool Equals(object obj)
		{
			if (!base.Equals(obj)) return false;
			if (!(obj is AggregateInfo)) return false;
			AggregateInfo other = (AggregateInfo) obj;
			if (this.aggregate != other.Aggregate) return false;
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode() ^ this.aggregate.GetHashCode();
		}

		public static bool Equals ( AggregateInfo[] a, AggregateInfo[] b )
		{
			// Two null arrays also compare as unequal; otherwise elements are compared pairwise in
			// order.
			if (a == null || b == null) return false;
			if (a.Length != b.Length) return false;
			for (int i = 0; i < a.Length; i++)
			{
				if (!a[i].Equals(b[i])) return false;
			}
			return true;
		}

		#endregion
	}
}
