/*
 * Turns the query tables of a trend report into sections of a Document, one per template element.
 * RenderTrendReport groups each element's rows into graph series, keyed first by series ID and
 * then by checked aggregate column. It then pads every series with zero points across the
 * element's shared time-index range and optionally adds average or least-squares trend lines.
 * Finally it paints the chart into a bitmap and writes a table. The trend series are removed again
 * before the table is written, so tables hold only data series. The spygraph field keeps the graph
 * from the latest render so the label formatter can fall back to its series.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using SyviNia.Analyzer.Resources;
using SyviNia.Charts;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;
using SyviNia.Library.Documents;
using SyviNia.Reports;

namespace SyviNia.Analyzer.Classes.Tasks
{

	public class TrendReportRenderer
	{
		#region Private Data

		/// <summary>
		/// Supplies the "TrendOf" paragraph text used when all series of an aggregate share one
		/// chart.
		/// </summary>
		private Localizer documentLocalizer;
		/// <summary>
		/// Set by RenderTrendReport and reused for every chart it paints; gsc_FormatLabel reads its
		/// Series when the event sender is not a GraphSeriesCollection.
		/// </summary>
		private SpyGraph spygraph;
		private Synopsis synopsis;
		private string storageString;

		public TrendReportRenderer(Synopsis synopsis, string storageString)
		{
			this.documentLocalizer = Analyzer.GetLocalizer("Documents");
			this.synopsis = synopsis;
			this.storageString = storageString;
		}

		#endregion

		#region Graph Display

		/// <summary>
		/// Picks the label format from the Member that was stored in the series' Data when it was
		/// built. Byte-size members are shown as sizes. DateTime and TimeSpan values are tick
		/// counts: under 10,000,000 ticks (one second) they print as seconds, so 5,000,000 becomes
		/// "0.500", and larger values go through Metrics.ToTime. Everything else is a grouped
		/// integer.
		/// </summary>
		void gsc_FormatLabel(object sender, FormatLabelEventArgs e)
		{
			GraphSeriesCollection gsc = sender as GraphSeriesCollection;
			if (gsc == null)
			{
				gsc = spygraph.Series;
			}
			Member member = gsc[e.Column].Data as Member;
			if (member != null && member.IsByteSize)
				e.Label = Metrics.ToSize((long)e.Value);
			else if (member != null && (member.Type == typeof(DateTime) || member.Type == typeof(TimeSpan)))
				if (e.Value == 0)
					e.Label = "0";
				else if (e.Value < 10000000)
					e.Label = (e.Value / 10000000f).ToString("n3");
				else
					e.Label = Metrics.ToTime(new TimeSpan((long)e.Value));
			else
				e.Label = e.Value.ToString("n0");

		}

		/// <summary>
		/// Gives the series-ID phrase for the shared-chart "TrendOf" paragraph: a fixed
		/// organization title when the element groups by organization, otherwise a format naming
		/// the series column.
		/// </summary>
		private string GetSeriesIDTitle(TrendReportTemplateElement templateElement)
		{
			string seriesIDTitle;

			if (templateElement.SeriesIDColumnDisplay.CompareTo(GlobalObject.Organization) == 0)
			{
				seriesIDTitle = Strings.Localizer["TrendReportTask.TheOrganization"];
			}
			else
			{
				seriesIDTitle = Strings.Localizer.GetFormat("TrendReportTask.AllSeriesValues", templateElement.SeriesIDColumnDisplay);
			}
			return seriesIDTitle;
		}

		/// <summary>
		/// Trend types other than Average and Linear add nothing to the collection.
		/// </summary>
		private void AddTrendSerieses(TrendReportTemplateElement templateElement, GraphSeriesCollection seriesCollection)
		{
			switch (templateElement.TrendType)
			{
				case TrendType.Average:
					AddAverageTrends(templateElement, seriesCollection);
					break;
				case TrendType.Linear:
					AddLinearTrends(templateElement, seriesCollection);
					break;
			}
		}

		/// <summary>
		/// Average trends are drawn by the graph itself from this flag; no extra series is added.
		/// </summary>
		private void AddAverageTrends(TrendReportTemplateElement templateElement, GraphSeriesCollection seriesCollection)
		{
			foreach (GraphSeries series in seriesCollection)
				series.ShowAverage = true;
		}

		/// <summary>
		/// Fits a least-squares line to each series, with x as seconds since DateTime.MinValue and
		/// y as the point value. Every line spans the earliest to latest time found across all
		/// series, so the lines line up on the chart. Example: points (x=0, y=1) and (x=1, y=3)
		/// give sumX 1, sumY 4, sumXY 3, sumXX 1, so m = (2·3 − 1·4)/(2·1 − 1) = 2 and c = (4 −
		/// 2·1)/2 = 1.
		/// </summary>
		private void AddLinearTrends(TrendReportTemplateElement templateElement, GraphSeriesCollection seriesCollection)
		{
			if (seriesCollection.Count == 0)
				return;

			// Calculate The Ranges
			DateTime minTime = seriesCollection[0][0].Time;
			DateTime maxTime = seriesCollection[0][0].Time;
			foreach (GraphSeries s in seriesCollection)
			{
				foreach (GraphPoint gp in s)
				{
					if (minTime > gp.Time)
						minTime = gp.Time;

					if (maxTime < gp.Time)
						maxTime = gp.Time;
				}
			}

			// Calculate The Lines
			GraphSeriesCollection linearSeriesCollection = new GraphSeriesCollection();
			foreach (GraphSeries series in seriesCollection)
			{
				double sumX = 0.0;
				double sumY = 0.0;
				double sumXY = 0.0;
				double sumXX = 0.0;
				double sumYY = 0.0;
				int count = 0;

				foreach (GraphPoint p in series)
				{
					double x = p.Time.Ticks / (double)TimeSpan.TicksPerSecond;

					sumX += x;
					sumY += p.Location.Y;
					sumXY += x * p.Location.Y;
					sumXX += x * x;
					sumYY += p.Location.Y * p.Location.Y;
					count++;

					if (minTime > p.Time)
						minTime = p.Time;

					if (maxTime < p.Time)
						maxTime = p.Time;
				}

				// A slope needs at least two points.
				if (count <= 1)
					break;

				double m = (count * sumXY - sumX * sumY) / (count * sumXX - sumX * sumX);
				double c = (sumY - m * sumX) / count;

				// Evaluates the fitted line at the shared minimum and maximum times to get the two
				// end values of the drawn segment.
				AddTrendLine(templateElement, linearSeriesCollection, minTime, maxTime, (float)(m * minTime.Ticks / TimeSpan.TicksPerSecond + c), (float)(m * maxTime.Ticks / TimeSpan.TicksPerSecond + c), series.ForeColor);
			}

			foreach (GraphSeries series in linearSeriesCollection)
			{
				seriesCollection.Add(series);
			}
		}

		/// <summary>
		/// Widens the segment by Backwards and Forwards counts of the template's time unit; units
		/// not listed here leave it unextended. The line through the two known ends is recomputed
		/// in hours and evaluated at the widened times.
		/// </summary>
		private void AddTrendLine(TrendReportTemplateElement templateElement, GraphSeriesCollection seriesCollection, DateTime minTime, DateTime maxTime, float minY, float maxY, Color color)
		{
			DateTime extendMinTime = minTime;
			DateTime extendMaxTime = maxTime;
			switch (templateElement.TimeUnit)
			{
				case TrendTimeUnit.Year:
					extendMinTime = minTime.AddYears(-templateElement.Backwards);
					extendMaxTime = maxTime.AddYears(templateElement.Forwards);
					break;
				case TrendTimeUnit.Month:
					extendMinTime = minTime.AddMonths(-templateElement.Backwards);
					extendMaxTime = maxTime.AddMonths(templateElement.Forwards);
					break;
				case TrendTimeUnit.Day:
					extendMinTime = minTime - new TimeSpan(templateElement.Backwards, 0, 0, 0);
					extendMaxTime = maxTime + new TimeSpan(templateElement.Forwards, 0, 0, 0);
					break;
				case TrendTimeUnit.Hour:
					extendMinTime = minTime - new TimeSpan(0, templateElement.Backwards, 0, 0);
					extendMaxTime = maxTime + new TimeSpan(0, templateElement.Forwards, 0, 0);
					break;
				case TrendTimeUnit.Minute:
					extendMinTime = minTime - new TimeSpan(0, 0, templateElement.Backwards, 0);
					extendMaxTime = maxTime + new TimeSpan(0, 0, templateElement.Forwards, 0);
					break;
			}
			// The returned pair is used below as slope (One) and intercept (Two) over hours since
			// DateTime.MinValue, fitted through the max and min end points.
			TwoFloats l = SpyGraph.ExplicitVector((float)(maxTime - DateTime.MinValue).TotalHours, (float)(minTime - DateTime.MinValue).TotalHours, maxY, minY);
			float minExtendY = (l.One * (float)(extendMinTime - DateTime.MinValue).TotalHours) + l.Two;
			float maxExtendY = (l.One * (float)(extendMaxTime - DateTime.MinValue).TotalHours) + l.Two;
			// A projected value below zero is clamped to 0, and the end time is moved to where the
			// line crosses zero: −Two/One hours, times 36,000,000,000 ticks per hour.
			if (minExtendY < 0)
			{
				minExtendY = 0;
				extendMinTime = new DateTime((long)(-l.Two / l.One * 36000000000.0f));
			}
			if (maxExtendY < 0)
			{
				maxExtendY = 0;
				extendMaxTime = new DateTime((long)(-l.Two / l.One * 36000000000.0f));
			}

			// The trend line is a thin dashed line with no points, shading or average, so it stays
			// apart from the data series it follows.
			GraphSeries gs = new GraphSeries();

			gs.DashStyle = DashStyle.Dash;
			gs.ForeColor = color;
			gs.LineWidth = 1;
			gs.ShadeUnder = false;
			gs.ShowAverage = false;
			gs.ShowPoints = false;
			gs.Smooth = false;

			// Only the Y values matter here; each point's position in time comes from the Time set
			// just after.
			gs.Add(new PointF(0, minExtendY));
			gs.Add(new PointF(0, maxExtendY));
			gs[0].Time = extendMinTime;
			gs[1].Time = extendMaxTime;

			seriesCollection.Add(gs);
		}

		#endregion

		#region Rendering to a Document

		/// <summary>
		/// Orders points by the long time index held in their Data; if either point lacks one, the
		/// pair compares as equal.
		/// </summary>
		internal class GraphTimeSorter : IComparer
		{
			public int Compare(object x, object y)
			{
				if ((!(x is GraphPoint)) || (!(((GraphPoint)x).Data is long)) ||
					(!(y is GraphPoint)) || (!(((GraphPoint)y).Data is long)))
					return 0;

				else return (int)(((long)((GraphPoint)x).Data) - ((long)((GraphPoint)y).Data));
			}
		}

		/// <summary>
		/// Reapplied each time a series collection is assigned to the shared graph; the fixed
		/// 750×400 size is also the size of the bitmap it is painted into.
		/// </summary>
		private void PrepareGraph(SpyGraph graph, AggregateCol aggregateCol, TrendReportTemplateElement templateElement)
		{
			graph.Text = "";
			graph.NormalizeAnimation = true;
			graph.AnimationSpeed = 20f;

			graph.VerticalAxis.TickInterval = 10;
			graph.VerticalAxis.ShowText = true;
			graph.VerticalAxis.Text = aggregateCol.Display;
			graph.VerticalAxis.Font = new Font("Arial", 8);
			graph.VerticalAxis.ShowGrid = true;

			graph.HorizontalAxis.TickInterval = 1;
			graph.HorizontalAxis.ShowText = true;
			graph.HorizontalAxis.Text = TrendReportTemplate.GetTimeUnitDisplay(templateElement.TimeUnit);
			graph.HorizontalAxis.Font = new Font("Arial", 8);
			graph.HorizontalAxis.ShowGrid = true;
			graph.Width = 750;
			graph.Height = 400;
		}

		/// <summary>
		/// Builds a table whose first column is the time column of the source table, renamed to the
		/// series column's display name, followed by one column per series. Each row takes its time
		/// from the first series and its values from the same point index in every series, cut to
		/// long. So gsc must be non-empty, and every series needs at least as many points as the
		/// first, as padding by FillInMissingTimes gives.
		/// </summary>
		protected QueryDataTable PrepareTrendTable(Type schema, QueryDataTable elementTable, TrendReportTemplateElement templateElement, GraphSeriesCollection gsc, AggregateCol aggregateCol)
		{
			QueryDefinition queryDefinition = new QueryDefinition(schema);

			// Uses the first column when it is the time column, and otherwise the second.
			if (elementTable.Definition.Columns[0].Display == "Time")
			{
				queryDefinition.Columns.Add(elementTable.Definition.Columns[0]);
			}
			else
			{
				queryDefinition.Columns.Add(elementTable.Definition.Columns[1]);
			}
			queryDefinition.Columns[0].Display = templateElement.SeriesIDColumnDisplay;

			for (int j = 0; j < gsc.Count; j++)
			{
				queryDefinition.Columns.Add(new Column(aggregateCol.Field, gsc[j].Text, aggregateCol.AggregateType));
			}

			QueryDataTable queryDataTable = new QueryDataTable(queryDefinition);
			for (int j = 0; j < queryDefinition.Columns.Count; j++)
			{
				queryDataTable.Columns.Add(queryDefinition.Columns[j].Display, typeof(object));
			}

			for (int j = 0; j < gsc[0].Count; j++)
			{
				DataRow dataRow = queryDataTable.NewRow();
				dataRow[0] = gsc[0][j].Time;
				for (int k = 0; k < gsc.Count; k++)
				{
					dataRow[k + 1] = (long)gsc[k][j].Location.Y;
				}
				queryDataTable.Rows.Add(dataRow);
			}
			return queryDataTable;
		}

		/// <summary>
		/// Template elements are matched to report elements by index, so the template must have at
		/// least reportElements.Count elements.
		/// </summary>
		public void RenderTrendReport(TrendReportTemplate template, TrendReportElements reportElements, Document document)
		{
			try
			{
				float graphLineWidth = 5.0f;
				Color graphLineColor = Color.Red;
				// Stored in the field as well, for the label formatter's fallback.
				SpyGraph graph = spygraph = new SpyGraph();
				graph.GraphAreaColor = Color.WhiteSmoke;
				graph.BackColor = Color.White;
				graph.HorizontalAxis.GridColor = Color.White;
				graph.VerticalAxis.GridColor = Color.White;
				graph.FormatLabel += new FormatLabelEventHandler(gsc_FormatLabel);
				for (int i = 0; i < reportElements.Count; i++)
				{
					TrendReportTemplateElement templateElement = template.Elements[i];

					QueryDataTable elementTable = reportElements[i].Table;
					// An element with no rows still gets a section, holding a no-data paragraph.
					if (elementTable.Rows.Count > 0)
					{
						DataView dataView = elementTable.CreateView();

						dataView.Sort = "Time";
						string seriesColumnDisplay = templateElement.SeriesIDColumnDisplay;
						string sortString;
						// When grouping by organization, every row lands in a single series under
						// one localized name, and only Time is sorted on.
						bool isOrganization = seriesColumnDisplay.CompareTo(GlobalObject.Organization) == 0;
						if( isOrganization )
						{
							sortString = "";
						}
						else
						{
							sortString = seriesColumnDisplay + ", ";
						}
						// Sorting by series column and then Time adds each series' points in time
						// order.
						dataView.Sort = sortString + "Time";

						#region Build Series

						// Maps series ID to a table that maps aggregate display name to its
						// GraphSeries; both levels ignore case.
						Hashtable values = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
						// These track the lowest and highest time index over all series of the
						// element, which is the range FillInMissingTimes pads to.
						long minTime = long.MaxValue;
						long maxTime = 1;
						foreach (DataRowView row in dataView)
						{
							object seriesID;
							if( isOrganization )
							{
								seriesID = Strings.Localizer["TrendReportTask.Organization"];
							}
							else
							{
								seriesID = row[templateElement.SeriesIDColumnDisplay];
							}

							Hashtable series = (Hashtable)values[seriesID];
							if ( series == null)
							{
								series = new Hashtable( StringComparer.CurrentCultureIgnoreCase );
								values.Add(seriesID, series);
							}

							foreach (AggregateCol aggregateCol in templateElement.AggregateCols)
							{
								if (aggregateCol.IsChecked)
								{
									GraphSeries gs = (GraphSeries)series[aggregateCol.Display];

									if (gs == null)
									{
										gs = new GraphSeries();
										gs.ForeColor = Color.Empty;
										gs.ShadeUnder = false;
										gs.ShowAverage = false;
										gs.Smooth = false;

										// The field name is stored without brackets as a schema
										// Member, which gsc_FormatLabel uses to choose the label
										// format.
										Member m = Member.GetMember(template.Schema, aggregateCol.Field.Trim('[', ']'));
										gs.Data = m;
										series.Add(aggregateCol.Display, gs);
									}

									float val;
									// TimeSpan columns are plotted as tick counts; other values
									// are converted to float.
									if (elementTable.Columns[aggregateCol.Display].DataType == typeof(TimeSpan))
									{
										TimeSpan ts = (TimeSpan)row[aggregateCol.Display];
										val = (float)ts.Ticks;
									}
									else
									{
										val = Convert.ToSingle(row[aggregateCol.Display]);
									}

									// The raw time is rounded to TimeGroup and then wrapped modulo
									// TimeWrap. With a wrap of 24, a rounded index of 30 becomes
									// 6. A TimeWrap of long.MaxValue is treated elsewhere as no
									// wrap.
									long eTime = ToTimeIndex((long)row["Time"], templateElement.TimeGroup, templateElement.TimeWrap);
									// X is the time index and Y the value. Data keeps the index
									// for sorting and for the gap check, and Time converts the
									// index to a DateTime in the element's unit.
									int p = gs.Add(graphLineWidth, graphLineColor, seriesID.ToString(), new PointF(eTime, val));
									gs[p].Data = eTime;
									gs[p].Time = DateTime.MinValue + TimeIndexToSpan(eTime, templateElement.TimeUnit);
									if (minTime > eTime)
										minTime = eTime;

									if (maxTime < eTime)
										maxTime = eTime;

								}
							}
						}

						#endregion

						#region Render Document

						document.BeginSection(templateElement.Name);

						document.Paragraph(templateElement.Description);

						foreach (AggregateCol aggregateCol in templateElement.AggregateCols)
						{
							if (aggregateCol.IsChecked)
							{
								document.BeginSection(aggregateCol.Display);

								// Key order sets the order of sections and of series in shared
								// charts.
								ArrayList keys = new ArrayList(values.Keys);
								keys.Sort(new IpComparer());

								// With a separate graph, each series ID gets its own subsection,
								// chart and table; otherwise all IDs share one chart and table.
								if (aggregateCol.SeparateGraph)
								{
									string pageText = Strings.Localizer.GetFormat("TrendReportTask.PageText", aggregateCol.Display, templateElement.SeriesIDColumnDisplay);

									string seriesText = "";
									if (templateElement.Having == null)
									{
										seriesText = Strings.Localizer.GetFormat("TrendReportTask.ForAllValuesOf", templateElement.SeriesIDColumnDisplay);
									}
									else
									{
										// The runtime type name of Having selects which localized
										// phrase describes the filter.
										Type havingType = templateElement.Having.GetType();
										seriesText = Strings.Localizer.GetFormat("TrendReportTask.ForValuesHaving." + havingType.Name
											, templateElement.Having.ToString(), templateElement.SeriesIDColumnDisplay);
									}
									document.Paragraph( pageText + seriesText );

									foreach (object client in keys)
									{
										GraphSeries eSeries = (GraphSeries)((Hashtable)values[client])[aggregateCol.Display];
										// Pads this series with zero points so it covers the same
										// index range as its siblings.
										FillInMissingTimes(eSeries, minTime, maxTime, templateElement.TimeGroup, templateElement.TimeUnit, graphLineWidth, graphLineColor);

										document.BeginSection(client.ToString());

										document.Paragraph(Strings.Localizer.GetFormat("TrendReportTask.TrendDescription"
											, aggregateCol.Display
											, templateElement.TimeGroup
											, templateElement.TimeUnit
											, templateElement.SeriesIDColumnDisplay
											, client.ToString()));

										GraphSeriesCollection clientSeriesCollection = new GraphSeriesCollection();
										clientSeriesCollection.FormatLabel += new FormatLabelEventHandler(gsc_FormatLabel);

										clientSeriesCollection.Add(eSeries);
										eSeries.ForeColor = Color.Black;
										// Remembers how many data series there are so the trend
										// series added next can be removed before the table is
										// written.
										int count = clientSeriesCollection.Count;
										AddTrendSerieses(templateElement, clientSeriesCollection);
										graph.Series = clientSeriesCollection;
										PrepareGraph(graph, aggregateCol, templateElement);
										if (aggregateCol.IncludeChart && document.SupportsCapability(DocumentCapabilities.Images))
										{
											using (Bitmap b = new Bitmap(graph.Width, graph.Height))
											{
												// Paints the graph straight into the bitmap through
												// a Graphics created over it, bypassing the
												// control's normal paint cycle.
												graph.SpyGraph_Paint(null, new PaintEventArgs(Graphics.FromImage(b),graph.Bounds));
												document.Image(b);
											}
										}
										// Trend series were appended at the end, so removing from
										// the end back to count leaves only the data series.
										for (int j = clientSeriesCollection.Count - 1; j >= count; j--)
										{
											clientSeriesCollection.RemoveAt(j);
										}
										if (aggregateCol.IncludeTable)
										{
											// The table title is the alias when one is set,
											// otherwise the series column name. The wrap flag and
											// span are passed only when TimeWrap is not
											// long.MaxValue.
											document.Table(clientSeriesCollection, templateElement.AliasName == "" || templateElement.AliasName == null ? templateElement.SeriesIDColumnDisplay : templateElement.AliasName, templateElement.TimeWrap != long.MaxValue, (templateElement.TimeWrap == long.MaxValue ? TimeSpan.Zero : TimeIndexToSpan(templateElement.TimeWrap, templateElement.TimeUnit)), SyviNia.Library.Documents.Document.TableOptions.Default, templateElement.TimeUnit.ToString());
										}

										document.EndSection();
									}
								}
								else
								{
									document.Paragraph(documentLocalizer.GetFormat("TrendOf"
										, aggregateCol.Display
										, templateElement.TimeGroup
										, TrendReportTemplate.GetTimeUnitDisplay(templateElement.TimeUnit)
										, GetSeriesIDTitle(templateElement)));

									GraphSeriesCollection eSeriesCollection = new GraphSeriesCollection();
									eSeriesCollection.FormatLabel += new FormatLabelEventHandler(gsc_FormatLabel);
									foreach (object client in keys)
									{
										GraphSeries eSeries = (GraphSeries)((Hashtable)values[client])[aggregateCol.Display];
										// The series text becomes the series ID so each line can
										// be told apart in the shared chart.
										eSeries.Text = client.ToString();
										FillInMissingTimes(eSeries, minTime, maxTime, templateElement.TimeGroup, templateElement.TimeUnit, graphLineWidth, graphLineColor);
										eSeriesCollection.Add(eSeries);
									}
									eSeriesCollection.Colorise();
									// After Colorise, each point takes its series' colour,
									// overriding the red set when the points were added.
									foreach (GraphSeries s in eSeriesCollection)
									{
										foreach (GraphPoint p in s)
										{
											p.ForeColor = s.ForeColor;
										}
									}
									int count = eSeriesCollection.Count;
									AddTrendSerieses(templateElement, eSeriesCollection);
									graph.Series = eSeriesCollection;
									PrepareGraph(graph, aggregateCol, templateElement);
									if (aggregateCol.IncludeChart && document.SupportsCapability(DocumentCapabilities.Images))
									{
										using (Bitmap b = new Bitmap(graph.Width, graph.Height))
										{
											graph.SpyGraph_Paint(null, new PaintEventArgs(Graphics.FromImage(b), graph.Bounds));
											document.Image(b);
										}
									}
									for (int j = eSeriesCollection.Count - 1; j >= count; j--)
									{
										eSeriesCollection.RemoveAt(j);
									}
									if (aggregateCol.IncludeTable)
									{
										document.Table(eSeriesCollection, templateElement.AliasName == "" || templateElement.AliasName == null ? templateElement.SeriesIDColumnDisplay : templateElement.AliasName, templateElement.TimeWrap != long.MaxValue, (templateElement.TimeWrap == long.MaxValue ? TimeSpan.Zero : TimeIndexToSpan(templateElement.TimeWrap, templateElement.TimeUnit)), SyviNia.Library.Documents.Document.TableOptions.Default, templateElement.TimeUnit.ToString());
									}
								}

								document.EndSection();
							}
						}

						document.EndSection();

						#endregion
					}
					else
					{
						document.BeginSection(elementTable.TableName);
						document.Paragraph(Strings.Localizer["ReportTask.NoDataHere"]);
						document.EndSection();
					}
				}
			}
			catch (Exception e)
			{
				// Logs the failure under the "Report Issue" category before passing it on to the
				// caller.
				Trace.WriteLine(e.ToString(), "Report Issue");
				throw e;
			}
		}

		/// <summary>
		/// Rounds the index to the time group, then wraps it modulo timeWrap; timeWrap must not be
		/// zero.
		/// </summary>
		private long ToTimeIndex(long index, long timeGroup, long timeWrap)
		{
			return (FilterUtils.Round(index, timeGroup) % timeWrap);
		}

		/// <summary>
		/// Converts a time index to a span in the given unit; unknown units give a zero span.
		/// </summary>
		private TimeSpan TimeIndexToSpan(long timeIndex, TrendTimeUnit timeUnit)
		{
			switch (timeUnit)
			{
				case TrendTimeUnit.Year: return FilterUtils.TimeSpan(timeIndex, 0, 0);
				case TrendTimeUnit.Month: return FilterUtils.TimeSpan(0, timeIndex, 0);
				case TrendTimeUnit.Day: return FilterUtils.TimeSpan(timeIndex, 0, 0, 0);
				case TrendTimeUnit.Hour: return FilterUtils.TimeSpan(0, timeIndex, 0, 0);
				case TrendTimeUnit.Minute: return FilterUtils.TimeSpan(0, 0, timeIndex, 0);
				default: return TimeSpan.FromTicks(0);
			}
		}

		/// <summary>
		/// Walks from minTime to maxTime in steps of the time group and adds a zero-valued point
		/// for each index that has none. Example: min 0, max 6, step 2 and points at 0 and 6 gives
		/// new points at 2 and 4. The step must be positive or the loop never ends.
		/// </summary>
		private void FillInMissingTimes(GraphSeries series, long minTime, long maxTime, long step, TrendTimeUnit timeUnit, float size, Color color)
		{
			for (long i = minTime; i <= maxTime; i += step)
			{
				bool wasFound = false;
				foreach (GraphPoint p in series)
				{
					if (p.Data is long && ((long)p.Data) == i)
					{
						wasFound = true;
						break;
					}
				}

				if (!wasFound)
				{
					int p = series.Add(size, color, "", new PointF(i, 0));
					series[p].Data = i;
					series[p].Time = DateTime.MinValue + TimeIndexToSpan(i, timeUnit);
				}
			}
			// New points are appended at the end, so sorting by index restores time order.
			series.Sort(new GraphTimeSorter());
		}

		#endregion

	}
}
