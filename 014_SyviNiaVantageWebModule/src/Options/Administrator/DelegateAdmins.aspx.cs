/*
 * Edits the delegate administrators as one name per line in a text box: the box is filled from the
 * settings on every request, and saving replaces the stored list with the trimmed non-empty lines
 * and commits the global settings.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Vantage.WebModule.Controls;

namespace SyviNia.Vantage.WebModule.Options.Administrator
{
    public class DelegateAdmins : System.Web.UI.Page
    {
        protected OptionsList OptionsList;
        protected Label Label1;
        protected Label Label2;
        protected TextBox delegateAdminBox;
        protected Button saveButton;
        protected StatusLabel statusLabel;

        protected void Page_Load(object sender, EventArgs e)
        {
            VantageWeb.EnsureAll(this, "Options", false);
        }

        /// <summary>
        /// This runs after the save handler, so the box shows the list as saved, with names trimmed
        /// and blank lines gone.
        /// </summary>
        protected override void OnLoadComplete(EventArgs e)
        {
            base.OnLoadComplete(e);

            StringBuilder text = new StringBuilder();

            foreach (string delegateAdmin in VantageWeb.Settings.DelegateAdmins)
            {
                text.Append(delegateAdmin);
                text.Append('\n');
            }

            delegateAdminBox.Text = text.ToString();
        }

        protected void saveButton_Click(object sender, EventArgs e)
        {
            // Trimming first drops leading and trailing blank lines, and RemoveEmptyEntries drops
            // blank lines between names: "alice\n\n bob \n" splits into "alice" and " bob", which
            // are trimmed when added.
            string[] kept = delegateAdminBox.Text.Trim().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

            if (kept.Length == 0)
            {
                statusLabel.SetStatus(false, VantageWeb.Localize("Options.Administrator.DelegateAdmins.Error.RequireOne"));
                return;
            }

            VantageWeb.Settings.DelegateAdmins.Clear();
            foreach (string name in kept)
            {
                VantageWeb.Settings.DelegateAdmins.Add(name.Trim());
            }

            VantageWeb.CommitGlobalSettings();

            statusLabel.SetStatus(true, VantageWeb.Localize("Options.Administrator.DelegateAdmins.Saved"));
        }
    }
}
