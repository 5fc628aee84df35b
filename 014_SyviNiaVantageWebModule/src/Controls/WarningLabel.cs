/*
 * Renders a warning box: a div with class labelWarning that opens with a warning icon and its
 * localized alt text, then the panel's own child content, then the closing div. Text is kept in
 * ViewState, so it persists across postbacks, but the overridden tags shown here do not write it.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Controls {
  /// <summary>
  /// A panel that renders a warning label with an icon
  /// </summary>
  [
  DefaultProperty("Text"),
  ToolboxData("<{0}:WarningLabel runat=server></{0}:WarningLabel>")
  ]

  public class WarningLabel : Panel {

    [
    Bindable(true),
    
    Category("Appearance"),
    DefaultValue(""),
    Localizable(true)
    ]
    public string Text {
      get {
        // A key that was never set reads back as null; the getter turns that into an empty string,
        // so callers never get null.
        String s = (String)ViewState["Text"];
        return ((s == null) ? String.Empty : s);
      }
      set {
        ViewState["Text"] = value;
      }
    }

    /// <summary>
    /// Base is not called, so Panel's own opening tag and attributes are not emitted; this div
    /// replaces them.
    /// </summary>
    public override void RenderBeginTag(HtmlTextWriter writer) {
      if (DesignMode) {
        // In the designer an olive "Warning" caption is written before the normal markup.
        writer.Write("<font color=\"Olive\">Warning</font>");
      }
      writer.WriteBeginTag("div");
      writer.WriteAttribute("class", "labelWarning");
      // WriteBeginTag leaves the tag open for attributes; TagRightChar closes it.
      writer.Write(HtmlTextWriter.TagRightChar); //finish <div>

      writer.WriteBeginTag("img");
      writer.WriteAttribute("src", VantageWeb.VirtualPath("/Images/Warning.png"));
      writer.WriteAttribute("alt", VantageWeb.Localize("WarningLabel.Warning"));
      writer.Write(" />");

      writer.Write("&nbsp;");
    }

    /// <summary>
    /// Closes the div opened in RenderBeginTag; the two overrides must stay paired.
    /// </summary>
    public override void RenderEndTag(HtmlTextWriter writer) {
      writer.WriteEndTag("div");
    }
  }
}
