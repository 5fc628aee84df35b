/*
 * Exposes one shared Localizer, built once from this assembly's strings resources; the private
 * constructor keeps the class from being instantiated.
 */
namespace SyviNia.Loader.Resources
{
    public sealed class Strings
    {
		private Strings()
		{
		}
        private static readonly SyviNia.Library.Localizer localizer = new SyviNia.Library.Localizer("SyviNia.Loader.Resources.strings", typeof(SyviNia.Loader.Resources.Strings).Assembly);
        public static SyviNia.Library.Localizer Localizer
        {
            get
            {
                return localizer;
            }
        }
    }
}
