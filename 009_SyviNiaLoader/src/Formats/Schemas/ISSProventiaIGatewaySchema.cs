using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// This is a schema that describes the ISS Proventia IGateway messages.
	/// </summary>
	[global::System.Serializable]
	[DisplayName("ISS Proventia IGateway")]
	public class ISSProventiaIGatewaySchema : NetworkSchema
	{
		#region Fields
		/// <summary>
		/// String fields start as "" rather than null, so a record with fields the log line never
		/// set still shows blanks in reports. Int fields start at 0.
		/// </summary>
		private string id = "";
		private string fw = "";
		/// <summary>
		/// Priority is an int in this schema, while the intrusion schema stores it as a string, so
		/// the two cannot be grouped or compared as one column.
		/// </summary>
		private int priority;
		/// <summary>
		/// This is the numeric IP protocol. It shares the "IP Protocol" display name and
		/// description with the intrusion schema's int field.
		/// </summary>
		private int protocol;
		private string message = "";
		private int mid;
		private int mtp;
		private int ruleID;
		private int ruleOrder;
		/// <summary>
		/// The rule GUID is kept as text, and only its string form is grouped on.
		/// </summary>
		private string ruleGuid = "";
		private string agent = "";
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor, sets fields to default values
		/// </summary>
		public ISSProventiaIGatewaySchema()
		{
		}
		#endregion

		#region Overloaded methods
		/// <summary>
		/// Clones this schema
		/// </summary>
		/// <returns>ICloneable </returns>
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}	
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the ID of the Proventia server
		/// </summary>
		[Normalised(), DisplayName("ID"), ImageNameAttribute("Id")]
		public string ID
		{
			get { return id; }
			set { id = value; }
		}

		/// <summary>
		/// Gets or sets the name of the firewall
		/// </summary>
		[Normalised(), DisplayName("Firewall"), ImageNameAttribute("Server")]
		public string FW
		{
			get { return fw; }
			set { fw = value; }
		}

		/// <summary>
		/// Gets or sets the priority (severity) of the event
		/// </summary>
		[DisplayName("Priority"), ImageNameAttribute("Priority")]
		public int Priority
		{
			get { return priority; }
			set { priority = value; }
		}

		/// <summary>
		/// Gets or sets the IP protocol
		/// </summary>
		[Basic(),DisplayName("IP Protocol"), ImageName("ProtocolSite"), Description("The IP protocol used.")]
		public int Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		/// <summary>
		/// Gets or sets the Message ID
		/// </summary>
		[DisplayName("MID"), ImageNameAttribute("Id")]
		public int Mid
		{
			get { return mid; }
			set { mid = value; }
		}

		/// <summary>
		/// Gets or sets the MTP value
		/// </summary>
		[DisplayName("MTP")]
		public int Mtp
		{
			get { return mtp; }
			set { mtp = value; }
		}

		/// <summary>
		/// Gets or sets the message text of the event 
		/// </summary>
		[Message(), DisplayName("Message"), ImageName("Message")]
		public string Message
		{
			get { return message; }
			set { message = value; }
		}

		/// <summary>
		/// Gets or sets the rule ID that was triggered
		/// </summary>
		[DisplayName("Rule ID"), ImageNameAttribute("Id")]
		public int RuleID
		{
			get { return ruleID; }
			set { ruleID = value; }
		}

		/// <summary>
		/// Gets or sets the rule order
		/// </summary>
		[DisplayName("Rule Order"), ImageNameAttribute("Version")]
		public int RuleOrder
		{
			get { return ruleOrder; }
			set { ruleOrder = value; }
		}

		/// <summary>
		/// Gets or sets the rule GUID that was triggered
		/// </summary>
		[Normalised(), DisplayName("Rule GUID"), ImageNameAttribute("Rule")]
		public string RuleGuid
		{
			get { return ruleGuid; }
			set { ruleGuid = value; }
		}

	
		/// <summary>
		/// Gets or sets the agent name
		/// </summary>
		[Normalised(), DisplayName("Agent"), ImageNameAttribute("Agent")]
		public string Agent
		{
			get { return agent; }
			set { agent = value; }
		}		
		#endregion
	}
}
