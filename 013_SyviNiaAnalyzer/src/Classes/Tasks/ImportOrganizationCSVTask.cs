/*
 * Stores the settings for importing an organization from a CSV file, and runs that import as a
 * task. ImportOrganizationCSVTaskSettings holds a file name, merge settings and a grouping flag,
 * and reads and writes them as XML. The task keeps one settings object, nests it inside its own
 * XML element and clones it on Assign. Process passes the file name and merge settings to the
 * shared Analyzer.Organization, applies the organization limit, dispatches a change event, reports
 * counts and then runs the alias conversion task. An exception anywhere in that chain is added to
 * the synopsis and trace output, not rethrown.
 */
using SyviNia.Library;
using SyviNia.Common;

using System;
using System.Xml;
using System.Diagnostics;

namespace SyviNia.Analyzer.Classes.Tasks
{
    public class ImportOrganizationCSVTaskSettings : ISyviNiaXml, ICloneable
    {
        #region "Variables"
        private string filename = "";
        private Organization.MergeSettings mergeSettings = new Organization.MergeSettings();
        private bool miscGroupings = true;
        #endregion

        #region "Constructors"
        public ImportOrganizationCSVTaskSettings()
        {
        }

        /// <summary>
        /// Building from XML reads the whole settings element, so the reader ends up after its
        /// closing tag.
        /// </summary>
        public ImportOrganizationCSVTaskSettings(XmlReader reader)
        {
            Read(reader);
        }
        #endregion

        #region "Properties"
        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }

        public Organization.MergeSettings MergeSettings
        {
            get { return mergeSettings;  }
            set { mergeSettings = value; }
        }

        public bool MiscGroupings
        {
            get { return miscGroupings;  }
            set { miscGroupings = value; }
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // MergeSettings is copied through its own Clone, so changing the merge options of a
            // copy leaves the source settings unchanged.
            return new ImportOrganizationCSVTaskSettings()
            {
                filename = filename,
                mergeSettings = (Organization.MergeSettings)mergeSettings.Clone(),
                miscGroupings = miscGroupings
            };
        }

        #endregion

        #region ISyviNiaXml Members

        /// <summary>
        /// Expects the reader on the ImportOrganizationCSVTaskSettings start tag. Child elements
        /// are read in any order until the closing tag. Unknown elements are skipped so that extra
        /// content does not stop the read. A missing child keeps its field default: an empty file
        /// name, a new MergeSettings, and true for the grouping flag.
        /// </summary>
        public void Read(XmlReader reader)
        {
            reader.ReadStartElement("ImportOrganizationCSVTaskSettings");
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                switch (reader.Name)
                {
                    case "Filename":
                        filename = reader.ReadElementString();
                        break;
                    case "MergeSettings":
                        mergeSettings = new Organization.MergeSettings(reader);
                        break;
                    case "MiscGroupings":
                        miscGroupings = XmlSupport.ReadBoolean(reader, true);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes Filename, MergeSettings and MiscGroupings in that order; Read does not depend on
        /// this order.
        /// </summary>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("ImportOrganizationCSVTaskSettings");

            writer.WriteElementString("Filename", filename);
            XmlSupport.WriteStructured(writer, mergeSettings);
            writer.WriteElementString("MiscGroupings", miscGroupings.ToString());

            writer.WriteEndElement();
        }

        #endregion
    }

    public class ImportOrganizationCSVTask : Task, ISyviNiaXml
    {
        #region Variables
        private string currentAction;
        private ImportOrganizationCSVTaskSettings settings = new ImportOrganizationCSVTaskSettings();
        #endregion

        #region "Constructors"
        public ImportOrganizationCSVTask()
        {
        }

        public ImportOrganizationCSVTask(XmlReader reader)
        {
            Read(reader);
        }
        #endregion

        #region Properties
        public override string Name
        {
            get { return "Import Organization from CSV"; }
        }

        /// <summary>
        /// The task counts as configured only when a non-empty file name is set; the merge settings
        /// are not checked.
        /// </summary>
        public override bool IsConfigured
        {
            get { return !string.IsNullOrEmpty(settings.Filename); }
        }

        public override string Description(string caption)
        {
            return "Importing organization from CSV file " + settings.Filename;
        }

        public override string CurrentAction
        {
            get { return currentAction; }
        }

        public ImportOrganizationCSVTaskSettings Settings
        {
            get { return settings;  }
            set { settings = value; }
        }
        #endregion

        #region "Task Overrides"
        /// <summary>
        /// The source must be an ImportOrganizationCSVTask, or the cast throws
        /// InvalidCastException. Its settings are cloned, so later edits to the source do not reach
        /// this task.
        /// </summary>
        public override void Assign(Task source)
        {
            settings = (ImportOrganizationCSVTaskSettings)((ImportOrganizationCSVTask)source).Settings.Clone();
        }

        public override string ImageName
        {
            get { return "ModuleOrganization"; }
        }

        public override bool IsOneShot
        {
            get { return true; }
        }

        public override void Open()
        {
            currentAction = "";
        }

        /// <summary>
        /// The steps run in a fixed order: import into the shared organization, enforce the limit,
        /// dispatch OrganizationChanged, report, then convert to aliases. A failure at any step
        /// skips the remaining steps, including alias conversion.
        /// </summary>
        public override void Process()
        {
            currentAction = "Importing users from CSV";
            try
            {
                // The import acts on the shared Analyzer.Organization. The returned result is used
                // only for the counts reported below.
                Organization result = Analyzer.Organization.ImportCSV(settings.Filename, settings.MergeSettings);
                // The limit is applied before OrganizationChanged is dispatched, so listeners are
                // notified only after it has run.
                Analyzer.Limits.EnforceOrganizationLimit(Analyzer.Organization);
                Analyzer.Dispatcher.Dispatch("OrganizationChanged", this);
                
                Synopsis.Add("There were " + result.Users.Count.ToString() + " users imported.");
                
                if (result.MissingManagers.Length > 0)
                {
                    Synopsis.Add(string.Concat("There were ", result.MissingManagers.Length.ToString(), " assigned managers missing from the imported structure."));
                }
                
                currentAction = "Converting imported organization to aliases";
                // Alias conversion starts only once the import, limit check and notification above
                // have completed without an exception.
                Analyzer.TaskManager.RunUnthreaded(new ConvertOrganizationToAliasesTask());
            }
            catch (Exception ex)
            {
                Synopsis.Add(ex);
            	Trace.WriteLine(ex.ToString());
            }
        }

        public override void Close()
        {
            currentAction = "";
        }
        #endregion

        #region ISyviNiaXml Members

        /// <summary>
        /// The element name read here matches the one Write emits. The nested settings element is
        /// parsed by the settings class's own XmlReader constructor.
        /// </summary>
        public void Read(XmlReader reader)
        {
            reader.ReadStartElement("ImportOrganizationCsvTask");
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                switch (reader.Name)
                {
                    case "ImportOrganizationCSVTaskSettings":
                        settings = new ImportOrganizationCSVTaskSettings(reader);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
            reader.ReadEndElement();
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("ImportOrganizationCsvTask");

            settings.Write(writer);

            writer.WriteEndElement();
        }
        #endregion
    }
}
