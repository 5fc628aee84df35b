/*
 * Pairs a column name with a sort direction and reads or writes it as a queryOrder XML element,
 * with the direction stored as its integer value.
 */
using System;
using System.Xml;
using SyviNia.Library;

namespace SyviNia.Common.Queries
{
	/// <summary>
	///		Defines the directions that a query result can be ordered by
	/// </summary>
	[Serializable]
	public class QueryOrder : ICloneable, ISyviNiaXml
	{
		/// <summary>
		///		Private attributes specifying the display and order direction
		/// </summary>
		private string column;
		private QueryOrderDirection orderDirection;

		public QueryOrder()
		{}
		
		public QueryOrder(XmlReader reader)
		{
			this.Read(reader);
		}
		public QueryOrder(string column, QueryOrderDirection orderDirection)
		{
			this.column = column;
			this.orderDirection = orderDirection;
		}

		#region Public Properties
		public string Column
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
		public QueryOrderDirection OrderDirection
		{
			get
			{
				return orderDirection;
			}
			set
			{
				orderDirection = value;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		///		Gets the hashcode
		/// </summary>
		public override int GetHashCode()
		{
			return 
				column.GetHashCode()
				^ orderDirection.GetHashCode();				
		}
		/// <summary>
		///		Equality
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is QueryOrder))
				return false;
			
			QueryOrder order = (QueryOrder)obj;
		
			// Column names compare ordinally, so case matters here, unlike in Column.Equals.
			if (column != order.column)
				return false;
			
			if (orderDirection != order.orderDirection)
				return false;
			return true;
		}
		#endregion 

		#region Implementation of System.ICloneable interface
		public object Clone()
		{
			// Returns a new QueryOrder with the same column name and direction.
			return this==null ? null : new QueryOrder(this.Column, this.orderDirection);
		}
		#endregion

		#region ISyviNiaXml

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("queryOrder");
			writer.WriteAttributeString("column",column);
			writer.WriteAttributeString("orderDirection",((int)this.orderDirection).ToString());
			writer.WriteEndElement();
		}

		public void Read(XmlReader reader)
		{
			// Does nothing unless positioned on a queryOrder element. Attributes missing from the
			// element leave the current values in place.
			if (reader.Name!="queryOrder") return;
			while (reader.MoveToNextAttribute())
			{
				switch (reader.Name)
				{
					case "column":
						this.column = reader.Value;
						break;
					case "orderDirection":
						// Reads back the integer that Write emits and casts it to the direction.
						// Int32.Parse throws FormatException on non-integer text.
						this.orderDirection=(QueryOrderDirection)Int32.Parse(reader.Value);
						break;
				}
			}	
			// Goes back to the element and consumes it. A non-empty queryOrder element must hold
			// no child nodes.
			reader.MoveToElement();
			if(reader.IsEmptyElement)
				reader.ReadStartElement("queryOrder");
			else
			{
				reader.ReadStartElement("queryOrder");
				reader.ReadEndElement();				
			}
			
		}
		#endregion
	}
}
