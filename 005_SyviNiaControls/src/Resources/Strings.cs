/*
 * Exposes one static Localizer over this assembly's strings resource; the private constructor
 * leaves Strings.Localizer as the only way in.
 */
using SyviNia.Library;

namespace SyviNia.Controls.Resources
{
    internal sealed class Strings
    {
        private Strings()
        {
        }

        public static Localizer Localizer
        {
            get
            {
                return localizer;
            }
        }

        private static Localizer localizer = new Localizer("SyviNia.Controls.Resources.strings", typeof(Strings).Assembly);
    }
}
