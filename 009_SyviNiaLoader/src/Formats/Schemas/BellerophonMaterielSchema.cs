/*
 * Holds one machine's inventory record as plain field-backed properties: identity strings (name,
 * OS, agent and BIOS versions, CPU, network card, file system), an IP address, five boolean flags
 * for remote control, scan, virus, intrusion and trojan, and long values for RAM and disk. Getters
 * return exactly what the setters stored, with no validation or conversion. Because the class is
 * marked Serializable, runtime serialization works on the private fields, so renaming or retyping
 * a field changes the serialized form. The DisplayName labels are French strings.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Loader.Properties;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Provides a schema for Bellerophon Materiel inventory records.
	/// </summary>
	[Serializable, DisplayName("Bellerophon Materiel")]
	public class BellerophonMaterielSchema : BaseSchema
	{
		/// <summary>
		/// String fields start as empty strings, so a value never set reads back as "" rather than
		/// null; a null can still be stored through any setter, since none checks its input.
		/// </summary>
		private string name = "";
		private System.Net.IPAddress ipAddress = IPHelper.Blank;
		private string os = "";
		private string agentVersion = "";
		private string biosVersion = "";
		private string cpu = "";
		private string networkDevice = "";
		/// <summary>
		/// The five flags default to false, and the long sizes below default to 0, until a setter
		/// runs.
		/// </summary>
		private bool remoteControl;
		private bool scan;
		private bool virus;
		private bool intrusion;
		private bool trojan;
		private long ram;
		private string fileSystem = "";
		private long diskCapacity;
		private long diskFree;
		private long diskSeries;

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		[DisplayName("Remote-Ctrl")]
		public bool RemoteControl
		{
			get { return remoteControl; }
			set { remoteControl = value; }
		}

		[Normalised, DisplayName("Nom")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		[Basic, DisplayName("Adresse IP"), ImageName("Computer")]
		public System.Net.IPAddress IPAddress
		{
			get { return ipAddress; }
			set { ipAddress = value; }
		}

		[Normalised, DisplayName("OS"), ImageName("OS")]
		public string OS
		{
			get { return os; }
			set { os = value; }
		}

		[Basic, DisplayName("Scan"), ImageName("IDP")]
		public bool Scan
		{
			get { return scan; }
			set { scan = value; }
		}

		[Basic, DisplayName("Virus"), ImageName("Infection")]
		public bool Virus
		{
			get { return virus; }
			set { virus = value; }
		}

		[Basic, DisplayName("Intrusion"), ImageName("IDP")]
		public bool Intrusion
		{
			get { return intrusion; }
			set { intrusion = value; }
		}

		[Basic, DisplayName("Troyen"), ImageName("Infection")]
		public bool Trojan
		{
			get { return trojan; }
			set { trojan = value; }
		}

		[Normalised, DisplayName("N° version agent"), ImageName("Version")]
		public string AgentVersion
		{
			get { return agentVersion; }
			set { agentVersion = value; }
		}

		[Normalised, DisplayName("Version Bios"), ImageName("Version")]
		public string BiosVersion
		{
			get { return biosVersion; }
			set { biosVersion = value; }
		}

		[Normalised, DisplayName("CPU"), ImageName("Processor")]
		public string CPU
		{
			get { return cpu; }
			set { cpu = value; }
		}

		/// <summary>
		/// RAM, DiskCapacity and DiskFree carry ByteSize and Summable; each setter stores the long
		/// as given, with no unit conversion or range check, so a negative value is kept as is.
		/// </summary>
		[ByteSize, Summable, DisplayName("RAM"), ImageName("Processor")]
		public long RAM
		{
			get { return ram; }
			set { ram = value; }
		}

		[Normalised, DisplayName("Carte réseau"), ImageName("Device")]
		public string NetworkDevice
		{
			get { return networkDevice; }
			set { networkDevice = value; }
		}

		[ByteSize, Summable, DisplayName("Capacité du disque")]
		public long DiskCapacity
		{
			get { return diskCapacity; }
			set { diskCapacity = value; }
		}

		[ByteSize, Summable, DisplayName("Espace libre du disque"), ImageName("Version")]
		public long DiskFree
		{
			get { return diskFree; }
			set { diskFree = value; }
		}

		/// <summary>
		/// DiskSeries carries Summable but not ByteSize, unlike the other disk values.
		/// </summary>
		[Summable, DisplayName("N° serie du disque")]
		public long DiskSeries
		{
			get { return diskSeries; }
			set { diskSeries = value; }
		}

		/// <summary>
		/// FileSystem carries neither Normalised nor Basic, only its label and image name.
		/// </summary>
		[DisplayName("Système de fichier"), ImageName("FolderNetwork")]
		public string FileSystem
		{
			get { return fileSystem; }
			set { fileSystem = value; }
		}
	}
}
