/*
 * Describes one badge: a registered release with fixed permits, a bag of registration settings, a
 * default color and an icon, and no about or splash form. The constructor builds the permits and
 * properties once, and the overriding getters return those same objects on every read, so all
 * readers of one badge share them.
 */
using System;
using System.Drawing;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Badges
{
    public class VantageWebBadge : BadgeInfo
    {
        PermitList permits;
        PropertyBag properties;

        public VantageWebBadge( Version webModuleVersion )
        {
            // version is not declared in this class, so this sets the inherited member to the
            // caller's version.
            version = webModuleVersion;

            permits = new PermitList();
            permits.Grant( "Organization.Filter" );
            permits.Grant( "HidePoweredBy" );
            permits.Deny( "AuditAPI" );

            properties = new PropertyBag();
            properties.SetInt32( "ProductID", 21 );
            properties.SetString( "Company", "SyviNia" );
            properties.SetString( "Registration.SerialPrefix", "WM" );
            properties.SetString( "Registration.Product", "Vantage Web Module 3.0" );
            properties.SetString( "Registration.Url", "http://registration.example/registration.dll" );
            properties.SetString( "Registration.ManualEmail", "manualsupport@registration.example" );
            properties.SetString( "Registration.ID", "{00000000-0000-0000-0000-000000000000}" );
            properties.SetInt32( "Registration.Period", 30 );
        }

        public override Type AboutForm
        {
            get
            {
                // no about form
                return null;
            }
        }

        public override Color DefaultColor
        {
            get
            {
                // Opaque colour, since alpha defaults to 255: red 64, green 96, blue 144.
                return Color.FromArgb( 0x40, 0x60, 0x90 );
            }
        }

        /// <summary>
        /// Not an override, so code holding only a BadgeInfo reference does not reach this getter.
        /// </summary>
        public Icon Icon
        {
            get
            {
                return Images.Icon;
            }
        }

        public override PermitList Permits
        {
            get
            {
                return permits;
            }
        }

        public override PropertyBag Properties
        {
            get
            {
                return properties;
            }
        }

        public override BadgeReleaseType ReleaseType
        {
            get
            {
                // Fixed value that does not depend on the version passed to the constructor.
                return BadgeReleaseType.Registered;
            }
        }

        public override Type SplashForm
        {
            get
            {
                // no splash form
                return null;
            }
        }
    }
}
