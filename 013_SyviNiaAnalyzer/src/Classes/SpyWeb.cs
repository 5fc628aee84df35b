/*
 * Provides the saved state of a paused analysis, analysis settings, external command entries, a
 * single-instance interprocess channel over a named pipe, and a collection of stored reports
 * grouped by tag and template. Most types write themselves to XML and read back the same element
 * shape they write. A paused analysis keeps its metadata as XML and its full state as a
 * gzip-compressed binary snapshot in memory. The interprocess class probes the pipe when it is
 * built: if a connection succeeds the process acts as a client that can send one-line messages,
 * otherwise it starts a listener that turns incoming lines into typed messages for its
 * subscribers. Each report entry writes its report to a file named by its Guid, and removing an
 * entry from a collation deletes that file.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using Microsoft.Win32;
using SyviNia.Library;

namespace SyviNia.Analyzer.Classes
{
	#region Classes
    #region SuspendedAnalysisInfo
    /// <summary>
    /// Holds the summary, aggregate and field definitions of a paused analysis and round-trips them
    /// through one xmlSummaries element that has three child lists.
    /// </summary>
    public class SuspendedAnalysisInfo : ISyviNiaXml
    {
        private Common.Queries.SummaryInfo[] summaries;
        private Common.Queries.AggregateInfo[] aggregates;
        private Database.FieldDef[] fields;
        /// <summary>
        /// Leaves all three arrays null; Write iterates every array, so they must be set before it
        /// is called.
        /// </summary>
        public SuspendedAnalysisInfo()
        {
        }


        /// <summary>
        /// The reader must be positioned on the xmlSummaries start element.
        /// </summary>
        public SuspendedAnalysisInfo(System.Xml.XmlReader reader)
		{
			Read(reader);
		}

        public SuspendedAnalysisInfo(Common.Queries.SummaryInfo[] summaries, Common.Queries.AggregateInfo[] aggregates, 
            Database.FieldDef[] fields)
		{
            this.summaries = summaries;
            this.aggregates = aggregates;
            this.fields = fields;
		}
		#region Methods
        public Common.Queries.SummaryInfo[] Summaries
        {
            get { return summaries; }
            set { summaries = value; }
        }

        public Common.Queries.AggregateInfo[] Aggregates
        {
            get { return aggregates; }
            set { aggregates = value; }
        }

        public Database.FieldDef[] Fields
        {
            get { return fields; }
            set { fields = value; }
        }

        /// <summary>
        /// Writes the summaries, aggregates and fields lists in that order, and each item writes
        /// its own element. An empty array produces an empty element such as &lt;summaries /&gt;,
        /// which Read handles through its IsEmptyElement checks.
        /// </summary>
        public void Write(System.Xml.XmlWriter writer)
		{
            writer.WriteStartElement("xmlSummaries");

            writer.WriteStartElement("summaries");
            foreach (Common.Queries.SummaryInfo info in summaries)
                info.Write(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("aggregates");
            foreach (Common.Queries.AggregateInfo info in aggregates)
                info.Write(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("fields");
            foreach (SyviNia.Database.FieldDef def in fields)
                def.Write(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();
		}
		
		public void Read(System.Xml.XmlReader reader)
		{
            // ArrayLists collect the items because their number is only known once the end tags
            // are reached. They are turned into typed arrays at the end of the method.
            System.Collections.ArrayList summaryArray = new System.Collections.ArrayList();
            System.Collections.ArrayList aggregateArray = new System.Collections.ArrayList();
            System.Collections.ArrayList fieldArray = new System.Collections.ArrayList();

            reader.ReadStartElement("xmlSummaries");
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
                switch (reader.Name)
                {
                    case "summaries":
                        // An empty list element has no separate end tag to consume, so a single
                        // Read steps past it and that list stays empty.
                        if (reader.IsEmptyElement) { reader.Read(); break; }
                        reader.ReadStartElement("summaries");
                        while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
                            summaryArray.Add(new Common.Queries.SummaryInfo(reader));
                        reader.ReadEndElement();
                        break;
                    case "aggregates":
                        if (reader.IsEmptyElement) { reader.Read(); break; }
                        reader.ReadStartElement("aggregates");
                        while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
                            aggregateArray.Add(new Common.Queries.AggregateInfo(reader));
                        reader.ReadEndElement();
                        break;
                    case "fields":
                        if (reader.IsEmptyElement) { reader.Read(); break; }
                        reader.ReadStartElement("fields");
                        while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
                            fieldArray.Add(new Database.FieldDef(reader));
                        reader.ReadEndElement();
                        break;
                }
            reader.ReadEndElement();

            // ToArray with a type gives a correctly typed array. A section that is missing from
            // the XML yields an empty array rather than null, so a later Write can still iterate
            // it.
            this.summaries = (Common.Queries.SummaryInfo[])summaryArray.ToArray(typeof(Common.Queries.SummaryInfo));
            this.aggregates = (Common.Queries.AggregateInfo[])aggregateArray.ToArray(typeof(Common.Queries.AggregateInfo));
            this.fields = (SyviNia.Database.FieldDef[])fieldArray.ToArray(typeof(Database.FieldDef));
        }
		#endregion
    }
    #endregion
    #region SuspendedAnalysisRecord
    /// <summary>
    /// A storable row that pairs an analysis schema type with the number of items processed, the
    /// XML metadata and the compressed binary state of the paused analysis.
    /// </summary>
    public class SuspendedAnalysisRecord
    {
        private Type schema;
        private long itemsProcessed;
        private SuspendedAnalysisInfo analysis;
        private Stream data;

        public SuspendedAnalysisRecord()
        {
        }

        /// <summary>
        /// Copies the schema from the engine, the processed count and the metadata arrays, then
        /// serializes the whole analysis object through BinarySupport into a GZip stream over an
        /// in-memory buffer.
        /// </summary>
        public SuspendedAnalysisRecord(SuspendedAnalysis analysis)
        {
            this.schema = analysis.Engine.Schema;
            this.itemsProcessed = analysis.ItemsProcessed;
            this.analysis = new SuspendedAnalysisInfo(analysis.Summaries, analysis.Aggregates, analysis.Fields);
            // The buffer has to stay readable after the GZip stream below is disposed, because
            // Data is read after this constructor returns.
            this.data = new Library.UncloseableMemoryStream();
            // Disposing the GZip stream writes out the remaining compressed bytes and the gzip
            // trailer. Without the using block the stored data would be incomplete.
            using (Stream outStream = new ICSharpCode.SharpZipLib.GZip.GZipOutputStream(this.data))
                BinarySupport.Write(outStream, analysis);
            // Rewinds the buffer so that whoever reads Data starts at the first compressed byte
            // and not at the end.
            this.data.Seek(0, SeekOrigin.Begin);
        }

        public Type Schema
        {
            get { return schema; }
            set { schema = value; }
        }

        public long ItemsProcessed
        {
            get { return itemsProcessed; }
            set { itemsProcessed = value; }
        }

        public SuspendedAnalysisInfo Analysis
        {
            get { return analysis; }
            set { analysis = value; }
        }

        public Stream Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Returns the first stored record whose Schema equals the given type. It returns null when
        /// the table does not exist or no record matches. The scan is linear, and the using block
        /// disposes the reader even when the method returns from inside the loop.
        /// </summary>
        public static SuspendedAnalysisRecord GetRecord(Database.Storage storage, Type schema)
        {
            Database.Table table = storage.GetTable(typeof(SuspendedAnalysisRecord));
            if (table == null)
                return null;
            using (Database.TableReader reader = (Database.TableReader)storage.GetReader(table, Database.StorageOptions.Indexed))
                foreach (SuspendedAnalysisRecord susp in reader)
                    if (susp.Schema == schema)
                        return susp;
            return null;
        }
    }
    #endregion
	#region AnalysisSettings
    /// <summary>
    /// Configuration of one analysis: its name, schema type, kind, template, storages, summaries,
    /// filter and the two precalc flags, stored as an AnalysisSettings element.
    /// </summary>
    public class AnalysisSettings : ISyviNiaXml
	{
		#region Class Data
        private string name;
        private Type schema;
        private AnalysisType type;
		private Common.TemplateID template;
        private TaskStorages storages;
        private Common.Queries.Summaries summaries;
        private Common.FilterDefinition filter;
        private bool usePrecalc;
        private bool updatePrecalc;
		#endregion
		#region Constructors
        public AnalysisSettings()
		{
		}

        public AnalysisSettings(System.Xml.XmlReader reader)
        {
            Read(reader);
        }
		#endregion
		#region Methods
        /// <summary>
        /// Acts only when the reader is on an AnalysisSettings element; otherwise both the fields
        /// and the reader position stay unchanged. Child elements may come in any order, and
        /// unknown ones are skipped.
        /// </summary>
        public void Read(System.Xml.XmlReader reader)
        {
            if (reader.Name == "AnalysisSettings")
            {
                reader.ReadStartElement("AnalysisSettings");
                // All fields are reset before the children are read, so values from an earlier
                // read never survive. For example, a document holding only a Name element yields
                // type Adhoc, a null schema and both precalc flags false.
                this.name = "";
                this.schema = null;
                this.type = AnalysisType.Adhoc;
                this.storages = null;
                this.summaries = null;
                this.template = null;
                this.filter = null;
                this.usePrecalc = false;
                this.updatePrecalc = false;
                while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
                    switch (reader.Name)
                    {
                        case "Name": this.name = reader.ReadElementString("Name"); break;
                        // The type is resolved from the string form that Write produces with
                        // XmlSupport.GetTypeString.
                        case "Schema": this.schema = XmlSupport.GetType(reader.ReadElementString("Schema")); break;
                        // Enum.Parse throws ArgumentException when the text is not a member name.
                        // Write stores the name through ToString, so a round trip matches.
                        case "Type": this.type = (AnalysisType)Enum.Parse(typeof(AnalysisType), reader.ReadElementString("Type")); break;
                        // Each child object reads its own element, so these case labels must match
                        // the element names those objects write. Storages is written under the
                        // explicit name "Storages".
                        case "templateID": this.template = new Common.TemplateID(reader); break;
                        case "Storages": this.storages = new TaskStorages(reader); break;
                        case "Summaries": this.summaries = new Common.Queries.Summaries(reader); break;
                        case "filterDefinition": this.filter = new Common.FilterDefinition(reader); break;
                        // Boolean.Parse accepts "True" and "False" in any case, which covers what
                        // bool.ToString produces in Write.
                        case "UsePrecalc": usePrecalc = Boolean.Parse(reader.ReadElementString("UsePrecalc")); break;
                        case "UpdatePrecalc": updatePrecalc = Boolean.Parse(reader.ReadElementString("UpdatePrecalc")); break;
                        default: reader.Skip(); break;
                    }
                reader.ReadEndElement();
            }
        }
		
        /// <summary>
        /// Name, Schema, Type and both flags are always written. Template, storages, summaries and
        /// filter are written only when they are non-null, so Read leaves them null when they are
        /// absent.
        /// </summary>
        public void Write(System.Xml.XmlWriter writer)
		{
            writer.WriteStartElement("AnalysisSettings");
            writer.WriteElementString("Name", this.name);
            writer.WriteElementString("Schema", XmlSupport.GetTypeString(this.schema));
            writer.WriteElementString("Type", this.type.ToString());
            if (this.template != null)
                this.template.Write(writer);
            if (this.storages != null)
                this.storages.Write(writer, "Storages");
            if (this.summaries != null)
                this.summaries.Write(writer);
			if (this.filter != null)
				this.filter.Write(writer);
            writer.WriteElementString("UsePrecalc", this.usePrecalc.ToString());
            writer.WriteElementString("UpdatePrecalc", this.updatePrecalc.ToString());
			writer.WriteEndElement();
		}
		#endregion
		#region Properties
		
		public string Name
		{
            get { return this.name; }
            set { this.name = value; }
        }

        public Type Schema
        {
            get { return this.schema; }
            set { this.schema = value; }
        }

        public AnalysisType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public Common.TemplateID Template
        {
            get { return this.template; }
            set { this.template = value; }
        }

        public TaskStorages Storages
        {
            get { return this.storages; }
            set { this.storages = value; }
        }
		
        public Common.Queries.Summaries Summaries
		{
            get { return this.summaries; }
            set { this.summaries = value; }
		}

		public Common.FilterDefinition Filter
		{
			get { return this.filter; }
            set { this.filter = value; }
		}

        public bool UsePrecalc
        {
            get { return this.usePrecalc; }
            set { this.usePrecalc = value; }
        }

        public bool UpdatePrecalc
        {
            get { return this.updatePrecalc; }
            set { this.updatePrecalc = value; }
        }

		/// <summary>
		/// Gives an empty string instead of null when no filter is set, so callers get a usable
		/// expression in both cases.
		/// </summary>
		public string GetFilterExpression()
		{
			if (this.filter == null)
				return "";
			else
				return (this.filter.GetExpression());
		}
		#endregion
	}
	#endregion
	#region Extension
    /// <summary>
    /// A description and command pair, stored as an Extension element.
    /// </summary>
    public class Extension : ISyviNiaXml
	{
		#region Class Data
        private string description;
        private string command;
		#endregion
		#region Constructors
        public Extension()
        {
        }

        public Extension(string description, string command)
        {
            this.description = description;
            this.command = command;
        }

        /// <summary>
        /// Chains to the parameterless constructor and then reads. The reader must be on the
        /// Extension start element.
        /// </summary>
        public Extension(System.Xml.XmlReader reader)
			: this()
		{
			Read(reader);
		}
		#endregion
		#region Properties
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string Command
        {
            get { return command; }
            set { command = value; }
        }
		#endregion
		#region Methods
        /// <summary>
        /// Reads Description and Command in any order and skips unknown children. A missing child
        /// leaves its field unchanged, which is null for a freshly built instance.
        /// </summary>
        public void Read(System.Xml.XmlReader reader)
        {
            reader.ReadStartElement("Extension");
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
                switch (reader.Name)
                {
                    case "Description": description = reader.ReadElementString(); break;
                    case "Command": command = reader.ReadElementString(); break;
					default: reader.Skip(); break;
                }
            reader.ReadEndElement();
        }

        public void Write(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Extension");
            // A null or empty value is written as an empty string, so reading it back gives ""
            // rather than null.
            writer.WriteElementString("Description", !String.IsNullOrEmpty(description) ? description : "");
            writer.WriteElementString("Command", !String.IsNullOrEmpty(command) ? command : "");
            writer.WriteEndElement();
        }
		#endregion
	}
	#endregion
	#region Interprocess
    /// <summary>
    /// Decides once, when it is built, whether this process owns the pipe (server) or sends to the
    /// process that does (client).
    /// </summary>
    public class Interprocess
    {
        #region IpcMessageType
        /// <summary>
        /// Messages carry the member name, not the number, because ToStruct uses ToString and the
        /// parser uses Enum.Parse.
        /// </summary>
        public enum IpcMessageType
        {
            Unknown = 0x45,
            RunTask = 0x1337,
            Activate = 0x539,
            Stop = 0x164D,
            Test = 0x1cbd
        }
        #endregion
        #region IpcMessage
        /// <summary>
        /// A typed message whose wire form is "Type:Message" on a single line.
        /// </summary>
        public class IpcMessage
        {
            private IpcMessageType type;
            public IpcMessage()
            {
            }

            public IpcMessage(IpcMessageType type, string message) : this()
            {
                this.type = type;
                this.Message = message;
            }

            public IpcMessageType Type
            {
                get { return type;}
            }

            public string Message
            {
                get; private set;
            }

            /// <summary>
            /// Splits only at the first colon, so the payload may itself contain colons. For
            /// example, "RunTask:a:b" gives type RunTask and Message "a:b". Text without a colon,
            /// or empty or null text, becomes Unknown and keeps the whole text as its payload. A
            /// prefix that is not a member name makes Enum.Parse throw.
            /// </summary>
            public IpcMessage(string message) : this()
            {
                string temp = message;
                if (!string.IsNullOrEmpty(temp) && temp.Contains(":"))
                {
                    string[] split = temp.Split(new char[] { ':' }, 2);
                    type = (IpcMessageType)Enum.Parse(typeof(IpcMessageType), split[0]);
                    Message = split[1];
                }
                else
                {
                    type = IpcMessageType.Unknown;
                    Message = temp;
                }
            }

            /// <summary>
            /// Produces the text that the parsing constructor reads back. A null Message formats as
            /// nothing, so RunTask with a null payload becomes "RunTask:" and parses back with an
            /// empty message.
            /// </summary>
            internal string ToStruct()
            {
                return string.Format("{0}:{1}", type.ToString(), Message);
            }
        }
        #endregion
        #region Listener
        /// <summary>
        /// Wraps a pipe listener on the application's pipe name and turns each raw line into an
        /// IpcMessage for Interprocess.
        /// </summary>
        private class Listener
        {
            private NamedPipeMessageListener server;

            public event MessageHandler MessageReceived;

            public Listener()
            {
                // Returns without blocking, because the pipe listener accepts connections on its
                // own thread.
                ServerThread();
            }

            private void ServerThread()
            {
                server = new NamedPipeMessageListener(Interprocess.GetIPCName());
                server.MessageReceived += Server_MessageReceived;

            }

            private void Server_MessageReceived(string obj)
            {
                // Runs on the thread that handles the client connection, not on the UI thread.
                MessageReceived(new IpcMessage(obj));
            }

            public void StopServer()
            {
                server.Stop();
                server = null;
            }
        }
        #endregion
        #region NamedPipeMessageListener
        /// <summary>
        /// Accepts connections on this pipe name in a loop and reads one line from each client on a
        /// thread of its own, raising MessageReceived with that text.
        /// </summary>
        public class NamedPipeMessageListener
        {
            public string PipeName { get; private set; }

            private System.Threading.Thread listenThread;
            /// <summary>
            /// Lets Stop abort a WaitForConnectionAsync that is still pending.
            /// </summary>
            private System.Threading.CancellationTokenSource cancelTokenSource = new System.Threading.CancellationTokenSource();
            private System.IO.Pipes.NamedPipeServerStream currentListenPipe;
            /// <summary>
            /// Ends the accept loop once the current wait finishes.
            /// </summary>
            private bool stopped = false;

            public event Action<string> MessageReceived;

            public NamedPipeMessageListener(string pipeName)
            {
                PipeName = pipeName;
                listenThread = new System.Threading.Thread(ListenHandler);
                listenThread.Start();
            }

            /// <summary>
            /// Cancels the pending wait, sets the flag and closes the pipe instance that has no
            /// client yet. The cancellation surfaces as an exception in ListenHandler, where it is
            /// caught and traced.
            /// </summary>
            public void Stop()
            {
                cancelTokenSource.Cancel();
                stopped = true;
                if (currentListenPipe != null)
                    currentListenPipe.Close();
            }

            /// <summary>
            /// Because this method is async void, the thread started in the constructor runs only
            /// up to the first await. Later loop iterations continue on thread-pool threads, and
            /// any exception ends the loop after it is written to the trace.
            /// </summary>
            private async void ListenHandler()
            {
                try
                {
                    // Pipe access rules exist on Windows only; elsewhere the pipe is a socket file of the user.
                    var sec = Environment.OSVersion.Platform == PlatformID.Win32NT ? new System.IO.Pipes.PipeSecurity() : null;
                    if (sec != null)
                        sec.AddAccessRule(new System.IO.Pipes.PipeAccessRule(System.Security.Principal.WindowsIdentity.GetCurrent().User, System.IO.Pipes.PipeAccessRights.FullControl, System.Security.AccessControl.AccessControlType.Allow));

                    while (!stopped)
                    {
                        // Messages are single lines, so byte mode carries them on every platform.
                        currentListenPipe = sec != null
                            ? new System.IO.Pipes.NamedPipeServerStream(PipeName, System.IO.Pipes.PipeDirection.InOut, 8, System.IO.Pipes.PipeTransmissionMode.Byte, System.IO.Pipes.PipeOptions.None, 1, 1, sec)
                            : new System.IO.Pipes.NamedPipeServerStream(PipeName, System.IO.Pipes.PipeDirection.InOut, 8, System.IO.Pipes.PipeTransmissionMode.Byte, System.IO.Pipes.PipeOptions.None, 1, 1);
                        // Waits until a client connects or Stop cancels the token.
                        await currentListenPipe.WaitForConnectionAsync(cancelTokenSource.Token);
                        // The field is cleared after the handoff so that Stop closes only an
                        // instance that is still waiting, never one a handler is reading.
                        var handlerPipe = currentListenPipe;
                        currentListenPipe = null;
                        // Each connection gets its own thread so the loop can open the next
                        // instance at once.
                        new System.Threading.Thread(ClientHandler).Start(handlerPipe);
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("IPC listen thread error: " + ex.ToString());
                }
            }

            /// <summary>
            /// Reads a single line and then disposes the reader, which closes the pipe and ends the
            /// connection. A client that connects and disconnects without writing yields null and
            /// raises no event, which is what happens with the probe connection in the Interprocess
            /// constructor.
            /// </summary>
            private void ClientHandler(object obj)
            {
                using (var sr = new System.IO.StreamReader((System.IO.Pipes.NamedPipeServerStream)obj))
                {
                    var message = sr.ReadLine();
                    if (message != null)
                        MessageReceived(message);
                }
            }
        }
        #endregion
        public delegate void MessageHandler(IpcMessage message);

        public event MessageHandler MessageReceived;

        private Listener listener;
        /// <summary>
        /// True when this process owns the pipe and runs the listener.
        /// </summary>
        private bool server;

        /// <summary>
        /// Tries to connect to an existing server within 500 ms. If that succeeds, this instance
        /// becomes a client and closes the probe connection without sending anything. Any
        /// exception, such as a timeout because no server exists, switches it to server mode and
        /// starts the listener.
        /// </summary>
        public Interprocess()
        {
            // First see if our named pipe is present
            try
            {
                var client = new System.IO.Pipes.NamedPipeClientStream(GetIPCName());
                client.Connect(500);
                server = false;
                client.Close();
                Trace.WriteLine("IPC in client mode");
            }
            catch
            {
                server = true;
                listener = null;
            }
            if(server)
            {
                Trace.WriteLine("IPC in server mode");
                listener = new Listener();
                listener.MessageReceived += Listener_MessageReceived;
            }
        }

        /// <summary>
        /// Does nothing when MessageReceived has no subscribers, and that includes the fallback
        /// branch. When a main form exists, Invoke runs the handlers on the UI thread and blocks
        /// the pipe handler thread until they return. Without a form, only RunTask and Stop are
        /// acted on here, and every other type is dropped.
        /// </summary>
        private void Listener_MessageReceived(IpcMessage message)
        {
            // Never assume we have a UI
            if (MessageReceived != null)
            {
                if (Analyzer.MainForm != null)
                {
                    Analyzer.MainForm.Invoke(new MethodInvoker(() =>
                    {
                        MessageReceived(message);
                    }));
                }
                else
                {
                    if (message.Type == IpcMessageType.RunTask)
                    {
                        // The payload must be a Guid string, for example "RunTask:" followed by
                        // the task's Guid. Other text makes the Guid constructor throw a
                        // FormatException on the pipe handler thread.
                        var task = Analyzer.Tasks[new Guid(message.Message)];
                        if(task!=null)
                            Analyzer.TaskManager.Run(task);
                    }
                    else if (message.Type == IpcMessageType.Stop)
                    {
                        Analyzer.TaskManager.Stop();
                        Analyzer.TaskManager.CheckTasks();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the pipe name from the application's full name and its major and minor version.
        /// For example, full name "App" with version 3.2 gives "IPC.PIPE.App.3.2". Builds that
        /// share major and minor versions use the same pipe, while other versions do not see each
        /// other.
        /// </summary>
        private static string GetIPCName()
        {
            // A pipe name must also be a valid file name outside Windows, so it holds no slashes.
            return string.Format("IPC.PIPE.{0}.{1}.{2}", Analyzer.AppStrings["FullName"], Analyzer.Badge.Version.Major, Analyzer.Badge.Version.Minor);
        }

        /// <summary>
        /// Sends only in client mode; in server mode the call does nothing. The connect times out
        /// after 500 ms. Flush is needed before disposal so the whole line reaches the server,
        /// whose handler reads exactly one line per connection.
        /// </summary>
        public void Send(IpcMessage message)
        {
            if(!server)
            {
                using (var client = new System.IO.Pipes.NamedPipeClientStream(GetIPCName()))
                {
                    client.Connect(500);
                    using (var sw = new StreamWriter(client))
                    {
                        sw.WriteLine(message.ToStruct());
                        sw.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Only server mode has a listener, so in client mode there is nothing to stop.
        /// </summary>
        public void Stop()
        {
            if (listener != null)
                listener.StopServer();
        }

        public bool Server
        {
            get { return server; }
        }
    }
	#endregion
	#region ReportCollation
    /// <summary>
    /// An ordered list of report entries. Read and Write pass the work to XmlSupport's structured
    /// routines, and this object supplies the element name and the hook methods below.
    /// </summary>
    public class ReportCollation : ISyviNiaXml, ISyviNiaStructuredXml
    {
        public static readonly string NoTag = "(No tag)";
        List<ReportCollationEntry> reports = new List<ReportCollationEntry>();

        public ReportCollation()
        {
        }

        public ReportCollation(System.Xml.XmlReader reader)
        {
            Read(reader);
        }

        public void Read(System.Xml.XmlReader reader)
        {
            XmlSupport.ReadStructured(reader, this);
        }

        public void Write(System.Xml.XmlWriter writer)
        {
            XmlSupport.WriteStructured(writer, this);
        }

        public string XmlElement
        {
            get { return "ReportCollation"; }
        }

        /// <summary>
        /// Clearing first makes reading into an existing instance replace its entries rather than
        /// append to them.
        /// </summary>
        public void XmlPreRead()
        {
            Clear();
        }

        public void XmlPostRead()
        {
        }

        public void ReadAttribute(System.Xml.XmlReader reader)
        {
        }

        public void WriteAttributes(System.Xml.XmlWriter writer)
        {
        }

        /// <summary>
        /// Handles only the Entries element. An empty Entries element is consumed by
        /// ReadStartElement alone. Children that are not ReportCollationEntry elements are skipped.
        /// </summary>
        public void ReadElement(System.Xml.XmlReader reader)
        {
            switch (reader.Name)
            {
                case "Entries":
                    {
                        if (reader.IsEmptyElement)
                        {
                            reader.ReadStartElement("Entries");
                            return;
                        }
                        reader.ReadStartElement("Entries");
                        while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
                            if (reader.Name == "ReportCollationEntry")
                                this.reports.Add(new ReportCollationEntry(reader));
                            else
                                reader.Skip();
                        reader.ReadEndElement();
                        return;
                    }
            }
        }

        public void WriteElements(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Entries");
            {
                foreach (ReportCollationEntry entry in reports)
                    entry.Write(writer);
            }
            writer.WriteEndElement();
        }

        public void Clear()
        {
            reports.Clear();
        }

        public void Add(ReportCollationEntry entry)
        {
            reports.Add(entry);
        }

        /// <summary>
        /// A null collation is ignored. The entry objects are shared with c, not copied, so
        /// removing one of them through either collation deletes the report file both refer to.
        /// </summary>
        public void AddRange(ReportCollation c)
        {
            if(c!=null)
                reports.AddRange(c.reports);
        }

        /// <summary>
        /// The stored report file is deleted before the list is updated, so the file is gone even
        /// when the entry was not in this list.
        /// </summary>
        public void Remove(ReportCollationEntry entry)
        {
            entry.Delete();
            reports.Remove(entry);
        }

        public int Count
        {
            get { return reports.Count; }
        }

        public ReportCollationEntry this[int index]
        {
            get { return reports[index]; }
        }

        /// <summary>
        /// Returns each distinct tag once, sorted. For example, entry tags B, A, B give [A, B].
        /// </summary>
        public string[] GetTags()
        {
            List<string> tags = new List<string>();
            foreach (ReportCollationEntry entry in reports)
                if (!tags.Contains(entry.Tag))
                    tags.Add(entry.Tag);
            tags.Sort();
            return tags.ToArray();
        }

        /// <summary>
        /// Returns the distinct template names used by entries with exactly this tag, sorted.
        /// </summary>
        public string[] TemplatesByTag(string tag)
        {
            List<string> templates = new List<string>();
            foreach (ReportCollationEntry entry in reports)
                if (entry.Tag == tag && !templates.Contains(entry.Template))
                    templates.Add(entry.Template);
            templates.Sort();
            return templates.ToArray();
        }

        public ReportCollationEntry[] GetReports(string tag, string template)
        {
            return GetReports(tag, template, e => true);
        }

        /// <summary>
        /// Keeps entries whose tag and template match exactly and which pass the predicate, then
        /// orders them by Title. The two-argument overload passes a predicate that accepts
        /// everything.
        /// </summary>
        public ReportCollationEntry[] GetReports(string tag, string template, Predicate<ReportCollationEntry> filter)
        {
            List<ReportCollationEntry> list = new List<ReportCollationEntry>();
            foreach (ReportCollationEntry entry in reports)
                if (entry.Tag == tag && entry.Template == template && filter(entry))
                    list.Add(entry);
            list.Sort((a, b) => a.Title.CompareTo(b.Title));
            return list.ToArray();
        }
    }
    #endregion
    #region ReportCollationEntry
    /// <summary>
    /// Metadata for one stored report, kept as XML attributes. The report body itself lives in a
    /// separate file named by the entry's Guid.
    /// </summary>
    public class ReportCollationEntry : ISyviNiaXml, ISyviNiaStructuredXml
    {
        private Guid guid;
        private string tag, title;
        private DateTime created;
        private DateTime dateMin, dateMax;
        private SyviNia.Reports.TemplateType type;
        private string family, template;

        /// <summary>
        /// Uses the report's own title as the entry title.
        /// </summary>
        public ReportCollationEntry(Reports.TemplateType type, DateTime created, string tag, Reports.StoredReport report)
            : this(report.Title, type, created, tag, report)
        {
        }

        /// <summary>
        /// Accepts only Analysis and Trend types; any other type throws before anything is written.
        /// The Guid is assigned before XmlSupport.Write because FilePath builds the file name from
        /// it.
        /// </summary>
        public ReportCollationEntry(string title, Reports.TemplateType type, DateTime created, string tag, Reports.StoredReport report)
        {
            switch (type)
            {
                case Reports.TemplateType.Analysis:
                case Reports.TemplateType.Trend:
                    this.guid = Guid.NewGuid();
                    this.type = type;
                    this.tag = tag;
                    this.title = title;
                    this.created = created;
                    this.dateMin = report.DateMin;
                    this.dateMax = report.DateMax;
                    this.family = report.ID.Family;
                    this.template = report.ID.DisplayName;
                    XmlSupport.Write(FilePath(), report);
                    break;
                default:
                    throw new InvalidOperationException(string.Format("Unsupported template type {0} for report collation",
                        type));
            }
        }

        public ReportCollationEntry(System.Xml.XmlReader reader)
        {
            Read(reader);
        }

        public void Read(System.Xml.XmlReader reader)
        {
            XmlSupport.ReadStructured(reader, this);
        }

        public void Write(System.Xml.XmlWriter writer)
        {
            XmlSupport.WriteStructured(writer, this);
        }

        public string XmlElement
        {
            get { return "ReportCollationEntry"; }
        }

        public void XmlPreRead()
        {
            Clear();
        }

        public void XmlPostRead()
        {
        }

        /// <summary>
        /// Dates are stored as tick counts, and unknown attributes are ignored.
        /// </summary>
        public void ReadAttribute(System.Xml.XmlReader reader)
        {
            switch (reader.Name)
            {
                case "Guid": this.guid = new Guid(reader.Value); break;
                case "Tag": this.tag = reader.Value; break;
                case "Title": this.title = reader.Value; break;
                // A value of 0 ticks, for example, becomes DateTime.MinValue.
                case "Created": this.created = new DateTime(Int64.Parse(reader.Value)); break;
                case "DateMin": this.dateMin = new DateTime(Int64.Parse(reader.Value)); break;
                case "DateMax": this.dateMax = new DateTime(Int64.Parse(reader.Value)); break;
                case "Type": this.type = (Reports.TemplateType)Enum.Parse(typeof(Reports.TemplateType), reader.Value); break;
                case "Family": this.family = reader.Value; break;
                case "Template": this.template = reader.Value; break;
            }
        }

        /// <summary>
        /// Always writes all nine attributes. Tick counts keep the full precision of the dates but
        /// not their DateTimeKind, so dates read back have Unspecified kind.
        /// </summary>
        public void WriteAttributes(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString("Guid", guid.ToString());
            writer.WriteAttributeString("Tag", tag);
            writer.WriteAttributeString("Title", title);
            writer.WriteAttributeString("Created", created.Ticks.ToString());
            writer.WriteAttributeString("DateMin", dateMin.Ticks.ToString());
            writer.WriteAttributeString("DateMax", dateMax.Ticks.ToString());
            writer.WriteAttributeString("Type", type.ToString());
            writer.WriteAttributeString("Family", family);
            writer.WriteAttributeString("Template", template);
        }

        public void ReadElement(System.Xml.XmlReader reader)
        {
        }

        public void WriteElements(System.Xml.XmlWriter writer)
        {
        }

        /// <summary>
        /// Sets the defaults used before a read. When the DateMax attribute is missing, the result
        /// is DateTime.MaxValue, and a missing Type leaves the enum's zero value.
        /// </summary>
        private void Clear()
        {
            this.guid = Guid.Empty;
            this.title = "";
            this.tag = "";
            this.created = DateTime.MinValue;
            this.type = 0;
            this.dateMin = DateTime.MinValue;
            this.dateMax = DateTime.MaxValue;
            this.family = "";
            this.template = "";
        }

        public Guid Guid
        {
            get { return guid; }
        }

        public string Tag
        {
            get { return tag; }
        }

        public string Title
        {
            get { return title; }
        }

        public DateTime Created
        {
            get { return created; }
        }

        public DateTime DateMin
        {
            get { return dateMin; }
        }

        public DateTime DateMax
        {
            get { return dateMax; }
        }

        public SyviNia.Reports.TemplateType Type
        {
            get { return type; }
        }

        public string Family
        {
            get { return family; }
        }

        public string Template
        {
            get { return template; }
        }

        /// <summary>
        /// The file identity depends only on the Guid: Guid plus extension inside the Collation
        /// directory.
        /// </summary>
        private string FilePath()
        {
            return Path.Combine(Analyzer.Paths["Collation"], Guid.ToString() + ".VantageReport");
        }

        /// <summary>
        /// Checking for the file first means that deleting an entry whose file is already gone does
        /// nothing instead of failing.
        /// </summary>
        public void Delete()
        {
            if (File.Exists(FilePath()))
                File.Delete(FilePath());
        }

        /// <summary>
        /// Reads the file back as the concrete report class that matches the stored type. The
        /// accepted types are the same two the constructor allows.
        /// </summary>
        public Reports.StoredReport LoadReport()
        {
            switch (type)
            {
                case SyviNia.Reports.TemplateType.Analysis:
                    return (Reports.StoredAnalysisReport)XmlSupport.Read(FilePath(), typeof(Reports.StoredAnalysisReport));
                case SyviNia.Reports.TemplateType.Trend:
                    return (Reports.StoredTrendReport)XmlSupport.Read(FilePath(), typeof(Reports.StoredTrendReport));
                default:
                    throw new InvalidOperationException(string.Format("Unsupported template type {0} for report collation",
                        type));
            }
        }
    }
    #endregion
    #endregion
}
