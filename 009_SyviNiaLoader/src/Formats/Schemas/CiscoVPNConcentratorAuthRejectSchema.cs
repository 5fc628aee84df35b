/*
 * Records a rejected authentication from a Cisco VPN concentrator, adding a rejection reason,
 * server, domain and an integer handle to the shared fields of CiscoVPNConcentratorBaseSchema.
 * Each property just stores and returns its field.
 */
using System;
using System.Xml.Serialization;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("Cisco VPN Concentrator Authentication Rejected")]
	[ImageName("User")]
	public class CiscoVPNConcentratorAuthRejectSchema : CiscoVPNConcentratorBaseSchema
	{
		/// <summary>
		/// Handle starts at 0 and the strings start empty, so an unset field reads as 0 or "",
		/// never null, until a setter stores null.
		/// </summary>
		int	handle = 0;
		string	reason = "";
		string	server = "";
		string	domain = "";
		
		/// <summary>
		/// Default Constructor
		/// </summary>
		public CiscoVPNConcentratorAuthRejectSchema() {}

		#region ICloneable Members

		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		#region Public properties

		[Normalised]
		[DisplayName("Reason"), ImageName("Message")]
		public string Reason {
			get {
				return reason;
			}
			set {
				reason = value;
			}
		}	

		[Normalised]
		[DisplayName("Server")]
		[ImageName("Server")]
		public string Server {
			get {
				return server;
			}
			set {
				server = value;
			}
		}	

		[Normalised]
		[DisplayName("Domain")]
		[ImageName("Network")]
		[Description("The domain the source computer belongs to.")]
		public string Domain {
			get {
				return domain;
			}
			set {
				domain = value;
			}
		}

		[Message]
		[DisplayName("Handle")]
		public int Handle {
			get {
				return handle;
			}
			set {
				handle = value;
			}
		}

		#endregion
	}
}
