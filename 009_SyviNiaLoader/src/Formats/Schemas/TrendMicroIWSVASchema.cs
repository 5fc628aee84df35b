/*
 * Carries the fields of one web-gateway log entry on top of WebSchema. Each field is exposed as a
 * property whose attributes set its display name, icon and description, and mark how the loader
 * treats it (Basic, Normalised, Message, Ignore, Hidden). Every property only reads or writes its
 * backing field, so the class holds no logic of its own and values arrive solely through the
 * setters. Strings start empty and both addresses start as IPHelper.Blank, so a field the loader
 * never sets stays non-null. The fallback summary builds a user key from the User member and the
 * text of ClientIP.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("Trend Micro IWSVA")]
	[Serializable]
	[FallbackSummary(
		 "User",
		 "Combination of User and Source IP",
		 new string[] { "[User]", "[ClientIP.ToString]" },
		 typeof(String),
		 "User")]
	public class TrendMicroIWSVASchema : WebSchema
	{
		string protocol = "";
		string maliciousEntity = "";
		string filename = "";
		string entityName = "";
		string action = "";
		string scanType = "";
		string blockedBy = "";
		string ruleName = "";
		string oppID = "";
		string groupName = "";
		string category = "";
		string uID = "";
		string filterAction = "";
		string mimeContent = "";
		string server = "";
		// Non-null default keeps the [ClientIP.ToString] part of the fallback summary from being
		// called on null when no client address was read.
		IPAddress clientIP = IPHelper.Blank;
		IPAddress serverIP = IPHelper.Blank;
		string domain = "";
		string operation = "";
		string categoryType = "";
		string eventType = "";
		string metricID = "";
		// A long rather than an int, so a metric above 2,147,483,647 still fits.
		long metricValue = 0;
		// Starts as a one-element array holding an empty string, not as an empty array, so reading
		// Categories[0] finds an element before any categories are set.
		string[] categories = new string[]{""};

		public override object Clone()
		{			
			throw new Exception("The method or operation is not implemented.");
		}

		[Basic]
		[Normalised]
		[ImageName("Protocol")]
		[Description("The protocol the traffic was logged on")]
		public string Protocol
		{
			get { return protocol; }
			set{ protocol = value; }
		}

		[Normalised]
		[DisplayName("Malicious Entity")]
		[ImageName("IDP")]
		public string MaliciousEntity
		{
			get { return maliciousEntity; }
			set { maliciousEntity = value;}
		}

		// Carries both Ignore and Normalised; the setter still stores the value and the getter
		// returns it like any other field.
		[Ignore][Normalised] 
		[DisplayName("File Name")]
		[ImageName("File")]
		public string Filename
		{
			get { return filename; }
			set { filename = value; }
		}

		[Normalised]
		[DisplayName("Entity Name")]
		[ImageName("Message")]
		public string EntityName
		{
			get{ return entityName; }
			set{ entityName = value; }
		}

		[Normalised]
		[DisplayName("Action")]
		[ImageName("Action")]
		public string Action
		{
			get { return action;}
			set { action = value; }
		}

		[Normalised]
		[DisplayName("Scan Type")]
		[ImageName("IDP")]
		public string ScanType
		{
			get { return scanType; }
			set { scanType = value; }
		}

		[Normalised]
		[DisplayName("Blocked By")]
		[ImageName("IDP")]
		public string BlockedBy
		{
			get { return blockedBy; }
			set{ blockedBy = value; }
		}

		[Normalised]
		[DisplayName("Rule Name")]
		[ImageName("Rule")]
		public string RuleName
		{
			get { return ruleName; }
			set { ruleName = value; }
		}

		// Tagged Message instead of Normalised, the same as UID and MetricValue below.
		[Message][DisplayName("OPP ID")]
		[ImageName("Id")]
		public string OppID
		{
			get{ return oppID; }
			set { oppID = value; }
		}

		[Normalised]
		[DisplayName("Group Name")]
		[ImageName("Management")]
		public string GroupName
		{
			get{ return groupName; }
			set{ groupName = value; }
		}

		// Carries Obsolete, Ignore and Hidden, while the Categories array further down holds the
		// site categories; the setter here still stores whatever is assigned.
		[System.Obsolete][Ignore][Hidden]
		[Normalised]
		[DisplayName("Category")]
		[ImageName("Category")]
		public string Category
		{
			get{ return category; }
			set{ category = value; }
		}

		[Message][DisplayName("UID")]
		[ImageName("Id")]
		public string UID
		{
			get{ return uID; }
			set{ uID = value; }
		}

		[Normalised]
		[DisplayName("Filter Action")]
		[ImageName("Action")]
		public string FilterAction
		{
			get{ return filterAction; }
			set { filterAction = value; }
		}

		[Normalised]
		[DisplayName("Content Type")]
		[ImageName("MIMEObject")]
		[Description("HTTP header designated content type.")]
		public string MimeContent
		{
			get { return mimeContent;}
			set { mimeContent = value;}
		}

		[Normalised]
		[DisplayName("Server")]
		[ImageName("Server")]
		[Description("The resolved name of the server computer.")]
		public string Server
		{
			get { return server; }
			set{ server = value; }
		}

		[Basic]
		[DisplayName("Source")]
		[ImageName("Computer")]
		[Description("This is the IP address of the client (remote host) " +
			"which made the request to the server.")]
		public IPAddress ClientIP
		{
			get{ return clientIP; }
			set  { clientIP = value; }
		}

		[DisplayName("Server IP")]
		[ImageName("Server")]
		[Description("The IP of the server.")]
		public IPAddress ServerIP
		{
			get { return serverIP; }
			set { serverIP = value; }
		}

		[Ignore][Normalised]
		[DisplayName("Domain")]
		[ImageName("SiteDomain")]
		[Description("The domain the source computer belongs to.")]
		public string Domain
		{
			get { return domain; }
			set { domain = value; }
		}

		// Displayed as HTTP Method although the property is named Operation, so search the code by
		// the property name.
		[Basic][Normalised]
		[DisplayName("HTTP Method")]
		[ImageName("HTTPMethod")]
		[Description("The requested command")]
		public string Operation
		{
			get { return operation; }
			set { operation = value; }
		}

		[Normalised]
		[DisplayName("Category Type")]
		[ImageName("Category")]
		[Description("The category type that the hit matched to")]
		public string CategoryType
		{
			get{ return categoryType; }
			set{ categoryType = value; }
		}

		[Basic]
		[Normalised]
		[DisplayName("Event Type")]
		[ImageName("Event")]
		[Description("The type of hit event.")]
		public string EventType
		{
			get { return eventType; }
			set { eventType = value; }
		}

		[Normalised]
		[DisplayName("Metric ID")]
		[ImageName("Id")]
		public string MetricID
		{
			get { return metricID; }
			set { metricID = value; }
		}

		// Uses the Version icon and the Message tag, and it is not marked Summable like the byte
		// counts in other schemas.
		[Message][DisplayName("Metric Value")]
		[ImageName("Version")]
		public long MetricValue
		{
			get { return metricValue; }
			set{ metricValue = value; }
		}

		[Normalised]
		[ImageName("Category")]
		[Description("Category of the site that was logged.")]
		[Basic]
		public string[] Categories
		{
			// Returns the stored array itself, so a caller that changes its elements changes this
			// record; the setter takes any array, null included.
			get{ return categories; }
			set{ categories = value; }
		}
	}
}
