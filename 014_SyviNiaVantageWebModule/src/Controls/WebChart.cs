/*
 * Renders a chart of one column of query results. At render time the control stores its
 * WebChartData in session under "Chart_" + ID + "_LastView". It then writes three toolbar links
 * that switch the chart type in script, an image whose URL points at WebChartRender.ashx with this
 * control's ID, and two script blocks. The first loads wsyWebChart.js, and the second calls
 * wsy.webchart.create when the page is ready. WebChartData carries the query, table, column, chart
 * type, item limit and scramble flag, each fixed at construction.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Reports;
using SyviNia.Common;
using SyviNia.Common.Queries;

namespace SyviNia.Vantage.WebModule.Controls {
  /// <summary>
  /// Renders the WebChart control
  /// </summary>
  [
  DefaultProperty("Text"),
  ToolboxData("<{0}:WebChart runat=server></{0}:WebChart>")
  ]
  public class WebChart : WebControl {

    /// <summary>
    /// Null until assigned; while it is null, RenderContents writes nothing outside design mode.
    /// </summary>
    private WebChartData chartData;

    /// <summary>
    /// Gets or sets the chart data
    /// </summary>
    public WebChartData ChartData {
      get {
        return chartData;
      }
      set {
        chartData = value;
      }
    }

    /// <summary>
    /// In the designer only a "[WebChart]" placeholder is written and nothing is stored in session.
    /// </summary>
    protected override void RenderContents(HtmlTextWriter output) {
      if (DesignMode) {
        output.Write("[WebChart]");
        return;
      }

      if (chartData != null) {
        // The key embeds the control ID, which is the same value sent as the id parameter in the
        // image URL and the script call. Each render overwrites the previous entry for that ID.
        Page.Session["Chart_" + ID + "_LastView"] = chartData;

        output.WriteBeginTag("div");
        output.WriteAttribute("class", "chart");
        output.Write(HtmlTextWriter.TagRightChar);

        output.WriteBeginTag("div");
        output.WriteAttribute("class", "chartTools");
        output.Write(HtmlTextWriter.TagRightChar);

        // Each button's onClick passes this control's ID and a type code, and ends with "return
        // false" so the "#" link does not navigate.
        RenderToolButton(output, VantageWeb.VirtualPath("/Images/BarChart.png"), VantageWeb.Localize("WebChart.Bar"), "wsy.webchart.changeType('" + ID + "', 'bar'); return false;");
        RenderToolButton(output, VantageWeb.VirtualPath("/Images/HorizontalBarChart.png"), VantageWeb.Localize("WebChart.HBar"), "wsy.webchart.changeType('" + ID + "', 'hbar'); return false;");
        RenderToolButton(output, VantageWeb.VirtualPath("/Images/PieChart.png"), VantageWeb.Localize("WebChart.Pie"), "wsy.webchart.changeType('" + ID + "', 'pie'); return false;");

        output.WriteEndTag("div");

        output.WriteBeginTag("img");
        output.WriteAttribute("id", "chartimage_" + ID);
        // The initial image URL comes from the same chart type, column and item limit that are
        // passed to the script below.
        output.WriteAttribute("src", ChartUrl(chartData.Type, chartData.Column, chartData.MaxItems));
        output.WriteAttribute("alt", VantageWeb.Localize("WebChart.Chart"));
        output.Write(" />");
        // Closes the outer "chart" div; the toolbar div was closed earlier.
        output.WriteEndTag("div");
        output.WriteBreak();

        output.WriteBeginTag("script");
        output.WriteAttribute("type", "text/javascript");
        // The shared client script must load before the inline block that calls
        // wsy.webchart.create.
        output.WriteAttribute("src", VantageWeb.VirtualPath("/Scripts/wsyWebChart.js"));
        output.Write(HtmlTextWriter.TagRightChar);
        output.WriteEndTag("script");

        output.WriteBeginTag("script");
        output.WriteAttribute("type", "text/javascript");
        output.Write(HtmlTextWriter.TagRightChar);
        // Doubled braces are literal braces for String.Format. The placeholders are {0} the
        // control ID (also used to build the image id), {1} the handler path, {2} the script type
        // code, {3} the column and {4} the item limit. The width callback returns the image
        // container's width, and the height callback returns one third of the window height,
        // rounded.
        output.Write(String.Format(@"
            $(function() {{ 
              wsy.webchart.create(
                '{0}', 
                'chartimage_{0}', 
                '{1}', 
                '{2}', 
                function() {{ return $('#chartimage_{0}').parent().width(); }}, 
                function() {{ return Math.round($(window).height() / 3); }}, 
                '{3}', 
                {4}
              ); 
            }});", ID, VantageWeb.VirtualPath("/Controls/WebChartRender.ashx"), ToJSChartType(chartData.Type), chartData.Column, chartData.MaxItems));
        output.WriteEndTag("script");
      }
    }

    /// <summary>
    /// Maps the enum to the script's codes; any value not listed falls back to "bar".
    /// </summary>
    private string ToJSChartType(ChartType type) {
      switch (type) {
        case ChartType.Bar:
          return "bar";
        case ChartType.HorizontalBar:
          return "hbar";
        case ChartType.Pie:
          return "pie";
      }

      return "bar";
    }

    /// <summary>
    /// Builds the image URL. For example, ID "c1", Pie, column "Host Name" and 10 items give the
    /// handler path followed by "?id=c1&amp;type=pie&amp;col=Host+Name&amp;count=10". The column is
    /// URL-encoded, so the space becomes "+". Types other than Pie or HorizontalBar map to "bar".
    /// </summary>
    private string ChartUrl(ChartType type, string column, int maxItems) {
      String url;
      String t = "bar";
      if (type == ChartType.Pie) {
        t = "pie";
      }
      if (type == ChartType.HorizontalBar) {
        t = "hbar";
      }

      url = String.Format(VantageWeb.VirtualPath("/Controls/WebChartRender.ashx") + "?id={0}&type={1}&col={2}&count={3}", ID, t, HttpUtility.UrlEncode(column), maxItems);
      return url;
    }

    /// <summary>
    /// Writes a span with class "tool" holding a "#" link that runs onClick, with icon spacing
    /// written as non-breaking spaces.
    /// </summary>
    private void RenderToolButton(HtmlTextWriter output, string icon, string text, string onClick) {
      output.WriteBeginTag("span");
      output.WriteAttribute("class", "tool");
      output.Write(HtmlTextWriter.TagRightChar);

      output.WriteBeginTag("a");
      output.WriteAttribute("href", "#");
      output.WriteAttribute("onClick", onClick);
      output.Write(HtmlTextWriter.TagRightChar);

      output.Write("&nbsp;&nbsp;");
      output.WriteBeginTag("img");
      output.WriteAttribute("src", icon);
      output.WriteAttribute("alt", text);
      output.Write(" />");

      // With null or empty text only the icon is shown; otherwise the text is HTML-encoded after
      // one more space.
      if (text != null && text != "") {
        output.Write("&nbsp;");
        output.WriteEncodedText(text);
      }

      output.Write("&nbsp;&nbsp;");
      output.WriteEndTag("a");
      output.WriteEndTag("span");
    }
  }

  /// <summary>
  /// Holds a chart data series used for the web chart control
  /// </summary>
  public class WebChartData {
    /// <summary>
    /// These fields are set only by the constructor and exposed read-only.
    /// </summary>
    private QueryDefinition query;
    private WebTable webTable;
    private String column;
    private ChartType chartType;
    private int maxItems;
    private bool autoScrambleUser;

    /// <summary>
    /// Constructs a new WebChart Data instance
    /// </summary>
    /// <param name="query">The query for chart</param>
    /// <param name="webTable">The current web table</param>
    /// <param name="column">The chart column</param>
    /// <param name="chartType">The type of char to create</param>
    /// <param name="maxItems">The maximum number of items to display on the chart</param>
    /// <param name="autoScrambleUser">Should user columns be automatically scrambled</param>
    public WebChartData(QueryDefinition query, WebTable webTable, String column, ChartType chartType, int maxItems, bool autoScrambleUser) {
      // Values are stored as given, with no checks.
      this.query = query;
      this.webTable = webTable;
      this.column = column;
      this.chartType = chartType;
      this.maxItems = maxItems;
      this.autoScrambleUser = autoScrambleUser;
    }

    /// <summary>
    /// Gets the query
    /// </summary>
    public QueryDefinition Query {
      get {
        return query;
      }
    }

    /// <summary>
    /// Gets the web table
    /// </summary>
    public WebTable WebTable {
      get {
        return webTable;
      }
    }

    /// <summary>
    /// Gets the chart type used
    /// </summary>
    public ChartType Type {
      get {
        return chartType;
      }
    }

    /// <summary>
    /// Gets the chart column
    /// </summary>
    public string Column {
      get {
        return column;
      }
    }

    /// <summary>
    /// Gets the maximum number of items displayed on the chart
    /// </summary>
    public int MaxItems {
      get {
        return maxItems;
      }
    }

    /// <summary>
    /// Gets whether user columns should be automatically scrambled
    /// </summary>
    public bool AutoScrambleUser {
      get {
        return autoScrambleUser;
      }
    }
  }
}
