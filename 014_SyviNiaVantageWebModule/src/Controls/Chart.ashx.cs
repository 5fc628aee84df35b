/*
 * Renders a chart image for an HTTP request from table data that an earlier page stored in session
 * state under a key built from the id parameter. ProcessRequest checks the requested chart type
 * and sizes a bitmap. It then asks CreateGraphSeries to turn rows of the stored WebTable into
 * labelled points. A vertical bar, horizontal bar or pie renderer paints those points, and the
 * image is streamed back as PNG. The bar renderers call VerticalAxis_FormatLabel for their axis
 * labels, and that method reads verticalAxisType, so the field must be assigned before Paint runs.
 */
#region using

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web.Services;
using System.Web.SessionState;
using SyviNia.Charts;
using SyviNia.Library;
using SyviNia.Vantage.WebModule.Code;

#endregion

namespace SyviNia.Vantage.WebModule.Controls
{
	/// <summary>
	/// Provides the server side data rendering of webcharts
	/// </summary>
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	public class Chart : System.Web.IHttpHandler, IReadOnlySessionState, IRequiresSessionState
	{
		/// <summary>
		/// Column type of the plotted values for the current request, read only by
		/// VerticalAxis_FormatLabel during Paint; pie charts never set it.
		/// </summary>
		private Type verticalAxisType;

		/// <summary>
		/// Process the web service request, and provide an image to the client as requested
		/// </summary>
		/// <param name="context">the current http context for this request</param>
		public void ProcessRequest(System.Web.HttpContext context)
		{
			// Any type other than the three renderers, including a missing type parameter, gets a
			// text reply before session data is read.
			if(context.Request.Params["type"] != "bar" && context.Request.Params["type"] != "pie" && context.Request.Params["type"] != "hbar") {
				context.Response.ContentType = "text/plain";
				context.Response.Write("Invalid chart type");
				return;
			}

			// A missing session entry, or one without a table, falls through to the "Data could
			// not be found" reply.
			WebChartData data = (WebChartData)context.Session["Chart_" + context.Request.Params["id"] + "_LastView"];

			if(data != null && data.WebTable != null) {
				WebTable webTable = data.WebTable;
				// Requested sizes are capped at 1920 by 1080 and default to 600 by 300, so w=2500
				// gives 1920; a non-numeric value makes int.Parse throw.
				int width = Math.Min(1920, (context.Request.Params["w"] != null ? int.Parse(context.Request.Params["w"]) : 600));
				int height = Math.Min(1080, (context.Request.Params["h"] != null ? int.Parse(context.Request.Params["h"]) : 300));

				using(Bitmap bitmap = new Bitmap(width, height))
				using(Graphics graphics = Graphics.FromImage(bitmap))
				using(Font axisFont = new Font("Arial", 8)) {
				graphics.FillRectangle(Brushes.White, 0, 0, bitmap.Width, bitmap.Height);
				string column = context.Request.Params["col"];
				// Plots the column named by col, or the query's sort column when col is absent.
				int sortColumn = data.Query.Columns.IndexOfDisplayMatch(column ?? data.Query.Order.Column);
				// Defaults to 25 and becomes the limit on how many rows CreateGraphSeries plots.
				int maxCount = (context.Request.Params["count"] != null ? int.Parse(context.Request.Params["count"]) : 25);
				GraphSeries series = CreateGraphSeries((LoginInfo)context.Session["Login"], webTable, sortColumn, context.Request.Params["type"] == "pie", maxCount, data.AutoScrambleUser);
				graphics.SetClip(new RectangleF(0, 0, bitmap.Width, bitmap.Height));
				if(context.Request.Params["type"] == "bar") {
					VerticalBarBitmap barDisplay = new VerticalBarBitmap();
					barDisplay.VerticalAxis.GridColor = Color.LightGray;
					barDisplay.VerticalAxis.ShowText = true;
					barDisplay.VerticalAxis.ShowGrid = true;
					barDisplay.HorizontalAxis.Font = axisFont;
					barDisplay.VerticalAxis.Font = axisFont;
					barDisplay.VerticalAxis.FormatLabel += new FormatLabelEventHandler(VerticalAxis_FormatLabel);
					barDisplay.Series = series;
					verticalAxisType = webTable.Columns[sortColumn].DataType;
					barDisplay.Paint(graphics);
				}
				else if(context.Request.Params["type"] == "hbar") {
					HorizontalBarBitmap barDisplay = new HorizontalBarBitmap();
					barDisplay.HorizontalAxis.GridColor = Color.LightGray;
					barDisplay.HorizontalAxis.ShowText = true;
					barDisplay.HorizontalAxis.ShowGrid = true;
					barDisplay.HorizontalAxis.Font = axisFont;
					barDisplay.VerticalAxis.Font = axisFont;
					barDisplay.HorizontalAxis.FormatLabel += new FormatLabelEventHandler(VerticalAxis_FormatLabel);
					barDisplay.Series = series;
					verticalAxisType = webTable.Columns[sortColumn].DataType;
					barDisplay.Bitmap = bitmap;
					barDisplay.Paint(graphics);
				}
				else if(context.Request.Params["type"] == "pie") {
					PieBitmap pieDisplay = new PieBitmap();
					// Clearing first leaves this series alone at index 0, which SeriesIndex then
					// selects.
					pieDisplay.Series.Clear();
					pieDisplay.Series.Add(series);
					pieDisplay.SeriesIndex = 0;
					pieDisplay.HotSpotSize = 0;
					pieDisplay.UseY = true;
					pieDisplay.Bitmap = bitmap;
					pieDisplay.Paint(graphics);
				}

				context.Response.ContentType = "image/png";
				using(System.IO.MemoryStream fs = new System.IO.MemoryStream()) {
					bitmap.Save(fs, ImageFormat.Png);
					fs.WriteTo(context.Response.OutputStream);
				}
				}
			}
			else {
				context.Response.ContentType = "text/plain";
				context.Response.Write("Data could not be found");
			}
		}

		void VerticalAxis_FormatLabel(object sender, FormatLabelEventArgs e)
		{
			if(verticalAxisType == typeof(TimeSpan)) {
				// TimeSpan values are stored by CreateGraphSeries as seconds, so they are turned
				// back into ticks here: 90 becomes 1 minute 30 seconds before ToTime formats it.
				// Other column types keep the renderer's default label.
				e.Label = VantageWeb.Metrics.ToTime(new TimeSpan((long)(e.Value * TimeSpan.TicksPerSecond)));
			}
		}

		private GraphSeries CreateGraphSeries(LoginInfo login, WebTable webTable, int valuesColumn, bool isPie, int countRestrict, bool autoScrambleUser)
		{
			GraphSeries series = new GraphSeries();
			series.LineWidth = 1;
			series.ShowAverage = false;
			series.ForeColor = Color.Empty;
			series.ShadeFromColor = Color.Empty;
			series.ShadeToColor = Color.White;

			int[] keyIndexes = webTable.KeyIndexes();
			// Points are built only when at least one column is not a key column; otherwise the
			// series stays empty and is only colorised.
			if(keyIndexes.Length < webTable.Columns.Count) {
				float values = 0;
				// X is the row index, so the points run from 0 to min(limit, rows) - 1 in table
				// order.
				for(int j = 0; j < Math.Min(countRestrict, webTable.Count); j++) {

					Type columnType = webTable.Value(j, valuesColumn).GetType();
					string columnName = "";
					object[] keyValues = new object[keyIndexes.Length];
					for(int k = 0; k < keyIndexes.Length; k++) {
						keyValues[k] = webTable.Value(j, keyIndexes[k]);
					}
					// Labels come from the key columns when the table has keys, otherwise from the
					// first column's display text.
					if(keyIndexes != null && keyIndexes.Length > 0) {
						columnName = VantageWeb.KeyName(login, webTable.KeyNames(), keyValues, autoScrambleUser);
					}
					else {
						columnName = webTable.Display(j, 0);
					}

					if(columnType == typeof(bool) || columnType == typeof(byte) || columnType == typeof(char) || columnType == typeof(decimal) || columnType == typeof(double) || columnType == typeof(short) || columnType == typeof(int) || columnType == typeof(long) || columnType == typeof(sbyte) || columnType == typeof(float) || columnType == typeof(ushort) || columnType == typeof(uint) || columnType == typeof(ulong)) {
						float v = Convert.ToSingle(webTable.Value(j, valuesColumn));
						series.Add(columnName, new PointF(j, v));
						// Only numeric values feed this running sum, which the pie remainder slice
						// subtracts from the footer total.
						values += v;
					}
					else if(columnType == typeof(TimeSpan)) {
						series.Add(columnName, new PointF(j, (float)((TimeSpan)webTable.Value(j, valuesColumn)).TotalSeconds));
					}
					else if(columnType == typeof(DateTime)) {
						// Dates plot as whole days since DateTime.MinValue, because the integer
						// tick division truncates before the float cast.
						series.Add(columnName, new PointF(j, (float)(((DateTime)webTable.Value(j, valuesColumn)).Ticks / TimeSpan.TicksPerDay)));
					}
					else {
						series.Add(columnName + " (Unknown Type)", new PointF(j, 0));
					}

				}

				// For pies with more rows than the limit, one extra slice at x = limit holds the
				// footer total less the plotted sum: a footer of 100 with plotted rows summing 70
				// gives 30. The type is taken from row 0, and only numeric types get this slice.
				if(isPie && webTable.Count > countRestrict) {
					Type columnType = webTable.Value(0, valuesColumn).GetType();
					if(columnType == typeof(bool) || columnType == typeof(byte) || columnType == typeof(char) || columnType == typeof(decimal) || columnType == typeof(double) || columnType == typeof(short) || columnType == typeof(int) || columnType == typeof(long) || columnType == typeof(sbyte) || columnType == typeof(float) || columnType == typeof(ushort) || columnType == typeof(uint) || columnType == typeof(ulong)) {
						series.Add("All Remaining Data", new PointF(countRestrict, (long)webTable.FooterValue(valuesColumn) - values));
					}

				}

			}

			series.Colorise(new GraphColoriseDelegate(VantageWeb.ChartColoriseFunc));

			return series;
		}

		/// <summary>
		/// Finds out if this webservice can be re-used over multiple requests (always false)
		/// </summary>
		public bool IsReusable
		{
			// Returning false gives each request its own handler instance, so verticalAxisType is
			// not shared between requests.
			get
			{
				return false;
			}
		}
	}

}
