/*
 * Collates a range of stored reports into one analysis or trend report and publishes it to one or
 * more web module servers. It can also email a link to permitted people. Process first resolves
 * and connects every configured server, then picks reports by date range and loads them. It hands
 * them to the collator that matches the first report's template type, then uploads the result to
 * each server in turn. A failed upload or an unreachable server saves the report through
 * StoredToPublishLater instead. Settings drive every step, are read from and written to XML
 * through Read and Write, and currentAction names the step under way.
 */
using System;
using System.Xml;
using System.Diagnostics;
using System.CodeDom.Compiler;
using SyviNia.Controls;
using SyviNia.Common;
using static SyviNia.Common.Organization;
using SyviNia.Reports;
using SyviNia.Library;
using SyviNia.Analyzer.VantageWebModule;
using Access = SyviNia.Common.Organization.Access;

namespace SyviNia.Analyzer.Classes.Tasks
{
	public class WebModulePublishCollatedReportTask : Task, ISyviNiaXml
	{
		private WebModulePublishCollatedReportSettings settings;
		string currentAction;

		public WebModulePublishCollatedReportTask()
		{
			settings = new WebModulePublishCollatedReportSettings();
		}

		/// <summary>
		/// settings is only assigned if Read meets a WebModulePublishCollatedReportSettings child
		/// element.
		/// </summary>
		public WebModulePublishCollatedReportTask(XmlReader reader)
		{
			Read(reader);
		}

		public WebModulePublishCollatedReportSettings Settings
		{
			get { return settings; }
			set { settings = value; }
		}

		public override bool IsOneShot { get { return true; } }

		public override string Name
		{
			get { return "Publish Collated Report"; }
		}

		public override string ImageName { get { return "ModuleWebModule"; } }

		/// <summary>
		/// Requires a non-empty tag and template and at least one server name; Process reads
		/// Servers.Length directly and relies on this check having passed.
		/// </summary>
		public override bool IsConfigured
		{
			get
			{
				return
					settings.CollationSettings.Tag != "" &&
					settings.CollationSettings.Template != "" &&
					settings.Servers != null &&
					settings.Servers.Length != 0;
			}
		}

		/// <summary>
		/// Builds a one-line summary: with a relative count of 1 the unit gets no plural "s", while
		/// a count of 3 gives "from the last 3 &lt;unit&gt;s". Range modes other than Absolute and
		/// Relative add no range text.
		/// </summary>
		public override string Description(string caption)
		{
			var result = string.Format(
				"Collate reports tagged '{0}' " + 
				"from template '{1}' as '{2}'",
				settings.CollationSettings.Tag,
				settings.CollationSettings.Template,
				settings.Title
				);

			switch (settings.CollationSettings.RangeMode)
			{
				case CollationRangeMode.Absolute:
					result += string.Format(
						" between {0:d} and {1:d}",
						settings.CollationSettings.AbsoluteStart,
						settings.CollationSettings.AbsoluteEnd
						);

					break;

				case CollationRangeMode.Relative:
					result += string.Format(
						" from the last {0:n0} {1}{2}{3}",
						settings.CollationSettings.RelativeCount,
						settings.CollationSettings.RelativeUnit,
						settings.CollationSettings.RelativeCount == 1 ? "" : "s",
						settings.CollationSettings.RelativeIncludeCurrent ? " including current" : ""
						);

					break;
			}

			result += " and publish to " + string.Join(", ", settings.Servers);

			return result;
		}
		public override string CurrentAction
		{
			get { return currentAction;  }
		}
		/// <summary>
		/// Clones the source's settings so later edits to either task don't reach the other; a
		/// source of another task type makes the cast throw.
		/// </summary>
		public override void Assign(Task source)
		{
			settings = (WebModulePublishCollatedReportSettings)((WebModulePublishCollatedReportTask)source).Settings.Clone();
		}
		public override void Open()
		{
			currentAction = "";
		}
        /// <summary>
        /// Replaces the placeholders literally and case-sensitively; text without them comes back
        /// unchanged.
        /// </summary>
        private string AdjustEmail(string input, string reportName, string reportUrl, string reportAttributed)
        {
            input = input.Replace("%name%", reportName);
            input = input.Replace("%url%", reportUrl);
            input = input.Replace("%attributed%", reportAttributed);
            return input;
        }
        /// <summary>
        /// Sends only when settings.Notify is on, and only to people whose "Web Module" permission
        /// resolves to Allow and whose email is not blank. A failed send is recorded in Synopsis
        /// and the loop moves on to the next person.
        /// </summary>
        private void Notify(WebModuleClient webModule, Person[] people, string reportName, string reportUrl, string reportAttributed)
        {
            if (settings.Notify)
            {
                Trace.WriteLine("Email notifications are set to ON");
                // send notification out
                foreach (Person person in people)
                {
                    PermissionMode pm = webModule.Permissions[Analyzer.Organization, person, "Web Module"];
                    if (pm == PermissionMode.Allow)
                    {
                       
                        string email = person.Email;
                        if (email != "")
                        {
                            var subject = AdjustEmail(settings.NotifySubject, reportName, reportUrl, reportAttributed);

                            // The subject receives the raw attributed string, while the body gets
                            // the display path of the matching entity, or "Everybody" when no
                            // entity matches.
                            var entity = Analyzer.Organization.ByQualified(reportAttributed);
                            var body = AdjustEmail(settings.NotifyBody, reportName, reportUrl, entity != null ? entity.DisplayPath : "Everybody");
                            Trace.WriteLine("Email Notification attempting to send to '" + email +"'");
                            if (!Email.Send(email, subject, body))
                            {
                                Synopsis.Add("Unable to send notification message to " + email, SynopsisMessageType.Error);
                                Trace.WriteLine("Email Notification failed to send to '" + email + "'");
                            }
                            else
                            {
                                Trace.WriteLine("Email Notification has been sent to '" + email + "'");
                            }
                        }
                    }
                }
            }
        }
		public override void Process()
		{
			currentAction = "Connecting to Web Module";

			// Holds one client per configured server name, in the same order. An unknown name
			// throws before any report is loaded or published.
			WebModuleClient[] webModules = new WebModuleClient[settings.Servers.Length];

			for (var i = 0; i < webModules.Length; i++)
			{
				webModules[i] = Analyzer.WebModuleServers.Find(settings.Servers[i]);

				if (webModules[i] == null)
					throw new InvalidOperationException(Resources.Strings.Localizer.GetFormat("WebModulePublishTask.ServerDoesNotExist", settings.Servers[i]));

				if (!webModules[i].Connected)
					webModules[i].Connect();
			}

			currentAction = "Determining reports for inclusion";

			// find the list of reports that we need to collate

			var refs = CollationSupport.ReportsByRange(StartTime, settings.CollationSettings);

			// When nothing matches the range the method returns early, so the commit loop at the
			// end never runs for servers that are already connected.
			if (refs.Length == 0)
			{
				Synopsis.Add("No collatable reports matched the specified date range.", SynopsisMessageType.Error);

				return;
			}

			DateTime start, end;

			// The span covering all matched reports becomes the start and end of the published
			// report.
			CollationSupport.ExpandDateRange(refs, out start, out end);

			// load the reports in

			currentAction = "Loading reports";
			
			// Every matched report is loaded into memory before collation begins.
			var stored = new StoredReport[refs.Length];

			for (var i = 0; i < refs.Length; i++)
				stored[i] = refs[i].LoadReport();

			// delegate the processing according to the type of 
			// report that is being collated

			switch (refs[0].Type)
			{
				// The first report's type picks the branch. Every loaded report is then cast to
				// that branch's stored type, so a report of any other type makes the cast throw.
				case TemplateType.Analysis:
				{
					var sar = new StoredAnalysisReport[stored.Length];

					for (var i = 0; i < stored.Length; i++)
						sar[i] = (StoredAnalysisReport)stored[i];

					var collator = new AnalysisCollator(this, refs, sar);

					currentAction = "Collating reports";

					collator.Collate();

					currentAction = "Publishing report";

					// publish the report into the previously found webmodule(s)

					var denormalized = ParamString.Format(StartTime, settings.Title);
				
					// The title is expanded by ParamString.Format against StartTime. The result
					// serves as the report name for the upload, error messages, pending storage
					// and notifications.
					var report = new StoredAnalysisReport(
						denormalized,
						collator.Template,
						collator.Report,
						start,
						end);

					foreach (var webModule in webModules)
					{
						currentAction = string.Format("Publishing report to {0}", webModule.Server);

						if (webModule.EnsureConnection())
						{
							// id stays Guid.Empty when CreateReport throws, so notifications go
							// out only after the server has created the report.
							var id = Guid.Empty;

							try
							{
								id = webModule.Service.CreateReport(
									denormalized,
									ReportType.Analysis,
									settings.Access.ToWebModuleAccess(),
									settings.Attributed,
									WebModuleHelper.Upload(webModule, report));
							}
							catch (Exception exception)
							{
								// The error is recorded and the report is queued for this server
								// alone; the loop then continues with the remaining servers.
								Synopsis.Add(string.Format("Error while publishing report '{0}'", denormalized), exception);
                                Trace.WriteLine(String.Format("Error while publishing report '{0}': {1}", denormalized, exception));

                                // Store for later
                                StoreToPublishLater(denormalized, ReportType.Analysis, settings.Access, settings.Attributed, report, webModule.Server);
                            }
                            if (id != Guid.Empty)
                            {
                                // Recipients come from the organization's people matching the
                                // attributed entity and the access setting; the URL points at the
                                // newly created report.
                                this.Notify(webModule, Analyzer.Organization.ByAccess(settings.Attributed, settings.Access), denormalized, webModule.GetReportUrl(id), settings.Attributed);
                            }
                        }
						else
                        {
                            // When the connection can't be re-established, the report is queued
                            // just as it is on an upload error.
                            WebModuleHelper.AddSynopsisLostConnection(Synopsis, webModule);
                            // Store for later
                            StoreToPublishLater(denormalized, ReportType.Analysis, settings.Access, settings.Attributed, report, webModule.Server);
                        }
                    }

					break;
				}

				// Follows the analysis branch step for step, using the trend collator and trend
				// report type.
				case TemplateType.Trend:
				{
					var str = new StoredTrendReport[stored.Length];

					for (var i = 0; i < stored.Length; i++)
						str[i] = (StoredTrendReport)stored[i];

					var collator = new TrendCollator(this, refs, str);

					collator.Collate();

					currentAction = "Publishing report";

					// publish the report into the previously found webmodule(s)

					var denormalized = ParamString.Format(StartTime, settings.Title);

					var report = new StoredTrendReport(
						denormalized,
						collator.Template.ID,
						collator.Report,
						collator.Report,
						start,
						end);

					foreach (var webModule in webModules)
					{
						currentAction = string.Format("Publishing report to {0}", webModule.Server);

						if (webModule.EnsureConnection())
						{
							var id = Guid.Empty;

							try
							{
								id = webModule.Service.CreateReport(
									denormalized,
									ReportType.Trend,
									settings.Access.ToWebModuleAccess(),
									settings.Attributed,
									WebModuleHelper.Upload(webModule, report));
							}
							catch (Exception e)
							{
								Synopsis.Add(string.Format("Error while publishing report '{0}'", denormalized), e);
                                Trace.WriteLine(String.Format("Error while publishing report '{0}': {1}", denormalized, e));

                                // Store for later
                                StoreToPublishLater(denormalized, ReportType.Trend, settings.Access, settings.Attributed, report, webModule.Server);
                            }
                            if (id != Guid.Empty)
                            {
                                this.Notify(webModule, Analyzer.Organization.ByAccess(settings.Attributed, settings.Access), denormalized, webModule.GetReportUrl(id), settings.Attributed);
                            }
						}
						else
						{
                            WebModuleHelper.AddSynopsisLostConnection(Synopsis, webModule);
                            // Store for later
                            StoreToPublishLater(denormalized, ReportType.Trend, settings.Access, settings.Attributed, report, webModule.Server);
                        }
                    }
					
					break;
				}

				// Unsupported types publish nothing, but the commit loop below still runs for
				// every server.
				default:
					Synopsis.Add("Unsupported template type for report collation: " + refs[0].Type.ToString());

					break;
			}

            // Commits run on every server after every branch, including servers whose upload
            // failed. ServiceAvailable gates each call, and an exception is recorded so that the
            // remaining servers still commit.
            foreach (WebModuleClient webModule in webModules)
            {
                currentAction = "Committing web module settings for " + webModule.Server;

                try
                {
                    if (webModule.ServiceAvailable)
                        webModule.Service.CommitAll();
                }
                catch (System.Exception exception)
                {
                    Synopsis.Add(String.Format("Could not commit web module settings for '{0}': {1}", webModule, exception.Message), SynopsisMessageType.Error);
                    Trace.WriteLine(String.Format("Error while commiting web module settings for '{0}': {1}", webModule, exception.ToString()));
                }
            }
		}
		public override void Close()
		{
			currentAction = "";
		}

        /// <summary>
        /// Passes the notification subject, body and flag along with the report, so the later
        /// publish keeps the same notification settings.
        /// </summary>
        private void StoreToPublishLater(string reportName, VantageWebModule.ReportType rtype, Access access, string attributes, StoredReport report, string webmodule)
        {
            Synopsis.Add("Storing report for later publication");
            StoredToPublishLater ct = new StoredToPublishLater();
            ct.SavePendingStoredReport(reportName, rtype, access, attributes, settings.NotifySubject, settings.NotifyBody, report, webmodule, settings.Notify);
        }
		
		#region ISyviNiaXml Members

		/// <summary>
		/// Reads children until the closing element, skipping unknown ones; if a settings element
		/// appears more than once, the last one wins.
		/// </summary>
		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("WebModulePublishCollatedReportTask");

			// Each branch must advance the reader past the current node, or this loop would never
			// reach the end element.
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "WebModulePublishCollatedReportSettings":
						settings = new WebModulePublishCollatedReportSettings(reader);
						break;

					default:
						reader.Skip();
						break;
				}
			}

			reader.ReadEndElement();
		}

		/// <summary>
		/// Writes only the settings inside the wrapper element, which is the shape Read expects.
		/// </summary>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("WebModulePublishCollatedReportTask");
			Settings.Write(writer);
			writer.WriteEndElement();
		}

		#endregion
	}
}
