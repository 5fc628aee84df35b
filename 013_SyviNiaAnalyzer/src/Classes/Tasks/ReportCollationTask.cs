/*
 * Collates stored reports that share a tag and template over a date range into one generated
 * document. ReportCollationTaskSettings holds the tag, template, absolute or relative range and
 * output settings, copies itself deeply for Assign, and round-trips through XML element by
 * element. ReportCollationTask runs once: Process asks CollationSupport for matching report
 * entries, loads them, and depending on the first entry's template type collates them as analysis
 * or trend reports, renders a cover page and body into a new document, closes it and passes it to
 * the output settings to finish. Progress text is kept in currentAction.
 */
using SyviNia.Common;
using SyviNia.Library;
using System;
using System.Globalization;
using System.Xml;
using Microsoft.Win32;
using SyviNia.Library.Documents;
using SyviNia.Reports;
using SyviNia.Database;
using SyviNia.Common.Queries;

namespace SyviNia.Analyzer.Classes.Tasks
{
    public class ReportCollationTaskSettings
        : ICloneable, ISyviNiaXml, ISyviNiaStructuredXml
    {
        private string tag;
        public string Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        private string template;
        public string Template
        {
            get
            {
                return template;
            }
            set
            {
                template = value;
            }
        }

        private CollationRangeMode rangeMode;
        public CollationRangeMode RangeMode
        {
            get
            {
                return rangeMode;
            }
            set
            {
                rangeMode = value;
            }
        }

        private DateTime absoluteStart;
        public DateTime AbsoluteStart
        {
            get
            {
                return absoluteStart;
            }
            set
            {
                absoluteStart = value;
            }
        }

        private DateTime absoluteEnd;
        public DateTime AbsoluteEnd
        {
            get
            {
                return absoluteEnd;
            }
            set
            {
                absoluteEnd = value;
            }
        }

        private TimeUnit relativeUnit;
        public TimeUnit RelativeUnit
        {
            get
            {
                return relativeUnit;
            }
            set
            {
                relativeUnit = value;
            }
        }

        private int relativeCount;
        public int RelativeCount
        {
            get
            {
                return relativeCount;
            }
            set
            {
                relativeCount = value;
            }
        }

        private bool relativeIncludeCurrent;
        public bool RelativeIncludeCurrent
        {
            get
            {
                return relativeIncludeCurrent;
            }
            set
            {
                relativeIncludeCurrent = value;
            }
        }

        /// <summary>
        /// Output settings for the generated document; its Name also feeds the task title and thus
        /// the file name.
        /// </summary>
        private ReportGenerationSettings reportSettings = new ReportGenerationSettings();
        public ReportGenerationSettings ReportSettings
        {
            get
            {
                return reportSettings;
            }
            set
            {
                reportSettings = value;
            }
        }

        public ReportCollationTaskSettings()
        {
            Clear();
        }

        public ReportCollationTaskSettings(XmlReader reader)
        {
            Read(reader);
        }

        /// <summary>
        /// Defaults: an absolute range starting and ending at the current time, a relative range of
        /// one day excluding the current one, and an empty tag and template, which leaves the task
        /// unconfigured.
        /// </summary>
        public void Clear()
        {
            tag = "";
            template = "";
            rangeMode = CollationRangeMode.Absolute;
            absoluteStart = DateTime.Now;
            absoluteEnd = DateTime.Now;
            relativeUnit = TimeUnit.Day;
            relativeCount = 1;
            relativeIncludeCurrent = false;
            reportSettings = new ReportGenerationSettings();
        }
        /// <summary>
        /// Strings and value fields copy directly; the report settings are cloned so the copy can
        /// be changed without touching this instance.
        /// </summary>
        public object Clone()
        {
            return new ReportCollationTaskSettings()
            {
                tag = tag,
                template = template,
                rangeMode = rangeMode,
                absoluteStart = absoluteStart,
                absoluteEnd = absoluteEnd,
                relativeUnit = relativeUnit,
                relativeCount = relativeCount,
                relativeIncludeCurrent = relativeIncludeCurrent,
                reportSettings = (ReportGenerationSettings)reportSettings.Clone(),
            };
        }
        #region XML Support

        /// <summary>
        /// XmlSupport receives this object as the structured-XML handler for the element named by
        /// XmlElement.
        /// </summary>
        public void Read(XmlReader reader)
        {
            XmlSupport.ReadStructured(reader, this);
        }

        public void Write(XmlWriter writer)
        {
            XmlSupport.WriteStructured(writer, this);
        }

        public string XmlElement
        {
            get { return "ReportCollationTaskSettings"; }
        }

        /// <summary>
        /// Resets every field, so when called before elements are read, any element missing from
        /// the XML keeps its default rather than leftover data.
        /// </summary>
        public void XmlPreRead()
        {
            Clear();
        }

        public void XmlPostRead()
        {
        }

        /// <summary>
        /// No attributes are used; every value is stored as a child element.
        /// </summary>
        public void ReadAttribute(XmlReader reader)
        {
        }

        public void WriteAttributes(XmlWriter writer)
        {
        }

        /// <summary>
        /// Dispatches on the current element's name; each case consumes its element, and unknown
        /// elements are skipped whole so reading moves past them. Enum.Parse throws on a name that
        /// is not a member of its enum.
        /// </summary>
        public void ReadElement(XmlReader reader)
        {
            switch (reader.Name)
            {
                case "Tag":
                    tag = reader.ReadElementString("Tag");
                    break;
                case "Template":
                    template = reader.ReadElementString("Template");
                    break;
                case "RangeMode":
                    rangeMode = (CollationRangeMode)Enum.Parse(typeof(CollationRangeMode), reader.ReadElementString("RangeMode"));
                    break;
                case "AbsoluteStart":
                    absoluteStart = XmlSupport.ReadDateTime(reader, "AbsoluteStart", DateTime.MinValue);
                    break;
                case "AbsoluteEnd":
                    absoluteEnd = XmlSupport.ReadDateTime(reader, "AbsoluteEnd", DateTime.MaxValue);
                    break;
                case "RelativeUnit":
                    relativeUnit = (TimeUnit)Enum.Parse(typeof(TimeUnit), reader.ReadElementString("RelativeUnit"));
                    break;
                case "RelativeCount":
                    relativeCount = XmlSupport.ReadInt(reader, "RelativeCount");
                    break;
                case "RelativeIncludeCurrent":
                    relativeIncludeCurrent = XmlSupport.ReadBoolean(reader, false);
                    break;
                // Nested output settings are recognised under this element name, which has to
                // match what ReportGenerationSettings.Write produces for the two to round-trip.
                case "reportGenerationSettings":
                    reportSettings = new ReportGenerationSettings(reader);
                    break;
                default:
                    reader.Skip();
                    break;
            }
        }

        /// <summary>
        /// Enums are written by name so Enum.Parse in ReadElement can read them back; the count
        /// uses the invariant culture, and the boolean is written as True or False.
        /// </summary>
        public void WriteElements(XmlWriter writer)
        {
            writer.WriteElementString("Tag", Tag);
            writer.WriteElementString("Template", Template);
            writer.WriteElementString("RangeMode", RangeMode.ToString());
            XmlSupport.WriteDateTime(writer, "AbsoluteStart", AbsoluteStart);
            XmlSupport.WriteDateTime(writer, "AbsoluteEnd", AbsoluteEnd);
            writer.WriteElementString("RelativeUnit", RelativeUnit.ToString());
            writer.WriteElementString("RelativeCount", RelativeCount.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("RelativeIncludeCurrent", RelativeIncludeCurrent.ToString());
            reportSettings.Write(writer);
        }

        #endregion
    }
    public class ReportCollationTask : Task, ISyviNiaXml
    {
        #region Fields

        private string currentAction = "";
        /// <summary>
        /// Starts with default settings, which is what remains when Read meets an empty element.
        /// </summary>
        private ReportCollationTaskSettings settings = new ReportCollationTaskSettings();

        #endregion

        #region Constructors and instance handling

        public ReportCollationTask()
            : base()
        {
        }

        public ReportCollationTask(XmlReader reader)
        {
            Read(reader);
        }

        #endregion

        #region Task implementation

        public override string Name
        {
            get
            {
                return "Collating Report";
            }
        }

        public override string CurrentAction
        {
            get
            {
                return currentAction;
            }
        }

        public override bool IsConfigured
        {
            get
            {
                // Both a tag and a template must be set; the range has defaults and is not
                // checked.
                return settings.Tag != "" && settings.Template != "" ;
            }
        }

        /// <summary>
        /// Absolute ranges use the short date format. Relative example: count 3 with unit Day and
        /// current included gives " from the last 3 Days including current"; any count other than
        /// 1, including 0, gets the plural s. Other range modes add no range text.
        /// </summary>
        public override string Description(string caption)
        {
            string ret = String.Format("Collate reports tagged '{0}' from template '{1}' as '{2}'", settings.Tag, settings.Template, settings.ReportSettings.Name);
            switch (settings.RangeMode)
            {
                case CollationRangeMode.Absolute:
                    ret += String.Format(" between {0:d} and {1:d}", settings.AbsoluteStart, settings.AbsoluteEnd);
                    break;
                case CollationRangeMode.Relative:
                    ret += String.Format(" from the last {0:n0} {1}{2}{3}", settings.RelativeCount, settings.RelativeUnit, settings.RelativeCount == 1 ? "" : "s", settings.RelativeIncludeCurrent ? " including current" : "");
                    break;
            }
            return ret;
        }

        public override string ImageName
        {
            get
            {
                return "ModuleReports";
            }
        }

        public ReportCollationTaskSettings Settings
        {
            get
            {
                return settings;
            }
            set
            {
                settings = value;
            }
        }
        public string Title
        {
            get
            {
                // Built from the task's start time and the output name; it titles the cover page
                // and, through MakeValidFilename, names the output file.
                return ParamString.Format(StartTime, settings.ReportSettings.Name);
            }
        }

        public override void Assign(Task source)
        {
            // Only settings are copied, deeply, so the two tasks do not share report settings.
            settings = (ReportCollationTaskSettings)((ReportCollationTask)source).Settings.Clone();
        }

        public override bool IsOneShot
        {
            get
            {
                return true;
            }
        }

        public override void Open()
        {
            currentAction = "";
        }

        public override void Process()
        {
            currentAction = "Determining reports for inclusion";

            ReportCollationEntry[] entries = CollationSupport.ReportsByRange(StartTime, settings);
            // No matching entries only adds a warning to the synopsis; no document is created.
            if (entries.Length == 0)
            {
                Synopsis.Add("No collatable reports matched the specified date range.", SynopsisMessageType.Warning);
                return;
            }
            currentAction = "Loading reports";
            StoredReport[] reports = new StoredReport[entries.Length];
            

            // Every matching report is loaded before any collation starts.
            for (int r = 0; r < entries.Length; r++)
            {
                reports[r] = entries[r].LoadReport();
            }

            // The first entry's type picks the collator, and every loaded report is cast to that
            // type's stored class, so all entries must share one template type or the cast throws
            // InvalidCastException.
            switch (entries[0].Type)
            {
                case TemplateType.Analysis:
                    StoredAnalysisReport[] analysisReports = new StoredAnalysisReport[reports.Length];
                    for (int r = 0; r < reports.Length; r++)
                    {
                        analysisReports[r] = (StoredAnalysisReport)reports[r];
                    }
                    AnalysisCollator collator = new AnalysisCollator(this, entries, analysisReports);
                    currentAction = "Collating reports";
                    collator.Collate();
                    currentAction = "Generating document";

                    AnalysisReportRenderer renderer = new AnalysisReportRenderer();
                    // The document goes to the analyzer's Reports path under a file name made
                    // valid from Title, stamped with StartTime.
                    Document doc = settings.ReportSettings.CreateDocument(Analyzer.Paths["Reports"], PathHelper.MakeValidFilename(Title), StartTime);
                    doc.NeedDisplayValue = Analyzer.NeedDisplayValue;
                    // The cover page gets an empty storage list and the template's ID description.
                    Analyzer.MakeCoverPage(doc, entries[0].Type, new Storage[] { }, Title, ((SyviNia.Common.Template)collator.Template).ID.Description, null);
                    renderer.RenderAnalysisElement(doc, collator.Report, collator.Template.Root, AnalysisReportRenderer.SpecialCase, false);
                    // The document is closed before Finish is given it to publish.
                    doc.Close();
                    currentAction = "Publishing document";
                    settings.ReportSettings.Finish(doc, this);
                    break;
                case TemplateType.Trend:
                    StoredTrendReport[] trendReports = new StoredTrendReport[reports.Length];
                    for (int r = 0; r < reports.Length; r++)
                    {
                        trendReports[r] = (StoredTrendReport)reports[r];
                    }
                    TrendCollator collator2 = new TrendCollator(this, entries, trendReports);
                    collator2.Collate();
                    currentAction = "Generating document";

                    // The trend renderer writes its messages into this task's synopsis.
                    TrendReportRenderer renderer2 = new TrendReportRenderer(Synopsis, null);
                    Document doc2 = settings.ReportSettings.CreateDocument(Analyzer.Paths["Reports"], PathHelper.MakeValidFilename(Title), StartTime);
                    doc2.NeedDisplayValue = Analyzer.NeedDisplayValue;
                    Analyzer.MakeCoverPage(doc2, entries[0].Type, new Storage[] { }, Title, ((SyviNia.Common.Template)collator2.Template).ID.Description, null);
                    // The report's elements are indexed by the report itself to get the top-level
                    // element to render.
                    renderer2.RenderTrendReport(collator2.Template, collator2.Report.Elements[collator2.Report], doc2);
                    doc2.Close();
                    currentAction = "Publishing document";
                    settings.ReportSettings.Finish(doc2, this);
                    break;
                default:
                    // Other template types end the task with only a synopsis message and no
                    // document.
                    Synopsis.Add("Unsupported template type for report collation: " + entries[0].Type.ToString());
                    break;
            }
        }

        public override void Close()
        {
            currentAction = "";
        }

        #endregion

        #region ISyviNiaXml Members

        public void Read(System.Xml.XmlReader reader)
        {
            // An empty element is consumed and the existing settings kept, which for a new task
            // are the defaults.
            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("ReportCollationTask");
                return;
            }
            reader.ReadStartElement("ReportCollationTask");
            // The settings read their own nested element between this element's start and end
            // tags.
            settings = new ReportCollationTaskSettings(reader);
            reader.ReadEndElement();
        }

        public void Write(System.Xml.XmlWriter writer)
        {
            // Mirrors Read: an outer ReportCollationTask element wrapping the settings element.
            writer.WriteStartElement("ReportCollationTask");
            settings.Write(writer);
            writer.WriteEndElement();
        }

        #endregion
    }
}
