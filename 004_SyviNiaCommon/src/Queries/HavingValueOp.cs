/*
 * A HAVING condition that compares one query column against a stored 64-bit value using a ValueOp
 * comparison. The value is kept as a long plus a type tag, which marks whether the long holds
 * TimeSpan ticks. An instance can be built from fields, from text through ValueAsString, or from
 * XML through Read, and Write emits the same attributes that Read accepts. Equals, GetHashCode and
 * Clone all cover the same four fields, and ToString gives a localized description.
 */
using System;
using System.Xml;
using SyviNia.Library;
using Strings = SyviNia.Common.Resources.Strings;

namespace SyviNia.Common.Queries
{
	[Serializable]
	public class HavingValueOp:Having
	{
		private string column;
        private long compareValue;
        /// <summary>
        /// Defaults to long, so instances made by the parameterless or XML constructor read as
        /// plain numbers until Read or ValueAsString changes the tag.
        /// </summary>
        private System.Type compareValueType = typeof(long);
        private ValueOp op;

        public HavingValueOp(XmlReader reader)
        {
            // Read consumes the whole havingValueOp element, so the reader ends up past it.
            Read(reader);
        }

        public HavingValueOp()
        {
        }

        public HavingValueOp(string column, long compareValue, ValueOp op)
        {
            this.column = column;
            this.compareValue = compareValue;
            this.compareValueType = typeof(long);
            this.op = op;
        }

        public HavingValueOp(string column, string compareValue, ValueOp op)
        {
            this.column = column;
            // The ValueAsString setter parses the text and also sets compareValueType; for
            // example, "01:30:00" becomes 54000000000 ticks tagged TimeSpan.
            this.ValueAsString = compareValue;
            this.op = op;
        }

		public override string Column
		{
			get { return column; }
			set { column = value; }
		}

        public long CompareValue
        {
            get { return this.compareValue; }
            set { this.compareValue = value; }
        }

        public System.Type CompareValueType
        {
            get { return this.compareValueType; }
            set { this.compareValueType = value; }
        }


		public ValueOp Op
		{
			get { return op; }
			set { op = value; }
		}


		public override void Validate(QueryDefinition query)
		{
			// The condition is invalid when the query has no column with this name, and the
			// localized message names the missing column.
			if (query.Columns[column] == null) throw new InvalidQueryException(query,Strings.Localizer.GetFormat("QueryHaving.ColumnNotExist",column));
		}

		public override int GetHashCode()
		{
			// Uses the same four fields that Equals compares, so equal instances hash alike.
			return column.GetHashCode() ^ compareValue.GetHashCode() ^ op.GetHashCode() ^ compareValueType.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (! (obj is HavingValueOp)) return false;

			HavingValueOp hv = (HavingValueOp) obj;

			if (column != hv.column) return false;
			if (compareValue != hv.compareValue) return false;
			if (op != hv.op) return false;
            if (!compareValueType.Equals(hv.compareValueType)) return false;

			return true;
		}

		public override object Clone()
		{
            return new HavingValueOp { column = column, compareValue = compareValue, op = op, compareValueType = compareValueType };
		}

        public override void Read(XmlReader reader)
        {
            // Attributes are only read when the reader sits on a havingValueOp element. Unknown
            // attributes are ignored, and missing ones keep their current values.
            if (reader.Name == "havingValueOp")
            {
                while (reader.MoveToNextAttribute())
                {
                    switch (reader.Name)
                    {
                        case "column":
                            column = reader.Value;
                            break;
                        case "compareValue":
                            compareValue = Int64.Parse(reader.Value);
                            break;
                        case "op":
                            // The op is stored as its integer value, matching the format that
                            // Write produces.
                            op = (ValueOp)Int32.Parse(reader.Value);
                            break;
                        case "compareValueType":
                            compareValueType = XmlSupport.GetType(reader.Value);
                            break;
                    }
                }

                // Moves back from the last attribute to the element, so ReadStartElement can
                // consume it.
                reader.MoveToElement();
            }

            // An empty element is consumed by ReadStartElement alone; otherwise the matching end
            // tag must follow directly.
            if (reader.IsEmptyElement)
                reader.ReadStartElement("havingValueOp");
            else
            {
                reader.ReadStartElement("havingValueOp");
                reader.ReadEndElement();
            }
        }


        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement("havingValueOp");

            writer.WriteAttributeString("column", column);
            writer.WriteAttributeString("compareValue", compareValue.ToString());
            writer.WriteAttributeString("op", ((int)op).ToString());
            // A null type is written as long.
            writer.WriteAttributeString("compareValueType", XmlSupport.GetTypeString(this.compareValueType ?? typeof(long)));

            writer.WriteEndElement();
        }

        public string ValueAsString
        {
            get
            {
                // TimeSpan values are stored as ticks and turned back into TimeSpan text, so
                // 54000000000 gives "01:30:00".
                if (this.CompareValueType == typeof(TimeSpan))
                {
                    return new TimeSpan(compareValue).ToString();
                }
                else
                {
                    return compareValue.ToString();
                }
            }
            set
            {
                long intValue = 0;

                try
                {
                    // Sizing.ToInteger is tried first, and any exception it throws falls through
                    // to TimeSpan parsing.
                    intValue = Sizing.ToInteger(value);

                    this.compareValue = intValue;
                    this.compareValueType = typeof(long);
                }
                catch
                {

                    TimeSpan tsValue = TimeSpan.Zero;

                    if (TimeSpan.TryParse(value, out tsValue))
                    {
                        this.compareValue = tsValue.Ticks;
                        this.compareValueType = typeof(TimeSpan);
                    }
                    else
                    {
                        // Text that neither Sizing.ToInteger nor TimeSpan.TryParse accepts becomes
                        // 0, typed as long.
                        this.compareValue = 0;
                        this.compareValueType = typeof(long);
                    }

                }
            }
        }

		public override string ToString()
		{
			string name = null;
			
			switch(op)
			{
				case ValueOp.Greater:
					name = "QueryHaving.GreaterThanX";
					break;
				case ValueOp.Less:
					name = "QueryHaving.LessThanX";
					break;
				case ValueOp.GreaterEqual:
					name = "QueryHaving.GreaterThanEqualX";
					break;
				case ValueOp.LessEqual:
					name = "QueryHaving.LessThanEqualX";
					break;
			}

			// Ops other than the four listed give an empty string.
			if (name == null)
				return "";

			// The format receives the column name and the value text, so a TimeSpan value shows in
			// time form.
			return Strings.Localizer.GetFormat(name,column,ValueAsString);
		}


	}
}
