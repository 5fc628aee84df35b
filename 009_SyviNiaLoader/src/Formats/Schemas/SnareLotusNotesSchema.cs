/*
 * Records one Lotus Notes mail event gathered by Snare as an EmailSchema subclass, adding a mail
 * identifier, size, elapsed time, destination domain address and hop count. Each property is a
 * plain get/set over a backing field that starts at an empty string, zero, TimeSpan.Zero or
 * IPHelper.Blank.
 */
using System;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Schema storing fields from Snare for Lotus Notes email logs.
	/// </summary>
    [Serializable]
    [DisplayName("Snare for Lotus Notes")]
    public class SnareLotusNotesSchema : EmailSchema
	{
		private string mailID = "";
		/// <summary>
		/// A long, so message sizes above int.MaxValue fit without overflow, unlike the int Size in
		/// SendmailMTASchema.
		/// </summary>
		private long size = 0;
		private TimeSpan elapsed = TimeSpan.Zero;
		private IPAddress domainIP = IPHelper.Blank;
		private int hopCount = 0;

		public SnareLotusNotesSchema()
		{
		}

		public override object Clone()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}
		#region "Properties"

		[DisplayName("Mail ID")]
		[ImageName("Id")]
		[Description("Unique mail identifier for each hit")]
		[Message]
		public string MailID
		{
			get
			{
				return this.mailID;
			}
            set
            {
                this.mailID = value;
            }
		}

		[Basic]
		[Summable]
        [ByteSize]
        public long Size
		{
			get
			{
				return this.size;
			}
            set
            {
                this.size = value;
            }
		}

		/// <summary>
		/// Elapsed carries the display name Duration and, like Size, is marked both Summable and
		/// Basic.
		/// </summary>
		[Basic]
		[Summable]
		[DisplayName("Duration")]
		public TimeSpan Elapsed
		{
			get
			{
				return this.elapsed;
			}
			set
			{
				this.elapsed = value;
			}
		}

		[DisplayName("Domain IP")]
		[ImageName("Server")]
		[Description("IP address of the domain for which the message was transferred to.")]
		public IPAddress DomainIP
		{
			get
			{
				return this.domainIP;
			}
			set
			{
				this.domainIP = value;
			}
		}

		/// <summary>
		/// The hop count is an int that starts at 0, with no bounds check.
		/// </summary>
		[DisplayName("Hop Count")]
		[ImageName("Version")]
		[Description("Amount of hops it took to transfer the message.")]
		public int HopCount
		{
			get
			{
				return this.hopCount;
			}
			set
			{
				this.hopCount = value;
			}
		}

		#endregion
	}
}
