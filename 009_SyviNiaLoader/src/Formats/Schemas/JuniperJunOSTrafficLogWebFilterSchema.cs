/*
 * Holds one WEBFILTER event from the Juniper SRX/JunOS traffic log as a WebSchema record. It adds
 * the device name, the matched category, reason, profile and role, and the source and destination
 * endpoints. Strings start empty, endpoints start at Library.IPHelper.Blank with port 0, and
 * everything is set through plain properties.
 */
using System;
using System.Net;
using System.Data.OleDb;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Contains the event info from Juniper JunOS running on the Juniper SRX platform
	/// </summary>
	[DisplayName("Juniper SRX/JunOS Traffic Log - WEBFILTER"), FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
	[Serializable]
	public class JuniperJunOSTrafficLogWebFilterSchema : WebSchema
	{
		private string deviceName = "";
		[Normalised, DisplayName("Device Name"), DescriptionAttribute("Name of the device that logged the event"), ImageName("Device")]
		public string DeviceName
		{
			get { return deviceName; }
			set { deviceName = value; }
		}
		private string category = "";
		[Basic, Normalised, DescriptionAttribute("The category that matched."), ImageName("Category")]
		public string Category
		{
			get { return category; }
			set { category = value; }
		}
		private string reason = "";
		[Basic, Normalised, DescriptionAttribute("The reason this hit matched."), ImageName("Message")]
		public string Reason
		{
			get { return reason; }
			set { reason = value; }
		}
		private string profile = "";
		[Normalised, DescriptionAttribute("The name of the profile associated with the session creation"), ImageName("Policy")]
		public string Profile
		{
			get { return profile; }
			set { profile = value; }
		}
		// Both endpoints start at port 0 with the blank address. A record never given a source or
		// destination keeps that pair rather than null.
		private IPEndPoint sourceIPPort = new IPEndPoint(Library.IPHelper.Blank, 0);
		[Basic, DisplayName("Source"), ImageName("Computer")]
		public IPEndPoint SourceIPPort
		{
			get { return sourceIPPort; }
			set { sourceIPPort = value; }
		}
		private IPEndPoint destinationIPPort = new IPEndPoint(Library.IPHelper.Blank, 0);
		[Basic, DisplayName("Destination"), ImageName("Computer")]
		public IPEndPoint DestinationIPPort
		{
			get { return destinationIPPort; }
			set { destinationIPPort = value; }
		}
		// Role is flagged Basic here, unlike Role in the RT_FLOW schema, so the same field name
		// carries different attributes across these schemas.
		private string role = "";
		[Basic, Normalised, DescriptionAttribute("The role this hit matched."), ImageName("Management")]
		public string Role
		{
			get { return role; }
			set { role = value; }
		}
		public JuniperJunOSTrafficLogWebFilterSchema()
		{
		}

		public override Object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
