/*
 * Carries a Cisco ICMP echo signature event: a signature number, network protocol and source and
 * destination addresses. Unlike the properties, which just wrap fields, Clone builds a separate
 * object.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("Cisco ICMP_ECHO_SIG")]
	[Serializable]
	[FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
	public class CiscoICMPEchoSigSchema : CiscoMsgSchema, ICloneable
	{
		private long sig;
		private string netProto = "";
		private IPAddress sourceIP = IPHelper.Blank, destIP = IPHelper.Blank;
        
		// Clone(schema) runs first on the new object, then the four fields declared here are
		// copied over; a field added to this class must be copied here too, or clones keep its
		// default. The IPAddress values are copied by reference, so original and clone share the
		// same address objects.
		public override object Clone()
		{
			CiscoICMPEchoSigSchema schema = new CiscoICMPEchoSigSchema();
			Clone(schema);
			schema.sig = sig;
			schema.netProto = netProto;
			schema.sourceIP = sourceIP;
			schema.destIP = destIP;
			return schema;
		}

		[Basic]
		public long Sig
		{
			get { return sig; }
			set { sig = value; }
		}
		
		[DisplayName("Network Protocol")]
		[Normalised]
		[ImageName("Protocol")]
		[Basic]
		[Description("The protocol used over the network to transfer the data.")]
		public string NetProto
		{
			get { return netProto; }
			set { netProto = value; }
		}

		[DisplayName("Source")]
		[Basic]
		[ImageName("Computer")]
		[Description("This is the IP address of the client (remote host) which made the request to the server.")]
		public IPAddress SourceIP
		{
			get { return sourceIP; }
			set { sourceIP = value; }
		}

		[DisplayName("Destination")]
		[Basic]
		[ImageName("Computer")]
		[Description("The network IP address for the remote computer that provides service to the current connection.")]
		public IPAddress DestIP
		{
			get { return destIP; }
			set { destIP = value; }
		}
	}
}
