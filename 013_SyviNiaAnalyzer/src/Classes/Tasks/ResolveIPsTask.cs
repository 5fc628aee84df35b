/*
 * Finds IP addresses in stored records and adds their reverse-DNS host names as entries of a
 * target alias. Unless addresses were supplied, Process first runs a reading phase: for each
 * schema it builds queries from the alias bindings, runs them through a QueryEngine over the
 * chosen storages, and keeps parsed addresses that the alias does not yet map. The resolving phase
 * hands those addresses to ResolverTask, whose 64 threads pull from a shared cursor and write into
 * the alias under a lock on it. Open must run before Process, which reads the alias and access
 * objects that Open sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using System.Xml;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Database;
using SyviNia.Library;
using System.Data;

namespace SyviNia.Analyzer.Classes.Tasks
{
	public class ResolveIPsTask : Task, ISyviNiaXml
	{
		/// <summary>
		/// Pairs the query expressions derived for one schema with a reader over all input storages
		/// for that schema. Process builds one of these per schema and consumes them in turn.
		/// </summary>
		class CollectIPsTask
		{
			string[]                        expressions;
			MultiStorageMultiTableReader    reader;

			public CollectIPsTask(string[] expressions, MultiStorageMultiTableReader reader)
			{
				this.expressions = expressions;
				this.reader = reader;
			}

			public string[] Expressions
			{
				get
				{
					return expressions;
				}
			}

			public MultiStorageMultiTableReader Reader
			{
				get
				{
					return reader;
				}
			}
		}

		/// <summary>
		/// Resolves a fixed address array with a pool of worker threads that share one cursor.
		/// Locks on this instance guard current and numResolved, and a lock on the target alias
		/// serializes entry updates.
		/// </summary>
		class ResolverTask
		{
			const int								MaxThreadCount = 64;
			/// <summary>
			/// Wraps a worker thread with a Running flag. The worker clears the flag under a lock
			/// on this wrapper when it runs out of addresses, which lets Execute detect completion.
			/// </summary>
			class ResolveThread
			{
				System.Threading.Thread	thread;
				bool						running;

				public ResolveThread(System.Threading.Thread thread)
				{
					this.thread = thread;
				}

				public System.Threading.Thread Thread
				{
					get
					{
						return thread;
					}
				}

				public bool Running
				{
					get
					{
						return running;
					}
					set
					{
						running = value;
					}
				}

				public void Start()
				{
					// Running is set before the thread starts, so a poll in AllThreadsDead cannot
					// treat a worker that has not started yet as finished.
					running = true;
					thread.Start(this);
				}
			}

			Alias					target;
			List<ResolveThread>		threads;
			long					current;
			IPAddress[]				addresses;
			long					numResolved;

			public ResolverTask(IPAddress[] addresses, Alias target)
			{
				this.target = target;
				this.addresses = addresses;

				threads = new List<ResolveThread>();

				// All 64 threads are created up front, even for a short array; surplus workers get
				// no address and exit at once.
				for (int i = 0; i < ResolverTask.MaxThreadCount; i++)
				{
					threads.Add(new ResolveThread(new Thread(new ParameterizedThreadStart(this.Run))));
				}
			}

			public long NumResolved
			{
				get
				{
					return numResolved;
				}
			}

			public long Position
			{
				get
				{
					lock (this)
					{
						return current;
					}
				}
			}

			public long Size
			{
				get
				{
					lock (this)
					{
						return addresses.Length;
					}
				}
			}

			/// <summary>
			/// Moving the cursor to the end makes Next return null, so each worker stops after its
			/// current lookup and Execute then finishes.
			/// </summary>
			public void Abort()
			{
				lock (this)
				{
					current = addresses.Length;
				}
			}

			/// <summary>
			/// Blocks the caller, polling every 500 ms until the cursor is exhausted and every
			/// worker has cleared Running.
			/// </summary>
			public void Execute()
			{
				foreach (ResolveThread thread in threads)
				{
					thread.Start();
				}

				bool done = false;
				while (!done)
				{
					System.Threading.Thread.Sleep(500);
					lock (this)
					{
						// Both checks are needed: the cursor reaching the end only means the last
						// addresses were handed out, not that their lookups have finished.
						done = (current >= addresses.Length && this.AllThreadsDead());
					}
				}
			}

			/// <summary>
			/// Takes each wrapper's lock, the same lock Run holds when it clears Running.
			/// </summary>
			private bool AllThreadsDead()
			{
				bool running = false;

				foreach (ResolveThread thread in threads)
				{
					lock (thread)
					{
						running |= thread.Running;
					}
				}

				return !running;
			}

			/// <summary>
			/// The caller must hold the lock on this instance. Returns the next address and
			/// advances the cursor, or returns null once the cursor is past the end.
			/// </summary>
			private IPAddress Next()
			{
				if (current < addresses.Length)
				{
					return addresses[current++];
				}

				return null;
			}

			/// <summary>
			/// Worker loop: takes an address under the instance lock, then resolves it outside any
			/// lock so lookups run in parallel, then records the host name in the alias.
			/// </summary>
			void Run(object state)
			{
				while (true)
				{
					IPAddress address = null;
					lock (this)
					{
						address = this.Next();
						if (address == null)
						{
							break;
						}
					}

					string host = ResolveIPsTask.Resolve(address);
					if (host != null)
					{
						lock (target)
						{
							// The entry for the resolved host name receives the address. The
							// ContainsValue check stops a repeated address from being added twice
							// or counted twice in numResolved.
							AliasEntry entry = target.Entries.Force(host);

							if (entry.ContainsValue(address.ToString()) == false)
							{
								// Subnet entries store a single-host subnet: prefix 128 for IPv6
								// and 32 for IPv4, each covering exactly the one address.
								if (entry is SubnetAliasEntry)
								{
									if (address.AddressFamily == AddressFamily.InterNetworkV6)
									{
										entry.Values.Add(new Subnet(address, 128));
									}
									else
									{
										entry.Values.Add(new Subnet(address, 32));
									}
								}
								else
								{
									entry.Values.Add(address.ToString());
								}
								
								lock (this)
								{
									numResolved++;
								}
							}
						}
					}
				}

				// Reached after the break. Clearing Running under the wrapper's lock is what lets
				// AllThreadsDead report completion.
				lock (state)
				{
					((ResolveThread)state).Running = false;
				}
			}
		}

		/// <summary>
		/// Selects the source that CurrentAction, Position and Size report from: the query engine
		/// while reading, the resolver while resolving.
		/// </summary>
		enum ResolveIPsPhase
		{
			Reading,
			Resolving
		}

		/// <summary>
		/// Optional row filters keyed by schema; Process passes a schema's filter expression to
		/// that schema's reader.
		/// </summary>
		Dictionary<Type, FilterDefinition>	filters;
		Type[]								schemas;
		string[]							storages;
		string								targetAlias;
		/// <summary>
		/// When set by a constructor or the property, Process skips reading and resolves these
		/// addresses directly. Close clears it.
		/// </summary>
		IPAddress[]							addresses;

		Alias								alias;
		AliasResolver						resolver;
		AliasAccess							access;
		ArrayList							items = new ArrayList();
		QueryEngine							engine;
		ResolverTask						resolverTask = null;
		CollectIPsTask						currentCollectTask;
		ResolveIPsPhase						phase;

		public ResolveIPsTask() : base()
		{
			filters = new Dictionary<Type, FilterDefinition>();
		}

		/// <summary>
		/// True only when at least one storage is configured; a null storages array throws inside
		/// the try and yields false.
		/// </summary>
		public override bool IsConfigured
		{
			get
			{
				try
				{
					return (storages.Length > 0);
				}
				catch
				{
					return false;
				}
			}
		}

		public override string Description(string caption)
		{
			string storageString = "";
			// Builds ", a, b" from the storage file names, and the Trim below removes the leading
			// separator.
			foreach (string name in storages ?? new string[0]) {
				storageString += ", " + System.IO.Path.GetFileName(name);
			}
			storageString = storageString.Trim(new char[] { ',', ' ' });

			return "Resolving IPs in storages " + SyviNia.Common.ParamString.Format(storageString) + " into alias " + this.targetAlias + ".";
		}

		public ResolveIPsTask(XmlReader reader) : this()
		{
			this.Read(reader);
		}

		public ResolveIPsTask(string target, IPAddress[] addresses) : this()
		{
			this.targetAlias = target;
			this.addresses = addresses;
		}

		public override string ImageName
		{
			get
			{
				return "ModuleAliases";
			}
		}

		public Dictionary<Type, FilterDefinition> Filters
		{
			get
			{
				return this.filters;
			}
		}

		public Type[] Schemas
		{
			get
			{
				return this.schemas;
			}
			set
			{
				this.schemas = value;
			}
		}

		public string[] Storages
		{
			get
			{
				return this.storages;
			}
			set
			{
				this.storages = value;
			}
		}

		public string TargetAlias
		{
			get
			{
				return this.targetAlias;
			}
			set
			{
				this.targetAlias = value;
			}
		}

		public IPAddress[] Addresses
		{
			get
			{
				return this.addresses;
			}
			set
			{
				this.addresses = value;
			}
		}

		/// <summary>
		/// Resets state, then accepts two layouts. One is a resolveIPsTask element with
		/// targetAlias, storages, schemas and filters children. The other is a
		/// resolveAddressBatchTask element with the alias as an attribute and storages as children.
		/// Unknown children are skipped, and a reader positioned on any other element is left
		/// unconsumed.
		/// </summary>
		public virtual void Read(XmlReader reader)
		{
			this.filters.Clear();
			this.storages = null;
			this.schemas = null;
			this.targetAlias = "";
			string attribute;
			if (reader.Name == "resolveIPsTask")
			{
				reader.ReadStartElement("resolveIPsTask");
				while (reader.NodeType != XmlNodeType.EndElement)
				{
					attribute = reader.Name;
					if (attribute != null)
					{
						if (attribute == "targetAlias")
						{
							this.targetAlias = reader.ReadElementString();
							continue;
						}
						else if (attribute == "storages")
						{
							List<string> storages = new List<string>();
							// An empty storages element is consumed without assigning anything, so
							// storages stays null and Process falls back to all storages.
							if (!reader.IsEmptyElement)
							{
								reader.ReadStartElement("storages");
								while (reader.NodeType != XmlNodeType.EndElement)
								{
									storages.Add(reader.ReadElementString("storage"));
								}
								reader.ReadEndElement();
								this.storages = storages.ToArray();
							}
							else
							{
								reader.ReadStartElement("storages");
							}
							continue;
						}
						else if (attribute == "schemas")
						{
							List<Type> schemas = new List<Type>();
							if (!reader.IsEmptyElement)
							{
								reader.ReadStartElement("schemas");
								while (reader.NodeType != XmlNodeType.EndElement)
								{
									schemas.Add(SyviNia.Library.XmlSupport.GetType(reader.ReadElementString("schema")));
								}
								reader.ReadEndElement();
								this.schemas = schemas.ToArray();
							}
							else
							{
								reader.ReadStartElement("schemas");
							}
							continue;
						}
						else if (attribute == "filters")
						{
							if (!reader.IsEmptyElement)
							{
								reader.ReadStartElement("filters");
								while (reader.NodeType != XmlNodeType.EndElement)
								{
									if (reader.Name == "filter")
									{
										reader.ReadStartElement("filter");
										Type schema = SyviNia.Library.XmlSupport.GetType(reader.ReadElementString("schema"));
										FilterDefinition filter = new FilterDefinition(reader);
										// Assigning through the indexer lets a later filter for
										// the same schema replace an earlier one instead of
										// throwing.
										filters[schema] = filter;
										reader.ReadEndElement();
									}
									else
									{
										reader.Skip();
									}
								}
								reader.ReadEndElement();
							}
							else
							{
								reader.ReadStartElement("filters");
							}
							continue;
						}
					}
					reader.Skip();
				}
				reader.ReadEndElement();
			}
			else if (reader.Name == "resolveAddressBatchTask")
			{
				// The alias attribute is read first; MoveToElement returns to the element before
				// its emptiness is checked and it is consumed.
				while (reader.MoveToNextAttribute())
				{
					attribute = reader.Name;
					if (attribute == "alias")
					{
						TargetAlias = reader.Value;
					}
				}
				reader.MoveToElement();

				if (reader.IsEmptyElement)
				{
					reader.ReadStartElement("resolveAddressBatchTask");
					// NOTE: filters are no longer deserialized
					return;
				}

				reader.ReadStartElement("resolveAddressBatchTask");
				while (reader.NodeType != XmlNodeType.EndElement)
				{
					attribute = reader.Name;
					if (attribute == "storages")
					{
						ArrayList storages = new ArrayList();
						if (reader.IsEmptyElement)
						{
							reader.ReadStartElement("storages");
						}
						else
						{
							reader.ReadStartElement("storages");
							while (reader.NodeType != XmlNodeType.EndElement)
							{
								storages.Add(reader.ReadElementString("storage"));
							}
							reader.ReadEndElement();
						}
						// Unlike the other layout, an empty storages element here sets an empty
						// array, which IsConfigured treats as not configured.
						this.Storages = (string[])storages.ToArray(typeof(string));
					}
					else
					{
						reader.Skip();
					}
				}
				reader.ReadEndElement();
			}
		}

		/// <summary>
		/// Writes the resolveIPsTask layout that Read accepts, leaving out empty storages, schemas
		/// or filters. Addresses are not written, so a reloaded task collects them from storages
		/// again.
		/// </summary>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("resolveIPsTask");

			writer.WriteElementString("targetAlias", targetAlias);
			if (storages != null && storages.Length > 0)
			{
				writer.WriteStartElement("storages");
				foreach (string storage in storages)
				{
					writer.WriteElementString("storage", storage);
				}
				writer.WriteEndElement();
			}

			if (schemas != null && schemas.Length > 0)
			{
				writer.WriteStartElement("schemas");
				foreach (Type type in schemas)
				{
					writer.WriteElementString("schema", SyviNia.Library.XmlSupport.GetTypeString(type));
				}
				writer.WriteEndElement();
			}			

			if (filters.Count > 0)
			{
				writer.WriteStartElement("filters");
				foreach (Type type in filters.Keys)
				{
					FilterDefinition filter = filters[type];
					writer.WriteStartElement("filter");
					writer.WriteElementString("schema", SyviNia.Library.XmlSupport.GetTypeString(type));
					filter.Write(writer);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Copies configuration from another ResolveIPsTask; the cast throws for other task types.
		/// Storages, schemas and filters are cloned, while the addresses array is shared by
		/// reference.
		/// </summary>
		public override void Assign(Task source)
		{
			ResolveIPsTask o = (ResolveIPsTask)source;

			this.targetAlias = o.TargetAlias;
			this.addresses = o.Addresses;

			this.storages = (o.Storages != null) ? (string[])o.Storages.Clone() : null;
			this.schemas = (o.schemas != null) ? (Type[])o.schemas.Clone() : null;

			if (o.filters != null)
			{
				this.filters = new Dictionary<Type, FilterDefinition>();
				foreach (Type key in o.filters.Keys)
				{
					this.filters[key] = (FilterDefinition)o.filters[key].Clone();
				}
			}
			else
			{
				o.filters = null;
			}
		}

		public override string Name
		{
			get
			{
				return "Resolve IPs";
			}
		}

		/// <summary>
		/// In the resolving phase this reads resolverTask, which Process creates when it enters
		/// that phase.
		/// </summary>
		public override string CurrentAction
		{
			get
			{
				if (phase == ResolveIPsPhase.Reading)
				{
					return "Reading IP addresses from storages";
				}
				return string.Format("Resolving address {0:n0} of {1:n0}", resolverTask.Position, resolverTask.Size);
			}
		}

		protected override long Position
		{
			get
			{
				if (phase == ResolveIPsPhase.Reading)
				{
					if (engine != null)
					{
						return engine.Position;
					}
					return 0L;
				}
				return resolverTask.Position;
			}
		}

		/// <summary>
		/// While reading, returns -1 until the engine for the first schema's queries exists.
		/// </summary>
		protected override long Size
		{
			get
			{
				if (phase == ResolveIPsPhase.Reading)
				{
					if (engine != null)
					{
						return engine.Size;
					}
					return -1L;
				}
				return resolverTask.Size;
			}
		}

		public override bool IsOneShot
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Aborts whichever stage is active. Process also checks State between schemas and between
		/// rows, and returns once State is no longer Running.
		/// </summary>
		public override void Stop()
		{
			base.Stop();

			if (this.engine != null) {
				this.engine.Abort();
			}
			if (this.resolverTask != null) {
				this.resolverTask.Abort();
			}
		}

		/// <summary>
		/// Looks up the target alias by name and fails fast if it is absent. Process uses the
		/// resolver's access object for that alias to test whether a value is already mapped.
		/// </summary>
		public override void Open()
		{
			this.alias = SyviNia.Analyzer.Analyzer.Aliases[this.targetAlias];
			if (this.alias == null)
			{
				throw new InvalidOperationException(string.Format("Invalid alias '{0}' specified", this.targetAlias));
			}

			this.resolver = new SyviNia.Common.AliasResolver();
			this.resolver.Open(SyviNia.Analyzer.Analyzer.Aliases);
			this.access = resolver[this.targetAlias];
		}

		static bool StorageNull(Storage storage) {
			return storage == null;
		}

		/// <summary>
		/// Runs the two phases in order. The state check between them stops the task before any DNS
		/// lookup if it was stopped while reading.
		/// </summary>
		public override void Process()
		{
			if (this.addresses == null)
			{
				this.phase = ResolveIPsPhase.Reading;
				List<CollectIPsTask> collectTasks = new List<CollectIPsTask>();

                Storage[] inputStorages;
				if (this.storages != null && this.storages.Length > 0)
				{
					inputStorages = new Storage[this.storages.Length];
                    // The list starts with one null slot per storage name so the indexed
                    // assignments below work. Slots for storages that cannot be found stay null
                    // and are removed afterwards.
                    List<Storage> storageList = new List<Storage>(inputStorages);
					for (int i = 0; i < storages.Length; i++)
					{
						// Get task storage, so that filename matching will work in
						// case of a renamed storage.
                        storageList[i] = SyviNia.Analyzer.Analyzer.Storages.GetTaskStorage(storages[i], false, this);
                        if (storageList[i] == null) {
                            Synopsis.Add("The storage '" + SyviNia.Common.ParamString.Format(new System.IO.FileInfo(storages[i]).Name) + "' does not exist.", SynopsisMessageType.Error);
                        }
					}
                    storageList.RemoveAll(new Predicate<Storage>(StorageNull));
                    inputStorages = storageList.ToArray();
				}
				else
				{
					inputStorages = SyviNia.Analyzer.Analyzer.Storages.ToArray();
				}

				Type[] inputSchemas;
				if (this.schemas != null && this.schemas.Length > 0)
				{
					inputSchemas = this.schemas;
				}
				else
				{
					// With no schemas configured, the schemas are derived from the chosen input
					// storages.
					inputSchemas = SyviNia.Analyzer.Analyzer.SchemasByStorages(inputStorages, false);
				}

				foreach (Type schema in inputSchemas)
				{
					// Bindings are validated against the field list from LowestCommon, so an
					// accepted expression references only those fields.
					FieldDef[] commonFields = SyviNia.Database.FieldDef.LowestCommon(inputStorages, schema);
					string[] commonFieldStrings = SyviNia.Database.FieldDef.ToStrings(commonFields);
					Summaries summaries = Summaries.Get(schema, SyviNia.Database.FieldDef.ToStrings(commonFields), false, true);

					List<string> expressions = new List<string>();
					foreach (AliasBinding binding in this.alias.Bindings)
					{
						try
						{
							// There are three accepted binding forms. The first is a wildcard
							// schema with an expression. The second is a wildcard schema with a
							// display name, matched case-insensitively against summary column
							// names. The third is an expression for this exact schema. Any other
							// binding throws, and the catch traces it and moves on to the next
							// binding.
							if (binding.Schema == "*" && binding.Expression != "")
							{
								if (MemberValidator.Validate(binding.Expression, commonFieldStrings))
								{
									expressions.Add(binding.Expression);
								}
							}
							else if (binding.Schema == "*" && binding.DisplayName != "")
							{
								// Look through the column information for the
								// matching expression
								for (int i = summaries.Keys.Length - 1; i >= 0; i--)
								{
									if (String.Compare(((ColumnInfo)summaries.Keys[i]).Name, binding.DisplayName, true) == 0)
									{
										expressions.Add(((ColumnInfo)summaries.Keys[i]).Expression);
									}
								}
							}
							else if (binding.Schema == DisplayNameAttribute.GetSchemaName(schema))
							{
								if (MemberValidator.Validate(binding.Expression, commonFieldStrings))
								{
									expressions.Add(binding.Expression);
								}
							}
							else
							{
								throw new InvalidOperationException(Resources.Strings.Localizer.GetFormat("ResolveAddressBatchTask.InvalidAliasBinding", binding.ToString()));
							}
						}
						catch
						{
							Trace.WriteLine("Resolve addresses: Alias contained an invalid binding string: " + binding.ToString());
						}
					}

					// Adds one collect task per schema, with that schema's filter expression, or
					// null when no filter is set for it.
					collectTasks.Add(new CollectIPsTask(expressions.ToArray(), new MultiStorageMultiTableReader(inputStorages, schema, (this.filters.ContainsKey(schema) && this.filters[schema] != null) ? this.filters[schema].GetExpression() : null)));
				}

				// The keys act as a set, so an address found by several expressions or schemas is
				// resolved once. The values are unused nulls.
				Dictionary<IPAddress, string> addresses = new Dictionary<IPAddress, string>();
				foreach (CollectIPsTask task in collectTasks)
				{
					if (this.State != TaskState.Running)
					{
						// Returning here leaves addresses null, so a stopped task resolves
						// nothing.
						return;
					}

					this.currentCollectTask = task;
					Process(task, addresses);
					this.currentCollectTask = null;
				}

				List<IPAddress> addressList = new List<IPAddress>();
				addressList.AddRange(addresses.Keys);
				this.addresses = addressList.ToArray();
			}

			if (this.State != TaskState.Running)
			{
				return;
			}

			this.phase = ResolveIPsPhase.Resolving;
			this.resolverTask = new ResolverTask(this.addresses, this.alias);
			this.resolverTask.Execute();

			this.Synopsis.Add(SyviNia.Analyzer.Resources.Strings.Localizer.GetFormat("ResolveAddressBatchTask.NumResolved", this.resolverTask.NumResolved), SynopsisMessageType.Information);
			SyviNia.Analyzer.Analyzer.Dispatcher.Dispatch("AliasesChanged", this);
		}

		/// <summary>
		/// Returns the reverse-DNS host name, or null when the lookup fails or only echoes the
		/// address text. If GetHostEntry throws, GetHostByAddress is tried before giving up.
		/// </summary>
		internal static string Resolve(IPAddress ip)
		{
			try 
			{
				IPHostEntry entry = Dns.GetHostEntry(ip);
				if (entry != null && entry.HostName != ip.ToString()) {
					return entry.HostName;
				}
			}
			catch
			{
				try 
				{
					IPHostEntry entry = Dns.GetHostByAddress(ip);
					if (entry != null && entry.HostName != ip.ToString()) {
						return entry.HostName;
					}
				}
				catch
				{
				}
			}

			return null;
		}

		/// <summary>
		/// Each query pairs the expression column with a Count column, and each result row's first
		/// column is the candidate value. A value is added to target when it parses as an IP
		/// address, IPHelper does not flag it as special, and the alias maps it to no entry or to
		/// its Unknown entry.
		/// </summary>
		void Process(CollectIPsTask task, Dictionary<IPAddress, string> target)
		{
			// The engine is kept in a field so Position, Size and Stop can reach it while it runs;
			// it is cleared afterwards.
			this.engine = new QueryEngine(task.Reader.CommonAncestor);
			foreach (string expression in task.Expressions)
			{
				this.engine.Queries.Add(new QueryDefinition(task.Reader.CommonAncestor, new Column[] { new Column(expression, Aggregate.None), new Column(Column.All, Aggregate.Count) }));
			}
			this.engine.Execute(task.Reader);

			foreach (QueryDataTable results in this.engine.GetResults())
			{
				foreach (DataRow row in results.Rows)
				{
					if (this.State != TaskState.Running)
					{
						break;
					}

					string match = row[0].ToString();
					AliasEntry entry = this.access.GetEntry(row[0]);
					IPAddress ip;
					if (IPAddress.TryParse(match, out ip) && !IPHelper.IsSpecial(match))
					{
						if (entry == null || entry == this.alias.Unknown)
						{
							if (!target.ContainsKey(ip))
							{
								target.Add(ip, null);
							}
						}
					}
				}

				if (this.State != TaskState.Running)
				{
					break;
				}
			}
			this.engine = null;
		}

		/// <summary>
		/// Clearing addresses makes a later run collect them from storages again instead of reusing
		/// the previous list.
		/// </summary>
		public override void Close()
		{
			this.addresses = null;
		}
	}
}
