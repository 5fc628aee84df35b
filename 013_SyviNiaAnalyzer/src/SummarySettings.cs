/*
 * Stores the chart type for one summary, defaulting to Bar. It is serialized as a ChartType
 * attribute on a SummarySettings element with no children.
 */
using System;
using System.Xml;
using SyviNia.Library;
using SyviNia.Reports;

namespace SyviNia.Analyzer
{
    public class SummarySettings : ISyviNiaXml, ISyviNiaStructuredXml
    {
        private ChartType chartType;

        public SummarySettings()
        {
            Defaults();
        }

        public SummarySettings(XmlReader reader)
        {
            Read(reader);
        }

        /// <summary>
        /// Shared by the constructor and XmlPreRead, so a ChartType attribute missing on read
        /// leaves Bar.
        /// </summary>
        void Defaults()
        {
            chartType = ChartType.Bar;
        }

        public ChartType ChartType
        {
            get
            {
                return chartType;
            }
            set
            {
                chartType = value;
            }
        }

        #region ISyviNiaStructuredXml Members

        public string XmlElement
        {
            get
            {
                return "SummarySettings";
            }
        }

        public void XmlPreRead()
        {
            Defaults();
        }

        public void XmlPostRead()
        {
        }

        public void ReadAttribute(XmlReader reader)
        {
            switch (reader.Name)
            {
                case "ChartType":
                    // Enum.Parse is case-sensitive here and throws for a name that is not a
                    // ChartType member. WriteAttributes writes the member name, so written values
                    // read back.
                    chartType = (ChartType)Enum.Parse(typeof(ChartType), reader.Value);
                    break;
            }
        }

        public void WriteAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString("ChartType", chartType.ToString());
        }

        public void ReadElement(XmlReader reader)
        {
        }

        public void WriteElements(XmlWriter writer)
        {
        }

        public void Read(XmlReader reader)
        {
            XmlSupport.ReadStructured(reader, this);
        }

        public void Write(XmlWriter writer)
        {
            XmlSupport.WriteStructured(writer, this);
        }

        #endregion
    }
}
