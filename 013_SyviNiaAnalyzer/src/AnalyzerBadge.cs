using System;
using System.Drawing;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Analyzer
{
    /// <summary>
    /// Identity of the desktop analyzer: the permits of this edition, the registration settings
    /// and the theme colour. Whether the copy is registered is decided by RegistrationInfo, not
    /// here.
    /// </summary>
    public class AnalyzerBadge : BadgeInfo
    {
        PermitList permits;
        PropertyBag properties;

        public AnalyzerBadge()
        {
            version = typeof(AnalyzerBadge).Assembly.GetName().Version;
            if (version.Major == 0)
                version = new Version(3, 0, 0, 0);

            permits = new PermitList();
            permits.Grant("WebModule");
            permits.Grant("Report.Collation");
            permits.Grant("OrganizationModule");
            permits.Grant("Organization.UnlimitedUsers");
            permits.Grant("Storage.CompressedLogs");

            properties = new PropertyBag();
            properties.SetInt32("ProductID", 20);
            properties.SetString("Company", "SyviNia");
            properties.SetString("DefaultLoaderGroup", "Common");
            properties.SetString("Registration.SerialPrefix", "VA");
            properties.SetString("Registration.Product", "Vantage Analyzer 3.0");
            // The registration server is reached on this machine only.
            properties.SetString("Registration.Url", "http://127.0.0.1/registration.dll");
            properties.SetString("Registration.ManualEmail", "manualsupport@localhost");
            properties.SetString("Registration.ID", "{00000000-0000-0000-0000-000000000000}");
            properties.SetInt32("Registration.Period", 30);
        }

        public override Type AboutForm
        {
            get { return typeof(AnalyzerAboutForm); }
        }

        public override Color DefaultColor
        {
            get { return Color.FromArgb(0x40, 0x60, 0x90); }
        }

        public override PermitList Permits
        {
            get { return permits; }
        }

        public override PropertyBag Properties
        {
            get { return properties; }
        }

        public override BadgeReleaseType ReleaseType
        {
            get { return BadgeReleaseType.Final; }
        }

        public override Type SplashForm
        {
            get { return null; }
        }
    }
}
