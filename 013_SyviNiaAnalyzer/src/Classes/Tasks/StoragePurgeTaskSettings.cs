/*
 * Holds the purge configuration and decides, for a given date, whether data falls inside the purge
 * window. ShouldPurge applies the chosen mode: inclusive fixed bounds for Before, After and Range,
 * everything for All, or a cutoff counted back from TaskTime for Relative. The settings round-trip
 * through XML as enum names and raw tick counts. Clone produces the copy each task keeps, so edits
 * made after a task is created do not reach it.
 */
using System;
using System.Xml;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Analyzer.Classes.Tasks
{
    public class StoragePurgeTaskSettings : ISyviNiaXml, ICloneable
    {
        private StoragePurgeMode mode;
        /// <summary>
        /// Not written to or read from XML; the task sets it from its start time in Open before any
        /// purging.
        /// </summary>
        private DateTime taskTime;

        /// <summary>
        /// Empty by default, which the task treats as not configured and describes as purging from
        /// "nothing".
        /// </summary>
        private string[] storages = new string[0];

        private DateTime start = DateTime.Today;
        private DateTime end = DateTime.Today;

        private TimeUnit relativeUnit = TimeUnit.Month;
        private int relativeCount = 1;

        public StoragePurgeTaskSettings()
        {
        }

        public StoragePurgeTaskSettings(XmlReader reader)
        {
            Read(reader);
        }

        public string[] Storages
        {
            get { return storages; }
            set { storages = value; }
        }

        public StoragePurgeMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public DateTime Start
        {
            get { return start; }
            set { start = value; }
        }

        public DateTime End
        {
            get { return end; }
            set { end = value; }
        }

        public TimeUnit RelativeUnit
        {
            get { return relativeUnit; }
            set { relativeUnit = value; }
        }

        public int RelativeCount
        {
            get { return relativeCount; }
            set { relativeCount = value; }
        }

        public DateTime TaskTime
        {
            get { return taskTime; }
            set { taskTime = value; }
        }

        /// <summary>
        /// Bounds are inclusive for Before, After and Range; for Relative the cutoff day itself is
        /// kept.
        /// </summary>
        public bool ShouldPurge(DateTime partitionDate)
        {
            switch (mode)
            {
                case StoragePurgeMode.All: return true;

                case StoragePurgeMode.Range: return partitionDate.Date >= start && partitionDate <= end;
                case StoragePurgeMode.Before: return partitionDate.Date <= end;
                case StoragePurgeMode.After: return partitionDate.Date >= start;

                case StoragePurgeMode.Relative:

                    // A unit other than Year, Day or Month leaves the cutoff at DateTime.MinValue,
                    // and no date is earlier than that, so nothing is purged.
                    DateTime relativeTime = DateTime.MinValue;

                    switch (relativeUnit)
                    {
                        case TimeUnit.Year: relativeTime = TaskTime.Date.AddYears(-relativeCount); break;
                        case TimeUnit.Day: relativeTime = TaskTime.Date.AddDays(-relativeCount); break;
                        case TimeUnit.Month: relativeTime = TaskTime.Date.AddMonths(-relativeCount); break;
                    }

                    // Example: with unit Month and count 3, the cutoff is midnight three calendar
                    // months before the task's start day. A partition dated on that day is kept,
                    // and one dated the day before is purged.
                    return partitionDate.Date < relativeTime;
            }

            // Modes not handled above never purge anything.
            return false;
        }

		public object Clone()
		{
			return new StoragePurgeTaskSettings
			{
				Storages = storages,
				Mode = mode,
				Start = start,
				End = end,
				RelativeCount = relativeCount,
				RelativeUnit = relativeUnit,
                TaskTime = taskTime
			};
		}

        public void Read(XmlReader reader)
        {
            reader.ReadStartElement("StoragePurgeTaskSettings");
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                switch (reader.Name)
                {
                    case "Storages": storages = XmlSupport.ReadStringArray(reader, "Storages"); break;
                    // Enum.Parse throws on a name that is not a member, which aborts the whole
                    // read.
                    case "Mode": mode = (StoragePurgeMode)Enum.Parse(typeof(StoragePurgeMode), reader.ReadElementString("Mode")); break;
                    // Start and End are stored as tick counts, so they reload with their exact
                    // time of day but with DateTimeKind Unspecified.
                    case "Start": start = new DateTime(Int64.Parse(reader.ReadElementString("Start"))); break;
                    case "End": end = new DateTime(Int64.Parse(reader.ReadElementString("End"))); break;
                    case "RelativeCount": relativeCount = Int32.Parse(reader.ReadElementString("RelativeCount")); break;
                    case "RelativeUnit": relativeUnit = (TimeUnit)Enum.Parse(typeof(TimeUnit), reader.ReadElementString("RelativeUnit")); break;
                    // Unrecognised elements are skipped so that extra elements do not stop the
                    // read.
                    default: reader.Skip(); break;
                }
            }
            reader.ReadEndElement();
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("StoragePurgeTaskSettings");
            // TaskTime is not written because it is set afresh each time the task runs.
            XmlSupport.WriteStringArray(writer, "Storages", storages);
            writer.WriteElementString("Mode", mode.ToString());
            writer.WriteElementString("Start", start.Ticks.ToString());
            writer.WriteElementString("End", end.Ticks.ToString());
            writer.WriteElementString("RelativeCount", relativeCount.ToString());
            writer.WriteElementString("RelativeUnit", relativeUnit.ToString());
            writer.WriteEndElement();
        }
    }
}
