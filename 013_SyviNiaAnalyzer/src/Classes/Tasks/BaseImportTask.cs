/*
 * Imports the log inputs listed in a storage's metadata into that storage, as a one-shot task.
 * Open resets the counters, installs filter resolvers, resolves the storage, checks free disk
 * space, refreshes the input tree (including listing databases and tables on database servers) and
 * commits the refreshed input metadata. Process flattens the enabled leaf inputs and imports them
 * in parallel through one shared StorageImporter, while a 10-second timer stops the task if the
 * storage drive runs short of space. Each input's format is reused, declared or detected, opened,
 * read record by record through offset, filter, write, optional analysis and per-date tallies, and
 * its issues are merged back onto the input. Close suspends any per-type analyses and clears the
 * storage's Importing flag, so the expected call order is Open, Process, Close.
 */
using System;
using System.Collections;
using System.Timers;
using System.Collections.Generic;

using SyviNia.Common;
using SyviNia.Database;
using SyviNia.Loader;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;
using SyviNia.Loader.Inputs;
using SyviNia.Analyzer.Resources;
using SyviNia.Common.Queries;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Base for import tasks. Derived classes reach the import through Open, Process and Close, and
	/// can override ImportInput, Import and InputUpdate(Input).
	/// </summary>
	public abstract class BaseImportTask : Task
	{
		/// <summary>
		/// Location string of the target storage. GetStorage resolves it, Validate rejects a blank
		/// value, and Assign copies it.
		/// </summary>
		protected string storage;

		/// <summary>
		/// Text returned by CurrentAction. Open sets it to the localized "Preparing" string, and
		/// each import sets it to its input's name. With parallel imports it shows whichever input
		/// started last.
		/// </summary>
		private string outputText = "";
		/// <summary>
		/// Maps a record Type to its SuspendedAnalysis. Open leaves it null unless the
		/// AnalysisOnImport option is set. Entries are created lazily under a lock on the map, and
		/// Close suspends and closes them.
		/// </summary>
		private Hashtable queryEngineMap;
		/// <summary>
		/// Importer shared by every parallel ImportInput call. Import creates it and closes it in
		/// its finally. ImportInput creates and closes its own importer only when this field is
		/// null. Writes are serialized by locking this object.
		/// </summary>
		private StorageImporter storageImporter;
		/// <summary>
		/// Disk-space timer created by TimedHDChecker(long). It is disposed and nulled either by
		/// Import's finally or by the elapsed handler when that handler stops the task.
		/// </summary>
		public System.Timers.Timer timer;
		/// <summary>
		/// Minimum free space required on the storage drive. The elapsed handler reads this on a
		/// timer thread.
		/// </summary>
		protected long MinHDLimit;
		/// <summary>
		/// Free-space probe. It is recreated on the next tick if a stop set it to null.
		/// </summary>
		protected HDSpace Space;
		/// <summary>
		/// Number of consecutive ticks on which the free space could not be read. A successful read
		/// resets it to zero, and the third failure stops the task.
		/// </summary>
		protected int ErrorCount;
		/// <summary>
		/// Root of the storage location, set in Open. If GetPathRoot throws, the full location is
		/// used instead.
		/// </summary>
		protected string HDstoragePath;
		/// <summary>
		/// Both counters are reset in Open, updated under lock(this) from the parallel import
		/// threads, and reported in Process's synopsis line.
		/// </summary>
		protected int totalHitsImported;
		protected int totalInputsChecked;

		protected BaseImportTask()
		{
		}

		public string Storage
		{
			get { return storage; }
			set { storage = value; }
		}

		#region Image Properties

		public override string ImageName
		{
			get { return "ModuleStorages"; }
		}

		#endregion

		/// <summary>
		/// Asks Detection for a FormatInfo and creates a new Format from it. Returns null when the
		/// input is not recognised, which leads ImportInput to add the FailedToDetectFormat issue.
		/// </summary>
		private Format Detect(Input input)
		{
			ThreadTrace.Write("Detecting format of {0}", input.GetDisplayPath());

			FormatInfo i = Detection.Detect(input);

			if (i != null)
			{
				ThreadTrace.Write("Input {0} detected as {1}", input.GetDisplayPath(), i.ToString());

				return (Format)i.Create();
			}

			return null;
		}

		/// <summary>
		/// MaxLogSize comes from the badge properties. When it is unset it defaults to
		/// long.MaxValue, so the limit is effectively off. The limit is reported in megabytes to
		/// both the synopsis and the trace. Stop then makes IsRunning false, which ends the read
		/// loops of the other import threads.
		/// </summary>
		private void LogLimitationExceeded()
		{
			Synopsis.Add(string.Format(Analyzer.AppStrings["Messages.LogLimitHit"], Sizing.ToSize(Analyzer.Badge.Properties.GetInt64("MaxLogSize", long.MaxValue), Sizing.SizeUnits.megabyte)), SynopsisMessageType.Error);

			System.Diagnostics.Trace.WriteLine(string.Format(Analyzer.AppStrings["Messages.LogLimitHit"], Sizing.ToSize(Analyzer.Badge.Properties.GetInt64("MaxLogSize", long.MaxValue), Sizing.SizeUnits.megabyte)));

			Stop();
		}

		/// <summary>
		/// Compressed means a zip input, or a file input whose connection string ends in .gz or
		/// .bz2, compared case-insensitively; for example, "a.log.GZ" gives ".GZ", which matches.
		/// Other input types keep an empty extension, so for them only InputZip counts.
		/// </summary>
		private bool IsCompressed(Input input)
		{
			string extension = "";

			if (input is InputFile)
			{
				extension = System.IO.Path.GetExtension(input.GetConnectionString());
			}

			return input is InputZip || String.Compare(extension, ".gz", true) == 0 || String.Compare(extension, ".bz2", true) == 0;
		}

		/// <summary>
		/// Non-SQL formats are simply opened. A SQL format is closed, given the command timeout,
		/// estimated for size and row count, and then handed an open connection. The IsRunning
		/// checks between blocking steps return false, so a stopped task skips reading.
		/// </summary>
		private bool OpenTheFormat(Format format)
		{
			if (format is SQLFormat)
			{
				SQLFormat lSQLformat = (SQLFormat)format;

				// Ends any earlier open state of this format before it is set up again.
				lSQLformat.Close();

				// Format timeout when opening record data
				lSQLformat.SQLTimeOut = Analyzer.Options.GetInt32("SQLCommandTimeout");

				if (!IsRunning) 
				{
					return false;
				}


				string connectionString = lSQLformat.ConnectionString;
									
				ThreadTrace.Write("SQLFormat.Open: Opening loader for '{0}'", connectionString);

				try
				{
					// The connection string holds two '|'-separated parts. The first part, minus
					// its first nine characters, is the OLE DB connection string; the second part
					// names the table or view. A string without '|' throws here and ends up in the
					// outer catch as a connect failure.
					string[] connection = connectionString.Split('|');

					// connection server,database,object(database.schema.table,database.schema.view)
					lSQLformat.InitialSetup(connection[0].Remove(0, 9), connection[1]);

					ThreadTrace.Write("SQLFormat.Open: Creating connection for '{0}'", connectionString);

					System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(connection[0].Remove(0, 9));

					ThreadTrace.Write("SQLFormat.Open: Opened connection for '{0}'", connectionString);

					if (!IsRunning) 
					{
						return false;
					}

					conn.Open();

					if (!IsRunning)
					{
						return false;
					}

					long totalSize = 0;
					long totalRecords = 0;

					try
					{

						System.Data.OleDb.OleDbCommand command = conn.CreateCommand();

                        command.CommandTimeout = lSQLformat.SQLTimeOut;

						if (!IsRunning) 
						{
							return false;
						}

						ThreadTrace.Write("StorageTasks.Open.TotalRows: Requesting sp_tables for '{0}'", connectionString);

						// Single quotes in the object name are doubled so the name stays a single
						// string argument to the stored procedure. Only the first returned row is
						// looked at; if no row comes back, size and record count stay zero.
						command.CommandText = "exec sp_tables '" + connection[1].Replace("'", "''") + "'";

						System.Data.IDataReader reader = command.ExecuteReader();

						if (!IsRunning) 
						{
							return false;
						}

						try
						{
							if (reader.Read())
							{
                                // A view has no stored size, so the estimate is row count times
                                // row width. Char-type columns count 20 bytes each and other
                                // columns count their LENGTH. For example, columns of LENGTH 4 and
                                // 8 plus one nvarchar give 4+8+20=32 bytes; with 1000 rows,
                                // totalSize becomes 32000.
                                if ((string)reader["TABLE_TYPE"] == "VIEW")
								{

									ThreadTrace.Write("StorageTasks.Open.TotalRows: Counting rows for view '{1}' in '{0}'", connectionString, connection[1]);
						
									reader.Close();

									if (!IsRunning) 
									{
										return false;
									}

									command.CommandText = "SELECT COUNT(*) AS rows FROM " + connection[1];

                                    // This is the number of rows in the view
									totalRecords = CastSupport.UnboxInt64(command.ExecuteScalar());

									if (!IsRunning) 
									{
										return false;
									}

									// This is the total width of each record
									command.CommandText = "exec sp_columns '" + connection[1].Replace("'", "''") + "'";

									reader = command.ExecuteReader();

									if (!IsRunning) 
									{
										return false;
									}

									try
									{
										// If the task stops during this loop, the width summed so
										// far is still multiplied by the row count.
										while (reader.Read() && IsRunning)
										{
                                            string type = (string)reader["TYPE_NAME"];

											if (type == "varchar" || type == "char" || type == "nchar" || type == "nvarchar")
											{
												totalSize += 20;
											}
											else
											{
                                                totalSize += CastSupport.UnboxInt64(reader["LENGTH"]);
											}
										}		
				
										totalSize *= totalRecords;
									}
									catch
									{
										// A failure while reading columns zeroes only the size;
										// totalRecords keeps the count from COUNT(*).
										totalSize = 0;
									}
									finally
									{
										reader.Close();
										reader = null;
									}
								}
								else
								{
									// Process for tables

									ThreadTrace.Write("StorageTasks.Open.TotalRows: Counting rows for table '{1}' in '{0}'", connectionString, connection[1]);

									reader.Close();

									if (!IsRunning) 
									{
										return false;
									}

									// For a table, sp_spaceused gives the data size as text. The
									// number before the first space is parsed and multiplied by
									// 1024; for example, " 560 KB" trims to "560 KB" and gives
									// 573440 bytes. The row count is parsed from the rows column,
									// and a parse failure adds a fatal issue and zeroes both
									// values.
									command.CommandText = "exec sp_spaceused '" + connection[1].Replace("'", "''") + "'";

									reader = command.ExecuteReader();

									if (!IsRunning) 
									{
										return false;
									}

									try
									{
										if (reader.Read())
										{
                                            totalSize = Int64.Parse(((string)reader["data"]).Trim().Substring(0, ((string)reader["data"]).Trim().IndexOf(' '))) * 1024;
                                            totalRecords = Int64.Parse((string)reader["rows"]);
										}
									}
									catch (Exception e)
									{
										format.Issues.AddFatal(e.Message);
										totalSize = 0;
										totalRecords = 0;
									}
									finally
									{
										reader.Close();
										reader = null;
									}
								}
							}
						}
						finally
						{
							// Closes the sp_tables reader when an exception or early return left
							// it open. The branches above null the reader after closing their own
							// readers, so this does not close them twice.
							if (reader != null && !reader.IsClosed)
							{
								reader.Close();
								reader = null;
							}
						}
					}
					catch (Exception e)
					{
						ThreadTrace.Write("StorageTasks.Open.TotalRows: Error while retrieving total rows for '{0}': {1}", connectionString, e.ToString());
						format.Issues.AddFatal("Error while retrieving total rows: " + e.Message);
						totalSize = 0;
						totalRecords = 0;
					}
					finally
					{
						ThreadTrace.Write("StorageTasks.Open.TotalRows: Done '{0}'", connectionString);
					}

					lSQLformat.SetRecordSize(totalSize, totalRecords);

					if (!IsRunning) 
					{
						return false;
					}

					ThreadTrace.Write("StorageTasks.Open: Opening data for '{0}'", connectionString);


                    // The open connection is passed to the format, and the format's setup result
                    // becomes the result of this method.
                    return lSQLformat.SetupCommandReader(conn);
				}
				catch (Exception e)
				{
					ThreadTrace.Write("SQLFormat.Open: Error while opening '{0}': {1}", connectionString, e.ToString());
					format.Issues.AddFatal(Strings.Localizer["SQLFormat.ConnectFailed"] + ": " + e.Message);
					// Sets eof to false and returns that false, so the caller does not read from
					// this input.
					return lSQLformat.eof = false;
				}
			}
			else
			{
				return format.Open();
			}
		}

		#region StorageImporter events

		/// <summary>
		/// Every table the importer creates is partitioned by the date part of its DateTime column.
		/// </summary>
		protected void storageImporter_TableCreated(object sender, TableCreatedEventArgs e)
		{
			e.Table.Partition = new string[] { "[DateTime.Date]" };
		}

		#endregion

		#region Import

		/// <summary>
		/// Imports a single input. The steps are: log-size gate, compressed-log permit, existence
		/// checks, format resolution, open, resume from the saved position, filter compilation,
		/// then the read loop with issue accounting. Its finally blocks merge leftover format
		/// issues onto the input and close the format. It runs on several threads at once, so
		/// shared counters, the importer, the format and the analyses are each locked.
		/// </summary>
		protected virtual void ImportInput(Storage storage, Input input)
		{
			ThreadTrace.Write("Starting import of {0} ({1})", input.GetDisplayPath(), input.GetConnectionString());

			// Check if the logs have now exceeded the file size limit
			long maxlogsize = Analyzer.Badge.Properties.GetInt64("MaxLogSize", long.MaxValue);
			// Checked once before any work and again after each hit adds its bytes.
			if (Analyzer.Storages.TotalLogSize > maxlogsize)
			{
				LogLimitationExceeded();
				return;
			}
			
			input.SQLCommandTimeout = Analyzer.Options.GetInt32("SQLCommandTimeout");

			PropertyBag properties = new PropertyBag();
			properties.SetString("Input", input.GetConnectionString());

			// IssuesUpperLimit (default 1000) caps the input's total issues, including those kept
			// from earlier runs. IssuesLimit (default 100) caps the issues counted since the last
			// hit that had no non-debug issues. When IssuesIgnore is set, per-record issues are
			// neither counted nor copied; only a fatal issue is copied.
			int issueUpperLimit = Analyzer.Options.GetInt32("IssuesUpperLimit", 1000);
			int issueLimit = Analyzer.Options.GetInt32("IssuesLimit", 100);
			bool issuesIgnore = Analyzer.Options.GetBoolean("IssuesIgnore");

			// Cleared once a resume or creation of an analysis throws. This stops further attempts
			// for every record type for the rest of this call.
			bool bResume = true;

			// check, enabled, not a group node
			if (input.Group != null && input.Enabled && !input.Deleted)
			{
				// Without the compressed-logs permit, compressed inputs get an info issue and are
				// skipped.
				if (!Analyzer.Badge.Permits.Allow("Storage.CompressedLogs") && IsCompressed(input))
				{
					input.Issues.AddInfo(Analyzer.AppStrings["Messages.CompressedLogsDenied"]);
					return;
				}

				if (input is InputFile)
				{
					string connectionString = input.GetConnectionString();

					if (connectionString.StartsWith("file:///", StringComparison.Ordinal))
					{
						connectionString = connectionString.Substring(8);
					
						#region Not Found File
					
						try
						{
							if (!System.IO.File.Exists(connectionString))
							{
								input.Issues.AddNotFound(true);
								return;
							}
							else
							{
								input.Issues.RemoveNotFoundIssues();
							}
						}
						catch
						{
							ThreadTrace.Write("Trouble checking file exists state for :", input.GetDisplayPath(), input.GetConnectionString());
						}

						#endregion
					}
				}
				else if (input is InputZip || input is InputTar)
				{
					// Check path unless the inputs are inside an online container
					if (!(input.Parent.Parent is InputOnlineContainer))
					{
						// Not a found file check the canonical/parent directory

						#region Not Found Parent Dir

						if (!input.Parent.CheckPath())
						{
							input.Parent.Issues.AddNotFound(true);
							return;
						}
						else
						{
							// Remove any not found issues if the parent dir is found
							input.Issues.RemoveNotFoundIssues();
						}

						#endregion
					}
				}

				// An already assigned format is kept. Otherwise the input's declared format type
				// is used, and failing that, detection. The result is stored on the input, so
				// later runs reuse it.
				if (input.Format == null)
				{
					input.Format = input.GetFormatType();

					if (input.Format == null)
					{
						input.Format = Detect(input);
					}
				}

				if (input.Format != null && input.Enabled)
				{
					// Recomputed from the current issue count before the run. For example, 1000
					// existing issues with the default upper limit set the flag, and the open
					// condition below then skips reading.
					input.IssuesLimitReached = input.Issues.Count >= issueUpperLimit;

					// Sets the sftp connection options which are required in conjunction with the connection string
					if(input.Parent != null)
					{
						// Sets SFTP connection for format
						if (input.GetConnectionString().StartsWith("sftp", StringComparison.Ordinal)) 
						{
							// For sftp connection strings, the parent is treated as an
							// InputOnlineContainer to supply the SFTP options.
							input.Format.SftpOption = ((InputOnlineContainer)(input.Parent)).GetSFTPOptions();
						}
					}
					
					Format format = input.Format;

					// One Format instance can belong to several inputs; for example,
					// UpdaterDatabaseServerInputs gives a database container's format to each of
					// its new table inputs. The lock therefore serializes parallel imports that
					// share a format.
					lock (format)
					{
						// Assign properties
						format.Offset = input.Offset;
						format.UserDateTimeFormat = input.DateTime;
						format.ConnectionString = input.GetConnectionString();
						// Clears old format issues so that only this run's issues are merged onto
						// the input.
						format.Issues.Clear();
						format.Size = input.Size;

						try
						{
							// IF this is a windows format, we have some workarounds :)
							if (format is WindowsEventFormat || format is WindowsEventFormat2)
							{
								if (format is WindowsEventFormat2)
								{
									((WindowsEventFormat2)format).AssignData((InputEventSessionLog)input);
								}
								else if (format is WindowsEventFormat)
								{
									((InputEventLog)input).SetAdditionalFormatValues(format);
								}
							}

							// Reading starts only if the format opened, the saved Position divided
							// by Size is below 1, and the input is under the upper issue limit.
							// For example, Position 500 with Size 1000 gives 0.5, so reading
							// resumes; Position 1000 gives 1.0, so nothing is read. A Size of 0
							// gives NaN or infinity, which fails the test, while a Size of -1
							// gives a negative ratio, which passes.
							if (OpenTheFormat(format) && (float)input.Position / (float)format.Size < 1.0f && input.Issues != null && input.Issues.Count < issueUpperLimit)
							{
								lock (this)
								{
									totalInputsChecked++;
								}

								int hits = 0;
								bool disposeStorageImporter = false;
								// A local importer is made only when no shared one exists, and the
								// finally block closes it.
								if (storageImporter == null)
								{
									storageImporter = storage.GetImporter();
									disposeStorageImporter = true;
								}

								try
								{
									storageImporter.TableCreated += new TableCreatedEventHandler(storageImporter_TableCreated);

									outputText = input.InputName;

									int count = 0;
									int allcount = input.Issues.Count;

									// Resumes from the saved position only when it lies strictly
									// between 0 and Size; otherwise the format keeps its own
									// position.
									if (input.Position > 0 && input.Position < format.Size)
									{
										format.Position = input.Position;
									}

									// Walks from the input up through its parents. The first
									// non-empty expression found for a record Type is compiled and
									// kept, so a child's filter overrides its ancestors' filters
									// for that type. An empty expression at a lower level lets an
									// ancestor's filter apply.
									Hashtable filters = new Hashtable();

									Input i = input;
									while (i != null)
									{
										foreach (DictionaryEntry e in i.FilterExpressions)
										{
											if (!filters.ContainsKey(e.Key))
											{
												// Compile the filter in this input
												FilterDefinition def = (FilterDefinition)e.Value;
												string expr = def.GetExpression();

												if (expr != null && expr != "")
												{
													Type ft = FilterCompiler.Compile(FunctionParser.Parse(def.GetExpression()), (Type)e.Key);

													filters.Add(e.Key, Activator.CreateInstance(ft));
												}
											}
										}

										i = i.Parent;
									}

									// Holds the last shifted time. A record is shifted only when
									// its DateTime differs from this value. For example, with a
									// +1h offset a record at 10:00 becomes 11:00, and a following
									// record whose raw time is 11:00 then matches and is left
									// unshifted.
									DateTime currDateTime = DateTime.MinValue;

									while (IsRunning && format.More())
									{
										// Progress is saved before each record, so a stop or
										// exception later in the loop keeps the position reached.
										input.Position = format.Position;

										if (format.FoundHit())
										{
											// A hit that carries no non-debug issues restarts the
											// run counter checked against IssuesLimit.
											if (format.Issues.TotalIssuesNoDebug == 0)
												count = 0;

											// Handle an InputOffset
											if (input.Offset != TimeSpan.Zero && ((BaseSchema)format.Current).DateTime != currDateTime)
											{
												DateTime dt = ((BaseSchema)format.Current).DateTime + input.Offset;
												((BaseSchema)format.Current).DateTime = dt;
												currDateTime = dt;
											}

											// Filter
											if (filters.Count > 0)
											{
												// Filters are looked up by the record's concrete
												// type; with no filter for that type, the record is
												// kept. A rejected record skips the write, and
												// continue also skips the issue bookkeeping below
												// for this pass.
												Filter f = (Filter)filters[format.Current.GetType()];

												if (f != null && !(bool)f.Execute(format.Current))
												{
													input.TotalFilteredHits++;
													continue;
												}
											}
											
											// Increament Log size
											Analyzer.Storages.IncrementTotalLogSize(format.BytesUsed);

											// check log size on every hit added
											if (Analyzer.Storages.TotalLogSize > maxlogsize)
											{
												LogLimitationExceeded();
												return;
											}

											try
											{
												lock (storageImporter)
												{
													storageImporter.Write(format.Current);
												}
											}
											catch (Exception e)
											{
												// A write failure ends the read loop; the catch
												// below records it on the input as an issue.
												throw e;
											}

											// One SuspendedAnalysis exists per record type and is
											// shared by all threads. On the first record of a
											// type, saved state is resumed from the storage. If
											// none exists, a QueryEngine is built with summary
											// queries over the table's fields. Creation happens
											// under the map lock, so only one thread builds each
											// type.
											if (queryEngineMap != null)
											{
												Type t = format.Current.GetType();
												SuspendedAnalysis sa;

												lock (queryEngineMap)
												{
													sa = (SuspendedAnalysis)queryEngineMap[t];

													if ((sa == null) && bResume)
													{
														try
														{
															sa = SuspendedAnalysis.Resume(storage, t);

															if (sa == null)
															{
																QueryEngine qe = new QueryEngine(t);
																Summaries summaries = Summaries.Get(t, FieldDef.ToStrings(storage.GetTable(t).Fields), false, false);

																qe.Queries.Add(summaries.CreateQueries());

																qe.Open();

																sa = new SuspendedAnalysis(qe, SummaryInfo.Filter(summaries.Keys, 0), summaries.Aggregates, storage.GetTable(t).Fields);
															}

															queryEngineMap[t] = sa;
														}
														catch (Exception ex)
														{
															System.Diagnostics.Trace.WriteLine("Queue resume exception:" + ex.ToString());
															// Disables analysis creation for the remainder of
															// this ImportInput call only; other calls still try.
															bResume = false;
														}
													}
												}

												if (sa != null)
												{
													lock (sa)
													{
														sa.Process(format.Current);
													}
												}
											}

											// Tallies the hit locally (added to the task total in
											// the finally), on the input, and per calendar day of
											// the record. For example, records at 09:00 and 23:59
											// of one day share one DateInfo entry.
											hits++;

											input.TotalHits++;
											input.TotalBytesUsed += format.BytesUsed;

											DateTime dt2 = ((BaseSchema)format.Current).DateTime;
											DateTime date = dt2.Date;

											InputDateInfo dateInfo;

											if (input.DateInfo.ContainsKey(date))
											{
												dateInfo = (InputDateInfo)input.DateInfo[date];
											}
											else
											{
												dateInfo = new InputDateInfo(date);

												input.DateInfo.Add(date, dateInfo);
											}

											dateInfo.Records++;
											dateInfo.Size += format.BytesUsed;
										}

										if (!issuesIgnore)
										{
											// Non-debug issues add to both counters and are copied
											// to the input. For example, with 990 issues kept from
											// earlier runs and an upper limit of 1000, ten more
											// issues set the flag and end the loop.
											count += format.Issues.TotalIssuesNoDebug;
											allcount += format.Issues.TotalIssuesNoDebug;

											input.Issues.Add(format.Issues);

											if (count >= issueLimit || allcount >= issueUpperLimit)
											{
												input.IssuesLimitReached = true;

												break;
											}										
										}

										// A fatal issue ends the loop. The limit flag is cleared
										// so the stop is not reported as reaching the issue limit,
										// and the uncleared fatal issues reach the input when the
										// format is closed below.
										if (format.Issues.Fatality())
										{
											if (issuesIgnore)
											{
												input.Issues.Add(format.Issues);
											}

											input.IssuesLimitReached = false;

											break;
										}

										// Clears the format issues so that each pass counts only
										// the issues of its own record.
										format.Issues.Clear();
									}

									// Runs only when the loop ends without an exception.
									storageImporter.PurgeWriters();
								}
								catch (Exception e)
								{
									System.Diagnostics.Trace.WriteLine(string.Format("Exception during importing input \"{0}\": {1}", input.GetConnectionString(), e.ToString()));

									input.Issues.Add(new Issue(e));
								}
								finally
								{
									// Hits are added to the task total even after a failure. The
									// input's Size is updated unless the format reports -1.
									lock (this)
									{
										totalHitsImported += hits;
									}

									if(format.Size != -1)
									{
										input.Size = format.Size;
									}

									if (disposeStorageImporter)
									{
										try
										{
											storageImporter.Close();
										}
										catch (Exception e)
										{
											System.Diagnostics.Trace.WriteLine(string.Format("Exception while closing local StorageImporter: {0}", e.ToString()));
											input.Issues.AddFatal("Unable to close storage importer, storage may be damaged. Error follows; " + e.Message);
										}
									}	
								}
							}
						}
						catch (Exception e)
						{
							System.Diagnostics.Trace.WriteLine(string.Format("Exception while preparing to import input \"{0}\": {1}", input.GetConnectionString(), e.ToString()));

							input.Issues.Add(new Issue(e));
						}
						finally
						{
							// Leftover non-fatal format issues are copied while the input is under
							// both limits. If the input still has no issues at all, they are
							// copied regardless of the limits.
							if (format.Issues.Count > 0 && input.Issues.Count < issueUpperLimit && !input.IssuesLimitReached && !format.Issues.Fatality())
							{
								input.Issues.Add(format.Issues);

								format.Issues.Clear();
							}
							
							if (input.Issues.Count == 0 && format.Issues.Count > 0)
							{
								input.Issues.Add(format.Issues);

								format.Issues.Clear();
							}

							// The format is closed even when it failed to open or was never read.
							// Any issues raised by the close are copied to the input.
							try
							{
								// Must do this in case the format has issues on open()
								format.Close();

								// check these incase of close failure - no close applied.
								if (format.Issues.Count > 0)
								{
									input.Issues.Add(format.Issues);
									format.Issues.Clear();
								}

							}
							catch (Exception e)
							{
								System.Diagnostics.Trace.WriteLine(string.Format("Exception while closing loader for input \"{0}\": {1}", input.GetConnectionString(), e.ToString()));
								input.Issues.AddFatal("Error while closing input: " + e.Message);
							}
						}
					}
				}

				// Reached after all the steps above; a format that is still missing is reported on
				// the input.
				if (input.Format == null)
				{
					input.Issues.AddFatal(Strings.Localizer["BaseImportTask.FailedToDetectFormat"]);
				}
			}
		}

		/// <summary>
		/// Depth-first flattening of enabled leaf inputs. A disabled container excludes its whole
		/// subtree. Once the task is Stopping it returns, leaving the list partly filled. Group and
		/// deleted state are not checked here; ImportInput checks them.
		/// </summary>
		private void RecurseGetInputs(InputCollection inputs, List<Input> output)
		{
			if (inputs != null)
			{
				foreach(Input input in inputs)
				{
					if (State == TaskState.Stopping)
					{
						return;
					}

					if (input.Enabled)
					{						
						if (input is InputContainer)
						{
							RecurseGetInputs(((InputContainer)input).Inputs, output);
						}
						else
						{
							output.Add(input);
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates the shared importer, starts the disk timer and imports the flattened inputs on
		/// ImportThreadCount threads. Each worker checks the task state first, so inputs still
		/// queued after a stop are skipped. The finally disposes the timer unless the elapsed
		/// handler already did, then closes and clears the importer.
		/// </summary>
		protected virtual void Import(Storage storage, InputCollection inputs)
		{
			List<Input> list = new List<Input>();

			RecurseGetInputs((InputCollection)inputs, list);

			storageImporter = storage.GetImporter();

			try
			{
				TimedHDChecker(Analyzer.MinHDSpace);

				Parallel.Run(list, delegate(int index, Input input)
				{
					if (state == TaskState.Running)
					{
						ImportInput(storage, input);
					}
				}, 
				PerformanceSettings.ImportThreadCount);
			}
			finally
			{
				if (timer != null)
				{
					timer.Stop();
					timer.Close();
					timer.Dispose();
					timer = null;
				}
				storageImporter.Close();
				storageImporter = null;
			}
		}
		#endregion

		/// <summary>
		/// Starts a timer that checks every 10 seconds whether the drive holding the storage
		/// still has the required amount of free space.
		/// </summary>
		public void TimedHDChecker(long sizeLimit)
		{
			timer = new System.Timers.Timer();
			timer.Interval = 10000;// 10 seconds
			timer.Elapsed += new ElapsedEventHandler(TimedHDChecker);
			timer.Enabled = true;
			// The limit and a fresh probe are kept in fields because the elapsed handler reads
			// them on a timer thread.
			MinHDLimit = sizeLimit;
			Space = new HDSpace();
			ErrorCount = 0;
			timer.Start();
		}

		/// <summary>
		/// Runs on each timer tick. Enough space resets ErrorCount. A read failure with LastError
		/// set counts as an error, and the third consecutive error stops the task. A low-space
		/// result without an error stops the task at once. A stop disposes the timer and nulls
		/// Space.
		/// </summary>
		private void TimedHDChecker(object sender, ElapsedEventArgs e)
		{
			if (Space == null)
			{
				Space = new HDSpace();
			}

			if (!Space.FreeSpace(HDstoragePath, MinHDLimit))
			{
				System.Diagnostics.Trace.WriteLine("TimedHDChecker: Returned Size: " + Space.ReturnedSize.ToString());
				System.Diagnostics.Trace.WriteLine("TimedHDChecker: Min Size Limit: " + MinHDLimit.ToString());
				// Unable to retrieve storage size

				if (Space.LastError != "")
				{
					ThreadTrace.Write("TimedHDChecker: Unable to retrieve storage size for " + this.storage + " ERROR: " + Space.LastError);
					ThreadTrace.Write("TimedHDChecker: Unable to retrieve storage size for storage location on: {0}", HDstoragePath);
					
					// For example, errors on ticks 1 and 2 raise ErrorCount to 1 and 2; a third
					// consecutive error reaches 3 and stops the task, while a successful tick in
					// between resets it to 0.
					if (ErrorCount < 3)
					{
						ErrorCount++;
						ThreadTrace.Write("TimedHDChecker: Three continuous errors allowed. {0}/3.", ErrorCount.ToString());
					}

					if(ErrorCount >= 3)
					{
						ThreadTrace.Write("TimedHDChecker: Unable to retrieve storage size for {0}", this.storage);
						ThreadTrace.Write("TimedHDChecker: Unable to retrieve storage size for storage location on: {0}", HDstoragePath);
						this.Synopsis.Add("Errors occurred while retrieving storage size. ERROR: " + Space.LastError + ". Stopping import to protect data.");
						ThreadTrace.Write("TimedHDChecker: Stopping task... {0}", this.Name);
						timer.Stop();
						timer.Close();
						timer.Dispose();
						timer = null;
						this.Stop();
						Space = null;
						return;
					}
				}
				else
				{
					// Not enough hdd space allowed
					ThreadTrace.Write("TimedHDChecker: Low hard drive space; unable to import data for {0}", this.storage);
					ThreadTrace.Write("TimedHDChecker: Storage location on: {0}", HDstoragePath);

					this.Synopsis.Add("Low hard drive space; unable to import data.");
					
					ThreadTrace.Write("TimedHDChecker: Stopping task... {0}", this.Name);
					timer.Stop();
					timer.Close();
					timer.Dispose();
					timer = null;
					this.Stop();

					Space = null;
					
					return;
				}
			}
			else
			{
				ErrorCount = 0;
			}
		}

		public override string CurrentAction
		{
			get
			{ 
				return outputText;
			}
		}

		/// <summary>
		/// Looks in the open storages first, then asks for a task storage for the location. A null
		/// location gives null.
		/// </summary>
		protected Storage GetStorage(string location)
		{
			if (location == null)
				return null;

			Storage store = Analyzer.Storages[location];
			
			if (store == null)
			{
				store = Analyzer.Storages.GetTaskStorage(location, false, this);
			}
			
			return store;
		}

        /// <summary>
        /// Marks the storage as importing as soon as the task is queued. Close clears the flag.
        /// </summary>
        protected internal override void Queue()
        {
            base.Queue();

            if (storage != null)
            {
                Storage store = GetStorage(storage);

                if (store != null)
                {
                    store.Importing = true;
                }
            }
        }

		/// <summary>
		/// A null, empty or whitespace-only location throws a TaskConfigurationException.
		/// </summary>
		public override void Validate()
		{
			if (storage == null || storage.Trim() == "")
			{
				throw new TaskConfigurationException(Strings.Localizer["StorageTasks.NoStorageSpecified"]);
			}
		}

		public override bool IsOneShot
		{
			get { return true; }
		}

		#region Input Update
		/// <summary>
		/// Checks IsRunning between inputs, so a stop leaves the remaining inputs un-updated.
		/// </summary>
		protected void InputUpdate(InputCollection collection)
		{
			foreach (Input input in collection)
			{
				if (IsRunning == false)
				{
					return;
				}

				InputUpdate(input);
			}
		}

		/// <summary>
		/// Disabled inputs and their subtrees are skipped. A container with SaveLiteralMask has its
		/// mask expanded once using the task start time, and the flag is cleared so later runs keep
		/// that literal mask. Server containers are refreshed by listing databases and tables;
		/// other inputs update themselves. Containers other than online containers then have their
		/// children updated in turn.
		/// </summary>
		protected virtual void InputUpdate(Input input)
		{
			if(input.Enabled)
			{
                if (input is InputContainer && ((InputContainer)input).SaveLiteralMask)
                {
                    ((InputContainer)input).Mask = ParamString.Format(this.StartTime, ((InputContainer)input).Mask);
                    ((InputContainer)input).SaveLiteralMask = false;
                }

                if (input is InputServerContainer)
                {
                    UpdaterDatabaseServerInputs(input);
                }
				else
				{
					input.Update();
				}

				if(input is InputContainer && !(input is InputOnlineContainer))
				{
					InputUpdate(((InputContainer) input).Inputs);
				}
			}
		}

		/// <summary>
		/// Returns true if successful and updates server container database inputs
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		protected bool UpdaterDatabaseServerInputs(Input input)
		{
			InputServerContainer container = (InputServerContainer)input;

			try
			{
				// Acts only when GetLatest is set; otherwise, on a stop, or on any exception it
				// returns false. It lists the databases on the server, builds or finds a database
				// container for each one matching the mask, lists the tables in each existing
				// database, adds missing table inputs, and disables children that no longer match.
				if (container.GetLatest)
				{
					ArrayList list = new ArrayList();
					System.Text.RegularExpressions.Regex globRegex;

					// Scope to close connection

					using (System.Data.IDbConnection ac = new System.Data.OleDb.OleDbConnection(string.Format(container.GetConnectionString(), "")))
					{
						ThreadTrace.Write("storagetasks.UpdaterDatabaseServerInputs: Opening connection for '{0}'", container.GetDisplayPath());

						ac.Open();

						if (!IsRunning)
						{
							return false;
						}
						
						ThreadTrace.Write("storagetasks.UpdaterDatabaseServerInputs: Requesting databases from '{0}'", container.GetDisplayPath());

						System.Data.DataTable databases = ((System.Data.OleDb.OleDbConnection)ac).GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Catalogs, null);

						// The container mask is expanded by ParamString.Format, then compiled from
						// a glob into a regex.
						globRegex = GlobCompiler.Compile(ParamString.Format(container.Mask));

						foreach (System.Data.DataRow dr in databases.Rows)
						{
							if (!IsRunning)
							{
								return false;
							}

							ThreadTrace.Write("storagetasks.UpdaterDatabaseServerInputs: Found database '{1}' in '{0}'", container.GetDisplayPath(), (string)dr["CATALOG_NAME"]);

							string catalog;

                            // The master, model, msdb and tempdb databases are skipped before the
                            // mask is tested.
                            switch ((catalog = (string)dr["CATALOG_NAME"]))
							{
								case "master": break;
								case "model": break;
								case "msdb": break;
								case "tempdb": break;
								default:

									if (globRegex.IsMatch(catalog))
									{
										ThreadTrace.Write("storagetasks.UpdaterDatabaseServerInputs: Database '{1}' in '{0}' matches mask, adding", container.GetDisplayPath(), (string)dr["CATALOG_NAME"]);

										list.Add(catalog);
									}

									break;
							}
						}
					}
					// Convert to array
					string[] rawinputs;

					rawinputs = (string[])list.ToArray(typeof(string));

					if (rawinputs.Length != 0)
					{
						// Process actual results
						foreach (string rawinput in rawinputs)
						{
							if (!IsRunning)
							{
								return false;
							}

							ThreadTrace.Write("storagetasks.UpdaterDatabaseServerInputs: Adding database '{1}' to '{0}'", container.GetDisplayPath(), rawinput);

							// Try and find existing container
							InputDatabaseContainer dbContainer  = (InputDatabaseContainer)container.Inputs.Find(typeof(InputDatabaseContainer), rawinput);
							
							// If not exist, create new container
							if (dbContainer == null)
							{
								dbContainer  = new InputDatabaseContainer();
								dbContainer.Path = rawinput;
								// Assign the group context
								dbContainer.Group = container.Group;
								// Assign the table mask
								dbContainer.Mask = (container.TableMask != null && container.TableMask != "") ? container.TableMask : "*";
								// Connection Type
								dbContainer.ConnectionType = container.ConnectionType;
								// Format
								if (container.Format != null)
								{
									// If the server container has a format set, assign it to the databse container
									dbContainer.Format = container.Format;
								}
								// Add input
								container.Inputs.Add(dbContainer);

							}

							if (!IsRunning)
							{
								return false;
							}
							
							try
							{
								if (dbContainer.CheckIfDatabaseExist())
								{
									if (!IsRunning)
									{
										return false;
									}

									list = new ArrayList();

									ThreadTrace.Write("storagetasks.UpdaterDatabaseServerInputs: Searching for inputs in '{0}'", dbContainer.GetDisplayPath());

									// Scope to close connection

									using (System.Data.OleDb.OleDbConnection con = new System.Data.OleDb.OleDbConnection(string.Format(dbContainer.GetConnectionString(), "")))
									{
										ThreadTrace.Write("storagetasks.UpdaterDatabaseServerInputs: Opening database connection for '{0}'", dbContainer.GetDisplayPath());

										con.Open();

										if (!IsRunning)
										{
											return false;
										}

										ThreadTrace.Write("storagetasks.UpdaterDatabaseServerInputs: Requesting tables for '{0}'", dbContainer.GetDisplayPath());

										System.Data.DataTable tables = con.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, null);

										globRegex = GlobCompiler.Compile(ParamString.Format(dbContainer.Mask));

										foreach (System.Data.DataRow dr in tables.Rows)
										{
											if (!IsRunning)
											{
												return false;
											}
								
											ThreadTrace.Write("storagetasks.UpdaterDatabaseServerInputs: Found table '{1}' in '{0}'", dbContainer.GetDisplayPath(), (string)dr["TABLE_NAME"]);

											// System tables, the INFORMATION_SCHEMA and sys
											// schemas, and three named tables are skipped before
											// the table mask is tested.
											if ((string)dr["TABLE_TYPE"] == "SYSTEM TABLE") continue;
											if ((string)dr["TABLE_SCHEMA"] == "INFORMATION_SCHEMA") continue;
											if ((string)dr["TABLE_SCHEMA"] == "sys") continue;

											string table;

											switch ((table = (string)dr["TABLE_NAME"]))
											{
												case "sysconstraints": break;
												case "syssegments": break;
												case "sysdiagrams": break;
												default:

													if (globRegex.IsMatch(table))
													{
														ThreadTrace.Write("storagetasks.UpdaterDatabaseServerInputs: Table '{1}' in '{0}' matches mask, adding", dbContainer.GetDisplayPath(), (string)dr["TABLE_NAME"]);
														list.Add(table);
													}

													break;
											}
										}
									}

									string[] dbrawinputs;
									// Convert to array

									dbrawinputs = (string[])list.ToArray(typeof(string));

									if (dbrawinputs.Length != 0)
									{
										// Process actual results
										foreach (string dbrawinput in dbrawinputs)
										{
											if (!IsRunning)
											{
												return false;
											}

											ThreadTrace.Write("storagetasks.UpdaterDatabaseServerInputs: Adding input for table '{1}' in '{0}'", dbContainer.GetDisplayPath(), dbrawinput);

											// Try and find existing container
											InputTable dbInput  = (InputTable)dbContainer.Inputs.Find(typeof(InputTable), dbrawinput);
											
											// If not exist, create new container
											if (dbInput == null)
											{
												dbInput  = new InputTable();
												dbInput.InputName = dbrawinput;
												// Assign the group context
												dbInput.Group = dbContainer.Group;
												// Format
												if (dbContainer.Format != null)
												{
													// If the dbcontainer has a format set, assign it to the dbinput
													dbInput.Format = dbContainer.Format;
												}
												// Add input
												dbContainer.Inputs.Add(dbInput);

											}
										}
									}

									if (!IsRunning)
									{
										return false;
									}

									// Reconciles only when the child count differs from the number
									// of matched tables. Each child whose name is not among the
									// matches is disabled and given a fatal issue, with wording
									// that depends on whether the parent's mask is "*". For
									// example, three children and two matches leave the unmatched
									// child disabled.
									if (dbContainer.Inputs.Count != dbrawinputs.Length)
									{
										bool found = false;

										// Query modification date/time
										foreach (Input i in dbContainer.Inputs)
										{
											if (!IsRunning)
											{
												return false;
											}

											found = false;

											foreach (string dbrawinput in dbrawinputs)
											{
												if (!IsRunning)
												{
													return false;
												}


												if (i.InputName == dbrawinput)
												{
													found = true;
												}
											}

											if (!found)
											{
												i.Enabled = false;

												if (i.Parent.Mask != "*")
												{
													i.Issues.AddFatal("Input does not exist or no longer matches the import filter.");
												}
												else
												{
													i.Issues.AddFatal("Input does not exist");
												}
											}
										}
									}

									ThreadTrace.Write("storagetasks.UpdaterDatabaseServerInputs:  Finished searching '{0}'", dbContainer.GetDisplayPath());
								}
							}
							catch (Exception e)
							{
								ThreadTrace.Write("storagetasks.UpdaterDatabaseServerInputs: Error while searching '{0}': {1}", dbContainer.GetDisplayPath(), e.ToString());
								dbContainer.Issues.AddFatal("Error while searching for inputs: " + e.Message);
							}
						}
					}

					if (!IsRunning)
					{
						return false;
					}

					// The same reconciliation for database containers, compared by Path. Each
					// child is cast to InputContainer.
					if (rawinputs.Length != container.Inputs.Count)
					{
						bool found = false;

						// Query inputs for enabled atm					
						foreach (InputContainer ic in container.Inputs)
						{
							if (!IsRunning)
							{
								return false;
							}

							found = false;

							foreach (string rawinput in rawinputs)
							{
								if (!IsRunning)
								{
									return false;
								}

								if (ic.Path == rawinput)
								{
									found = true;
								}
							}

							if (!found)
							{
								ic.Enabled = false;

								if (ic.Parent.Mask != "*")
								{
									ic.Issues.AddFatal("Input does not exist or no longer matches the import filter.");
								}
								else
								{
									ic.Issues.AddFatal("Input does not exist");
								}
							}
						}
						
					}

					ThreadTrace.Write("storagetasks.UpdaterDatabaseServerInputs: Finished searching '{0}'", container.GetDisplayPath());

					return true;
				}
			}
			catch
			{
				// just ignore any errors.. as we are refreshing..
			}

			return false;
		}
		#endregion

		public override void Open()
		{
			totalHitsImported = 0;
			totalInputsChecked = 0;

			// Set up filter expression resolvers
			FilterUtils.Resolver = new AliasResolver(Analyzer.Aliases);
			FilterUtils.ProfileResolver = new FastProfiler(Analyzer.Profiles);

			// A non-null map turns on analysis during import.
			queryEngineMap = Analyzer.Options.GetBoolean("AnalysisOnImport") ? new Hashtable() : null;
			outputText = Strings.Localizer["BaseImportTask.Preparing"];

			Storage storage = GetStorage(this.storage);

			if (storage == null)
			{
				ThreadTrace.Write("Unable to open/find storage at " + this.storage);
				this.Synopsis.Add("Unable to open/find storage at " + this.storage);
				throw new Exception("Unable to open/find storage at " + this.storage);
			}

			try
			{
				// For example, a location of "D:\Data\Store" gives the drive root "D:\", the path
				// the disk checks use.
				HDstoragePath = System.IO.Path.GetPathRoot(storage.Location);
			}
			catch
			{
				HDstoragePath = storage.Location;
			}

			// The free-space check runs once before any import. Failing it adds the message to the
			// synopsis and aborts Open with an exception.
			if (!Analyzer.MinHDSpaceCheck(HDstoragePath))
			{
				Synopsis.Add(Analyzer.MinHDSizeMessage);
				throw new Exception(Analyzer.MinHDSizeMessage);
			}

			storage.Importing = true;

            InputCollection inputs = (InputCollection)storage.GetMetaData("inputs");

			// Call update on the inputs
			InputUpdate(inputs);

            storage.SetMetaData("inputs", inputs);
			// Process opens the storage again when it is not in the open list, so the updated
			// inputs are written for it to find.
			storage.CommitMeta();

			// Set after the commit, so the flag applies to the in-memory collection.
			inputs.RebuildTheTree = true;

			// Cleared so that Import creates the shared importer afresh.
			storageImporter = null;
		}

		public override void Process()
		{
			// Commits the analyzer before the storage is resolved and read.
			Analyzer.Commit();

			Storage storage = GetStorage(this.storage);

			if (storage == null)
			{
				// A missing storage ends Process without a synopsis message.
				return;
			}

            InputCollection inputs = (InputCollection)storage.GetMetaData("inputs");
			
			try
			{
				Import(storage, inputs);
			}
			finally
			{	
				// The storage is committed even if Import throws. In that case the exception skips
				// the summary line below.
				storage.Commit();
			}

			// Reports the task-wide hit total and the number of inputs whose read loop was
			// entered.
			Synopsis.Add(Strings.Localizer.GetFormat("StorageTasks.HitsImportedFromInputs", totalHitsImported, totalInputsChecked));
		}

		public override void Close()
		{
            Storage storage = GetStorage(this.storage);

			// Each analysis is suspended into the storage and its engine closed. If the storage
			// can no longer be found, the analyses are dropped without being suspended.
			if (queryEngineMap != null && storage != null)
			{
				// Suspend query engines and close them
				foreach (SuspendedAnalysis sa in queryEngineMap.Values)
				{
					sa.Suspend(storage);

					sa.Engine.Close();
				}
			}

			queryEngineMap = null;

			if(storage != null)
			{
				storage.Importing = false;
			}
		}

		public override void Assign(Task source)
		{
			// Copies only the storage location. A source that is not a BaseImportTask throws an
			// InvalidCastException.
			BaseImportTask task = (BaseImportTask)source;

			storage = task.storage;
		}
	}
}
