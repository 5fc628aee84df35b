/*
 * An HTTP handler that turns the trend graph data held in session into a PNG image. ProcessRequest
 * finds the data under the key built from the id parameter and fills a white 600 by 300 bitmap. It
 * then sets up a SpyGraphRender, configures its axes in PrepareGraph, and paints the series.
 * During painting, gsc_FormatLabel chooses each value's label from the type of the column's
 * member. The spygraph field links the request to that label callback.
 */
using System;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using SyviNia.Charts;
using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Reports;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Controls
{
  [WebService(Namespace = "http://tempuri.org/")]
  [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
  public class WebTrendGraphRender : IHttpHandler, IReadOnlySessionState, IRequiresSessionState
  {
    private SpyGraphRender spygraph = null;

    public void ProcessRequest(HttpContext context)
    {
      // Session access is read-only. A missing id still builds a key, and that lookup finds
      // nothing.
      WebTrendGraphData chartData = (WebTrendGraphData)context.Session["TrendGraph_" + context.Request.Params["id"] + "_LastView"];
      if (chartData == null)
      {
        context.Response.ContentType = "text/plain";
        context.Response.Write("No graph data present");
        return;
      }

      // The bitmap is filled white so any area the renderer leaves unpainted is not transparent.
      Bitmap b = new Bitmap(600, 300);
      Graphics.FromImage(b).FillRectangle(Brushes.White, 0, 0, b.Width, b.Height);

      spygraph = new SpyGraphRender();
      spygraph.GraphAreaColor = Color.WhiteSmoke;
      spygraph.BackColor = Color.White;
      spygraph.HorizontalAxis.GridColor = Color.White;
      spygraph.VerticalAxis.GridColor = Color.White;
      // Subscribed before Paint so every axis and value label passes through gsc_FormatLabel.
      spygraph.FormatLabel += new FormatLabelEventHandler(gsc_FormatLabel);

      spygraph.Series = chartData.Gsc;
      // Series are assigned before PrepareGraph and Paint, so the painted graph uses this
      // request's data and axis settings.
      PrepareGraph(spygraph, chartData.AggregateCol, chartData.TemplateElement);
      spygraph.Paint(b);

      context.Response.ContentType = "image/png";
      // The PNG is encoded into a seekable memory stream first, because GDI+ PNG encoding needs to
      // seek and the response stream cannot.
      using (MemoryStream stm = new MemoryStream())
      {
        b.Save(stm, System.Drawing.Imaging.ImageFormat.Png);
        stm.WriteTo(context.Response.OutputStream);
      }
    }

    private void PrepareGraph(SpyGraphRender graph, AggregateCol aggregateCol, TrendReportTemplateElement templateElement)
    {
      graph.Text = "";

      // Vertical ticks fall every 10 units, and horizontal ticks every 1 unit, one per time step.
      graph.VerticalAxis.TickInterval = 10;
      graph.VerticalAxis.ShowText = true;
      graph.VerticalAxis.Text = aggregateCol.Display;
      graph.VerticalAxis.Font = new Font("Arial", 8);
      graph.VerticalAxis.ShowGrid = true;

      graph.HorizontalAxis.TickInterval = 1;
      graph.HorizontalAxis.ShowText = true;

      // The horizontal axis title is the display name of the template's time unit.
      graph.HorizontalAxis.Text = TrendReportTemplate.GetTimeUnitDisplay(templateElement.TimeUnit);
      graph.HorizontalAxis.Font = new Font("Arial", 8);
      graph.HorizontalAxis.ShowGrid = true;
    }

    private void gsc_FormatLabel(object sender, FormatLabelEventArgs e)
    {
      // If the sender is not a series collection, the renderer's current series are used instead.
      GraphSeriesCollection gsc = sender as GraphSeriesCollection;
      if (gsc == null)
      {
        gsc = spygraph.Series;
      }

      Member m = gsc[e.Column].Data as Member;
      if (m != null && m.IsByteSize)
      {
        e.Label = VantageWeb.Metrics.ToSize((long)e.Value);
      }
      else if (m != null && (m.Type == typeof(DateTime) || m.Type == typeof(TimeSpan)))
      {
        // Date and time values are treated as ticks, at 10,000,000 per second. For example,
        // 2,500,000 gives "0.250" seconds, while one second or more goes to Metrics.ToTime.
        if (e.Value == 0)
        {
          e.Label = "0";
        }
        else if (e.Value < 10000000)
        {
          e.Label = (e.Value / 10000000f).ToString("n3");
        }
        else
        {
          e.Label = VantageWeb.Metrics.ToTime(new TimeSpan((long)e.Value));
        }
      }
      else
      {
        // Other values are shown without decimals, so 12345.6 becomes "12,346" under the current
        // culture's grouping.
        e.Label = e.Value.ToString("n0");
      }
    }

    /// <summary>
    /// False means a new handler is created for each request, so the spygraph field is not shared
    /// between requests.
    /// </summary>
    public bool IsReusable
    {
      get
      {
        return false;
      }
    }
  }
}
