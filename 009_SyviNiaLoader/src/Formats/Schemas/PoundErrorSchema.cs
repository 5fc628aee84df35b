/*
 * Holds the fields of one Pound error entry as a serializable MessageSchema subclass: an
 * identifier, a reason text and a redirection duration. Each is a plain property over its own
 * backing field, tagged with display attributes.
 */
using System;
using SyviNia.Controls;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Schema for capturing informatin in pound logs.
	/// </summary>
    [Serializable]
    [DisplayName("Pound - Errors")]
    public class PoundErrorSchema : MessageSchema
	{
		private string id = "";
		private string reason = "";
        /// <summary>
        /// Starts at TimeSpan.Zero, so a record whose redirection time is never set reports no
        /// elapsed time.
        /// </summary>
        private TimeSpan redirectionTime = TimeSpan.Zero;

        public PoundErrorSchema()
		{
		}

		[ImageName("Id")]
		[Description("The ID associated with the hit data")]
		public string ID
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}

		[ImageName("Event")]
		[Description("The reason for the error")]
		public string Reason
		{
			get
			{
				return this.reason;
			}
			set
			{
				this.reason = value;
			}
		}

		[ExcludeAutoAnalysis]
		[Summable]
		[Description("Amount of Elapsed time while redirecting traffic")]
		public TimeSpan RedirectionTime
		{
			get
			{
				return this.redirectionTime;
			}
			set
			{
				this.redirectionTime = value;
			}
		}
	}
}
