/*
 * Base record for the Cisco VPN concentrator schemas in this set, which the authentication-reject,
 * login and general concentrator records all extend. It adds integer Severity, Auth and RPT values
 * and an ExternalIP to UserSchema, each a plain stored property.
 */
using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	public class CiscoVPNConcentratorBaseSchema : UserSchema, ICiscoSchema, ICloneable
	{
		/// <summary>
		/// Severity is an int here, while the firewall schema keeps its Severity as a string.
		/// </summary>
		private int severity = 0;
		private int auth = 0;
		private int rpt = 0;
		private IPAddress externalIP = IPHelper.Blank;

		

		public CiscoVPNConcentratorBaseSchema() {}

		#region Public properties
		
		[DisplayName("Severity")]
		public int Severity {
			get {
				return severity;
			}
			set {
				severity = value;
			}
		}

		[DisplayName("Auth")]
		public int Auth {
			get {
				return auth;
			}
			set {
				auth = value;
			}
		}

		[Message]
		[DisplayName("RPT")]
		public int RPT {
			get {
				return rpt;
			}
			set {
				rpt = value;
			}
		}

		[DisplayName("External IP")]
		public IPAddress ExternalIP {
			get {
				return externalIP;
			}
			set {
				externalIP = value;
			}
		}

		#endregion

		#region ICloneable Members

		public override object  Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
	}
}
