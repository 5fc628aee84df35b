/*
 * Holds one SNMP interface event from the Juniper SRX/JunOS traffic log as a BaseSchema record:
 * the device name, the interface index and name, and its admin and operational status. The string
 * fields start empty and the index starts at zero. Values are set and read through plain
 * properties with no checks.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Contains the event info from Juniper JunOS running on the Juniper SRX platform
	/// </summary>
	[DisplayName("Juniper SRX/JunOS Traffic Log - SNMP")]
	[Serializable]
	public class JuniperJunOSTrafficLogSNMPSchema : BaseSchema
	{
		private string deviceName = "";
		[Normalised, DisplayName("Device Name"), DescriptionAttribute("Name of the device that logged the event"), ImageName("Device")]
		public string DeviceName
		{
			get { return deviceName; }
			set { deviceName = value; }
		}

		/// <summary>
		/// This field has no initialiser, so it reads 0 until set. A record that was never given an
		/// index cannot be told apart from one for interface 0.
		/// </summary>
		private int snmpInterfaceIndex;
		[Message, DisplayName("snmp Interface Index"), DescriptionAttribute("The number associated with the snmp interface that was used"), ImageName("NetworkCard")]
		public int SnmpInterfaceIndex
		{
			get { return snmpInterfaceIndex; }
			set { snmpInterfaceIndex = value; }
		}
		/// <summary>
		/// AdminStatus and OperationalStatus are free text, not enumerations, so the status wording
		/// from the log is stored as given.
		/// </summary>
		private string adminStatus = "";
		[Basic, Normalised, DisplayName("Admin Status"), DescriptionAttribute("The status of the admin account."), ImageName("Success")]
		public string AdminStatus
		{
			get { return adminStatus; }
			set { adminStatus = value; }
		}
		private string operationalStatus = "";
		[Basic, Normalised, DisplayName("Operational Status"), DescriptionAttribute("The operational status."), ImageName("Success")]
		public string OperationalStatus
		{
			get { return operationalStatus; }
			set { operationalStatus = value; }
		}
		/// <summary>
		/// InterfaceName and SnmpInterfaceIndex are separate fields, and nothing here keeps them
		/// consistent with each other.
		/// </summary>
		private string interfaceName = "";
		[Basic, Normalised, DescriptionAttribute("The name of the interface that was used"), ImageName("NetworkCard")]
		public string InterfaceName
		{
			get { return interfaceName; }
			set { interfaceName = value; }
		}
		public JuniperJunOSTrafficLogSNMPSchema()
		{
		}

		public override Object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
