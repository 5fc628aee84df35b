/*
 * Extends MessageSchema with the fields of one event log entry: entry ID, firewall, priority,
 * user, VPN, event type and numeric log category, each stored and returned unchanged. Runtime
 * serialization covers the private fields because of the Serializable mark.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;

using SyviNia.Loader.Properties;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Provides a schema for the Event log type of Service Gateway 4.5.
	/// </summary>
	[Serializable, DisplayName("SGOS v4.5 Event")]
	public class ServgateEventSchema : MessageSchema
	{
		/// <summary>
		/// Strings default to "" and the two ints to 0 until their setters run.
		/// </summary>
		private string id = "";
		private string firewall = "";
		private int priority;
		private string user = "";
		private string vpn = "";
		private string type = "";
		private int logCategory;

		public override object Clone()
		{
			return null;
		}

		[Normalised, ImageName("Id")]
		public string ID
		{
			get { return id; }
			set { id = value; }
		}

		[Normalised, ImageName("Device")]
		public string Firewall
		{
			get { return firewall; }
			set { firewall = value; }
		}

		[ImageName("Priority")]
		public int Priority
		{
			get { return priority; }
			set { priority = value; }
		}

		/// <summary>
		/// User is the only property in this schema marked Basic, and one of two with a
		/// DisplayName.
		/// </summary>
		[Basic, Normalised, DisplayName("Username"), ImageName("User")]
		public string User
		{
			get { return user; }
			set { user = value; }
		}

		[Normalised, ImageName("Network")]
		public string Vpn
		{
			get { return vpn; }
			set { vpn = value; }
		}

		[Normalised, ImageName("Event")]
		public string Type
		{
			get { return type; }
			set { type = value; }
		}

		[DisplayName("Log Category"), ImageName("Category")]
		public int LogCategory
		{
			get { return logCategory; }
			set { logCategory = value; }
		}
	}
}
