/*
 * Entry point on a single-threaded apartment thread that passes a new LocalUpdaterBadge to
 * WebModuleUpdater.Run.
 */
using System;
using SyviNia.Vantage.WebModule.Updater.Badges;

namespace SyviNia.Vantage.WebModule.Updater.Badges.VantageWebModule
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            WebModuleUpdater.Run(new LocalUpdaterBadge());
        }
    }
}
