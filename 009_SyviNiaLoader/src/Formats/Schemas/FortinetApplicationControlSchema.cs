using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Fortinet Application Control log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Fortinet Application Control")]
	public class FortinetApplicationControlSchema : FortinetHeaderSchema
	{
		/// <summary>
		/// Every field starts empty, at zero, at None or as a blank end point. A line that lacks a
		/// key leaves that default in place.
		/// </summary>
		private string group = "";
		private string carrierEp = "";
		private string kind = "";
		private string profile = "";
		private string direction = "";
		/// <summary>
		/// Address and port travel together in one IPEndPoint here, unlike the split IP and port
		/// fields of the Cisco records.
		/// </summary>
		private IPEndPoint sourceIPPort = IPHelper.BlankEndPoint;
		private IPEndPoint destinationIPPort = IPHelper.BlankEndPoint;
		private string src_int = "";
		private string dst_int = "";
		private string sourceName = "";
		private string destinationName = "";
		/// <summary>
		/// Proto is a long while Service is a separate string, and nothing ties the two together.
		/// </summary>
		private long proto = 0;
		private string service = "";
		/// <summary>
		/// PolicyID is an int, while Serial, Appid and Sessionid are longs.
		/// </summary>
		private int policyID = 0;
		private long serial = 0;
		private string app_list = "";
		private string app_type = "";
		private string app = "";
		private string action = "";
		private string msg = "";
		private string eventtype = "";
		private string apprisk = "";
		private long appid = 0;
		private long sessionid = 0;
		private string hostname = "";
		private string profileType = "";
		private WebAddress site = WebAddress.None;
		/// <summary>
		/// A missing score reads as 0, the same as a real score of 0.
		/// </summary>
		private long score = 0;
		private string cRLevel = "";

		/// <summary>
		/// Count stands apart from the other fields. It has no DisplayName and starts at 0.
		/// </summary>
		private long count = 0;

		public FortinetApplicationControlSchema()
		{
		}

		[Normalised]
		public string Group
		{
			get { return this.group; }
			set { this.group = value; }
		}

		[DisplayName("Carrier Ep")]
		[Normalised]
		public string CarrierEp
		{
			get { return this.carrierEp; }
			set { this.carrierEp = value; }
		}

		[Normalised]
		public string Kind
		{
			get { return this.kind; }
			set { this.kind = value; }
		}

		[Normalised]
		public string Profile
		{
			get { return this.profile; }
			set { this.profile = value; }
		}

		[Normalised]
		public string Direction
		{
			get { return this.direction; }
			set { this.direction = value; }
		}

		[DisplayName("Source IP Port")]
		public IPEndPoint SourceIPPort
		{
			get { return this.sourceIPPort; }
			set { this.sourceIPPort = value; }
		}

		[DisplayName("Destination IP Port")]
		public IPEndPoint DestinationIPPort
		{
			get { return this.destinationIPPort; }
			set { this.destinationIPPort = value; }
		}

		/// <summary>
		/// The property keeps the underscore of its field name, and only the DisplayName is spaced.
		/// </summary>
		[DisplayName("Src Int")]
		[Normalised]
		public string Src_int
		{
			get { return this.src_int; }
			set { this.src_int = value; }
		}

		[DisplayName("Dst Int")]
		[Normalised]
		public string Dst_int
		{
			get { return this.dst_int; }
			set { this.dst_int = value; }
		}

		[DisplayName("Source Name")]
		[Normalised]
		public string SourceName
		{
			get { return this.sourceName; }
			set { this.sourceName = value; }
		}

		[DisplayName("Destination Name")]
		[Normalised]
		public string DestinationName
		{
			get { return this.destinationName; }
			set { this.destinationName = value; }
		}

		public long Proto
		{
			get { return this.proto; }
			set { this.proto = value; }
		}

		[Normalised]
		public string Service
		{
			get { return this.service; }
			set { this.service = value; }
		}

		[DisplayName("Policy ID")]
		public int PolicyID
		{
			get { return this.policyID; }
			set { this.policyID = value; }
		}

		public long Serial
		{
			get { return this.serial; }
			set { this.serial = value; }
		}

		[DisplayName("App List")]
		[Normalised]
		public string App_list
		{
			get { return this.app_list; }
			set { this.app_list = value; }
		}

		[DisplayName("App Type")]
		[Normalised]
		public string App_type
		{
			get { return this.app_type; }
			set { this.app_type = value; }
		}

		[Normalised]
		public string App
		{
			get { return this.app; }
			set { this.app = value; }
		}

		[Normalised]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		[Normalised]
		public string Msg
		{
			get { return this.msg; }
			set { this.msg = value; }
		}

		[Normalised]
		public string Eventtype
		{
			get { return this.eventtype; }
			set { this.eventtype = value; }
		}

		[Normalised]
		public string Apprisk
		{
			get { return this.apprisk; }
			set { this.apprisk = value; }
		}

		/// <summary>
		/// Appid has no Normalised attribute, while App, App_list and App_type do.
		/// </summary>
		public long Appid
		{
			get { return this.appid; }
			set { this.appid = value; }
		}

		public long Sessionid
		{
			get { return this.sessionid; }
			set { this.sessionid = value; }
		}

		[Normalised]
		public string Hostname
		{
			get { return this.hostname; }
			set { this.hostname = value; }
		}

		[DisplayName("Profile Type")]
		[Normalised]
		public string ProfileType
		{
			get { return this.profileType; }
			set { this.profileType = value; }
		}

		/// <summary>
		/// Defaults to WebAddress.None until the format sets a site.
		/// </summary>
		[Normalised]
		public WebAddress Site
		{
			get { return this.site; }
			set { this.site = value; }
		}

		public long Score
		{
			get { return this.score; }
			set { this.score = value; }
		}

		[DisplayName("CR Level")]
		[Normalised]
		public string CRLevel
		{
			get { return this.cRLevel; }
			set { this.cRLevel = value; }
		}

		public long Count
		{
			get { return this.count; }
			set { this.count = value; }
		}
	}
}
