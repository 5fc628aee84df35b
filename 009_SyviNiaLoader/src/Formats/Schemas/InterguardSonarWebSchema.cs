using System;
using System.Xml.Serialization;

using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Schema definition for an InterGuard Sonar Web log file.
    /// </summary>
    [Serializable()]
    [DisplayName("InterGuard Sonar Web")]
    [FallbackSummary("User", "Combination of User and Source",
        new string[] { "[User]", "[Computer]" },
        typeof(string), "User")]
    public class InterguardSonarWebSchema : WebSchema
	{
		/// <summary>
		/// Base constructor.
		/// </summary>
        public InterguardSonarWebSchema() : base()
		{
		}

        /// <summary>
        /// Clones the schema, including all settings.
        /// </summary>
        /// <returns>A clone of this schema.</returns>
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region data

        /// <summary>
        /// The site domain.
        /// </summary>
        private string domain = "";
        /// <summary>
        /// The duration.
        /// </summary>
        private TimeSpan duration = TimeSpan.Zero;
        /// <summary>
        /// The title.
        /// </summary>
        private string title = "";
        /// <summary>
        /// The department.
        /// </summary>
        private string department = "";
        /// <summary>
        /// The computer.
        /// </summary>
        private string computer = "";

        /// <summary>
        /// Domain accessed.
        /// </summary>
        [NormalisedAttribute()]
        [ImageName("SiteDomain")]
        [DescriptionAttribute("Site Domain directly from the log file.")]
        public string Domain
        {
            get
            {
                // The domain is taken straight from the log, not derived from a URL.
                return domain;
            }
            set
            {
                domain = value;
            }
        }

        /// <summary>
        /// Time spent on the website.
        /// </summary>
        [BasicAttribute()]
        [SummableAttribute()]
        [DescriptionAttribute("Time spent on the Website.")]
        public TimeSpan Duration
        {
            get
            {
                // Summable, so time spent on sites adds up. For example, two 00:05:00 visits give
                // 00:10:00.
                return duration;
            }
            set
            {
                duration = value;
            }
        }

        /// <summary>
        /// The title of the webpage accessed.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [ImageName("Message")]
        [DescriptionAttribute("Site Title directly from the log file.")]
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        /// <summary>
        /// The department.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [ImageName("Management")]
        [DescriptionAttribute("What Department the log data is from.")]
        public string Department
        {
            get
            {
                return department;
            }
            set
            {
                department = value;
            }
        }

        /// <summary>
        /// The computer.
        /// </summary>
        [BasicAttribute()]
        [NormalisedAttribute()]
        [DisplayName("Source")]
        [ImageName("Computer")]
        [DescriptionAttribute("Which computer generated the log data.")]
        public string Computer
        {
            get
            {
                // Named "[Computer]" in the class FallbackSummary next to "[User]", so renaming
                // this property breaks that summary.
                return computer;
            }
            set
            {
                computer = value;
            }
        }

        #endregion
    }
}
