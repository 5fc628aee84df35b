/*
 * Holds one IWSS SQL performance log record as a MessageSchema subclass. It adds a server name, a
 * performance type name and a numeric value for that type, each as a plain get/set pair with no
 * validation.
 */
using System;
using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Controls;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Class representing a single record from an IWSS SQL Performance log.
	/// </summary>
	[Serializable]
	[DisplayName("IWSS SQL Performance Log")]
	public class TrendMicroIWSSSqlPerformanceSchema: MessageSchema
	{
		/// <summary>
		/// PerfValue is a long starting at zero and the two strings start empty, so a new record
		/// has no null members of its own.
		/// </summary>
		private long			perfValue = 0;
		private string			serverName = "";
		private string			perfType = "";
		
		public TrendMicroIWSSSqlPerformanceSchema()
		{
		}

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		[Normalised]
		[DisplayName("Server Name")]
        [ImageName("Server")]
		public string ServerName
		{
			get { return serverName; }
			set { serverName = value; }
		}
		
		[Normalised]
		[DisplayName("Performance Type")]
		public string PerfType
		{
			get { return perfType; }
			set { perfType = value; }
		}
		
		[DisplayName("Performance Value")]
			[ImageName("Version")]
			[Description("Current value of the performance type.")]
		public long PerfValue
		{
			get { return perfValue; }
			set { perfValue = value; }
		}
    }
}
