using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Check Point Identity Awareness log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Check Point Identity Awareness")]
	public class CheckPointIdentityAwarenessSchema : UserSchema
	{
		private string action = "";
		private string flags = "";
		private string iFDir = "";
		private string uUId = "";
		private string originSICName = "";
		private string auth_method = "";
		private string auth_status = "";
		private string authentication_trial = "";
		private string client_name = "";
		private string client_version = "";
		private string product = "";
		private string identity_src = "";
		private string identity_type = "";
		private string snid = "";
		private string src_machine_name = "";
		private string description = "";
		private string termination_reason = "";
		private string version = "";
		private string domain_name = "";
		private string src_user_group = "";
		private string src_machine_group = "";
		private IPAddress sourceIP = IPHelper.Blank;
		private IPAddress destination = IPHelper.Blank;
		private IPAddress origin = IPHelper.Blank;
		private long log_id = 0;
		private int sequencenum = 0;
		private TimeSpan duration = TimeSpan.Zero;

		public CheckPointIdentityAwarenessSchema()
		{
		}

		[Normalised]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		[Normalised]
		public string Flags
		{
			get { return this.flags; }
			set { this.flags = value; }
		}

		[DisplayName("IF Dir")]
		[Normalised]
		public string IFDir
		{
			get { return this.iFDir; }
			set { this.iFDir = value; }
		}

		[DisplayName("UU Id")]
		[Normalised]
		public string UUId
		{
			get { return this.uUId; }
			set { this.uUId = value; }
		}

		[DisplayName("Origin SIC Name")]
		[Normalised]
		public string OriginSICName
		{
			get { return this.originSICName; }
			set { this.originSICName = value; }
		}

		[DisplayName("Auth Method")]
		[Normalised]
		public string Auth_method
		{
			get { return this.auth_method; }
			set { this.auth_method = value; }
		}

		[DisplayName("Auth Status")]
		[Normalised]
		public string Auth_status
		{
			get { return this.auth_status; }
			set { this.auth_status = value; }
		}

		[DisplayName("Authentication Trial")]
		[Normalised]
		public string Authentication_trial
		{
			get { return this.authentication_trial; }
			set { this.authentication_trial = value; }
		}

		[DisplayName("Client Name")]
		[Normalised]
		public string Client_name
		{
			get { return this.client_name; }
			set { this.client_name = value; }
		}

		[DisplayName("Client Version")]
		[Normalised]
		public string Client_version
		{
			get { return this.client_version; }
			set { this.client_version = value; }
		}

		[Normalised]
		public string Product
		{
			get { return this.product; }
			set { this.product = value; }
		}

		[DisplayName("Identity Src")]
		[Normalised]
		public string Identity_src
		{
			get { return this.identity_src; }
			set { this.identity_src = value; }
		}

		[DisplayName("Identity Type")]
		[Normalised]
		public string Identity_type
		{
			get { return this.identity_type; }
			set { this.identity_type = value; }
		}

		[Normalised]
		public string Snid
		{
			get { return this.snid; }
			set { this.snid = value; }
		}

		[DisplayName("Src Machine Name")]
		[Normalised]
		public string Src_machine_name
		{
			get { return this.src_machine_name; }
			set { this.src_machine_name = value; }
		}

		[Normalised]
		public string Description
		{
			get { return this.description; }
			set { this.description = value; }
		}

		[DisplayName("Termination Reason")]
		[Normalised]
		public string Termination_reason
		{
			get { return this.termination_reason; }
			set { this.termination_reason = value; }
		}

		[Normalised]
		public string Version
		{
			get { return this.version; }
			set { this.version = value; }
		}

		[DisplayName("Domain Name")]
		[Normalised]
		public string Domain_name
		{
			get { return this.domain_name; }
			set { this.domain_name = value; }
		}

		[DisplayName("Src User Group")]
		[Normalised]
		public string Src_user_group
		{
			get { return this.src_user_group; }
			set { this.src_user_group = value; }
		}

		[DisplayName("Src Machine Group")]
		[Normalised]
		public string Src_machine_group
		{
			get { return this.src_machine_group; }
			set { this.src_machine_group = value; }
		}

		[DisplayName("Source IP")]
		[Normalised]
		public IPAddress SourceIP
		{
			get { return this.sourceIP; }
			set { this.sourceIP = value; }
		}

		[Normalised]
		public IPAddress Destination
		{
			get { return this.destination; }
			set { this.destination = value; }
		}

		[Normalised]
		public IPAddress Origin
		{
			get { return this.origin; }
			set { this.origin = value; }
		}

		[DisplayName("Log Id")]
		public long Log_id
		{
			get { return this.log_id; }
			set { this.log_id = value; }
		}

		public int Sequencenum
		{
			get { return this.sequencenum; }
			set { this.sequencenum = value; }
		}

		public TimeSpan Duration
		{
			get { return this.duration; }
			set { this.duration = value; }
		}
	}
}
