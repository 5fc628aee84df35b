using System;
using SyviNia.Common;
using SyviNia.Loader;

namespace SyviNia.Loader.Formats.Schemas
{
	/*
	 * The main Cyberoam firewall schema tag, this is simply inherited and modified slightly to 
	 * create a new one for the other log files.
	 */

	// *******************************************************
	// *******************************************************
	// 
	// This uses the V5 Setup formats, Sorry i never converted 
	// this to 4 as i didn't have a sample log to work with. 
	// The relevant colums are missing.
	// 
	// *******************************************************
	// *******************************************************

	[Serializable]
	[DisplayName("Cyberoam Firewall Log")]
	public class CyberoamFirewallSchema : CyberoamBaseSchema
	{
		#region Log Components

		/// <summary>
		/// The new keyword hides the base enum, so LogComponent on this type takes only these three
		/// values.
		/// </summary>
		public new enum LogComponents
		{
			Firewall,
			Authentication,
			SystemEvents
		};

		#endregion Log Components

		#region Log Subtypes

		/// <summary>
		/// These are the firewall log subtypes that a parsed subtype value can map to.
		/// </summary>
		public enum LogSubtypes
		{
			Admin,
			Dos,
			Invalid,
			Error,
			System,
			Blocked,
			Gre,
			Ipsec,
			Misc,
			Policy,
			Pptp,
			Portscan,
			Pkt,
			Sctp
		};

		#endregion Log Subtypes

		#region Protocols

		/// <summary>
		/// These are the protocols a firewall line can name. Their order sets the underlying enum
		/// numbers.
		/// </summary>
		public enum Protocols
		{
			IP,
			ICMP,
			TCP,
			SCTP,
			UDP,
		}

		#endregion Protocols

		#region Definitions

		private DateTime dateTime;
		private long logID;
		private LogComponents logComponent;
		private LogSubtypes logSubtype;
		private Protocols protocol;

		#endregion Definitions

		#region Properties

		[Basic]
		[DisplayName("Log Component")]
		[Normalised]
		public new LogComponents LogComponent
		{
			get { return logComponent; }
			set { logComponent = value; }
		}

		[Basic]
		[DisplayName("Log Subtype")]
		[Normalised]
		public LogSubtypes LogSubtype
		{
			get { return logSubtype; }
			set { logSubtype = value; }
		}

		[Basic]
		[DisplayName("Protocol")]
		[Normalised]
		public Protocols Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		#endregion Properties

		/// <summary>
		/// This creates a new firewall schema and lets the base copy the shared fields. It then
		/// copies the enum fields declared here, plus dateTime and logID.
		/// </summary>
		public override object Clone()
		{
			CyberoamFirewallSchema cloned = new CyberoamFirewallSchema();

			base.Clone(cloned);

			// The dateTime and logID fields are copied, but nothing in this class reads them.
			cloned.dateTime = dateTime;
			cloned.logID = logID;
			cloned.logComponent = logComponent;
			cloned.logSubtype = logSubtype;
			cloned.protocol = protocol;

			return cloned;
		}

	}
}
