using System;
using System.Data;
using System.Data.Common;
using System.IO;
using SyviNia.Common;
using SyviNia.Database;
using SyviNia.Loader;

namespace SyviNia.Analyzer.Classes.Tasks {
	/// <summary>
	/// Chooses which date condition AddDate appends; All appends none, so every row of a module
	/// matches.
	/// </summary>
	public enum WebModulePurgeMode {
		All,
		ByAgeAbsolute,
		ByAgeRelative,
	}

	public enum WebModulePurgeRelativeUnit {
		Hour,
		Day,
		Week,
		Month,
		Year,
	}

	/// <summary>
	/// Holds the wizard's choices. A default instance selects no modules and no data types, so it
	/// purges nothing.
	/// </summary>
	public class WebModulePurgeSettings {
		public int[] Servers;
		public WebModulePurgeMode Mode;
		public DateTime AbsoluteLimit;
		public int RelativeLimit;
		public WebModulePurgeRelativeUnit RelativeUnit;
		public bool PurgeAnalyses;
		public bool PurgeReports;
		public bool PurgeStorages;

		public WebModulePurgeSettings() {
			Servers = new int[0];
			Mode = WebModulePurgeMode.All;
			AbsoluteLimit = DateTime.Now;
			RelativeLimit = 1;
			RelativeUnit = WebModulePurgeRelativeUnit.Hour;
			PurgeAnalyses = false;
			PurgeReports = false;
			PurgeStorages = false;
		}

		public string Description {
			get {
				string desc = string.Format("Purge of {0} web {1}",
					Servers.Length, Servers.Length >= 2 ? "modules" : "module");
				return desc;
			}
		}
	}

	public class WebModulePurgeTask : Task {
		WebModulePurgeSettings settings;

		/// <summary>
		/// The description is built once here; later changes to settings.Servers do not update it.
		/// </summary>
		public WebModulePurgeTask(WebModulePurgeSettings settings) {
			this.settings = settings;
			this.Description = settings.Description;
		}

		public override void Run() {
			AnalyzerDatabase database = null;

			// If the database cannot be opened, the failure is logged and no module is touched.
			try {
				database = AnalyzerDatabase.Current;
			}
			catch (Exception e) {
				Log.WriteFailure(e, "Connection to database failed.");
				return;
			}

			Where where = new Where();
			where.In("ID", settings.Servers);

			// Each module is purged on its own. The condition is rebuilt per module so terms from
			// the previous module never carry over.
			foreach (AnalyzerWebModuleInfo info in database.FetchMultiple<AnalyzerWebModuleInfo>(where)) {
				where = new Where();

				if (settings.PurgeAnalyses) {
					where.Clear();
					where.Equal("WebModuleID", info.ID);
					AddDate(where);
					database.Provider.Delete("Analysis", where);
				}

				if (settings.PurgeReports) {
					where.Clear();
					where.Equal("WebModuleID", info.ID);
					AddDate(where);
					database.Provider.Delete("Report", where);
				}

				if (settings.PurgeStorages) {
					where.Clear();
					where.Equal("WebModuleID", info.ID);
					where.And();
					where.Custom("TaskId IN (SELECT TaskId FROM Analysis WHERE WebModuleId == ?)", info.ID);
					AddDate(where);
					// File paths are read before the rows are deleted, because the rows are the
					// only record of where the files are.
					DataTable table = database.Provider.Fetch("Storage", new DatabaseColumnNames("FilePath"), where);
					where.Clear();

					foreach (DataRow row in table.Rows) {
						string path = (string)row["FilePath"];

						try {
							File.Delete(path);
						}
						catch (Exception e) {
							database.LogDatabaseMessage("WebModulePurge", "Purge of web module storages failed.", string.Format("Error deleting file: {0}\n\n", path) + e.ToString(), true);
							continue;
						}
					}

					where.Equal("WebModuleID", info.ID);
					AddDate(where);
					database.Provider.Delete(AnalyzerDatabase.StorageTable, where);
				}

				// Log and status rows are removed only when all three data types are being purged.
				if (settings.PurgeAnalyses && settings.PurgeReports && settings.PurgeStorages) {
					where.Clear();
					where.Equal("WebModuleID", info.ID);
					AddDate(where);
					database.Provider.Delete(AnalyzerDatabase.WebLogsTable, where);
					// Both deletes use the same condition: this module plus the optional date
					// term.
					database.Provider.Delete(AnalyzerDatabase.WebStatusTable, where);
				}

				database.LogDatabaseMessage("WebModulePurge", string.Format("Web module \"{0}\" purged succesfully.", info.Name), null, false);
			}

			database.Dispose();
		}

		/// <summary>
		/// Appends the date term for the current mode, joined with And when the condition already
		/// has terms. Example: Week with limit 2, run at 10:00 on the 15th, gives 10:00 on the 1st.
		/// </summary>
		private void AddDate(Where where) {
			string field;
			object value;

			switch (settings.Mode) {
				case WebModulePurgeMode.All:
					field = null;
					value = null;
					break;
				case WebModulePurgeMode.ByAgeAbsolute:
					field = "DateTime";
					value = settings.AbsoluteLimit;
					break;
				case WebModulePurgeMode.ByAgeRelative: {
					field = "DateTime";
					DateTime time = DateTime.Now;

					switch (settings.RelativeUnit) {
						case WebModulePurgeRelativeUnit.Hour:
							time = time.AddHours(-settings.RelativeLimit);
							break;
						case WebModulePurgeRelativeUnit.Day:
							time = time.AddDays(-settings.RelativeLimit);
							break;
						case WebModulePurgeRelativeUnit.Week:
							// Weeks are counted as 7 days because DateTime has no AddWeeks.
							time = time.AddDays(-settings.RelativeLimit * 7);
							break;
						case WebModulePurgeRelativeUnit.Month:
							time = time.AddMonths(-settings.RelativeLimit);
							break;
						case WebModulePurgeRelativeUnit.Year:
							time = time.AddYears(-settings.RelativeLimit);
							break;
					}

					value = time;
					break;
				}
				// An unknown mode leaves the condition unchanged.
				default:
					return;
			}

			if (field != null) {
				if (where.Count > 0) {
					where.And();
				}

				where.Greater(field, value);
			}
		}
	}
}
