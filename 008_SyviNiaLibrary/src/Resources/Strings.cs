using SyviNia.Library;

namespace SyviNia.Library.Resources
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

        /// <summary>
        /// Looks up keys such as "WebAddress.StringIncorrectFormat" in this assembly's strings resources.
        /// </summary>
        private static Localizer localizer = new Localizer("SyviNia.Library.Resources.strings", typeof(Strings).Assembly);
    }
}
