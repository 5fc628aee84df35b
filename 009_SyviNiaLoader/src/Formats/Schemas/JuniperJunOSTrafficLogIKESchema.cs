/*
 * Holds one IKE event from the Juniper SRX/JunOS traffic log as a NetworkSchema record, adding the
 * device name, the local and remote IDs and the exchange mode. Every added field is a string that
 * starts empty and is read and written through plain properties.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Contains the event info from Juniper JunOS running on the Juniper SRX platform
	/// </summary>
	[DisplayName("Juniper SRX/JunOS Traffic Log - IKE")]
	[Serializable]
	public class JuniperJunOSTrafficLogIKESchema : NetworkSchema
	{
		/// <summary>
		/// All four string fields start as "" rather than null, so a record whose fields were never
		/// set still returns an empty string.
		/// </summary>
		private string deviceName = "";
		[Normalised, DisplayName("Device Name"), DescriptionAttribute("Name of the device that logged the event"), ImageName("Device")]
		public string DeviceName
		{
			get { return deviceName; }
			set { deviceName = value; }
		}
		private string local_id = "";
		[Basic, Normalised, DescriptionAttribute("The local ID of the local computer."), ImageName("Computer")]
		public string Local_id
		{
			get { return local_id; }
			set { local_id = value; }
		}
		private string remote_id = "";
		[Basic, Normalised, DescriptionAttribute("The remote ID of the remote computer."), ImageName("Computer")]
		public string Remote_id
		{
			get { return remote_id; }
			set { remote_id = value; }
		}
		/// <summary>
		/// Exchange_Mode is kept as free text, so any mode wording from the log is stored
		/// unchanged.
		/// </summary>
		private string exchange_Mode = "";
		[Basic, Normalised, DescriptionAttribute("The exchange mode used."), ImageName("NetworkCard")]
		public string Exchange_Mode
		{
			get { return exchange_Mode; }
			set { exchange_Mode = value; }
		}

		public JuniperJunOSTrafficLogIKESchema()
		{
		}

		public override Object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
