/*
 * Keeps the web module's shared state in static fields: configuration collections loaded from XML
 * files whose locations come from the paths object, plus the badge, localizer, images and
 * registration. Initialise must run first: it creates the paths and settings, starts logging,
 * attaches a trace listener that forwards to Log, loads the badge from a bin DLL, and restores
 * registration; Restore then loads every collection and Prepare hands aliases and profiles to the
 * filter resolvers. Each Commit method writes one collection back to its file under a single
 * shared lock, and Finalise writes only the global settings before dropping references. The
 * remaining members serve pages: access and permission checks against the organization tree,
 * anonymised display of attributions and keys, value formatting for grids and charts, localization
 * of control text, and appending to the log file.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyviNia.Charts;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;
using static SyviNia.Library.Sizing;
using SyviNia.Loader;
using SyviNia.Reports;
using SyviNia.Vantage.WebModule.Controls;
using System.Diagnostics;

namespace SyviNia.Vantage.WebModule.Code
{
    /// <summary>
    /// Static holder, so every field below is shared by all requests and threads in the application
    /// domain for as long as it runs.
    /// </summary>
    public static class VantageWeb
    {
        /// <summary>
        /// Source of every file location used here; Log throws while this is null, so it has to be
        /// assigned before the first log call.
        /// </summary>
        private static VantagePaths paths;
        private static WebTaskManager taskManager;
        private static BadgeInfo badge;
        private static Localizer localizer;
        private static ImageResourceManager images;
        private static RegistrationInfo registration;
        /// <summary>
        /// One lock shared by all Commit methods, so no two configuration files are written at the
        /// same moment; Restore reads without taking it.
        /// </summary>
        private static object commitLock = new object();
        /// <summary>
        /// Serialises appends to the log file across concurrent requests.
        /// </summary>
        private static object logLock = new object();
        /// <summary>
        /// Created when the type initialises rather than in Initialise; Finalise closes its
        /// listener and then sets the field to null.
        /// </summary>
        private static Transfers transfers = new Transfers();
        /// <summary>
        /// Nothing in this class assigns it; Metrics.ToSize passes its current value to
        /// Sizing.ToSize.
        /// </summary>
        private static SizeUnits unitsOfMemory;
        private static Settings settings;
        private static Aliases aliases;
        private static ProfileCollection profiles;
        private static TemplateCollection templates;
        private static Organization organization;
        private static PermissionSet permissions;
        private static Roles rolesCollection;
        private static WebReports reports;
        private static WebStorages storages;
        private static WebAnalyses analyses;
        private static PasswordHandler passwords;

        /// <summary>
        /// Order matters here: Log reads Settings.Logging and paths.LogPath, so paths and settings
        /// are created before the first Log call, and Prepare runs after Restore because it wraps
        /// the aliases and profiles that Restore assigns.
        /// </summary>
        public static void Initialise()
        {
            paths = new VantagePaths();
            taskManager = new WebTaskManager();

            settings = new Settings();

            // When the settings file is missing or cannot be read, Logging is switched on with a
            // LoggingPeriod of 7 so that the startup messages below are still recorded.
            try
            {
                if (File.Exists(paths.SettingsPath))
                    XmlSupport.Read(paths.SettingsPath, settings);
                else
                {
                    settings.Properties["Logging"] = true;
                    settings.Properties["LoggingPeriod"] = 7;
                }
            }
            catch
            {
                settings.Properties["Logging"] = true;
                settings.Properties["LoggingPeriod"] = 7;
            }

            Log(LogLevel.Info, "SyviNia Vantage Web Module Initialized");
            // Added after the first Log call; from here on every Trace.Write or Trace.WriteLine,
            // including the two calls below, reaches the log file at Debug level.
            Trace.Listeners.Add(new VantageWebTraceListener());

            // The badge is required: images, localizer and registration all depend on it, so
            // without it initialisation stops with an exception.
            badge = LoadBadge();
            if (badge == null)
                throw new InvalidOperationException("Web Module badge data could not be loaded. Cannot continue.");

            // Images and localized strings are read from resources embedded in the assembly that
            // supplied the badge, not from this assembly.
            images = new ImageResourceManager("SyviNia.Badges.Images", badge.GetType().Assembly);
            localizer = new Localizer("SyviNia.Badges.Resources", badge.GetType().Assembly);

            // A registration failure is logged and not rethrown, so startup continues; if the
            // constructor itself throws, the field keeps its previous value.
            try
            {
                registration = new RegistrationInfo(Badge, false);
                registration.NormalGlobal = paths.DataPath;
                registration.NormalLocal = paths.DataPath;
                // The registration subpath is the badge's Registration.Product property followed
                // by ".Registration".
                registration.NormalSubpath = badge.Properties.GetString("Registration.Product") + ".Registration";
                registration.Restore();
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, "Unable to restore registration details: {0}", e.Message);
            }

            if (BuildExpired())
                Log(LogLevel.Warning, "This build has expired.");

            Trace.WriteLine(String.Format("Settings are located in \"{0}\"", paths.DataPath));
            Trace.WriteLine(String.Format("Virtual Path is \"{0}\"", HttpRuntime.AppDomainAppVirtualPath));

            Log(LogLevel.Info, "Preparing loaders");
            // The returned list is not kept; the call runs only as the "Preparing loaders" step.
            Info.GetFormatsList();

            passwords = new PasswordHandler(5506461676715658833L);

            // Restore creates a fresh Settings again, replacing the instance read above.
            Restore();
            Prepare();
        }

        /// <summary>
        /// Scans every DLL in the bin folder in the order GetFiles returns them, loads each one,
        /// and returns an instance of the first type with this exact, case-sensitive name. The
        /// instance is built with this assembly's file version. It returns null when no DLL has the
        /// type, and a DLL that LoadFrom rejects throws out of this method and therefore out of
        /// Initialise.
        /// </summary>
        private static BadgeInfo LoadBadge()
        {
            FileVersionInfo webVersion = FileVersionInfo.GetVersionInfo(typeof(VantageWeb).Assembly.Location);
            Version webVersionObject = new Version(webVersion.FileMajorPart, webVersion.FileMinorPart, webVersion.FileBuildPart, webVersion.FilePrivatePart);

            string path = HttpRuntime.BinDirectory;
            Log(LogLevel.Debug, "Loading badge data from {0}", path);

            foreach (FileInfo fileInfo in new DirectoryInfo(path).GetFiles("*.dll"))
            {
                Log(LogLevel.Debug, "Checking for badge in {0}", fileInfo.FullName);
                Assembly assembly = Assembly.LoadFrom(fileInfo.FullName);
                Type type = null;
                if ((type = assembly.GetType("SyviNia.Badges.VantageWebBadge", false, false)) != null)
                {
                    Log(LogLevel.Debug, "Found VantageWebBadge");
                    return (BadgeInfo)Activator.CreateInstance(type, webVersionObject);
                }
            }

            Log(LogLevel.Debug, "No badge data found");
            return null;
        }

        internal static bool BuildExpired()
        {
            return false;
        }

        /// <summary>
        /// Only the global settings are written here; changes to any other collection that were
        /// never committed are not saved. Once transfers is set to null, the Transfers property
        /// returns null.
        /// </summary>
        public static void Finalise()
        {
            CommitGlobalSettings();

            transfers.Listener.Close();
            transfers = null;

            templates = null;
            profiles = null;
            aliases = null;

            reports = null;
            storages = null;
            analyses = null;

            Log(LogLevel.Info, "SyviNia Vantage Web Module has finalized correctly");
        }

        internal static VantagePaths Paths
        {
            get { return paths; }
        }

        internal static WebTaskManager TaskManager
        {
            get { return taskManager; }
        }

        public static BadgeInfo Badge
        {
            get { return badge; }
        }

        public static ImageResourceManager Images
        {
            get { return images; }
        }

        public static RegistrationInfo Registration
        {
            get { return registration; }
        }

        public static SizeUnits UnitsOfMemory
        {
            get { return unitsOfMemory; }
            set { unitsOfMemory = value; }
        }

        /// <summary>
        /// Passes the current aliases and profiles instances to the static FilterUtils resolvers.
        /// </summary>
        private static void Prepare()
        {
            FilterUtils.Resolver = new AliasResolver(aliases);
            FilterUtils.ProfileResolver = new FastProfiler(profiles);
        }

        /// <summary>
        /// Each collection loads independently. A missing file logs a warning and a read error logs
        /// an error, and either way the collection becomes an empty instance, so one bad file does
        /// not stop the others from loading. Nothing here takes commitLock.
        /// </summary>
        public static void Restore()
        {
            Log(LogLevel.Info, "Restoring configuration");

            // Settings start from Defaults() and are then overlaid by the file, so keys missing
            // from the file keep their default values. Code that still holds the previous Settings
            // object keeps seeing the old values.
            settings = new Settings();
            settings.Defaults();
            try
            {
                if (File.Exists(paths.SettingsPath))
                    XmlSupport.Read(paths.SettingsPath, settings);
                else
                    Log(LogLevel.Warning, "Global settings configuration file not present");
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, "Global settings could not be restored: " + e.Message);
            }

            Log(LogLevel.Info, "Restoring aliases");
            try
            {
                if (File.Exists(paths.AliasesPath))
                    aliases = (Aliases)XmlSupport.Read(paths.AliasesPath, typeof(Aliases));
                else
                {
                    Log(LogLevel.Warning, "Aliases configuration file not present");
                    aliases = new Aliases();
                }
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, "Aliases could not be restored: " + e.Message);
                aliases = new Aliases();
            }

            Log(LogLevel.Info, "Restoring profiles");
            try
            {
                if (File.Exists(paths.ProfilesPath))
                    profiles = (ProfileCollection)XmlSupport.Read(paths.ProfilesPath, typeof(ProfileCollection));
                else
                {
                    Log(LogLevel.Warning, "Profiles configuration file not present");
                    profiles = new ProfileCollection();
                }
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, "Profiles could not be restored: " + e.Message);
                profiles = new ProfileCollection();
            }

            Log(LogLevel.Info, "Restoring templates");
            try
            {
                if (File.Exists(paths.TemplatesPath))
                {
                    // Only non-null template lists are pushed to GlobalObject, and the same list
                    // objects are shared with it. When the file is missing, GlobalObject's lists
                    // are left as they were, and a null read result leaves templates null.
                    templates = (TemplateCollection)XmlSupport.Read(paths.TemplatesPath, typeof(TemplateCollection));
                    if (templates != null)
                    {
                        if (templates.analysisTemplates != null)
                            GlobalObject.AnalysisTemplates = templates.analysisTemplates;
                        if (templates.comparisonReportTemplates != null)
                            GlobalObject.ComparisonReportTemplates = templates.comparisonReportTemplates;
                        if (templates.trendReportTemplates != null)
                            GlobalObject.TrendReportTemplates = templates.trendReportTemplates;
                    }
                }
                else
                {
                    Log(LogLevel.Warning, "Templates configuration file not present");
                    templates = new TemplateCollection();
                }
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, "Templates could not be restored: " + e.Message);
                templates = new TemplateCollection();
            }

            Log(LogLevel.Info, "Restoring organization");
            try
            {
                if (File.Exists(paths.OrganizationPath))
                    organization = (Organization)XmlSupport.Read(paths.OrganizationPath, typeof(Organization));
                else
                {
                    Log(LogLevel.Warning, "Organization configuration file not present");
                    organization = new Organization();
                }
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, "Organization could not be restored: " + e.Message);
                organization = new Organization();
            }
            // Kept in its own try so that an error in the FilterUtils setter is logged without
            // discarding the organization that has already been loaded.
            try
            {
                FilterUtils.Organization = organization;
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, "Error while propagating organization to filters: " + e.Message);
            }

            Log(LogLevel.Info, "Restoring permissions");
            try
            {
                if (File.Exists(paths.PermissionsPath))
                    permissions = (PermissionSet)XmlSupport.Read(paths.PermissionsPath, typeof(PermissionSet));
                else
                {
                    Log(LogLevel.Warning, "Permissions configuration file not present");
                    permissions = new PermissionSet();
                }
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, "Permissions could not be restored: " + e.Message);
                permissions = new PermissionSet();
            }

            Log(LogLevel.Info, "Restoring storages");
            try
            {
                if (File.Exists(paths.StoragesPath))
                    storages = (WebStorages)XmlSupport.Read(paths.StoragesPath, typeof(WebStorages));
                else
                {
                    Log(LogLevel.Warning, "Storages configuration file not present");
                    storages = new WebStorages();
                }
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, "Storages could not be restored: " + e.Message);
                storages = new WebStorages();
            }

            Log(LogLevel.Info, "Restoring reports");
            try
            {
                if (File.Exists(paths.ReportsPath))
                    reports = (WebReports)XmlSupport.Read(paths.ReportsPath, typeof(WebReports));
                else
                {
                    Log(LogLevel.Warning, "Reports configuration file not present");
                    reports = new WebReports();
                }
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, "Reports could not be restored: " + e.Message);
                reports = new WebReports();
            }

            Log(LogLevel.Info, "Restoring analyses");
            try
            {
                if (File.Exists(paths.AnalysesPath))
                    analyses = (WebAnalyses)XmlSupport.Read(paths.AnalysesPath, typeof(WebAnalyses));
                else
                {
                    Log(LogLevel.Warning, "Analyses configuration file not present");
                    analyses = new WebAnalyses();
                }
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, "Analyses could not be restored: " + e.Message);
                analyses = new WebAnalyses();
            }

            // FilterUtils receives only the paths of the domain and junk files; nothing here reads
            // their contents.
            FilterUtils.DomainFile = paths.CdnPath;
            FilterUtils.JunkFile = paths.JunkPath;

            Settings.Propagate();

            Log(LogLevel.Info, "Configuration restored");
        }

        /// <summary>
        /// Each commit takes and releases commitLock on its own, so a commit from another thread
        /// can run between two of these files; the whole set is not written as one unit.
        /// </summary>
        public static void CommitAll()
        {
            Log(LogLevel.Info, "Committing ALL");
            CommitOrganization();
            CommitPermissions();
            CommitAliases();
            CommitProfiles();
            CommitTemplates();
            CommitReports();
            CommitStorages();
            CommitAnalyses();
            CommitGlobalSettings();
        }

        /// <summary>
        /// Writes the entire object to its file under commitLock. Unlike Restore, exceptions from
        /// XmlSupport.Write are not caught and reach the caller; the other Commit methods follow
        /// the same pattern.
        /// </summary>
        public static void CommitOrganization()
        {
            Log(LogLevel.Info, "Committing organization");
            lock (commitLock)
                XmlSupport.Write(paths.OrganizationPath, organization);
        }

        public static void CommitPermissions()
        {
            Log(LogLevel.Info, "Committing permissions");
            lock (commitLock)
                XmlSupport.Write(paths.PermissionsPath, permissions);
        }

        public static void CommitAliases()
        {
            Log(LogLevel.Info, "Committing aliases");
            lock (commitLock)
                XmlSupport.Write(paths.AliasesPath, aliases);
        }

        public static void CommitProfiles()
        {
            Log(LogLevel.Info, "Committing profiles");
            lock (commitLock)
                XmlSupport.Write(paths.ProfilesPath, profiles);
        }

        public static void CommitTemplates()
        {
            Log(LogLevel.Info, "Committing templates");
            lock (commitLock)
                XmlSupport.Write(paths.TemplatesPath, templates);
        }

        public static void CommitReports()
        {
            Log(LogLevel.Info, "Committing reports");
            lock (commitLock)
                XmlSupport.Write(paths.ReportsPath, reports);
        }

        public static void CommitStorages()
        {
            Log(LogLevel.Info, "Committing storages");
            lock (commitLock)
                XmlSupport.Write(paths.StoragesPath, storages);
        }

        public static void CommitAnalyses()
        {
            Log(LogLevel.Info, "Committing analyses");
            lock (commitLock)
                XmlSupport.Write(paths.AnalysesPath, analyses);
        }

        public static void CommitGlobalSettings()
        {
            Log(LogLevel.Info, "Committing global settings");
            lock (commitLock)
                XmlSupport.Write(paths.SettingsPath, settings);
        }

        /// <summary>
        /// Stored as the "Configured" settings property and read as false when it is absent;
        /// setting it changes only memory until CommitGlobalSettings runs.
        /// </summary>
        public static bool IsConfigured
        {
            get { return Settings.Properties.GetBoolean("Configured", false); }
            set { Settings.Properties["Configured"] = value; }
        }

        public static Settings Settings
        {
            get { return settings; }
        }

        public static Aliases Aliases
        {
            get { return aliases; }
        }

        public static ProfileCollection Profiles
        {
            get { return profiles; }
        }

        public static TemplateCollection Templates
        {
            get { return templates; }
        }

        /// <summary>
        /// Empties the lists in place. Because Restore handed these same list objects to
        /// GlobalObject when the file loaded, GlobalObject's lists are emptied too; the file does
        /// not change until CommitTemplates.
        /// </summary>
        public static void ClearTemplateCollection()
        {
            if (Templates != null)
            {
                if (Templates.analysisTemplates != null) Templates.analysisTemplates.Clear();
                if (Templates.comparisonReportTemplates != null) Templates.comparisonReportTemplates.Clear();
                if (Templates.trendReportTemplates != null) Templates.trendReportTemplates.Clear();
            }
        }

        public static Organization Organization
        {
            get { return organization; }
        }

        public static PermissionSet Permissions
        {
            get { return permissions; }
        }

        public static Roles RolesCollection
        {
            get { return rolesCollection; }
            set { rolesCollection = value; }
        }

        public static WebReports Reports
        {
            get { return reports; }
        }

        public static WebStorages Storages
        {
            get { return storages; }
        }

        public static WebAnalyses Analyses
        {
            get { return analyses; }
        }

        public static Transfers Transfers
        {
            get { return transfers; }
            set { transfers = value; }
        }

        public static PasswordHandler Passwords
        {
            get { return passwords; }
        }

        /// <summary>
        /// Prefix match of the group's path against the person's group path, so members of
        /// subgroups count as members. For example, group [Sales] matches a person in [Sales,
        /// East], but group [Sales, East] does not match a person in [Sales]. Segments are compared
        /// with string inequality, which is ordinal and case-sensitive.
        /// </summary>
        private static bool IsPersonInGroup(Organization.Group group, Organization.Person person)
        {
            string[] path = group.Path;

            if (person.GroupPath.Length < path.Length)
                return false;

            for (int i = 0; i < path.Length; i++)
            {
                if (path[i] != person.GroupPath[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Walks up the manager chain, starting at the person's direct manager, until it finds the
        /// given manager or ByQualified returns null. A levelRestriction of 0 means no limit; for
        /// example, 2 checks only the direct manager and that manager's manager. A person is never
        /// treated as their own manager unless they appear in their own chain.
        /// </summary>
        private static bool IsManagerOf(Organization.Person manager, Organization.Person person, int levelRestriction)
        {
            int levels = levelRestriction;
            Organization.Person u = (Organization.Person)Organization.ByQualified(person.Manager);
            while (u != null && (levelRestriction == 0 || levels > 0))
            {
                if (u.Qualified == manager.Qualified)
                    return true;

                u = (Organization.Person)Organization.ByQualified(u.Manager);
                if (levelRestriction != 0) levels--;
            }

            return false;
        }

        /// <summary>
        /// The checks run in a fixed order (everybody, attributed owner, managers, specific
        /// entities), and the first one that matches grants access; if none matches, access is
        /// refused.
        /// </summary>
        public static bool HasAccess(Organization.Person person, string attribution, Organization.Access access)
        {
            if (access.Everybody) return true;

            Organization.Group t = Organization.Groups.ByPath(person.GroupPath);
            Organization.Entity a = Organization.ByQualified(attribution);

            // Check - Attributed
            if (access.Attributed)
            {
                // The attributed owner matches when the attribution names this person or names a
                // group that contains them, subgroups included.
                if (a is Organization.Person && attribution == person.Qualified)
                    return true;
                if (a is Organization.Group && IsPersonInGroup((Organization.Group)a, person))
                    return true;
            }

            // Check - Managers
            if (access.Managers)
            {
                // For a person attribution, the caller must appear in that person's manager chain
                // within the level restriction.
                if (a is Organization.Person && IsManagerOf(person, (Organization.Person)a, access.ManagerLevelRestriction))
                    return true;
                if (a is Organization.Group)
                {
                    // A group with explicit managers grants access to each listed manager and to
                    // anyone above a listed manager in the chain. A listed manager that does not
                    // resolve is passed to IsManagerOf as null.
                    if (((Organization.Group)a).Managers.Count > 0)
                    {
                        foreach (Organization.GroupManagers gm in ((Organization.Group)a).Managers)
                        {
                            if (gm.Manager == person.Qualified)
                                return true;
                            if (IsManagerOf(person, (Organization.Person)Organization.ByQualified(gm.Manager), access.ManagerLevelRestriction))
                                return true;
                        }
                    }
                    else
                    {
                        // A group without listed managers grants access to any member who has at
                        // least one subordinate, or to someone who has subordinates and manages
                        // any member of the group.
                        if (IsPersonInGroup((Organization.Group)a, person) && person.Subordinates.Count > 0)
                            return true;

                        foreach (Organization.Person p in Organization.ByGroupMembership((Organization.Group)a, false))
                            if (IsManagerOf(person, p, access.ManagerLevelRestriction) && person.Subordinates.Count > 0)
                                return true;
                    }
                }
            }

            // Check - Specific
            if (access.Specific)
                foreach (string qualified in access.SpecificEntities)
                {
                    // Entries that no longer resolve come back as null and match neither test, so
                    // they are skipped.
                    Organization.Entity e = Organization.ByQualified(qualified);
                    if (e is Organization.Person && person.Qualified == e.Qualified)
                        return true;
                    if (e is Organization.Group && IsPersonInGroup((Organization.Group)e, person))
                        return true;
                }

            return false;
        }

        /// <summary>
        /// Null or empty attributions show as "Organization". A resolved entity shows its name,
        /// except that a person is shown as the hash of their display path when the login lacks
        /// "Identify Users". An unresolved string is hashed only when it starts with "person:" and
        /// that permission is missing; otherwise it is shown as it is.
        /// </summary>
        public static string DisplayAttribution(LoginInfo login, string attribution)
        {
            if (attribution == null || attribution == "")
                return "Organization";

            bool identifyUsers = HasPermission(login, "Identify Users");

            Organization.Entity a = Organization.ByQualified(attribution);
            if (a != null)
            {
                if (!identifyUsers)
                {
                    if (a is Organization.Person)
                        return Anonymise(a.DisplayPath);
                    return a.Name;
                }
                return a.Name;
            }

            if (!identifyUsers)
            {
                if (attribution.StartsWith("person:", StringComparison.Ordinal))
                    return Anonymise(attribution);
                return attribution;
            }

            return attribution;
        }

        /// <summary>
        /// Same rules as DisplayAttribution, but known entities show their display path instead of
        /// their name, and a person is still hashed without "Identify Users".
        /// </summary>
        public static string DisplayPathAttribution(LoginInfo login, string attribution)
        {
            if (attribution == null || attribution == "")
                return "Organization";

            bool identifyUsers = HasPermission(login, "Identify Users");

            Organization.Entity a = Organization.ByQualified(attribution);
            if (a != null)
            {
                if (!identifyUsers)
                {
                    if (a is Organization.Person)
                        return Anonymise(a.DisplayPath);
                    return a.DisplayPath;
                }
                return a.DisplayPath;
            }

            if (!identifyUsers)
            {
                if (attribution.StartsWith("person:", StringComparison.Ordinal))
                    return Anonymise(attribution);
                return attribution;
            }

            return attribution;
        }

        /// <summary>
        /// Substring tests that are case-sensitive, with excludes checked first so they win. For
        /// example, with the include "User" and the exclude "UserCount", "UserName" is anonymous
        /// and "UserCount" is not. A name that matches neither list is not anonymous.
        /// </summary>
        public static bool IsAnonymousColumn(string columnName)
        {
            foreach (string s in settings.AnonymousExcludes)
                if (columnName.Contains(s))
                    return false;

            foreach (string s in settings.AnonymousIncludes)
                if (columnName.Contains(s))
                    return true;

            return false;
        }

        /// <summary>
        /// Joins the key values with ", ". Values are hashed only when autoScrambleUser is set, the
        /// column names line up one-to-one with the key, the column is anonymous, and the login
        /// lacks "Identify Users"; the permission is checked again for each such column.
        /// </summary>
        public static string KeyName(LoginInfo login, string[] columnNames, object[] key, bool autoScrambleUser)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < key.Length; i++)
            {
                object val = key[i];
                if (columnNames.Length == key.Length && autoScrambleUser)
                    if (IsAnonymousColumn(columnNames[i]) && !HasPermission(login, "Identify Users"))
                        sb.Append(Anonymise(val));
                    else
                        sb.Append(val.ToString());
                else
                    sb.Append(val.ToString());

                sb.Append(", ");
            }
            // Removes the final ", ". For an empty key the builder is still empty, so this would
            // give a negative length and throw.
            sb.Length -= 2;

            return sb.ToString();
        }

        /// <summary>
        /// The last element of key.Values must itself be a FieldValues, and only its values are
        /// formatted. For example, values [a, b, FieldValues{x, y}] give "x, y".
        /// </summary>
        public static string KeyName(LoginInfo login, string[] columnNames, FieldValues key, bool autoScrambleUser)
        {
            FieldValues fv = (FieldValues)(((object[])key.Values)[((object[])key.Values).Length - 1]);
            return KeyName(login, columnNames, (object[])fv.Values, autoScrambleUser);
        }

        /// <summary>
        /// Display-text handler for grids. It acts only on a DataView over a QueryDataTable whose
        /// cell has non-empty text, and picks a format in a fixed order: session columns, currency
        /// or cost, byte sizes, time spans, dates, floating-point numbers, count and sum
        /// aggregates, then string arrays. Any cast or conversion failure falls back to the value's
        /// own ToString.
        /// </summary>
        internal static void NeedDisplayValue(object sender, NeedDisplayValueEventArgs e)
        {
            try
            {
                if (!(sender is DataView)) return;
                DataView view = (DataView)sender;
                if (view.Table is QueryDataTable && e.Text != "")
                {
                    QueryDataTable queryTable = (QueryDataTable)view.Table;
                    Column column = queryTable.Definition.Columns[e.Column];
                    Member member = queryTable.OriginMembers[e.Column];
                    // In session columns, currency or cost values become currency text, count
                    // aggregates become grouped integers, and every other aggregate is unboxed as
                    // a TimeSpan.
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
                        // Dates at exactly midnight show only the short date; any other time of
                        // day shows the full date and time.
                        DateTime dt = (DateTime)e.Value;
                        e.Text = dt.TimeOfDay.Ticks == 0 ? dt.ToString("d") : dt.ToString();
                    }
                    else if ((member != null && (member.Type == typeof(float) || member.Type == typeof(double))))
                        e.Text = Convert.ToDouble(e.Value).ToString("n");
                    else if (column.Aggregate == Aggregate.Count || column.Aggregate == Aggregate.CountDistinct || column.Aggregate == Aggregate.Sum)
                        e.Text = Convert.ToInt64(e.Value).ToString("n0");
                    else if (member != null && member.Type.IsArray && e.Value is string[])
                        e.Text = new FieldValues((object[])(string[])e.Value).ToString();
                }
            }
            catch
            {
                e.Text = e.Value.ToString();
            }
        }

        /// <summary>
        /// Finds the control that caused the postback. __EVENTTARGET is set when the postback goes
        /// through __doPostBack, whereas Buttons and ImageButtons post their own form fields
        /// instead. Returns null when nothing matches.
        /// </summary>
        public static Control GetPostBackControl(Page page)
        {
            Control control = null;

            string ctrlname = page.Request.Params["__EVENTTARGET"];
            if (ctrlname != null && ctrlname != String.Empty)
            {
                control = page.FindControl(ctrlname);
            }
            else
            {
                string ctrlStr = String.Empty;
                Control c = null;
                foreach (string ctl in page.Request.Form)
                {
                    // An ImageButton posts its click coordinates as name.x and name.y, so the
                    // two-character suffix is removed before the lookup.
                    if (ctl.EndsWith(".x", StringComparison.Ordinal) || ctl.EndsWith(".y", StringComparison.Ordinal))
                    {
                        ctrlStr = ctl.Substring(0, ctl.Length - 2);
                        c = page.FindControl(ctrlStr);
                    }
                    else
                    {
                        c = page.FindControl(ctl);
                    }

                    // The first Button or ImageButton found in form-key order is taken as the
                    // source.
                    if (c is Button || c is ImageButton)
                    {
                        control = c;
                        break;
                    }
                }
            }
            return control;
        }

        /// <summary>
        /// A null login is refused and an admin is always allowed; anyone else needs the permission
        /// lookup for their organization and user to return exactly Allow, and every other mode
        /// refuses.
        /// </summary>
        public static bool HasPermission(LoginInfo login, string permissionName)
        {
            if (login == null)
                return false;
            if (login.IsAdmin)
                return true;
            return Permissions[Organization, login.User, permissionName] == PermissionMode.Allow;
        }

        /// <summary>
        /// Returns null when the session holds no login.
        /// </summary>
        public static LoginInfo GetLogin(Page page)
        {
            return (LoginInfo)page.Session["Login"];
        }

        /// <summary>
        /// With no login, this returns false without redirecting. On denial, the requested path is
        /// stored for the Denied page before the redirect; Response.Redirect(string) ends the
        /// response, so callers normally do not continue past it.
        /// </summary>
        private static bool EnsurePermission(Page page, string permissionName)
        {
            if (page.Session["Login"] == null) return false;

            if (!HasPermission((LoginInfo)page.Session["Login"], permissionName))
            {
                page.Session["DeniedFrom"] = page.Request.Path;
                page.Response.Redirect(VirtualPath("/Denied.aspx"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// An expired license or an expired subscription sends the user to the message page, with
        /// OK leading to the welcome page.
        /// </summary>
        private static bool EnsureRegistration(Page page)
        {
            if (Registration.IsExpired || Registration.IsSubscriptionExpired)
            {
                string message = "<p>This Web Module has expired.</p>";
                message += "<p>Please contact SyviNia Sales to purchase/renew a license: <a href=\"http://sales.example/contact/\" target=\"_blank\"><font color=\"blue\">Contact</font></a></p>";
                message += "<p>If you already have a valid license please request a new unlock code via the registration options. Located here: <a href=\"Options/Registration/\"><font color=\"blue\">Register</font></a></p>";

                ShowMessage(page, message, "/Welcome.aspx");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Registration is checked first, and only when requested; a null permission name skips the
        /// permission check. Returns true only when every requested check passes.
        /// </summary>
        public static bool EnsureAll(Page page, string permissionName, bool requireRegistration = false)
        {
            if (requireRegistration == true && EnsureRegistration(page) == false)
                return false;
            if (permissionName != null && EnsurePermission(page, permissionName) == false)
                return false;
            return true;
        }

        /// <summary>
        /// The message is passed through String.Format only when arguments are given, so braces in
        /// a message without arguments are written as they are. Each line has the form timestamp,
        /// tab, level, tab, text, and the file is opened in append mode and closed on each call.
        /// With logging off nothing is written; a write failure is rethrown as
        /// InvalidOperationException carrying the entry text.
        /// </summary>
        public static void Log(LogLevel level, string s, params object[] args)
        {
            if (Settings.Logging)
            {
                string finalS = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff\t") + level + "\t" + (((args != null) && (args.Length > 0)) ? String.Format(s, args) : s);
                if (paths == null)
                    throw new InvalidOperationException("Unable to log entry: " + finalS);

                lock (logLock)
                {
                    try
                    {
                        using (StreamWriter writer = new StreamWriter(paths.LogPath, true))
                            writer.WriteLine(finalS);
                    }
                    catch (Exception e)
                    {
                        throw new InvalidOperationException("Unable to log entry: " + finalS + " Error: " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Leaves the file holding one empty line; any error is swallowed.
        /// </summary>
        public static void ClearLog()
        {
            try { File.WriteAllLines(paths.LogPath, new string[] { "" }); }
            catch { }
        }

        // cull log if necessary
        public static void CullLog(LoginInfo login)
        {
            // A missing or unparsable LastCull counts as DateTime.MinValue, so a cull is queued.
            // Days are counted from today's midnight: with a LoggingPeriod of 7 and a last cull
            // exactly 7 days ago, 7 >= 7 and the task is queued.
            if (login != null)
            {
                DateTime lastCull;
                // date expired?
                if (!DateTime.TryParse(Settings.LastCull, out lastCull))
                    lastCull = DateTime.MinValue;

                TimeSpan timeSince = DateTime.Now.Date - lastCull;
                if (timeSince.Days >= Settings.LoggingPeriod)
                    TaskManager.Queue(login, new CullLogTask());
            }
            else
                Log(LogLevel.Debug, "CullLog: No login; cull cannot run.");
        }

        public static void TraceWriteLine(string text)
        {
            Trace.WriteLine(text);
        }

        /// <summary>
        /// Twelve fixed colours that chart series cycle through.
        /// </summary>
        static readonly Color[] PresetChartColors = new Color[] {
            Color.FromArgb(192, 57, 43), Color.FromArgb(39, 174, 96), Color.FromArgb(41, 128, 185),
            Color.FromArgb(241, 196, 15), Color.FromArgb(26, 188, 156), Color.FromArgb(142, 68, 173),
            Color.FromArgb(230, 126, 34), Color.FromArgb(22, 160, 133), Color.FromArgb(52, 73, 94),
            Color.FromArgb(127, 140, 141), Color.FromArgb(155, 89, 182), Color.FromArgb(149, 165, 166)
        };
        /// <summary>
        /// Assigns colours in reverse order. With count 5, index 4 gives slot 0 (the first colour)
        /// and index 0 gives slot 4. Abs keeps indexes past count-1 from going negative, and the
        /// modulo wraps after twelve series.
        /// </summary>
        public static void ChartColoriseFunc(out Color col, int index, int count)
        {
            col = PresetChartColors[Math.Abs(index - (count - 1)) % PresetChartColors.Length];
        }

        /// <summary>
        /// Joins the application's virtual path and the given path with exactly one slash. For
        /// example, "/vantage" and "/Denied.aspx" give "/vantage/Denied.aspx", and an application
        /// at "/" gives "/Denied.aspx". A null path is returned unchanged.
        /// </summary>
        public static string VirtualPath(string applicationPath)
        {
            if (applicationPath == null) return applicationPath;
            return HttpRuntime.AppDomainAppVirtualPath.TrimEnd(new char[] { '/' }) + "/" + applicationPath.TrimStart(new char[] { '/' });
        }

        /// <summary>
        /// The message markup and OK URL are handed to Message.aspx through the session; okUrl is
        /// stored unchanged, without passing through VirtualPath.
        /// </summary>
        public static void ShowMessage(Page page, String message, String okUrl)
        {
            page.Session["MessageText"] = message;
            page.Session["MessageOKPath"] = okUrl;
            page.Response.Redirect(VirtualPath("/Message.aspx"));
        }

        public static bool ValidateLogin(HttpRequest Request, LoginInfo login)
        {
            return true;
        }

        /// <summary>
        /// Chart label formatter; a column index outside the table leaves the label unset. For
        /// TimeSpan columns the value is taken as seconds, so 90.5 becomes 905000000 ticks and,
        /// after ToTime, "00:01:30". Cost columns get currency text and byte-size members get size
        /// text; everything else is rounded with group separators.
        /// </summary>
        internal static void FormatLabel(FormatLabelEventArgs e, DataTable table, int column)
        {
            if (column < 0 || column >= table.Columns.Count)
                return;

            QueryDataTable queryTable = table as QueryDataTable;
            Member member = queryTable != null ? queryTable.OriginMembers[column] : null;
            Column queryColumn = queryTable != null ? queryTable.Definition.Columns[column] : null;

            if (table.Columns[column].DataType == typeof(TimeSpan))
                e.Label = VantageWeb.Metrics.ToTime(new TimeSpan((long)(e.Value * TimeSpan.TicksPerSecond)));
            else if (queryColumn != null && queryColumn.Cost)
                e.Label = ((double)e.Value).ToString("C");
            else if (member != null && member.IsByteSize)
                e.Label = Metrics.ToSize((long)e.Value);
            else
                e.Label = e.Value.ToString("n0");
        }

        /// <summary>
        /// The value's text is passed through FilterUtils.MD5.
        /// </summary>
        public static string Anonymise(object o)
        {
            return FilterUtils.MD5(o.ToString());
        }

        /// <summary>
        /// "~/" in resource text becomes the application root, for example "/vantage/".
        /// </summary>
        public static string Localize(string resourceName)
        {
            return localizer[resourceName].Replace("~/", VirtualPath("/"));
        }

        public static string Localize(string resourceName, params object[] args)
        {
            return localizer.GetFormat(resourceName, args).Replace("~/", VirtualPath("/"));
        }

        /// <summary>
        /// Walks the control tree recursively. Any public string Text property, and a TogglePanel's
        /// ToggleText, that starts with "res:" is replaced by the resource named after that prefix.
        /// </summary>
        public static void Localize(Control control)
        {
            PropertyInfo pi = control.GetType().GetProperty("Text", typeof(string));
            if (pi != null)
            {
                string text = (string)pi.GetGetMethod().Invoke(control, new object[] { });
                if (text.StartsWith("res:", StringComparison.Ordinal))
                {
                    text = Localize(text.Substring(4));
                    pi.GetSetMethod().Invoke(control, new object[] { text });
                }
            }
            if (control is TogglePanel)
            {
                string text = ((TogglePanel)control).ToggleText;
                if (text.StartsWith("res:", StringComparison.Ordinal))
                {
                    text = Localize(text.Substring(4));
                    ((TogglePanel)control).ToggleText = text;
                }
            }

            foreach (Control subcontrol in control.Controls)
                Localize(subcontrol);
        }

        /// <summary>
        /// Formatting helpers only; the private constructor prevents instances.
        /// </summary>
        public sealed class Metrics
        {
            private Metrics()
            {
            }

            public static string ToSize(long value)
            {
                return Sizing.ToSize((double)value, VantageWeb.UnitsOfMemory);
            }

            /// <summary>
            /// Drops the fractional seconds: "01:02:03.4560000" becomes "01:02:03". The last '.'
            /// and last ':' are compared so that a day separator survives, since in "1.02:03:04"
            /// the dot comes before the final colon.
            /// </summary>
            public static string ToTime(TimeSpan value)
            {
                string s;
                s = value.ToString();
                if (s.LastIndexOf('.') > s.LastIndexOf(':'))
                    s = s.Substring(0, s.LastIndexOf('.'));

                return s;
            }
        }

        /// <summary>
        /// Both Write and WriteLine write a complete Debug entry, so fragments passed to
        /// Trace.Write end up on separate lines, and a Log failure propagates to whoever called
        /// Trace.
        /// </summary>
        private class VantageWebTraceListener : TraceListener
        {
            public VantageWebTraceListener()
            {
            }

            public override void Write(string message)
            {
                VantageWeb.Log(LogLevel.Debug, message);
            }

            public override void WriteLine(string message)
            {
                VantageWeb.Log(LogLevel.Debug, message);
            }
        }

    }

}
