/*
 * Publishes a report template to one or more configured web module servers, optionally uploading
 * the filtered source data as zipped storages. Process connects a client for each server name and
 * checks that a storage exists. It then fetches the template, first converting a comparison
 * template into an analysis template, and hands it to the analysis or trend path. Each path runs a
 * schedule, builds stored reports, uploads them per server and notifies permitted people by email.
 * A failed upload is saved for later publication. The state shared between steps is the client
 * array, the running schedule (kept so Stop can halt it), the date range calculator and the
 * compiled execution filter, all set during Process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using System.Data;

using SyviNia.Common;
using static SyviNia.Common.Organization;
using SyviNia.Common.Queries;
using SyviNia.Database;
using SyviNia.Library;
using SyviNia.Reports;
using SyviNia.Loader;
using SyviNia.Loader.Formats.Schemas;

using SyviNia.Analyzer.VantageWebModule;
using SyviNia.Analyzer.Resources;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// A one-shot task whose only persisted state is its settings object, read and written by the
	/// XML members near the end of the class.
	/// </summary>
	public class WebModulePublishReportTask : Task, ISyviNiaXml
	{
		/// <summary>
		/// Schema of the template as first retrieved, captured before a comparison template is
		/// converted; GetSchemas and GetSchemaNames keep only tables whose origin type is this type
		/// or derives from it.
		/// </summary>
		private Type templateSchema;
		private Template template;
		/// <summary>
		/// The schedule currently generating a report, held so Stop can stop it while Execute is
		/// still running.
		/// </summary>
		private TemplateSchedule schedule;
		/// <summary>
		/// Date range calculator taken from the active schedule; its MinDate and MaxDate become the
		/// date span of every stored report built afterwards.
		/// </summary>
		private DateRangeCalculator dateRangeCalc;

        /// <summary>
        /// Compiled form of the task filter expression, or null when the expression is empty;
        /// DateRangeNeedDate consults it for each record.
        /// </summary>
        private Filter executionFilterInstance;


		/// <summary>
		/// One client per entry in settings.Servers, in the same order, filled by Process and
		/// reused by both report paths for uploading.
		/// </summary>
		private WebModuleClient[] clients;
		/// <summary>
		/// Progress text returned by CurrentAction, updated before each long step.
		/// </summary>
		private string currentAction = "";
		private WebModulePublishReportSettings settings = new WebModulePublishReportSettings();

		public WebModulePublishReportTask()
		{
		}

		/// <summary>
		/// Builds the task straight from XML; the reader must be positioned on the task's start
		/// element, as Read requires.
		/// </summary>
		public WebModulePublishReportTask(XmlReader reader)
		{
			this.Read(reader);
		}

		public override string Name
		{
			get
			{
				return "Publish Report to Web Module";
			}
		}

		public override string CurrentAction
		{
			get
			{
				return this.currentAction;
			}
		}

		public override string ImageName
		{
			get
			{
				return "ModuleWebModule";
			}
		}

		/// <summary>
		/// Only the template is checked, so a task with no servers or storages still counts as
		/// configured.
		/// </summary>
		public override bool IsConfigured
		{
			get
			{
				return this.settings.Template != null;
			}
		}

		/// <summary>
		/// Builds a one-sentence summary from the settings. For example, servers A and B, per-user
		/// mode, title Sales and storages c:\x.db and c:\y.db give "Publishing Sales Report for
		/// each user to A, B from storages: x.db, y.db.".
		/// </summary>
		public override string Description(string caption)
		{
			string servers = "";

			// Each name is prefixed with ", ", so the trim below removes only the leading
			// separator: ["A","B"] gives ", A, B" and then "A, B".
			foreach (string server in this.settings.Servers)
			{
				servers = servers+", "+server;
			}
			servers = servers.Trim(new char[] {',', ' '});

			string forEach = "";

			// Single mode and any mode not listed add no "for each" phrase.
			switch (this.settings.Publish.Mode)
			{
				case PublishMode.Single:
					forEach = "";
					break;
				case PublishMode.Custom:
					forEach = " for each "+this.settings.Publish.CustomExpression;
					break;
				case PublishMode.PerUser:
					forEach = " for each user";
					break;
				case PublishMode.PerManager:
					forEach = " for each manager";
					break;
				case PublishMode.PerGroup:
					// The group level indexes the organization's group aliases; a level of -1 or
					// one past the alias array leaves the phrase empty instead of indexing out of
					// range.
					if (this.settings.Publish.ModeGroupLevel != -1 && this.settings.Publish.ModeGroupLevel < Analyzer.Organization.GroupAliases.Length)
					{
						forEach = " for each "+Analyzer.Organization.GroupAliases[this.settings.Publish.ModeGroupLevel];
					}
					else
					{
						forEach = "";
					}
					break;
			}

			// Only the file name of each storage path is shown, and the plural wording is used
			// when more than one storage is configured.
			string storages = "";
			foreach (string storage in this.settings.Storages)
			{
				storages = storages+", "+Path.GetFileName(storage);
			}
			storages = storages.Trim(new char[] {',', ' '});

			string ending = " from storage: "+storages+".";
			if (this.settings.Storages.Count > 1)
			{
				ending = " from storages: "+storages+".";
			}

			return "Publishing " + this.settings.Title + " Report" + forEach + " to " + servers + ending;
		}

		public WebModulePublishReportSettings Settings
		{
			get
			{
				return this.settings;
			}
			set
			{
				this.settings = value;
			}
		}
		/// <summary>
		/// Always true, which makes ValidateStoragesExist require at least one existing storage.
		/// </summary>
		public override bool IsOneShot
		{
			get
			{
				return true;
			}
		}


		/// <summary>
		/// Clears the progress text and prepares the summary module's resolvers before Process
		/// runs.
		/// </summary>
		public override void Open()
		{
			this.currentAction = "";
            Analyzer.summaryModule.PrepareResolvers();
		}

		/// <summary>
		/// The steps run in a fixed order: servers must be connected before reports upload, and
		/// templateSchema must be set before PublishStorages filters tables. Any unknown server,
		/// missing storage or unused comparison level throws before a report is generated.
		/// </summary>
		public override void Process()
		{
			currentAction = "Connecting to web module";

			// connect to web module server
            this.clients = new WebModuleClient[this.settings.Servers.Length];

            // A server name with no registered client aborts the whole task; clients already
            // connected stay connected.
            for (int serverTarget = 0; serverTarget < this.clients.Length; serverTarget++)
            {
                this.clients[serverTarget] = Analyzer.WebModuleServers.Find(this.settings.Servers[serverTarget]);

                if (this.clients[serverTarget] == null)
                {
                    throw new InvalidOperationException(Strings.Localizer.GetFormat("WebModulePublishTask.ServerDoesNotExist", this.settings.Servers[serverTarget]));
                }

                if (!this.clients[serverTarget].Connected)
                {
                    this.clients[serverTarget].Connect();
                }
            }

			// Throws when none of the configured storages exists.
			currentAction = "Validating storages";

			this.ValidateStoragesExist();

			currentAction = "Retrieving template";

			// Get template
			this.template = GlobalObject.GetTemplate(this.settings.Template);
			// Recorded from the template as fetched, so a comparison template's own schema is the
			// one used to select tables later.
			this.templateSchema = this.template.Schema;

			// Convert into actual report template, if comparison type
			if (this.template is ComparisonReportTemplate)
			{
				// A comparison template with its first level unused has nothing to compare, so the
				// task stops with a localized error.
				if (!((ComparisonReportTemplate)this.template).Level1.InUse)
				{
					throw new InvalidOperationException(Strings.Localizer["AnalysisReportTask.NoLevelsInUse"]);
				}

				// From here on this.template holds the generated analysis template, which the type
				// checks below send down the analysis path.
				this.template = GlobalObject.CreateComparisonAT((ComparisonReportTemplate)this.template, Analyzer.Aliases);
			}

			currentAction = "Preparing to run report";

			// A template that is neither analysis nor trend generates no report, but commits and
			// the optional storage publish still run.
			if (this.template is AnalysisTemplate)
			{
				this.ProcessAnalysisReport((AnalysisTemplate) this.template);
			}
			else if (this.template is TrendReportTemplate)
			{
				this.ProcessTrendReport ((TrendReportTemplate) this.template);
			}

            // A commit failure on one server is logged to the synopsis and trace, and the loop
            // moves on to the next server.
            foreach (WebModuleClient serverTarget in this.clients)
            {
                this.currentAction = "Committing web module settings for " + serverTarget.Server;
                try
                {
                    if (serverTarget.ServiceAvailable)
                    {
                        serverTarget.Service.CommitAll();
                    }
                }
                catch (Exception ex)
                {
                    Synopsis.Add(string.Format("Could not commit web module settings for '{0}': {1}", serverTarget, ex.Message), SynopsisMessageType.Error);
                    Trace.WriteLine(string.Format("Error while commiting web module settings for '{0}': {1}", serverTarget, ex.ToString()));
                }
            }

			// Runs only after reports are published and settings are committed.
			if (this.settings.AlsoPublishStorage)
			{
				this.PublishStorages();
			}
		}

		/// <summary>
		/// Joins the task filter with the template's own filter using &amp;&amp;. For example, task
		/// "B" and template "A" give "B &amp;&amp; (A)"; an empty task filter gives " &amp;&amp;
		/// (A)", and the leading " &amp;&amp; " is stripped to leave "(A)". With neither filter the
		/// result is "".
		/// </summary>
		private string GatherFilter()
		{
			FilterDefinition filterDef = this.settings.Filter;
			string filter = "";

			if (filterDef != null)
				filter = filterDef.Criteria.GetExpression();

			filterDef = null;

			// Analysis templates contribute their root hit filter, and trend templates their
			// global filter.
			if (this.template is AnalysisTemplate)
				filterDef = ((AnalysisTemplate)this.template).Root.HitFilter;
			else if (this.template is TrendReportTemplate)
				filterDef = ((TrendReportTemplate)this.template).GlobalFilter;

			// A template filter that is null or only whitespace adds nothing, so the task filter
			// is returned alone.
			if (filterDef != null && filterDef.GetExpression() != null && filterDef.GetExpression().Trim() != "")
				filter += " && (" + filterDef.GetExpression() + ")";
			if (filter.StartsWith(" && ", StringComparison.Ordinal))
				filter = filter.Substring(4);

			return filter;
		}

		/// <summary>
		/// Copies the records that pass GatherFilter from the configured storages into temporary
		/// storages, zips each one and creates it on every server. Single mode builds one storage;
		/// the other modes build one storage per resolved organization entity. Temporary files and
		/// folders are deleted after upload.
		/// </summary>
		private void PublishStorages()
		{
			currentAction = "Perparing storage(s) for publishing";
			Trace.WriteLine ("Publishing storages associated with published report");

			// Clients are looked up and connected again here instead of reusing this.clients, with
			// the same error when a server name is unknown.
			currentAction = "Connecting to web modules";
			Trace.WriteLine ("Connecting to web modules");

			// connect to web module server
			WebModuleClient[] webModules = new WebModuleClient[this.settings.Servers.Length];

			for (int serverTarget = 0; serverTarget < webModules.Length; serverTarget++)
			{
				webModules[serverTarget] = Analyzer.WebModuleServers.Find(this.settings.Servers[serverTarget]);

				if (webModules[serverTarget] == null)
				{
					throw new InvalidOperationException(Strings.Localizer.GetFormat("WebModulePublishTask.ServerDoesNotExist", this.settings.Servers[serverTarget]));
				}

				if (!webModules[serverTarget].Connected)
				{
					webModules[serverTarget].Connect();
				}
			}

			currentAction = "Opening storages";
			Trace.WriteLine("Opening storages");
			// Opened storages are shared by every reader below, and StorageOutput uses them to
			// work out common field definitions.
			Storage[] storages = this.settings.Storages.OpenAll(this);

			// Single mode writes every supported schema into one shared temporary storage.
			if (this.settings.Publish.Mode == PublishMode.Single)
			{
				// Created lazily on the first record read, so when no supported schema has any
				// matching record, nothing is zipped or uploaded.
				StorageOutput output = null;

				foreach (Type schema in this.GetSchemas(storages))
				{
					// Leaving mid-way skips the cleanup below, so temporary files already written
					// are left in place.
					if (this.State != TaskState.Running) return;

					// Schemas the web module helper does not support are skipped entirely.
					if (!WebModuleHelper.SchemaSupported(schema)) continue;

					this.currentAction = string.Format("Extracting data for schema {0}", Info.GetSchemaName(schema));
					Trace.WriteLine(string.Format("Extracting data for schema {0}", Info.GetSchemaName(schema)));

					// Switching the existing output to the next schema recomputes field
					// definitions before any record of that schema creates a table.
					if (output != null)
					{
						output.Schema = schema;
					}

					using (MultiStorageMultiTableReader reader = new MultiStorageMultiTableReader(storages, schema, this.GatherFilter()))
					{
						while (reader.MoveNext() && this.state == TaskState.Running)
						{
							object o = reader.Current;
							// The temporary storage lives at the system temp path under
							// "~storagepublish" in a folder named by a new GUID, so concurrent
							// runs do not collide.
							if (output == null)
							{
								// Create temporary storage for import to
								string storageLocation = Path.Combine(Path.GetTempPath(), "~storagepublish");
								Guid id = Guid.NewGuid();
								string tempStorage = Path.Combine(storageLocation, id.ToString());

								if (!Analyzer.MinHDSpaceCheck(tempStorage))
									throw new Exception(Analyzer.MinHDSizeMessage);

								// Schema is set straight after creation because the TableCreated
								// handler looks up field definitions by the current schema.
								output = new StorageOutput(Storage.Create(tempStorage), storages);
								output.Schema = schema;
							}

							output.Importer.Write(o);
						}
					}
				}

				// The importer must be closed and the storage committed before zipping, so that
				// the files on disk are complete.
				if (output != null)
				{
					output.Importer.Close();
					output.Storage.Commit();

					currentAction = "Publishing storage";
					Trace.WriteLine("Publishing storage");

					// The zip is created beside the temporary storage folder, and the same file is
					// uploaded to every server.
					string zipFile = this.MakeZipStorage(output.Storage.Location);

					// The date span is read from the temporary storage's own data, not from any
					// report.
					DateTime min, max;
					Analyzer.StorageDateRange (output.Storage, out min, out max );

					foreach (WebModuleClient webModule in webModules)
					{
						if (this.State != TaskState.Running) return;


						this.currentAction = string.Format("Uploading storage to {0}", webModule.Server);
						Trace.WriteLine(string.Format("Uploading storage to {0}", webModule.Server));

                        // A server whose connection cannot be restored is reported in the synopsis
                        // and skipped; the others still receive the storage.
                        if (webModule.EnsureConnection())
                        {
						string title = this.settings.Title;
						// With exactly one source storage, its file name replaces the configured
						// title, and ParamString.Format then expands the title against the task
						// start time.
						if (this.settings.Storages.Count == 1)
							title = new FileInfo (this.settings.Storages[0]).Name;
						webModule.Service.CreateStorage(ParamString.Format(this.StartTime, title), this.GetSchemaNames(output.Storage), min, max,
							WebModuleHelper.ToWebModuleAccess(this.settings.Access), this.settings.Publish.Attributed, WebModuleHelper.Upload(webModule, zipFile));
                        }
                        else 
                        {
                            WebModuleHelper.AddSynopsisLostConnection(this.Synopsis, webModule);
                        }
					}

					// Cleanup deletes the zip, then each file of the temporary storage, then its
					// now-empty folder.
					File.Delete(zipFile);
					foreach (string file in Directory.GetFiles(output.Storage.Location))
					{
						File.Delete(file);
					}
					Directory.Delete(output.Storage.Location);
				}
			}
			else
			{
				// A split key that is left out of the "could not be located" message.
				string eachIgnore = WebModuleHelper.SplitIgnore(this.settings.Publish);

                // Maps each split key, such as a user or group name, to its own temporary storage.
                Dictionary<string, StorageOutput> outputs = new Dictionary<string, StorageOutput>();

				foreach (Type schema in this.GetSchemas(storages))
				{
                    if (!WebModuleHelper.SchemaSupported(schema))
                        continue;

					this.currentAction = string.Format("Extracting data for schema {0}", Info.GetSchemaName(schema));
					Trace.WriteLine(string.Format("Extracting data for schema {0}", Info.GetSchemaName(schema)));

					if (this.State != TaskState.Running) return;

					// Every existing per-key output is switched to the new schema before reading,
					// so tables created for it get matching field definitions.
					if (outputs.Count > 0)
					{
						foreach (string key in outputs.Keys)
						{
							outputs[key].Schema = schema;
						}
					}

					// The split expression is compiled against the current schema into a filter
					// whose Execute returns the key or keys for a record.
					Filter filter = (Filter) Activator.CreateInstance(FilterCompiler.Compile(WebModuleHelper.SplitExpression(this.settings.Publish, schema), schema));

					using (MultiStorageMultiTableReader reader = new MultiStorageMultiTableReader(storages, schema, this.GatherFilter()))
					{
						// Each record goes through both filters: GatherFilter decides whether it
						// is read at all, and the split filter decides which keys receive it.
						while (reader.MoveNext() && this.state == TaskState.Running)
						{
							object o = reader.Current;
							object o2 = filter.Execute(o);

							// Results are normalised to a string array: a single string becomes a
							// one-element array, and any other value becomes its ToString text.
							// One record can therefore be written to several keys.
							if (o2 is string)
							{
								o2 = new string[] { (string)o2 };
							}
							else if (!(o2 is string[]))
							{
								o2 = new string[] { o2.ToString() };
							}

							foreach (string result in (string[])o2)
							{
								Entity entity;

								// PerGroup keys are group paths and PerManager keys are unique
								// identifiers; every other mode matches by associated name.
								switch (this.settings.Publish.Mode)
								{
									case PublishMode.PerGroup:
										entity = Analyzer.Organization.ByGroupPath(result);
										break;
									case PublishMode.PerManager:
										entity = Analyzer.Organization.ByUnique(result);
										break;
									default:
										entity = Analyzer.Organization.ByAssociatedName(result);
										break;
								}

								if (entity != null)
								{
                                    StorageOutput output;

									// A temporary storage is created the first time a resolved key
									// is seen; later records for that key append to it. Keys that
									// do not resolve to an entity receive no records.
									if (!outputs.ContainsKey(result))
									{
										// create temporary storage for import to
										string storageLocation = Path.Combine(Path.GetTempPath(), "~storagepublish");
										Guid id = Guid.NewGuid();
										string tempStorage = Path.Combine(storageLocation, id.ToString());

										if (!Analyzer.MinHDSpaceCheck(tempStorage))
											throw new Exception(Analyzer.MinHDSizeMessage);

										Storage storage = Storage.Create(tempStorage);

										outputs.Add(result, output = new StorageOutput(storage, storages));
										outputs[result].Schema = schema;
									}
									else
									{
										output = outputs[result];
									}

									output.Importer.Write(o);
								}
							}
						}
					}
				}
 
				// Each key's storage is finished, zipped, uploaded with attribution to that
				// entity's qualified name, and then deleted.
				List<string> badUsers = new List<string>();
                foreach (string key in outputs.Keys)
                {
					this.currentAction = string.Format("Publishing storage for {0}", key);
					Trace.WriteLine(string.Format("Publishing storage for {0}", key));

					// Returning here leaves the remaining keys' temporary storages open and on
					// disk.
					if (this.State != TaskState.Running) return;

                    outputs[key].Importer.Close();
                    outputs[key].Storage.Commit();

                    Entity entity;

					// The key is resolved again by the same mode rules, so a storage is only
					// uploaded for a key that still maps to an entity.
					switch (this.settings.Publish.Mode)
					{
						case PublishMode.PerGroup:
							entity = Analyzer.Organization.ByGroupPath(key);
							break;
						case PublishMode.PerManager:
							entity = Analyzer.Organization.ByUnique(key);
							break;
						default:
							entity = Analyzer.Organization.ByAssociatedName(key);
							break;
					}

					// When the key resolves, the same zip is uploaded to every server, and lost
					// connections are logged per server.
					if (entity != null)
					{
                        string zipFile = this.MakeZipStorage(outputs[key].Storage.Location);

						DateTime min, max;
						Analyzer.StorageDateRange (outputs[key].Storage, out min, out max );

						foreach (WebModuleClient webModule in webModules)
						{
							this.currentAction = string.Format("Uploading storage for {0} to {1}", key, webModule.Server);
							Trace.WriteLine(string.Format("Uploading storage for {0} to {1}", key, webModule.Server));
							if (webModule.EnsureConnection())
							{
								Trace.WriteLine(string.Format("Creating storage for {0} on {1}", key, webModule.Server));
								string title = this.settings.Title;
								if (this.settings.Storages.Count == 1)
									title = new FileInfo (this.settings.Storages[0]).Name;
								webModule.Service.CreateStorage(ParamString.Format(this.StartTime, title),
									this.GetSchemaNames(outputs[key].Storage), min, max, WebModuleHelper.ToWebModuleAccess(this.settings.Access),
									entity.Qualified, WebModuleHelper.Upload(webModule, zipFile));
								Trace.WriteLine(string.Format("Completed storage publish for {0} on {1}", key, webModule.Server));
							}
							else
							{
								Trace.WriteLine(string.Format("Lost connection during storage publish for {0} on {1}", key, webModule.Server));
								WebModuleHelper.AddSynopsisLostConnection(this.Synopsis, webModule);
							}
						}

						File.Delete(zipFile);
					}
					else
					{
						badUsers.Add(key);
					}


                    // The temporary storage folder is removed whether or not the key resolved.
                    foreach (string file in Directory.GetFiles(outputs[key].Storage.Location))
                    {
                        File.Delete(file);
                    }
                    Directory.Delete(outputs[key].Storage.Location);
                }

				// Unresolved keys are reported once as an information message, one per line, with
				// the ignored key left out; nothing is added when only that key failed.
				if (badUsers.Count > 0)
				{
					StringBuilder badUserList = new StringBuilder();
					foreach (string badUser in badUsers)
					{
						if (badUser != eachIgnore)
						{
							badUserList.Append(badUser);
							badUserList.Append(Environment.NewLine);
						}
					}
					
					if (badUserList.Length > 0)
					{
						this.Synopsis.Add (
							"No storage will be published for the following users or groups as they could not be located in the organization;"+Environment.NewLine+Environment.NewLine+badUserList.ToString(),
							SynopsisMessageType.Information
							);
					}
				}
			}

			// Commits once more on every server after the storages are created; here a commit
			// exception is not caught.
			foreach (WebModuleClient webModule in webModules)
			{
				this.currentAction = string.Format("Committing web module settings for {0}", webModule.Server);
				Trace.WriteLine(string.Format("Committing web module settings for {0}", webModule.Server));
                if (webModule.ServiceAvailable)
				    webModule.Service.CommitAll();
			}
		}

		/// <summary>
		/// Packs every file directly inside the storage folder into a zip and returns the zip's
		/// path, made by trimming the folder path and appending ".VantageStorage". Subfolders are
		/// not included.
		/// </summary>
		private string MakeZipStorage(string storage)
		{
			string zipFile = storage.Trim(new char[] {Path.PathSeparator}) + ".VantageStorage";

			// Entry names are made relative to the storage folder, so the archive holds bare file
			// names, and Zip64 is enabled so large storages do not hit the classic zip size
			// limits.
			ICSharpCode.SharpZipLib.Zip.ZipNameTransform nameTransform = new ICSharpCode.SharpZipLib.Zip.ZipNameTransform(storage);
			ICSharpCode.SharpZipLib.Zip.ZipOutputStream outputStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(zipFile));
			outputStream.UseZip64 = ICSharpCode.SharpZipLib.Zip.UseZip64.On;

			try
			{
				foreach(string file in Directory.GetFiles(storage))
				{
					// Each file is streamed into its entry rather than loaded whole into memory.
					ICSharpCode.SharpZipLib.Zip.ZipEntry entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(nameTransform.TransformFile(file));
					outputStream.PutNextEntry(entry);

					using (Stream input = File.OpenRead(file))
					{
						StreamPipe.Pipe(input, outputStream);
					}
				}
			}
			finally
			{
				// Closing in finally flushes the central directory and releases the file even when
				// copying fails part-way.
				outputStream.Close();
			}

			return zipFile;
		}

		/// <summary>
		/// Reads a whole file into memory and returns exactly the bytes read, trimmed from the
		/// stream's buffer.
		/// </summary>
		private byte[] MakeBlob(string filename)
		{
			using (UncloseableMemoryStream blobStream = new UncloseableMemoryStream())
			{
				using (Stream input = File.OpenRead(filename))
				{
					StreamPipe.Pipe(input, blobStream);
				}

				return blobStream.GetTrimmedBuffer();
			}
		}

		/// <summary>
		/// Gathers the distinct origin types of non-empty tables that match templateSchema across
		/// all storages, then keeps only the most derived ones. For example, [Base, Derived] leaves
		/// [Derived], so records are read once through the subclass instead of again through its
		/// base.
		/// </summary>
		private Type[] GetSchemas(Storage[] storages)
		{
			List<Type> schemas = new List<Type>();
			foreach (Storage storage in storages)
			{
				foreach (Table table in storage.GetTables(false))
				{
					// Empty tables are ignored, so a schema that has no records in any storage is
					// never read.
					if (table.Records > 0)
					{
						if (table.OriginType.IsSubclassOf(this.templateSchema) || table.OriginType.Equals(this.templateSchema))
						{
							if (!schemas.Contains(table.OriginType))
							{
								schemas.Add(table.OriginType);
							}
						}
					}
				}
			}

			// Compares every pair from the end; whichever of the pair is the base class is
			// removed. The other index is decremented when the removed item sat before it, so that
			// it keeps pointing at the same type.
			for (int index = schemas.Count - 1; index > -1; index--)
			{
				for (int otherIndex = schemas.Count - 1; otherIndex > -1; otherIndex--)
				{
					if (index != otherIndex)
					{
						if (schemas[index].IsSubclassOf(schemas[otherIndex]))
						{
							schemas.RemoveAt(otherIndex);
							if (otherIndex < index) index--;
						}
						else if (schemas[otherIndex].IsSubclassOf(schemas[index]))
						{
							schemas.RemoveAt(index);
							if (index < otherIndex) otherIndex--;
						}
					}
				}
			}

			return schemas.ToArray();
		}

		/// <summary>
		/// Lists the type strings of the matching, non-empty tables in one storage, without the
		/// ancestor pruning that GetSchemas does; the list is sent along with the uploaded storage.
		/// </summary>
		private string[] GetSchemaNames(Storage storage)
		{
			Table[] tables = storage.GetTables(false);
			List<Type> schemas = new List<Type>();

			foreach (Table table in tables)
			{
				if (table.Records > 0)
				{
					if (table.OriginType.IsSubclassOf(this.templateSchema) || table.OriginType.Equals(this.templateSchema))
					{
						if (!schemas.Contains(table.OriginType))
						{
							schemas.Add(table.OriginType);
						}
					}
				}
			}

			string[] names = new string[schemas.Count];

			for (int index = 0; index < schemas.Count; index++)
			{
				names[index] = XmlSupport.GetTypeString(schemas[index]);
			}

			return names;
		}

		/// <summary>
		/// Stops the task first and then the running schedule, so a report mid-generation ends and
		/// the callers' State checks return early.
		/// </summary>
		public override void Stop()
		{
			base.Stop();

			if (this.schedule != null)
			{
				this.schedule.Stop();
			}
		}

		/// <summary>
		/// Callback for the date range calculator. It reports a record's date only when the record
		/// is a BaseSchema and passes the task filter, or when no filter is set; any other record
		/// reports DateTime.MinValue.
		/// </summary>
		protected void DateRangeNeedDate(object o, ref DateTime date)
		{
			if ((o is BaseSchema) && (this.executionFilterInstance == null || (bool)this.executionFilterInstance.Execute(o)))
			{
				date = ((BaseSchema)o).DateTime;
			}
			else
			{
				date = DateTime.MinValue;
			}
		}

		/// <summary>
		/// Replaces the %name%, %url% and %attributed% placeholders; for example "%name% is at
		/// %url%" with name Sales becomes "Sales is at " followed by the URL.
		/// </summary>
		private string AdjustEmail(string input, string reportName, string reportUrl, string reportAttributed)
		{
			input = input.Replace("%name%", reportName);
			input = input.Replace("%url%", reportUrl);
			input = input.Replace("%attributed%", reportAttributed);

			return input;
		}

		/// <summary>
		/// Sends email only when notification is enabled. Each person listed for the report's
		/// access must be allowed the "Web Module" permission on that server and must have a
		/// non-empty email address. Send failures go to the synopsis and trace without stopping the
		/// loop.
		/// </summary>
		private void Notify(WebModuleClient webModule, Person[] people, string reportName, string reportUrl, string reportAttributed)
		{
			if (this.settings.Notify)
			{
                Trace.WriteLine ("Email notifications are set to ON");

				foreach (Person person in people)
				{
					// Check report is viewable to this person
					if (webModule.Permissions[Analyzer.Organization, person, "Web Module"] == PermissionMode.Allow)
					{
						string email = person.Email;

						if (email != "")
						{
							// The subject gets the raw qualified attribution string, while the
							// body gets the display path of the matching entity, or "Everybody"
							// when the string matches no entity.
							string subject = this.AdjustEmail (this.settings.NotifySubject, reportName, reportUrl, reportAttributed);
							Entity attributedTo = Analyzer.Organization.ByQualified (reportAttributed);
							string body = this.AdjustEmail (this.settings.NotifyBody, reportName, reportUrl, (attributedTo != null)?attributedTo.DisplayPath:"Everybody");

                            Trace.WriteLine(string.Format("Email Notification attempting to send to '{0}'", email));
							if (!Email.Send(email, subject, body))
							{
								this.Synopsis.Add (string.Format ("Unable to send notification message to {0}", email), SynopsisMessageType.Error);
                                Trace.WriteLine(string.Format("Email Notification failed to send to '{0}'", email));
							}
                            else
                            {
                                Trace.WriteLine(string.Format("Email Notification has been sent to '{0}'", email));
                            }
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks that the storages hold every member the template uses; when some are missing, a
		/// synopsis entry names them, because the report was built with default values for those
		/// fields.
		/// </summary>
		private void MissingMemberSynopsis (Storage[] storages, Template template)
		{
			string missingFields;
			if (!MemberValidator.Validate (storages, template.Schema, template.GetUsedMembers(), out missingFields))
			{
				this.Synopsis.Add (
					"The following fields used defaults values as they were missing from your storage data.\n\n"+
					"Missing Fields: "+
					missingFields+"\n\nTo resolve this import your data into a new storage and ensure that the missing fields are selected for import.");
			}
		}

		/// <summary>
		/// Generates an analysis report from the opened storages and uploads it to each client.
		/// Single mode publishes one report attributed to the configured attribution. The split
		/// modes publish one report per parameter value that resolves to an organization entity,
		/// attributed to that entity.
		/// </summary>
		private void ProcessAnalysisReport(AnalysisTemplate template)
		{
			template.Validate(Analyzer.Aliases);

			Storage[] storages = this.settings.Storages.OpenAll(this);

			this.MissingMemberSynopsis (storages, template);

			// The raw task filter expression is passed to Execute; an empty string means no
			// filtering.
			string executionFilter = this.Settings.Filter == null ? "" : this.Settings.Filter.GetExpression();

			switch (this.settings.Publish.Mode)
			{
				case PublishMode.Single:
					{
						this.currentAction = "Generating report";
						// The schedule is stored in a field before Execute so that Stop can halt
						// it while it runs.
						this.schedule = new AnalysisSchedule("Report", template, "", "", false, storages );
						this.dateRangeCalc = ((AnalysisSchedule) this.schedule).DateRangeCalc;
						// The callback must be wired before Execute so that the calculated date
						// span counts only records passing the task filter.
						this.dateRangeCalc.NeedDateCallback = new DateRangeNeedDateDelegate(DateRangeNeedDate);
						this.executionFilterInstance = executionFilter == "" ? null : (Filter)Activator.CreateInstance(FilterCompiler.Compile (executionFilter, template.Schema));
						Analysis report = (Analysis)((AnalysisSchedule) this.schedule).Execute("", executionFilter);

						// A stopped task returns here, before anything is published.
						if (this.State != TaskState.Running) return;

						// A report is published only when some node below the root produced at
						// least one data row; otherwise an information message is added.
						if (report != null && ValidateAnalysisNodes(template, report))
						{
							string title = ParamString.Format(this.StartTime, this.settings.Title);

							this.currentAction = "Publishing report";
							StoredAnalysisReport stored = new StoredAnalysisReport(title, template, report, this.dateRangeCalc.MinDate, this.dateRangeCalc.MaxDate);
							if (this.settings.MakeCollatable)
							{
								Analyzer.Collation.Add(new ReportCollationEntry(TemplateType.AnalysisReport, this.StartTime, this.settings.CollationTag, stored));
							}

							// Each server is handled separately: a thrown upload error, or a
							// connection that cannot be restored, saves the report for later
							// publication against that server.
							foreach (WebModuleClient webModule in this.clients)
							{
								this.currentAction = "Uploading report to "+webModule.Server;

                                if (webModule.EnsureConnection())
                                {
                                    // Guid.Empty means no report was created, so no notification
                                    // is sent for this server.
                                    Guid reportId = Guid.Empty;
                                    try
                                    {
                                        reportId = webModule.Service.CreateReport(title, SyviNia.Analyzer.VantageWebModule.ReportType.Analysis, WebModuleHelper.ToWebModuleAccess(this.settings.Access), this.settings.Publish.Attributed,
                                            WebModuleHelper.Upload(webModule, stored));
                                    }
                                    catch (Exception ex)
                                    {
                                        this.Synopsis.Add(string.Format("Error while publishing report '{0}'", title), ex);
                                        Trace.WriteLine(string.Format("Error while publishing report '{0}': {1}", title, ex));
                                        this.StoreToPublishLater(title, SyviNia.Analyzer.VantageWebModule.ReportType.Analysis, this.settings.Access, this.settings.Publish.Attributed, stored, webModule.Server);
                                    }

                                    if (reportId != Guid.Empty)
                                    {
                                        this.Notify(webModule, Analyzer.Organization.ByAccess(this.settings.Publish.Attributed, this.settings.Access), title,
                                            webModule.GetReportUrl(reportId),
                                            this.settings.Publish.Attributed);
                                    }
                                }
                                else
                                {
                                    WebModuleHelper.AddSynopsisLostConnection(this.Synopsis, webModule);
                                    this.StoreToPublishLater(title, SyviNia.Analyzer.VantageWebModule.ReportType.Analysis, this.settings.Access, this.settings.Publish.Attributed, stored, webModule.Server);
                                }
							}
						}
						else
						{
							this.Synopsis.Add ("The report was not published as it contained no data", SynopsisMessageType.Information);
						}

						break;
					}
				// All split modes share one path; they differ only in how a parameter value is
				// resolved to an entity.
				case PublishMode.Custom:
				case PublishMode.PerUser:
				case PublishMode.PerManager:
				case PublishMode.PerGroup:
					{
						this.currentAction = "Generating report";

						string eachIgnore = WebModuleHelper.SplitIgnore (this.settings.Publish);

						// The split expression, compiled for the template schema, becomes the
						// parameter whose distinct values define one report each.
						ParameterisedTemplateSettings parameterisedSettings = new ParameterisedTemplateSettings(WebModuleHelper.SplitExpression(this.settings.Publish, template.Schema), "", null);

						// The new root copies the original root's hit filter, so the same records
						// are counted.
						AnalysisTemplateTreeNode parameterNode = new AnalysisTemplateTreeNode();
						parameterNode.HitFilter = template.Root.HitFilter;

						// A wrapper template with the original ID and schema; its single
						// "Parameter" query node holds the original root's children, so the whole
						// tree is evaluated beneath each parameter value.
						AnalysisTemplate parameterTemplate = new AnalysisTemplate(template.ID, new Tree(parameterNode, typeof(AnalysisTemplateTreeNode), (uint)int.MaxValue), template.Schema);
						AnalysisTemplateTreeNode parameterQueryNode = new AnalysisTemplateTreeNode(parameterNode, "Parameter", parameterisedSettings.BuildQuery (template.Schema, null), null);

						// Children are added to the parameter node, not copied, so they now sit
						// under it in the tree.
						foreach (AnalysisTemplateTreeNode child in template.Root.Children)
						{
							parameterQueryNode.Children.Add(child);
						}

						// Setting ParameterisedSettings on the schedule makes it run the wrapper
						// template in parameterised form.
						this.schedule = new AnalysisSchedule("Report", parameterTemplate, "", "", false, storages );
						((AnalysisSchedule)this.schedule).ParameterisedSettings = parameterisedSettings;
						this.dateRangeCalc = ((AnalysisSchedule) this.schedule).DateRangeCalc;
						this.dateRangeCalc.NeedDateCallback = new DateRangeNeedDateDelegate(DateRangeNeedDate);
						this.executionFilterInstance = executionFilter == "" ? null : (Filter)Activator.CreateInstance(FilterCompiler.Compile (executionFilter, template.Schema));
						Analysis report = (Analysis)((AnalysisSchedule) this.schedule).Execute("", executionFilter);
						
						if (this.State != TaskState.Running) return;

						if (report != null && this.ValidateAnalysisNodes(template, report))
						{
							// The parameter node's result under the renderer's special-case key
							// holds a table whose first column lists each parameter value found.
							QueryDataTable table = ((AnalysisNode)((ResultNodeHash)report.Table[parameterQueryNode]).Table[AnalysisReportRenderer.SpecialCase]).Element.DataTable;

							List<object> objects = new List<object>();

							foreach (DataRow row in table.Rows)
							{
								objects.Add(row[0]);
							}

							List<string> badUsers = new List<string>();
							// Each parameter value becomes one report, unless it cannot be
							// resolved to an entity, in which case it is added to the bad-user
							// list.
							foreach (object o in objects)
							{
								// Wraps the parameter value as field values so that the stored
								// report is cut down to that value's share of the results.
								FieldValues values = new FieldValues(new FieldValues(o));
								this.currentAction = string.Format("Publishing report for {0}", o);

								if (this.State != TaskState.Running) return;

								string name = o.ToString();
								Entity entity;

								switch (this.settings.Publish.Mode)
								{
									case PublishMode.PerGroup:
										entity = Analyzer.Organization.ByGroupPath(name);
										break;
									case PublishMode.PerManager:
										entity = Analyzer.Organization.ByUnique(name);
										break;
									default:
										entity = Analyzer.Organization.ByAssociatedName(name);
										break;
								}

								if (entity != null)
								{
									// The uploaded title is shared by all entities; the display
									// path is appended only for the collation entry.
									string title = ParamString.Format(this.StartTime, this.settings.Title);
									string individualTitle = title+" ("+entity.DisplayPath+")";

									StoredAnalysisReport stored = new StoredAnalysisReport(title, template, report, values, this.dateRangeCalc.MinDate, this.dateRangeCalc.MaxDate);

									// A value whose cut-down report has no rows in any non-null
									// table is skipped without an upload or a message.
									bool store = false;

									foreach (string key in stored.Report.Keys)
									{
										if (stored.Report[key] != null)
										{
											store |= (stored.Report[key].Table.Count > 0);
										}
									}

									if (store)
									{
										// Records which value this report covers; for example,
										// expression Name and value A give Name IN ["A"].
										stored.SeparatorFilter = parameterisedSettings.Expression + " IN [\"" + name + "\"]";
										if (this.settings.MakeCollatable)
										{
											Analyzer.Collation.Add(new ReportCollationEntry(individualTitle, TemplateType.AnalysisReport, this.StartTime, this.settings.CollationTag, stored));
										}

										foreach (WebModuleClient webModule in this.clients)
										{
											this.currentAction = string.Format("Uploading report for {0} to {1}", o, webModule.Server);

                                            if (webModule.EnsureConnection())
                                            {
                                                Guid reportId = Guid.Empty;
                                                try
                                                {
                                                    reportId = webModule.Service.CreateReport(title, SyviNia.Analyzer.VantageWebModule.ReportType.Analysis,
                                                        WebModuleHelper.ToWebModuleAccess(this.settings.Access), entity.Qualified,
                                                        WebModuleHelper.Upload(webModule, stored));
                                                }
                                                catch (Exception ex)
                                                {
                                                    this.Synopsis.Add(string.Format("Error while publishing report '{0}' for '{1}'", title, entity), ex);
                                                    Trace.WriteLine(string.Format("Error while publishing report '{0}' for '{1}': {2}", title, entity, ex));
                                                    // Reports saved for later get the entity name
                                                    // appended to the title, so pending items for
                                                    // different entities can be told apart.
                                                    this.StoreToPublishLater(string.Format("{0} ({1})", title, entity.Name), SyviNia.Analyzer.VantageWebModule.ReportType.Analysis, this.settings.Access, entity.Qualified, stored, webModule.Server);
                                                }

                                                if (reportId != Guid.Empty)
                                                {
                                                    this.Notify(webModule, Analyzer.Organization.ByAccess(entity.Qualified, this.settings.Access), title,
                                                        webModule.GetReportUrl(reportId),
                                                        entity.Qualified);
                                                }
                                            }
                                            else 
                                            {
                                                WebModuleHelper.AddSynopsisLostConnection(this.Synopsis, webModule);
                                                this.StoreToPublishLater(string.Format("{0} ({1})", title, entity.Name), SyviNia.Analyzer.VantageWebModule.ReportType.Analysis, this.settings.Access, entity.Qualified, stored, webModule.Server);
                                            }
										}
									}
								}
								else
								{
									badUsers.Add (name);
								}
							}

							// Unresolved values are listed once in an information message, with
							// the ignored value left out; nothing is added when only that value
							// failed.
							if (badUsers.Count > 0)
							{
								StringBuilder badUserList = new StringBuilder();
								foreach (string badUser in badUsers)
								{
									if (badUser != eachIgnore)
									{
										badUserList.Append(badUser);
										badUserList.Append(Environment.NewLine);
									}
								}

								if (badUserList.Length > 0)
								{
									this.Synopsis.Add (
										"No report will be published for the following users or groups as they could not be located in the organization;"+Environment.NewLine+Environment.NewLine+badUserList.ToString(),
										SynopsisMessageType.Information
										);
								}
							}
						}
						else
						{
							this.Synopsis.Add ("The report was not published as it contained no data", SynopsisMessageType.Information);
						}

						break;
					}
				default:
					break;
			}
		}

		/// <summary>
		/// Returns true when any node below the template root has at least one row in any of its
		/// results; the root itself is not examined.
		/// </summary>
		private bool ValidateAnalysisNodes(AnalysisTemplate template, Analysis report)
		{
			return ValidateAnalysisNodes (template, report, template.Root);
		}

		/// <summary>
		/// Depth-first: each child's own results are checked before its descendants, and the search
		/// stops at the first row found.
		/// </summary>
		private bool ValidateAnalysisNodes(AnalysisTemplate template, Analysis report, AnalysisTemplateTreeNode node)
		{
			foreach (AnalysisTemplateTreeNode child in node.Children)
			{
				ResultNodeHash hash = (ResultNodeHash) report.Table[child];

				if (hash != null)
				{
					foreach (object key in hash.Table.Keys)
					{
						if (((AnalysisNode) hash.Table[key]).Element.DataTable.Rows.Count > 0)
							return true;
					}
				}

				if (ValidateAnalysisNodes (template, report, child))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Generates a trend report and uploads it to each client, following the analysis path's
		/// single and split modes. Here a split report's elements are keyed by parameter value, and
		/// there is no empty-data check.
		/// </summary>
		private void ProcessTrendReport(TrendReportTemplate template)
		{
			template.Validate(Analyzer.Aliases);

			Storage[] storages = this.settings.Storages.OpenAll(this);

			this.MissingMemberSynopsis (storages, template);

			string executionFilter = this.Settings.Filter == null ? "" : this.Settings.Filter.GetExpression();

			switch (this.settings.Publish.Mode)
			{
				case PublishMode.Single:
					this.currentAction = "Generating report";
					// Trend schedules are created from the template ID rather than the template
					// object.
					this.schedule = new TrendReportSchedule("Report", template.ID, "", "", false, storages );
					this.dateRangeCalc = ((TrendReportSchedule) this.schedule).DateRangeCalc;
					this.dateRangeCalc.NeedDateCallback = new DateRangeNeedDateDelegate(DateRangeNeedDate);
					this.executionFilterInstance = executionFilter == "" ? null : (Filter)Activator.CreateInstance(FilterCompiler.Compile (executionFilter, template.Schema));
					TrendReport report = (TrendReport)((TrendReportSchedule) this.schedule).Execute("", executionFilter);

					if (this.State != TaskState.Running) return;

					// A null report publishes nothing and adds no synopsis message.
					if (report != null)
					{
						this.currentAction = "Publishing report";
						string title = ParamString.Format(this.StartTime, this.settings.Title);
						// In single mode the whole report is passed both as the report and as the
						// selected element.
						StoredTrendReport stored = new StoredTrendReport(title, this.settings.Template, report, report, this.dateRangeCalc.MinDate, this.dateRangeCalc.MaxDate);
						if (this.settings.MakeCollatable)
						{
							Analyzer.Collation.Add(new ReportCollationEntry(TemplateType.TrendReport, this.StartTime, this.settings.CollationTag, stored));
						}

						foreach (WebModuleClient webModule in this.clients)
						{
							this.currentAction = string.Format("Uploading report to {0}", webModule.Server);

                            if (webModule.EnsureConnection())
                            {
                                Guid reportId = Guid.Empty;
                                try
                                {
							        reportId = webModule.Service.CreateReport(title, SyviNia.Analyzer.VantageWebModule.ReportType.Trend,
								        WebModuleHelper.ToWebModuleAccess(this.settings.Access), this.settings.Publish.Attributed,
								        WebModuleHelper.Upload(webModule, stored));                                    
                                }
                                catch (Exception ex)
					            {
						            this.Synopsis.Add(string.Format("Error while publishing report '{0}'", title), ex);
						            Trace.WriteLine(string.Format("Error while publishing report '{0}': {1}", title, ex));
						            this.StoreToPublishLater(title, SyviNia.Analyzer.VantageWebModule.ReportType.Trend, this.settings.Access, this.settings.Publish.Attributed, stored, webModule.Server);
					            }

					            if (reportId != Guid.Empty)
					            {
						            this.Notify(webModule, Analyzer.Organization.ByAccess(settings.Publish.Attributed, this.settings.Access), title,
							            webModule.GetReportUrl(reportId),
							            this.settings.Publish.Attributed);
					            }
                            }
                            else
                            {
                                WebModuleHelper.AddSynopsisLostConnection(this.Synopsis, webModule);
                                this.StoreToPublishLater(title, SyviNia.Analyzer.VantageWebModule.ReportType.Trend, this.settings.Access, this.settings.Publish.Attributed, stored, webModule.Server);
                            }
						}
					}

					break;
				case PublishMode.Custom:
				case PublishMode.PerUser:
				case PublishMode.PerManager:
				case PublishMode.PerGroup:
					this.currentAction = "Generating report";
						
					string eachIgnore = WebModuleHelper.SplitIgnore (this.settings.Publish);

					ParameterisedTemplateSettings parameterisedSettings = new ParameterisedTemplateSettings (WebModuleHelper.SplitExpression (this.settings.Publish, template.Schema), "", null );

					this.schedule = new TrendReportSchedule("Report", template.ID, "", "", false, storages );
					((TrendReportSchedule)this.schedule).ParameterisedSettings = parameterisedSettings;
					this.dateRangeCalc = ((TrendReportSchedule) this.schedule).DateRangeCalc;
					this.dateRangeCalc.NeedDateCallback = new DateRangeNeedDateDelegate(DateRangeNeedDate);

					this.executionFilterInstance = executionFilter == "" ? null : (Filter)Activator.CreateInstance(FilterCompiler.Compile (executionFilter, template.Schema));
					// With ParameterisedSettings set on the schedule, the report's Elements are
					// keyed by each parameter value found.
					TrendReport parameteriseReport = (TrendReport)((TrendReportSchedule) this.schedule).Execute("", executionFilter);

					if (this.State != TaskState.Running) return;

					if (parameteriseReport != null)
					{
						List<string> badUsers = new List<string>();
						// Each key is resolved to an entity by mode; a resolved key gets its own
						// stored report built from that element.
						foreach (object o in parameteriseReport.Elements.Keys)
						{
							this.currentAction = string.Format("Publishing report for {0}", o);

							if (this.State != TaskState.Running) return;

							string name = o.ToString();
							Entity entity;

							switch (this.settings.Publish.Mode)
							{
								case PublishMode.PerGroup:
									entity = Analyzer.Organization.ByGroupPath(name);
									break;
								case PublishMode.PerManager:
									entity = Analyzer.Organization.ByUnique(name);
									break;
								default:
									entity = Analyzer.Organization.ByAssociatedName(name);
									break;
							}

							if (entity != null)
							{
								string title = ParamString.Format(this.StartTime, this.settings.Title);
								string individualTitle = title+" ("+entity.DisplayPath+")";

								// The stored report is limited to this key's element, and the
								// shared report object is reused for every key.
								StoredTrendReport stored = new StoredTrendReport(title, this.settings.Template, parameteriseReport, o, this.dateRangeCalc.MinDate, this.dateRangeCalc.MaxDate);
								if (this.settings.MakeCollatable)
								{
									Analyzer.Collation.Add(new ReportCollationEntry(individualTitle, TemplateType.TrendReport, this.StartTime, this.settings.CollationTag, stored));
								}

								foreach (WebModuleClient webModule in this.clients)
								{
									this.currentAction = string.Format("Uploading report for {0} to {1}", o, webModule.Server);

                                    if (webModule.EnsureConnection())
                                    {
                                        Guid reportId = Guid.Empty;
                                        try
                                        {
									        reportId = webModule.Service.CreateReport(title, SyviNia.Analyzer.VantageWebModule.ReportType.Trend,
										        WebModuleHelper.ToWebModuleAccess(this.settings.Access), entity.Qualified,
										        WebModuleHelper.Upload(webModule, stored));                                            
                                        }
                                        catch (Exception ex)
                                        {
                                            this.Synopsis.Add(string.Format("Error while publishing report '{0}' for '{1}'", title, entity), ex);
                                            Trace.WriteLine(string.Format("Error while publishing report '{0}' for '{1}': {2}", title, entity, ex));
                                            this.StoreToPublishLater(string.Format("{0} ({1})", title, entity.Name), SyviNia.Analyzer.VantageWebModule.ReportType.Trend, this.settings.Access, entity.Qualified, stored, webModule.Server);
                                        }

                                        if (reportId != Guid.Empty)
									    {
										    this.Notify(webModule, Analyzer.Organization.ByAccess(entity.Qualified, this.settings.Access), title,
											    webModule.GetReportUrl(reportId),
											    entity.Qualified);
									    }
                                    }
                                    else
                                    {
                                        WebModuleHelper.AddSynopsisLostConnection(this.Synopsis, webModule);
                                        this.StoreToPublishLater(string.Format("{0} ({1})", title, entity.Name), SyviNia.Analyzer.VantageWebModule.ReportType.Trend, this.settings.Access, entity.Qualified, stored, webModule.Server);
                                    }
								}
							}
							else
							{
								badUsers.Add (name);
							}
						}

						if (badUsers.Count > 0)
						{
							StringBuilder badUserList = new StringBuilder();
							foreach (string badUser in badUsers)
							{
								if (badUser != eachIgnore)
								{
									badUserList.Append(badUser);
									badUserList.Append(Environment.NewLine);
								}
							}
						
							if (badUserList.Length > 0)
							{
								this.Synopsis.Add (
									"No report will be published for the following users or groups as they could not be located in the organization;"+Environment.NewLine+Environment.NewLine+badUserList.ToString(),
									SynopsisMessageType.Information
									);
							}
						}
					}
					break;
				default:
					break;
			}
		}

        /// <summary>
        /// Saves the stored report together with its access, attribution, notification subject,
        /// body and flag, and the target server name, as a pending item for later publication.
        /// </summary>
        private void StoreToPublishLater(string reportName, SyviNia.Analyzer.VantageWebModule.ReportType rtype, SyviNia.Common.Organization.Access access, string attributes, StoredReport report, string webmodule)
        {
            this.Synopsis.Add("Storing report for later publication");

            StoredToPublishLater databaseItem = new StoredToPublishLater();
            databaseItem.SavePendingStoredReport(reportName, rtype, access, attributes, this.settings.NotifySubject, this.settings.NotifyBody, report, webmodule, this.settings.Notify);
        }


		/// <summary>
		/// Because IsOneShot is true, the task continues only if at least one configured storage
		/// path, after ParamString expansion, is an existing storage.
		/// </summary>
		private void ValidateStoragesExist ()
		{
			bool cont = true;

			if (this.IsOneShot)
			{
				cont = false;

				foreach (string storageName in this.settings.Storages)
				{
					if (Storage.IsStorage(ParamString.Format(storageName)))
					{
						cont = true;
						
						break;
					}
				}
			}

			if (!cont)
			{
				string missing;

				// The error names the first configured storage, whichever one was checked.
				FileInfo info = new FileInfo (this.settings.Storages[0]);
				missing = info.Name;

				throw new InvalidOperationException("The selected storage '"+ParamString.Format(missing)+"' does not currently exist.");
			}
		}

		public override void Close()
		{
			this.currentAction = "";
		}

		/// <summary>
		/// Expects the task element as the current node; child elements other than the settings
		/// element are skipped, and the loop ends at the task's end element.
		/// </summary>
		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("WebModulePublishReportTask");

			while(reader.NodeType != XmlNodeType.EndElement)
			{
				switch(reader.Name)
				{
					// Publish settings
					case "WebModulePublishReportSettings":
						this.settings = new WebModulePublishReportSettings (reader);
						break;
					default:
						reader.Skip();
						break;
				}
			}
			reader.ReadEndElement();
		}

		/// <summary>
		/// Writes the task element containing only the settings, the counterpart of Read.
		/// </summary>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("WebModulePublishReportTask");

			this.settings.Write(writer);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Takes a cloned copy of the source's settings, so later edits to either task do not
		/// affect the other; a source of any other task type fails the cast.
		/// </summary>
		public override void Assign (Task source)
		{
			this.settings = (WebModulePublishReportSettings)((WebModulePublishReportTask)source).settings.Clone();
		}

		/// <summary>
		/// Helper class that's just an aggregate of storages and their importer in one
		/// neat package
		/// </summary>
		private class StorageOutput
		{
			/// <summary>
			/// The schema whose field definitions the next table created will use; it must be set
			/// before the first record is written.
			/// </summary>
			private Type schema;
			private Storage[] storages;
			private Storage storage;
			private StorageImporter importer;
			/// <summary>
			/// Field definitions per schema, computed as the lowest common definition across all
			/// source storages.
			/// </summary>
			private Dictionary<Type, FieldDef[]> fields = new Dictionary<Type, FieldDef[]>();

			/// <summary>
			/// Gets the importer from the new temporary storage and subscribes to table creation,
			/// so every table it creates is shaped before data is written.
			/// </summary>
			public StorageOutput (Storage storage, Storage[] storages)
			{
				this.storage = storage;
				this.importer = storage.GetImporter();

				this.storages = storages;

				this.importer.TableCreated += new TableCreatedEventHandler(importer_TableCreated);
			}

			private void importer_TableCreated (object sender, TableCreatedEventArgs e)
			{
				// Tables are partitioned by the records' date and take the current schema's common
				// fields; the storage is committed straight away so that the table definition is
				// saved.
				e.Table.Partition = new string[] { "[DateTime.Date]" };
				e.Table.Fields = this.fields[this.schema];
				this.storage.Commit();
			}
			
			/// <summary>
			/// Write-only; each assignment recomputes the common fields even for a schema seen
			/// before, and then makes it current for new tables.
			/// </summary>
			public Type Schema
			{
				set
				{
					if (!this.fields.ContainsKey(value))
					{
						this.fields.Add(value, FieldDef.LowestCommon(this.storages, value));
					}
					else
					{
						this.fields[value] = FieldDef.LowestCommon(this.storages, value);
					}
					this.schema = value;
				}
			}

			public Storage[] Storages
			{
				get
				{
					return this.storages;
				}
			}

			public Storage Storage
			{
				get
				{
					return this.storage;
				}
			}

			public StorageImporter Importer
			{
				get
				{
					return this.importer;
				}
			}
		}
	}
}
