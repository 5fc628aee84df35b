/*
 * Exports a stored analysis or trend report as a downloadable zipped HTML, MHT, Word or PDF file
 * in an ASP.NET response. Export makes a temp folder for the request, builds a Document of the
 * chosen kind and writes a cover page. It then either walks the analysis template tree recursively
 * or draws one trend section per template element, and streams the finished file. Trend rows are
 * grouped into one GraphSeries per series key and aggregate column, padded with zero points, given
 * optional average or least-squares trend lines, painted through one shared SpyGraphRender and
 * tabulated. Analysis nodes add bar or pie charts whose axis labels read table state that
 * AddCharts leaves in fields. Columns flagged anonymous are replaced by anonymised text unless the
 * login has the Identify Users permission.
 */
#pragma warning disable 1591
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using ICSharpCode.SharpZipLib.Zip;
using SyviNia.Charts;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;
using SyviNia.Library.Documents;
using SyviNia.Reports;
using SyviNia.Vantage.WebModule.Reports;

namespace SyviNia.Vantage.WebModule.Code {
    /// <summary>
    /// Holds render state in fields that each render overwrites: the trend renderer and the table,
    /// column and type that bar chart axis labels are formatted from.
    /// </summary>
    public class Exporter {
        /// <summary>
        /// Created anew at the start of each trend render and reused for every chart in it; its
        /// FormatLabel event is wired to gsc_FormatLabel.
        /// </summary>
        private SpyGraphRender spygraph;
        private Type verticalAxisType;
        /// <summary>
        /// verticalAxisTable and verticalAxisColumn are set by AddCharts just before a bar chart
        /// paints, and VerticalAxis_FormatLabel reads them while it paints.
        /// </summary>
        private DataTable verticalAxisTable;
        private int verticalAxisColumn;

        /// <summary>
        /// Rendering is called on the exporter argument, not on this instance, so the exporter's
        /// fields carry the render state. report.Type picks the render method, and reportData must
        /// be the matching stored report type or the cast throws. Other report types produce a
        /// document with only what the document itself writes.
        /// </summary>
        public void Export(HttpContext context, LoginInfo login, WebReport report, StoredReport reportData, ExportFormat format, string title, Exporter exporter) {
            string extension = null;

            Document document = null;

            // Create temp working directory
            string tempDir = Path.Combine(VantageWeb.Paths.TempPath, Guid.NewGuid().ToString());
            // The base path has no extension; each format case below appends its own, and the
            // report title is made filename-safe first. A fresh GUID-named folder per export keeps
            // concurrent exports apart and lets everything be deleted together at the end.
            string filename = Path.Combine(tempDir, PathHelper.MakeValidFilename(report.Title));
            Directory.CreateDirectory(tempDir);

            // Render the report.
            switch (format) {
                // HTML is written as loose files, which are zipped after rendering; the stylesheet
                // is resolved to a path on disk.
                case ExportFormat.ZippedHtml:
                    extension = ".html";
                    document = new LooseHtmlDocument(title, filename + ".html", context.Server.MapPath(VantageWeb.VirtualPath("/Reports/Styles/Default.css")), null, null);
                    break;

                case ExportFormat.Mht:
                    extension = ".mht";
                    // MHT also receives the shared temp root as a working path.
                    document = new MhtDocument(title, filename + ".mht", context.Server.MapPath(VantageWeb.VirtualPath("/Reports/Styles/Default.css")), null, null, VantageWeb.Paths.TempPath);
                    break;

                case ExportFormat.Word:
                    extension = ".doc";
                    document = new WordDocument(title, filename + ".doc", context.Server.MapPath(VantageWeb.VirtualPath("/Reports/Styles/Default.wordstyle")), null);
                    break;

                case ExportFormat.PDF:
                    extension = ".pdf";
                    document = new PdfSyviNiaDocument(title, filename + ".pdf", null);
                    break;

                // ParseFormatName returns only the four handled values, so this is reached only by
                // other enum values.
                default:
                    throw new InvalidOperationException("Unsupported format");
            }

            // Every document gets the site-wide display-value callback, the same one
            // RenderAnalysisElement calls to build row heading text.
            document.NeedDisplayValue = VantageWeb.NeedDisplayValue;

            switch (report.Type) {
                case ReportType.Analysis:
                    exporter.RenderAnalysisReport(context, login, document, report, (StoredAnalysisReport)reportData);
                    break;
                case ReportType.Trend:
                    exporter.RenderTrendReport(context, login, document, report, (StoredTrendReport)reportData);
                    break;
            }

            // Close comes first; the file is read back, zipped and sent only after it.
            document.Close();

            string localPath = document.GetFilename();

            // For zipped HTML the page and its companion files become one archive, and the
            // download extension changes to .zip.
            if (format == ExportFormat.ZippedHtml) {
                localPath = exporter.Zip(document);
                extension = ".zip";
            }

            switch (format) {
                case ExportFormat.ZippedHtml:
                    context.Response.ContentType = "application/zip";
                    break;
                case ExportFormat.Mht:
                    context.Response.ContentType = "message/rfc822";
                    break;
                case ExportFormat.Word:
                    context.Response.ContentType = "application/msword";
                    break;
                case ExportFormat.PDF:
                    context.Response.ContentType = "application/pdf";
                    break;
            }

            // The download name uses document.Title rather than the sanitised name on disk,
            // followed by the final extension.
            context.Response.AddHeader("Content-disposition", string.Format("attachment; filename=\"{0}{1}\"", document.Title, extension));
            context.Response.WriteFile(localPath);
            // Flush sends the file to the client before the temp folder is removed below.
            context.Response.Flush();

            // A failed cleanup is only traced, so it cannot break a download that has already been
            // sent.
            try {
                Directory.Delete(tempDir, true);
            }
            catch (Exception e) {
                System.Diagnostics.Trace.WriteLine(string.Format("Unable to delete temp directory. ERROR: \"{0}\"", e.ToString()));
            }

            // Response.End stops the request, so it runs last, after cleanup.
            context.Response.End();
        }

        /// <summary>
        /// Packs every file the document reports into one archive in the document's folder, then
        /// deletes those files and any matching "name_files" folders, and returns the archive path.
        /// Entry names are made relative to the document's folder, so a file at Report_files\a.png
        /// under that folder is stored as Report_files/a.png.
        /// </summary>
        public string Zip(Document document) {
            string filePath = Path.GetDirectoryName(document.GetFilename());
            string zipFilename = Path.Combine(Path.GetDirectoryName(document.GetFilename()), new Guid().ToString()) + ".zip";
            string[] allFiles = document.GetAllFiles();

            System.Diagnostics.Trace.WriteLine(string.Format("Compressing report \"{0}\" to \"{1}\"", document.Title, zipFilename));

            ZipNameTransform zipTransform = new ZipNameTransform(filePath);

            // The using block closes the archive before its source files are deleted below.
            using (ZipOutputStream z = new ZipOutputStream(File.Create(zipFilename))) {
                foreach (string file in allFiles) {
                    ZipEntry entry = new ZipEntry(zipTransform.TransformFile(file));
                    z.PutNextEntry(entry);
                    using (Stream stream = File.OpenRead(file)) {
                        // PutNextEntry opens the entry, and the source file's bytes are then
                        // copied straight into it.
                        StreamPipe.Pipe(stream, z);
                    }
                }

            }

            // A file that cannot be deleted is logged and skipped, and the archive path is still
            // returned.
            foreach (string file in allFiles) {
                System.Diagnostics.Trace.WriteLine(string.Format("Deleting \"{0}\"", file));
                try {
                    File.Delete(file);
                }
                catch (Exception e) {
                    VantageWeb.Log(LogLevel.Error, "Unable to delete \"{0}\": {1}", file, e);
                }
            }

            foreach (string file in allFiles) {
                // For Report.html the folder checked is Report_files in the same directory.
                string folder = Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file)) + "_files";
                if (Directory.Exists(folder)) {

                    System.Diagnostics.Trace.WriteLine(string.Format("Deleting content directory \"{0}\"", folder));
                    try {
                        Directory.Delete(folder, true);
                    }
                    catch (Exception e) {
                        VantageWeb.Log(LogLevel.Error, "Unable to delete \"{0}\": {1}", file, e);
                    }
                }
            }

            System.Diagnostics.Trace.WriteLine(string.Format("Compression complete"));
            return zipFilename;
        }

        /// <summary>
        /// Writes the cover inside the "cover" style in this order: logo, evaluation banner, title,
        /// description, report type, date range, credit line and publish date. The style is closed
        /// by name at the end.
        /// </summary>
        private void MakeCoverPage(HttpContext context, LoginInfo login, Document document, WebReport report, StoredReport reportData) {
            document.OpenStyle("cover");

            // Print logo
            if (document.SupportsCapability(DocumentCapabilities.Image)) {
                // A logo file in the styles folder is used in place of the bundled cover image.
                if (File.Exists(Path.Combine(VantageWeb.Paths.StylesPath, VantageWeb.Settings.LogoFileName))) {
                    document.Image(Image.FromFile(Path.Combine(VantageWeb.Paths.StylesPath, VantageWeb.Settings.LogoFileName)));
                }
                else {
                    document.Image(Image.FromFile(context.Server.MapPath(VantageWeb.VirtualPath("/Images/CoverLogo.png"))));
                }
            }

            // Print trial message, if necessary
            if (!VantageWeb.Registration.IsRegistered) {
                // The banner appears only when the installation is not registered.
                document.OpenStyle("trial");
                document.Paragraph("EVALUATION SOFTWARE");
                document.CloseStyle();
            }

            // Print report name
            document.OpenStyle("reportName");
            document.Paragraph(document.Title);
            document.CloseStyle();

            // Print description and dates
            string description = null;
            string type = null;
            // These defaults stay for report data of neither stored type, so the range then prints
            // from the smallest to the largest DateTime.
            DateTime minDate = DateTime.MinValue;
            DateTime maxDate = DateTime.MaxValue;

            if (reportData is StoredAnalysisReport) {
                description = ((StoredAnalysisReport)reportData).Template.ID.Description;
                type = "Analysis";
                minDate = ((StoredAnalysisReport)reportData).DateMin;
                maxDate = ((StoredAnalysisReport)reportData).DateMax;
            }
            else if (reportData is StoredTrendReport) {
                description = ((StoredTrendReport)reportData).Template.ID.Description;
                type = "Trend";
                minDate = ((StoredTrendReport)reportData).DateMin;
                maxDate = ((StoredTrendReport)reportData).DateMax;
            }

            // A null or empty description is left out, and the type line prints only for the two
            // known report types.
            if (description != null && description != "") {
                document.OpenStyle("reportDescription");
                document.Paragraph(description);
                document.CloseStyle();
            }

            if (type != null) {
                document.OpenStyle("reportType");
                document.Paragraph(string.Format("{0} Report", type));
                document.CloseStyle();
            }

            document.OpenStyle("reportDetailName");
            document.Paragraph("Dates Included");
            document.CloseStyle();
            // The date range is printed in the server culture's short date format, with no style
            // of its own, under the detail heading.
            document.Paragraph(string.Format("{0} - {1}", minDate.ToShortDateString(), maxDate.ToShortDateString()));

            document.OpenStyle("reportCoverInfo");
            document.Paragraph("Report prepared by Vantage Ultimate");
            document.CloseStyle();

            document.OpenStyle("reportCoverInfo");
            document.Paragraph(string.Format("Published on {0}", report.Date.ToShortDateString()));
            document.CloseStyle();

            document.CloseStyle("cover");
        }

        /// <summary>
        /// Writes the cover page, then passes the stored trend elements and their template to the
        /// overload that draws each trend.
        /// </summary>
        public void RenderTrendReport(HttpContext context, LoginInfo login, Document document, WebReport report, StoredTrendReport reportData) {
            TrendReportTemplate template = reportData.Template;

            MakeCoverPage(context, login, document, report, reportData);

            RenderTrendReport(login, document, reportData.Report, reportData.Template);
        }

        /// <summary>
        /// Turns a raw point value into a label using the aggregate Member kept in the series'
        /// Data. Byte-size members are formatted by VantageWeb.Metrics.ToSize. DateTime and
        /// TimeSpan members carry ticks, where 10,000,000 is one second: 5,000,000 becomes "0.500",
        /// and values of a second or more go to Metrics.ToTime. Anything else is a whole number
        /// with group separators, e.g. 12345.6 as "12,346".
        /// </summary>
        private void gsc_FormatLabel(object sender, FormatLabelEventArgs e) {
            // A sender that is not a GraphSeriesCollection leaves the label unchanged.
            if (!(sender is GraphSeriesCollection gsc)) {
                return;
            }

            Member member = gsc[e.Column].Data as Member;

            if (member != null && member.IsByteSize) {
                // The float is truncated to a whole byte count.
                e.Label = VantageWeb.Metrics.ToSize((long)e.Value);
                return;
            }
            else if (member != null && (member.Type == typeof(DateTime) || member.Type == typeof(TimeSpan))) {
                if (e.Value == 0f) {
                    e.Label = "0";
                }
                else if (e.Value < 10000000f) {
                    e.Label = ((float)(e.Value / 10000000f)).ToString("n3");
                }
                else {
                    e.Label = VantageWeb.Metrics.ToTime(new TimeSpan((long)e.Value));
                }
            }
            else {
                e.Label = e.Value.ToString("n0");
            }
        }

        /// <summary>
        /// Builds a table with a time column named after the element title and one column per
        /// series, with matching colors (transparent for the time column). Rows follow the first
        /// series' points; each other series adds a cell only while it has a point at that index,
        /// so shorter series leave rows short.
        /// </summary>
        private DataTable MakeTable(GraphSeriesCollection gsc, TrendReportTemplateElement templateElement) {
            string trendName = GetTemplateElementTitle(templateElement);

            bool usingWrap = templateElement.TimeWrap != long.MaxValue;
            TimeSpan max = templateElement.TimeWrap == long.MaxValue ? TimeSpan.Zero : TimeIndexToSpan(templateElement.TimeWrap, templateElement.TimeUnit);
            // Time labels include the date only when the first point of the first series and the
            // last point of the last series fall on different days; with wrapping the date shows
            // as day of year, e.g. "Day 32 14:00".
            bool date = gsc[0][0].Time.Date != gsc[gsc.Count - 1][gsc[gsc.Count - 1].Count - 1].Time.Date;

            TrendDataTable table = new TrendDataTable(trendName);

            List<Color> colors = new List<Color>();

            table.Columns.Add(new DataColumn(trendName));
            colors.Add(Color.Transparent);

            for (int col = 0; col < gsc.Count; col++) {
                // A null or empty series name shows as "-".
                string seriesName = gsc[col].Text != null && gsc[col].Text != "" ? gsc[col].Text : "-";
                table.Columns.Add(new DataColumn(seriesName));
                colors.Add(gsc[col].ForeColor);
            }

            table.ColumnColors = colors.ToArray();

            List<object> row = new List<object>();
            for (int i = 0; i < gsc[0].Count; i++) {
                row.Clear();

                if (date) {
                    if (usingWrap) {
                        row.Add("Day " + gsc[0][i].Time.DayOfYear + " " + gsc[0][i].Time.ToString("t"));
                    }
                    else {
                        row.Add(gsc[0][i].Time.ToString("g"));
                    }
                }
                else {
                    row.Add(gsc[0][i].Time.ToString("t"));
                }

                for (int col = 0; col < gsc.Count; col++) {
                    if (i < gsc[col].Count) {
                        row.Add(gsc.DoFormatLabel(col, gsc[col][i].Location.Y));
                    }
                }

                table.Rows.Add(row.ToArray());
            }

            return table;
        }

        /// <summary>
        /// The alias wins; otherwise the series column's display name is used, or "-" when no
        /// series column field is set.
        /// </summary>
        private string GetTemplateElementTitle(TrendReportTemplateElement templateElement) {
            if (templateElement.AliasName == "" || templateElement.AliasName == null) {
                if (templateElement.SeriesIDColumnField != "")
                    return templateElement.SeriesIDColumnDisplay;
                else
                    return "-";
            }
            return templateElement.AliasName;
        }

        /// <summary>
        /// Pads a series so it has a point at every step from minTime to maxTime: a slot with no
        /// point whose long Data equals it gets a zero-height point. With minTime 0, maxTime 6 and
        /// step 2, slots 0, 2, 4 and 6 are checked. step must be positive or the loop never ends,
        /// and each slot scans the whole series.
        /// </summary>
        private void FillInMissingTimes(GraphSeries series, long minTime, long maxTime, long step, TrendTimeUnit timeUnit, float size, Color color) {
            for (long time = minTime; time <= maxTime; time += step) {
                bool found = false;
                foreach (GraphPoint point in series) {
                    if ((point.Data is long) && ((long)point.Data == time)) {
                        found = true;
                        break;
                    }
                }

                if (!found) {
                    // The new point's Data and Time are set the same way as real points in
                    // RenderTrendReport, so the sort and the labels treat both kinds alike.
                    int index = series.Add(size, color, "", new PointF((float)time, 0));
                    series[index].Data = time;
                    series[index].Time = DateTime.MinValue + TimeIndexToSpan(time, timeUnit);
                }
            }

            // Sorting by Data places padded points in time order among the real ones.
            series.Sort(new GraphTimeSorter());
        }

        /// <summary>
        /// Orders graph points by the long time index in their Data; a pair where either is not a
        /// point or lacks a long Data compares equal.
        /// </summary>
        internal class GraphTimeSorter : IComparer {
            public int Compare(object x, object y) {
                if (!(x is GraphPoint) || !(((GraphPoint)x).Data is long) ||
                    !(y is GraphPoint) || !(((GraphPoint)y).Data is long)) {
                    return 0;
                }

                return (int)((long)((GraphPoint)x).Data - (long)((GraphPoint)y).Data);
            }
        }

        /// <summary>
        /// Rounds the raw index to the time group through FilterUtils.Round, then applies the wrap
        /// as a modulo so that wrapped periods overlay each other. With no wrap the element holds
        /// long.MaxValue, and the modulo leaves smaller non-negative indexes unchanged.
        /// </summary>
        private long ToTimeIndex(long index, long timeGroup, long timeWrap) {
            return FilterUtils.Round(index, timeGroup) % timeWrap;
        }

        /// <summary>
        /// Turns a time index into a span by passing it as the count in the slot for the unit in
        /// the FilterUtils.TimeSpan call; units not listed give a zero span.
        /// </summary>
        private TimeSpan TimeIndexToSpan(long timeIndex, TrendTimeUnit timeUnit) {
            switch (timeUnit) {
                case TrendTimeUnit.Year:
                    return FilterUtils.TimeSpan(timeIndex, 0, 0);

                case TrendTimeUnit.Month:
                    return FilterUtils.TimeSpan(0, timeIndex, 0);

                case TrendTimeUnit.Day:
                    return FilterUtils.TimeSpan(timeIndex, 0, 0, 0);

                case TrendTimeUnit.Hour:
                    return FilterUtils.TimeSpan(0, timeIndex, 0, 0);

                case TrendTimeUnit.Minute:
                    return FilterUtils.TimeSpan(0, 0, timeIndex, 0);

                default:
                    return TimeSpan.FromTicks(0);
            }
        }



        /// <summary>
        /// Average turns on averaging for the existing series; Linear appends new dashed line
        /// series; other trend types add nothing. Callers count their series beforehand so the
        /// appended ones can be removed again.
        /// </summary>
        private void AddTrendSerieses(TrendReportTemplateElement templateElement, GraphSeriesCollection seriesCollection) {
            switch (templateElement.TrendType) {
                case TrendType.Average:
                    AddAverageTrends(templateElement, seriesCollection);
                    break;

                case TrendType.Linear:
                    AddLinearTrends(templateElement, seriesCollection);
                    break;
            }
        }

        private void AddAverageTrends(TrendReportTemplateElement templateElement, GraphSeriesCollection seriesCollection) {
            foreach (GraphSeries series in seriesCollection) {
                series.ShowAverage = true;
            }
        }

        /// <summary>
        /// Fits a least-squares line to each series, with time in seconds (ticks / 1E7) and value
        /// from Location.Y: slope a = (nΣty − ΣtΣy)/(nΣt² − (Σt)²) and intercept c = (Σy − aΣt)/n.
        /// For points (0 s, 1) and (1 s, 3): n=2, Σt=1, Σy=4, Σty=3 and Σt²=1, giving a=2 and c=1.
        /// </summary>
        private void AddLinearTrends(TrendReportTemplateElement templateElement, GraphSeriesCollection seriesCollection) {
            if (seriesCollection.Count == 0)
                return;

            // minTime and maxTime span every point of every series, so all trend lines cover the
            // same range. The first series must have at least one point.
            DateTime minTime = seriesCollection[0][0].Time;
            DateTime maxTime = seriesCollection[0][0].Time;
            foreach (GraphSeries series in seriesCollection) {
                foreach (GraphPoint point in series) {
                    if (minTime > point.Time) minTime = point.Time;
                    if (maxTime < point.Time) maxTime = point.Time;
                }
            }

            GraphSeriesCollection trendsCollection = new GraphSeriesCollection();
            foreach (GraphSeries series in seriesCollection) {
                double t = 0;
                double x = 0;
                double xy = 0;
                double tt = 0;
                double xx = 0;

                int count = 0;

                foreach (GraphPoint point in series) {
                    double pointT = point.Time.Ticks / 1E7;
                    t = t + pointT;
                    x = x + point.Location.Y;
                    xy = xy + pointT * point.Location.Y;
                    tt = tt + pointT * pointT;
                    xx = xx + point.Location.Y * point.Location.Y;
                    count++;

                    if (minTime > point.Time) minTime = point.Time;
                    if (maxTime < point.Time) maxTime = point.Time;
                }

                // A series with one point or none ends the loop, so neither it nor any later
                // series gets a trend line.
                if (count <= 1) {
                    break;
                }
                else {
                    double a = (count * xy - t * x) / (count * tt - t * t);
                    double c = (x - a * t) / count;

                    // The line's end values are evaluated at the shared range ends, in the same
                    // seconds scale used for the fit.
                    AddTrendLine(templateElement, trendsCollection, minTime, maxTime, (float)(a * minTime.Ticks / 1E7 + c), (float)(a * maxTime.Ticks / 1E7 + c), series.ForeColor);
                }
            }

            // Trend lines are added only after the loop, so the collection is not changed while it
            // is being enumerated.
            foreach (GraphSeries series in trendsCollection) {
                seriesCollection.Add(series);
            }
        }

        /// <summary>
        /// Builds a two-point dashed series for one trend line and stretches its time range by
        /// Backwards units before and Forwards units after, in the element's time unit. Years and
        /// months use calendar arithmetic; days, hours and minutes use fixed spans.
        /// </summary>
        private void AddTrendLine(TrendReportTemplateElement templateElement, GraphSeriesCollection seriesCollection, DateTime minTime, DateTime maxTime, float minY, float maxY, Color color) {
            DateTime stretchedMinTime = minTime;
            DateTime stretchedMaxTime = maxTime;

            switch (templateElement.TimeUnit) {
                case TrendTimeUnit.Year:
                    stretchedMinTime = minTime.AddYears(-templateElement.Backwards);
                    stretchedMaxTime = maxTime.AddYears(templateElement.Forwards);
                    break;
                case TrendTimeUnit.Month:
                    stretchedMinTime = minTime.AddMonths(-templateElement.Backwards);
                    stretchedMaxTime = maxTime.AddMonths(templateElement.Forwards);
                    break;
                case TrendTimeUnit.Day:
                    stretchedMinTime = minTime - new TimeSpan(templateElement.Backwards, 0, 0, 0);
                    stretchedMaxTime = maxTime + new TimeSpan(templateElement.Forwards, 0, 0, 0);
                    break;
                case TrendTimeUnit.Hour:
                    stretchedMinTime = minTime - new TimeSpan(0, templateElement.Backwards, 0, 0);
                    stretchedMaxTime = maxTime + new TimeSpan(0, templateElement.Forwards, 0, 0);
                    break;
                case TrendTimeUnit.Minute:
                    stretchedMinTime = minTime - new TimeSpan(0, 0, templateElement.Backwards, 0);
                    stretchedMaxTime = maxTime + new TimeSpan(0, 0, templateElement.Forwards, 0);
                    break;
            }

            // The line through the two known ends is re-expressed against hours since
            // DateTime.MinValue. One serves as the slope and Two as the offset when the stretched
            // ends are evaluated below.
            TwoFloats ac = SpyGraphRender.ExplicitVector((float)(maxTime - DateTime.MinValue).TotalHours, (float)(minTime - DateTime.MinValue).TotalHours, maxY, minY);

            float maxX = ac.One * (float)(stretchedMaxTime - DateTime.MinValue).TotalHours + ac.Two;
            float minX = ac.One * (float)(stretchedMinTime - DateTime.MinValue).TotalHours + ac.Two;

            // A stretched end that projects below zero is clamped to zero, and its time is moved
            // to where the line crosses zero: −Two/One hours times 3.6e10 ticks per hour. A
            // crossing at 100 hours puts the end 3.6e12 ticks after DateTime.MinValue.
            if (minX < 0) {
                minX = 0;
                stretchedMinTime = new DateTime((long)(-ac.Two / ac.One * 3.6e10f));
            }

            if (maxX < 0) {
                maxX = 0;
                stretchedMaxTime = new DateTime((long)(-ac.Two / ac.One * 3.6e10f));
            }

            GraphSeries series = new GraphSeries();
            series.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            series.ForeColor = color;
            series.LineWidth = 1;
            series.ShadeUnder = false;
            series.ShowAverage = false;
            series.ShowPoints = false;
            series.Smooth = false;

            // X stays zero; the line's values are carried in Y and its ends in Time.
            series.Add(new PointF(0, minX));
            series.Add(new PointF(0, maxX));

            series[0].Time = stretchedMinTime;
            series[1].Time = stretchedMaxTime;

            seriesCollection.Add(series);
        }

        /// <summary>
        /// Both axes get gridlines and Arial 8 labels. The vertical axis is titled with the
        /// aggregate name and the horizontal axis with the name of the time unit.
        /// </summary>
        private void PrepareGraph(SpyGraphRender graph, AggregateCol aggregateCol, TrendReportTemplateElement templateElement) {
            graph.Text = "";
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
        }

        /// <summary>
        /// Builds the "for ..." phrase of the combined chart caption: "the Organization" when the
        /// series column is the organization, otherwise e.g. "all User values".
        /// </summary>
        private string GetSeriesIDTitle(TrendReportTemplateElement templateElement) {
            string overTitle;

            if (templateElement.SeriesIDColumnDisplay.CompareTo(GlobalObject.Organization) == 0) {
                overTitle = "the Organization";
            }
            else {
                overTitle = string.Format("all {0} values", templateElement.SeriesIDColumnDisplay);
            }

            return overTitle;
        }

        /// <summary>
        /// Draws each trend element in order. template.Elements is indexed in step with
        /// reportElements, so it must have at least as many entries. Each element with rows becomes
        /// a section holding its description and, for each checked aggregate, either one chart and
        /// table per series key or one combined chart and table.
        /// </summary>
        public void RenderTrendReport(LoginInfo login, Document document, List<TrendReportElement> reportElements, TrendReportTemplate template) {
            // Default size and color for every data point and padding point.
            float size = 5;
            Color color = Color.Red;

            // One renderer serves every chart; each chart sets its own Series and axis settings
            // before painting.
            spygraph = new SpyGraphRender();
            spygraph.GraphAreaColor = Color.WhiteSmoke;
            spygraph.BackColor = Color.White;
            spygraph.HorizontalAxis.GridColor = Color.White;
            spygraph.VerticalAxis.GridColor = Color.White;
            spygraph.FormatLabel += new FormatLabelEventHandler(gsc_FormatLabel);

            for (int elementCount = 0; elementCount < reportElements.Count; elementCount++) {
                TrendReportTemplateElement templateElement = template.Elements[elementCount];
                TrendReportElement reportElement = reportElements[elementCount];
                QueryDataTable table;

                // The anonymity check uses the same title rule as GetTemplateElementTitle.
                if (VantageWeb.IsAnonymousColumn((templateElement.AliasName == "" || templateElement.AliasName == null) ?
                        (templateElement.SeriesIDColumnField != "" ? templateElement.SeriesIDColumnDisplay : "-") : templateElement.AliasName)) {

                    table = Anonymise(login, reportElement.Table);
                }
                else {
                    table = reportElement.Table;
                }

                if (table.Rows.Count > 0) {
                    DataView view = table.CreateView();
                    view.Sort = "Time";

                    string sortName = templateElement.SeriesIDColumnDisplay;
                    bool isOrg = sortName.CompareTo(GlobalObject.Organization) == 0;
                    // Rows are ordered by the series column and then by time, or by time alone for
                    // the organization, so points join each series in time order.
                    view.Sort = (isOrg ? "" : sortName + ", ") + "Time";

                    // generalGraph maps a series key to a table from aggregate display name to its
                    // GraphSeries; both tables match names without regard to case.
                    Hashtable generalGraph = new Hashtable(StringComparer.CurrentCultureIgnoreCase);

                    // minTime and maxTime track time indexes across all series and aggregates, and
                    // they bound the padding done by FillInMissingTimes.
                    long minTime = long.MaxValue;
                    long maxTime = 1;
                    foreach (DataRowView row in view) {
                        object seriesName;

                        // Organization-wide elements put every row into one series keyed
                        // "Organization".
                        if (isOrg)
                            seriesName = "Organization";
                        else
                            seriesName = row[templateElement.SeriesIDColumnDisplay];

                        // The first row seen for a key creates that key's inner table.
                        Hashtable seriesTable = (Hashtable)generalGraph[seriesName];
                        if (seriesTable == null) {
                            seriesTable = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
                            generalGraph.Add(seriesName, seriesTable);
                        }

                        foreach (AggregateCol aggregateCol in templateElement.AggregateCols) {
                            if (aggregateCol.IsChecked) {
                                GraphSeries series = (GraphSeries)seriesTable[aggregateCol.Display];

                                if (series == null) {
                                    series = new GraphSeries();
                                    series.ForeColor = Color.Empty;
                                    series.ShadeUnder = false;
                                    series.ShowAverage = false;
                                    series.Smooth = false;
                                    // The aggregate's schema Member, looked up by its field name
                                    // without square brackets, is kept in series.Data for
                                    // gsc_FormatLabel.
                                    Member member = Member.GetMember(template.Schema, aggregateCol.Field.Trim(new char[] { '[', ']' }));
                                    series.Data = member;
                                    seriesTable.Add(aggregateCol.Display, series);
                                }

                                float yValue;
                                // TimeSpan values are plotted as ticks, which gsc_FormatLabel
                                // turns back into time text.
                                if (table.Columns[aggregateCol.Display].DataType == typeof(TimeSpan)) {
                                    TimeSpan duration = (TimeSpan)row[aggregateCol.Display];
                                    yValue = duration.Ticks;
                                }
                                else {
                                    yValue = Convert.ToSingle(row[aggregateCol.Display]);
                                }

                                // row["Time"] must hold a boxed long. The point's X, Data and Time
                                // all come from the wrapped index.
                                long timeIndex = ToTimeIndex((long)row["Time"], templateElement.TimeGroup, templateElement.TimeWrap);

                                int index = series.Add(size, color, seriesName.ToString(), new PointF(timeIndex, yValue));
                                series[index].Data = timeIndex;
                                series[index].Time = DateTime.MinValue + TimeIndexToSpan(timeIndex, templateElement.TimeUnit);

                                if (minTime > timeIndex)
                                    minTime = timeIndex;
                                if (maxTime < timeIndex)
                                    maxTime = timeIndex;
                            }
                        }
                    }

                    document.BeginSection(templateElement.Name);
                    document.Paragraph(templateElement.Description);
                    foreach (AggregateCol aggregateCol in templateElement.AggregateCols) {
                        if (!aggregateCol.IsChecked)
                            continue;

                        document.BeginSection(aggregateCol.Display);
                        // Keys are ordered with IpComparer, which sets the order of per-key
                        // sections and of series in the combined chart.
                        ArrayList keys = new ArrayList(generalGraph.Keys);
                        keys.Sort(new IpComparer());

                        if (aggregateCol.SeparateGraph) {
                            string title1 = String.Format("The following pages show the {0} trend for each {1}",
                                aggregateCol.Display, templateElement.SeriesIDColumnDisplay);

                            string title3 = "";
                            // The caption tail describes the Having filter: no filter means all
                            // values, top-N and value filters each get their own wording, and any
                            // other filter gets a general one.
                            if (templateElement.Having == null) {
                                title3 = string.Format(" (for all values of {0})", templateElement.SeriesIDColumnDisplay);
                            }
                            else {
                                Type t = templateElement.Having.GetType();
                                string format;
                                if (t == typeof(HavingTopN)) {
                                    format = " (for the {0} values of {1})";
                                }
                                else if (t == typeof(HavingValueOp)) {
                                    format = " (for values of {1} where {0})";
                                }
                                else {
                                    format = " (for {1} where {0})";
                                }

                                title3 = string.Format(format, templateElement.Having.ToString(), templateElement.SeriesIDColumnDisplay);
                            }

                            document.Paragraph(title1 + title3);
                            foreach (object key in keys) {
                                // Every key has a series for each checked aggregate, because each
                                // row adds a point to all of them.
                                GraphSeries series = (GraphSeries)((Hashtable)generalGraph[key])[aggregateCol.Display];
                                // Padding uses the element-wide range, so every key's series
                                // covers the same slots.
                                FillInMissingTimes(series, minTime, maxTime, templateElement.TimeGroup, templateElement.TimeUnit, size, color);

                                document.BeginSection(key.ToString());
                                document.Paragraph(string.Format("Trend of {0} by {1} {2} for {3} = {4}",
                                    aggregateCol.Display, templateElement.TimeGroup, templateElement.TimeUnit, templateElement.SeriesIDColumnDisplay, key.ToString()));

                                GraphSeriesCollection keySeries = new GraphSeriesCollection();
                                keySeries.FormatLabel += new FormatLabelEventHandler(gsc_FormatLabel);
                                keySeries.Add(series);
                                // The single data series is drawn black; it is set before trend
                                // lines are added, so a linear trend line copies this color.
                                series.ForeColor = Color.Black;
                                // Counted before trend lines are appended.
                                int dataSeriesCount = keySeries.Count;
                                AddTrendSerieses(templateElement, keySeries);

                                spygraph.Series = keySeries;

                                PrepareGraph(spygraph, aggregateCol, templateElement);

                                if (aggregateCol.IncludeChart) {
                                    if (document.SupportsCapability(DocumentCapabilities.Image)) {
                                        // Charts are 750 by 400 pixels and are painted only for
                                        // documents that take images; the bitmap is disposed once
                                        // document.Image returns.
                                        using (Bitmap bitmap = new Bitmap(750, 400)) {
                                            spygraph.Paint(bitmap);
                                            document.Image(bitmap);
                                        }
                                    }
                                }

                                // Trend series appended after dataSeriesCount are removed from the
                                // end, so the table holds data series only.
                                for (int i = keySeries.Count - 1; i >= dataSeriesCount; i--) {
                                    keySeries.RemoveAt(i);
                                }

                                if (aggregateCol.IncludeTable) {
                                    // Passes the element title, the wrap flag and the wrap span,
                                    // worked out the same way as in MakeTable.
                                    document.Table(keySeries,
                                        (templateElement.AliasName == "" || templateElement.AliasName == null) ? templateElement.SeriesIDColumnDisplay : templateElement.AliasName,
                                        templateElement.TimeWrap != long.MaxValue,
                                            templateElement.TimeWrap == long.MaxValue ? TimeSpan.Zero : TimeIndexToSpan(templateElement.TimeWrap, templateElement.TimeUnit),
                                            Document.TableOptions.Default,
                                            templateElement.TimeUnit.ToString());
                                }

                                document.EndSection();
                            }
                        }
                        else {
                            document.Paragraph(string.Format("Trend of {0} by {1} {2} for {3}",
                                aggregateCol.Display, templateElement.TimeGroup, TrendReportTemplate.GetTimeUnitDisplay(templateElement.TimeUnit), GetSeriesIDTitle(templateElement)));

                            GraphSeriesCollection allSeries = new GraphSeriesCollection();
                            allSeries.FormatLabel += new FormatLabelEventHandler(gsc_FormatLabel);
                            foreach (object key in keys) {
                                GraphSeries series = (GraphSeries)((Hashtable)generalGraph[key])[aggregateCol.Display];

                                // Each series is named after its key.
                                series.Text = key.ToString();

                                FillInMissingTimes(series, minTime, maxTime, templateElement.TimeGroup, templateElement.TimeUnit, size, color);

                                allSeries.Add(series);
                            }

                            // Colorise gives each series its own color, which is then copied to
                            // every point, padded ones included, so points match their line.
                            allSeries.Colorise();
                            foreach (GraphSeries series in allSeries) {
                                foreach (GraphPoint point in series) {
                                    point.ForeColor = series.ForeColor;
                                }
                            }

                            // Counted before trend lines are appended, so they can be stripped
                            // again before the table is written.
                            int dataSeriesCount = allSeries.Count;
                            AddTrendSerieses(templateElement, allSeries);
                            spygraph.Series = allSeries;

                            PrepareGraph(spygraph, aggregateCol, templateElement);

                            if (aggregateCol.IncludeChart) {
                                if (document.SupportsCapability(DocumentCapabilities.Image)) {
                                    using (Bitmap bitmap = new Bitmap(750, 400)) {
                                        spygraph.Paint(bitmap);
                                        document.Image(bitmap);
                                    }
                                }
                            }

                            for (int i = allSeries.Count - 1; i >= dataSeriesCount; i--) {
                                allSeries.RemoveAt(i);
                            }

                            if (aggregateCol.IncludeTable) {
                                document.Table(allSeries,
                                    (templateElement.AliasName == "" || templateElement.AliasName == null) ? templateElement.SeriesIDColumnDisplay : templateElement.AliasName,
                                    templateElement.TimeWrap != long.MaxValue,
                                        templateElement.TimeWrap == long.MaxValue ? TimeSpan.Zero : TimeIndexToSpan(templateElement.TimeWrap, templateElement.TimeUnit),
                                        Document.TableOptions.Default,
                                        templateElement.TimeUnit.ToString());
                            }
                        }

                        document.EndSection();
                    }

                    document.EndSection();
                }
            }
        }

        /// <summary>
        /// Writes the cover page, then walks the template tree from its root, starting with the
        /// specialCase key that marks the top level.
        /// </summary>
        public void RenderAnalysisReport(HttpContext context, LoginInfo login, Document document, WebReport report, StoredAnalysisReport reportData) {
            AnalysisTemplate template = reportData.Template;

            MakeCoverPage(context, login, document, report, reportData);

            RenderAnalysisElement(login, document, reportData, template.Root, specialCase, false);
        }
        /// <summary>
        /// Sentinel key for the top level: a FieldValues that wraps one FieldValues holding
        /// "special_case". RenderAnalysisElement compares against it to decide how child keys are
        /// built.
        /// </summary>
        static FieldValues specialCase = new FieldValues(new object[] { new FieldValues(new object[] { "special_case" }) });

        public static FieldValues SpecialCase {
            get {
                return specialCase;
            }
        }

        /// <summary>
        /// Prefix test: true when each value of key1 equals the value at the same position in key2,
        /// so (A) matches (A, B) but (A, B) does not match (A). A null or empty key1 matches
        /// anything.
        /// </summary>
        bool KeyMatch(FieldValues key1, FieldValues key2) {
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
        /// Returns one FieldValues per row, holding that row's key column values in key order.
        /// </summary>
        FieldValues[] GetKeyValues(QueryDataTable table) {
            int[] keyIndexes = table.Definition.GetKeyIndexes();
            FieldValues[] results = new FieldValues[table.Rows.Count];

            for (int r = 0; r < table.Rows.Count; r++) {
                object[] row = new object[keyIndexes.Length];
                for (int k = 0; k < keyIndexes.Length; k++) {
                    row[k] = table.Rows[r][keyIndexes[k]];
                }
                results[r] = new FieldValues(row);
            }

            return results;
        }

        /// <summary>
        /// Bar chart axis labels are formatted from the table and column that AddCharts stored just
        /// before painting.
        /// </summary>
        void VerticalAxis_FormatLabel(object sender, FormatLabelEventArgs e) {
            VantageWeb.FormatLabel(e, verticalAxisTable, verticalAxisColumn);
        }


        /// <summary>
        /// Joins one row's key values with ", ": dates as short dates, IP addresses through
        /// IPHelper.SmoothOperator when the cell holds one, and anything else as appended text. The
        /// trailing separator is removed by shortening the builder by two characters.
        /// </summary>
        private string GetPathName(DataView view, int index, int[] keyColumns) {
            StringBuilder name = new StringBuilder();

            for (int keyColumn = 0; keyColumn < keyColumns.Length; keyColumn++) {
                if (view.Table.Columns[keyColumn].DataType == typeof(DateTime)) {
                    name.AppendFormat(((DateTime)view[index][keyColumns[keyColumn]]).ToShortDateString());
                }
                else if (view.Table.Columns[keyColumn].DataType == typeof(System.Net.IPAddress)) {
                    if (view[index][keyColumns[keyColumn]].GetType() == typeof(System.Net.IPAddress)) {
                        name.Append(IPHelper.SmoothOperator((System.Net.IPAddress)view[index][keyColumns[keyColumn]]));
                    }
                    else {
                        name.Append(view[index][keyColumns[keyColumn]]);
                    }
                }
                else {
                    name.Append(view[index][keyColumns[keyColumn]]);
                }

                name.Append(", ");
            }

            name.Length -= 2;
            return name.ToString();
        }

        /// <summary>
        /// Names one row plainly, or several rows as "(a, b)". Key columns come from the
        /// QueryDataTable definition; any other table uses column 0 alone.
        /// </summary>
        private string GetPathName(DataView view, int[] indexes) {
            StringBuilder name = new StringBuilder();
             
            int[] keyColumns = view.Table is QueryDataTable ? ((QueryDataTable)view.Table).Definition.GetKeyIndexes() : new int[1];

            if (keyColumns.Length == 0) {
                keyColumns = new int[] { view.Table.Columns.Count };
                for (int i = 0; i < keyColumns.Length; i++) {
                    keyColumns[i] = i;
                }
            }

            if (indexes.Length == 1) {
                name.Append(GetPathName(view, indexes[0], keyColumns));
            }
            else {
                name.Append("(");
                for (int index = 0; index < indexes.Length; index++) {
                    name.Append(GetPathName(view, indexes[index], keyColumns));

                    if (index < indexes.Length - 1) {
                        name.Append(", ");
                    }
                }
                name.Append(")");
            }

            return name.ToString();
        }

        /// <summary>
        /// Adds one chart per included aggregate chart of a node: a caption naming the key columns,
        /// then a bitmap of the first ItemsToChart rows of the table's default view. Nothing is
        /// drawn when the document cannot hold images, charts are off, the query has no columns, or
        /// the table has no key columns or only key columns.
        /// </summary>
        private void AddCharts(AnalysisTemplateTreeNode node, QueryDataTable table, Document document) {
            if (!document.SupportsCapability(DocumentCapabilities.Image) || !node.ChartSettings.IncludeCharts || node.QueryDef.Columns.Count == 0) {
                return;
            }

            int[] keyColumns = table.Definition.GetKeyIndexes();

            if (keyColumns.Length == 0 || keyColumns.Length >= table.Definition.Columns.Count) {
                return;
            }

            DataView mainView = table.DefaultView;
            foreach (AggregateChart chart in node.ChartSettings.AggregateCharts) {
                string yColumn = "";
                float graphedTotal = 0;
                if (chart.Include) {
                    string keyNames = "";
                    // Key display names are joined with ", " and no trailing separator.
                    string[] keys = node.QueryDef.GetKeyDisplayNames();
                    int jj = 0;
                    if (keys.Length > 0) {
                        for (; jj < keys.Length - 1; jj++) {
                            keyNames = keyNames + keys[jj] + ", ";
                        }

                        keyNames += keys[jj];
                    }

                    yColumn = chart.ChartColumn.Display.Trim();

                    document.Paragraph(string.Format("Chart of {0} versus {1}:",
                        keyNames, chart.ChartColumn.Display));
                    GraphSeries series = new GraphSeries();

                    // Each of up to ItemsToChart rows becomes one point at X = row position,
                    // labelled by its key path.
                    for (int i = 0; i < Math.Min(chart.ItemsToChart, mainView.Count); i++) {
                        DataRow row = mainView[i].Row;

                        string name = GetPathName(mainView, new int[] { i });

                        Type myType = table.Columns[yColumn].DataType;
                        // Numeric and bool values are plotted as they are and summed for the pie
                        // remainder. Dates are plotted as days since DateTime.MinValue, so noon on
                        // the second day is 1.5. Spans are plotted as seconds. Any other type is
                        // plotted as zero with " Unknown Type" added to its name.
                        if (myType == typeof(bool) || myType == typeof(byte) || myType == typeof(char) ||
                                myType == typeof(decimal) || myType == typeof(double) || myType == typeof(short) ||
                                myType == typeof(int) || myType == typeof(long) || myType == typeof(sbyte) ||
                                myType == typeof(float) || myType == typeof(ushort) || myType == typeof(uint) || myType == typeof(ulong)) {

                            float value = Convert.ToSingle(row[yColumn]);
                            series.Add(name, new PointF(i, value));
                            graphedTotal += value;
                        }
                        else if (table.Columns[yColumn].DataType == typeof(DateTime)) {
                            series.Add(name, new PointF(i, ((DateTime)row[yColumn]).Ticks / (float)(24 * TimeSpan.TicksPerHour)));
                        }
                        else if (myType == typeof(TimeSpan)) {
                            series.Add(name, new PointF(i, (float)((TimeSpan)row[yColumn]).TotalSeconds));
                        }
                        else {
                            series.Add(name + " Unknown Type", new PointF(i, 0));
                        }
                    }

                    // When a pie leaves rows out, one more slice holds the column total from
                    // DataTable.Compute minus the plotted values: a total of 100 with 70 plotted
                    // gives a slice of 30.
                    if (chart.ChartType == ChartType.Pie && mainView.Count > chart.ItemsToChart) {
                        Type myType = table.Columns[yColumn].DataType;
                        if (myType == typeof(bool) || myType == typeof(byte) || myType == typeof(char) ||
                                myType == typeof(decimal) || myType == typeof(double) || myType == typeof(short) ||
                                myType == typeof(int) || myType == typeof(long) || myType == typeof(sbyte) ||
                                myType == typeof(float) || myType == typeof(ushort) || myType == typeof(uint) || myType == typeof(ulong)) {

                            series.Add("All Remaining Data", new PointF(chart.ItemsToChart, Convert.ToInt64(table.Compute("SUM([" + yColumn + "])", null)) - graphedTotal));
                        }
                    }

                    series.Colorise(VantageWeb.ChartColoriseFunc);

                    // Every chart is drawn on a 600 by 400 bitmap, clipped to its bounds.
                    Bitmap bitmap = new Bitmap(600, 400);
                    Graphics g = Graphics.FromImage(bitmap);
                    GraphicsUnit gu = GraphicsUnit.Pixel;
                    g.SetClip(bitmap.GetBounds(ref gu));

                    switch (chart.ChartType) {
                        case ChartType.Vertical:
                            VerticalBarBitmap verticalBarBitmap = new VerticalBarBitmap();
                            verticalBarBitmap.VerticalAxis.GridColor = Color.LightGray;
                            verticalBarBitmap.VerticalAxis.ShowText = true;
                            verticalBarBitmap.VerticalAxis.ShowGrid = true;
                            verticalBarBitmap.HorizontalAxis.Font = new Font("Arial", 8);
                            verticalBarBitmap.VerticalAxis.Font = new Font("Arial", 8);

                            verticalBarBitmap.VerticalAxis.FormatLabel += new FormatLabelEventHandler(VerticalAxis_FormatLabel);
                            verticalBarBitmap.Series = series;

                            // These fields must be set before Paint, because the axis label
                            // handler reads them while painting.
                            verticalAxisType = table.Columns[yColumn].DataType;
                            verticalAxisColumn = table.Columns.IndexOf(yColumn);
                            verticalAxisTable = table;

                            verticalBarBitmap.Bitmap = bitmap;
                            verticalBarBitmap.Paint(g);
                            break;
                        case ChartType.Horizontal:
                            HorizontalBarBitmap horizontalBarBitmap = new HorizontalBarBitmap();
                            horizontalBarBitmap.HorizontalAxis.GridColor = Color.LightGray;
                            horizontalBarBitmap.HorizontalAxis.ShowText = true;
                            horizontalBarBitmap.HorizontalAxis.ShowGrid = true;
                            horizontalBarBitmap.HorizontalAxis.Font = new Font("Arial", 8);
                            horizontalBarBitmap.VerticalAxis.Font = new Font("Arial", 8);

                            horizontalBarBitmap.HorizontalAxis.FormatLabel += new FormatLabelEventHandler(VerticalAxis_FormatLabel);
                            horizontalBarBitmap.Series = series;
                            verticalAxisType = table.Columns[yColumn].DataType;
                            verticalAxisColumn = table.Columns.IndexOf(yColumn);
                            verticalAxisTable = table;

                            horizontalBarBitmap.Bitmap = bitmap;
                            horizontalBarBitmap.Paint(g);
                            break;
                        case ChartType.Pie:
                            PieBitmap pieBitmap = new PieBitmap();
                            // The pie takes its values from the Y of the single series at index 0.
                            pieBitmap.Series.Clear();
                            pieBitmap.Series.Add(series);
                            pieBitmap.SeriesIndex = 0;
                            pieBitmap.HotSpotSize = 0;
                            pieBitmap.UseY = true;

                            pieBitmap.Bitmap = bitmap;
                            pieBitmap.Paint(g);
                            break;

                        // Chart types other than vertical bar, horizontal bar and pie throw.
                        default:
                            throw new InvalidOperationException(@"Unsupported ChartType '" + chart.ChartType.ToString() + @"'");
                    }

                    document.Image(bitmap);
                }
            }
        }

        /// <summary>
        /// Recursively renders the children of a template node. Each child looks up its stored
        /// results by node ID, then the AnalysisNode for keyInParentAN, the key path of the parent
        /// rows. It writes an Overview section with charts and a table; if the child has children
        /// of its own, it then writes a section per row and recurses with that row's key added.
        /// Each BeginSection is matched by an EndSection on every branch.
        /// </summary>
        private void RenderAnalysisElement(LoginInfo login, Document document, StoredAnalysisReport report, AnalysisTemplateTreeNode templateNode, FieldValues keyInParentAN, bool one) {
            one = false;

            foreach (AnalysisTemplateTreeNode node in templateNode.Children) {
                if (!one) {
                    document.BeginSection(string.Format("{0} - Overview", node.Name));
                }

                ResultNodeHash nodeHash = report.Report[node.ID.ToString()];
                if (nodeHash != null) {
                    // The key path selects the result for the particular parent row this section
                    // sits under.
                    AnalysisNode analysisNode = (AnalysisNode)nodeHash.Table[keyInParentAN];
                    if (analysisNode != null) {
                        // Tables are anonymised for the login before they reach any chart or
                        // table.
                        QueryDataTable table = Anonymise(login, analysisNode.Element.DataTable);

                        AddCharts(node, table, document);

                        if (node.IncludeTable) {
                            document.Table(table.CreateView(), new Document.TableOptions(true, node.IncludeTableFooter, true, node.QueryDef.Columns.GetStringAggregates()));
                        }

                        if (!one) {
                            document.EndSection();
                        }

                        if (node.Children.Count > 0) {
                            // The heading adds the Having filter in parentheses when one is set.
                            document.BeginSection(node.Name + (node.QueryDef.Having == null ? "" : " - (" + ((node.QueryDef.Having == null) ? "" : node.QueryDef.Having.ToString()) + ")"));

                            int[] keyColumns = table.Definition.GetKeyIndexes();

                            object[] values = new object[keyColumns.Length];
                            DataView view = table.CreateView();

                            StringBuilder myString = new StringBuilder();

                            foreach (DataRowView rowView in view) {
                                myString.Length = 0;

                                int j = 0;
                                // values collects raw key values for the child key, while the
                                // display callback builds the heading text, e.g. "A, B".
                                foreach (int index in keyColumns) {
                                    values[j++] = rowView.Row[index];
                                    NeedDisplayValueEventArgs e = new NeedDisplayValueEventArgs(index, rowView.Row[index]);
                                    VantageWeb.NeedDisplayValue(view, e);
                                    myString.Append(e.Text + ", ");
                                }

                                if (myString.Length > 0) {
                                    myString.Length -= 2;
                                }

                                document.BeginSection(myString.ToString());

                                FieldValues newKey = new FieldValues(values);
                                // At the top level the child key is a FieldValues wrapping the row
                                // key; below that, the row key is appended to the parent path, so
                                // the path grows by one entry per level.
                                FieldValues keyForSubAnalysis = keyInParentAN.Equals(specialCase) ? new FieldValues(new object[] { newKey }) : keyInParentAN.GetCopyOfValuesAppended(newKey);

                                RenderAnalysisElement(login, document, report, node, keyForSubAnalysis, false);

                                document.EndSection();
                            }

                            document.EndSection();
                        }
                    }
                    else {
                        // Missing results still close the Overview section, so sections stay
                        // balanced.
                        document.Paragraph("There was no data for this section.");
                        if (!one) {
                            document.EndSection();
                        }
                    }
                }
                else {
                    document.Paragraph("There was no data for this section.");
                    if (!one) {
                        document.EndSection();
                    }
                }
            }
        }
        /// <summary>
        /// Without the Identify Users permission, builds a copy of the table in which grouped
        /// columns that VantageWeb marks anonymous become string columns holding
        /// VantageWeb.Anonymise of each value's text. Other columns keep their type and values. The
        /// copy keeps the original definition, so key indexes still apply to it.
        /// </summary>
        private QueryDataTable Anonymise(LoginInfo login, QueryDataTable original) {
            if (VantageWeb.HasPermission(login, "Identify Users")) {
                return original;
            }

            QueryDataTable table = new QueryDataTable(original.Definition);

            bool[] anonColumn = new bool[original.Columns.Count];
            for (int col = 0; col < original.Columns.Count; col++) {
                DataColumn column = original.Columns[col];
                anonColumn[col] = original.Definition.Columns[col].Grouped && VantageWeb.IsAnonymousColumn(column.ColumnName);

                if (anonColumn[col]) {
                    table.Columns.Add(column.ColumnName, typeof(string));
                }
                else {
                    table.Columns.Add(column.ColumnName, column.DataType);
                }
            }

            foreach (DataRow row in original.Rows) {
                // Values come from a clone of the row's item array before the anonymised ones are
                // put in.
                object[] values = (object[])row.ItemArray.Clone();
                for (int col = 0; col < anonColumn.Length; col++) {
                    if (anonColumn[col]) {
                        values[col] = VantageWeb.Anonymise(values[col].ToString());
                    }
                }

                table.Rows.Add(values);
            }

            return table;
        }

        /// <summary>
        /// Maps a request format name to an ExportFormat. Matching is case-sensitive: "zip", "mht"
        /// and "word" are lower case but "PDF" is upper case, so "pdf" throws.
        /// </summary>
        internal static ExportFormat ParseFormatName(string formatName) {
            switch (formatName) {
                case "zip":
                    return ExportFormat.ZippedHtml;

                case "mht":
                    return ExportFormat.Mht;

                case "word":
                    return ExportFormat.Word;

                case "PDF":
                    return ExportFormat.PDF;

                default:
                    throw new Exception("Unsupported export format '" + formatName + "'");
            }

        }
    }
}
