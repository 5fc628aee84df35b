/*
 * Holds one parsed record of the Exim v4.6 log layout on top of EmailSchema: authenticator names,
 * sending and receiving hosts, message ID, protocol, router and transport names, size, timings,
 * last error details, TLS cipher and spam-scan results. There are two copy routes: Clone creates a
 * fresh instance and fills it, while CopyTo writes into an existing destination after base.CopyTo
 * has handled the inherited part. FillEmpty blanks every field declared here plus the inherited
 * date, offset, sender, recipient and subject, so an instance can be reused for each line. The
 * class attributes tie a fallback "User" summary to several of these properties by name.
 */
using System;
using System.Net;
using System.Web;
using System.Collections.Generic;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	#region Schema

	/// <summary>
	/// The bracketed entries in FallbackSummary spell out property names of this record (the
	/// inherited Sender, User, SenderHostIP through ToString, and SenderHostName), so renaming any
	/// of those properties means editing these strings too.
	/// </summary>
	[Serializable]
	[DisplayName("Exim v4.6 Log Format")]
	[FallbackSummary("User", "Combination of Sender, User, Source IP, and Source Host Name", new string[] {"[Sender]", "[User]", "[SenderHostIP.ToString]", "[SenderHostName]"}, typeof(string), "User")]
	public class EximBasic4Schema : EmailSchema, ICloneable
	{
		public EximBasic4Schema()
		{
		}

		#region Override methods

		public override object Clone()
		{
			EximBasic4Schema schema = new EximBasic4Schema();

			// Clone(schema) runs before the copies below so that the Exim-specific values are
			// written last; the two IPAddress fields are copied by reference, so source and clone
			// share the same IPAddress objects.
			Clone(schema);

			schema.authName = this.authName;
			schema.authID = this.authID;
			schema.senderHostName = this.senderHostName;
			schema.senderHostIP = this.senderHostIP;
			schema.recHostName = this.recHostName;
			schema.recHostIP = this.recHostIP;
			schema.messageID = this.messageID;
			schema.protocol = this.protocol;
			schema.localBounce = this.localBounce;
			schema.routerName = this.routerName;
			schema.size = this.size;
			schema.transportName = this.transportName;
			schema.user = this.user;
			schema.timeTaken = this.timeTaken;
			schema.lastErrorMessage = this.lastErrorMessage;
			// LastErrorSentTo and the four scan members go through their properties instead of
			// their fields; those setters only store the value, so the result matches a direct
			// field copy.
			schema.LastErrorSentTo = this.LastErrorSentTo;
			schema.tLSCipherSuite = this.tLSCipherSuite;

			schema.ScanAction = this.ScanAction;
			schema.Score = this.Score;
			schema.RequiredScore = this.RequiredScore;
			schema.ScannedTime = this.ScannedTime;

			return schema;
		}

		// The base copies its own fields first. The destination must really be an
		// EximBasic4Schema: the cast compiles for any BaseSchema but throws
		// InvalidCastException at run time for any other type.
		public override void CopyTo(BaseSchema destination)
		{
			// base.CopyTo runs first for the inherited members; the list below has to stay in step
			// with Clone and with this class's fields, because a field without a line here keeps
			// whatever the destination already held.
			base.CopyTo(destination);

			((EximBasic4Schema) destination).authName = this.authName;
			((EximBasic4Schema) destination).authID = this.authID;
			((EximBasic4Schema) destination).senderHostName = this.senderHostName;
			((EximBasic4Schema) destination).senderHostIP = this.senderHostIP;
			((EximBasic4Schema) destination).recHostName = this.recHostName;
			((EximBasic4Schema) destination).recHostIP = this.recHostIP;
			((EximBasic4Schema) destination).messageID = this.messageID;
			((EximBasic4Schema) destination).protocol = this.protocol;
			((EximBasic4Schema) destination).localBounce = this.localBounce;
			((EximBasic4Schema) destination).routerName = this.routerName;
			((EximBasic4Schema) destination).size = this.size;
			((EximBasic4Schema) destination).transportName = this.transportName;
			((EximBasic4Schema) destination).user = this.user;
			((EximBasic4Schema) destination).timeTaken = this.timeTaken;
			((EximBasic4Schema) destination).lastErrorMessage = this.lastErrorMessage;
			((EximBasic4Schema) destination).LastErrorSentTo = this.LastErrorSentTo;
			((EximBasic4Schema) destination).tLSCipherSuite = this.tLSCipherSuite;
			((EximBasic4Schema) destination).scanAction = this.scanAction;
			((EximBasic4Schema) destination).score = this.score;
			((EximBasic4Schema) destination).requiredScore = this.requiredScore;
			((EximBasic4Schema) destination).scannedTime = this.scannedTime;
		}

		/// <summary>
		/// Fills the empty.
		/// </summary>
		public void FillEmpty()
		{
			this.DateTime = DateTime.MinValue;
			this.TimeOffset = TimeSpan.Zero;
			
			this.Sender = string.Empty;
			this.Recipient = string.Empty;
			this.Subject = string.Empty;

			this.authName = string.Empty;
			this.authID = string.Empty;
			this.senderHostName = string.Empty;
			this.senderHostIP = IPAddress.Any;
			this.recHostName = string.Empty;
			this.recHostIP = IPAddress.Any;
			this.messageID = string.Empty;
			this.protocol = string.Empty;
			this.localBounce = string.Empty;
			this.routerName = string.Empty;
			// Size goes back to 0 and TimeTaken to TimeSpan.Zero, the same values a new instance
			// starts with.
			this.size = 0;
			this.transportName = string.Empty;
			this.user = string.Empty;
			this.timeTaken = TimeSpan.Zero;
			this.lastErrorMessage = string.Empty;
			this.LastErrorSentTo = string.Empty;
			// From here on the properties are set instead of the fields; their setters only store
			// the value, so the effect is the same.
			this.TLSCipherSuite = string.Empty;
			this.ScanAction = string.Empty;
			this.Score = 0;
			this.RequiredScore = 0;
			this.ScannedTime = TimeSpan.Zero;
		}

		#endregion

		#region Overrior Properties

        private string authName = "";
		[Normalised]
		[DisplayName("Authenticator Name")]
		[ImageName("Management")]
		[Description("The name of the authenticator")]
		public string AuthName
		{
			get { return authName; }
			set { authName = value; }
		}

        private string authID = "";
		[Normalised]
		[DisplayName("Authenticator ID")]
		[ImageName("Id")]
		[Description("The ID of the authenticator")]
		public string AuthID
		{
			get { return authID; }
			set { authID = value; }
		}

        private string senderHostName = "";
		[Basic]
		[Normalised]
		[DisplayName("Source Name")]
		[ImageName("Computer")]
		[Description("The name of the senders computer")]
		public string SenderHostName
		{
			get { return senderHostName; }
			set { senderHostName = value; }
		}

        private IPAddress senderHostIP = IPHelper.Blank;
		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("The IP address of the host")]
		public IPAddress SenderHostIP
		{
			get { return senderHostIP; }
			set { senderHostIP = value; }
		}

        private string recHostName = "";
		[Basic]
		[DisplayName("Destination Name")]
		[ImageName("Computer")]
		[Description("The name of the recipients computer")]
		public string RecHostName
		{
			get { return recHostName; }
			set { recHostName = value; }
		}

		private IPAddress recHostIP = IPHelper.Blank;
		[Basic]
		[DisplayName("Destination")]
		[ImageName("Computer")]
		[Description("The IP address of the host")]
		public IPAddress RecHostIP
		{
			get { return recHostIP; }
			set { recHostIP = value; }
		}

        // messageID is the only string in this class with no initializer, so MessageID reads null
        // on a new instance until something sets it; FillEmpty makes it the empty string.
        private string messageID;
		[Ignore]
		[Normalised]
		[DisplayName("Message ID")]
		[ImageName("Id")]
		[Description("Message ID for incoming message")]
		public string MessageID
		{
			get { return messageID; }
			set { messageID = value; }
		}

        private string protocol = "";
		[Basic]
		[Normalised]
		[DisplayName("Protocol")]
		[ImageName("Protocol")]
		[Description("The protocol used to transmit the message")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

        private string localBounce = "";
		[Ignore]
		[Normalised]
		[DisplayName("Local Bounce")]
		[ImageName("Computer")]
		[Description("Reference for local bounce")]
		public string LocalBounce
		{
			get { return localBounce; }
			set { localBounce = value; }
		}

        private string routerName = "";
		[Normalised]
		[DisplayName("Router Name")]
		[ImageName("Device")]
		[Description("The name of the router responsible for forwarding the email")]
		public string RouterName
		{
			get { return routerName; }
			set { routerName = value; }
		}

        // A long lets Size go past int.MaxValue (2,147,483,647), so a message of, say,
        // 3,000,000,000 bytes still fits.
        private long size = 0; // In bytes

		[ByteSize]
		[Basic]
		[Summable]
		public long Size
		{
			get { return size; }
			set { size = value; }
		}

        private string transportName = "";
		[Normalised]
		[DisplayName("Transport Name")]
		[ImageName("ProtocolSite")]
		[Description("How the message was transmitted to the destination")]
		public string TransportName
		{
			get { return transportName; }
			set { transportName = value; }
		}

        private string user = "";
		[Basic]
		[Normalised]
		[DisplayName("Username")]
		[ImageName("User")]
		[Description("Local user or RFC 1413 identity")]
		public string User
		{
			get { return user; }
			set { user = value; }
		}

		// TimeTaken and ScannedTime are separate durations; both start at TimeSpan.Zero and both
		// are copied by Clone and CopyTo.
		private TimeSpan timeTaken = TimeSpan.Zero;
		
        [Summable]
		[DisplayName("Processing Time")]
		public TimeSpan TimeTaken
		{
			get { return timeTaken; }
			set { timeTaken = value; }
		}

        private string lastErrorMessage = "";
		[Message]
		[Normalised]
		[DisplayName("Last Error Message")]
		[ImageName("Message")]
		[Description("The last recorded error message")]
		public string LastErrorMessage
		{
			get { return lastErrorMessage; }
			set { lastErrorMessage = value; }
		}

        private string lastErrorSentTo = "";
		[Message]
		[Normalised]
		[DisplayName("Last Error Sent To")]
		[ImageName("Computer")]
		[Description("The address, if recorded, where the last error message was sent to")]
		public string LastErrorSentTo
		{
			get { return lastErrorSentTo; }
			set { lastErrorSentTo = value; }
		}

        private string tLSCipherSuite = "";
		[Normalised]
		[DisplayName("TLS Cipher Suite")]
		[ImageName("Application")]
		[Description("TLS cipher information")]
		public string TLSCipherSuite
		{
			get { return tLSCipherSuite; }
			set { tLSCipherSuite = value; }
		}

        private string scanAction = "";
		[Basic]
		[Normalised]
		[DisplayName("Scanning Action")]
		[ImageName("Action")]
		[Description("The action performed on the mail data")]
		public string ScanAction
		{
			get { return scanAction; }
			set { scanAction = value; }
		}

        // A float keeps fractional scores such as 5.3; 0 is both the default and the value
        // FillEmpty sets, so a zero score cannot be told apart from one that was never set.
        private float score = 0;
		[Basic]
		[DisplayName("Spam (Message Score)")]
		[ImageName("Version")]
		[Description("The calculated chance that the given message is spam mail")]
		public float Score
		{
			get { return score; }
			set { score = value; }
		}

		private float requiredScore = 0;
		[DisplayName("Spam (Required Score)")]
		[ImageName("Version")]
		[Description("The required score for a message to be classified as spam mail")]
		public float RequiredScore
		{
			get { return requiredScore; }
			set { requiredScore = value; }
		}

		private TimeSpan scannedTime = TimeSpan.Zero;
		
        [Summable]
		[DisplayName("Scanning Duration")]
		public TimeSpan ScannedTime
		{
			get { return scannedTime; }
			set { scannedTime = value; }
		}

		#endregion
	}

	#endregion
}
