using System;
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
  /// <summary>
  /// Holds a trend graph data 
  /// </summary>
  public class WebTrendGraphData
  {
    private String name;
    private AggregateCol aggregateCol;
    private TrendReportTemplateElement templateElement;
    private GraphSeriesCollection gsc;

    /// <summary>
    /// Constructs a trend graph data instance
    /// </summary>
    /// <param name="name">The data series name</param>
    /// <param name="aggregateCol">The aggregate column holding the data</param>
    /// <param name="templateElement">The trend report used</param>
    /// <param name="gsc">The graph series collection used</param>
    public WebTrendGraphData(String name, AggregateCol aggregateCol, TrendReportTemplateElement templateElement, GraphSeriesCollection gsc)
    {
      this.name = name;
      this.aggregateCol = aggregateCol;
      this.templateElement = templateElement;
      this.gsc = gsc;
    }

    /// <summary>
    /// Gets the graph name
    /// </summary>
    public String Name
    {
      get
      {
        return name;
      }
    }

    /// <summary>
    /// Gets the aggregate column
    /// </summary>
    public AggregateCol AggregateCol
    {
      get
      {
        return aggregateCol;
      }
      set
      {
        aggregateCol = value;
      }
    }

    /// <summary>
    /// Gets the trend report template
    /// </summary>
    public TrendReportTemplateElement TemplateElement
    {
      get
      {
        return templateElement;
      }
    }

    /// <summary>
    /// Gets the graph series collection
    /// </summary>
    public GraphSeriesCollection Gsc
    {
      get
      {
        return gsc;
      }
      set
      {
        gsc = value;
      }
    }

  }
}
