/*
 * Renders the results of an executed Analysis into a Document by walking an analysis template
 * tree. RenderAnalysisElement visits each child template node and looks up its result by the node
 * and by the chain of row keys leading to it. It then writes charts through AddCharts, an optional
 * table, and a section per result row, recursing with that row's key added. SpecialCase is the
 * top-level key and marks where a key chain starts. Bar charts share instance fields with the axis
 * label callback, so those fields are set before each chart is painted.
 */
namespace SyviNia.Analyzer.Classes.Tasks {
	using System;
	using System.Net;
	using System.Text;
	using System.Drawing;
	using System.Data;

	using SyviNia.Charts;

	using SyviNia.Common;
	using SyviNia.Common.Queries;
	using SyviNia.Library;
	using SyviNia.Library.Documents;
	using SyviNia.Reports;
	using SyviNia.Analyzer.Resources;

	public class AnalysisReportRenderer {

		private Localizer documentLocalizer;

		public AnalysisReportRenderer() {
			this.documentLocalizer = Analyzer.GetLocalizer("Documents");
		}

		/// <summary>
		/// Passes display-value requests straight to Analyzer.NeedDisplayValue; used below to turn
		/// key values into row section titles.
		/// </summary>
		protected void NeedDisplayValue(object sender, NeedDisplayValueEventArgs e) {
			Analyzer.NeedDisplayValue(sender, e);
		}
		
		/// <summary>
		/// These fields hold the type, table and column index of the charted column. AddCharts sets
		/// them before painting a bar chart, and the label callback reads the table and index.
		/// </summary>
		private Type verticalAxisType;
		private DataTable verticalAxisTable;
		private int verticalAxisColumn;

		private void VerticalAxis_FormatLabel(object sender, FormatLabelEventArgs e)
		{
			Analyzer.FormatLabel(e, verticalAxisTable, verticalAxisColumn);
		}

		/// <summary>
		/// The top-level lookup key is a FieldValues holding one FieldValues with a single marker
		/// string. Results for children of the root are stored under it, and RenderAnalysisElement
		/// compares against it to decide whether to start a key chain or append to one.
		/// </summary>
		private static FieldValues specialCase = new FieldValues(new object[] { new FieldValues(new object[] { "special_case" }) });

		public static FieldValues SpecialCase
		{
			get
			{
				return AnalysisReportRenderer.specialCase;
			}
		}

		/// <summary>
		/// True when each value of key1 equals the value at the same position in key2, so {a}
		/// matches {a, b} but not {b, a}. A null or empty key1 matches anything, and a key2 shorter
		/// than key1 never matches.
		/// </summary>
		private bool KeyMatch(FieldValues key1, FieldValues key2) {
			// Assume key1 is a prefix of key2.
			if (key1 == null || key1.Values.Length == 0) {
				return true;
			}
			if (key2.Values.Length < key1.Values.Length) {
				return false;
			}
			for (int i = 0; i < key1.Values.Length; i++) {
				if (!key1.Values[i].Equals(key2.Values[i])) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Builds one FieldValues per row from that row's key columns, in row order.
		/// </summary>
		private FieldValues[] GetKeyValues(QueryDataTable table) {
			int[] keyIndexes = table.Definition.GetKeyIndexes();
			FieldValues[] keyValues = new FieldValues[table.Rows.Count];
			for (int i = 0; i < table.Rows.Count; i++) {
				object[] temp = new object[keyIndexes.Length];
				for (int j = 0; j < keyIndexes.Length; j++) {
					temp[j] = table.Rows[i][keyIndexes[j]];
				}
				keyValues[i] = new FieldValues(temp);
			}
			return keyValues;
		}

		/// <summary>
		/// Joins the row's values in the given columns with ", ". DateTime values use the short
		/// date form, IPAddress values go through IPHelper.SmoothOperator, and anything else uses
		/// ToString. The trailing separator is cut off at the end, so keyColumns needs at least one
		/// entry.
		/// </summary>
		private string GetPathName(DataView view, int index, int[] keyColumns) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < keyColumns.Length; i++) {
				if (view.Table.Columns[keyColumns[i]].DataType == typeof(DateTime)) {
					sb.AppendFormat(((DateTime)view[index][keyColumns[i]]).ToShortDateString());
				} else if (view.Table.Columns[keyColumns[i]].DataType == typeof(IPAddress)) {
					// An IPAddress column can still hold DBNull, which the cast would reject, so
					// that case is appended as it is.
					if (view[index][keyColumns[i]].GetType() == typeof(IPAddress)) {
						sb.Append(IPHelper.SmoothOperator((IPAddress)view[index][keyColumns[i]]));
					} else {
						sb.Append(view[index][keyColumns[i]]);
					}
				} else {
					// Just use ToString & cross fingers!
					sb.Append(view[index][keyColumns[i]]);
				}
				sb.Append(", ");
			}
			sb.Length -= 2;
			return sb.ToString();
		}

		private string GetPathName(DataView view, int[] indexes) {
			StringBuilder sb = new StringBuilder();

			// Key columns come from the query definition; a plain DataTable gets a one-element
			// array, which names column 0.
			int[] keyColumns = (view.Table is QueryDataTable) ? ((QueryDataTable)view.Table).Definition.GetKeyIndexes() : new int[1];

			// Note that if our table has no keys that length will be zero, so we know the correct behaviour (use all columns) and can just set it appropriately

			if (keyColumns.Length == 0) {
				keyColumns = new int[view.Table.Columns.Count];
				for (int i = 0; i < keyColumns.Length; i++) keyColumns[i] = i;
			}

			// One row gives just its name; several are wrapped, e.g. rows "web, 42" and "mail, 7"
			// give "(web, 42, mail, 7)".
			if (indexes.Length == 1) {
				sb.Append(GetPathName(view, indexes[0], keyColumns));
			} else {
				sb.Append('(');
				for (int i = 0; i < indexes.Length; i++) {
					sb.Append(GetPathName(view, indexes[i], keyColumns));
					if (i < indexes.Length - 1) {
						sb.Append(", ");
					}
				}
				sb.Append(')');
			}
			return sb.ToString();
		}

		/// <summary>
		/// Writes a heading paragraph and a 600 by 400 image for each included chart setting, from
		/// the first ItemsToChart rows of the default view. It does nothing when the document takes
		/// no images, charts are off, the query has no columns, or the table has no key columns or
		/// only key columns.
		/// </summary>
		private void AddCharts(AnalysisTemplateTreeNode node, QueryDataTable table, Document document) {
			if (document.SupportsCapability(DocumentCapabilities.Images) == false) { // Can't support, eh?
				return;
			}
			if (node.ChartSettings.IncludeCharts == false || node.QueryDef.Columns.Count == 0) {
				return;
			}
			int[] keyDisplays = table.Definition.GetKeyIndexes();
			if (keyDisplays.Length == 0 || keyDisplays.Length >= table.Definition.Columns.Count) {
				return; // No results, or no organisation
			}
			DataView view = table.DefaultView;
			foreach (AggregateChart chartSetting in node.ChartSettings.AggregateCharts) {
				if (chartSetting.Include) {
					GraphSeries series = new GraphSeries(); // Always create it, because if we don't we'll just draw an empty box, which is ugly
					string chartTitle = "";
					float itemsSum = 0;
					if (chartSetting.Include) {
						// Add the elements to our grpah
						string nodeName = "";
						// The heading joins the key display names with ", ". The charted column's
						// trimmed display text is also used as the column name for the table
						// lookups below.
						string[] names = node.QueryDef.GetKeyDisplayNames();
						int n;
						if (names.Length > 0) {
							for (n = 0; n < names.Length - 1; n++) {
								nodeName += names[n] + ", ";
							}
							nodeName += names[n]; // No trailing separator
						}
						chartTitle = chartSetting.ChartColumn.Display.Trim();
						document.Paragraph(documentLocalizer.GetFormat("ChartOf", nodeName, chartTitle));
						// Each row becomes a point at x equal to its row index, labelled by its
						// key values. Numbers become floats. DateTime becomes days, i.e. ticks
						// divided by TicksPerDay, and TimeSpan becomes total seconds. Other types
						// plot 0 with an unknown-type label. Only numeric values add to itemsSum.
						for (int i = 0; i < chartSetting.ItemsToChart && i < view.Count; i++) {
							DataRow row = view[i].Row;
							string thisNodeName = GetPathName(view, new int[] { i });
							Type type = table.Columns[chartTitle].DataType;
							if (type == typeof(bool) || type == typeof(byte) || type == typeof(char) || type == typeof(decimal) || type == typeof(double) || type == typeof(short) || type == typeof(int) || type == typeof(long) || type == typeof(sbyte) || type == typeof(float) || type == typeof(ushort) || type == typeof(uint) || type == typeof(ulong)) {
								float v = Convert.ToSingle(row[chartTitle]);
								series.Add(thisNodeName, new PointF(i, v));
								itemsSum += v;
							} else if (table.Columns[chartTitle].DataType == typeof(DateTime)) {
								series.Add(thisNodeName, new PointF(i, ((DateTime)row[chartTitle]).Ticks / (float)TimeSpan.TicksPerDay));
							} else if (type == typeof(TimeSpan)) {
								series.Add(thisNodeName, new PointF(i, (float)((TimeSpan)row[chartTitle]).TotalSeconds));
							} else {
								series.Add(thisNodeName + " " + Strings.Localizer["Modules.Summary.UnknownType"], new PointF(i, 0));
							}
						}

						// Add the last element, remainder
						if (chartSetting.ChartType == ChartType.Pie && view.Count > chartSetting.ItemsToChart) {
							Type type = table.Columns[chartTitle].DataType;
							if (type == typeof(bool) || type == typeof(byte) || type == typeof(char) || type == typeof(decimal) || type == typeof(double) || type == typeof(short) || type == typeof(int) || type == typeof(long) || type == typeof(sbyte) || type == typeof(float) || type == typeof(ushort) || type == typeof(uint) || type == typeof(ulong)) {
								// Compute returns the type of the summed column, so the boxed
								// sum is converted rather than unboxed.
								float sum = Convert.ToSingle(table.Compute("SUM([" + chartTitle + "])", null));
								series.Add(Strings.Localizer["Modules.Summary.AllRemainingData"], new PointF(chartSetting.ItemsToChart, sum - itemsSum));
							}
						}
						// Colours are applied after the remainder slice is added, so that slice is
						// coloured too.
						series.Colorise(Analyzer.ChartColoriseFunc);

						// Paint the chart
						Bitmap graph = new Bitmap(600, 400);
						Graphics g = Graphics.FromImage(graph);
						GraphicsUnit gu = GraphicsUnit.Pixel;
						g.SetClip(graph.GetBounds(ref gu));
						switch (chartSetting.ChartType) {
							case ChartType.Bar:
								VerticalBarBitmap barChart = new VerticalBarBitmap();
								barChart.VerticalAxis.GridColor = Color.LightGray;
								barChart.VerticalAxis.ShowText = true;
								barChart.VerticalAxis.ShowGrid = true;
								barChart.HorizontalAxis.Font = new Font("Arial", 8);
								barChart.VerticalAxis.Font = new Font("Arial", 8);
								barChart.VerticalAxis.FormatLabel += new FormatLabelEventHandler(VerticalAxis_FormatLabel);
								barChart.Series = series;
								// These must be set before Paint, because the label handler
								// attached above reads them while painting.
								verticalAxisType = table.Columns[chartTitle].DataType;
								verticalAxisColumn = table.Columns.IndexOf(chartTitle);
								verticalAxisTable = table;
								barChart.Bitmap = graph;
								barChart.Paint(g);
								break;
							case ChartType.HorizontalBar:
								HorizontalBarBitmap horizontalBarChart = new HorizontalBarBitmap();
								horizontalBarChart.HorizontalAxis.GridColor = Color.LightGray;
								horizontalBarChart.HorizontalAxis.ShowText = true;
								horizontalBarChart.HorizontalAxis.ShowGrid = true;
								horizontalBarChart.HorizontalAxis.Font = new Font("Arial", 8);
								horizontalBarChart.VerticalAxis.Font = new Font("Arial", 8);
								horizontalBarChart.HorizontalAxis.FormatLabel += new FormatLabelEventHandler(VerticalAxis_FormatLabel);
								horizontalBarChart.Series = series;
								verticalAxisType = table.Columns[chartTitle].DataType;
								verticalAxisColumn = table.Columns.IndexOf(chartTitle);
								verticalAxisTable = table;
								horizontalBarChart.Bitmap = graph;
								horizontalBarChart.Paint(g);
								break;
							case ChartType.Pie:
								PieBitmap pieChart = new PieBitmap();
								pieChart.Series.Clear();
								pieChart.Series.Add(series);
								pieChart.SeriesIndex = 0;
								pieChart.HotSpotSize = 0;
								pieChart.UseY = true;
								pieChart.Bitmap = graph;
								pieChart.Paint(g);
								break;
							default:
								// A chart type with no case here throws rather than adding an
								// image.
								throw new InvalidOperationException("Unsupported ChartType '" + chartSetting.ChartType + "'");
						}
						document.Image(graph);
					}
				}
			}
		}

		/// <summary>
		/// Renders every child of templateNode. keyInParentAN is the key under which each child's
		/// results are stored: SpecialCase at the top level, otherwise the chain of row keys so
		/// far. For each child it writes an overview section with the description, charts and
		/// optional table. When the child has children, it adds a section with one subsection per
		/// result row, each filled by a recursive call.
		/// </summary>
		public void RenderAnalysisElement(Document document, Analysis report, AnalysisTemplateTreeNode templateNode, FieldValues keyInParentAN, bool one) {
			// Because one is reset here, every child gets its own overview section and closing
			// EndSection, whatever the caller passed.
			one = false;

			foreach (AnalysisTemplateTreeNode node in templateNode.Children) {
				if (!one) {
					document.BeginSection(documentLocalizer.GetFormat("Overview", node.Name));
				}
				if (node.Description != null) {
					document.Paragraph(node.Description);
				}

				// A query with no columns never gets a table; otherwise IncludeTableChecked
				// decides.
				if (node.QueryDef.Columns.Count == 0) {
					node.IncludeTable = false;
				} else if (node.IncludeTableChecked) {
					node.IncludeTable = true;
				} else {
					node.IncludeTable = false;
				}

				// Results are found first by template node, then by key chain; a missing level
				// writes a no-data paragraph instead.
				ResultNodeHash analysisNodes = (ResultNodeHash)report.Table[node];
				if (analysisNodes != null) {
					AnalysisNode analysisNode = (AnalysisNode)analysisNodes.Table[keyInParentAN];
					if (analysisNode != null) {
						QueryDataTable dataTable = analysisNode.Element.DataTable;

						AddCharts(node, dataTable, document);

						if (node.IncludeTable) {
							// Note that dataTable == analysisNode.Element.DataTable, but node.IncludeTable should prevent caching the attendant waste of space with an intentionally large table
							DataView view = dataTable.CreateView();
							document.Table(view, new Document.TableOptions(true, node.IncludeTableFooter, true, node.QueryDef.Columns.GetStringAggregates()));
						}

						// Note that it is safe to call this with which equals false or true
						if (!one) {
							document.EndSection();
						}

						if (node.Children.Count > 0) {
							// The title adds the Having text in parentheses when present, e.g.
							// "Hosts - (hits > 10)".
							document.BeginSection(node.Name + ((node.QueryDef.Having == null) ? "" : (" - (" + node.QueryDef.Having + ")")));
							int[] keyIndexes = dataTable.Definition.GetKeyIndexes();
							object[] keyValues = new object[keyIndexes.Length];
							DataView view = dataTable.CreateView();
							StringBuilder nameBuilder = new StringBuilder();
							// The key values of each row are gathered into one array reused for
							// all rows. Each value gets display text from NeedDisplayValue, and
							// the texts joined with ", " title the row's subsection.
							foreach (DataRowView row in view) {
								nameBuilder.Length = 0;
								int i = 0;
								foreach (int index in keyIndexes) {
									keyValues[i++] = row.Row[index];
									NeedDisplayValueEventArgs argument = new NeedDisplayValueEventArgs(index, row.Row[index]);
									NeedDisplayValue(view, argument);
									nameBuilder.Append(argument.Text + ", ");
								}
								// No key columns give an empty title with no separator to trim.
								if (nameBuilder.Length > 0) {
									nameBuilder.Length -= 2;
								}
								document.BeginSection(nameBuilder.ToString());
								FieldValues temp = new FieldValues(keyValues);
								// At the top level the row key is wrapped on its own, e.g.
								// {{web}`; deeper down it is added to the parent chain by
								// GetCopyOfValuesAppended. The lookup in the recursive call only
								// finds results stored under this same shape.
								FieldValues newKey = (keyInParentAN.Equals(AnalysisReportRenderer.specialCase)) ? new FieldValues(new object[] { temp }) : keyInParentAN.GetCopyOfValuesAppended(temp);
								RenderAnalysisElement(document, report, node, newKey, false);
								document.EndSection();
							}
							document.EndSection();
						}
					} else { // analysisNode == null
						document.Paragraph(Strings.Localizer["ReportTask.NoDataHere"]);
						document.EndSection();
					}
				} else { // analysisNodes == null
					document.Paragraph(Strings.Localizer["ReportTask.NoDataHere"]);
					if (!one) {
						document.EndSection();
					}
				}
			}
		}
	}
}
