using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Check Point User log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Check Point User")]
	public class CheckPointUserSchema : UserSchema
	{
		private string action = "";
		private string uUId = "";
		private string auth_status = "";
		private string snid = "";
		private string src_user_name = "";
		private string src_machine_name = "";
		private string product = "";
		private string information = "";
		private string family = "";
		private IPAddress destination = IPHelper.Blank;
		private IPAddress source = IPHelper.Blank;

		public CheckPointUserSchema()
		{
		}

		[Normalised]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		[DisplayName("UU Id")]
		[Normalised]
		public string UUId
		{
			get { return this.uUId; }
			set { this.uUId = value; }
		}

		[DisplayName("Auth Status")]
		[Normalised]
		public string Auth_status
		{
			get { return this.auth_status; }
			set { this.auth_status = value; }
		}

		[Normalised]
		public string Snid
		{
			get { return this.snid; }
			set { this.snid = value; }
		}

		[DisplayName("Src User Name")]
		[Normalised]
		public string Src_user_name
		{
			get { return this.src_user_name; }
			set { this.src_user_name = value; }
		}

		[DisplayName("Src Machine Name")]
		[Normalised]
		public string Src_machine_name
		{
			get { return this.src_machine_name; }
			set { this.src_machine_name = value; }
		}

		[Normalised]
		public string Product
		{
			get { return this.product; }
			set { this.product = value; }
		}

		[Normalised]
		public string Information
		{
			get { return this.information; }
			set { this.information = value; }
		}

		[Normalised]
		public string Family
		{
			get { return this.family; }
			set { this.family = value; }
		}

		[Normalised]
		public IPAddress Destination
		{
			get { return this.destination; }
			set { this.destination = value; }
		}

		[Normalised]
		public IPAddress Source
		{
			get { return this.source; }
			set { this.source = value; }
		}
	}
}
