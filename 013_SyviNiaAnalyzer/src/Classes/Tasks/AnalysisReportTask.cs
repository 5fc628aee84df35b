/*
 * Runs an analysis report as a one-shot task. It resolves the template, converting a comparison
 * template into an analysis template, validates it, and executes an AnalysisSchedule once. The
 * resulting Analysis goes to AnalysisReportRenderer to write documents. A parameterised run places
 * the template's top-level nodes under a single parameter node and writes one document per
 * parameter value; otherwise one document covers the whole template. Documents can also be added
 * to collation, and Read and Write keep the template ID and generation settings as XML.
 */
namespace SyviNia.Analyzer.Classes.Tasks {
	using System;
	using System.Xml;
	using System.Diagnostics;
	using System.Drawing;
	using System.Collections.Generic;
	using System.Data;

	using SyviNia.Common;
	using SyviNia.Common.Queries;
	using SyviNia.Controls;
	using SyviNia.Database;
	using SyviNia.Loader;
	using SyviNia.Library;
	using SyviNia.Library.Documents;
	using SyviNia.Reports;
	using SyviNia.Analyzer.Resources;

	using Strings = SyviNia.Analyzer.Resources.Strings;

	public class AnalysisReportTask : ReportTask, ISyviNiaXml {

		public AnalysisReportTask() {
		}
		
		/// <summary>
		/// An instance built from XML gets its template ID and settings from Read.
		/// </summary>
		public AnalysisReportTask(XmlReader reader) {
			Read(reader);
		}
		
		public AnalysisReportTask(ReportGenerationSettings settings, TemplateID templateID) : base(settings, templateID) {
		}

		public override string Name {
			get {
				return Strings.Localizer.GetFormat("AnalysisReportTask.Name", TemplateID.DisplayName);
			}
		}

		public override string CurrentAction {
			get {
				return Strings.Localizer.GetFormat("AnalysisReportTask.CreatingReport", Title);
			}
		}

		protected override long Position {
			get {
				return 0;
			}
		}

		protected override long Size {
			get {
				return -1;
			}
		}

		public override bool IsConfigured {
			get {
				return base.IsConfigured;
			}

		}

		private QueryEngine queryEngine;
		private AnalysisSchedule schedule;

		private Localizer documentLocalizer = Analyzer.GetLocalizer("Documents");

		public override string Description(string caption) {
			return base.Description(caption);
		}

		public override void Process() {

			Analyzer.Commit();

			// Get the template.

			TemplateType templateType;

			Template genericTemplate = GlobalObject.GetTemplate(TemplateID);

			if (genericTemplate == null) {
				throw new InvalidOperationException(Strings.Localizer["AnalysisReportTask.UnableToFindTemplate"]);
			}

			// Convert a comparison report into the analysis report to extract data for.

			if (genericTemplate is ComparisonReportTemplate) {
				// A comparison template is only accepted when its first level is in use.
				// CreateComparisonAT then turns it into an analysis template, while templateType
				// keeps Comparison for the cover page.
				templateType = TemplateType.Comparison;
				ComparisonReportTemplate comrt = (ComparisonReportTemplate) genericTemplate;
				if (comrt.Level1.InUse == false) {
					throw new InvalidOperationException(Strings.Localizer["AnalysisReportTask.NoLevelsInUse"]);
				}
				genericTemplate = GlobalObject.CreateComparisonAT(comrt, Analyzer.Aliases);
			} else if (genericTemplate is AnalysisTemplate) {
				templateType = TemplateType.Analysis;
			} else {
				throw new InvalidOperationException(Strings.Localizer["AnalysisReportTask.NotAnalysisTemplate"]);
			}

			AnalysisTemplate template = (AnalysisTemplate) genericTemplate;

			if (template == null) {
				throw new InvalidOperationException(Strings.Localizer["AnalysisReportTask.UnableToFindTemplate"]);
			}

			Storage[] storages = settings.Storages.OpenAll();

			// Prepare for the query, including marking tables as including or not including tables, and marking QueryElements for deletion

			template.Validate(Analyzer.Aliases);
			MissingMemberSynopsis(storages, template);
			// For collatable reports, a warning is added for each count-distinct column in any
			// node, because those values cannot be collated.
			if (settings.MakeCollatable) {
				template.Root.DepthFirst(delegate(TreeNode node) {
					if (node is AnalysisTemplateTreeNode) {
						AnalysisTemplateTreeNode atn = (AnalysisTemplateTreeNode) node;
						if (atn.QueryDef != null) {
							foreach (Column col in atn.QueryDef.Columns) {
								if (col.Aggregate == Aggregate.CountDistinct) {
									Synopsis.Add(string.Format("The node '{0}' contains the column '{1}' which uses the count distinct aggregate. Count distinct aggregates cannot be collated. All rows in this column will contain the value 0 in your collated reports.", atn.Name, col.Display), SynopsisMessageType.Warning);
								}
							}
						}
					}
					return true;
				}
				);
			}

			// Instantiate a filter according to the current hit filter.

			string executionFilter = (Settings.Filter == null) ? "" : Settings.Filter.GetExpression();

			// A parameterised run builds a new tree. Its root copies the original root's hit
			// filter, and under it one node has a query built from the parameter settings. The
			// original top-level nodes are added under that node, so each parameter value's
			// results sit one level below it.
			if (settings.Parameterised) {
				// Parameterised.
				ParameterisedTemplateSettings pts = settings.GetParameterisedSettings();

				// Make a new root node with all the settings of the old one, and make it collatable.

				AnalysisTemplateTreeNode atnRoot = new AnalysisTemplateTreeNode();
				atnRoot.HitFilter = ((AnalysisTemplateTreeNode) template.Root).HitFilter;

				AnalysisTemplate altered = new AnalysisTemplate(template.ID, new SyviNia.Library.Tree(atnRoot, typeof(AnalysisTemplateTreeNode), (uint)int.MaxValue), template.Schema);

				// Make a new node just for parameters. (If we were doing a comparison, we'd have this node and a comparison
				// node. Since we're not, we combine them.
				AnalysisTemplateTreeNode parametersNode = new AnalysisTemplateTreeNode(atnRoot, "Parameter", pts.BuildQuery(template.Schema, null), null);

				// Add nodes from the original template to the new template.
				foreach (AnalysisTemplateTreeNode node in template.Root.Children) {
					parametersNode.Children.Add(node);
				}

				schedule = new AnalysisSchedule("Report", altered, "", "", false, storages);
				schedule.ParameterisedSettings = pts;
				dateRangeCalc = schedule.DateRangeCalc;
				// The date range calculator asks this task for dates through DateRangeNeedDate;
				// its min and max dates are stored with collation entries.
				dateRangeCalc.NeedDateCallback = new DateRangeNeedDateDelegate(this.DateRangeNeedDate);
				executionFilterInstance = (executionFilter == "") ? null : (Filter)Activator.CreateInstance(FilterCompiler.Compile(executionFilter, template.Schema));
				// Make the Analysis.
				Analysis report = (Analysis) schedule.Execute("", executionFilter);

				// Render to the document

				// Get the values parameterised over.

				ResultNodeHash parameterResult = (ResultNodeHash) report.Table[parametersNode];
				// The parameter node is a direct child of the root, so its results sit under
				// SpecialCase. The first column of each row holds one parameter value.
				AnalysisNode parameterSynthesised = (AnalysisNode) parameterResult.Table[AnalysisReportRenderer.SpecialCase];

				QueryDataTable qdt = parameterSynthesised.Element.DataTable;

				List<object> keyValues = new List<object>();

				foreach (DataRow row in qdt.Rows) {
					keyValues.Add(row[0]);
				}

				AnalysisReportRenderer arr;

				foreach (object key in keyValues) {
					// State is checked before each document, so a stop ends the run between
					// documents; the Analysis has already run in full.
					if (State != TaskState.Running) {
						return;
					}
					string title = key.ToString();
					string subtitle = Title + " (" + title + ")";
					Document doc = Settings.CreateDocument(Analyzer.Paths["Reports"], PathHelper.MakeValidFilename(subtitle), StartTime);
					doc.NeedDisplayValue = new NeedDisplayValueEventHandler(this.NeedDisplayValue);
					MakeCoverPage(doc, subtitle, templateType, storages);

					// This is the key the renderer itself builds for a single-key parameter row
					// under SpecialCase, {{value}}. It lets the render of parametersNode's
					// children find that value's results.
					FieldValues fv = new FieldValues(new object[] { new FieldValues(new object[] { key }) });

					// Perform the render on the parameter-specific node.
					arr = new AnalysisReportRenderer();
					arr.RenderAnalysisElement(doc, report, parametersNode, fv, false);
					doc.Close();

					if (settings.MakeCollatable) {
						Analyzer.Collation.Add(new ReportCollationEntry(TemplateType.Analysis, StartTime, settings.CollationTag, new StoredAnalysisReport(subtitle, template, report, fv, dateRangeCalc.MinDate, dateRangeCalc.MaxDate)));
					}
					Settings.Finish(doc, this);
				}
			} else {
				// Not parameterised.
				schedule = new AnalysisSchedule("Report", template, "", "", false, storages);
				dateRangeCalc = schedule.DateRangeCalc;
				dateRangeCalc.NeedDateCallback = new DateRangeNeedDateDelegate(this.DateRangeNeedDate);
				executionFilterInstance = (executionFilter == "") ? null : (Filter)Activator.CreateInstance(FilterCompiler.Compile(executionFilter, template.Schema));
				// Execute
				Analysis report = (Analysis) schedule.Execute("", executionFilter);
				
				// Render to the document.

				if(State != TaskState.Running) {
					return;
				}

				Document doc = Settings.CreateDocument(Analyzer.Paths["Reports"], PathHelper.MakeValidFilename(Title), StartTime);
				doc.NeedDisplayValue = new NeedDisplayValueEventHandler(this.NeedDisplayValue);
				MakeCoverPage(doc, Title, templateType, storages);
				AnalysisReportRenderer arr = new AnalysisReportRenderer();
				// Rendering starts at the root with SpecialCase, so all top-level nodes go into
				// this one document.
				arr.RenderAnalysisElement(doc, report, template.Root, AnalysisReportRenderer.SpecialCase, false);
				doc.Close();

				if (settings.MakeCollatable) {
					Analyzer.Collation.Add(new ReportCollationEntry(TemplateType.Analysis, StartTime, settings.CollationTag, new StoredAnalysisReport(Title, template, report, dateRangeCalc.MinDate, dateRangeCalc.MaxDate)));
				}
				Settings.Finish(doc, this);
			}
		}

		public override void Close() {
		}
		
		public override bool IsOneShot {
			get {
				return true;
			}
		}

		/// <summary>
		/// Stops the base task, then aborts the query engine and stops the schedule when they
		/// exist. Process checks State after execution and between documents.
		/// </summary>
		public override void Stop() {
			base.Stop();
			if (queryEngine != null) {
				queryEngine.Abort();
			}

			if (schedule != null) {
				schedule.Stop();
			}
		}

		/// <summary>
		/// TemplateID and settings are reset first, so elements missing from the XML leave them
		/// null, and Write then skips them. Unknown child elements and other nodes are skipped.
		/// </summary>
		public void Read(XmlReader reader) {
			TemplateID = null;
			settings = null;
			if (reader.IsEmptyElement) {
				reader.ReadStartElement("analysisReportTask");
				return;
			}
			reader.ReadStartElement("analysisReportTask");
			// Each case has to consume its element, by reading it into TemplateID or
			// ReportGenerationSettings or by Skip, for the loop to reach the end element.
			while (reader.NodeType != XmlNodeType.EndElement)
				switch (reader.Name) {
					case "templateID":
						TemplateID = new TemplateID(reader);
						break;
					case "reportGenerationSettings":
						settings = new ReportGenerationSettings(reader);
						break;
					default:
						reader.Skip();
						break;
				}
			reader.ReadEndElement();
		}

		/// <summary>
		/// Writes the element Read expects, leaving out the template ID or settings when they are
		/// null.
		/// </summary>
		public void Write(XmlWriter writer) {
			writer.WriteStartElement("analysisReportTask");
			if(TemplateID != null)
				TemplateID.Write(writer);
			if(settings != null)
				settings.Write(writer);
			writer.WriteEndElement();
		}
	}
}
