using System;
using SyviNia.Library;

namespace SyviNia.Loader.Inputs
{
    /// <summary>
    /// Represents a set of statistics for an <see cref="Input"/>'s monitored messages.
    /// </summary>
    public class InputDateInfo : ISyviNiaXml, ICloneable
    {
        private DateTime date;

        private long records;

        private long size;

        public InputDateInfo(DateTime date)
        {
            // Only the calendar day is kept, so 14:30 becomes midnight of the same day.
            this.date = date.Date;
        }

        public InputDateInfo(System.Xml.XmlReader reader)
        {
            Read(reader);
        }

        /// <summary>
        /// Gets the date the statistics represent messages monitored on.
        /// </summary>
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        /// <summary>
        /// Gets the total number of messages monitored at this point in time.
        /// </summary>
        public long Records
        {
            get { return records; }
            set { records = value; }
        }

        /// <summary>
        /// Gets the current total size of the data monitored at this point in time.
        /// </summary>
        public Int64 Size
        {
            get { return size; }
            set { size = value; }
        }

        public object Clone()
        {
            // The date is already midnight, so the constructor leaves it unchanged.
            return new InputDateInfo(date) { Records = records, Size = size };
        }

        public void Read(System.Xml.XmlReader reader)
        {
            reader.ReadStartElement("InputDateInfo");

            // Child elements may come in any order and unknown ones are skipped, so fields missing
            // from the XML keep their defaults.
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                switch (reader.Name)
                {
                    case "Date":
                        // Dates are stored as tick counts. Truncating keeps the one-day rule, and
                        // the restored value's Kind is always Unspecified. Text that is not a
                        // number or is out of range makes Int64.Parse throw.
                        date = new DateTime(Int64.Parse(reader.ReadElementString("Date"))).Date; break;
                    case "Records":
                        records = Int64.Parse(reader.ReadElementString("Records")); break;
                    case "Size":
                        size = Int64.Parse(reader.ReadElementString("Size")); break;
                    default:
                        reader.Skip(); break;
                }
            }

            reader.ReadEndElement();
        }

        public void Write(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("InputDateInfo");

            // Ticks avoid culture-dependent date text.
            writer.WriteElementString("Date", date.Ticks.ToString());
            writer.WriteElementString("Records", records.ToString());
            writer.WriteElementString("Size", size.ToString());

            writer.WriteEndElement();
        }
    }
}
