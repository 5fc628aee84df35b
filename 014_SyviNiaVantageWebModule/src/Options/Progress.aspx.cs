/*
 * Lists running background tasks with their progress and lets the user stop them. Page_Load can
 * queue a WasteTimeTask when the "wastetest" parameter is present. OnLoadComplete takes one
 * snapshot of the task manager and binds it to the WebView, whose NeedData callback renders each
 * cell from that same array.
 */
using System;
using SyviNia.Library;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Options
{
	public class Progress : System.Web.UI.Page, IMetaRefresh
	{
        /// <summary>
        /// Filled in OnLoadComplete and read by progressNeedData, so every cell of one response
        /// comes from the same snapshot.
        /// </summary>
        private WebTaskSnapshot[] tasks;
        protected Controls.OptionsList OptionsList;
        protected Controls.WebView progressView;
        protected System.Web.UI.WebControls.Label emptyLabel;
        protected System.Web.UI.WebControls.Button stopAllButton;

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!VantageWeb.EnsureAll(this, "Options"))
			{
				return;
			}

			// Any non-empty value of this parameter queues the task for the logged-in user.
			string param = Request.Params["wastetest"] ?? "";
			if (param != "")
			{
				LoginInfo login = (LoginInfo)Session["Login"];
				VantageWeb.TaskManager.Queue(login, new WasteTimeTask());
				// The redirect drops the parameter from the URL, so a refresh does not queue
				// another task.
				Response.Redirect(VantageWeb.VirtualPath("/Options/Progress.aspx"));
			}
        }

        protected override void OnLoadComplete(EventArgs e)
        {
            base.OnLoadComplete(e);

            tasks = VantageWeb.TaskManager.Snapshot();
            progressView.Visible = tasks.Length != 0;
            emptyLabel.Visible = tasks.Length == 0;
            // Stop-all is disabled when no tasks are listed.
            stopAllButton.Enabled = tasks.Length != 0;
            progressView.AllowHtml = true;
            progressView.Columns = new Controls.WebViewColumn[]
            {
                new Controls.WebViewColumn(VantageWeb.Localize("Options.Progress.Columns.Task")),
                new Controls.WebViewColumn(VantageWeb.Localize("Options.Progress.Columns.Action")),
                new Controls.WebViewColumn(VantageWeb.Localize("Options.Progress.Columns.Owner")),
                new Controls.WebViewColumn(VantageWeb.Localize("Options.Progress.Columns.Progress"))
            };
            progressView.Count = tasks.Length;
            // The WebView calls back for each visible cell; row indexes into the tasks array taken
            // above.
            progressView.NeedData = progressNeedData;
        }

        /// <summary>
        /// Column order matches the four WebViewColumns. Text is HTML-encoded before "\n" is turned
        /// into "&lt;br /&gt;", so only the line breaks become markup while AllowHtml is on.
        /// </summary>
        private string progressNeedData(Controls.WebView sender, int column, int row, int physicalRow)
        {
            switch (column)
            {
                case 0:
                    return System.Web.HttpUtility.HtmlEncode(tasks[row].Name).Replace("\n", "<br />");
                case 1:
                    return System.Web.HttpUtility.HtmlEncode(tasks[row].Action).Replace("\n", "<br />");
                case 2:
                    // A task with no owner shows the localized "Unknown" text.
                    return System.Web.HttpUtility.HtmlEncode(tasks[row].Owner != null ? tasks[row].Owner.DisplayPath : VantageWeb.Localize("Generic.Unknown"));
                case 3:
                    // Progress is treated as a fraction and scaled to a percentage for the bar
                    // width; for example, 0.5 gives "width: 50%".
                    return string.Format(@"<div class=""progressBack"" style=""{1}""><div class=""progressBar"" style=""width: {0:n0}%""></div></div>", tasks[row].Progress * 100f, "width: 16em;");
                default:
                    return "";
            }
        }

        public string Target
		{
            get { return ""; }
		}

		/// <summary>
		/// Part of IMetaRefresh; the page reports 2 as its refresh frequency.
		/// </summary>
		public int Frequency
		{
			get { return 2; }
		}

        protected void stopAllButton_Click(object sender, EventArgs e)
        {
            // Stopping is scoped to the User from the session's LoginInfo.
            VantageWeb.TaskManager.StopAll(((LoginInfo)Session["Login"]).User);
        }
    }
}
