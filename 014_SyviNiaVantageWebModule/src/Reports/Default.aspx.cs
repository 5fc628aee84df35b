/*
 * Lists the reports a login may see in a WebView grid and lets the grid fetch cells, row
 * identities, filter results and sort orders through callbacks. Page_Load picks one of two column
 * layouts, depending on the "Report.Permissions Column" permission. Every callback repeats that
 * permission check, so that column numbers mean the same thing as in the layout. OnLoadComplete
 * loads, filters and orders currentReports, and the grid's row numbers index into that array. It
 * must run before the grid asks for data.
 */
using System;
using System.Web.UI;
using System.Text;
using System.Web;
using SyviNia.Common;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Vantage.WebModule.Controls;

namespace SyviNia.Vantage.WebModule.Reports
{
	/// <summary>
	/// Summary description for _Default.
	/// </summary>
	public partial class Default1 : System.Web.UI.Page, IPostBackEventHandler
	{
		/// <summary>
		/// Reports shown on this request, newest first after OnLoadComplete. Every callback treats
		/// a grid row number as an index into this array.
		/// </summary>
		private WebReport[] currentReports;

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"></see> instance containing the event data.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			// When EnsureAll returns false, the page stops here and the grid is left unconfigured.
			if (!VantageWeb.EnsureAll(this, "Report", true))
				return;

			reportsView.AllowToolbar = true;
			LoginInfo login = (LoginInfo)Session["Login"];
			// The delete tool is added only for logins with "Report.Delete", and DeleteReports
			// checks the permission again when the tool runs.
			if (VantageWeb.HasPermission(login, "Report.Delete"))
				reportsView.Toolbar.Add(new WebViewTool("deleteReports", null, VantageWeb.Localize("Reports.Tools.Delete"), VantageWeb.Localize("Reports.Tools.Delete.Hint"), VantageWeb.VirtualPath("/Images/Delete.png"), new WebViewToolDelegate(DeleteReports), VantageWeb.Localize("Reports.Tools.Delete.Confirm")));

			// With the permission there are seven columns: icon, name, attributed to, permissions,
			// date range, added on and tools. Without it there are six, and each column after
			// "attributed to" moves down by one. That is why "added on" is index 5 or 4 and tools
			// is index 6 or 5.
			if (VantageWeb.HasPermission(login, "Report.Permissions Column"))
			{
				reportsView.Columns = new WebViewColumn[] { new WebViewColumn(String.Empty, false), new WebViewColumn(VantageWeb.Localize("Reports.Columns.Name"), false), new WebViewColumn(VantageWeb.Localize("Reports.Columns.AttributedTo"), false), new WebViewColumn("Permissions", false), new WebViewColumn(VantageWeb.Localize("Reports.Columns.DateRange"), true), new WebViewColumn(VantageWeb.Localize("Reports.Columns.AddedOn"), true), new WebViewColumn(VantageWeb.Localize("Reports.Columns.Tools"), false) };
				reportsView.Columns[5].InitialSortDirection = -1;
				reportsView.Columns[6].Sortable = false;
			}
			else
			{
				reportsView.Columns = new WebViewColumn[] { new WebViewColumn(String.Empty, false), new WebViewColumn(VantageWeb.Localize("Reports.Columns.Name"), false), new WebViewColumn(VantageWeb.Localize("Reports.Columns.AttributedTo"), false), new WebViewColumn(VantageWeb.Localize("Reports.Columns.DateRange"), true), new WebViewColumn(VantageWeb.Localize("Reports.Columns.AddedOn"), true), new WebViewColumn(VantageWeb.Localize("Reports.Columns.Tools"), false) };
				reportsView.Columns[4].InitialSortDirection = -1;
				reportsView.Columns[5].Sortable = false;
			}
			// The icon column sits at index 0 in both layouts and is never sortable.
			reportsView.Columns[0].Sortable = false;

			reportsView.AllowSelection = true;
			reportsView.AllowMultiSelect = true;
			reportsView.AllowHtml = true;
			reportsView.NeedData = new WebViewNeedDataDelegate(ReportViewNeedData);
			reportsView.NeedIdentity = new WebViewNeedIdentityDelegate(ReportViewNeedIdentity);
			reportsView.AllowFilter = true;
			reportsView.PerformFilter = new WebViewPerformFilterDelegate(ReportViewPerformFilter);
			reportsView.AllowSort = true;
			reportsView.PerformSort = new WebViewPerformSortDelegate(ReportViewPerformSort);

			// The organization filter needs both the licence permit and the user's permission.
			// OnLoadComplete may hide it again later.
			organizationFilter.Visible = VantageWeb.Badge.Permits.Allow("Organization.Filter") && VantageWeb.HasPermission(login, "Organization Filter");
		}

		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete (e);

			LoginInfo login = (LoginInfo)Session["Login"];
			// Without a login, currentReports stays null and the grid count is not set.
			if (login == null)
				return;

			currentReports = VantageWeb.Reports.GetRelevantReports(login);

			if (organizationFilter.Visible)
				organizationFilter.Visible = (currentReports.Length != 0);

			// Reports are filtered on their Attribution value, so the grid count reflects the
			// chosen organization.
			currentReports = organizationFilter.Filter(currentReports, delegate(WebReport o) { return o.Attribution; });

			// The comparison is negated to give descending dates, so the newest report is row 0.
			// Count is set after filtering and sorting so that it matches the array the callbacks
			// index.
			Array.Sort(currentReports, delegate(WebReport a, WebReport b)
			{
				return -a.Date.CompareTo(b.Date);
			});
			reportsView.Count = currentReports.Length;
		}

		/// <summary>
		/// Returns the report Guid as the row identity. DeleteReports later parses the selected
		/// identities back with new Guid.
		/// </summary>
		private string ReportViewNeedIdentity(WebView sender, int row, int physicalRow)
		{
			LoginInfo login = (LoginInfo)Session["Login"];
			return this.currentReports[row].Guid.ToString();
		}

		/// <summary>
		/// Builds the HTML for one cell. The column number is read against whichever layout
		/// Page_Load chose, and every user-supplied text is HTML-encoded before it goes into
		/// markup.
		/// </summary>
		private string ReportViewNeedData(WebView sender, int column, int row, int physicalRow)
		{
			LoginInfo login = (LoginInfo)Session["Login"];
			WebReport report = currentReports[row];
			if (VantageWeb.HasPermission(login, "Report.Permissions Column"))
			{
				switch (column)
				{
					case 0:
						return "" + "<img src=\"" + VantageWeb.VirtualPath("/Images/reports.png") + "\" />";
					case 1:
						// The Guid and title are both encoded, and the link opens Show.aspx for
						// that report.
						return String.Format("<a href=\"" + VantageWeb.VirtualPath("/Reports/Show.aspx") + "?id={0}\">{1}</a>", HttpUtility.HtmlEncode(report.Guid.ToString()), HttpUtility.HtmlEncode(report.Title));
					case 2:
						// The tooltip shows the full attribution path and the cell shows the short
						// display name.
						return String.Format("<span title=\"{0}\">{1}</span>", HttpUtility.HtmlEncode(VantageWeb.DisplayPathAttribution(login, report.Attribution)), HttpUtility.HtmlEncode(VantageWeb.DisplayAttribution(login, report.Attribution)));
					case 3:
						{
							string permissionsText = "";
							// "Everybody" wins over all other access flags and shows
							// "Organization".
							if (report.Access.Everybody)
							{
								permissionsText = "Organization";
							}
							else
							{
								bool hadEntities = false;
								// An array holding one empty string counts as having no entities.
								if (report.Access.SpecificEntities != null && report.Access.SpecificEntities.Length > 0 && !(report.Access.SpecificEntities.Length == 1 && report.Access.SpecificEntities[0] == ""))
								{
									foreach (string entity in report.Access.SpecificEntities)
										permissionsText += ", " + VantageWeb.Organization.ByQualified(entity);

									hadEntities = true;
								}

								// This placeholder is kept when Attributed is off or the
								// attribution is empty. Example: with only Managers set, the text
								// is "Manager(s) of the attributed".
								string attributedName = "the attributed";
								if (report.Access.Attributed)
								{
									if (report.Attribution != null && report.Attribution != "")
									{
										attributedName = VantageWeb.DisplayAttribution(login, report.Attribution);
										permissionsText += ", " + attributedName;
										hadEntities = true;
									}
								}

								// The managers phrase is appended when some name came before it;
								// otherwise it replaces the text. Example: entities A and B plus
								// attribution "Sales" with Managers set give ", A, B, Sales, and
								// Manager(s) of Sales".
								if (report.Access.Managers)
								{
									if (hadEntities)
									{
										permissionsText += ", and Manager(s) of " + attributedName;
									}
									else
									{
										permissionsText = "Manager(s) of " + attributedName;
									}
								}
								// Trimming commas and spaces from both ends removes the leading ",
								// " from the example, giving "A, B, Sales, and Manager(s) of
								// Sales". With no flags set the text becomes empty.
								permissionsText = permissionsText.Trim(',', ' ');
							}
							return String.Format("<span title=\"Permissions\">{0}</span>", HttpUtility.HtmlEncode(permissionsText));
						}
					case 4:
						// The date range comes from the report's content info as DateMin to
						// DateMax, in yyyy-MM-dd.
						WebReportContentInfo rinfo = VantageWeb.Reports.GetReportInfo(report);
						return String.Format("{0:yyyy-MM-dd} to {1:yyyy-MM-dd}", rinfo.DateMin, rinfo.DateMax);
					case 5:
						return HttpUtility.HtmlEncode(report.Date.ToString("yyyy-MM-dd HH:mm:ss"));
					case 6:
						return MakeToolsHtml(login, report);
					default:
						return "";
				}
			}
			else
			{
				// This is the same cell set without the permissions column, so each later case
				// number is one lower.
				switch (column)
				{
					case 0:
						return "" + "<img src=\"" + VantageWeb.VirtualPath("/Images/reports.png") + "\" />";
					case 1:
						return String.Format("<a href=\"" + VantageWeb.VirtualPath("/Reports/Show.aspx") + "?id={0}\">{1}</a>", HttpUtility.HtmlEncode(report.Guid.ToString()), HttpUtility.HtmlEncode(report.Title));
					case 2:
						return String.Format("<span title=\"{0}\">{1}</span>", HttpUtility.HtmlEncode(VantageWeb.DisplayPathAttribution(login, report.Attribution)), HttpUtility.HtmlEncode(VantageWeb.DisplayAttribution(login, report.Attribution)));
					case 3:
						WebReportContentInfo rinfo = VantageWeb.Reports.GetReportInfo(report);
						return String.Format("{0:yyyy-MM-dd} to {1:yyyy-MM-dd}", rinfo.DateMin, rinfo.DateMax);
					case 4:
						return HttpUtility.HtmlEncode(report.Date.ToString("yyyy-MM-dd HH:mm:ss"));
					case 5:
						return MakeToolsHtml(login, report);
					default:
						return "";
				}
			}
		}

		/// <summary>
		/// Returns the row numbers whose texts contain the filter, ignoring case. An empty filter
		/// matches every row. Columns 3 and 4 are asked for by number, so under the permissions
		/// layout they give the permissions and date range texts, and otherwise the date range and
		/// added-on texts.
		/// </summary>
		private int[] ReportViewPerformFilter(WebView sender, string filter)
		{
			LoginInfo login = (LoginInfo)Session["Login"];
			System.Collections.Generic.List<int> valids = new System.Collections.Generic.List<int>();
			for (int row = 0; row < currentReports.Length; row++)
			{
				WebReport report = currentReports[row];
				VantageWeb.Organization.ByQualified(report.Attribution);

				string permText = "";
				try
				{
					permText = this.ReportViewNeedData(sender, 3, row, 0);
				}
				catch
				{
					permText = "Error";
				}

				string datesText = "";
				try
				{
					datesText = this.ReportViewNeedData(sender, 4, row, 0);
				}
				catch
				{
					datesText = "Error";
				}

				if (permText.ToLower().Contains(filter.ToLower()) || datesText.ToLower().Contains(filter.ToLower()) || report.Title.ToLower().Contains(filter.ToLower()) || VantageWeb.DisplayPathAttribution(login, report.Attribution).ToLower().Contains(filter.ToLower()))
				{
					valids.Add(row);
				}
			}

			return valids.ToArray();
		}

		/// <summary>
		/// Sorts the grid's index array in place, with each comparison multiplied by direction to
		/// flip the order. The icon and tools columns fall to default and leave the order
		/// unchanged.
		/// </summary>
		private void ReportViewPerformSort(WebView sender, int column, int direction, int[] indexes)
		{
			LoginInfo login = (LoginInfo)Session["Login"];

			if (VantageWeb.HasPermission(login, "Report.Permissions Column"))
			{
				switch (column)
				{
					case 1:
						Array.Sort(indexes, delegate(int a, int b) { return direction * currentReports[a].Title.CompareTo(currentReports[b].Title); });
						break;
					case 2:
						Array.Sort(indexes, delegate(int a, int b) { return direction * VantageWeb.DisplayAttribution(login, currentReports[a].Attribution).CompareTo(VantageWeb.DisplayAttribution(login, currentReports[b].Attribution)); });
						break;
					case 3:
						// The sort key here is simpler than the cell text: only "Organization" or
						// the entity names, without the attributed or managers parts. Example: ",
						// A, B" trimmed of commas gives " A, B", and Trim then gives "A, B".
						Array.Sort(indexes, delegate(int a, int b)
						{
							string aPermissionsText = "";
							if (currentReports[a].Access.Everybody)
							{
								aPermissionsText = "Organization";
							}
							else if (currentReports[a].Access.SpecificEntities != null && currentReports[a].Access.SpecificEntities.Length > 0)
							{
								foreach (string entity in currentReports[a].Access.SpecificEntities)
									aPermissionsText += ", " + VantageWeb.Organization.ByQualified(entity);
								aPermissionsText = aPermissionsText.Trim(',');
								aPermissionsText = aPermissionsText.Trim();
							}
							string bPermissionsText = "";
							if (currentReports[b].Access.Everybody)
							{
								bPermissionsText = "Organization";
							}
							else if (currentReports[b].Access.SpecificEntities != null && currentReports[b].Access.SpecificEntities.Length > 0)
							{
								foreach (string entity in currentReports[b].Access.SpecificEntities)
									bPermissionsText += ", " + VantageWeb.Organization.ByQualified(entity);
								bPermissionsText = bPermissionsText.Trim(',');
								bPermissionsText = bPermissionsText.Trim();
							}

							return direction * aPermissionsText.CompareTo(bPermissionsText);
						});
						break;
					case 4:
						// Date ranges sort on DateMin alone. An exception from GetReportInfo ends
						// the sort, and the catch leaves the indexes in whatever order the sort
						// had reached.
						try
						{
							Array.Sort(indexes, delegate(int a, int b)
							{
								WebReportContentInfo ar = VantageWeb.Reports.GetReportInfo(currentReports[a]);
								WebReportContentInfo br = VantageWeb.Reports.GetReportInfo(currentReports[b]);
								return direction * ar.DateMin.CompareTo(br.DateMin);
							});
						}
						catch
						{
						}
						break;
					case 5:
						// Sorts on the time the report was added.
						Array.Sort(indexes, delegate(int a, int b) { return direction * currentReports[a].Date.CompareTo(currentReports[b].Date); });
						break;
					default:
						break;
				}
			}
			else
			{
				// This mirrors the cases above for the six-column layout, with each column number
				// one lower.
				switch (column)
				{
					case 1:
						Array.Sort(indexes, delegate(int a, int b) { return direction * currentReports[a].Title.CompareTo(currentReports[b].Title); });
						break;
					case 2:
						Array.Sort(indexes, delegate(int a, int b) { return direction * VantageWeb.DisplayAttribution(login, currentReports[a].Attribution).CompareTo(VantageWeb.DisplayAttribution(login, currentReports[b].Attribution)); });
						break;
					case 3:
						try
						{
							Array.Sort(indexes, delegate(int a, int b)
							{
								WebReportContentInfo ar = VantageWeb.Reports.GetReportInfo(currentReports[a]);
								WebReportContentInfo br = VantageWeb.Reports.GetReportInfo(currentReports[b]);
								return direction * ar.DateMin.CompareTo(br.DateMin);
							});
						}
						catch
						{
						}
						break;
					case 4:
						Array.Sort(indexes, delegate(int a, int b) { return direction * currentReports[a].Date.CompareTo(currentReports[b].Date); });
						break;
					default:
						break;
				}
			}

		}


		/// <summary>
		/// Returns the export menu HTML, or an empty string without "Report.Export". The link and
		/// menu ids include the Guid, so each row's onclick finds its own menu.
		/// </summary>
		private string MakeToolsHtml(LoginInfo login, WebReport report)
		{
			StringBuilder result = new StringBuilder();
			if (VantageWeb.HasPermission(login, "Report.Export"))
			{
				string linkName = "exportlink" + report.Guid.ToString();
				string menuName = "exportmenu" + report.Guid.ToString();
				// On click, the menu is moved under body, placed 18 pixels below the link and
				// shown or hidden over 200 ms.
				result.Append("<div style=\"width: 7em; min-width: 7em;\"><a id=\"" + linkName + "\" href=\"#\" onclick=\"var menu = $('#" + menuName + "'); var link = $('#" + linkName + "'); menu.remove().appendTo('body'); var offset = link.offset(); menu.css('left', offset.left + 'px').css('top', (offset.top + 18) + 'px'); if (menu.is(':visible')) { menu.hide(200); } else { menu.show(200); } return true;\"><span class=\"glyphicons disk_save\"></span>" + VantageWeb.Localize("Reports.Tools.Export") + "</a></div>");
				result.Append("<div id=\"" + menuName + "\" style=\"display: none; position: absolute;\" class=\"reportExportMenu\" onclick=\"$('#" + menuName + "').hide(200);\">");
				// The four links differ only in the format value (mht, zip, word, PDF) and their
				// icon and label. Each one carries the report Guid as id.
				result.Append(String.Format("<a href=\"" + VantageWeb.VirtualPath("/Reports/Download.ashx") + "?format=mht&id={0}\"><img alt=\"" + VantageWeb.Localize("Reports.Tools.Export.Mht") + "\" src=\"" + VantageWeb.VirtualPath("/Images/mht.png") + "\"> " + VantageWeb.Localize("Reports.Tools.Export.Mht") + "</a>", report.Guid));
				result.Append(String.Format("<a href=\"" + VantageWeb.VirtualPath("/Reports/Download.ashx") + "?format=zip&id={0}\"><img alt=\"" + VantageWeb.Localize("Reports.Tools.Export.Zip") + "\" src=\"" + VantageWeb.VirtualPath("/Images/zip.png") + "\"> " + VantageWeb.Localize("Reports.Tools.Export.Zip") + "</a>", report.Guid));
				result.Append(String.Format("<a href=\"" + VantageWeb.VirtualPath("/Reports/Download.ashx") + "?format=word&id={0}\"><img alt=\"" + VantageWeb.Localize("Reports.Tools.Export.Word") + "\" src=\"" + VantageWeb.VirtualPath("/Images/word.png") + "\"> " + VantageWeb.Localize("Reports.Tools.Export.Word") + "</a>", report.Guid));
				result.Append(String.Format("<a href=\"" + VantageWeb.VirtualPath("/Reports/Download.ashx") + "?format=PDF&id={0}\"><img alt=\"" + VantageWeb.Localize("Reports.Tools.Export.PDF") + "\" src=\"" + VantageWeb.VirtualPath("/Images/PDF.png") + "\"> " + VantageWeb.Localize("Reports.Tools.Export.PDF") + "</a>", report.Guid));
				result.Append("</div>");
			}

			return result.ToString();
		}

		/// <summary>
		/// Deletes the selected reports.
		/// </summary>
		/// <param name="view">The sending view.</param>
		/// <param name="tool">The sending tool.</param>
		/// <param name="param">The parameter.</param>
		private void DeleteReports(WebView view, WebViewTool tool, string param)
		{
			// The permission is checked again because this runs on postback, separately from where
			// the tool was added.
			LoginInfo login = (LoginInfo)Session["Login"];
			if (!VantageWeb.HasPermission(login, "Report.Delete"))
				return;

			string[] selectedGuids = reportsView.GetSelectedIDs();
			foreach (string guid in selectedGuids)
				VantageWeb.Reports.Delete(new Guid(guid));
		}

		#region IPostBackEventHandler Members

		/// <summary>
		/// When implemented by a class, enables a server control to process an event raised when a form is posted to the server.
		/// </summary>
		/// <param name="eventArgument">A <see cref="T:System.String"></see> that represents an optional event argument to be passed to the event handler.</param>
		public void RaisePostBackEvent(string eventArgument)
		{

		}

		#endregion
	}
}
