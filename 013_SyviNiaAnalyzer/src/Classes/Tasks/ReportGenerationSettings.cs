#define TRACE

using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using SyviNia.Analyzer;
using SyviNia.Analyzer.Resources;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library.Documents;
using SyviNia.Library;
using SyviNia.Reports;
using Microsoft.Win32;
using System.Xml;
using System.Management;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using System.Net.Mail;
using SyviNia.Analyzer.Classes.Documents;

namespace SyviNia.Analyzer.Classes.Tasks {
	/// <summary>
	/// Settings for the output of a report.
	/// </summary>
	[Serializable()]
	public class ReportGenerationSettings : ICloneable, ISyviNiaXml {
		#region private variables
		private string name;
		private ReportFormat formats;
		private FilterDefinition filter;
		private bool prefixDate;
		private bool displayReport; // Whether to open a browser window and display the report.
		private string publishLocation;
		private bool emailReport; //if true, the report will be emailed to emailTo.
		private string emailTo;
		private string emailCc;
		private string emailBcc;
		private string emailSubject;
		private bool parameterised;
		private Column paramColumn;
		private string paramAlias;
		private Having paramHaving;
		private bool compressReport;
		private bool makeCollatable;
		private string collationTag;
		private bool remember;
		private string compressedName;
		/// <summary>
		/// Static, so it is shared by every instance and every task in the process.
		/// </summary>
		private static bool tasking = false;
		#endregion
		
		#region Properties
		/// <summary>
		/// Name of the report this is the settings for.
		/// </summary>
		public string Name {
			get { return name; }
			set { name = value; }
		}
		
		/// <summary>
		/// Formats to produce the report in.
		/// </summary>
		public ReportFormat Formats {
			get { return formats; }
			set { formats = value; }
		}

		/// <summary>
		/// Storage directories to limit data to.
		/// </summary>
		private TaskStorages storages = new TaskStorages();

		/// <summary>
		/// Storage directories to limit data to.
		/// </summary>
		public TaskStorages Storages {
			get { return storages; }
			set { storages = value; }
		}
		
		/// <summary>
		/// The filter to apply to the report.
		/// </summary>
		public FilterDefinition Filter {
			get { return filter; }
			set { filter = value; }
		}
		
		/// <summary>
		/// Whether to prefix the report title with the current date (yyyy-MM-dd).
		/// </summary>
		public bool PrefixDate {
			get { return prefixDate; }
			set { prefixDate = value; }
		}
		
		/// <summary>
		/// Whether to open a browser window and display the report when it is generated.
		/// </summary>
		public bool DisplayReport {
			get { return displayReport; }
			set { displayReport = value; }
		}
		
		/// <summary>
		/// The path to copy the report to once generated.
		/// </summary>
		public string PublishLocation {
			get { return publishLocation; }
			set { publishLocation = value; }
		}
		
        /// <summary>
		/// Whether to email the report when it is generated.
		/// </summary>
		public bool EmailReport {
			get { return emailReport; }
			set { emailReport = value; }
		}
		
		/// <summary>
		/// Email address to send the report to.
		/// </summary>
		public string EmailTo {
			get { return emailTo; }
			set { emailTo = value; }
		}
		
		/// <summary>
		/// CC email address to send the report to.
		/// </summary>
		public string EmailCc {
			get { return emailCc; }
			set { emailCc = value; }
		}
		
		/// <summary>
		/// BCC email address to send the report to.
		/// </summary>
		public string EmailBcc {
			get { return emailBcc; }
			set { emailBcc = value; }
		}
		
		/// <summary>
		/// Subject of the report email.
		/// </summary>
		public string EmailSubject {
			get { return emailSubject; }
			set { emailSubject = value; }
		}
		
		/// <summary>
		/// Flags whether the report should be parameterised as a result of the task.
		/// </summary>
		public bool Parameterised {
			get { return parameterised; }
			set { parameterised = value; }
		}
		
		/// <summary>
		/// The column by which to parematerise the report.
		/// </summary>
		public Column ParamColumn {
			get { return paramColumn; }
			set { paramColumn = value; }
		}
		
		/// <summary>
		/// The alias by which to parameterise, if any.
		/// </summary>
		public string ParamAlias {
			get { return paramAlias; }
			set { paramAlias = value; }
		}
		
		/// <summary>
		/// The having clause on which to parameterise, if any.
		/// </summary>
		public Having ParamHaving {
			get { return paramHaving; }
			set { paramHaving = value; }
		}
		
		/// <summary>
		/// Whether to compress the report once generated.
		/// </summary>
		public bool CompressReport {
			get { return compressReport; }
			set { compressReport = value; }
		}
		
		/// <summary>
		/// Whether to generate the report in such a way that it can be collated with others using the
		/// collation tag in the report output modules to define which reports may be collated together.
		/// </summary>
		public bool MakeCollatable {
			get { return makeCollatable; }
			set { makeCollatable = value; }
		}
		
		/// <summary>
		/// Tag to define which reports may be collated together.
		/// </summary>
		public string CollationTag {
			get { return collationTag; }
			set { collationTag = value; }
		}
		
		/// <summary>
		/// Defines whether these report settings should be remembered for the next use.
		/// </summary>
		public bool Remember {
			get { return remember; }
			set { remember = value; }
		}

		/// <summary>
		/// Defines if, when configured to publish to an alternative
		/// location, a copy should be left in the default location
		/// (if true) or deleted from the default location (if false).
		/// Default is true.
		/// </summary>
		public bool RetainDefault {
			get { return retainDefault; }
			set { retainDefault = value; }
		}
		/// <summary>
		/// Defaults to true, so published reports are also kept in the default location unless this
		/// is turned off.
		/// </summary>
		private bool retainDefault = true;
		#endregion

		/// <summary>
		/// Constructs a new ReportGenerationSettings with default settings.
		/// </summary>
		public ReportGenerationSettings() {
			this.filter = new FilterDefinition();
			remember = true;
		}
		
		/// <summary>
		/// Returns the settings for parameterising the report if any.
		/// </summary>
		/// <returns>The settings for parameterising the report or null if not a parameterised
		/// report.</returns>
		public ParameterisedTemplateSettings GetParameterisedSettings() {
			if (!parameterised) {
				return null;
			} else {
				// paramColumn must be set whenever parameterised is true. Otherwise this
				// dereferences null.
				return new ParameterisedTemplateSettings(paramColumn.Expression, paramAlias, paramHaving);
			}
		}
		
		/// <summary>
		/// Returns the title to use for the report.
		/// </summary>
		/// <param name="title">The title of the report.</param>
		private string GetDecoratedTitle(string title) {
			return GetDecoratedTitle(title, prefixDate, DateTime.Now);
		}

		/// <summary>
		/// With prefixDate the title becomes "yyyy-MM-dd Title", for example "Traffic" becomes
		/// "&lt;today&gt; Traffic". Without it the title is unchanged.
		/// </summary>
		private static string GetDecoratedTitle(string title, bool prefixDate, DateTime dateTime) {
			if (!prefixDate) {
				return title;
			} else {
				return dateTime.ToString("yyyy-MM-dd") + " " + title;
			}
		}

		/// <summary>
		/// Creates a report document for the given report details and these settings.
		/// </summary>
		public Document CreateDocument(string location, string title) {
			return CreateDocument(location, title, DateTime.Now);
		}

		/// <summary>
		/// Creates a multiformat document using the settings in this template.
		/// </summary>
		/// <param name="location">Filename for report to use.</param>
		/// <param name="title">Title to give in report.</param>
		/// <returns>Document, capable of generating all necessary formats.</returns>
		public Document CreateDocument(string location, string title, DateTime dateTime) {
			return CreateDocument(location, title, formats, prefixDate, dateTime);
		}
		
		/// <summary>
		/// Creates a multiformat document using the settings in this template.
		/// </summary>
		/// <param name="location">Filename for report to use.</param>
		/// <param name="title">Title to give in report.</param>
		/// <returns>Document, capable of generating all necessary formats.</returns>
		public static Document CreateDocument(string location, string title, ReportFormat formats, bool prefixDate, DateTime dateTime) {
			// The title is made filename-safe before it is used as the file name. The same cleaned
			// title is shown in the report.
			title = PathHelper.MakeValidFilename(title);
			
			// Every format shares this base path and differs only by extension. For example,
			// location "C:\R" and title "Traffic" give "C:\R\Traffic.mht" and "C:\R\Traffic.pdf".
			string filename = Path.Combine(location, GetDecoratedTitle(title, prefixDate, dateTime));

			// These fall back to the bundled styles when no option is set.
			string webStyle = Analyzer.Options.Contains("ReportStyleWeb") ? Analyzer.Options.GetString("ReportStyleWeb") : "default.css";
			string wordStyle = Analyzer.Options.Contains("ReportStyleWord") ? Analyzer.Options.GetString("ReportStyleWord") : "default.wordstyle";

			// At least one format flag is required. An empty set would produce an adapter with no
			// documents.
			if (formats == ReportFormat.None) {
				throw new InvalidOperationException(Strings.Localizer["ReportTask.InvalidReportFormat"]);
			}
			
			List<Document> docs = new List<Document>();
			// Formats are flags, so each one is tested on its own and several documents can be
			// produced together.
			if ((formats & ReportFormat.MHT) == ReportFormat.MHT) {
				// Unregistered installs get the trial watermark. Registered ones pass null, which
				// means no watermark.
				docs.Add(new MhtDocument(title, filename + ".mht", Path.Combine(Analyzer.Paths["Styles"], webStyle), Analyzer.RegistrationInfo.IsRegistered ? null : Icons.Graphics["TrialWatermark"], Icons.Graphics["ReportLogoSmall"]));
			}
			
			if ((formats & ReportFormat.LooseHtml) == ReportFormat.LooseHtml) {
				docs.Add(new LooseHtmlDocument(title, filename + ".html", Path.Combine(Analyzer.Paths["Styles"], webStyle), Analyzer.RegistrationInfo.IsRegistered ? null : Icons.Graphics["TrialWatermark"], Icons.Graphics["ReportLogoSmall"]));
			}

			if ((formats & ReportFormat.Word) == ReportFormat.Word) {
				docs.Add(new AnalyzerWordDocument(title, filename + ".doc", Path.Combine(Analyzer.Paths["Styles"], wordStyle), Analyzer.RegistrationInfo.IsRegistered ? null : Icons.Graphics["TrialWatermark"]));
			}

			if ((formats & ReportFormat.Text) == ReportFormat.Text) {
				docs.Add(new TextDocument(title, filename + ".txt"));
			}

			if ((formats & ReportFormat.CSV) == ReportFormat.CSV) {
				docs.Add(new CsvDocument(title, filename + ".csv"));
			}

            if ((formats & ReportFormat.PDF) == ReportFormat.PDF) {
                docs.Add(new PdfSyviNiaDocument(title, filename + ".pdf", Analyzer.RegistrationInfo.IsRegistered ? null : Icons.Graphics["TrialWatermark"]));
            }

            // XML can be selected, including through legacy format 6, but it cannot be generated
            // here.
            if ((formats & ReportFormat.XML) == ReportFormat.XML)
            {
                throw new NotSupportedException();
            }
			
			// The adapter takes the cleaned title without the date prefix. Finish adds the prefix
			// again when it names the zip.
			return new MultiDocumentAdapter(title, docs.ToArray());
		}
		
		/// <summary>
		/// Finish with this document, this composes all the various bits that trail on from it, such as compressing
		/// or publishing.
		/// </summary>
		public void Finish(Document document, Task callingTask) {
			// Reset on every call so that a zip name left over from an earlier Finish is never
			// reused by Publish, Email or Display.
			compressedName = null;
			
			// Compression has to run first. It deletes the loose report files and sets
			// compressedName, and the steps below then act on the zip instead of those files.
			if (CompressReport) {
				try {
					compressedName = Compress(document, Analyzer.Paths["Reports"], GetDecoratedTitle(document.Title));
				} catch(Exception e) {
					callingTask.Synopsis.Add("Failed to compress report", e);

					// On failure the later steps fall back to the uncompressed files. Those files
					// may already be partly deleted if the failure came after zipping.
					compressedName = null;
				}
			}
			
			// Each step catches and records its own failure, so a publish error does not stop the
			// email or the display.
			if (EmailReport) {
				try {
					if (!Email(document, callingTask)) {
						callingTask.Synopsis.Add("Failed to email report");
					}
				} catch(Exception e) {
					callingTask.Synopsis.Add("Failed to email report", e);
				}
			}
			
			if (Publishing()) {
				try {
					if (!Publish(document, callingTask)) {
						callingTask.Synopsis.Add("Failed to publish one or more reports");
					}
				} catch(Exception e) {
					callingTask.Synopsis.Add("Failed to publish report", e);
				}
			}

			try {
				// The static tasking flag is shared by every instance. When it is set, no report
				// is opened, whatever DisplayReport says.
				if (!tasking) {
					Display(document);
				}
			} catch(Exception e) {
				callingTask.Synopsis.Add("Failed to display report", e);
			}
		}

		/// <summary>
		/// Displays a document if configured to do so.
		/// </summary>
		public bool Display(Document document) {
			// If we compressed the report, return without displaying the report.
			if (compressedName != null) {
				return true;
			}

			// A multi-format adapter is displayed by opening each of its formats. The result is
			// true only if every format succeeded.
			if (document is MultiDocumentAdapter) {
				bool success = true;
				foreach(Document d in ((MultiDocumentAdapter)document).Documents) {
					success &= Display(d);
				}
				return success;
			}
			// Checked only for single documents. Adapters always recurse first.
			if (tasking) {
				// Don't actually display the report if we are in task mode!
				return true;
			} else if(displayReport) {
				// Display the report if it was requested.
				string displayName = document.GetFilename();
				if (!File.Exists(displayName) && Publishing()) {
					displayName = Path.Combine(PublishLocation, Path.GetFileName(displayName));
				}
				Process.Start(displayName);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Whether this report template is configured to publish the report to an alternative location when
		/// generated.
		/// </summary>
		private bool Publishing() {
			// A null or empty location means publishing is turned off.
			return (PublishLocation != null) && (PublishLocation != "");
		}
		
		/// <summary>
		/// Published a report to the configured location if set.
		/// </summary>
		public bool Publish(Document document, Task callingTask) {
			if (Publishing()) {
				if (!Directory.Exists(PublishLocation)) {
					Directory.CreateDirectory(PublishLocation);
				}

				// When compressed, only the single zip is copied. Additional files are not handled
				// separately because they are already inside the archive.
				if(compressedName != null) {
					File.Copy(compressedName, Path.Combine(PublishLocation, Path.GetFileName(compressedName)), true);
					if(!RetainDefault) {
						// Delete the file at the default location.
						try {
							File.Delete(compressedName);
						} catch(Exception ex) {
							callingTask.Synopsis.Add("Failed to delete report at default location", ex);
						}
					}
					return true;
				} else {
					// Each format in the adapter is published on its own, and the result is true
					// only if all of them succeeded.
					if (document is MultiDocumentAdapter) {
						bool success = true;
						foreach (Document d in ((MultiDocumentAdapter)document).Documents) {
							success &= Publish(d, callingTask);
						}
						return success;
					}

					string filename = document.GetFilename();
					// The source directory has to be captured before the main file is deleted,
					// because additional file paths are relative to it.
					string source = Path.GetDirectoryName(filename);
					File.Copy(filename, Path.Combine(PublishLocation, Path.GetFileName(filename)), true);
					if(!RetainDefault) {
						// Delete the file at the default location.
						try {
							File.Delete(filename);
						} catch(Exception ex) {
							callingTask.Synopsis.Add("Failed to delete report at default location", ex);
						}
					}
					foreach(string additionalFile in document.GetAdditionalFiles()) {
						// Additional files keep their relative subfolder path, so the target
						// folder may need creating, for example "Report_files\x.png".
						string target = Path.Combine(PublishLocation, additionalFile);
						string targetDir = Path.GetDirectoryName(target);
						if(!Directory.Exists(targetDir)) {
							Directory.CreateDirectory(targetDir);
						}
						File.Copy(Path.Combine(source, additionalFile), target, true);
						if(!RetainDefault) {
							// Delete the file at the default location.
							try {
								File.Delete(Path.Combine(source, additionalFile));
							} catch(Exception ex) {
								callingTask.Synopsis.Add("Failed to delete report at default location: additional files.", ex);
							}
						}
					}
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Emails a document if configured to do so.
		/// </summary>
		/// <param name="document">The document to email</param>
        public bool Email(Document document) {
            return Email(document, null);
        }
		
		/// <summary>
		/// Emails a document if configured to do so.
		/// </summary>
		/// <param name="document">The document to email</param>
		/// <param name="callingTask">The task invoking the email (for reporting email send issues)</param>
		public bool Email(Document document, Task callingTask) {
			// Returns false without sending when emailing is off, email is not configured
			// globally, or there is no recipient.
			if ((!EmailReport) || (!SyviNia.Common.Email.IsConfigured) || string.IsNullOrEmpty(emailTo)) {
				// Not configured, or not set to email this report.
				return false;
			}

			bool success = true;
			if (document is MultiDocumentAdapter && compressedName == null) {
				foreach(Document d in((MultiDocumentAdapter)document).Documents) {
					success &= Email(d, callingTask);
				}
			} else {
				// When compressedName is set, the zip is attached in place of the document's own
				// file.
				string fileName = compressedName != null ? compressedName : document.GetFilename();
                string messageText = Strings.Localizer.GetFormat("ReportTask.ReportEmailBody",
                    Path.GetFileNameWithoutExtension(fileName),
                    Analyzer.AppStrings["FullName"]);

                string[] failedAddresses = new string[] {};
                System.Diagnostics.Trace.WriteLine(string.Format("Report Email Notification attempting to send",new object[] {}));
                success = SyviNia.Common.Email.Send(emailTo, emailCc, emailBcc, emailSubject,
                    messageText, new string[] { fileName }, out failedAddresses);

                // Rejected addresses only become warnings when a task was given. With the
                // one-argument overload they are only traced.
                if (callingTask != null && failedAddresses.Length > 0)
                {
                    foreach (string failedAddress in failedAddresses)
                    {
                        callingTask.Synopsis.Add("Validation failure. Email did not send to: " + failedAddress, SynopsisMessageType.Warning);
                        System.Diagnostics.Trace.WriteLine(string.Format("Report Email Notification failed to send to '{0}'", new object[] { failedAddress }));
                    }
                }
			}
			return success;
		}
		
		/// <summary>
		/// Compress a report document and it's associated files.
		/// </summary>
		private string Compress(Document document, string baseDir, string title) {
			// The zip is written to baseDir and named after the decorated title, for example
			// "Traffic" becomes "Traffic.zip".
			string target = Path.Combine(baseDir, title) + ".zip";
			string[] files = document.GetAllFiles();

			Trace.WriteLine(string.Format("Compressing report \"{0}\" to \"{1}\"", title, target));

			// Entry names are made relative to baseDir, so files in subfolders keep that folder
			// structure inside the archive.
			ZipNameTransform transform = new ZipNameTransform(baseDir);
			ZipOutputStream outStream = new ZipOutputStream(File.Create(target));
			try {
				foreach(string file in files) {
					ZipEntry entry = new ZipEntry(transform.TransformFile(file));
					outStream.PutNextEntry(entry);
					using(Stream inStream = File.OpenRead(file)) {
						StreamPipe.Pipe(inStream, outStream);
					}
				}
			} finally {
				// Closing in finally writes the zip's central directory and releases the file even
				// if one entry fails. Without this the archive is unreadable and stays locked.
				outStream.Close();
			}

			// The originals are deleted only after the archive is complete. An exception while
			// zipping leaves them in place.
			foreach(string file in files) {
				Trace.WriteLine(string.Format("Deleting \"{0}\"", file));
				File.Delete(file);
			}
            foreach (string file in files)
            {
                // The "<name>_files" content folders are deleted whole. This must come after the
                // file loop, because the folder path is derived from each file's name.
                string dir = Path.Combine(Path.GetDirectoryName(file),
                    Path.GetFileNameWithoutExtension(file) + "_files");
                if(Directory.Exists(dir)) {
                    Trace.WriteLine(string.Format("Deleting content directory \"{0}\"", dir));
                    Directory.Delete(dir, true);
                }
            }

            Trace.WriteLine(string.Format("Compression complete", title, target));

			return target;
		}

		#region Serialization
		/// <summary>
		/// Constructs a report generation settings object from the given reader.
		/// </summary>
		public ReportGenerationSettings(XmlReader reader) : this() {
			Read(reader);
		}

		/// <summary>
		/// Updates this object with the settings from the reader.
		/// </summary>
		public void Read(XmlReader reader) {
			// Reading starts at the reportGenerationSettings element and consumes its end tag. The
			// reader is left on the node after it.
			reader.ReadStartElement("reportGenerationSettings");

			// These fields are cleared first because their elements are optional. If one is
			// absent, no value from a previous Read survives.
			paramColumn = null;
			paramHaving = null;
			publishLocation = null;
			collationTag = "";

			// Every case must move the reader past its element, or this loop never ends. Unknown
			// elements are skipped for that reason.
			while (reader.NodeType != XmlNodeType.EndElement) {
				string readerName = reader.Name;
				switch (readerName) {
					case "name":
						name = XmlSupport.ReadString(reader, null);
						break;
					// The legacy single-value format maps one index to one flag. Any index outside
					// 0 to 6 falls back to MHT.
					case "format": // legacy
						switch (XmlSupport.ReadInt(reader, "format")) {
							case 0:
						formats = ReportFormat.MHT;
								break;
							case 1:
						formats = ReportFormat.LooseHtml;
								break;
							case 2:
						formats = ReportFormat.Word;
								break;
					case 3:
						formats = ReportFormat.PDF;
						break;
					case 4:
						formats = ReportFormat.Text;
						break;
					case 5:
						formats = ReportFormat.CSV;
								break;
							case 6:
						formats = ReportFormat.XML;
								break;
							default:
						formats = ReportFormat.MHT;
								break;
						}
						break;
					case "formats":
						// The stored integer is cast straight back to the flag set written by
						// Write, so combinations round-trip.
						formats = (ReportFormat)XmlSupport.ReadInt(reader, "formats");
						break;
					case "filterDefinition":
                        filter = new FilterDefinition(reader);
						break;
					case "prefixDate":
						prefixDate = XmlSupport.ReadBoolean(reader, false);
						break;
					case "displayReport":
						displayReport = XmlSupport.ReadBoolean(reader, false);
						break;
					case "compressReport":
						compressReport = XmlSupport.ReadBoolean(reader, false);
						break;
					case "makeCollatable":
						makeCollatable = XmlSupport.ReadBoolean(reader, false);
						break;
					case "collationTag":
						collationTag = XmlSupport.ReadString(reader, ""); 
						break;
					case "publishLocation":
						publishLocation = XmlSupport.ReadString(reader, null);
						break;
					case "emailReport":
						emailReport = XmlSupport.ReadBoolean(reader, false);
						break;
					case "emailTo":
						emailTo = XmlSupport.ReadString(reader, "user@example.com");
						break;
					case "emailCc":
						emailCc = XmlSupport.ReadString(reader, null);
						break;
					case "emailBcc":
						emailBcc = XmlSupport.ReadString(reader, null); 
						break;
					case "emailSubject":
                        // The default subject uses name, which is only set if the name element
                        // came earlier in the XML. Write always emits it first.
                        emailSubject = XmlSupport.ReadString(reader, "Report " + name);
						break;
					case "parameterised":
						parameterised = XmlSupport.ReadBoolean(reader, false);
						break;
					case "remember":
						remember = XmlSupport.ReadBoolean(reader, true);
						break;
					case "paramColumn":
						reader.ReadStartElement("paramColumn");
						paramColumn = new Column(reader);
						reader.ReadEndElement();
						break;
					case "paramAlias":
						paramAlias = XmlSupport.ReadString(reader, null);
						break;
					case "paramHaving":
						// The type attribute has to be read before ReadStartElement moves past the
						// start tag. The Having subtype must have a constructor that takes an
						// XmlReader.
						reader.MoveToAttribute("type");
						Type havingType = XmlSupport.GetType(reader.Value);
						reader.MoveToElement();
						reader.ReadStartElement("paramHaving");
						paramHaving = (Having)Activator.CreateInstance(havingType, new object[] { reader });
						reader.ReadEndElement();
						break;
					case "storages":
						storages.Clear();
						// An empty storages element has no end tag, so ReadEndElement must not be
						// called for it.
						if(reader.IsEmptyElement) {
							reader.ReadStartElement("storages");
						} else {
							reader.ReadStartElement("storages");
							while(reader.NodeType != XmlNodeType.EndElement) {
								if(reader.Name == "storage") {
									storages.Add(reader.ReadElementString("storage"));
								} else {
									// Stopping at a non-storage element leaves it unread.
									// ReadEndElement below then expects the storages end tag.
									break;
								}
							}
							reader.ReadEndElement();
						}
						break;
					default:
						reader.Skip();
						break;
				}
			}

			reader.ReadEndElement();
		}

		/// <summary>
		/// Writes this object to the given writer.
		/// </summary>
		public void Write(XmlWriter writer) {
			// Write emits name before emailSubject so that Read's default subject can use it.
			writer.WriteStartElement("reportGenerationSettings");

			writer.WriteElementString("name", name);
			XmlSupport.WriteElement(writer, "formats", (int)formats);
			if (filter != null) {
				filter.Write(writer);
			}
			XmlSupport.WriteElement(writer, "prefixDate", prefixDate);
			XmlSupport.WriteElement(writer, "displayReport", displayReport);
			// Left out when null, so Read's reset keeps it null and publishing stays off.
			if (publishLocation != null) {
				writer.WriteElementString("publishLocation", publishLocation);
			}
			XmlSupport.WriteElement(writer, "emailReport", emailReport);
			XmlSupport.WriteElement(writer, "compressReport", compressReport);
			XmlSupport.WriteElement(writer, "makeCollatable", makeCollatable);
			writer.WriteElementString("collationTag", collationTag);
			writer.WriteElementString("emailTo", emailTo);
			writer.WriteElementString("emailCc", emailCc);
			writer.WriteElementString("emailBcc", emailBcc);
			writer.WriteElementString("emailSubject", emailSubject);
			XmlSupport.WriteElement(writer, "parameterised", parameterised);
			XmlSupport.WriteElement(writer, "remember", remember);
			// Optional, like paramHaving below. Read leaves both null when they are absent.
			if (paramColumn != null) {
				writer.WriteStartElement("paramColumn");
				paramColumn.Write(writer);
				writer.WriteEndElement();
			}
			writer.WriteElementString("paramAlias", paramAlias);
			if (paramHaving != null) {
				writer.WriteStartElement("paramHaving");
				writer.WriteAttributeString("type", XmlSupport.GetTypeString(paramHaving.GetType()));
				paramHaving.Write(writer);
				writer.WriteEndElement();
			}

			// Always written, even with no storages, so Read clears any existing storages on load.
			writer.WriteStartElement("storages");
			foreach(string storage in storages) {
				writer.WriteElementString("storage", storage);
			}
			writer.WriteEndElement();

			writer.WriteEndElement();
		}
		#endregion

		#region ICloneable Members
		/// <summary>
		/// MemberwiseClone copies references, so each mutable member is cloned again. This stops
		/// edits to the copy from changing the original.
		/// </summary>
		public object Clone() {
			// Cast to preserve type
			ReportGenerationSettings newInstance = (ReportGenerationSettings)this.MemberwiseClone();
			newInstance.paramColumn = paramColumn == null ? null : (Column)newInstance.paramColumn.Clone();
			newInstance.paramHaving = paramHaving == null ? null : (Having)newInstance.paramHaving.Clone();
			newInstance.filter = filter == null ? null : (FilterDefinition)newInstance.filter.Clone();
			newInstance.Storages = storages == null ? null : (TaskStorages)newInstance.storages.Clone();
			return newInstance;
		}
		#endregion

		#region Tasking
		/// <summary>
		/// Global tasking flag. Report display related things must not take place when this flag is set.
		/// </summary>
		public static bool Tasking {
			get { return ReportGenerationSettings.tasking; }
			set { ReportGenerationSettings.tasking = value; }
		}
		#endregion
	}
}
