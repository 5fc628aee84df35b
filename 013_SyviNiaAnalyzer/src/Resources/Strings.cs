namespace SyviNia.Analyzer.Resources
{
    /// <summary>
    /// Static access to the Analyzer's strings through Localizer; the base name is the embedded
    /// strings resource that the strings*.Designer.cs pieces read.
    /// </summary>
    public sealed class Strings
    {
        private Strings()
        {
        }

        private static readonly SyviNia.Library.Localizer localizer = new SyviNia.Library.Localizer("SyviNia.Analyzer.Resources.strings", typeof(SyviNia.Analyzer.Resources.Strings).Assembly);

        public static SyviNia.Library.Localizer Localizer
        {
            get
            {
                return localizer;
            }
        }
    }
}
