/*
 * Edits the global anonymous include and exclude lists, one entry per text line. A save click
 * replaces both lists from the boxes and commits the global settings. OnLoadComplete runs after
 * postback events, so it then refills the boxes from the lists just stored.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Vantage.WebModule.Controls;

namespace SyviNia.Vantage.WebModule.Options
{
    public partial class AnonymousColumns : System.Web.UI.Page
    {
        /// <summary>
        /// Result of the access check in Page_Load; both other handlers return early when it is
        /// false.
        /// </summary>
        private bool authorized;

        protected void Page_Load(object sender, EventArgs e)
        {
            authorized = VantageWeb.EnsureAll(this, "Options", false);
        }

        protected override void OnLoadComplete( EventArgs e)
		{
			base.OnLoadComplete(e);
			if (!authorized)
				return;
			includesBox.Text = String.Join("\n", VantageWeb.Settings.AnonymousIncludes.ToArray());
			excludesBox.Text = String.Join("\n", VantageWeb.Settings.AnonymousExcludes.ToArray());
		}

        protected void saveButton_Click(object sender, EventArgs e)
        {
			if (!authorized)
				return;

			// Trimming first and dropping empty entries skips blank lines, and the per-entry Trim
			// below strips the carriage return that a CRLF line leaves behind.
			string[] includesArray = includesBox.Text.Trim().Split(new char[] {'\n'}, StringSplitOptions.RemoveEmptyEntries);
			string[] excludesArray = excludesBox.Text.Trim().Split(new char[] {'\n'}, StringSplitOptions.RemoveEmptyEntries);

			VantageWeb.Settings.AnonymousIncludes.Clear();
			foreach(var include in includesArray)
				VantageWeb.Settings.AnonymousIncludes.Add(include.Trim());

			VantageWeb.Settings.AnonymousExcludes.Clear();
			foreach(var exclude in excludesArray)
				VantageWeb.Settings.AnonymousExcludes.Add(exclude.Trim());

			VantageWeb.CommitGlobalSettings();
			statusLabel.SetStatus(true, VantageWeb.Localize("Options.AnonymousColumns.Saved"));
        }
	}
}
