/*
 * Records a login session on a Cisco VPN concentrator: client address, group, session type, bytes
 * each way, duration and reason, on top of the base concentrator fields. The FallbackSummary
 * attribute names User and ClientIP.ToString as the parts of a combined user-and-source value.
 * Properties only store and return their fields.
 */
using System;
using System.Xml.Serialization;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("Cisco VPN Concentrator Login")]
	[ImageName("User")]
	[FallbackSummary("User", "Combination of User and Source", new string[] {"[User]", "[ClientIP.ToString]"}, typeof(string), "User")]
	public class CiscoVPNConcentratorLogSchema : CiscoVPNConcentratorBaseSchema, ICiscoSchema, ICloneable
	{
		// Starts null, unlike the IPHelper.Blank default in CiscoVPNConcentratorSchema, so code
		// reading ClientIP here must allow for null.
		private IPAddress clientIP = null;
		private string group = "";
		private string sessionType = "";
		private long bytesSent = 0;
		private long bytesRcvd = 0;
		private TimeSpan duration = TimeSpan.Zero;
		private string reason = "";

		public CiscoVPNConcentratorLogSchema() {}

		public override object  Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#region Public properties

		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		public IPAddress ClientIP {
			get {
				return clientIP;
			}
			set {
				clientIP = value;
			}
		}	

		[Normalised]
		public string Group {
			get {
				return group;
			}
			set {
				group = value;
			}
		}

		[Normalised]
		[DisplayName("Session Type")]
		public string SessionType {
			get {
				return sessionType;
			}
			set {
				sessionType = value;
			}
		}

		// Carries no Summable attribute, unlike BytesSent, BytesRcvd and the firewall schema's
		// Duration.
		public TimeSpan Duration {
			get {
				return duration;
			}
			set {
				duration = value;
			}
		}

		[Summable]
		[ByteSize]
		[DisplayName("Bytes Sent")]
		public long BytesSent {
			get {
				return bytesSent;
			}
			set {
				bytesSent = value;
			}
		}	

		[Summable]
		[ByteSize]
		[DisplayName("Bytes Received")]
		public long BytesRcvd {
			get {
				return bytesRcvd;
			}
			set {
				bytesRcvd = value;
			}
		}

		[Normalised]
		public string Reason {
			get {
				return reason;
			}
			set {
				reason = value;
			}
		}

		#endregion
	}
}
