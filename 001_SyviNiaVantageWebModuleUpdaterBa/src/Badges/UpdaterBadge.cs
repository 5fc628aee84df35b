using System.Drawing;

namespace SyviNia.Vantage.WebModule.Updater.Badges
{
    /// <summary>
    /// What the updater needs to know about the product it updates: names, where its installation is
    /// recorded in the registry, which file carries its version, and its product code at the update service.
    /// </summary>
    public abstract class UpdaterBadge
    {
        public abstract string Company { get; }

        public abstract string Product { get; }

        /// <summary>
        /// The product version, used when the version assembly can't be found in the installation folder
        /// </summary>
        public abstract string Version { get; }

        /// <summary>
        /// Registry key holding the installation folder (value "InstallPath")
        /// </summary>
        public abstract string InstallPathRegistryKey { get; }

        /// <summary>
        /// Registry key looked at when the first one holds no installation folder
        /// </summary>
        public abstract string InstallPathAlternateRegistryKey { get; }

        /// <summary>
        /// File name of the assembly whose file version is the installed version
        /// </summary>
        public abstract string VersionAssembly { get; }

        /// <summary>
        /// The product's ID at the update service
        /// </summary>
        public abstract int ProductCode { get; }

        public abstract Icon Icon { get; }

        public abstract string UpdateServiceUrl { get; }
    }
}
