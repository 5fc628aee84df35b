using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one Check Point VPN1 FW1 Syslog log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("Check Point VPN1 FW1 Syslog")]
	public class CheckPointVPN1FW1SyslogSchema : NetworkSchema
	{
		private string messageInfo = "";
		private string action = "";
		private string uUId = "";
		private string inzone = "";
		private string outzone = "";
		private string serviceID = "";
		private string product = "";
		private string[] ruleName = new string[0];
		private string[] ruleUUId = new string[0];
		private IPEndPoint xLateSrcIPPort = IPHelper.BlankEndPoint;
		private int protocol = 0;
		private int natRuleNum = 0;
		private int natAddtnlRuleNum = 0;
		private long service = 0;
		private string protocolType = "";
		private string flags = "";
		private string iFDir = "";
		private string iFName = "";
		private int version = 0;
		private long sig_id = 0;
		private int logid = 0;
		private int sequencenum = 0;
		private int contextNum = 0;
		private string policy_id_tag = "";
		private string policy = "";
		private IPAddress origin = IPHelper.Blank;
		private string originSICName = "";
		private string hll_key = "";
		private string[] layerName = new string[0];
		private string[] layerUUId = new string[0];
		private string[] ruleAction = new string[0];
		private string[] parentRule = new string[0];
		private string[] matchID = new string[0];

		public CheckPointVPN1FW1SyslogSchema()
		{
		}

		[DisplayName("Message Info")]
		[Normalised]
		public string MessageInfo
		{
			get { return this.messageInfo; }
			set { this.messageInfo = value; }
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

		[Normalised]
		public string Inzone
		{
			get { return this.inzone; }
			set { this.inzone = value; }
		}

		[Normalised]
		public string Outzone
		{
			get { return this.outzone; }
			set { this.outzone = value; }
		}

		[DisplayName("Service ID")]
		[Normalised]
		public string ServiceID
		{
			get { return this.serviceID; }
			set { this.serviceID = value; }
		}

		[Normalised]
		public string Product
		{
			get { return this.product; }
			set { this.product = value; }
		}

		[DisplayName("Rule Name")]
		[Normalised]
		public string[] RuleName
		{
			get { return this.ruleName; }
			set { this.ruleName = value; }
		}

		[DisplayName("Rule UU Id")]
		[Normalised]
		public string[] RuleUUId
		{
			get { return this.ruleUUId; }
			set { this.ruleUUId = value; }
		}

		[DisplayName("X Late Src IP Port")]
		public IPEndPoint XLateSrcIPPort
		{
			get { return this.xLateSrcIPPort; }
			set { this.xLateSrcIPPort = value; }
		}

		public int Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}

		[DisplayName("Nat Rule Num")]
		public int NatRuleNum
		{
			get { return this.natRuleNum; }
			set { this.natRuleNum = value; }
		}

		[DisplayName("Nat Addtnl Rule Num")]
		public int NatAddtnlRuleNum
		{
			get { return this.natAddtnlRuleNum; }
			set { this.natAddtnlRuleNum = value; }
		}

		public long Service
		{
			get { return this.service; }
			set { this.service = value; }
		}

		[DisplayName("Protocol Type")]
		[Normalised]
		public string ProtocolType
		{
			get { return this.protocolType; }
			set { this.protocolType = value; }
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

		[DisplayName("IF Name")]
		[Normalised]
		public string IFName
		{
			get { return this.iFName; }
			set { this.iFName = value; }
		}

		public int Version
		{
			get { return this.version; }
			set { this.version = value; }
		}

		[DisplayName("Sig Id")]
		public long Sig_id
		{
			get { return this.sig_id; }
			set { this.sig_id = value; }
		}

		public int Logid
		{
			get { return this.logid; }
			set { this.logid = value; }
		}

		public int Sequencenum
		{
			get { return this.sequencenum; }
			set { this.sequencenum = value; }
		}

		[DisplayName("Context Num")]
		public int ContextNum
		{
			get { return this.contextNum; }
			set { this.contextNum = value; }
		}

		[DisplayName("Policy Id Tag")]
		[Normalised]
		public string Policy_id_tag
		{
			get { return this.policy_id_tag; }
			set { this.policy_id_tag = value; }
		}

		[Normalised]
		public string Policy
		{
			get { return this.policy; }
			set { this.policy = value; }
		}

		[Normalised]
		public IPAddress Origin
		{
			get { return this.origin; }
			set { this.origin = value; }
		}

		[DisplayName("Origin SIC Name")]
		[Normalised]
		public string OriginSICName
		{
			get { return this.originSICName; }
			set { this.originSICName = value; }
		}

		[DisplayName("Hll Key")]
		[Normalised]
		public string Hll_key
		{
			get { return this.hll_key; }
			set { this.hll_key = value; }
		}

		[DisplayName("Layer Name")]
		[Normalised]
		public string[] LayerName
		{
			get { return this.layerName; }
			set { this.layerName = value; }
		}

		[DisplayName("Layer UU Id")]
		[Normalised]
		public string[] LayerUUId
		{
			get { return this.layerUUId; }
			set { this.layerUUId = value; }
		}

		[DisplayName("Rule Action")]
		[Normalised]
		public string[] RuleAction
		{
			get { return this.ruleAction; }
			set { this.ruleAction = value; }
		}

		[DisplayName("Parent Rule")]
		[Normalised]
		public string[] ParentRule
		{
			get { return this.parentRule; }
			set { this.parentRule = value; }
		}

		[DisplayName("Match ID")]
		[Normalised]
		public string[] MatchID
		{
			get { return this.matchID; }
			set { this.matchID = value; }
		}
	}
}
