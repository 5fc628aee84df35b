/*
 * Supplies constant identity values that the updater base class reads through overridden
 * properties: names, a version string, two registry key paths, an assembly file name, a numeric
 * product code, an icon and the update service address. Icon is the only property that builds an
 * object, and it caches it.
 */
using System.Drawing;

namespace SyviNia.Vantage.WebModule.Updater.Badges.VantageWebModule
{
    internal class LocalUpdaterBadge : UpdaterBadge
    {
        /// <summary>
        /// Cache for the Icon getter; stays null until that getter first runs.
        /// </summary>
        private Icon icon;

        public override string Company
        {
            get
            {
                return "SyviNia";
            }
        }

        public override string Product
        {
            get
            {
                return "Vantage Web Module";
            }
        }

        public override string Version
        {
            get
            {
                return "2.2";
            }
        }

        public override string InstallPathRegistryKey
        {
            get
            {
                return @"HKEY_LOCAL_MACHINE\SOFTWARE\SyviNia\Vantage Web Module";
            }
        }

        public override string InstallPathAlternateRegistryKey
        {
            get
            {
                // Same key under Wow6432Node, where 64-bit Windows keeps the registry view seen by
                // 32-bit programs.
                return @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\SyviNia\Vantage Web Module";
            }
        }

        public override string VersionAssembly
        {
            get
            {
                return "SyviNia.Vantage.WebModule.dll";
            }
        }

        public override int ProductCode
        {
            get
            {
                return 21;
            }
        }

        public override Icon Icon
        {
            get
            {
                // Loads the embedded resource App.ico from this type's namespace on first access,
                // then returns the cached instance.
                return icon ?? (icon = new Icon(typeof(LocalUpdaterBadge), "App.ico"));
            }
        }

        public override string UpdateServiceUrl
        {
            get
            {
                return "http://updates.example/autoupdate/update.asmx";
            }
        }
    }
}
