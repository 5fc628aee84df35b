/*
 * Holds one access-report record in the Juniper WELF SRC-2 format as a WebSchema record. It covers
 * the ID and priority, the firewall, source and destination addresses, the VPN, realm and user
 * roles, the protocol, destination name, connection type and operation, the result and user agent,
 * the byte counts, the duration and the closing message. Each member is a plain property over a
 * field with a default. Defaults differ by field: the firewall address starts as IPAddress.Any,
 * other addresses as IPHelper.Blank, the duration as TimeSpan.MinValue, and the roles as a
 * one-element array.
 */
using System;
using System.Data.OleDb;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The summary pairs User with SourceIP.ToString by name. Renaming SourceIP needs this string
	/// updated, since the compiler does not check it.
	/// </summary>
	[DisplayName("Juniper WELF SRC-2 Access Report"), FallbackSummary("User", "Combination of User and Source IP", new string[] { "[User]", "[SourceIP.ToString]" }, typeof(string), "User")]
	[Serializable]
	public class JuniperWELFSRC2AccessReportSchema : WebSchema
	{
		public JuniperWELFSRC2AccessReportSchema() 
		{
		}

		private string id = "";
		[Normalised, DisplayName("ID"), ImageName("Id"), DescriptionAttribute("Identifier of data location.")]
		public string Id
		{
			get { return id; }
			set { id = value; }
		}

		// Priority has no initialiser and reads 0 until set.
		private int priority;
		[Message, DisplayName("Priority"), ImageName("Severity"), DescriptionAttribute("Priority level of the access data.")]
		public int Priority
		{
			get { return priority; }
			set { priority = value; }
		}

		private IPAddress firewall = IPAddress.Any;
		[DisplayName("firewall IP"), ImageName("Server"), DescriptionAttribute("The firewall IP address.")]
		public IPAddress Firewall
		{
			get { return firewall; }
			set { firewall = value; }
		}

		private string vPN = "";
		[Normalised, DisplayName("VPN"), ImageName("Network"), DescriptionAttribute("virtual private network used.")]
		public string VPN
		{
			get { return vPN; }
			set { vPN = value; }
		}

		private string realm = "";
		[Normalised, DisplayName("Realm"), DescriptionAttribute("Authentication realm"), ImageName("Operation")]
		public string Realm
		{
			get { return realm; }
			set { realm = value; }
		}

		// The default is an array holding one empty string, not an empty array, so
		// UserRoles.Length is 1 on a fresh record. Code counting roles must allow for that entry.
		private string[] userRoles = new string[]{""};
		[Normalised, DisplayName("User Roles"), DescriptionAttribute("Roles assigned to user at the time of the event"), ImageName("Rule")]
		public string[] UserRoles
		{
			get { return userRoles; }
			set { userRoles = value; }
		}

		private string protocol = "";
		[Basic, Normalised, DescriptionAttribute("The protocol used to transfer data."), ImageName("Protocol")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		private IPAddress sourceIP = IPHelper.Blank;
		[Basic, DisplayName("Source"), DescriptionAttribute("IP of the machine that made the request"), ImageName("Computer")]
		public IPAddress SourceIP
		{
			get { return sourceIP; }
			set { sourceIP = value; }
		}

		private IPAddress destinationIP = IPHelper.Blank;
		[Basic, DisplayName("Destination"), DescriptionAttribute("IP of the destination machine"), ImageName("Computer")]
		public IPAddress DestinationIP
		{
			get { return destinationIP; }
			set { destinationIP = value; }
		}

		// Normalised here takes a name argument, unlike the other uses in these schemas.
		private string dstname = "";
		[Basic, Normalised("Destination name"), DisplayName("Destination Name"), ImageName("Computer"), DescriptionAttribute("The resolved name of the destination.")]
		public string Dstname
		{
			get { return dstname; }
			set { dstname = value; }
		}

		private string type = "";
		[Normalised, DisplayName("Type"), ImageName("Event"), DescriptionAttribute("Type of connection used.")]
		public string Type
		{
			get { return type; }
			set { type = value; }
		}

		// Op is shown as "HTTP Method" although its field and property are named Op.
		private string op = "";
		[Basic, Normalised, DisplayName("HTTP Method"), ImageName("HTTPMethod"), DescriptionAttribute("Type of operation used.")]
		public string Op
		{
			get { return op; }
			set { op = value; }
		}

		private string result = "";
		[Normalised, DisplayName("Result"), ImageName("Message"), DescriptionAttribute("The result of the data transaction.")]
		public string Result
		{
			get { return result; }
			set { result = value; }
		}

		private string agent = "";
		[Normalised, DisplayName("User Agent"), ImageName("Agent"), DescriptionAttribute("This shows the agent (usually the browser) for incoming or outgoing Web records")]
		public string Agent
		{
			get { return agent; }
			set { agent = value; }
		}

		// Rcvd and Sent are long byte counts, so totals past int.MaxValue (2,147,483,647) still
		// fit.
		private long rcvd;
		[Summable, Basic, ByteSize]
		public long Rcvd
		{
			get { return rcvd; }
			set { rcvd = value; }
		}

		private long sent;
		[Summable, Basic, ByteSize]
		public long Sent
		{
			get { return sent; }
			set { sent = value; }
		}
		
		// Duration starts at TimeSpan.MinValue rather than zero as in the RT_FLOW schema. An unset
		// duration therefore reads as a large negative span, not as empty.
		private TimeSpan duration = TimeSpan.MinValue;
		[Summable, Basic]
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		private string message = "";
		[Message, DisplayName("Message"), ImageName("Message"), DescriptionAttribute("Message logged at time of session close")]
		public string Message
		{
			get { return message; }
			set { message = value; }
		}

		public override Object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
