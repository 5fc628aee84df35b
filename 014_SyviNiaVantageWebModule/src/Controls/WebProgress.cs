using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Common.Queries;

namespace SyviNia.Vantage.WebModule.Controls {
  /// <summary>
  /// Displays a progress control
  /// </summary>
  [
  DefaultProperty("Text"),
  ToolboxData("<{0}:WebProgress runat=server></{0}:WebProgress>")
  ]
  public class WebProgress : WebControl {
    private int value;
    private int max = 100;
    private String width = "14em";

    /// <summary>
    /// Gets or sets the value of the progress bar
    /// </summary>
    [
    Bindable(true),
    
    Category("Appearance"),
    DefaultValue(0),
    Localizable(true)
    ]
    public int Value {
      get {
        return value;
      }
      set {
        this.value = value;
      }
    }

    /// <summary>
    /// Gets or sets the maximum value of the progress bar
    /// </summary>
    [
    Bindable(true),
    
    Category("Appearance"),
    DefaultValue(100),
    Localizable(true)
    ]
    public int Max {
      get {
        return max;
      }
      set {
        max = value;
      }
    }

  	/// <summary>
    /// Gets or sets the width of the progress bar
    /// </summary>
    [
    Bindable(true),
    
    Category("Appearance"),
    DefaultValue("14em"),
    Localizable(true)
    ]    
    public string BarWidth{
    	get {
    		return width;
    	}
    	set {
    		width = value;
    	}
    }

    protected override void RenderContents(HtmlTextWriter output) {
      // With max 0 the float division gives Infinity or NaN instead of throwing. Value 30 and max
      // 120 give 0.25.
      float percent = (float)value / (float)max;

      // {0:n0} rounds the percentage to a whole number, e.g. 25.0 becomes "25"; values are not
      // clamped, so value above max gives a width over 100%.
      output.WriteLine("<div class=\"progressBack\" style=\"width: {1}\"><div class=\"progressBar\" style=\"width: {0:n0}%\"></div></div>", percent * 100, width);
    }
  }
}
