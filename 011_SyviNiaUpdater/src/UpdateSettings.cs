namespace SyviNia.Updater
{
    using System;
    using System.Configuration;
    using System.Diagnostics;

    /// <summary>
    /// Where the updater's outside services are reached: the update web service and the site-clean data host.
    /// Each is read from the environment, else from the program's app.config appSettings, else it is this machine
    /// (the update-service stand-in's default address); the addresses written in the code are never called.
    /// </summary>
    internal static class UpdateSettings
    {
        public const string ServiceUrlKey = "SyviNia.UpdateServiceUrl";
        public const string ServiceUrlVariable = "SYVINIA_UPDATE_SERVICE_URL";
        public const string SiteCleanUrlKey = "SyviNia.SiteCleanUrl";
        public const string SiteCleanUrlVariable = "SYVINIA_SITECLEAN_URL";
        public const string LocalServiceUrl = "http://127.0.0.1:8731/autoupdate/update.asmx";
        public const string LocalSiteCleanUrl = "http://127.0.0.1:8731";

        /// <summary>
        /// The update service URL to call in place of the one given in code
        /// </summary>
        public static string ServiceUrl(string codeUrl)
        {
            string url = Read(ServiceUrlVariable, ServiceUrlKey) ?? LocalServiceUrl;
            Trace.WriteLine(String.Format("Update service: {0} (in place of {1})", url, codeUrl));
            return url;
        }

        /// <summary>
        /// Base address (scheme, host, port) of the site-clean data files
        /// </summary>
        public static string SiteCleanUrl
        {
            get { return (Read(SiteCleanUrlVariable, SiteCleanUrlKey) ?? LocalSiteCleanUrl).TrimEnd('/'); }
        }

        private static string Read(string variable, string key)
        {
            string value = Environment.GetEnvironmentVariable(variable);
            if (String.IsNullOrEmpty(value))
            {
                value = ConfigurationManager.AppSettings[key];
            }
            return String.IsNullOrEmpty(value) ? null : value;
        }
    }
}
