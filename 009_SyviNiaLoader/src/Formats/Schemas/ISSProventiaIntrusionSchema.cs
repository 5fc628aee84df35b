using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// This is a schema that describes the ISS Proventia Intrusion Prevention messages.
	/// </summary>
	[global::System.Serializable]
	[DisplayName("ISS Proventia Intrusion Prevention")]
	public class ISSProventiaIntrusionSchema : NetworkSchema
	{
		#region Fields
		/// <summary>
		/// Protocol here is free text, while IPProtocol further down is the numeric IP protocol.
		/// Both are kept, so a mapping must fill each one on its own.
		/// </summary>
		private string protocol = "";
		private string ethernetType = "";
		private int ipProtocol;
		private bool userDefined;
		private bool blocked;
		/// <summary>
		/// Each endpoint gets its own IPEndPoint instance, starting at IPHelper.Blank port 0, so
		/// the victim and intruder are never null and never share one object.
		/// </summary>
		private IPEndPoint victimIPPort = new IPEndPoint(IPHelper.Blank, 0);
		private IPEndPoint intruderIPPort = new IPEndPoint(IPHelper.Blank, 0);
		/// <summary>
		/// Count is the only Summable field here, so totals in reports add up this value and not
		/// the number of records.
		/// </summary>
		private int count;
		private string login = "";
		/// <summary>
		/// EventInfoCount is not marked Summable, so it is shown per record and never added up.
		/// </summary>
		private int eventInfoCount;
		private string type = "";
		/// <summary>
		/// Priority is a Normalised string in this schema, unlike the int Priority in the other
		/// Proventia schemas.
		/// </summary>
		private string priority = "";
		private int issueID;
		private string name = "";
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor, sets fields to default values
		/// </summary>
		public ISSProventiaIntrusionSchema()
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
		/// Gets or sets the protocol the traffic took place on
		/// </summary>
		[Basic(), Normalised(), ImageName("Protocol"), Description("The protocol the traffic was logged on")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		/// <summary>
		/// Gets or sets the ethernet type 
		/// </summary>
		[Normalised(), DisplayName("Ethernet Type"), ImageName("NetworkCard")]
		public string EthernetType
		{
			get { return ethernetType; }
			set { ethernetType = value; }
		}

		/// <summary>
		/// Gets or sets the IP protocol
		/// </summary>
		[Basic(),DisplayName("IP Protocol"), ImageName("ProtocolSite"), Description("The IP protocol used.")]
		public int IPProtocol
		{
			get { return ipProtocol; }
			set { ipProtocol = value; }
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the event was user defined 
		/// </summary>
		[DisplayName("User Defined"), ImageName("Flag")]
		public bool UserDefined
		{
			get { return userDefined; }
			set { userDefined = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the event was blocked 
		/// </summary>
		[DisplayName("Blocked"), ImageName("Flag")]
		public bool Blocked
		{
			get { return blocked; }
			set { blocked = value; }
		}

		/// <summary>
		/// Gets or sets the victim IP and port
		/// </summary>
		[Basic(), DisplayName("Victim"), ImageName("Device")]
		public IPEndPoint VictimIPPort
		{
			get { return victimIPPort; }
			set { victimIPPort = value; }
		}

		/// <summary>
		/// Gets or sets the intruder IP and port
		/// </summary>
		[Basic(), DisplayName("Intruder"), ImageName("Computer")]
		public IPEndPoint IntruderIPPort
		{
			get { return intruderIPPort; }
			set { intruderIPPort = value; }
		}
		
		/// <summary>
		/// Gets or sets the count
		/// </summary>
		[Summable(), DisplayName("Count"), ImageNameAttribute("Version")]
		public int Count
		{
			get { return count; }
			set { count = value; }
		}

		/// <summary>
		/// Gets or sets the login details
		/// </summary>
		[DisplayName("Login"), ImageNameAttribute("User")]
		public string Login
		{
			get { return login; }
			set { login = value; }
		}

		/// <summary>
		/// Gets or sets the event info count
		/// </summary>
		[DisplayName("Event Info Count"), ImageNameAttribute("Version")]
		public int EventInfoCount
		{
			get { return eventInfoCount; }
			set { eventInfoCount = value; }
		}

		/// <summary>
		/// Gets or sets the type of the event 
		/// </summary>
		[DisplayName("Type"), ImageName("Event")]
		public string Type
		{
			get { return type; }
			set { type = value; }
		}

		/// <summary>
		/// Gets or sets the priority 
		/// </summary>
		[Normalised(), DisplayName("Priority"), ImageNameAttribute("Priority")]
		public string Priority
		{
			get { return priority; }
			set { priority = value; }
		}

		/// <summary>
		/// Gets or sets the issue ID
		/// </summary>
		[DisplayName("IssueID"), ImageNameAttribute("Id")]
		public int IssueID
		{
			get { return issueID; }
			set { issueID = value; }
		}
		
		/// <summary>
		/// Gets or sets the name of the type of event
		/// </summary>
		[Normalised(), DisplayName("Name"), ImageName("Event")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		#endregion
	}
}
