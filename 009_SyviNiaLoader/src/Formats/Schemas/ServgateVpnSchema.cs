/*
 * Extends MessageSchema for VPN log entries: user, VPN name, event type, phase, peer gateway and
 * the inbound and outbound SPI values, with ID, firewall, priority and log category. Every
 * property stores and returns its field unchanged, and every string starts empty.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Loader.Properties;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Provides a schema for the VPN log type of Service Gateway 4.5.
	/// </summary>
	[Serializable, DisplayName("SGOS v4.5 VPN")]
	public class ServgateVpnSchema : MessageSchema
	{
		private string id = "";
		private string firewall = "";
		private int priority;
		private string user = "";
		private string vpn = "";
		private string type = "";
		private string phase = "";
		private string peerGateway = "";
		private string inSpi = "";
		private string outSpi = "";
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

		[Basic, Normalised, DisplayName("Username"), ImageName("User")]
		public string User
		{
			get { return user; }
			set { user = value; }
		}

		[Basic, Normalised, DisplayName("VPN"), ImageName("Network")]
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

		[Basic, Normalised, ImageName("Action")]
		public string Phase
		{
			get { return phase; }
			set { phase = value; }
		}

		/// <summary>
		/// PeerGateway is kept as a string, not an IPAddress, so whatever text the source gives is
		/// stored without being parsed as an address.
		/// </summary>
		[Basic, DisplayName("Peer Gateway"), ImageName("Server")]
		public string PeerGateway
		{
			get { return peerGateway; }
			set { peerGateway = value; }
		}

		[DisplayName("Log Category"), ImageName("Category")]
		public int LogCategory
		{
			get { return logCategory; }
			set { logCategory = value; }
		}

		/// <summary>
		/// InSpi and OutSpi are the only properties here marked Ignore, and both share the
		/// normalisation key "SPI".
		/// </summary>
		[Ignore, Normalised("SPI"), DisplayName("SPI In")]
		public string InSpi
		{
			get { return inSpi; }
			set { inSpi = value; }
		}

		[Ignore, Normalised("SPI"), DisplayName("SPI Out")]
		public string OutSpi
		{
			get { return outSpi; }
			set { outSpi = value; }
		}
	}
}
