/*
 * Holds one failed-login event from the Juniper SRX/JunOS traffic log as a UserSchema record,
 * adding the reporting device's name and the source IP address. Both values start at defaults and
 * are filled through plain setters.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;
using System.Data.OleDb;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The bracketed entries name members as text, so renaming SourceAddress is not caught by the
	/// compiler and needs this string changed to match.
	/// </summary>
	[DisplayName("Juniper SRX/JunOS Traffic Log - LOGIN_FAILED"), FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceAddress.ToString]" }, typeof(string), "User")]
	[Serializable]
	public class JuniperJunOSTrafficLogFailedLoginSchema : UserSchema
	{
		private string deviceName = "";
		private IPAddress sourceAddress = IPHelper.Blank;

		public JuniperJunOSTrafficLogFailedLoginSchema()
		{
		}

		[Normalised, DisplayName("Device Name"), DescriptionAttribute("Name of the device that logged the event"), ImageName("Device")]
		public string DeviceName
		{
			get { return deviceName; }
			set { deviceName = value; }
		}

		[Basic, DisplayName("Source"), DescriptionAttribute("The IP address of the failed login."), ImageName("Computer")]
        public IPAddress SourceAddress
		{
			get { return sourceAddress; }
			set { sourceAddress = value; }
		}

		public override Object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
