using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Check Point Subscription log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Check Point Subscription")]
	public class CheckPointSubscriptionSchema : BaseSchema
	{
		private string uUId = "";
		private string contract_name = "";
		private string product = "";
		private string subscription_stat = "";
		private string subscription_stat_desc = "";
		private long log_id = 0;
		private long severity = 0;
		private DateTime subs_exp = DateTime.MinValue;

		public CheckPointSubscriptionSchema()
		{
		}

		[DisplayName("UU Id")]
		[Normalised]
		public string UUId
		{
			get { return this.uUId; }
			set { this.uUId = value; }
		}

		[DisplayName("Contract Name")]
		[Normalised]
		public string Contract_name
		{
			get { return this.contract_name; }
			set { this.contract_name = value; }
		}

		[Normalised]
		public string Product
		{
			get { return this.product; }
			set { this.product = value; }
		}

		[DisplayName("Subscription Stat")]
		[Normalised]
		public string Subscription_stat
		{
			get { return this.subscription_stat; }
			set { this.subscription_stat = value; }
		}

		[DisplayName("Subscription Stat Desc")]
		[Normalised]
		public string Subscription_stat_desc
		{
			get { return this.subscription_stat_desc; }
			set { this.subscription_stat_desc = value; }
		}

		[DisplayName("Log Id")]
		public long Log_id
		{
			get { return this.log_id; }
			set { this.log_id = value; }
		}

		public long Severity
		{
			get { return this.severity; }
			set { this.severity = value; }
		}

		[DisplayName("Subs Exp")]
		public DateTime Subs_exp
		{
			get { return this.subs_exp; }
			set { this.subs_exp = value; }
		}
	}
}
