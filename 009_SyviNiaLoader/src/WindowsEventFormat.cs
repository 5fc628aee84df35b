/* WINDOWS EVENT LOGS */

using System;
using System.Diagnostics;
using System.Xml;
using System.Management;
using System.Collections.Generic;
using SyviNia.Library;
using System.Threading;



using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader
{
    public class WindowsEventFormat : Format
    {

        private SyviNia.Loader.Formats.Schemas.WindowsEventSchema oldCurrent;
        private SyviNia.Loader.Formats.Schemas.WindowsEventLogs current;
        /// <summary>
        /// oldEventLog is set only by Open in legacy mode, so Current follows the mode of the last
        /// Open; before any Open it returns the WMI object, which is still null then.
        /// </summary>
        public override object Current { get { if (this.oldEventLog) { return oldCurrent; } return this.current; } }

        /// <summary>
        /// Open calls Contains on this text in WMI mode, so it has to be set before Open unless the
        /// connection string starts with "ntevent"; StartImport rewrites it in place with the start
        /// position.
        /// </summary>
        private string query;
        public string Query
        {
            set { this.query = value; }
        }


        /// <summary>
        /// Passed to the ManagementScope built in StartImport; a value set after Open does not
        /// reach the scope already in use.
        /// </summary>
        private System.Management.ConnectionOptions options = new System.Management.ConnectionOptions();
        public System.Management.ConnectionOptions Options
        {
            set { this.options = value; }
        }

        public override bool Detect()
        {
            return false;
        }

        /// <summary>
        /// Legacy mode stores the string length of the current entry, WMI mode a fixed 500 per
        /// mapped object; neither is a byte count of the source.
        /// </summary>
        private long bytesUsed;
        public override long BytesUsed { get { return this.bytesUsed; } }

        /// <summary>
        /// In legacy mode this is the entry index, -1 before the first More; in WMI mode it is the
        /// record number the query starts from, raised by one per mapped object.
        /// </summary>
        private long index;
        public override long Position { get { return this.index; } set { this.index = value; } }

        /// <summary>
        /// Legacy mode advances before testing, so with index -1 and 3 entries the calls see 0, 1
        /// and 2 as true and 3 as false. WMI mode keeps returning true until FoundHit marks the
        /// import complete, even while the queue is briefly empty and FoundHit returns false.
        /// </summary>
        public override bool More()
        {
            if (this.oldEventLog)
            {
                this.index++;
                return this.index < this.log.Entries.Count;
            }
            return !this.importComplete;
        }

        /// <summary>
        /// Clears the queued WMI objects and the base format state along with the index.
        /// </summary>
        public override void Clear()
        {
            this.index = 0;
            ClearManObjList();
            base.Clear();
        }

        /// <summary>
        /// The queue is created only by Open, so the null check lets Clear, Reset and Close run
        /// before any Open; the lock keeps the clear from racing an enqueue made on another thread.
        /// </summary>
        private void ClearManObjList()
        {
            if (manObjList != null)
                lock (this.manObjList)
                {
                    this.manObjList.Clear();
                }
        }

        private long size;
        /// <summary>
        /// Legacy mode reports the entry count. WMI mode reports the RecordNumber of the last
        /// dequeued object, which FoundHit stores, and reports 1 while that is still 0, for example
        /// before the first object is dequeued; the setter writes the same field FoundHit
        /// overwrites.
        /// </summary>
        public override long Size
        {
            get
            {
                if (this.oldEventLog)
                {
                    return this.log.Entries.Count;
                }
                if (this.size == 0)
                {
                    return 1;
                }
                return this.size;
            }
            set
            {
                this.size = value;
            }
        }
        

        /// <summary>
        /// Built in StartImport and reused by SecondRun, which reconnects the scope and enumerates
        /// the same searcher on logThread.
        /// </summary>
        private ManagementScope scope;
        private ManagementObjectSearcher searcher;
        /// <summary>
        /// Shared by observer_ObjectReady, GetLogs and FoundHit; every access to its contents locks
        /// on the queue object itself.
        /// </summary>
        private Queue<ManagementBaseObject> manObjList;
        private ManagementOperationObserver observer;
        private Thread logThread;


        /// <summary>
        /// Set when fetching ends, by the observer's Completed event or at the end of GetLogs
        /// including its error paths; FoundHit needs it before it can set importComplete.
        /// </summary>
        private bool getLogsComplete;

        /// <summary>
        /// Becomes true only in FoundHit once fetching has ended and the queue is empty; More
        /// returns its negation in WMI mode.
        /// </summary>
        private bool importComplete;

        /// <summary>
        /// Marks fetching done whatever e.Status reports, so a failed or cancelled query also lets
        /// the import finish once the queue drains.
        /// </summary>
        private void observer_Completed(object sender, CompletedEventArgs e)
        {
            this.getLogsComplete = true;
            return;
        }

        /// <summary>
        /// Raised once per returned object; the lock is needed because FoundHit dequeues from the
        /// same queue.
        /// </summary>
        private void observer_ObjectReady(object sender, ObjectReadyEventArgs e)
        {
            lock (this.manObjList)
            {
                this.manObjList.Enqueue(e.NewObject);
            }
        }


        /// <summary>
        /// -1 so that the pre-increment in More lands on entry 0 in legacy mode.
        /// </summary>
        public override void Reset()
        {
            this.index = -1;
            this.ClearManObjList();
        }

        /// <summary>
        /// Cancels the asynchronous query only if it has not completed. On any exception the error
        /// becomes a fatal issue, and the results and queue are still dropped.
        /// </summary>
        public override void Close()
        {
            ThreadTrace.Write("WindowsEventFormat.Close: Closing '{0}'", this.Log);

            try
            {
                if (this.log != null)
                {
                    this.log.Close();
                }
                if (!this.getLogsComplete && this.observer != null)
                {
                    this.observer.Cancel();
                }
                this.current = null;
                this.oldCurrent = null;
                this.ClearManObjList();
                ThreadTrace.Write("WindowsEventFormat.Close: Closed " + this.Log);

            }
            catch (Exception e)
            {
                ThreadTrace.Write("WindowsEventFormat.Close: Error while closing " + this.Log + ": " + e.ToString());
                base.Issues.AddFatal(e.Message);
                this.current = null;
                this.oldCurrent = null;
                ClearManObjList();
            }

        }
        private System.Diagnostics.EventLog log;
        private bool oldEventLog;

        /// <summary>
        /// Each call starts fresh with new result objects, a new empty queue and both completion
        /// flags cleared, so the format can be opened again after Close.
        /// </summary>
        public override bool Open()
        {
            this.current = new WindowsEventLogs();
            this.oldCurrent = new WindowsEventSchema();
            this.manObjList = new Queue<ManagementBaseObject>(); ;
            this.importComplete = false;
            this.getLogsComplete = false;

            if (ConnectionString.StartsWith("ntevent", StringComparison.Ordinal))
            {
                ThreadTrace.Write("WindowsEventFormat.Open: Opening '" + this.ConnectionString + "'");
                this.oldEventLog = true;
                Uri uri = new Uri(this.ConnectionString);
                this.log = new EventLog(uri.LocalPath.Substring(1), uri.Host);
                this.index = -1;
                ThreadTrace.Write("WindowsEventFormat.Open (legacy): Opened '" + this.ConnectionString + "'");
                return true;
            }
            // Only builds the Log display text used in traces. The 12 is the length of " LogFile =
            // '", so for "... WHERE LogFile = 'System' AND ..." the name read up to the next "' "
            // is System.
            if (this.query.Contains("LogFile = '"))
            {
                string tempLog;
                tempLog = this.query.Substring(this.query.IndexOf(" LogFile = '", StringComparison.Ordinal) + 12);
                this.Log = tempLog.Substring(0, tempLog.IndexOf("' ", StringComparison.Ordinal));
                this.Log = "'" + this.Log + "' located on '" + this.ConnectionString + "'";
            }

            // WMI mode, which returns whatever StartImport returns.
            return StartImport();
        }


        /// <summary>
        /// Fallback used when StartImport cannot connect or start the asynchronous query. It drops
        /// anything already queued, connects the scope if needed, replaces any running fetch thread
        /// and starts GetLogs on a new one. It returns true as soon as the thread starts, and
        /// entries then arrive while the caller is already calling FoundHit.
        /// </summary>
        private bool SecondRun()
        {
            try
            {

                ThreadTrace.Write("WindowsEventFormat.SecondRun: Reverting to auxiliary import method using WMI for " + this.Log);

                this.ClearManObjList();
                ThreadTrace.Write("WindowsEventFormat.SecondRun: Checking scope connectivity " + this.Log);
                if (!this.scope.IsConnected)
                {
                    ThreadTrace.Write("WindowsEventFormat.SecondRun: Connecting scope for " + this.Log);
                    this.scope.Connect();
                }
                if (this.logThread != null)
                {
                    if (this.logThread.IsAlive)
                    {
                        try
                        {
                            ThreadTrace.Write("WindowsEventFormat.SecondRun: Aborting existing thread for " + this.Log);
                            // Abort can throw, for instance on runtimes that do not support it;
                            // the error is ignored and the old reference is dropped either way.
                            this.logThread.Abort();
                        }
                        catch
                        {
                        }
                    }
                    this.logThread = null;
                }
                ThreadTrace.Write("WindowsEventFormat.SecondRun: Starting thread for " + this.Log);
                this.logThread = new Thread(GetLogs);
                this.logThread.Start();
                ThreadTrace.Write("WindowsEventFormat.SecondRun: Opened " + this.Log);

                return true;
            }
            catch (Exception e)
            {
                ThreadTrace.Write("WindowsEventFormat.SecondRun: Error in " + this.Log + ": " + e.ToString());
                base.Issues.Add(new Issue(e));
                return false;
            }
        }

        /// <summary>
        /// Runs on logThread and enumerates the searcher synchronously, queueing each non-null
        /// object under the lock. getLogsComplete is set on success and in both catch blocks, so
        /// FoundHit can end the import even after a failure; the count in added is only traced.
        /// </summary>
        private void GetLogs()
        {
            long added = 0;
            this.getLogsComplete = false;
            try
            {
                ThreadTrace.Write("WindowsEventFormat.GetLogs: Retrieving logs entries for " + this.Log);

                if (searcher != null)
                {
                    foreach (ManagementBaseObject manObj in searcher.Get())
                    {
                        if ((manObj != null) && (this.manObjList != null))
                        {
                            lock (manObjList)
                            {
                                this.manObjList.Enqueue(manObj);
                            }
                            added++;
                        }
                    }
                }

                ThreadTrace.Write("WindowsEventFormat.GetLogs: Retrieved logs entries for " + this.Log);
                ThreadTrace.Write("WindowsEventFormat.GetLogs: Queued '" + added.ToString() + "' log entries for " + this.Log);
                this.getLogsComplete = true;
            }
            catch (ManagementException e)
            {
                ThreadTrace.Write("WindowsEventFormat.GetLogs: Management error while retrieving logs for " + this.Log + ": " + e);
                ThreadTrace.Write("WindowsEventFormat.GetLogs: Queued " + added.ToString() + " log entries for " + this.Log);
                this.Issues.Add(new Issue(e));
                this.getLogsComplete = true;
            }
            catch (Exception e)
            {
                ThreadTrace.Write("WindowsEventFormat.GetLogs: Error while retrieving logs for " + this.Log + ": " + e);
                ThreadTrace.Write("WindowsEventFormat.GetLogs: Queued " + added.ToString() + " log entries for " + this.Log);
                this.Issues.Add(new Issue(e));
                this.getLogsComplete = true;
            }
        }

        /// <summary>
        /// Builds the scope and searcher, inserts the current Position into the query and starts an
        /// asynchronous WMI query whose objects arrive through observer_ObjectReady. Any exception
        /// while connecting or starting it sends control to SecondRun, whose result becomes the
        /// result here.
        /// </summary>
        private bool StartImport()
        {

            ThreadTrace.Write("WindowsEventFormat.StartImport: Starting import for " + this.Log);
            ThreadTrace.Write("WindowsEventFormat.StartImport: scope being created.");
            this.scope = new ManagementScope(this.ConnectionString, this.options);
            ThreadTrace.Write("WindowsEventFormat.StartImport: Starting from record " + this.Position + " in " + this.Log);

            // A "<RecordNumber>" placeholder is replaced wherever it occurs. For example, Position
            // 120 turns "... RecordNumber > <RecordNumber>" into "... RecordNumber > 120".
            if (this.query.Contains("<RecordNumber>"))
            {
                this.query = this.query.Replace("<RecordNumber>", this.Position.ToString());
            }
            else if (this.query.Contains("> "))
            {
                // Only the text after the last "> " is cut off and replaced, so the same text
                // earlier in the query stays; a query with no "> " is left as it is.
                this.query = this.query.Substring(0, this.query.LastIndexOf("> ", StringComparison.Ordinal) + 2) + this.Position.ToString();
            }
            ThreadTrace.Write("WindowsEventFormat.StartImport: Preparing enumeration options for " + this.Log);
            // The same searcher, with these options, is used again by GetLogs if the fallback
            // runs.
            EnumerationOptions options = new EnumerationOptions();
            options.DirectRead = true;
            options.ReturnImmediately = true;
            options.Rewindable = true;
            ThreadTrace.Write("WindowsEventFormat.StartImport: creating query object; Query: " + this.query + "; for " + this.Log);
            ObjectQuery query = new ObjectQuery(this.query);
            ThreadTrace.Write("WindowsEventFormat.StartImport: Preparing searcher for " + this.Log);
            this.searcher = new ManagementObjectSearcher(this.scope, query, options);
            try
            {
                ThreadTrace.Write("WindowsEventFormat.StartImport: Connecting scope for " + this.Log);
                this.scope.Connect();
                if (this.scope.IsConnected)
                {
                    ThreadTrace.Write("WindowsEventFormat.StartImport: Scope connected for " + this.Log);
                    ThreadTrace.Write("WindowsEventFormat.StartImport: Creating observer and handlers.");
                    this.observer = new ManagementOperationObserver();
                    this.observer.ObjectReady += new ObjectReadyEventHandler(this.observer_ObjectReady);
                    this.observer.Completed += new CompletedEventHandler(this.observer_Completed);
                    ThreadTrace.Write("WindowsEventFormat.StartImport: calling Searcher.Get method");
                    // Returns at once; results come back through the two handlers wired above.
                    this.searcher.Get(this.observer);
                }
                else
                {
                    ThreadTrace.Write("WindowsEventFormat.StartImport: Scope was not connected for " + Log);
                }
            }
            catch (Exception e)
            {
                ThreadTrace.Write("WindowsEventFormat.StartImport: Error while attempting to connect for " + this.Log + " : " + e);
                ThreadTrace.Write("WindowsEventFormat.StartImport: Falling back to auxiliary import method for " + Log);
                try
                {
                    return SecondRun();
                }
                catch (Exception e2)
                {
                    ThreadTrace.Write("WindowsEventFormat.StartImport: Error while falling back to auxiliary import method for " + Log + " : " + e2.ToString());
                    Issues.AddFatal("Error while importing: " + e2.Message);
                }
                return false;
            }
            ThreadTrace.Write("WindowsEventFormat.StartImport: Started import for " + Log);
            return true;
        }

        /// <summary>
        /// Display text for traces and issues; Open may replace it with the quoted log name and the
        /// connection string.
        /// </summary>
        private string Log = "";
        /// <summary>
        /// MOF text of the WMI object being mapped, attached to issues raised while parsing it.
        /// </summary>
        private string OriginalLogLine;
        /// <summary>
        /// Legacy mode maps the entry at index. WMI mode takes at most one object from the queue
        /// per call: its RecordNumber goes into size, and the object is mapped and Position raised
        /// only when Position is below that number; otherwise it is dropped and false is returned.
        /// For example, with Position 120 a record 118 is skipped, and a record 121 is mapped,
        /// leaving Position at 121.
        /// </summary>
        public override bool FoundHit()
        {
            try
            {
                // Legacy event log parsing
                if (this.oldEventLog)
                {
                    bool hit;
                    // Falls back to the log's name when its display name is empty.
                    hit = SetLegacyHit(this.log.Entries[(int)this.index], this.log.LogDisplayName == "" ? this.log.Log : this.log.LogDisplayName);
                    this.bytesUsed = this.log.Entries[(int)this.index].ToString().Length;
                    return hit;
                }
                lock (this.manObjList)
                {
                    if (this.manObjList.Count > 0)
                    {
                        ManagementBaseObject manObj = this.manObjList.Dequeue();
                        // long.Parse throws when the object has no RecordNumber; the outer catch
                        // then records an issue and returns false.
                        this.size = long.Parse(manObj["RecordNumber"].ToString());
                        if (this.Position < this.size)
                        {
                            bool hit = this.SetHit(manObj);

                            this.Position++;
                            // rough
                            this.bytesUsed = 500;
                            // Checked right after dequeuing so the call that takes the last object
                            // also ends the import.
                            if (this.getLogsComplete && (this.manObjList.Count == 0))
                            {
                                this.importComplete = true;
                                ThreadTrace.Write("WindowsEventFormat.FoundHit: manObjList = 0, getlogs completed");
                                ThreadTrace.Write("WindowsEventFormat.FoundHit: Completed import of manobjlist for " + this.Log);
                            }
                            return hit;
                        }
                    }

                }
                // Also reached when the queue was empty or the object was skipped, so the import
                // still ends when the last object is not mapped.
                if (this.getLogsComplete && (this.manObjList.Count == 0))
                {
                    this.importComplete = true;
                    ThreadTrace.Write("WindowsEventFormat.FoundHit: manObjList = 0, getlogs completed");
                    ThreadTrace.Write("WindowsEventFormat.FoundHit: Completed import for " + this.Log);
                }
                return false;
            }
            catch (Exception e)
            {
                ThreadTrace.Write("WindowsEventFormat.FoundHit: Error while importing " + Log + ": " + e);
                this.Issues.Add(new Issue(e));
                return false;
            }
        }
        // Legacy log parsing
        public bool SetLegacyHit(EventLogEntry entry, string logName)
        {
            try
            {

                this.oldCurrent.Category = LoaderSupport.FixNull(entry.Category);
                this.oldCurrent.CategoryNumber = entry.CategoryNumber;
                this.oldCurrent.DateTime = entry.TimeGenerated;
                this.oldCurrent.EntryType = entry.EntryType.ToString();
                this.oldCurrent.EventID = entry.EventID;
                this.oldCurrent.InstanceID = entry.InstanceId;
                this.oldCurrent.MachineName = LoaderSupport.FixNull(entry.MachineName);
                this.oldCurrent.Message = LoaderSupport.FixNull(entry.Message);
                this.oldCurrent.Source = LoaderSupport.FixNull(entry.Source);
                this.oldCurrent.TimeWritten = entry.TimeWritten;
                this.oldCurrent.User = LoaderSupport.FixNull(entry.UserName);
                this.oldCurrent.LogName =LoaderSupport.FixNull(logName);
                return true;
            }
            catch
            {
                return this.Issues.AddIssue("Legacy hit parsing failed at Position " + this.Position.ToString(), "", "");
            }
        }
        // New log retrieval & parsing
        private bool SetHit(ManagementBaseObject manObj)
        {
            // Captured before any property is read so that issues from this object, including the
            // one in the catch below, can carry its text.
            OriginalLogLine = manObj.GetText(System.Management.TextFormat.Mof);

            this.current.Categories = new string[] {""};
            this.current.NewCategoryNumber = 0;
            this.current.DateTime = DateTime.MinValue;
            this.current.EventCode = 0;
            this.current.EventIdentifier = 0;
            this.current.EventType = "";
            this.current.EventTypeID = 0;
            this.current.LogFile = "";
            this.current.MachineName = "";
            this.current.Message = "";
            this.current.NewRecordNumber = 0;
            this.current.SourceName = "";
            this.current.TimeWritten = DateTime.MinValue;
            this.current.User = "";
            try
            {
                int i;
                if (manObj["Category"] != null)
                {
                    if (!int.TryParse(manObj["Category"].ToString(), out i))
                    {
                        i = 0;
                    }
                    this.current.NewCategoryNumber = i;
                }
                if (manObj["CategoryString"] != null)
                {
                    this.current.Categories = new string[] { manObj["CategoryString"].ToString() };
                }
                if (manObj["ComputerName"] != null)
                {
                    this.current.MachineName = manObj["ComputerName"].ToString();
                }
                if (manObj["EventCode"] != null)
                {
                    if (!int.TryParse(manObj["EventCode"].ToString(), out i))
                    {
                        i = 0;
                    }
                    this.current.EventCode = i;
                }
                long l;
                if (manObj["EventIdentifier"] != null)
                {
                    if (!long.TryParse(manObj["EventIdentifier"].ToString(), out l))
                    {
                        l = 0;
                    }
                    this.current.EventIdentifier = l;
                }
                if (manObj["EventType"] != null)
                {
                    if (!int.TryParse(manObj["EventType"].ToString(), out i))
                    {
                        i = 0;
                    }
                    this.current.EventTypeID = i;
                }
                if (manObj["LogFile"] != null)
                {
                    this.current.LogFile = manObj["LogFile"].ToString();
                }
                if (manObj["Message"] != null)
                {
                    this.current.Message = manObj["Message"].ToString();
                }
                if (manObj["RecordNumber"] != null)
                {
                    if (!long.TryParse(manObj["RecordNumber"].ToString(), out l))
                    {
                        l = 0;
                    }
                    this.current.NewRecordNumber = l;
                }
                if (manObj["SourceName"] != null)
                {
                    this.current.SourceName = manObj["SourceName"].ToString();
                }
                if (manObj["TimeGenerated"] != null)
                {
                    if (!ParseDateTime(manObj["TimeGenerated"].ToString(), true))
                    {
                        return false;
                    }
                }
                if (manObj["TimeWritten"] != null)
                {
                    if (!ParseDateTime(manObj["TimeWritten"].ToString(), false))
                    {
                        return false;
                    }
                }
                if (manObj["Type"] != null)
                {
                    this.current.EventType = manObj["Type"].ToString();
                }
                if (manObj["User"] != null)
                {
                    this.current.User = manObj["User"].ToString();
                }
                return true;
            }
            catch
            {
                return this.Issues.AddIssue("Issue parsing hit " + this.Position.ToString(), "", OriginalLogLine);
            }
        }
        /// <summary>
        /// Reads the first 14 characters of a WMI datetime as yyyyMMddHHmmss and rebuilds them as
        /// "dd/MM/yyyy HH:mm:ss" for LoaderSupport.TryDateTime. The date flag chooses both the
        /// target field (DateTime or TimeWritten) and the issue label. A string shorter than 14
        /// characters makes Substring throw and goes to the catch.
        /// </summary>
        private bool ParseDateTime(string dt, bool date)
        {
            try
            {
                string y = dt.Substring(0, 4);
                string m = dt.Substring(4, 2);
                string d = dt.Substring(6, 2);
                string h = dt.Substring(8, 2);
                string mm = dt.Substring(10, 2);
                string s = dt.Substring(12, 2);
                dt = d + "/" + m + "/" + y + " " + h + ":" + mm + ":" + s;
                DateTime temp;
                if (!LoaderSupport.TryDateTime(dt, "dd/MM/yyyy HH:mm:ss", out temp))
                {
                    if (date)
                    {
                        return this.Issues.AddIssue("TimeGenerated", dt, OriginalLogLine);
                    }
                    return this.Issues.AddIssue("TimeWritten", dt, OriginalLogLine);
                }
                if (date)
                {
                    this.current.DateTime = temp;
                }
                else
                {
                    this.current.TimeWritten = temp;
                }
                return true;
            }
            catch
            {
                return this.Issues.AddIssue("TimeGenerated or TimeWritten", dt, OriginalLogLine);
            }
        }
        /// <summary>
        /// Reads saved settings after the base element data, up to the closing element. Each case
        /// must move the reader on, because the loop only ends at an end element; ReadElementString
        /// consumes a whole element and Skip passes over unknown ones. Index and RecordNumber both
        /// set the position, unparsable text gives 0, and whichever comes later wins.
        /// </summary>
        public override void Read(XmlReader reader)
        {
            base.Read(reader);
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                string n = reader.Name;
                switch (n)
                {
                    case "Options.Username":
                        reader.ReadElementString();
                        break;
                    case "Options.Password":
                        reader.ReadElementString();
                        break;
                    case "Index":
                        long t;
                        string i = reader.ReadElementString();
                        if (!long.TryParse(i, out t))
                        {
                            t = 0;
                        }
                        this.Position = t;
                        break;
                    case "RecordNumber":
                        int r;
                        string s = reader.ReadElementString();
                        if (!int.TryParse(s, out r))
                        {
                            r = 0;
                        }
                        this.index = r;
                        break;
                    case "Machine":
                        reader.ReadElementString();
                        break;
                    case "Query":
                        reader.ReadElementString();
                        break;
                    case "OldEventLog":
                        reader.ReadElementString();
                        break;
                    case "OldConnectionString":
                        reader.ReadElementString();
                        break;
                    case "NonDomain":
                        reader.ReadElementString();
                        break;
                    // The Set element is consumed by reading it into a new Set instance.
                    case "Set":
                        (new Set()).Read(reader);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
        }





    }
}
