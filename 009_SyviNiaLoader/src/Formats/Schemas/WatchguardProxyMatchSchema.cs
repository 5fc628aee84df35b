/*
 * Describes one Watchguard proxy match record as a serialisable object, adding many field groups
 * to WatchguardProxyLogSchema in a single class. These cover mail (sender, recipients, outgoing
 * message), DNS query details, HTTP details (method, header, content type, URL), file and virus
 * results, and intrusion-signature data. Any field a record does not supply keeps its initial
 * default. Clone makes a copy by passing a new instance to the base class first, then copying all
 * forty-four fields declared here, so that list has to grow along with the fields.
 */
using System;
using System.Text;
using System.Xml.Serialization;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The bracketed list matches the notify schema's except for the middle entry, [Sender], which
	/// names the Sender property declared in this class.
	/// </summary>
	[Serializable]
	[DisplayName("Watchguard Proxy Match XML")]
	[FallbackSummary("User", "Combination of Username, Sender, and Source", new string[] { "[Src_user]", "[Sender]", "[SrcIPPort.Address.ToString]" }, typeof(string), "User")]
	public class WatchguardProxyMatchSchema: WatchguardProxyLogSchema, ICloneable
	{
    	// String fields start as "" so an absent value reads as an empty string, not null.
    	private string virus = "";
		[Normalised, Basic, ImageName("Infection")]
		public string Virus
		{
			get { return virus; }
			set { virus = value; }
		}

		// The trailing underscore keeps the field apart from the setter's implicit value
		// parameter; a field named value would be hidden inside the setter, and value = value
		// would only reassign the parameter.
		private string value_ = "";
		[Normalised]
		public string Value
		{
			get { return value_; }
			set { value_ = value; }
		}

		// Url starts as WebAddress.None while Arg further down starts as WebAddress.Invalid, so an
		// unset Url and an unset Arg hold different markers.
		private WebAddress url = WebAddress.None;
		[Basic, Profilable, ImageName("Site")]
		public WebAddress Url
		{
			get { return url; }
			set { url = value; }
		}


		private string timeout = "";
		[Normalised]
		[ImageName("Hour")]
		public string Timeout
		{
			get { return timeout; }
			set { timeout = value; }
		}

		// Size is long, unlike the int byte counters in the HTTP request schema, so it can hold
		// sizes above 2,147,483,647.
		private long size;
		[Basic, ByteSize, Summable]
		public long Size
		{
			get { return size; }
			set { size = value; }
		}
		private string service = "";
		[Normalised]
		[DisplayName("Service")]
		[ImageName("ProtocolSite")]
		[Description("The protocol service used by the device that generated the traffic message. Common services for traffic messages include ICMP, TCP, and UDP.")]
		public string Service
		{
			get { return service; }
			set { service = value; }
		}

		// The [Sender] entry in the summary attribute above matches this property's name.
		private string sender = "";
		[Basic, Normalised]
		[ImageName("Sender")]
		public string Sender
		{
			get { return sender; }
			set { sender = value; }
		}


		private string scheme = "";
		[Normalised]
		[ImageName("Policy")]
		public string Scheme
		{
			get { return scheme; }
			set { scheme = value; }
		}

		// Response carries no attributes; like every int field in this class it reads 0 when
		// unset.
		private int response;
		public int Response
		{
			get { return response; }
			set { response = value; }
		}

		private string recipients = "";
		[Basic, Normalised]
		[ImageName("Recipient")]
		public string Recipients
		{
			get { return recipients; }
			set { recipients = value; }
		}

		private string question = "";
		[Normalised]
		[ImageName("Message")]
		public string Question
		{
			get { return question; }
			set { question = value; }
		}
		private string query_type = "";
		[Normalised]
		[DisplayName("Query type")]
		[ImageName("Event")]
		public string Query_type
		{
			get { return query_type; }
			set { query_type = value; }
		}

		private string query_opcode = "";
		[Normalised]
		[DisplayName("Query opcode")]
		public string Query_opcode
		{
			get { return query_opcode; }
			set { query_opcode = value; }
		}

		private string query_class = "";
		[Normalised]
		[DisplayName("Query class")]
		public string Query_class
		{
			get { return query_class; }
			set { query_class = value; }
		}

		private string outgoing_msg = "";
		[Basic, Normalised]
		[DisplayName("Outgoing message")]
		[ImageName("Message")]
		public string Outgoing_msg
		{
			get { return outgoing_msg; }
			set { outgoing_msg = value; }
		}

		private string op = "";
		[Normalised]
		[DisplayName("Operation")]
		[ImageName("Operation")]
		public string Op
		{
			get { return op; }
			set { op = value; }
		}

		private string new_address = "";
		[Normalised]
		[DisplayName("New address")]
		public string New_address
		{
			get { return new_address; }
			set { new_address = value; }
		}

		private string mime_error = "";
		[Normalised]
		[DisplayName("Mime error")]
		[ImageName("Error")]
		public string Mime_error
		{
			get { return mime_error; }
			set { mime_error = value; }
		}

		private string method = "";
		[Normalised]
		public string Method
		{
			get { return method; }
			set { method = value; }
		}

		// Line_length and Length are separate ints. Neither is computed from Line or from any
		// other field, so each holds only what is set on it.
		private int line_length;
		[DisplayName("Line length")]
		public int Line_length
		{
			get { return line_length; }
			set { line_length = value; }
		}

		private string line = "";
		[Normalised]
		[ImageName("Meesage")]
		public string Line
		{
			get { return line; }
			set { line = value; }
		}

		private int length;
		public int Length
		{
			get { return length; }
			set { length = value; }
		}

		private string keyword = "";
		[Normalised]
		[ImageName("SiteKeyword")]
		public string Keyword
		{
			get { return keyword; }
			set { keyword = value; }
		}

		private string hostname = "";
		[Basic, Normalised]
		[ImageName("Comuter")]
		public string Hostname
		{
			get { return hostname; }
			set { hostname = value; }
		}


		// Headers_size is likewise set on its own rather than measured from Header.
		private int headers_size;
		[DisplayName("Headers size")]
		public int Headers_size
		{
			get { return headers_size; }
			set { headers_size = value; }
		}

		private string header = "";
		[Normalised]
		public string Header
		{
			get { return header; }
			set { header = value; }
		}

		// Filename and File_name are two independent fields: setting one leaves the other
		// unchanged, and Clone copies both.
		private string filename = "";
		[Basic, Normalised]
		[ImageName("File")]
		public string Filename
		{
			get { return filename; }
			set { filename = value; }
		}


		private string file_name = "";
		[Basic, Normalised]
		[DisplayName("File name")]
		[ImageName("File")]
		public string File_name
		{
			get { return file_name; }
			set { file_name = value; }
		}

		// event is a C# keyword, so the field takes a different name from the Event property it
		// backs.
		private string matchEvent = "";
		[Normalised]
		[ImageName("Category")]
		public string Event
		{
			get { return matchEvent; }
			set { matchEvent = value; }
		}

		private string error = "";
		[Basic, Normalised]
		[ImageName("Error")]
		public string Error
		{
			get { return error; }
			set { error = value; }
		}

		private string encoding = "";
		[Normalised]
		public string Encoding
		{
			get { return encoding; }
			set { encoding = value; }
		}


		private string dstname = "";
		[Basic, Normalised]
		[DisplayName("Destination name")]
		[ImageName("Computer")]
		public string Dstname
		{
			get { return dstname; }
			set { dstname = value; }
		}


		private string domain = "";
		[Basic, Normalised]
		[ImageName("Network")]
		public string Domain
		{
			get { return domain; }
			set { domain = value; }
		}

		private string details = "";
		[Normalised]
		[ImageName("Message")]
		public string Details
		{
			get { return details; }
			set { details = value; }
		}

		private string content_type = "";
		[Normalised]
		[DisplayName("Content type")]
		[ImageName("MIMEObject")]
		public string Content_type
		{
			get { return content_type; }
			set { content_type = value; }
		}

		private string ips_msg = "";
		[Normalised]
		[DisplayName("IPS message")]
		[ImageName("Meesage")]
		public string Ips_msg
		{
			get { return ips_msg; }
			set { ips_msg = value; }
		}

		private int signature_id;
		[Normalised]
		[DisplayName("Signature Id")]
		[ImageName("Id")]
		public int Signature_id
		{
			get { return signature_id; }
			set { signature_id = value; }
		}

		private string signature_cat = "";
		[Normalised]
		[ImageName("Category")]
		public string Signature_cat
		{
			get { return signature_cat; }
			set { signature_cat = value; }
		}

		private string address = "";
		[Normalised]
		[ImageName("Computer")]
		public string Address
		{
			get { return address; }
			set { address = value; }
		}


		private WebAddress arg = WebAddress.Invalid;
		[Profilable, ImageName("Site")]
		public WebAddress Arg
		{
			get { return arg; }
			set { arg = value; }
		}

		private string authtype = "";
		[Normalised]
		[ImageName("AuthStatus")]
		public string Authtype
		{
			get { return authtype; }
			set { authtype = value; }
		}

		private string cats = "";
		[Normalised]
		[ImageName("Category")]
		public string Cats
		{
			get { return cats; }
			set { cats = value; }
		}

		private string command = "";
		[Normalised]
		[ImageName("Action")]
		public string Command
		{
			get { return command; }
			set { command = value; }
		}

		private string content_transfer_encoding = "";
		[Normalised]
		[DisplayName("Content transfer encoding")]
		public string Content_transfer_encoding
		{
			get { return content_transfer_encoding; }
			set { content_transfer_encoding = value; }
		}
		#region ICloneable Members

        public WatchguardProxyMatchSchema(): base() { }
        // Clone starts from a new instance, so any field missing from the list below would come
        // back in the clone at its initial value, e.g. "" for a string or WebAddress.Invalid for
        // Arg.
        public override object Clone()
        {
            WatchguardProxyMatchSchema schema = new WatchguardProxyMatchSchema();

            // The base class's Clone overload receives the new instance for the inherited
            // proxy-log fields; only fields declared in this class are assigned after it.
            base.Clone(schema);

            // Strings are immutable, so copying their references is enough, and int and long
            // fields such as size and response are copied by value.
            schema.ips_msg = this.ips_msg;
            schema.signature_id = this.signature_id;
            schema.signature_cat = this.signature_cat;
            schema.virus = this.virus;
            schema.value_ = this.value_;
            schema.url = this.url;
            schema.timeout = this.timeout;
            schema.size = this.size;
            schema.service = this.service;
            schema.sender = this.sender;
            schema.scheme = this.scheme;
            schema.response = this.response;
            schema.recipients = this.recipients;
            schema.question = this.question;
            schema.query_type = this.query_type;
            schema.query_opcode = this.query_opcode;
            schema.query_class = this.query_class;
            schema.outgoing_msg = this.outgoing_msg;
            schema.op = this.op;
            schema.new_address = this.new_address;
            schema.mime_error = this.mime_error;
            schema.method = this.method;
            schema.line_length = this.line_length;
            schema.line = this.line;
            schema.length = this.length;
            schema.keyword = this.keyword;
            schema.hostname = this.hostname;
            schema.headers_size = this.headers_size;
            schema.header = this.header;
            schema.filename = this.filename;
            schema.file_name = this.file_name;
            schema.matchEvent = this.matchEvent;
            schema.error = this.error;
            schema.encoding = this.encoding;
            schema.dstname = this.dstname;
            schema.domain = this.domain;
            schema.details = this.details;
            schema.content_type = this.content_type;
            schema.content_transfer_encoding = this.content_transfer_encoding;
            schema.command = this.command;
            schema.cats = this.cats;
            schema.authtype = this.authtype;
            // WebAddress values are assigned as they are; whether the original and the clone then
            // share one object depends on whether WebAddress is a class or a struct.
            schema.arg = this.arg;
            schema.address = this.address;

            // The clone is returned as object to match the overridden signature, so a caller needs
            // a cast to reach the match-specific properties.
            return schema;
        }
        #endregion
    }
}
