/*
 * Finds the module's data folder and derives every settings file and working folder path from it.
 * The constructor reads the folder from the SettingsPath value under a local machine registry key.
 * It then makes sure the six store and work folders exist. Each path property joins the data
 * folder with a fixed name on every call.
 */
using System;
using System.IO;
using System.Web;
using Microsoft.Win32;

namespace SyviNia.Vantage.WebModule.Code
{
    class VantagePaths
    {
        string dataPath;

        public VantagePaths()
        {
            // '{0}' is treated as unset, the same as null or empty.
            if (string.IsNullOrEmpty(dataPath) || dataPath == "{0}")
            {

                try
                {
                    // The registry view follows the OS bitness, so a 32-bit process on a 64-bit OS
                    // still reads the 64-bit view.
                    RegistryKey BaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                                                                  Environment.Is64BitOperatingSystem
                                                                      ? RegistryView.Registry64
                                                                      : RegistryView.Registry32);
                    RegistryKey QSBaseKey = BaseKey.OpenSubKey("Software\\SyviNia\\Vantage Web Module");
                    dataPath = (string)QSBaseKey.GetValue("SettingsPath");
                }
                catch
                {
                    // Any failure lands here with this single message. For example, a missing key
                    // makes OpenSubKey return null, so the GetValue call throws.
                    throw new InvalidOperationException("Please specify settings path for Vantage Web Module in either Web.Config or in the registry at HKEY_LOCAL_MACHINE\\Software\\SyviNia\\Vantage Web Module\\SettingsPath");
                }
            }
            // Only these six folders are created. The .Settings, .log, xml and other file paths
            // are not created here.
            Force(StoragesStorePath);
            Force(ReportStorePath);
            Force(AnalysisStorePath);
            Force(TempPath);
            Force(StylesPath);
            Force(TransfersPath);
        }

        /// <summary>
        /// Creation errors are logged and swallowed, so the constructor still completes when a
        /// folder cannot be made.
        /// </summary>
        private void Force(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception exc)
            {
                VantageWeb.Log(LogLevel.Error, "Unable to create path '{0}': {1}", path, exc.Message);
            }
        }

        public string DataPath
        {
            get { return dataPath; }
        }

        public string SettingsPath
        {
            // Recomputed from dataPath on each call. For example, a data folder D gives D\Vantage
            // Web Module.Settings.
            get { return Path.Combine(dataPath, "Vantage Web Module.Settings"); }
        }

        public string AliasesPath
        {
            get { return Path.Combine(dataPath, "Vantage Web Module.Aliases"); }
        }

        public string ProfilesPath
        {
            get { return Path.Combine(dataPath, "Vantage Web Module.Profiles"); }
        }

        public string TemplatesPath
        {
            get { return Path.Combine(dataPath, "Vantage Web Module.Templates"); }
        }

        public string OrganizationPath
        {
            get { return Path.Combine(dataPath, "Vantage Web Module.Organization"); }
        }

        public string PermissionsPath
        {
            get { return Path.Combine(dataPath, "Vantage Web Module.Permissions"); }
        }

        public string LogPath
        {
            get { return Path.Combine(dataPath, "Vantage Web Module.log"); }
        }

        public string StoragesPath
        {
            get { return Path.Combine(dataPath, "Vantage Web Module.Storages"); }
        }

        public string ReportsPath
        {
            get { return Path.Combine(dataPath, "Vantage Web Module.Reports"); }
        }

        public string AnalysesPath
        {
            get { return Path.Combine(dataPath, "Vantage Web Module.Analyses"); }
        }

        /// <summary>
        /// Unlike the entries above, these three are xml files directly in the data folder.
        /// </summary>
        public string JunkPath
        {
            get { return Path.Combine(dataPath, "junk.xml"); }
        }

        public string CdnPath
        {
            get { return Path.Combine(dataPath, "cdn.xml"); }
        }

        public string RolesPath
        {
            get { return Path.Combine(dataPath, "Roles.xml"); }
        }

        /// <summary>
        /// From here on are the folder paths the constructor makes sure exist.
        /// </summary>
        public string TempPath
        {
            get { return Path.Combine(dataPath, "Temp"); }
        }

        public string TransfersPath
        {
            get { return Path.Combine(dataPath, "Transfers"); }
        }

        public string StoragesStorePath
        {
            get { return Path.Combine(dataPath, "Storages"); }
        }

        public string ReportStorePath
        {
            get { return Path.Combine(dataPath, "Reports"); }
        }

        public string AnalysisStorePath
        {
            get { return Path.Combine(dataPath, "Analyses"); }
        }

        public string StylesPath
        {
            get { return Path.Combine(dataPath, "Styles"); }
        }
    }
}
