/*
 * Maintenance page for the Options area. An op request parameter can reset the initial wizard,
 * reload configuration or rebuild the subordinate hierarchy. The purge and erase buttons remove
 * analyses, reports and storages, commit each store they touch and append a line per action to an
 * on-page log. Every handler acts only after Page_Load's access check succeeds.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Globalization;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Vantage.WebModule.Controls;
namespace SyviNia.Vantage.WebModule.Options
{
    public partial class Maintenance : System.Web.UI.Page
    {
        private bool authorized;

        protected void Page_Load(object sender, EventArgs e)
        {
            authorized = VantageWeb.EnsureAll(this, "Options", false);
            if (!authorized)
                return;

            // A missing op maps to an empty string, which matches no case, so a plain request does
            // no maintenance work.
            switch (Request.Params["op"] ?? "")
            {
                case "resetinitwizard":
                    VantageWeb.IsConfigured = false;
                    VantageWeb.CommitGlobalSettings();
                    // Response.Redirect ends the request here by default, so the rest of Page_Load
                    // does not run for this operation.
                    Response.Redirect(VantageWeb.VirtualPath("/Options/Initial/"));
                    break;

                case "reloadconfig":
                    VantageWeb.Restore();
                    break;

                case "rebuildhierarchy":
                    VantageWeb.Organization.BuildSubordinates();
                    VantageWeb.CommitOrganization();
                    break;
            }

            // Walks up from the control that raised the postback to its nearest TogglePanel
            // ancestor and opens it, so the section whose button was pressed stays expanded after
            // the round trip.
            Control postBackControl = VantageWeb.GetPostBackControl(this);

            while (postBackControl != null)
            {
                if (postBackControl is TogglePanel)
                {
                    ((TogglePanel)postBackControl).Open = true;
                    break;
                }
                postBackControl = postBackControl.Parent;
            }

            MaintenanceDataLocation();
        }

        private void MaintenanceLog(string entry)
        {
            // Entries accumulate in the label with an HTML line break after each, so several
            // actions in one click show as separate lines.
            maintenanceLogLabel.Text += entry + "<br />";
        }

        private void MaintenanceLog(string entry, params object[] args)
        {
            MaintenanceLog(string.Format(entry, args));
        }

        private void MaintenanceDataLocation()
        {
            maintenanceDataLocationLabel.Text = VantageWeb.Paths.DataPath;
        }

        protected void GenerateResetLink()
        {
            // Emits the URL whose op value Page_Load handles by clearing IsConfigured and
            // redirecting to the initial wizard.
            Response.Write(VantageWeb.VirtualPath("/Options/Maintenance.aspx?op=resetinitwizard"));
        }

        protected DateTime PurgeDate
        {
            get
            {
                // When unset, this yields the current time including the time of day; once set,
                // the setter has already reduced the value to midnight of its date.
                return Session["datepicker"] == null ? DateTime.Now : ((DateTime)Session["datepicker"]).Date;
            }

            set
            {
                Session["datepicker"] = value.Date;
            }
        }

        protected void purgeButton_Click(object sender, EventArgs e)
        {
            if (!authorized)
                return;

            string userDate = Request.Form["datepicker"];
            // Resetting to today first means a blank date field purges up to the start of the
            // current day rather than reusing a date stored in the session earlier.
            PurgeDate = DateTime.Now;

            if (!string.IsNullOrEmpty(userDate))
                PurgeDate = DateTime.ParseExact(userDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);

            if (purgeAnalysesBox.Checked)
            {
                VantageWeb.Analyses.Purge(PurgeDate);
                VantageWeb.CommitAnalyses();

                MaintenanceLog("Purged all analyses before {0:yyyy-MM-dd}", PurgeDate);
            }

            if (purgeReportsBox.Checked)
            {
                VantageWeb.Reports.Purge(PurgeDate);
                VantageWeb.CommitReports();

                MaintenanceLog("Purged all reports before {0:yyyy-MM-dd}", PurgeDate);
            }

            if (purgeStoragesBox.Checked)
            {
                VantageWeb.Storages.Purge(PurgeDate);
                VantageWeb.CommitStorages();

                MaintenanceLog("Purged all storages before {0:yyyy-MM-dd}", PurgeDate);
            }
        }

        protected void eraseButton_Click(object sender, EventArgs e)
        {
            if (!authorized)
                return;

            if (eraseAnalysesBox.Checked)
            {
                VantageWeb.Analyses.Clear();
                VantageWeb.CommitAnalyses();

                MaintenanceLog("Erased all analyses.");
            }

            if (eraseReportsBox.Checked)
            {
                VantageWeb.Reports.Clear();
                VantageWeb.CommitReports();

                MaintenanceLog("Erased all reports.");
            }

            if (eraseStoragesBox.Checked)
            {
                VantageWeb.Storages.Clear();
                VantageWeb.CommitStorages();

                MaintenanceLog("Erased all storages.");
            }
        }
    }
}
