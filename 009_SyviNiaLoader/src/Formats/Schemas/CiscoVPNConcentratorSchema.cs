/*
 * Records a Cisco VPN concentrator tunnel event, extending the base concentrator fields with three
 * groups: the client (address, group, client type and version, session type), a remote proxy and a
 * local proxy, each proxy with address, subnet mask, protocol and port, plus a security
 * association string and inbound and outbound SPI strings. Every property is a plain get/set over
 * its field with no parsing or range checks. Addresses default to IPHelper.Blank, numbers to 0 and
 * strings to empty, so no field is null until a setter stores null. The FallbackSummary attribute
 * names User and ClientIP.ToString as the parts of its combined user-and-source value.
 */
using System;
using System.Xml.Serialization;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("Cisco VPN Concentrator")]
	[ImageName("Network")]
	[FallbackSummary("User", "Combination of User and Source", new string[] {"[User]", "[ClientIP.ToString]"}, typeof(string), "User")]
	public class CiscoVPNConcentratorSchema : CiscoVPNConcentratorBaseSchema, ICiscoSchema, ICloneable
	{
		// Client properties
		IPAddress   clientIP = IPHelper.Blank;

		string	group = "";
		string	clientType = "";
		string  clientAppVersion = "";
		string  sessionType = "";

		// Remote proxy properties
		IPAddress	remoteProxyIP = IPHelper.Blank;
		// The mask is kept as an IPAddress, not a prefix length, so a /24 network is held as
		// 255.255.255.0.
		IPAddress	remoteProxySubnetMask = IPHelper.Blank;

		// Protocol and port are plain ints with no range check; 0 is both the default and what an
		// unset value reads as.
		int	remoteProxyProtocol = 0;
		int	remoteProxyPort = 0;

		string  securityAssoc = "";

		// Local proxy properties
		IPAddress	localProxyIP = IPHelper.Blank;
		IPAddress	localProxySubnetMask = IPHelper.Blank;

		int	localProxyProtocol = 0;
		int	localProxyPort = 0;

		// Held as strings, so the SPI values stay in whatever text form the caller supplies and
		// are not converted to numbers.
		string  inboundSPI = "";
		string  outboundSPI = "";

		public CiscoVPNConcentratorSchema() {}

		#region ICloneable Members

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion

		#region Public properties
		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		public IPAddress ClientIP
		{
			get {
				return clientIP;
			}
			set {
				clientIP = value;
			}
		}
		[Normalised]
		public string Group
		{
			get {
				return group;
			}
			set {
				group = value;
			}
		}

		[Normalised]
		[DisplayName("Client Type")]
		public string ClientType
		{
			get {
				return clientType;
			}
			set {
				clientType = value;
			}
		}

		[Normalised]
		[DisplayName("Client Application Version")]
		public string ClientAppVersion
		{
			get {
				return clientAppVersion;
			}
			set {
				clientAppVersion = value;
			}
		}
		
		[Normalised]
		[DisplayName("Session Type")]
		public string SessionType
		{
			get {
				return sessionType;
			}
			set {
				sessionType = value;
			}
		}

		// Uses the full System.Net.IPAddress name, the same type as the IPAddress fields declared
		// under the using directive.
		[DisplayName("Remote Proxy IP")]
		public System.Net.IPAddress RemoteProxyIP
		{
			get {
				return remoteProxyIP;
			}
			set {
				remoteProxyIP = value;
			}
		}

		[DisplayName("Remote Proxy Subnet Mask")]
		public System.Net.IPAddress RemoteProxySubnetMask
		{
			get {
				return remoteProxySubnetMask;
			}
			set {
				remoteProxySubnetMask = value;
			}
		}

		[DisplayName("Remote Proxy Protocol")]
		public int RemoteProxyProtocol
		{
			get {
				return remoteProxyProtocol;
			}
			set {
				remoteProxyProtocol = value;
			}
		}

		[DisplayName("Remote Proxy Port")]
		public int RemoteProxyPort
		{
			get {
				return remoteProxyPort;
			}
			set {
				remoteProxyPort = value;
			}
		}

		[Normalised]
		[DisplayName("Security Association")]
		public string SecurityAssoc
		{
			get {
				return securityAssoc;
			}
			set {
				securityAssoc = value;
			}
		}

		[DisplayName("Local Proxy IP")]
		public System.Net.IPAddress LocalProxyIP
		{
			get {
				return localProxyIP;
			}
			set {
				localProxyIP = value;
			}
		}

		[DisplayName("Local Proxy Subnet Mask")]
		public System.Net.IPAddress LocalProxySubnetMask
		{
			get {
				return localProxySubnetMask;
			}
			set {
				localProxySubnetMask = value;
			}
		}

		[DisplayName("Local Proxy Protocol")]
		public int LocalProxyProtocol
		{
			get {
				return localProxyProtocol;
			}
			set {
				localProxyProtocol = value;
			}
		}

		[DisplayName("Local Proxy Port")]
		public int LocalProxyPort
		{
			get {
				return localProxyPort;
			}
			set {
				localProxyPort = value;
			}
		}

		[Message]
		[DisplayName("Inbound SPI")]
		public string InboundSPI
		{
			get {
				return inboundSPI;
			}
			set {
				inboundSPI = value;
			}
		}

		[Message]
		[DisplayName("Outbound SPI")]
		public string OutboundSPI
		{
			get {
				return outboundSPI;
			}
			set {
				outboundSPI = value;
			}
		}

		#endregion
	}
}
