/*
 * Renders a drop-down organisation tree picker together with the client script that runs it, and
 * serves the group data that script asks for. The browser side calls ajaxRequest against
 * OrganisationSelectorData and builds nested lists from each reply. Choosing a node writes its
 * path and id into two hidden inputs, whose names GetPathParamName and GetIDParamName return, and
 * may post back. OrganisationSelectorData answers req=groups in one of two ways: the children of a
 * path sorted by name, or every descendant whose name contains a search term. Each script function
 * and element id is prefixed through PartID with the control's ID, so several selectors can share
 * one page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.Services;
using System.Xml.Serialization;
using SyviNia.Common;
using static SyviNia.Common.Organization;
using SyviNia.Library;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Controls
{
	public class OrganisationSelector : System.Web.UI.WebControls.WebControl
	{
			/// <summary>
			/// Caption shown in the active-filter span at render time. When it is null or empty,
			/// the caption is "(No filter)".
			/// </summary>
			private string selectedEntities = null;
			/// <summary>
			/// Joins the prefix, the control ID and the part name. For example, ID "org1" with part
			/// "idinput" gives "orgselector_org1_idinput". The same string serves as the element
			/// id, the form field name and the script function name.
			/// </summary>
			private string PartID(string part) 
			{
				return "orgselector_" + ID + "_" + part;
			}
			/// <summary>
			/// After a selection, this field holds the id of the chosen node, which is the server's
			/// MakeID form of the group path. After a clear, it holds the literal "clear".
			/// </summary>
			public string GetIDParamName() 
			{
				return PartID("idinput");
			}

			public string GetPathParamName() 
			{
				return PartID("pathinput");
			}						

			/// <summary>
			/// Writes the script block first, then the two hidden inputs, the caption link and
			/// finally the hidden drop-down. The script finds each of these elements by its PartID
			/// id, so the part names used here must match the ones in the script.
			/// </summary>
			protected override void RenderContents(HtmlTextWriter output)
			{
				// The designer has no live Page or virtual paths for the script, so only a
				// placeholder is written there.
				if (DesignMode) 
				{
					output.Write("[OrganisationSelector]");
					return;			
				}
				
				output.WriteBeginTag("script");
				output.WriteAttribute("type", "text/javascript");
				output.Write(HtmlTextWriter.TagRightChar);
				
				// encodehtml escapes text for HTML. sanitise escapes backslashes, quotes and
				// newlines for a single-quoted JS literal, then HTML-encodes the result because it
				// sits inside an onclick attribute. populatetreenodefunc replaces an element's
				// content with one li per group; an expand link appears only when childCount > 0.
				// selectnodefunc fills the hidden inputs and, when AutoPostback was true at render
				// time, runs a postback with argument "orgselector_<ID>_orgfilterchanged".
				// expandtreefunc toggles a node and fetches its children by path each time it
				// opens. showfunc moves the drop-down under body, 20px below the link.
				output.Write(@"

function " + PartID("encodehtml") + @"(input) {
  return String(input).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;').replace(/""/g, '&quot;').replace(/'/g, '&#39;');
}

function " + PartID("sanitise") + @"(input) {
  return " + PartID("encodehtml") + @"(String(input).replace(/\\/g, '\\\\').replace(/'/g, '\\\'').replace(/""/g, '\\""').replace(/\r/g, '\\r').replace(/\n/g, '\\n'));
}

function " + PartID("populatetreenodefunc") + @"(element, data) {
  element.html('');
  var appendblock = '';
  appendblock += '<ul>';

  if (data.groups.length > 0) {
    for (i = 0; i < data.groups.length; i++) {
      var id = " + PartID("sanitise") + @"(data.groups[i].id);
      var path = " + PartID("sanitise") + @"(data.groups[i].path);
      var name = data.groups[i].name;

      window.onerror = function (desc, page, line, chr) {
          alert('Error while populating tree node: ' + desc + '\n' +
            'Page: ' + page + '\n' +
            'Line: ' + line + '\n' +
            'Chr: ' + chr + '\n\n' +
            'Node id: ' + id + '\n' +
            'Node path: ' + path + '\n' +
            'Node name: ' + name + '\n');
        };

      appendblock += '<li id=""' + id + '"">';
      if (data.groups[i].childCount > 0) 
        appendblock += '<a href=""#"" id=""' + id + '__treelink"" onclick=""" + PartID("expandtreefunc") + @"(\'' + id + '\', \'' + path + '\'); return true;""><img id=""' + id + '__treeimg"" src=""" + VantageWeb.VirtualPath("/Images/treePlus.gif") + @""" /></a> ';
      else
        appendblock += '<img id=""' + id + '__treeimg"" src=""" + VantageWeb.VirtualPath("/Images/treeLeaf.gif") + @""" /> ';
      appendblock += '<span id=""' + id + '__selectlinkcontainer"">';

      appendblock += '<a href=""#"" id=""' + id + '__selectlink"" onclick=""" + PartID("selectnodefunc") + @"(\'' + id + '\', \'' + path + '\')"">';

      appendblock += '<img id=""' + id + '__img"" src=""" + VantageWeb.VirtualPath("/Images/Department.png") + @""" /> ';
      appendblock += " + PartID("encodehtml") + @"(name);
      appendblock += '</a></span>';
      appendblock += '<ul id=""' + id + '__children"" style=""display: none;""></ul>';
      appendblock += '</li>';
    }
  } else {
    appendblock += '<li><img src=""" + VantageWeb.VirtualPath("/Images/treeLeaf.gif") + @""" /> <img src=""" + VantageWeb.VirtualPath("/Images/PageQuestion.png") + @""" /> No data</li>';
  }
  appendblock += '</ul>';
  element.append(appendblock);
}

function " + PartID("selectnodefunc") + @"(baseid, groupPath) {
  var groupNode = $('#' + baseid);
  var selectlinkNode = $('#' + baseid + '__selectlink');
  var selectlinkContainerNode = $('#' + baseid + '__selectlinkcontainer');
  var treelinkNode = $('#' + baseid + '__treelink');
  var treeimgNode = $('#' + baseid + '__treeimg');
  var imgNode = $('#' + baseid + '__img');
  var childrenNode = $('#' + baseid + '__children');
  var activefilterNode = $('#" + PartID("activefilter") + @"');
  var dropdownNode = $('#" + PartID("dropdown") + @"');

  //selectlinkContainerNode.css('background-color', '#f0fff0');
  activefilterNode.text(groupPath);
  $('#" + PartID("pathinput") + @"').val(groupPath);
  $('#" + PartID("idinput") + @"').val(baseid);
  $('#" + PartID("activefilter") + @"').val(groupPath);
  dropdownNode.hide(200);

  if (" + (AutoPostback ? "true" : " false") + @") {
    " + Page.ClientScript.GetPostBackEventReference(this, PartID("orgfilterchanged")) + @"
  }
}

function " + PartID("clearfunc") + @"(baseid, groupPath) {
  var groupNode = $('#' + baseid);
  var selectlinkNode = $('#' + baseid + '__selectlink');
  var selectlinkContainerNode = $('#' + baseid + '__selectlinkcontainer');
  var treelinkNode = $('#' + baseid + '__treelink');
  var treeimgNode = $('#' + baseid + '__treeimg');
  var imgNode = $('#' + baseid + '__img');
  var childrenNode = $('#' + baseid + '__children');
  var activefilterNode = $('#" + PartID("activefilter") + @"');
  var dropdownNode = $('#" + PartID("dropdown") + @"');

  //selectlinkContainerNode.css('background-color', '#f0fff0');
  activefilterNode.html('(No filter)');
  $('#" + PartID("pathinput") + @"').val('clear');
  $('#" + PartID("idinput") + @"').val('clear');
  $('#" + PartID("activefilter") + @"').val('(No filter)');
  dropdownNode.hide(200);

  if (" + (AutoPostback ? "true" : " false") + @") {
    " + Page.ClientScript.GetPostBackEventReference(this, PartID("orgfilterchanged")) + @"
  }
}

function " + PartID("expandtreefunc") + @"(baseid, groupPath) {
  var groupNode = $('#' + baseid);
  var selectlinkNode = $('#' + baseid + '__selectlink');
  var treelinkNode = $('#' + baseid + '__treelink');
  var treeimgNode = $('#' + baseid + '__treeimg');
  var imgNode = $('#' + baseid + '__img');
  var childrenNode = $('#' + baseid + '__children');

  if (childrenNode.is(':visible')) {
    treeimgNode.attr('src', '" + VantageWeb.VirtualPath("/Images/treePlus.gif") + @"');
    childrenNode.hide();
  } else {
    treeimgNode.attr('src', '" + VantageWeb.VirtualPath("/Images/treeMinus.gif") + @"');
    childrenNode.html('<li><img src=""" + VantageWeb.VirtualPath("/Images/Loading16.gif") + @""" /></li>');
    childrenNode.show();

    ajaxRequest('" + VantageWeb.VirtualPath("/Controls/OrganisationSelectorData.ashx?req=groups&path=") + @"' + encodeURIComponent(groupPath), function (response) {
        var groupData = eval('('+response+')');        
        " + PartID("populatetreenodefunc") + @"(childrenNode, groupData);
      });
  }
}

function " + PartID("searchfunc") + @"() {
  elLink = $('#" + PartID("link") + @"');
  elDropDown = $('#" + PartID("dropdown") + @"');
  elDropDownList = $('#" + PartID("dropdownlist") + @"');
  searchBox = $('#" + PartID("searchbox") + @"');

  elDropDownList.html('<img src=""" + VantageWeb.VirtualPath("/Images/Loading16.gif") + @""" />');
  ajaxRequest('" + VantageWeb.VirtualPath("/Controls/OrganisationSelectorData.ashx?req=groups&search=") + @"' + encodeURIComponent(searchBox.val()), function (response) {
      var groupData = eval('('+response+')');        
      " + PartID("populatetreenodefunc") + @"(elDropDownList, groupData);
    });
}

function " + PartID("showfunc") + @"() {
  elLink = $('#" + PartID("link") + @"');
  elDropDown = $('#" + PartID("dropdown") + @"');
  elDropDownList = $('#" + PartID("dropdownlist") + @"');
  searchBox = $('#" + PartID("searchbox") + @"');

  var linkOffset = elLink.offset();

  elDropDown.remove().appendTo('body');
  elDropDown.css('left', linkOffset.left + 'px');
  elDropDown.css('top', (linkOffset.top + 20) + 'px');

  if (elDropDown.is(':visible')) {
    elDropDown.hide(200);
  } else {
    elDropDown.show(200);

    searchBox.focus();
    elDropDownList.html('<img src=""" + VantageWeb.VirtualPath("/Images/Loading16.gif") + @""" />');
    ajaxRequest('" + VantageWeb.VirtualPath("/Controls/OrganisationSelectorData.ashx?req=groups") + @"', function (response) {
        var groupData = eval('('+response+')');        
        " + PartID("populatetreenodefunc") + @"(elDropDownList, groupData);
      });
  }
}

        ");
				output.WriteEndTag("script");

				// Both hidden inputs start empty on every render. They carry a value only after
				// the user selects or clears during that page view.
				output.WriteBeginTag("input");
				output.WriteAttribute("id", PartID("pathinput"));
				output.WriteAttribute("type", "hidden");
				output.WriteAttribute("name", PartID("pathinput"));
				output.WriteAttribute("value", "");
				output.Write(" />");	
				output.WriteBeginTag("input");
				output.WriteAttribute("id", PartID("idinput"));
				output.WriteAttribute("type", "hidden");
				output.WriteAttribute("name", PartID("idinput"));
				output.WriteAttribute("value", "");
				output.Write(" />");					
				// Clicking the caption runs showfunc, which shows or hides the drop-down and
				// reloads the top-level groups when it opens.
				output.WriteBeginTag("span");
				output.WriteAttribute("class", "orgSelector");
				output.Write(HtmlTextWriter.TagRightChar);
				output.WriteBeginTag("a");
				output.WriteAttribute("id", PartID("link"));
				output.WriteAttribute("href", "#");
				output.WriteAttribute("onclick", PartID("showfunc") + "(); return true;");
				output.Write(HtmlTextWriter.TagRightChar);
				output.WriteBeginTag("span");
				output.WriteAttribute("id", PartID("activefilter"));
				output.Write(HtmlTextWriter.TagRightChar);
				// WriteEncodedText HTML-encodes the caption before writing it.
				if ((selectedEntities != null) && (selectedEntities != ""))
				{
					output.WriteEncodedText(selectedEntities);
				}
				else
				{
					output.Write("(No filter)");
				}
				output.WriteEndTag("a");		
				// This anchor calls clearfunc, which resets the caption to "(No filter)" and sets
				// both hidden inputs to "clear".
				output.WriteBeginTag("a");
				output.WriteAttribute("id", PartID("link"));
				output.WriteAttribute("href", "#");
				output.WriteAttribute("onclick", PartID("clearfunc") + "(); return true;");
				output.Write(HtmlTextWriter.TagRightChar);
				output.WriteEndTag("span");
				output.WriteBeginTag("span");
				output.WriteAttribute("class", "orgSelectorClearLink");
				output.Write(HtmlTextWriter.TagRightChar);
				output.Write("(clear)");
				output.WriteEndTag("span");
				output.WriteEndTag("a");
				output.WriteEndTag("span");

				// The drop-down container starts hidden. showfunc repositions it relative to the
				// caption link each time it is toggled.
				output.WriteBeginTag("div");
				output.WriteAttribute("class", "orgSelectorDropDown");
				output.WriteAttribute("id", PartID("dropdown"));
				output.WriteAttribute("style", "display: none;");
				output.Write(HtmlTextWriter.TagRightChar);
				output.WriteBeginTag("div");
				output.WriteAttribute("class", "orgSelectorDropDownBar");
				output.WriteAttribute("id", PartID("dropdownbar"));
				output.Write(HtmlTextWriter.TagRightChar);
				output.WriteBeginTag("input");
				output.WriteAttribute("id", PartID("searchbox"));
				output.WriteAttribute("type", "text");
				output.WriteAttribute("name", PartID("searchbox"));
				output.WriteAttribute("value", "");
				output.WriteAttribute("style", "width: 100%");
				// Key code 13 (Enter) runs searchfunc, which asks the handler for every group
				// matching the box text.
				output.WriteAttribute("onkeypress", "var key=event.keyCode || event.which; if (key == 13) " + PartID("searchfunc") + "();");
				output.Write(" />");
				output.WriteEndTag("div");
				output.WriteBeginTag("div");
				output.WriteAttribute("class", "orgSelectorDropDownList");
				output.Write(HtmlTextWriter.TagRightChar);
				output.WriteBeginTag("div");
				output.WriteAttribute("class", "orgSelectorDropDownInnerList");
				// This is the element that populatetreenodefunc fills with the top-level and
				// search results.
				output.WriteAttribute("id", PartID("dropdownlist"));
				output.Write(HtmlTextWriter.TagRightChar);
				output.WriteEndTag("div");
				output.WriteEndTag("div");										
				output.WriteEndTag("div");
			}

		public string SelectedEntities 
		{
			get {
				return this.selectedEntities;
			}
			set {
				this.selectedEntities = value;
			}
		}

		/// <summary>
		/// Starts as true, so a selection posts back unless the page sets this to false.
		/// </summary>
		private bool autoPostback = true;
		
		/// <summary>
		/// The value is copied into the generated script during rendering, so changing it
		/// afterwards has no effect on the page already sent.
		/// </summary>
		[Bindable(true), Category("Behavior"), DefaultValue(false), Localizable(true)]
			[System.ComponentModel.Description("Control will automatically cause a postback on change.")]
		public bool AutoPostback 
		{
			get {
				return autoPostback;
			}
			set {
				autoPostback = value;
			}
		}				
	}

  /// <summary>
  /// Reads the session to check the login. Because IsReusable returns false, ASP.NET creates a new
  /// instance for each request.
  /// </summary>
  [WebService(Namespace="http://tempuri.org/")]
  [WebServiceBinding(ConformsTo=WsiProfiles.BasicProfile1_1)]
  public class OrganisationSelectorData : IHttpHandler, IReadOnlySessionState, IRequiresSessionState
  {

    /// <summary>
    /// JavaScriptStringEncode escapes quotes, backslashes and control characters, so names and
    /// paths fit inside the single-quoted literals written below.
    /// </summary>
    private string Sanitise(string input) 
    {
      return HttpUtility.JavaScriptStringEncode(input);
    }

    /// <summary>
    /// Replaces every character that is not a Unicode letter or digit with '_'. For example, "a.b
    /// c" becomes "a_b_c". The result becomes the li id that the client script builds element ids
    /// from.
    /// </summary>
    private string MakeID(string input) 
    {
      StringBuilder builder = new StringBuilder(input);
      for (int i = 0; i < builder.Length; i++)
      {
        if (!char.IsLetterOrDigit(builder[i]))
          builder[i] = '_';
      }
      return builder.ToString();
    }
    
    /// <summary>
    /// Without a "Login" entry in the session, this clears the session, sets Welcome.aspx as the
    /// post-login target and redirects to the site root.
    /// </summary>
    public void ProcessRequest(HttpContext context) 
    {
      if (context.Session["Login"] == null)
			{
				context.Session.Clear();
				context.Session["PostLoginTarget"] = VantageWeb.VirtualPath("/Welcome.aspx");
				context.Response.Redirect(VantageWeb.VirtualPath("/"));
				return;
			}

      LoginInfo login = (LoginInfo)context.Session["Login"];

      // Plain text with no-cache headers, so every expand or search fetches fresh group data.
      context.Response.ContentType = "text/plain";
      
      context.Response.AppendHeader("Cache-Control", "no-cache");
      context.Response.AppendHeader("Cache-Control", "private");
      context.Response.AppendHeader("Cache-Control", "no-store");
      context.Response.AppendHeader("Cache-Control", "must-revalidate");
      context.Response.AppendHeader("Cache-Control", "max-stale=0");
      context.Response.AppendHeader("Cache-Control", "post-check=0");
      context.Response.AppendHeader("Cache-Control", "pre-check=0");
      context.Response.AppendHeader("Pragma", "no-cache");
      
      // Only req=groups is handled. Any other value, including a missing one, gets status 400.
      string req = context.Request.Params["req"];
      if (req == "groups")
      {
        string path = context.Request.Params["path"] == null ? "" : context.Request.Params["path"];
        // The reply is a JavaScript object literal with unquoted keys and single-quoted strings,
        // which the client reads with eval. Example: { groups: [{ name: 'A', path: 'P', id: 'P',
        // childCount: 2 }] }. A missing path becomes "".
        context.Response.Write("{ groups: [");

        string search = context.Request.Params["search"] == null ? "" : context.Request.Params["search"];

        List<Group> groups = new List<Group>();

        // A search collects matches from the group at path and all of its descendants, depth
        // first, with no sorting.
        if (search != "")
        {
          Group baseGroup = VantageWeb.Organization.Groups.ByPath(path);
          RecurseOrgSearch(baseGroup, search, groups);
        }
        else
        {
          // If ByPath returns null, the list stays empty and the reply is "{ groups: [] }", which
          // the client shows as "No data".
          Group baseGroup = VantageWeb.Organization.Groups.ByPath(path);
          if (baseGroup != null)
          {
            foreach (Group subGroup in baseGroup)
              groups.Add(subGroup);
          }

          // Orders groups by Name using string.CompareTo, which compares by the current culture.
          groups.Sort(delegate(Group a, Group b) { return a.Name.CompareTo(b.Name); });

        }

        for (int i = 0; i < groups.Count; i++)
        {
          Group subGroup = groups[i];
          // The doubled braces are escapes inside string.Format. Search results report childCount
          // 0, so they render as leaves with no expand link.
          context.Response.Write(string.Format("{{ name: '{0}', path: '{1}', id: '{2}', childCount: {3} }}",
                                               Sanitise(subGroup.Name),
                                               Sanitise(subGroup.PathString),
                                               MakeID(subGroup.PathString),
                                               (search != "" ? 0 : subGroup.Count)
                                ));
          // The separator is written only between items, never after the last one.
          if (i < groups.Count - 1)
            context.Response.Write(", \n");
        }

        context.Response.Write("] }");
        return;
      }
      
      context.Response.StatusCode = 400;
      context.Response.Write("Invalid req parameter");    
    }

    /// <summary>
    /// Matches by case-insensitive substring after lower-casing both sides. A group with a null
    /// name is not added, but its children are still searched. The recursion is as deep as the
    /// tree.
    /// </summary>
    private void RecurseOrgSearch(Group baseGroup, string searchTerm, List<Group> results) 
    {
      if (baseGroup == null) return;
      if (((baseGroup.Name != null) && (baseGroup.Name.ToLower().Contains(searchTerm.ToLower())))) 
      {
        results.Add(baseGroup);
      }

      foreach (Group subGroup in baseGroup) 
      {
        RecurseOrgSearch(subGroup, searchTerm, results);
      }
    }    

    public bool IsReusable 
    {
      get 
      {
        return false;
      }
    }
    
  }
}
