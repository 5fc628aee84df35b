/*
 * Renders a trend graph as one server-drawn image. At render time the control stores its
 * WebTrendGraphData in session under "TrendGraph_" + ID + "_LastView". It then writes an image
 * whose URL passes this ID to WebTrendGraphRender.ashx, which draws the picture. There is no
 * toolbar or client script.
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
using SyviNia.Library;

namespace SyviNia.Vantage.WebModule.Controls
{
  /// <summary>
  /// Renders a trend graph control
  /// </summary>
  [
  DefaultProperty("Text"),
  ToolboxData("<{0}:WebTrendGraph runat=server></{0}:WebTrendGraph>")
  ]
  public class WebTrendGraph : WebControl
  {
    /// <summary>
    /// While this is null, nothing is rendered and nothing is stored in session.
    /// </summary>
    private WebTrendGraphData graphData;

    /// <summary>
    /// Gets or sets the graph data
    /// </summary>
    public WebTrendGraphData GraphData
    {
      get
      {
        return graphData;
      }
      set
      {
        graphData = value;
      }
    }

    protected override void RenderContents(HtmlTextWriter output)
    {
      if (DesignMode)
      {
        // In the designer only a placeholder is written and the session is not touched.
        output.Write("[WebTrendGraph]");
        return;
      }

      if (graphData != null)
      {
        // The session key must match the key the render handler builds from the id query
        // parameter, or that handler reports no graph data.
        Page.Session["TrendGraph_" + ID + "_LastView"] = graphData;

        output.WriteBeginTag("div");
        output.WriteAttribute("class", "chart");
        output.Write(HtmlTextWriter.TagRightChar);

        output.WriteBeginTag("img");
        output.WriteAttribute("id", "chartimage_" + ID);
        // The image reuses the "chartimage_" id prefix and "WebChart.Chart" alt text of the chart
        // control.
        output.WriteAttribute("src", ChartUrl());
        output.WriteAttribute("alt", VantageWeb.Localize("WebChart.Chart"));
        output.Write(" />");
        output.WriteEndTag("div");
        output.WriteBreak();
      }
    }

    private string ChartUrl()
    {
      String url;

      // For ID "g1" this yields the handler's virtual path plus "?id=g1".
      url = String.Format(VantageWeb.VirtualPath("/Controls/WebTrendGraphRender.ashx") + "?id={0}", ID);
      return url;
    }

    /// <summary>
    /// Writes a span with class "tool" holding a "#" link that runs onClick, followed by the icon
    /// and the HTML-encoded text. The text is written even when it is empty.
    /// </summary>
    private void RenderToolButton(HtmlTextWriter output, string icon, string text, string onClick)
    {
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

      output.Write("&nbsp;");
      output.WriteEncodedText(text);

      output.Write("&nbsp;&nbsp;");
      output.WriteEndTag("a");
      output.WriteEndTag("span");
    }
  }
}
