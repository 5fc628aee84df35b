using SyviNia.Library;

namespace SyviNia.Common.Resources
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
        /// Looks up keys such as "FilterCompiler.MemberNotFound" in this assembly's strings resources.
        /// </summary>
        private static Localizer localizer = new Localizer("SyviNia.Common.Resources.strings", typeof(Strings).Assembly);
    }
}
