/*
 * Shows the application log in a WebView grid, filtered by level checkboxes and a day count, and
 * edits the logging settings. Each load reads the log file into logEntries, one entry per
 * tab-separated line; the refresh, clear and save handlers rebuild that list after their own
 * changes. OnLoadComplete then loads the logging options into the form and points the grid at the
 * list, and the grid asks for cells, sorting and text filtering by row index through three
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Options
{
	public class ViewApplog : Page
	{
		private List<AppLogEntry> logEntries = new List<AppLogEntry>();
		protected Controls.OptionsList OptionsList;
		protected Panel Panel1;
		protected Label Label4;
		protected Label Label1;
		protected HyperLink filterLink;
		protected Label Label5;
		protected HyperLink clearLink;
		protected Label Label13;
		protected HyperLink Hyperlink1;
		protected Label Label6;
		protected Label Label9;
		protected Panel Panel3;
		protected CheckBox LoggingBox;
		protected Label Label19;
		protected TextBox LoggingPeriodBox;
		protected Label Label15;
		protected CompareValidator CompareValidator;
		protected Button saveButton;
		protected Label Label12;
		protected Panel Panel4;
		protected Label Label10;
		protected Button clearButton;
		protected Label Label11;
		protected Panel Panel2;
		protected CheckBox filterFatalBox;
		protected CheckBox filterErrorBox;
		protected CheckBox filterWarningBox;
		protected CheckBox filterInfoBox;
		protected CheckBox filterDebugBox;
		protected CheckBox filterSecurityBox;
		protected Label Label2;
		protected TextBox filterDaysBox;
		protected Label Label3;
		protected CompareValidator CompareValidator1;
		protected Button refreshButton;
		protected Controls.WebView logView;
		/// <summary>
		/// One parsed log line, built from the timestamp, level name and message fields in that
		/// order.
		/// </summary>
		class AppLogEntry
		{
			DateTime timestamp;
			LogLevel level;
			string message;

			public AppLogEntry(string[] fields)
			{
				try
				{
					// Timestamps with milliseconds are tried first, then without; any other form
					// becomes DateTime.MinValue, which falls before any filter limit, so
					// LoadEntries drops it.
					timestamp = DateTime.ParseExact(fields[0], "yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
				}
				catch
				{
					try
					{
						timestamp = DateTime.ParseExact(fields[0], "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
					}
					catch
					{
						timestamp = DateTime.MinValue;
					}
				}
				level = (LogLevel)Enum.Parse(typeof(LogLevel), fields[1]);
				message = fields[2];
			}

			public DateTime Timestamp { get { return timestamp; } }
			public LogLevel Level { get { return level; } }
			public string Message { get { return message; } }
		}
		protected void Page_Load(object sender, EventArgs e)
		{
			if (!VantageWeb.EnsureAll(this, "Options", false))
				return;
			LoadEntries();
		}
		void LoadLogOptions()
		{
			LoggingBox.Checked = VantageWeb.Settings.Logging;
			LoggingPeriodBox.Text = VantageWeb.Settings.LoggingPeriod.ToString();
			// Caps the day filter at the logging period, e.g. 30 days requested with a 14-day
			// period becomes 14.
			if (int.Parse(filterDaysBox.Text) > VantageWeb.Settings.LoggingPeriod)
				filterDaysBox.Text = LoggingPeriodBox.Text;
		}
		void LoadEntries()
		{
			logEntries.Clear();
			// The cut-off is midnight today minus the day count: with 7, entries from midnight
			// seven days ago onward are kept.
			DateTime filterLimit = DateTime.Now.Date.AddDays(-int.Parse(filterDaysBox.Text));
			try
			{
				using (System.IO.StreamReader reader = new System.IO.StreamReader(VantageWeb.Paths.LogPath))
				{
					while (!reader.EndOfStream)
					{
						string[] log = reader.ReadLine().Split('\t');
						// Lines without exactly three tab-separated fields are skipped.
						if (log.Length == 3)
						{
							// A level name not listed below leaves filter false, so its line is
							// skipped.
							bool filter = false;
							switch (log[1])
							{
								case "Fatal":
									filter = filterFatalBox.Checked;
									break;
								case "Error":
									filter = filterErrorBox.Checked;
									break;
								case "Warning":
									filter = filterWarningBox.Checked;
									break;
								case "Info":
									filter = filterInfoBox.Checked;
									break;
								case "Debug":
									filter = filterDebugBox.Checked;
									break;
								case "Security":
									filter = filterSecurityBox.Checked;
									break;
							}
							if (filter)
							{
								AppLogEntry entry = new AppLogEntry(log);
								if (entry.Timestamp >= filterLimit)
									logEntries.Add(entry);
							}
						}
					}
				}
			}
			catch
			{
				// A read error ends loading; entries collected before it stay in the list.
				VantageWeb.TraceWriteLine("Error while filtering application log");
				VantageWeb.Log(LogLevel.Error, "Filter viewing error");
			}
		}

		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);

			LoadLogOptions();

			logView.Columns = new Controls.WebViewColumn[] { 
				new Controls.WebViewColumn("", false),
				new Controls.WebViewColumn(VantageWeb.Localize("Options.Log.Columns.Timestamp"), false),
				new Controls.WebViewColumn(VantageWeb.Localize("Options.Log.Columns.Message"), false)
			};

			logView.Columns[0].Sortable = false;
			// Direction -1 reverses the timestamp comparison in LogViewPerformSort, so the newest
			// entries come first.
			logView.Columns[1].InitialSortDirection = -1;
			logView.AllowHtml = true;

			// Count is taken here because every handler has already rebuilt logEntries by this
			// point.
			logView.Count = logEntries.Count;
			logView.NeedData = new Controls.WebViewNeedDataDelegate(LogViewNeedData);
			logView.AllowSort = true;
			logView.PerformSort = new Controls.WebViewPerformSortDelegate(LogViewPerformSort);
			logView.AllowFilter = true;
			logView.PerformFilter = new Controls.WebViewPerformFilterDelegate(LogViewPerformFilter);
		}
		string LogViewNeedData(Controls.WebView sender, int column, int row, int physicalRow)
		{
			AppLogEntry entry = logEntries[row];
			switch (column)
			{
				case 0:
					switch (entry.Level)
					{
						case LogLevel.Fatal: return "<img alt=\"Fatal\" src=\"" + VantageWeb.VirtualPath("/Images/FatalError.png") + "\" />";
						case LogLevel.Error: return "<img alt=\"Error\" src=\"" + VantageWeb.VirtualPath("/Images/Error16.png") + "\" />";
						case LogLevel.Warning: return "<img alt=\"Warning\" src=\"" + VantageWeb.VirtualPath("/Images/Warning.png") + "\" />";
						case LogLevel.Info: return "<img alt=\"Info\" src=\"" + VantageWeb.VirtualPath("/Images/InfoBalloon.png") + "\" />";
						case LogLevel.Debug: return "<img alt=\"Debug\" src=\"" + VantageWeb.VirtualPath("/Images/Maintenance.png") + "\" />";
						case LogLevel.Security: return "<img alt=\"Security\" src=\"" + VantageWeb.VirtualPath("/Images/Padlock.png") + "\" />";
					}
					break;
				case 1: return entry.Timestamp.ToString("yyyy-MM-dd HH:mm:ss");
				// The message is HTML-encoded before '___' is turned into line breaks, since
				// AllowHtml lets the returned text through as markup.
				case 2: return HttpUtility.HtmlEncode(entry.Message).Replace("___", "<br />");
			}
			return "-";
		}
		protected void refreshButton_Click(object sender, EventArgs e)
		{
			LoadEntries();
		}
		int[] LogViewPerformFilter(Controls.WebView sender, string filter)
		{
			// Case-insensitive substring match on the message, returning indexes into logEntries.
			List<int> results = new List<int>();
			for (int i = 0; i < logEntries.Count; i++)
				if (logEntries[i].Message.ToLower().Contains(filter.ToLower()))
					results.Add(i);
			return results.ToArray();
		}
		void LogViewPerformSort(Controls.WebView sender, int column, int direction, int[] indexes)
		{
			// Sorts the grid's index array, not logEntries; direction multiplies each comparison,
			// so -1 gives descending order, and any other column leaves the indexes as they are.
			switch (column)
			{
				case 1:
					Array.Sort(indexes, delegate(int a, int b)
					{
						return direction * logEntries[a].Timestamp.CompareTo(logEntries[b].Timestamp);
					});
					break;

				case 2:
					Array.Sort(indexes, delegate(int a, int b)
					{
						return direction * logEntries[a].Message.CompareTo(logEntries[b].Message);
					});
					break;
			}
		}
		protected void ClearButton_Click(object sender, EventArgs e)
		{
			// The earlier Logging value is put back after ClearLog, so clearing doesn't change the
			// setting.
			bool logging = VantageWeb.Settings.Logging;
			VantageWeb.Settings.Logging = false;
			VantageWeb.ClearLog();
			VantageWeb.Settings.Logging = logging;
			LoadEntries();

		}
		protected void saveButton_Click(object sender, EventArgs e)
		{
			int oldLoggingPeriod = VantageWeb.Settings.LoggingPeriod;
			VantageWeb.Settings.Logging = LoggingBox.Checked;
			VantageWeb.Settings.LoggingPeriod = int.Parse(LoggingPeriodBox.Text);
			// The log is culled only when the period changed, using the login stored in the
			// session.
			if (oldLoggingPeriod != VantageWeb.Settings.LoggingPeriod)
				VantageWeb.CullLog((LoginInfo)Session["Login"]);
			if (int.Parse(filterDaysBox.Text) > VantageWeb.Settings.LoggingPeriod)
				filterDaysBox.Text = LoggingPeriodBox.Text;
			LoadEntries();
		}
	}
}
