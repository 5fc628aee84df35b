/*
 * Holds the analyzer's persisted user settings, and reads and writes them as one settings XML
 * element. Read walks the children by element name, so their order does not matter. It replaces
 * each matching field with a freshly parsed object and skips unknown elements. Write emits every
 * section and relies on each section type to write the element name Read expects. Reading resets
 * only color and Extensions, so fields whose elements are absent keep their current values, which
 * are the constructor defaults when built from a reader.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using SyviNia.Analyzer.Classes;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Analyzer
{
    [Serializable]
    public class Settings : ISyviNiaXml
    {
        /// <summary>
        /// Storage names read from the "storages" list. May be null, in which case Write emits an
        /// empty list.
        /// </summary>
        public string[]     storages;
        public TaskStorages AnalysisLastStorages;
        internal Color      color;
        public AnalysisSettings LastAnalysis;
        public List<Extension> Extensions;
        internal Paths      paths = new Paths();
        internal PropertyBag  options = new PropertyBag();
        internal SummariesSettings SummariesSettings = new SummariesSettings();
        /// <summary>
        /// Written out on every save and replaced only when a highlightIntensity element is read;
        /// the same holds for contrast below.
        /// </summary>
        internal int        highlightIntensity = int.MaxValue;
        internal float      contrast = -1f;
        public ReportGenerationSettings ReportSettings = new ReportGenerationSettings();
        public ImportLdapTask ImportLdapSettings = new ImportLdapTask();
        public WebModulePublishReportSettings WebModulePublishReportSettings = new WebModulePublishReportSettings();
        public WebModulePublishStorageSettings WebModulePublishStorageSettings = new WebModulePublishStorageSettings();
        public ImportOrganizationTaskSettings ImportOrganizationSettings = ImportOrganizationTaskSettings.DefaultSettings();
        public ReportCollationTaskSettings CollationSettings = new ReportCollationTaskSettings();

        public Settings()
        {
            AnalysisLastStorages = new TaskStorages();
        }

        #region Serialization

        public Settings(XmlReader reader)
            : this()
        {
            Read(reader);
        }

        public void Read(XmlReader reader)
        {
            reader.ReadStartElement("settings");
            // Transparent marks "no color chosen". Write omits the color element for it, so a file
            // without one reads back as Transparent.
            color = Color.Transparent;
            
            #region Extensions

            if (Extensions == null)
            {
                Extensions = new List<Extension>();
            }
            else
            {
                Extensions.Clear();
            }

            #endregion
            
            // Every case must move the reader past its element, or this loop never reaches the
            // closing settings tag.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                switch (reader.Name)
                {
                    case "storages":
                    // Both element names hold the same list of entry strings; any other child is
                    // skipped.
                    case "usefulStringCollection":
                        #region Storages
                        {
                            UsefulStringCollection usefulStrings = new UsefulStringCollection();

                            if (reader.IsEmptyElement)
                            {
                                reader.ReadStartElement();
                            }
                            else
                            {
                                reader.ReadStartElement();

                                while (reader.NodeType != XmlNodeType.EndElement)
                                {
                                    if (reader.Name == "entry")
                                    {
                                        usefulStrings.Add(XmlSupport.ReadIfExists(reader, "entry"));
                                    }
                                    else
                                    {
                                        reader.Skip();
                                    }
                                }

                                reader.ReadEndElement();
                            }

                            // Replaces storages even when the element is empty, leaving a
                            // zero-length array.
                            storages = new string[usefulStrings.Count];
                            usefulStrings.CopyTo(storages, 0);
                        }
                        #endregion
                        break;
                    case "taskStorages":
                        AnalysisLastStorages = new TaskStorages(reader);
                        break;
                    case "paths":
                        paths = new Paths(reader);
                        break;
                    case "propertyBag":
                        options = new PropertyBag(reader);
                        break;
                    case "colorSet":
                        // This and the color case both assign color, so whichever element comes
                        // later in the file wins.
                        color = new ColorSet(reader).Default;
                        break;
                    case "color":
                        {
                            string colorString = reader.ReadElementString("color");

                            // Six hex digits map pairwise to red, green and blue, so "ff8000"
                            // gives 255, 128, 0. Any other length leaves color unchanged, and
                            // non-hex digits make int.Parse throw.
                            if (colorString.Length == 6)
                            {
                                int r = int.Parse(colorString.Substring(0, 2), NumberStyles.HexNumber);
                                int g = int.Parse(colorString.Substring(2, 2), NumberStyles.HexNumber);
                                int b = int.Parse(colorString.Substring(4, 2), NumberStyles.HexNumber);

                                color = Color.FromArgb(r, g, b);
                            }
                        }
                        break;
                    case "highlightIntensity":
                        // int.Parse here and float.Parse below use the current culture, as do the
                        // ToString calls that write these values.
                        highlightIntensity = int.Parse(reader.ReadElementString());
                        break;
                    case "contrast":
                        contrast = float.Parse(reader.ReadElementString());
                        break;
                    case "reportGenerationSettings":
                        ReportSettings = new ReportGenerationSettings(reader);
                        break;
                    case "importLdapTask":
                        ImportLdapSettings = new ImportLdapTask(reader);
                        break;
                    case "WebModulePublishReportSettings":
                        WebModulePublishReportSettings = new WebModulePublishReportSettings(reader);
                        break;
                    case "WebModulePublishStorageSettings":
                        WebModulePublishStorageSettings = new WebModulePublishStorageSettings(reader);
                        break;
                    case "ImportOrganizationTaskSettings":
                        ImportOrganizationSettings = new ImportOrganizationTaskSettings(reader);
                        break;
                    case "ReportCollationTaskSettings":
                        CollationSettings = new ReportCollationTaskSettings(reader);
                        break;
                    case "AnalysisSettings":
                        #region AnalysisSettings
                        LastAnalysis = new AnalysisSettings(reader);
                        #endregion
                        break;
                    case "SummariesSettings":
                        #region SummariesSettings
                        this.SummariesSettings = new SummariesSettings(reader);
                        #endregion
                        break;
                    #region Extensions

                    // A bare Extension element is still accepted and appended, although Write
                    // always wraps extensions in an Extensions element.
                    case "Extension":
                        if (Extensions == null)
                        {
                            Extensions = new List<Extension>();
                        }

                        Extensions.Add(new Extension(reader));
                        break;
                    // Children are read as Extension objects without checking their element names.
                    case "Extensions":
                        if (reader.IsEmptyElement)
                        {
                            reader.ReadStartElement("Extensions");
                        }
                        else
                        {
                            reader.ReadStartElement("Extensions");

                            while (reader.NodeType != XmlNodeType.EndElement)
                            {
                                Extensions.Add(new Extension(reader));
                            }

                            reader.ReadEndElement();
                        }
                        break;
                        #endregion
                    default:
                        reader.Skip();
                        break;
                }
            }
            
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes the sections in a fixed order. Read matches them by name, so the order does not
        /// affect reading them back.
        /// </summary>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("settings");

            // The Version element has no case in Read and is skipped there.
            if (Analyzer.Badge != null)
            {
                writer.WriteElementString("Version", Analyzer.Badge.GetVersionString());
            }

            writer.WriteStartElement("storages");

            foreach (string storage in storages ?? new string[0])
            {
                XmlSupport.WriteElement(
                    writer, 
                    "entry",
                    storage
                );
            }
            
            writer.WriteEndElement();
            // TaskStorages.Write names its element taskStorages, matching the case in Read.
            AnalysisLastStorages.Write(writer);
            paths.Write(writer);
            options.Write(writer);

            if (color != Color.Transparent)
            {
                XmlSupport.WriteElement(
                    writer,
                    "color",
                    String.Format("{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B)
                    );
            }
            
            writer.WriteElementString("highlightIntensity",
                highlightIntensity.ToString());
            
            writer.WriteElementString("contrast",
                contrast.ToString());
            
            ReportSettings.Write(writer);
            CollationSettings.Write(writer);
            ImportLdapSettings.Write(writer);
            WebModulePublishReportSettings.Write(writer);
            WebModulePublishStorageSettings.Write(writer);
            ImportOrganizationSettings.Write(writer);

            // Written only once set, so on a new instance LastAnalysis stays null when read back
            // from a file without it.
            if (LastAnalysis != null)
            {
                LastAnalysis.Write(writer);
            }

            this.SummariesSettings.Write(writer);

            #region Extensions

            // Always written, even with no extensions, as an empty Extensions element.
            writer.WriteStartElement("Extensions");

            foreach (Extension extension in Extensions ?? new List<Extension>())
            {
                extension.Write(writer);
            }

            writer.WriteEndElement();
            
            #endregion

            writer.WriteEndElement();
        }

        #endregion
    }
}
