/*
 * Holds one Trend Micro IMSS mail log record as an EmailSchema subclass. Beyond the inherited mail
 * fields it carries scan and MTA sizes in bytes and seven TimeSpan durations for scanning, MDA and
 * MTA handling, policy matching and filtering. It also holds the relay name and address, action,
 * policy rule, filter outcome, message id, and two string arrays for filenames and message text.
 * Every property is a plain get/set pair over its field, so values are stored exactly as assigned.
 */
using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Controls;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Class representing a single record from an Trend Micro IMSS log.
    /// </summary>
    [Serializable]
    [DisplayName("Trend Micro IMSS Log")]
	public class TrendMicroIMSSSchema:EmailSchema
	{
		/// <summary>
		/// Both sizes are longs starting at zero. ScanSize and MtaSize are the only members tagged
		/// ByteSize and Summable.
		/// </summary>
		private long					scanSize = 0;
		private long					mtaSize = 0;
		private string					action = "";
		/// <summary>
		/// All seven durations start at TimeSpan.Zero, so a duration that was never assigned reads
		/// as zero rather than as a missing value.
		/// </summary>
		private TimeSpan				scanDuration = TimeSpan.Zero;
		private TimeSpan				msgScanDuration = TimeSpan.Zero;
		private TimeSpan				totalScanDuration = TimeSpan.Zero;
		private TimeSpan				mdaDuration = TimeSpan.Zero;
		private TimeSpan				mtaDuration = TimeSpan.Zero;
		private string					relay = "";
		/// <summary>
		/// Relay keeps the relay name as text and RelayIPAddress keeps the address separately. The
		/// address starts as IPHelper.Blank.
		/// </summary>
		private IPAddress				relayIPAddress = IPHelper.Blank;
		private TimeSpan				policyMatchDuration = TimeSpan.Zero;
		private string					policyRule = "";
		/// <summary>
		/// Both arrays start with one empty string rather than zero elements, so a new record
		/// reports Length 1 for Filename and for Message.
		/// </summary>
		private string[]				filename = new string[] { "" };
		private string					filterOutcome = "";
		private TimeSpan				filterDuration = TimeSpan.Zero;
		private string[]				message = new string[] { "" };
		private string					messageID = "";
		
		public TrendMicroIMSSSchema()
        {
        }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

		[Basic]
		[Normalised]
        [ImageName("Action")]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}

		[Ignore]
		[DisplayName("Scan Duration")]
        [ImageName("Hour")]
		public TimeSpan ScanDuration
		{
			get { return scanDuration; }
			set { scanDuration = value; }
		}

		[Ignore]
		[DisplayName("Message Scan Duration")]
        [ImageName("Hour")]
		public TimeSpan MsgScanDuration
		{
			get { return msgScanDuration; }
			set { msgScanDuration = value; }
		}
		
		[DisplayName("Total Scan Duration")]
        [ImageName("hour")]
		public TimeSpan TotalScanDuration
		{
			get { return totalScanDuration; }
			set { totalScanDuration= value; }
		}

		[ByteSize]
		[Summable]
		[DisplayName("Scan Size")]
		public long ScanSize
		{
			get { return scanSize; }
			set { scanSize = value; }
		}

		[DisplayName("MDA Duration")]
        [ImageName("Hour")]
		public TimeSpan MdaDuration
		{
			get { return mdaDuration; }
			set { mdaDuration = value; }
		}
		
		[DisplayName("MTA Duration")]
        [ImageName("hour")]
		public TimeSpan MtaDuration
		{
			get { return mtaDuration; }
			set { mtaDuration = value; }
		}

		[ByteSize]
		[Summable]
		[DisplayName("MTA Size")]
		public long MtaSize
		{
			get { return mtaSize; }
			set { mtaSize = value; }
		}

		[Normalised]
		[DisplayName("Relay Address")]
        [ImageName("Server")]
		[Description("Relay address from which the message was recieved.")]
		public string Relay
		{
			get { return relay; }
			set { relay = value; }
		}

		[DisplayName("Relay IP")]
        [ImageName("Server")]
		[Description("Relay IP address from which the message was received.")]
		public IPAddress RelayIPAddress
		{
			get { return relayIPAddress; }
			set { relayIPAddress = value; }
		}

		[Ignore]
		[DisplayName("Policy Match Duration")]
        [ImageName("Hour")]
		public TimeSpan PolicyMatchDuration
		{
			get { return policyMatchDuration; }
			set { policyMatchDuration = value; }
		}

		[Normalised]
		[DisplayName("Policy Rule")]
        [ImageName("Policy")]
		public string PolicyRule
		{
			get { return policyRule; }
			set { policyRule = value;  }
		}

		[Normalised]
        [ImageName("File")]
		public string[] Filename
		{
			get { return filename; }
			set { filename = value; }
		}

		[Normalised]
		[DisplayName("Filter Outcome")]
        [ImageName("Messsage")]
		public string FilterOutcome
		{
			get { return filterOutcome; }
			set { filterOutcome = value; }
		}

		[DisplayName("Filter Duration")]
        [ImageName("Hour")]
		public TimeSpan FilterDuration
		{
			get { return filterDuration; }
			set { filterDuration = value; }
		}


		[Message]
        [ImageName("Message")]
		public string[] Message
		{
			get { return message; }
			// The as-cast on a value that is already string[] stores the caller's array reference
			// itself. Later changes to that array therefore show through this record, and null is
			// stored as null.
			set { message = value as string[]; }
		}

		[Ignore]
		[Normalised]
		[DisplayName("Message ID")]
        [ImageName("Id")]
		public string MessageID
		{
			get { return messageID; }
			set { messageID = value; }
		}
    }
}
