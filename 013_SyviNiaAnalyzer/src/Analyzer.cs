using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using ICSharpCode.SharpZipLib.Zip;

using SyviNia.Analyzer.Classes;
using SyviNia.Analyzer.Classes.Modules;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common;
using SyviNia.Common.Ldap;
using SyviNia.Common.Queries;
using SyviNia.Controls;
using SyviNia.Database;
using SyviNia.Library;
using SyviNia.Library.Documents;
using SyviNia.Loader;
using SyviNia.Loader.Inputs;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Reports;

namespace SyviNia.Analyzer
{
	/// <summary>
	/// The program: its settings, the shared collections every module and task works on, the nine
	/// modules and the main window. Everything is read from the user's application-data folder at
	/// start and written back there by the Commit methods.
	/// </summary>
	public static class Analyzer
	{
		#region State

		public static AnalyzerForm MainForm;
		public static List<Module> Modules = new List<Module>();

		public static HomeModule homeModule;
		public static StorageModule storageModule;
		public static SummaryModule summaryModule;
		public static ReportModule reportModule;
		public static AliasModule aliasModule;
		public static ProfileModule profileModule;
		public static OrganizationModule organizationModule;
		public static TaskModule taskModule;
		public static WebModule webModule;

		public static Settings Settings = new Settings();
		public static BadgeInfo Badge;
		public static RegistrationInfo RegistrationInfo;
		public static AnalyzerLimits Limits = new AnalyzerLimits();

		public static AnalyzerStorageCollection Storages = new AnalyzerStorageCollection();
		public static Aliases Aliases = new Aliases();
		public static ProfileCollection Profiles = new ProfileCollection();
		public static Organization Organization = new Organization();
		public static TemplateCollection Templates = new TemplateCollection();
		public static JobCollection Tasks = new JobCollection();
		public static TaskManager TaskManager;
		public static Dispatcher Dispatcher = new Dispatcher();
		public static ReportCollation Collation = new ReportCollation();
		public static WebModuleServers WebModuleServers = new WebModuleServers();
		public static Roles RolesCollection = new Roles();
		public static AnalysisDefinitionHash CustomAnalyses = new AnalysisDefinitionHash();
		public static FieldSelectionDefinitionHash CustomFieldSelections = new FieldSelectionDefinitionHash();
		public static PasswordHandler Passwords = new PasswordHandler(5506461676715658833L);

		public static Localizer AppStrings = new Localizer("SyviNia.Analyzer.Resources.app", typeof(Analyzer).Assembly);
		public static SummaryIconList SummaryIcons;

		/// <summary>
		/// The schemas a template may be written against, in the order the template dialogs list
		/// them.
		/// </summary>
		public static List<Type> BaseSchemas = new List<Type>();

		/// <summary>
		/// True while the program runs a saved job from the command line, without a window.
		/// </summary>
		public static bool Tasking;

		/// <summary>
		/// Scheduled jobs are registered with a password logon when set (Windows 10 and later).
		/// </summary>
		public static bool Win10TaskIssues;

		/// <summary>
		/// The free disk space, in bytes, an import or a new storage needs on its drive.
		/// </summary>
		public static long MinHDSpace = 100L * 1024 * 1024;

		private static Interprocess interprocess;

		public static Paths Paths
		{
			get { return Settings.paths; }
		}

		public static PropertyBag Options
		{
			get { return Settings.options; }
		}

		public static AnalysisTemplates AnalysisTemplates
		{
			get { return GlobalObject.AnalysisTemplates; }
		}

		public static ComparisonReportTemplates ComparisonReportTemplates
		{
			get { return GlobalObject.ComparisonReportTemplates; }
		}

		public static TrendReportTemplates TrendReportTemplates
		{
			get { return GlobalObject.TrendReportTemplates; }
		}

		/// <summary>
		/// The domain substitution file the filters use.
		/// </summary>
		public static string CDN
		{
			get { return Path.Combine(PathAppData, "cdn.xml"); }
		}

		/// <summary>
		/// The junk address list the filters use.
		/// </summary>
		public static string Junk
		{
			get { return Path.Combine(PathAppData, "junk.xml"); }
		}

		public static long MemUsage
		{
			get { return GC.GetTotalMemory(false); }
		}

		public static string MinHDSizeMessage
		{
			get { return string.Format("There is less than {0} of free disk space on the drive. Free some space and try again.", Metrics.ToSize(MinHDSpace)); }
		}

		#endregion

		#region Folders

		/// <summary>
		/// The settings folder of the user: the roaming application-data folder.
		/// </summary>
		public static string PathAppData
		{
			get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SyviNia"), AppStrings["Name"]); }
		}

		/// <summary>
		/// The machine-local data folder of the user (task log, caches).
		/// </summary>
		public static string PathLocalData
		{
			get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SyviNia"), AppStrings["Name"]); }
		}

		/// <summary>
		/// The root of the help pages; topics are appended to it.
		/// </summary>
		public static string PathAppHelp
		{
			get { return Options.GetString("HelpUrl", AppStrings["Links.Help"]); }
		}

		private static string SettingsFile(string name)
		{
			return Path.Combine(PathAppData, name);
		}

		/// <summary>
		/// The folders a fresh installation uses, under the user's documents folder.
		/// </summary>
		public static Paths DefaultPaths()
		{
			string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), AppStrings["FullName"]);
			Paths paths = new Paths();
			paths["Storages"] = Path.Combine(root, "Storages");
			paths["Logs"] = Path.Combine(root, "Logs");
			paths["Reports"] = Path.Combine(root, "Reports");
			paths["Templates"] = Path.Combine(root, "Templates");
			paths["Aliases"] = Path.Combine(root, "Aliases");
			paths["Profiles"] = Path.Combine(root, "Profiles");
			paths["Organization"] = Path.Combine(root, "Organization");
			paths["Tasks"] = Path.Combine(root, "Tasks");
			paths["Filters"] = Path.Combine(root, "Filters");
			paths["Collation"] = Path.Combine(PathAppData, "Collation");
			paths["Styles"] = Path.Combine(Application.StartupPath, "Styles");
			return paths;
		}

		#endregion

		#region Start

		/// <summary>
		/// Starts the program. A second instance hands its job (or an activation) to the first and
		/// exits; "-task &lt;guid&gt;" runs that saved job without a window and exits.
		/// </summary>
		[STAThread]
		public static int Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			Guid taskKey = Guid.Empty;
			for (int i = 0; i < args.Length - 1; i++)
			{
				if (string.Equals(args[i], "-task", StringComparison.OrdinalIgnoreCase) ||
					string.Equals(args[i], "/task", StringComparison.OrdinalIgnoreCase))
					taskKey = new Guid(args[i + 1]);
			}

			// The pipe of the single-instance check is named after the product and the badge's version.
			Badge = new AnalyzerBadge();
			interprocess = new Interprocess();
			if (!interprocess.Server)
			{
				// Another instance owns the pipe: it runs the job, or comes to the front.
				if (taskKey != Guid.Empty)
					interprocess.Send(new Interprocess.IpcMessage(Interprocess.IpcMessageType.RunTask, taskKey.ToString()));
				else
					interprocess.Send(new Interprocess.IpcMessage(Interprocess.IpcMessageType.Activate, ""));
				return 0;
			}

			try
			{
				Initialize();
				if (taskKey != Guid.Empty)
					return RunTask(taskKey) ? 0 : 1;

				CreateModules();
				CreateMainForm();
				interprocess.MessageReceived += new Interprocess.MessageHandler(Interprocess_MessageReceived);
				Application.Run(MainForm);
				return 0;
			}
			finally
			{
				interprocess.Stop();
				if (TaskManager != null)
					TaskManager.Close();
			}
		}

		/// <summary>
		/// Loads the badge, the images, the settings and every shared collection.
		/// </summary>
		public static void Initialize()
		{
			if (Badge == null)
				Badge = new AnalyzerBadge();
			RegistrationInfo = new RegistrationInfo(Badge, true);

			System.Reflection.Assembly assembly = typeof(Analyzer).Assembly;
			Icons.Graphics = new ImageResourceManager("SyviNia.Analyzer.Resources.Graphics", assembly);
			Icons.Toolbar = new ImageListResourceManager("SyviNia.Analyzer.Resources.Toolbar", assembly, new Size(16, 16));
			Icons.ApplicationIcon = (Icon)new System.Resources.ResourceManager("SyviNia.Analyzer.Resources.Graphics", assembly).GetObject("Application");
			SummaryIcons = new SummaryIconList("SyviNia.Analyzer.Resources.SummaryIcons", assembly);

			Directory.CreateDirectory(PathAppData);
			Directory.CreateDirectory(PathLocalData);

			LoadSettings();
			// With the trace log option on, everything traced is also written to Trace.log, which
			// the Options dialog can e-mail.
			if (Options.GetBoolean("TraceLog", false))
				Trace.Listeners.Add(new TextWriterTraceListener(new FileStream(Path.Combine(PathLocalData, "Trace.log"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { TraceOutputOptions = TraceOptions.DateTime });
			Trace.AutoFlush = true;

			Win10TaskIssues = Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 10;

			// The reduced-set schemas: those marked as base schemas in the loader.
			BaseSchemas.Clear();
			foreach (Type schema in typeof(Info).Assembly.GetTypes())
			{
				if (Attribute.IsDefined(schema, typeof(BaseSchemaAttribute), false))
					BaseSchemas.Add(schema);
			}

			FilterUtils.DomainFile = CDN;
			FilterUtils.JunkFile = Junk;

			Aliases = ReadOrCreate(SettingsFile("Aliases.xml"), Aliases);
			Profiles = ReadOrCreate(SettingsFile("Profiles.xml"), Profiles);
			Organization = ReadOrCreate(SettingsFile("Organization.xml"), Organization);
			Templates = ReadOrCreate(SettingsFile("Templates.xml"), Templates);
			// Reports and dialogs find templates in GlobalObject: the saved ones are the set used.
			GlobalObject.AnalysisTemplates = Templates.analysisTemplates;
			GlobalObject.ComparisonReportTemplates = Templates.comparisonReportTemplates;
			GlobalObject.TrendReportTemplates = Templates.trendReportTemplates;
			Tasks = ReadOrCreate(SettingsFile("Tasks.xml"), Tasks);
			Collation = ReadOrCreate(SettingsFile("Collation.xml"), Collation);
			WebModuleServers = ReadOrCreate(SettingsFile("WebModules.xml"), WebModuleServers);
			RolesCollection = ReadOrCreate(SettingsFile("Roles.xml"), RolesCollection);
			// Fresh settings hold the default role that new entities' permissions follow.
			if (RolesCollection.ListofRoles.Count == 0)
				RolesCollection.ListofRoles.Add(DefaultRole());
			CustomAnalyses = ReadOrCreate(SettingsFile("Analyses.xml"), CustomAnalyses);
			CustomFieldSelections = ReadOrCreate(SettingsFile("FieldSelections.xml"), CustomFieldSelections);
			Limits.EnforceOrganizationLimit(Organization);

			// Storages that are gone since the last run are dropped from the list.
			if (Settings.storages != null)
			{
				foreach (string location in Settings.storages)
				{
					try
					{
						if (Storage.IsStorage(location))
							Storages.Add(Storage.Open(location));
					}
					catch (Exception e)
					{
						Trace.WriteLine("Unable to open storage '" + location + "': " + e.Message);
					}
				}
			}

			TaskManager = new TaskManager();
		}

		private static T ReadOrCreate<T>(string fileName, T value) where T : ISyviNiaXml
		{
			if (File.Exists(fileName))
			{
				try
				{
					XmlSupport.Read(fileName, value);
				}
				catch (Exception e)
				{
					Trace.WriteLine("Unable to read '" + fileName + "': " + e.Message);
				}
			}
			return value;
		}

		/// <summary>
		/// Reads Settings.xml, or starts from defaults; paths missing from the file get their
		/// default folder.
		/// </summary>
		private static void LoadSettings()
		{
			string fileName = SettingsFile("Settings.xml");
			Settings settings = new Settings();
			bool firstRun = !File.Exists(fileName);
			if (!firstRun)
			{
				try
				{
					settings = (Settings)XmlSupport.Read(fileName, typeof(Settings));
				}
				catch (Exception e)
				{
					Trace.WriteLine("Unable to read settings: " + e.Message);
					settings = new Settings();
				}
			}

			Paths defaults = DefaultPaths();
			foreach (string key in defaults.Keys)
			{
				if (!settings.paths.ContainsKey(key) || string.IsNullOrEmpty(settings.paths[key]))
					settings.paths[key] = defaults[key];
			}
			foreach (string key in settings.paths.Keys)
			{
				try
				{
					Directory.CreateDirectory(settings.paths[key]);
				}
				catch (Exception)
				{
				}
			}

			if (firstRun)
			{
				// What Read would set for a file without colour and extensions.
				settings.color = Color.Transparent;
				settings.Extensions = new List<Extension>();
				settings.options.SetBoolean("FirstRun", true);
				settings.options.SetString("LDAPType", LdapClientType.Novell.ToString());
			}
			Settings = settings;
			Email.Options = settings.options;
			if (firstRun)
				CommitSettings();
		}

		/// <summary>
		/// Creates the nine modules in the order the module list shows them.
		/// </summary>
		public static void CreateModules()
		{
			Modules.Clear();
			Modules.Add(homeModule = new HomeModule());
			Modules.Add(storageModule = new StorageModule());
			Modules.Add(summaryModule = new SummaryModule());
			Modules.Add(reportModule = new ReportModule());
			Modules.Add(aliasModule = new AliasModule());
			Modules.Add(profileModule = new ProfileModule());
			Modules.Add(organizationModule = new OrganizationModule());
			Modules.Add(taskModule = new TaskModule());
			Modules.Add(webModule = new WebModule());
		}

		public static AnalyzerForm CreateMainForm()
		{
			MainForm = new AnalyzerForm();
			TaskManager.InvokeForm = MainForm;
			return MainForm;
		}

		/// <summary>
		/// Runs one saved job on this thread and reports whether it completed.
		/// </summary>
		public static bool RunTask(Guid key)
		{
			Tasking = ReportGenerationSettings.Tasking = true;
			Job job = Tasks[key];
			if (job == null)
			{
				Trace.WriteLine("Task " + key.ToString() + " was not found.");
				return false;
			}

			bool result = TaskManager.RunUnthreaded(job);
			job.LastRunTime = DateTime.Now;
			CommitTasks();
			return result;
		}

		private static void Interprocess_MessageReceived(Interprocess.IpcMessage message)
		{
			switch (message.Type)
			{
				case Interprocess.IpcMessageType.RunTask:
					{
						Job job = Tasks[new Guid(message.Message)];
						if (job != null)
							TaskManager.Run(job);
						break;
					}
				case Interprocess.IpcMessageType.Stop:
					TaskManager.Stop();
					TaskManager.CheckTasks();
					break;
				case Interprocess.IpcMessageType.Activate:
					if (MainForm.WindowState == FormWindowState.Minimized)
						MainForm.WindowState = FormWindowState.Normal;
					MainForm.Activate();
					break;
			}
		}

		#endregion

		#region Localization

		public static Localizer GetLocalizer(string context)
		{
			return new Localizer("SyviNia.Analyzer.Resources.strings", typeof(Analyzer).Assembly, context);
		}

		public static void Localize(ContainerControl form)
		{
			GetLocalizer(null).Localize(form);
		}

		#endregion

		#region Commit

		private static void Write(string name, ISyviNiaXml value)
		{
			Directory.CreateDirectory(PathAppData);
			XmlSupport.Write(SettingsFile(name), value);
		}

		public static void Commit()
		{
			CommitSettings();
			CommitAliases();
			CommitProfiles();
			CommitOrganization();
			CommitReports();
			CommitTasks();
			CommitWebModule();
			CommitRoles();
			CommitAnalyses();
			CommitFieldSelections();
		}

		public static void CommitSettings()
		{
			Settings.storages = Storages.GetLocations();
			Write("Settings.xml", Settings);
		}

		public static void CommitAliases()
		{
			Write("Aliases.xml", Aliases);
		}

		public static void CommitProfiles()
		{
			Write("Profiles.xml", Profiles);
		}

		public static void CommitOrganization()
		{
			Write("Organization.xml", Organization);
		}

		public static void CommitReports()
		{
			Templates.analysisTemplates = GlobalObject.AnalysisTemplates;
			Templates.comparisonReportTemplates = GlobalObject.ComparisonReportTemplates;
			Templates.trendReportTemplates = GlobalObject.TrendReportTemplates;
			Write("Templates.xml", Templates);
			Write("Collation.xml", Collation);
		}

		public static void CommitTasks()
		{
			Write("Tasks.xml", Tasks);
		}

		public static void CommitWebModule()
		{
			Write("WebModules.xml", WebModuleServers);
		}

		public static void CommitRoles()
		{
			Write("Roles.xml", RolesCollection);
		}

		public static void CommitAnalyses()
		{
			Write("Analyses.xml", CustomAnalyses);
		}

		public static void CommitFieldSelections()
		{
			Write("FieldSelections.xml", CustomFieldSelections);
		}

		/// <summary>
		/// Writes every settings file of the user into one zip file.
		/// </summary>
		public static void ExportSettingsZip(string fileName)
		{
			Commit();
			new FastZip().CreateZip(fileName, PathAppData, false, @"\.xml$");
		}

		/// <summary>
		/// Extracts the settings files of a zip made by ExportSettingsZip into the settings folder
		/// and reloads them; false when the zip holds none.
		/// </summary>
		public static bool ImportSettingsZip(string fileName)
		{
			bool found = false;
			using (ZipFile zip = new ZipFile(fileName))
			{
				foreach (ZipEntry entry in zip)
				{
					if (entry.IsFile && entry.Name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
						found = true;
				}
			}
			if (!found)
				return false;

			new FastZip().ExtractZip(fileName, PathAppData, @"\.xml$");
			Aliases = ReadOrCreate(SettingsFile("Aliases.xml"), new Aliases());
			Profiles = ReadOrCreate(SettingsFile("Profiles.xml"), new ProfileCollection());
			Organization = ReadOrCreate(SettingsFile("Organization.xml"), new Organization());
			Templates = ReadOrCreate(SettingsFile("Templates.xml"), new TemplateCollection());
			RolesCollection = ReadOrCreate(SettingsFile("Roles.xml"), new Roles());
			CustomAnalyses = ReadOrCreate(SettingsFile("Analyses.xml"), new AnalysisDefinitionHash());
			CustomFieldSelections = ReadOrCreate(SettingsFile("FieldSelections.xml"), new FieldSelectionDefinitionHash());
			LoadSettings();
			return true;
		}

		#endregion

		#region Services

		public static void ShowHelp()
		{
			ShowHelp("");
		}

		public static void ShowHelp(string topic)
		{
			try
			{
				Process.Start(PathAppHelp + topic);
			}
			catch (Exception e)
			{
				Trace.WriteLine("Unable to open help: " + e.Message);
			}
		}

		public static void EmailSupport(string subject)
		{
			EmailSupport(subject, "");
		}

		public static void EmailSupport(string subject, string body)
		{
			Process.Start(string.Format("mailto:{0}?subject={1}&body={2}", AppStrings["Links.Email.Support"],
				Uri.EscapeDataString(subject), Uri.EscapeDataString(body ?? "")));
		}

		public static void TraceException(Exception e)
		{
			Trace.WriteLine(string.Format("{0}: {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), e.ToString()));
		}

		/// <summary>
		/// An updater of this program, asking the update service named by the "UpdateServiceUrl"
		/// option.
		/// </summary>
		public static SyviNia.Updater.Updater CreateUpdater(IWin32Window owner)
		{
			SyviNia.Updater.Updater updater = new SyviNia.Updater.Updater(owner);
			updater.ServiceUrl = Options.GetString("UpdateServiceUrl", AppStrings["Links.Update"]);
			updater.ProductID = Badge.Properties.GetInt32("ProductID");
			updater.SerialNumber = RegistrationInfo.Serial;
			updater.PrimaryAssemblyPath = Application.ExecutablePath;
			updater.BuildNumber = Badge.Version.ToString();
			updater.Folders = new string[] { Path.GetDirectoryName(Application.ExecutablePath) };
			updater.FileMasks = new string[] { "*.dll", "*.exe" };
			updater.SiteCleanBasePath = PathAppData;
			updater.SiteCleanDefaultPath = Path.GetDirectoryName(Application.ExecutablePath);
			updater.CloseApplication += delegate { Application.Exit(); };
			return updater;
		}

		/// <summary>
		/// The adapter for a directory: an LDIF file, or an LDAP server through the client the
		/// "LDAPType" option names.
		/// </summary>
		public static DirectoryAdapter GetLDAPAdapter(DirectoryConnectInfo info)
		{
			if (info.SourceType == DirectorySourceType.Ldif)
				return new LdifDirectoryAdapter(info);
			if (Options.GetString("LDAPType") == LdapClientType.Novell.ToString())
				return new NovellLdapDirectoryAdapter(info);
			return new MicrosoftLdapDirectoryAdapter(info);
		}

		public static Role DefaultRole()
		{
			Role role = RolesCollection.GetDefaultRole();
			return role != null ? role : new Role("Default", "", true, new Permissions());
		}

		/// <summary>
		/// True when the disk holding the path has at least MinHDSpace bytes free.
		/// </summary>
		public static bool MinHDSpaceCheck(string path)
		{
			try
			{
				// The drive (mount point) holding the path is the longest one its full path starts with.
				string full = Path.GetFullPath(path);
				DriveInfo best = null;
				foreach (DriveInfo drive in DriveInfo.GetDrives())
				{
					if (drive.IsReady && full.StartsWith(drive.Name, StringComparison.OrdinalIgnoreCase) && (best == null || drive.Name.Length > best.Name.Length))
						best = drive;
				}
				return best == null || best.AvailableFreeSpace >= MinHDSpace;
			}
			catch (Exception e)
			{
				Trace.WriteLine("Free space check failed for '" + path + "': " + e.Message);
				return true;
			}
		}

		/// <summary>
		/// The web module build in use has no beta expiry.
		/// </summary>
		public static bool WebModuleBetaExpired()
		{
			return false;
		}

		/// <summary>
		/// Marks every web module as needing synchronisation after shared settings changed.
		/// </summary>
		public static void SetSyncNotificationOnAllWebModuleServers()
		{
			foreach (WebModuleClient client in WebModuleServers.Clients)
				client.SyncRequired = true;
			CommitWebModule();
		}

		/// <summary>
		/// The schemas of the tables holding records in the storages at the given locations, each once.
		/// </summary>
		public static Type[] SchemasByStorages(string[] locations)
		{
			List<Storage> storages = new List<Storage>();
			foreach (string location in locations)
			{
				Storage storage = Storages[location];
				if (storage != null)
					storages.Add(storage);
			}
			return SchemasByStorages(storages.ToArray());
		}

		public static Type[] SchemasByStorages(Storage[] storages)
		{
			return SchemasByStorages(storages, false);
		}

		/// <summary>
		/// The schemas of the tables holding records in the given storages, each once; the
		/// storages' own system tables only when includeSystem is set.
		/// </summary>
		public static Type[] SchemasByStorages(Storage[] storages, bool includeSystem)
		{
			List<Type> schemas = new List<Type>();
			foreach (Storage storage in storages)
			{
				if (storage == null)
					continue;
				foreach (Table table in storage.GetTables(includeSystem))
				{
					Type schema = table.OriginType;
					if (schema != null && table.Records > 0 && !schemas.Contains(schema))
						schemas.Add(schema);
				}
			}
			return schemas.ToArray();
		}

		/// <summary>
		/// The earliest and latest record times of a storage, read from the first DateTime member
		/// of each table's schema; MinValue/MaxValue when no record has one.
		/// </summary>
		public static void StorageDateRange(Storage storage, out DateTime min, out DateTime max)
		{
			min = DateTime.MaxValue;
			max = DateTime.MinValue;
			foreach (Table table in storage.GetTables())
			{
				Type schema = table.OriginType;
				if (schema == null || table.Records == 0)
					continue;
				System.Reflection.PropertyInfo timeProperty = null;
				foreach (System.Reflection.PropertyInfo property in schema.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
				{
					if (property.PropertyType == typeof(DateTime) && property.GetIndexParameters().Length == 0)
					{
						timeProperty = property;
						break;
					}
				}
				if (timeProperty == null)
					continue;
				using (TableReader reader = storage.GetReader(table))
				{
					object record;
					while ((record = reader.Read()) != null)
					{
						DateTime time = (DateTime)timeProperty.GetValue(record, null);
						if (time == DateTime.MinValue)
							continue;
						if (time < min) min = time;
						if (time > max) max = time;
					}
				}
			}
			if (min > max)
			{
				min = DateTime.MinValue;
				max = DateTime.MaxValue;
			}
		}

		public static void ApplySpyBarSettings(SpyBar spyBar)
		{
			spyBar.RenderMode = ToolStripRenderMode.System;
			spyBar.GripStyle = ToolStripGripStyle.Hidden;
			spyBar.BackColor = EyeCandy.GetColors(EyeCandy.Style.ModuleForm).Bottom;
		}

		#endregion

		#region Report display

		static readonly Color[] PresetChartColors = new Color[] {
			Color.FromArgb(192, 57, 43), Color.FromArgb(39, 174, 96), Color.FromArgb(41, 128, 185),
			Color.FromArgb(241, 196, 15), Color.FromArgb(26, 188, 156), Color.FromArgb(142, 68, 173),
			Color.FromArgb(230, 126, 34), Color.FromArgb(22, 160, 133), Color.FromArgb(52, 73, 94),
			Color.FromArgb(127, 140, 141), Color.FromArgb(155, 89, 182), Color.FromArgb(149, 165, 166)
		};

		public static void ChartColoriseFunc(out Color col, int index, int count)
		{
			col = PresetChartColors[Math.Abs(index - (count - 1)) % PresetChartColors.Length];
		}

		/// <summary>
		/// The text of a table cell: money, sizes, times and counts in their display form.
		/// </summary>
		public static void NeedDisplayValue(object sender, NeedDisplayValueEventArgs e)
		{
			try
			{
				DataTable table = sender is DataView ? ((DataView)sender).Table : sender as DataTable;
				QueryDataTable queryTable = table as QueryDataTable;
				if (queryTable == null || e.Text == "")
					return;

				Column column = queryTable.Definition.Columns[e.Column];
				Member member = queryTable.OriginMembers[e.Column];
				if (column.Session)
				{
					if ((member != null && member.IsCurrency) || column.Cost)
						e.Text = Convert.ToDouble(e.Value).ToString("C");
					else if (column.Aggregate != Aggregate.Count)
						e.Text = Metrics.ToTime((TimeSpan)e.Value);
					else
						e.Text = Convert.ToInt64(e.Value).ToString("n0");
				}
				else if ((member != null && member.IsCurrency) || column.Cost)
					e.Text = Convert.ToDouble(e.Value).ToString("C");
				else if (member != null && member.IsByteSize)
					e.Text = Metrics.ToSize(Convert.ToInt64(e.Value));
				else if (member != null && member.Type == typeof(TimeSpan))
					e.Text = Metrics.ToTime((TimeSpan)e.Value);
				else if ((member != null && member.Type == typeof(DateTime)) || queryTable.Columns[e.Column].DataType == typeof(DateTime))
				{
					DateTime dt = (DateTime)e.Value;
					e.Text = dt.TimeOfDay.Ticks == 0 ? dt.ToString("d") : dt.ToString();
				}
				else if (member != null && (member.Type == typeof(float) || member.Type == typeof(double)))
					e.Text = Convert.ToDouble(e.Value).ToString("n");
				else if (column.Aggregate == Aggregate.Count || column.Aggregate == Aggregate.CountDistinct || column.Aggregate == Aggregate.Sum)
					e.Text = Convert.ToInt64(e.Value).ToString("n0");
				else if (member != null && member.Type.IsArray && e.Value is string[])
					e.Text = new FieldValues((object[])(string[])e.Value).ToString();
			}
			catch
			{
				e.Text = e.Value.ToString();
			}
		}

		/// <summary>
		/// The label of a chart axis value in the form of the column it charts.
		/// </summary>
		public static void FormatLabel(FormatLabelEventArgs e, DataTable table, int column)
		{
			if (table == null || column < 0 || column >= table.Columns.Count)
				return;

			QueryDataTable queryTable = table as QueryDataTable;
			Member member = queryTable != null ? queryTable.OriginMembers[column] : null;
			Column queryColumn = queryTable != null ? queryTable.Definition.Columns[column] : null;

			if (table.Columns[column].DataType == typeof(TimeSpan))
				e.Label = Metrics.ToTime(new TimeSpan((long)(e.Value * TimeSpan.TicksPerSecond)));
			else if (queryColumn != null && queryColumn.Cost)
				e.Label = ((double)e.Value).ToString("C");
			else if (member != null && member.IsByteSize)
				e.Label = Metrics.ToSize((long)e.Value);
			else
				e.Label = e.Value.ToString("n0");
		}

		/// <summary>
		/// The first page of a report: logo, trial notice, title, description, type and dates.
		/// </summary>
		public static void MakeCoverPage(Document document, TemplateType templateType, Storage[] storages, string title, string description, DateRangeCalculator dateRange)
		{
			document.OpenStyle("cover");

			if (document.SupportsCapability(DocumentCapabilities.Image) && Icons.Graphics != null && Icons.Graphics["ReportLogo"] != null)
				document.Image(Icons.Graphics["ReportLogo"]);

			if (!RegistrationInfo.IsRegistered)
			{
				document.OpenStyle("trial");
				document.Paragraph("EVALUATION SOFTWARE");
				document.CloseStyle();
			}

			document.OpenStyle("reportName");
			document.Paragraph(title);
			document.CloseStyle();

			if (description != null && description != "")
			{
				document.OpenStyle("reportDescription");
				document.Paragraph(description);
				document.CloseStyle();
			}

			if (templateType != TemplateType.None && templateType != TemplateType.Unknown && templateType != TemplateType.Static)
			{
				document.OpenStyle("reportType");
				document.Paragraph(string.Format("{0} Report", templateType));
				document.CloseStyle();
			}

			if (storages != null && storages.Length > 0)
			{
				document.OpenStyle("reportDetailName");
				document.Paragraph("Storages Included");
				document.CloseStyle();
				foreach (Storage storage in storages)
				{
					if (storage != null)
						document.Paragraph(storage.DisplayName);
				}
			}

			if (dateRange != null)
			{
				document.OpenStyle("reportDetailName");
				document.Paragraph("Dates Included");
				document.CloseStyle();
				document.Paragraph(string.Format("{0} - {1}", dateRange.MinDate.ToShortDateString(), dateRange.MaxDate.ToShortDateString()));
			}

			document.OpenStyle("reportCoverInfo");
			document.Paragraph(string.Format("Report prepared by {0}", AppStrings["FullName"]));
			document.CloseStyle();

			document.OpenStyle("reportCoverInfo");
			document.Paragraph(string.Format("Generated on {0}", DateTime.Now.ToShortDateString()));
			document.CloseStyle();

			document.CloseStyle("cover");
		}

		#endregion

		#region Field selections

		/// <summary>
		/// A named set of fields of one schema, saved by the field selection frame.
		/// </summary>
		public class FieldSelectionDefinition : ISyviNiaXml
		{
			private string name;
			private Type schema;
			private string[] fields;

			public FieldSelectionDefinition(string name, Type schema, string[] fields)
			{
				this.name = name;
				this.schema = schema;
				this.fields = fields;
			}

			public FieldSelectionDefinition(Type schema, XmlReader reader)
			{
				this.schema = schema;
				Read(reader);
			}

			public string Name { get { return name; } }
			public Type Schema { get { return schema; } }
			public string[] Fields { get { return fields; } }

			public void Write(XmlWriter writer)
			{
				writer.WriteStartElement("fieldSelectionDefinition");
				writer.WriteAttributeString("name", name);
				foreach (string field in fields)
					writer.WriteElementString("field", field);
				writer.WriteEndElement();
			}

			public void Read(XmlReader reader)
			{
				name = reader.GetAttribute("name");
				List<string> list = new List<string>();
				if (reader.IsEmptyElement)
				{
					reader.ReadStartElement("fieldSelectionDefinition");
				}
				else
				{
					reader.ReadStartElement("fieldSelectionDefinition");
					while (reader.NodeType != XmlNodeType.EndElement)
					{
						if (reader.Name == "field")
							list.Add(reader.ReadElementString("field"));
						else
							reader.Skip();
					}
					reader.ReadEndElement();
				}
				fields = list.ToArray();
			}
		}

		/// <summary>
		/// The saved field selections by schema; a name saved again replaces the earlier one.
		/// </summary>
		public class FieldSelectionDefinitionHash : ISyviNiaXml
		{
			private Dictionary<Type, List<FieldSelectionDefinition>> schemaHash = new Dictionary<Type, List<FieldSelectionDefinition>>();

			public FieldSelectionDefinition[] GetDefinitions(Type schema)
			{
				List<FieldSelectionDefinition> list;
				return schemaHash.TryGetValue(schema, out list) ? list.ToArray() : new FieldSelectionDefinition[0];
			}

			public void Add(FieldSelectionDefinition definition)
			{
				List<FieldSelectionDefinition> list;
				if (!schemaHash.TryGetValue(definition.Schema, out list))
					schemaHash[definition.Schema] = list = new List<FieldSelectionDefinition>();
				int index = list.FindIndex(delegate(FieldSelectionDefinition d) { return d.Name == definition.Name; });
				if (index != -1)
					list[index] = definition;
				else
					list.Add(definition);
			}

			public void Write(XmlWriter writer)
			{
				writer.WriteStartElement("fieldSelectionDefinitionHash");
				foreach (KeyValuePair<Type, List<FieldSelectionDefinition>> pair in schemaHash)
				{
					writer.WriteStartElement("fieldSelectionDefinitionCollection");
					writer.WriteAttributeString("type", XmlSupport.GetTypeString(pair.Key));
					foreach (FieldSelectionDefinition definition in pair.Value)
						definition.Write(writer);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}

			public void Read(XmlReader reader)
			{
				schemaHash.Clear();
				if (reader.IsEmptyElement)
				{
					reader.ReadStartElement("fieldSelectionDefinitionHash");
					return;
				}
				reader.ReadStartElement("fieldSelectionDefinitionHash");
				while (reader.NodeType != XmlNodeType.EndElement)
				{
					if (reader.Name != "fieldSelectionDefinitionCollection")
					{
						reader.Skip();
						continue;
					}
					Type schema = XmlSupport.GetType(reader.GetAttribute("type"));
					List<FieldSelectionDefinition> list = new List<FieldSelectionDefinition>();
					if (reader.IsEmptyElement)
					{
						reader.ReadStartElement();
					}
					else
					{
						reader.ReadStartElement();
						while (reader.NodeType != XmlNodeType.EndElement)
							list.Add(new FieldSelectionDefinition(schema, reader));
						reader.ReadEndElement();
					}
					if (schema != null)
						schemaHash[schema] = list;
				}
				reader.ReadEndElement();
			}
		}

		#endregion
	}

	/// <summary>
	/// The limits of the licence: total log size, and users of the organization.
	/// </summary>
	public class AnalyzerLimits
	{
		public long MaxLogSize
		{
			get { return Analyzer.Badge.Properties.GetInt64("MaxLogSize", long.MaxValue); }
		}

		/// <summary>
		/// False when the storage's logs would take the total over the licence's log size.
		/// </summary>
		public bool CanOpenStorage(Storage storage)
		{
			InputCollection inputs = (InputCollection)storage.GetMetaData("inputs");
			long size = inputs != null ? inputs.GetTotalBytes() : 0;
			return Analyzer.Storages.TotalLogSize + size <= MaxLogSize;
		}

		public void ShowLogLimitHit()
		{
			string message = string.Format(Analyzer.AppStrings["Messages.LogLimitHit"], Sizing.ToSize(MaxLogSize, Sizing.SizeUnits.megabyte));
			Trace.WriteLine(message);
			if (!Analyzer.Tasking)
				MessageBox.Show(Analyzer.MainForm, message, Analyzer.AppStrings["Name"], MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// The number of users the registration allows, or int.MaxValue without a limit.
		/// </summary>
		public int UserLimit
		{
			get
			{
				if (Analyzer.Badge.Permits.Allow("Organization.UnlimitedUsers") || !Analyzer.RegistrationInfo.IsRegistered || Analyzer.RegistrationInfo.UserLevel <= 0)
					return int.MaxValue;
				return Analyzer.RegistrationInfo.UserLevel;
			}
		}

		public bool UserLimitReached(Organization organization)
		{
			return organization.Users.Count >= UserLimit;
		}

		public void EnforceOrganizationLimit(Organization organization)
		{
			EnforceOrganizationLimit(organization, null);
		}

		/// <summary>
		/// Removes the users past the licence's limit, the last added first.
		/// </summary>
		public void EnforceOrganizationLimit(Organization organization, Synopsis synopsis)
		{
			int limit = UserLimit;
			int removed = 0;
			while (organization.Users.Count > limit)
			{
				organization.Delete(organization.Users[organization.Users.Count - 1]);
				removed++;
			}
			if (removed > 0)
			{
				string message = string.Format("The user limit of your license ({0} users) was reached; {1} users were not kept.", limit.ToString("n0"), removed.ToString("n0"));
				Trace.WriteLine(message);
				if (synopsis != null)
					synopsis.Add(message, SynopsisMessageType.Warning);
				organization.Modified();
			}
		}
	}

	/// <summary>
	/// The summary icons by name, gathered into one image list.
	/// </summary>
	public class SummaryIconList : ImageListResourceManager, IEnumerable
	{
		private readonly List<string> names = new List<string>();

		public SummaryIconList(string baseName, System.Reflection.Assembly assembly)
			: base(baseName, assembly, new Size(16, 16))
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(baseName, assembly);
			System.Resources.ResourceSet set = resources.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, true);
			if (set != null)
			{
				foreach (DictionaryEntry entry in set)
					names.Add((string)entry.Key);
			}
			names.Sort(StringComparer.Ordinal);
		}

		public bool Contains(string name)
		{
			return names.Contains(name);
		}

		/// <summary>
		/// The image at an index of the list, or null.
		/// </summary>
		public Image GetImage(int index)
		{
			return index < 0 || index >= ImageList.Images.Count ? null : ImageList.Images[index];
		}

		/// <summary>
		/// The name of the image at an index of the list, or null.
		/// </summary>
		public string GetImageName(int index)
		{
			foreach (string name in names)
			{
				if (this[name] == index)
					return name;
			}
			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return names.GetEnumerator();
		}
	}
}

namespace SyviNia.Analyzer.Resources
{
	/// <summary>
	/// The program's texts, for code that looks them up by key.
	/// </summary>
	public static class Strings
	{
		private static Localizer localizer;

		public static Localizer Localizer
		{
			get
			{
				if (localizer == null)
					localizer = new Localizer("SyviNia.Analyzer.Resources.strings", typeof(Strings).Assembly);
				return localizer;
			}
		}
	}
}
