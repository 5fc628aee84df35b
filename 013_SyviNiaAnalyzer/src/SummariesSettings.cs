/*
 * Keeps per-summary display settings keyed by summary name. It serializes them through
 * XmlSupport's structured reader and writer, which receive this object as the
 * ISyviNiaStructuredXml callbacks. The XML form is a Settings element holding one Entry per
 * summary, each with a Name element and a SummarySettings element. Force is the lookup that
 * creates settings on demand, so its result is never null.
 */
using System.Collections.Generic;
using System.Xml;
using SyviNia.Library;
using SyviNia.Reports;

namespace SyviNia.Analyzer
{
    public class SummariesSettings : ISyviNiaXml, ISyviNiaStructuredXml
    {
        private Dictionary<string, SummarySettings> settings =
            new Dictionary<string, SummarySettings>();

        public SummariesSettings()
        {
        }

        public SummariesSettings(XmlReader reader)
        {
            Read(reader);
        }

        /// <summary>
        /// Returns the stored settings for a summary name. It creates and stores defaults when the
        /// name is absent or mapped to null, so a second call with the same name returns the same
        /// object.
        /// </summary>
        public SummarySettings Force(string summary)
        {
            SummarySettings summarySettings = settings.ContainsKey(summary) ? settings[summary] : null;

            if (summarySettings == null)
            {
                settings[summary] = summarySettings = new SummarySettings();
            }

            return summarySettings;
        }

        #region ISyviNiaStructuredXml Members

        /// <summary>
        /// Matches the case label Settings.Read uses to hand this section over.
        /// </summary>
        public string XmlElement
        {
            get
            {
                return "SummariesSettings";
            }
        }

        /// <summary>
        /// Replaces the dictionary, so reading discards every entry held before.
        /// </summary>
        public void XmlPreRead()
        {
            settings = new Dictionary<string, SummarySettings>();
        }

        public void XmlPostRead()
        {
        }

        public void ReadAttribute(XmlReader reader)
        {
        }

        public void WriteAttributes(XmlWriter writer)
        {
        }

        /// <summary>
        /// Parses Settings/Entry children. An Entry is kept only when it has both a Name and a
        /// SummarySettings child, in either order. A repeated name replaces the earlier entry, and
        /// unknown elements at each level are skipped.
        /// </summary>
        public void ReadElement(XmlReader reader)
        {
            switch (reader.Name)
            {
                case "Settings":
                    if (reader.IsEmptyElement)
                    {
                        reader.ReadStartElement("Settings");
                    }
                    else
                    {
                        reader.ReadStartElement("Settings");

                        while (reader.NodeType != XmlNodeType.EndElement)
                        {
                            switch (reader.Name)
                            {
                                case "Entry":
                                    string name = null;
                                    SummarySettings summarySettings = null;

                                    // An empty Entry has neither child, so the check below drops
                                    // it.
                                    if (reader.IsEmptyElement)
                                    {
                                        reader.ReadStartElement("Entry");
                                    }
                                    else
                                    {
                                        reader.ReadStartElement("Entry");

                                        while (reader.NodeType != XmlNodeType.EndElement)
                                        {
                                            switch (reader.Name)
                                            {
                                                case "Name":
                                                    name = reader.ReadElementString();
                                                    break;
                                                case "SummarySettings":
                                                    summarySettings = new SummarySettings(reader);
                                                    break;
                                                default:
                                                    reader.Skip();
                                                    break;
                                            }
                                        }

                                        reader.ReadEndElement();
                                    }

                                    if (name != null && summarySettings != null)
                                    {
                                        settings[name] = summarySettings;
                                    }

                                    break;
                                default:
                                    reader.Skip();
                                    break;
                            }
                        }

                        reader.ReadEndElement();
                    }
                    break;
                default:
                    reader.Skip();
                    break;
            }
        }

        /// <summary>
        /// Entries are written in the dictionary's enumeration order, each with Name before its
        /// SummarySettings element.
        /// </summary>
        public void WriteElements(XmlWriter writer)
        {
            writer.WriteStartElement("Settings");

            foreach (string s in settings.Keys)
            {
                writer.WriteStartElement("Entry");
                writer.WriteElementString("Name", s);
                settings[s].Write(writer);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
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
