/*
 * Produces a trend report as a report task. It finds the template and opens the configured
 * storages, then runs a TrendReportSchedule once with the settings' filter. A parameterised run
 * writes one document per element key; otherwise it writes a single document. Each document gets a
 * cover page and is rendered by TrendReportRenderer, and it can be added to the collation. Stop
 * forwards to the running schedule, and Read and Write keep the template ID and settings in a
 * trendReportTask XML element.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;
using SyviNia.Library.Documents;
using SyviNia.Charts;
using SyviNia.Reports;
using SyviNia.Database;

using SyviNia.Analyzer.Resources;

namespace SyviNia.Analyzer.Classes.Tasks
{
	public class TrendReportTask
	    : ReportTask, ISyviNiaXml
	{
		private Localizer documentLocalizer = Analyzer.GetLocalizer("Documents");

		#region Construction

		public TrendReportTask()
		{
		}

		/// <summary>
		/// Builds the task from a trendReportTask element; see Read.
		/// </summary>
		public TrendReportTask(XmlReader reader)
		{
			Read(reader);
		}

		public TrendReportTask(ReportGenerationSettings settings, TemplateID templateID)
			: base( settings, templateID )
		{
		}

		#endregion

		#region Overrides

		#region Properties

		public override string Name
		{
			get
			{
				return Strings.Localizer.GetFormat("TrendReportTask.Name", TemplateID.DisplayName);
			}
		}

		public override string CurrentAction
		{
			get
			{
				return Strings.Localizer.GetFormat("TrendReportTask.CreatingReport", Title);
			}
		}

		public override bool IsConfigured
		{
			get
			{
				return base.IsConfigured;
			}
		}

		/// <summary>
		/// Description of the report task.
		/// </summary>
		/// <param name="caption">The caption</param>
		/// <returns>The description</returns>
		public override string Description( string caption )
		{
			return base.Description(caption);
		}

		#endregion

		/// <summary>
		/// Held in a field so Stop can halt a schedule that is still running.
		/// </summary>
		SyviNia.Reports.TrendReportSchedule schedule;
		QueryEngine queryEngine;

		public override void Process()
		{
			#region Only run one task at a time

			Analyzer.Commit();

			#endregion

			#region Ensure Schedule is Configured Correctly

			TrendReportTemplate template = GlobalObject.GetTrendReportTemplate(TemplateID);
			// A template ID with no matching template stops the task before any storage is opened.
			if( template == null )
			{
				throw new InvalidOperationException( Strings.Localizer["AnalysisReportTask.UnableToFindTemplate"] );
			}

			SyviNia.Database.Storage[] storages = settings.Storages.OpenAll(this);

			#endregion

			#region Run Queries

			// Validates the template against the analyzer's aliases before any query runs.
			template.Validate( Analyzer.Aliases );

			MissingMemberSynopsis(storages, template);

			schedule = new TrendReportSchedule(
				"Report",
				template == null ? null : template.ID,
				"",
				"",
				false,
				storages);

			schedule.ParameterisedSettings = settings.GetParameterisedSettings();
			// The date-range calculator asks DateRangeNeedDate for dates it cannot work out
			// itself; its range is stored with any collation entry.
			dateRangeCalc = schedule.DateRangeCalc;
			dateRangeCalc.NeedDateCallback = new DateRangeNeedDateDelegate(DateRangeNeedDate);
			
			// With no filter set, the query runs with an empty expression.
			string filter = Settings.Filter == null ? "" : Settings.Filter.GetExpression();

			if (settings.Parameterised && schedule.ParameterisedSettings != null )
			{
				TrendReport trendReport = (TrendReport)schedule.Execute("", filter);

				foreach (object key in trendReport.Elements.Keys)
				{
					// Checked before each document, so Stop ends the run between keys while a
					// document already started is still completed.
					if (State != TaskState.Running) return;

					string keyString = key.ToString();
					// Each document's title and file name carry its key so the per-key files are
					// distinct.
					string pagedTitle = Title + " (" + keyString + ")";
					Document document = Settings.CreateDocument(Analyzer.Paths["Reports"], PathHelper.MakeValidFilename(pagedTitle), StartTime);
					document.NeedDisplayValue = new NeedDisplayValueEventHandler(NeedDisplayValue);
					MakeCoverPage(document, pagedTitle, TemplateType.TrendReport, storages);
					TrendReportRenderer renderer = new TrendReportRenderer(Synopsis, settings.Storages.ToString());
					renderer.RenderTrendReport(template, trendReport.Elements[key], document);
					document.Close();

					if (settings.MakeCollatable)
					{
						// The collation entry keeps the whole report plus the key and date range
						// this document covered.
						Analyzer.Collation.Add(new ReportCollationEntry(TemplateType.TrendReport, StartTime, settings.CollationTag, new StoredTrendReport(
							pagedTitle, template.ID, trendReport, key, dateRangeCalc.MinDate, dateRangeCalc.MaxDate)));
					}

					Settings.Finish(document, this);
				}
			}
			else
			{
				// Run state is checked only after the query finishes.
				TrendReport trendReport = (TrendReport)schedule.Execute("", filter);

				if (State != TaskState.Running) return;

				Document document = Settings.CreateDocument(Analyzer.Paths["Reports"], PathHelper.MakeValidFilename(Title), StartTime);
				document.NeedDisplayValue = new NeedDisplayValueEventHandler(NeedDisplayValue);
				MakeCoverPage(document, Title, TemplateType.TrendReport, storages);
				TrendReportRenderer renderer = new TrendReportRenderer(Synopsis, settings.Storages.ToString());
				// Without parameters, the report object itself is the key of its single element
				// set.
				renderer.RenderTrendReport(template, trendReport.Elements[trendReport], document);
				document.Close();

				if (settings.MakeCollatable)
				{
					Analyzer.Collation.Add(new ReportCollationEntry(TemplateType.TrendReport, StartTime, settings.CollationTag, new StoredTrendReport(
						Title, template.ID, trendReport, trendReport, dateRangeCalc.MinDate, dateRangeCalc.MaxDate)));
				}

				Settings.Finish(document, this);
			}

			#endregion
		}

		public override void Close()
		{
		}

		/// <summary>
		/// The scheduler should recognise this as a one-shot task
		/// </summary>
		public override bool IsOneShot
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region Subtask Control Methods

		/// <summary>
		/// Aborts the query engine and the schedule if they exist, after the base stop.
		/// </summary>
		public override void Stop()
		{
			base.Stop();

			if (queryEngine != null)
			{
				queryEngine.Abort();
			}
			if (schedule != null)
			{
				schedule.Stop();
			}
		}

		#endregion

		#region XML Serialisation

		/// <summary>
		/// Clears TemplateID and settings first, so a child element missing from the XML leaves
		/// that member null. An empty element is consumed and nothing else is read.
		/// </summary>
		public void Read(XmlReader reader)
		{
			TemplateID = null;
			settings = null;

			if( reader.IsEmptyElement )
			{
				reader.ReadStartElement( "trendReportTask" );
				return;
			}

			reader.ReadStartElement( "trendReportTask" );

			// Unrecognised child elements and other nodes match no case and are skipped.
			while( reader.NodeType != XmlNodeType.EndElement )
			{
				switch( reader.Name )
				{
					case "templateID":
						TemplateID = new TemplateID( reader );
						break;
					case "reportGenerationSettings":
						settings = new ReportGenerationSettings( reader );
						break;
					default:
						reader.Skip();
						break;
				}
			}

			// Consumes the closing trendReportTask tag, leaving the reader past this element.
			reader.ReadEndElement();
		}

		/// <summary>
		/// Writes only the members that are set, in the form Read accepts.
		/// </summary>
		public void Write(XmlWriter writer)
		{
		    writer.WriteStartElement( "trendReportTask" );

			if( TemplateID != null )
			{
				TemplateID.Write( writer );
			}

			if( settings != null )
			{
				settings.Write( writer );
			}

		    writer.WriteEndElement();
		}

		#endregion
	}
}
