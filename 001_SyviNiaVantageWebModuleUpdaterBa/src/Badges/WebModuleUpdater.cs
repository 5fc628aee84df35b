using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SyviNia.Vantage.WebModule.Updater.Badges
{
    /// <summary>
    /// Updates an installed product: finds its installation folder from the badge's registry keys, reads the
    /// installed version and runs the updater on that folder.
    /// </summary>
    public static class WebModuleUpdater
    {
        public const string InstallPathValue = "InstallPath";

        public static void Run(UpdaterBadge badge)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string installFolder = GetInstallFolder(badge);
            if (installFolder == null)
            {
                MessageBox.Show(
                    String.Format("{0} {1} is not installed on this computer (no installation folder in the registry at {2}).", badge.Company, badge.Product, badge.InstallPathRegistryKey),
                    badge.Product + " Updater",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            SyviNia.Updater.Updater updater = new SyviNia.Updater.Updater(null);
            updater.ProductID = badge.ProductCode;
            updater.ServiceUrl = badge.UpdateServiceUrl;
            updater.SerialNumber = "";
            updater.BuildNumber = GetInstalledVersion(badge, installFolder);
            updater.PrimaryAssemblyPath = Path.Combine(installFolder, Path.GetFileName(Application.ExecutablePath));
            updater.Folders = new string[] { installFolder };
            updater.FileMasks = new string[] { "*.dll", "*.exe" };
            updater.Execute();
        }

        /// <summary>
        /// The installation folder recorded under the badge's registry key, else under its alternate key; null if neither holds one
        /// </summary>
        public static string GetInstallFolder(UpdaterBadge badge)
        {
            foreach (string key in new string[] { badge.InstallPathRegistryKey, badge.InstallPathAlternateRegistryKey })
            {
                string folder = Registry.GetValue(key, InstallPathValue, null) as string;
                if (!String.IsNullOrEmpty(folder) && Directory.Exists(folder))
                {
                    return folder;
                }
            }
            return null;
        }

        /// <summary>
        /// The version of the badge's version assembly in the installation folder (or its bin folder), else the badge's version
        /// </summary>
        public static string GetInstalledVersion(UpdaterBadge badge, string installFolder)
        {
            foreach (string path in new string[] { Path.Combine(Path.Combine(installFolder, "bin"), badge.VersionAssembly), Path.Combine(installFolder, badge.VersionAssembly) })
            {
                if (File.Exists(path))
                {
                    return new SyviNia.Updater.Version(path).ToString();
                }
            }
            return badge.Version;
        }
    }
}
