/*
 * A Job is a Task that runs an ordered list of action tasks, each as a fresh clone, and gathers
 * their synopses into its own. Open sets the action index to zero, Process runs the action at that
 * index and advances it, and IsActive turns false once every action has run. Close can then email
 * the combined synopsis. Per-position display names are kept apart from the actions' own names.
 * Read and Write use a job element with one typed action element per action. JobCollection keeps
 * jobs unique by Key, serializes them under a jobs element, and sorts them by their Windows Task
 * Scheduler run times, falling back to the jobs' own times and then their names.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing.Design;
using System.Xml;
using SyviNia.Library;

namespace SyviNia.Analyzer.Classes.Tasks
{
    /// <summary>
    /// The constructors generate a new Key. Read replaces it when the XML has a key attribute.
    /// </summary>
    public class Job : Task, ISyviNiaXml
    {
        /// <summary>
        /// Maps an action's position (int) to a display name, stored only when it differs from that
        /// action's own Name. The keys are positions, not action objects.
        /// </summary>
        private Hashtable actionNames = new Hashtable();
        private Guid key;
        private TaskCollection actions = new TaskCollection();
        private string emailRecipients;
        private DateTime lastRunTime;
        /// <summary>
        /// Index of the next action Process will run. It also serves as Position for progress.
        /// </summary>
        private int currentAction;
        private string name;

        /// <summary>
        /// Clone of the action that is running or ran last. CurrentAction and Stop use it.
        /// </summary>
        private Task MyCurrentClonedAction = null;

        public Job()
        {
            GenerateKey();
        }

        public Job(string name) : this() { this.name = name; }

        internal Job(XmlReader reader) : this() { Read(reader); }

        /// <summary>
        /// The Hashtable indexer returns null for a missing key, so the lookup falls back to the
        /// action's own name. For example, with no entry at 2, GetName(2) returns actions[2].Name.
        /// </summary>
        public string GetName(int index)
        {
            string name = (string)this.actionNames[index];

            if (name == null)
            {
                return this.actions[index].Name;
            }
            else
            {
                return name;
            }
        }

        /// <summary>
        /// Setting the action's own name removes any stored override, so only differing names are
        /// kept and written to XML.
        /// </summary>
        public void SetName(int index, string value)
        {
            if (this.actions[index].Name == value)
            {
                if (this.actionNames.ContainsKey(index))
                {
                    this.actionNames.Remove(index);
                }
            }
            else
            {
                this.actionNames[index] = value;
            }
        }

        public TaskCollection Actions { get { return this.actions; } }
        public Guid Key { get { return this.key; } }
        /// <summary>
        /// Stores and returns a new Guid. Assign also calls it, so copies get a key of their own.
        /// </summary>
        public Guid GenerateKey() { return key = Guid.NewGuid(); }

        /// <summary>
        /// Opens the task scheduler. Only Windows has one: elsewhere (Mono) the library fails to
        /// start, and leaves a half-built TaskService whose finalizer ends the process, so it is not
        /// started there at all.
        /// </summary>
        internal static Microsoft.Win32.TaskScheduler.TaskService OpenScheduler()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                throw new NotSupportedException("Windows only");
            return new Microsoft.Win32.TaskScheduler.TaskService();
        }

        public string EmailRecipients
        {
            get { return this.emailRecipients; }
            set { emailRecipients = value; }
        }
        public DateTime LastRunTime
        {
            get { return this.lastRunTime; }
            set { this.lastRunTime = value; }
        }
      
        public void SetName(string value) { this.name = value; }
          
        public override string Name { get { return this.name; } }

        /// <summary>
        /// For the third of five actions, the localized format receives 3, 5 and the clone's text
        /// followed by its own CurrentAction. It returns empty before the first Process, after the
        /// last action, and on any exception.
        /// </summary>
        public override string CurrentAction
        {
            get
            {
                try
                {
                    if (actions != null && MyCurrentClonedAction != null && 
                        currentAction < actions.Count)
                    {
                        return Resources.Strings.Localizer.GetFormat("Job.ActionInfo",
                            currentAction + 1, actions.Count,
                            "" + MyCurrentClonedAction + " - " + MyCurrentClonedAction.CurrentAction);
                    }
                    else
                        return "";
                }
                catch { return ""; }
            }
        }

        /// <summary>
        /// Checks each action in order and stops at the first failure. Configuration errors are
        /// rethrown with the action's 1-based position; other exceptions pass through unchanged.
        /// </summary>
        public override void Validate()
        {
            for (int i = 0; i < actions.Count; ++i)
            {
                try { actions[i].Validate(); }
                catch (TaskConfigurationException e)
                {
                    throw new TaskConfigurationException(Resources.Strings.Localizer.GetFormat("Job.ActionNotConfigured", i + 1, e.Message));
                }
            }
        }

        /// <summary>
        /// Restarts at the first action and stamps LastRunTime with the local time. It must run
        /// before Process so that currentAction is in range.
        /// </summary>
        public override void Open()
        {
            this.currentAction = 0;
            this.LastRunTime = DateTime.Now;
        }

        public override void Process()
        {
            actions[currentAction].Parent = this;
            // The run happens on a clone, so the configured action in Actions does not take on any
            // run state. Both the original and the clone get this job as Parent.
            MyCurrentClonedAction = (Task)actions[currentAction].Clone();
            MyCurrentClonedAction.Parent = this;
            // The clone's synopsis is added only after this call returns, and then the index moves
            // on. Process needs IsActive to be true, because at index Count the actions indexer is
            // out of range.
            Analyzer.TaskManager.RunUnthreaded(MyCurrentClonedAction);
            Synopsis.Add(MyCurrentClonedAction.Synopsis);              
            currentAction++;
        }

        /// <summary>
        /// Sends mail only when the job closes while still Running, recipients are set and email is
        /// configured. The job name is the subject and the synopsis text is the body. A failed send
        /// is only traced, never thrown.
        /// </summary>
        public override void Close()
        {
            if (this.State == SyviNia.Analyzer.TaskState.Running)
            {
                // A null recipient string means no mail. An empty string is not null and goes on
                // to Email.Send.
                if (emailRecipients != null)
                { 
                    if (SyviNia.Common.Email.IsConfigured)
                    { 
                        Trace.WriteLine("Task: Synopsis Email notifications are set to ON");
                                 
                               
                        String attachment = String.Empty;
                       
                        Trace.WriteLine(String.Format("Synopsis Email attempting to send to '{0}'",emailRecipients));
                        if (!SyviNia.Common.Email.Send(emailRecipients, name, Synopsis.GetResultText() + attachment))
                        {
                            Trace.WriteLine(String.Format("Synopsis Email failed to send to '{0}'", emailRecipients));
                        }
                        else
                        {
                            Trace.WriteLine(String.Format("Synopsis Email has been sent."));
                        }

                    }
                        
                }
                else
                {
                    Trace.WriteLine("Email recipients is null. Synopsis email will not send.");
                }
            }
        }

        /// <summary>
        /// Stays active only while the base task is active and actions remain.
        /// </summary>
        public override bool IsActive
        {
            get { return base.IsActive && this.currentAction < actions.Count; }
        }
        
        /// <summary>
        /// Stops the clone that is running before stopping the job itself.
        /// </summary>
        public override void Stop()
        {
            if (MyCurrentClonedAction != null)
                MyCurrentClonedAction.Stop();
            base.Stop();
        }
        
        /// <summary>
        /// Progress is actions started so far out of the total, for example 2 of 4.
        /// </summary>
        protected override long Position { get { return this.currentAction; } }
        protected override long Size { get { return actions.Count; } }
      
        /// <summary>
        /// Writes one job element. The name and key attributes are always present, email only when
        /// set, and lastRun uses the current culture's DateTime format, which Read parses back with
        /// TryParse. Each action becomes an action element with an optional name override, its type
        /// string and the action's own XML, followed by the synopsis when there is one.
        /// </summary>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("job");
            
            writer.WriteAttributeString("name", this.name);
            writer.WriteAttributeString("key", this.key.ToString());
            if (this.emailRecipients != null) { writer.WriteAttributeString("email", this.emailRecipients); }
            // Text written under one culture may not parse under another. TryParse then yields
            // DateTime.MinValue rather than throwing.
            writer.WriteAttributeString("lastRun", this.lastRunTime.ToString());

            for (int i = 0; i < actions.Count; i++)
            {
                writer.WriteStartElement("action");
                XmlSupport.WriteAttributeIfExists(writer, "name", (string)this.actionNames[i]);

                // An exact type match, so subclasses are not affected. A ResolveAddressBatchTask
                // is stored under ResolveIPsTask's type string, and Read maps that type string the
                // same way.
                if (actions[i].GetType() == typeof(ResolveAddressBatchTask))
                {
                    writer.WriteAttributeString("type", XmlSupport.GetTypeString(typeof(ResolveIPsTask)));
                }
                else
                {
                    writer.WriteAttributeString("type", XmlSupport.GetTypeString(actions[i].GetType()));
                }

                ((ISyviNiaXml)actions[i]).Write(writer);
                writer.WriteEndElement();
            }

            // The synopsis is written after all actions. Read accepts the children in any order.
            if (Synopsis != null) { Synopsis.Write(writer); }

            writer.WriteEndElement();
        }

        /// <summary>
        /// The reader must be on a job element, otherwise this throws InvalidOperationException.
        /// Actions are appended to the existing collection, and unknown child elements are skipped.
        /// </summary>
        public void Read(XmlReader reader)
        {
            if (reader.Name == "job")
            {
                // A missing email attribute means no recipients, even if the job had some before.
                this.emailRecipients = null;

                while (reader.MoveToNextAttribute())
                {
                    switch (reader.Name)
                    {
                        case "name": this.name = reader.Value; break;
                        // A malformed key throws FormatException from the Guid constructor.
                        case "key": this.key = new Guid(reader.Value); break;
                        case "email": this.emailRecipients = reader.Value; break;
                        // If the text does not parse, lastRunTime becomes DateTime.MinValue.
                        case "lastRun": DateTime.TryParse(reader.Value, out this.lastRunTime); break;
                    }
                }
                // Returns from the attributes to the element, so that IsEmptyElement and
                // ReadStartElement see the job element itself.
                reader.MoveToElement();

                // A self-closing job has no end tag to read, so it gets only ReadStartElement.
                if (reader.IsEmptyElement)
                {
                    reader.ReadStartElement("job");
                }
                else
                {
                    reader.ReadStartElement("job");
                    while (reader.NodeType != XmlNodeType.EndElement)
                    {
                        switch (reader.Name)
                        {
                            case "action":
                                {
                                    string name = null;
                                    Type type = null;

                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "name": name = reader.Value; break;
                                            // An action type string that names
                                            // ResolveAddressBatchTask is read as ResolveIPsTask.
                                            case "type": type = XmlSupport.GetType(reader.Value);
                                                if (type == typeof(ResolveAddressBatchTask))
                                                {
                                                    type = typeof(ResolveIPsTask);
                                                }
                                                break;
                                        }
                                    }
                                    reader.MoveToElement();

                                    reader.ReadStartElement("action");
                                    // The type must have a constructor that takes an XmlReader,
                                    // and that constructor reads the action's content up to the
                                    // action end tag. Without a type attribute, type stays null
                                    // and CreateInstance throws.
                                    actions.Add((Task)Activator.CreateInstance(type, new object[] { reader }));
                                    reader.ReadEndElement();

                                    if (name != null)
                                    {
                                        // The action was just added, so its position is Count - 1.
                                        this.actionNames[actions.Count - 1] = name;
                                    }
                                }
                                break;
                            case "synopsis": Synopsis = new SyviNia.Common.Synopsis(reader); break;
                            default: reader.Skip(); break;
                        }
                    }
                    reader.ReadEndElement();
                }
            }
            else
            {
                throw new InvalidOperationException("Unexpected tag name: " + reader.Name);
            }
        }

        // -- Cloning --

        public override void Assign(Task source)
        {
            // Copies the name, the recipients and clones of every action, appended to the existing
            // ones. It gets a new key, while action name overrides, lastRunTime and the synopsis
            // are not copied. A source that is not a Job throws InvalidCastException.
            Job s = (Job)source;

            GenerateKey();
            this.name = s.name;
            this.emailRecipients = s.emailRecipients;
            foreach (Task task in s.actions)
            {
                this.actions.Add((Task)task.Clone());
            }
        }
    }

    /// <summary>
    /// Jobs in insertion order. Add keeps keys unique, but Read adds directly to List.
    /// </summary>
    public class JobCollection : CollectionBase, ISyviNiaXml
    {
        /// <summary>
        /// A job with the same Key replaces the existing entry at its position, and that index is
        /// returned. Otherwise the job is appended.
        /// </summary>
        public int Add(Job item)
        {
            int index = IndexOf(item.Key);

            if (index != -1)
            {
                this.List[index] = item;
                return index;
            }

            return this.List.Add(item);
        }

        private int IndexOf(Guid key)
        {
            for (int i = 0; i < this.Count; ++i)
                if (this[i].Key == key) return i;

            return -1;
        }

        /// <summary>
        /// Returns null for an index at or beyond Count. A negative index still throws from the
        /// underlying list.
        /// </summary>
        public Job this[int index]
        {
            get { 
                if (index < this.List.Count)
                { return (Job) this.List[index]; }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// A linear search that returns the first job with this Key, or null.
        /// </summary>
        public Job this[Guid id]
        {
            get
            {
                for (int i = 0; i < this.Count; ++i)
                    if (this[i].Key == id) return this[i];

                return null;
            }
        }

        /// <summary>
        /// A linear, case-sensitive search that returns the first job with this Name, or null.
        /// </summary>
        public Job this[string name]
        {
            get
            {
                for (int i = 0; i < this.Count; ++i)
                    if (this[i].Name == name) return this[i];

                return null;
            }
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("jobs");
            foreach (Job item in this.List)
                item.Write(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// The reader must be on a jobs element, otherwise this throws. Each child is read as a
        /// Job, so any child that is not a job element makes Job.Read throw. Jobs are appended
        /// through List.Add, which bypasses the duplicate-key check in Add.
        /// </summary>
        public void Read(XmlReader reader)
        {
            if (reader.Name == "jobs")
            {
                if (reader.IsEmptyElement)
                {
                    reader.ReadStartElement("jobs");
                }
                else
                {
                    reader.ReadStartElement("jobs");
                    while (reader.NodeType != XmlNodeType.EndElement)
                    {
                        // Each Job constructor consumes one job element, including its end tag.
                        List.Add(new Job(reader));
                    }
                    reader.ReadEndElement();
                }
            }
            else
            {
                throw new InvalidOperationException("Unexpected tag name: " + reader.Name);
            }
        }

        /// <summary>
        /// Sorts in place. Each comparison opens the Task Scheduler and looks up both jobs.
        /// </summary>
        public void Sort() { InnerList.Sort(new JobTimeComparer()); }

        /// <summary>
        /// Orders jobs by Name, ignoring case.
        /// </summary>
        class JobComparer : IComparer
        {
            #region IComparer Members

            public int Compare(object x, object y)
            {
                return string.Compare(((Job)x).Name, ((Job)y).Name, true);
            }

            #endregion
        }

        class JobTimeComparer : IComparer
        {
            #region IComparer Members

            /// <summary>
            /// Gives each job a sort time. A scheduled task's next run comes first. With no next
            /// run, the time becomes the task's last run plus 200 years. With no task or no last
            /// run, it becomes MinValue plus 5200 years. So upcoming jobs sort first, then those
            /// that ran, then those never run.
            /// </summary>
            public int Compare(object x, object y)
            {
                Microsoft.Win32.TaskScheduler.Task j1 = null;
                Microsoft.Win32.TaskScheduler.Task j2 = null;
                try
                {
                // The scheduled task name is the AppStrings "Name" text followed by the job Key in
                // brackets.
                Microsoft.Win32.TaskScheduler.TaskService ts =
                    Job.OpenScheduler();
                j1 =
                    ts.GetTask(String.Format("{0} [{1}]", Analyzer.AppStrings.GetString("Name"),
                        ((Job)x).Key));
                j2 =
                    ts.GetTask(String.Format("{0} [{1}]", Analyzer.AppStrings.GetString("Name"),
                        ((Job)y).Key));
                }
                catch (Exception e) when (e is TypeInitializationException || e is NotSupportedException)
                {
                    // No Task Scheduler on this system: every job counts as unscheduled.
                }

                // Both start at MinValue, so a job with no task found counts as having no next
                // run.
                DateTime x1 = DateTime.MinValue;
                DateTime x2 = DateTime.MinValue;

                if (j1 != null)
                {
                    x1 = j1.NextRunTime;
                }

                if (j2 != null)
                {
                    x2 = j2.NextRunTime;
                }

                // A last-run time can only fill in when the task exists. Both offsets push this
                // job after every job that has a next run.
                if (x1.Equals(DateTime.MinValue))
                {
                    if (j1 != null)
                    {
                        x1 = j1.LastRunTime;
                    }
                    x1 = x1.AddYears(200);
                    if (j1 == null || j1.LastRunTime == DateTime.MinValue)
                    {
                        x1 = x1.AddYears(5000);
                    }
                }

                if (x2.Equals(DateTime.MinValue))
                {
                    if (j2 != null)
                    {
                        x2 = j2.LastRunTime;
                    }
                    x2 = x2.AddYears(200);
                    if (j2 == null || j2.LastRunTime == DateTime.MinValue)
                    {
                        x2 = x2.AddYears(5000);
                    }
                }

                // Handle for One Time Scheduled tasks
                if (x2.Equals(x1))
                {
                    // On a tie, for example two jobs with no task that both come out at MinValue
                    // plus 5200 years, the times are recomputed from the jobs' own StartTime. If
                    // StartTime is MinValue, the same fallback to LastRunTime and the same offsets
                    // apply.
                    Job j1Job = (Job)x;
                    Job j2Job = (Job)y;

                    x1 = j1Job.StartTime;
                    x2 = j2Job.StartTime;

                    if (x1.Equals(DateTime.MinValue))
                    {
                        x1 = j1Job.LastRunTime;
                        x1 = x1.AddYears(200);
                        if (j1Job.LastRunTime == DateTime.MinValue)
                        {
                            x1 = x1.AddYears(5000);
                        }
                    }

                    if (x2.Equals(DateTime.MinValue))
                    {
                        x2 = j2Job.LastRunTime;
                        x2 = x2.AddYears(200);
                        if (j2Job.LastRunTime == DateTime.MinValue)
                        {
                            x2 = x2.AddYears(5000);
                        }
                    }

                }

                // If the times are still equal, the jobs are ordered by name, ignoring case.
                if (x2.Equals(x1))
                {
                    return string.Compare(((Job)x).Name, ((Job)y).Name, true);
                }
                else
                {
                    return DateTime.Compare(x1, x2);
                }

            }

            #endregion
        }
        
    }
}
