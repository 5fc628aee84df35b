/*
 * Defines a "having" restriction on a query result. An abstract base ties a column name to
 * validation against a QueryDefinition, cloning, and XML reading and writing. HavingTopN is the
 * top-or-bottom-N variant, holding a column, a row count and an inverse flag. Validate checks it
 * against the query, Clone copies it, and Equals and GetHashCode compare it by value. It
 * round-trips through a havingTopN element whose attributes carry its three fields.
 */
using System;
using SyviNia.Library;
using System.Xml;
using Strings = SyviNia.Common.Resources.Strings;

namespace SyviNia.Common.Queries
{
	[Serializable]
	public abstract class Having: ICloneable, ISyviNiaXml
	{
		public abstract string Column
		{
			get;
			set;
		}

		public abstract void Validate(QueryDefinition query);

		#region ICloneable Members

		public abstract object Clone();

		#endregion

		#region ISyviNiaXml Members

		public abstract void Read(XmlReader reader);

		public abstract void Write(XmlWriter writer);

		#endregion
	}

	[Serializable]
	public class HavingTopN: Having
	{
		private string column;
		/// <summary>
		/// Number of rows to keep; Validate rejects any value below 1.
		/// </summary>
		private long quantity;
		/// <summary>
		/// When true the restriction means the bottom N rather than the top N, which ToString
		/// reflects in its choice of message.
		/// </summary>
		private bool inverse;


		public HavingTopN()
		{
		}

		/// <summary>
		/// Fills the fields from a havingTopN element at the reader's position and consumes that
		/// element.
		/// </summary>
		public HavingTopN(XmlReader reader)
		{
			Read(reader);
		}

		public HavingTopN(string column, long quantity)
			: this(column, quantity, false)
		{
		}

		public HavingTopN(string column, long quantity, bool inverse)
		{
			this.column = column;
			this.quantity = quantity;
			this.inverse = inverse;
		}

		public override string Column
		{
			get
			{
				return column;
			}
			set
			{
				column = value;
			}
		}

		public long Quantity
		{
			get
			{
				return quantity;
			}
			set
			{
				quantity = value;
			}
		}

		public bool Inverse
		{
			get
			{
				return inverse;
			}
			set
			{
				inverse = value;
			}
		}


		/// <summary>
		/// Throws InvalidQueryException when the query has no column of this name or the quantity
		/// is below 1; for example a quantity of 0 passes the column check and fails the second.
		/// </summary>
		public override void Validate(QueryDefinition query)
		{
			if (query.Columns[column] == null)
				throw new InvalidQueryException(query, Strings.Localizer.GetFormat("QueryHaving.ColumnNotExist", column));

			if (quantity < 1)
				throw new InvalidQueryException(query, Strings.Localizer.GetFormat("QueryHaving.InvalidQuantity", quantity));
		}


		#region ICloneable Members

		public override object Clone()
		{
			return new HavingTopN()
			{
				column = this.column,
				quantity = this.quantity,
				inverse = this.inverse
			};
		}

		#endregion

		public override int GetHashCode()
		{
			// Combines the same three fields that Equals compares, so equal instances hash alike.
			return column.GetHashCode()
				^ quantity.GetHashCode()
				^ inverse.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (obj is HavingTopN)
			{
				HavingTopN other = (HavingTopN)obj;
				if (this.column != other.column)
					return false;
				if (this.quantity != other.quantity)
					return false;
				if (this.inverse != other.inverse)
					return false;

				return true;
			}
			else
				return false;
		}

		#region ISyviNiaXml Members

		/// <summary>
		/// Attributes are read only when the reader sits on havingTopN. Unknown attributes, such as
		/// the type attribute Write emits, fall through the switch and are ignored, and a missing
		/// attribute leaves that field's current value.
		/// </summary>
		public override void Read(XmlReader reader)
		{
			if (reader.Name == "havingTopN")
			{
				while (reader.MoveToNextAttribute())
				{
					switch (reader.Name)
					{
						case "column":
							column = reader.Value;
							break;
						case "quantity":
							quantity = Int64.Parse(reader.Value);
							break;
						case "inverse":
							inverse = Boolean.Parse(reader.Value);
							break;
					}
				}
				// Moves back from the attributes to the element so ReadStartElement can consume
				// it.
				reader.MoveToElement();
			}

			// An empty element is fully consumed by ReadStartElement; otherwise the end tag must
			// be read too, which expects no child content between them.
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement("havingTopN");
			}
			else
			{
				reader.ReadStartElement("havingTopN");
				reader.ReadEndElement();
			}
		}

		public override void Write(XmlWriter writer)
		{
			writer.WriteStartElement("havingTopN");
			// Descriptive only; Read does not take it back.
			writer.WriteAttributeString("type", "Top/Bottom 'n'");
			writer.WriteAttributeString("column", column);
			writer.WriteAttributeString("quantity", quantity.ToString());
			writer.WriteAttributeString("inverse", inverse.ToString());
			writer.WriteEndElement();
		}

		#endregion

		public override string ToString()
		{
			return Strings.Localizer.GetFormat(inverse ? "QueryHaving.BottomNBy" : "QueryHaving.TopNBy", column, quantity);
		}
	}
}
