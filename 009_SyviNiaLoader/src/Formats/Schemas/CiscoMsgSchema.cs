using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Cisco PIX/ASA/IOS syslog message: facility, severity and mnemonic of the %FAC-SEV-MNEMONIC tag, the event and the message text.
	/// </summary>
	[Serializable]
	[DisplayName("Cisco Msg")]
	public class CiscoMsgSchema : UserSchema
	{
		private string eventValue = "";
		private IPAddress eventSource = IPHelper.Blank;
		private string facility = "";
		private string severity = "";
		private string mnemonic = "";
		private string message = "";

		public CiscoMsgSchema()
		{
		}

		[Normalised]
		public string Event
		{
			get { return this.eventValue; }
			set { this.eventValue = value; }
		}

		[DisplayName("Event Source")]
		[Normalised]
		public IPAddress EventSource
		{
			get { return this.eventSource; }
			set { this.eventSource = value; }
		}

		[Normalised]
		public string Facility
		{
			get { return this.facility; }
			set { this.facility = value; }
		}

		[Normalised]
		public string Severity
		{
			get { return this.severity; }
			set { this.severity = value; }
		}

		[Normalised]
		public string Mnemonic
		{
			get { return this.mnemonic; }
			set { this.mnemonic = value; }
		}

		[Message]
		public string Message
		{
			get { return this.message; }
			set { this.message = value; }
		}

		/// <summary>
		/// Copies the fields of this level into cloned after the levels below; returns cloned.
		/// </summary>
		protected object Clone(CiscoMsgSchema cloned)
		{
			base.Clone(cloned);
			cloned.eventValue = this.eventValue;
			cloned.eventSource = this.eventSource;
			cloned.facility = this.facility;
			cloned.severity = this.severity;
			cloned.mnemonic = this.mnemonic;
			cloned.message = this.message;
			return cloned;
		}
	}
}
