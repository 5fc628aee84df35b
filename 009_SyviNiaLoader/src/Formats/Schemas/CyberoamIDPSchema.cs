/*
 * Holds one Cyberoam intrusion detection and prevention log record on top of CyberoamBaseSchema.
 * It has int fields for ICMP type and code, policy and signature IDs and rule priority, and string
 * fields for names, messages and classification. Each property reads or writes one private field
 * without conversion or checks, and no property depends on another.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable, DisplayName( "Cyberoam UTM IDP" )]
	public class CyberoamIDPSchema : CyberoamBaseSchema
	{
		/// <summary>
		/// The int fields start at 0 and the string fields at "". An unset ID or priority therefore
		/// reads back as 0, the same as a value that was set to zero.
		/// </summary>
		private int     icmpType = 0;
		private int     icmpCode = 0;
		private int     idpPolicyID = 0;
		private string  idpPolicyName = "";
		private int     signatureID = 0;
		private string  signatureMsg = "";
		private string  classification = "";
		private int     rulePriority = 0;

		public CyberoamIDPSchema() : base()
		{
		}

		[ Basic, DisplayName( "ICMP Type" ), ImageName( "ProtocolSite" ), Description( "ICMP type of the ICMP traffic." ) ]
		public int IcmpType
		{
			get{ return this.icmpType; }
			set{ this.icmpType = value; }
		}

		[ Basic, DisplayName( "ICMP Code" ), ImageName( "ProtocolSite" ), Description( "ICMP code of the ICMP traffic." ) ]
		public int IcmpCode
		{
			get{ return this.icmpCode; }
			set{ this.icmpCode = value; }
		}

		/// <summary>
		/// The policy ID and IdpPolicyName are stored separately. Setting one does not look up or
		/// change the other.
		/// </summary>
		[ DisplayName( "IDP Policy ID" ), ImageName( "Policy" ), Description( "IDP policy ID which is applied on the traffic." ) ]
		public int IdpPolicyID
		{
			get{ return this.idpPolicyID; }
			set{ this.idpPolicyID = value; }
		}

		[ Basic, Normalised, DisplayName( "IDP Policy Name" ), ImageName( "Policy" ), Description( "IDP policy name which is applied on the traffic." ) ]
		public string IdpPolicyName
		{
			get{ return this.idpPolicyName; }
			set{ this.idpPolicyName = value; }
		}

		[ DisplayName( "Signature ID" ), ImageName( "Id" ), Description( "The Signature ID of the hit" ) ]
		public int SignatureID
		{
			get{ return this.signatureID; }
			set{ this.signatureID = value; }
		}

		[ Normalised, DisplayName( "Signature Message" ), ImageName( "Message" ), Description( "The message associated with the signature" ) ]
		public string SignatureMsg
		{
			get{ return this.signatureMsg; }
			set{ this.signatureMsg = value; }
		}

		[ Basic, Normalised, DisplayName( "Signature Classification" ), ImageName( "Category" ), Description( "What classification the signature was given" ) ]
		public string Classification
		{
			get{ return this.classification; }
			set{ this.classification = value; }
		}

		/// <summary>
		/// Stored as any int, including negative values. No range is checked and no ordering is
		/// applied here.
		/// </summary>
		[ Basic, DisplayName( "Rule Priority" ), ImageName( "Severity" ), Description( "Priority of IDP policy." ) ]
		public int RulePriority
		{
			get{ return this.rulePriority; }
			set{ this.rulePriority = value; }
		}
	}
}
