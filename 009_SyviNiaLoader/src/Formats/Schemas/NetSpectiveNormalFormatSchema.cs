/*
 * Holds one parsed web-filter log record as typed fields on top of WebSchema, with attributes that
 * tell the loader how to label, group and normalise each field. The fallback summary combines the
 * User member and the text of ClientIP into one user key. Clone lets the base class copy its own
 * state first and then copies the seven fields declared here. A new field must be added both to
 * the field list and to Clone, or copies will come back with its default value.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("NetSpective Normal")]
	[Serializable]
	[FallbackSummary(
		 "User",
		 "Combination of Username and Source IP",
		 new string[] { "[User]", "[ClientIP.ToString]" },
		 typeof(String),
		 "User")]
	public class NetSpectiveNormalFormatSchema : WebSchema, ICloneable
	{
		string sysName = "";
		string sysType = "";
		string clientGroup = "";
		// Defaults to IPHelper.Blank instead of null, so the [ClientIP.ToString] part of the
		// fallback summary has an object to call on even when no address was parsed.
		IPAddress clientIP = IPHelper.Blank;
		string protocol = "";
		// Stored as a number: per the property's description, 1 means blocked and 0 allowed, so a
		// record whose action was never set reads as allowed.
		int action = 0;
		string category = "";

		[ImageName("Device")]
		[Normalised][DisplayName("System Name")]
		[Description("The name of the device logging the traffic")]
		public string SysName
		{
			get{ return sysName; }
			set{ sysName = value; }
		}
		[ImageName("Device")]
		[Normalised]
		[DisplayName("System Type")]
		[Description("The type of logging device responsible for the network")]
		public string SysType
		{
			get { return sysType; }
			set{ sysType = value; }
		}
		[ImageName("Management")]
		[Normalised][DisplayName("Client Group")]
		[Description("The group which the clients belonged too")]
		public string ClientGroup
		{
			get{ return clientGroup; }
			set{ clientGroup = value; }
		}
		[ImageName("Computer")]
		[Basic][DisplayName("Source")]
		[Description("The IP address of the client responsible for requesting the data")]
		public IPAddress ClientIP
		{
			get{ return clientIP; }
			set{ clientIP = value; }
		}

		[Description("The protocol the data was transmitting on tot he client")]
		[ImageName("Protocol")]
		[Basic][Normalised]
		[DisplayName("Protocol")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		[Description("The action performed on the logged traffic [Blocked = 1, Allowed = 0]")]
		[ImageName("Action")]
		[Basic]
		[Normalised][DisplayName("Action")]
		public int Action
		{
			get { return action; }
			set{ action = value; }
		}

		[Description("The category assigned by the NetSpective device for the logged traffic")]
		[ImageName("Category")]
		[Basic][Normalised]
		[DisplayName("Category")]
		public string Category
		{
			get { return category; }
			set { category = value; }
		}
	
		public NetSpectiveNormalFormatSchema()
		{
		}

		public override object Clone()
		{
			NetSpectiveNormalFormatSchema schema = new NetSpectiveNormalFormatSchema();		

			// The base class copies its own fields into the new instance first; the assignments
			// below add only the fields declared in this class.
			Clone(schema);

			schema.sysName = sysName;
			schema.sysType = sysType;
			schema.clientGroup = clientGroup;
			// Assigns the same IPAddress reference rather than building a new address object.
			schema.clientIP = clientIP;
			schema.protocol = protocol;
			schema.action = action;
			schema.category = category;

			return schema;
		}
	}
}
