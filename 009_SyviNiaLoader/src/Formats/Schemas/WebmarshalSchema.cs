/*
 * Holds the fields of one web log record on top of WebSchema, with one private field per value
 * behind a get/set property that does no checks. The class-level SummaryOriginDomain attribute
 * names Contenttype, Scode, CatSite, DClass and Referrer as strings. FallbackSummary names User
 * and SourceIPPort.Address the same way, so these property names are tied to those literals. Each
 * property carries display and image attributes, and some carry the Basic and Normalised flags
 * that other code reads.
 */
using System;
using System.Data;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	#region Webmarshal
	/// <summary>
	/// WebMarshal Schema
	/// </summary>
	[Serializable,DisplayName("Webmarshal")]
	[SummaryOriginDomain("Contenttype","Scode" ,"CatSite", "DClass", "Referrer", true)]
	[FallbackSummary("User","Combination of Username and Source IP",new string[]{"[User]","[SourceIPPort.Address.ToString]"},typeof(string),"User")]
	public class WebmarshalSchema : WebSchema
	{
		// String fields start as empty strings, so a record that is never given a value reads ""
		// instead of null.
		private string fw = "" ;
		private string pri = "" ;
		// The endpoint starts as IPHelper.Blank with port 0. IPEndPoint is a mutable class and the
		// getter returns the stored object, so changing its Address or Port through the property
		// changes this record.
		private IPEndPoint sourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
		private string sourceName = "";
		private string rule = "";
		private string catSite = "";
		private string categoryLevelSite = "" ;
		private string cat_action = "";
		private string agent = "";
		private string op = "";
		private string filetype = "" ;
		private string contenttype = "";
		private string scheme = "" ;
		private string scode = "" ;
		private string dClass = "" ;
		private WebAddress referrer = WebAddress.None ;

		public WebmarshalSchema() : base()
		{}

		#region Methods
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion

		[Normalised, DisplayName("Firewall"), ImageName("Device")]
		public string FW
		{
			get { return fw ;}
			set{ fw = value ;}
		}

		[Basic, Normalised, DisplayName("Priority"), ImageName("Severity"), Description("")]
		public string Pri
		{
			get{ return pri ;}
			set{ pri = value ;}
		}

		// FallbackSummary reads this endpoint through the text [SourceIPPort.Address.ToString], so
		// it depends on both this property name and the IPEndPoint.Address member.
		[Basic, DisplayName("Source"), ImageName("Computer")]
		public IPEndPoint SourceIPPort
		{
			get{ return sourceIPPort ;}
			set{ sourceIPPort = value ;}
		}

		[ Basic, Normalised, DisplayName("Source Name"), ImageName("Computer")
		, Description("The source name or the IP address.") ]
		public string SourceName
		{
			get{ return sourceName ;}
			set{ sourceName = value ;}
		}

		[ Normalised, DisplayName("Rule"), ImageName("Rule")
		, Description("The rule applied") ]
		public string Rule
		{
			get{ return rule ;}
			set{ rule = value ;}
		}

		[ Basic, Normalised, DisplayName("Site Category"), ImageName("Category") ]
		public string CatSite
		{
			get{ return catSite ;}
			set{ catSite = value ;}
		}
		
		[ Normalised, DisplayName("Category Site Level"), ImageName("Version")
		, Description("This shows the category level for a web site") ]
		public string CategoryLevelSite
		{
			get{ return categoryLevelSite ;}
			set{ categoryLevelSite = value ;}
		}
		
		[Basic, Normalised, DisplayName("Category Action"), ImageName("Action")
		, Description("The action associated with the category.") ]
		public string Cat_action
		{
			get{ return cat_action ;}
			set{ cat_action = value ;}
		}
		
		[ Normalised, DisplayName("Agent"), ImageName("Agent")
		, Description("The user agent of the client.") ]
		public string Agent
		{
			get{ return agent ;}
			set{ agent = value ;}
		}

		[ Normalised, DisplayName("Operation"), ImageName("Event") ]
		public string Op
		{
			get{ return op ;}
			set{ op = value ;}
		}
		
		[ Normalised, DisplayName("File Type"), ImageName("File")]
		public string Filetype
		{
			get{ return filetype ;}
			set{ filetype = value ;}
		}

		[ Basic, Normalised, DisplayName("Content Type"), ImageName("MIMEObject")]
		public string Contenttype
		{
			get{ return contenttype ;}
			set{ contenttype = value ;}
		}

		[ Normalised, DisplayName("Scheme"), ImageName("ProtocolSite"), Description("")]
		public string Scheme
		{
			get{ return scheme ;}
			set{ scheme = value ;}
		}

		// The status code is kept as text, not as a number, so it is stored exactly as given, with
		// no parsing.
		[ Basic, Normalised, DisplayName("Status Code"), ImageName("StatusCode"), Description("")]
		public string Scode
		{
			get{ return scode ;}
			set{ scode = value ;}
		}

		[ Basic, Normalised, DisplayName("Domain Classification"), ImageName("Category")
		, Description("Category based on domain.") ]
		public string DClass
		{
			get{ return dClass ;}
			set{ dClass = value ;}
		}
		
		// Referrer is one of the names listed in SummaryOriginDomain. It starts as WebAddress.None
		// rather than null until a value is assigned.
		[ Basic, ImageName("Site")
		, Description("The site that the client reports having been referred from.") ]
		public WebAddress Referrer
		{
			get{ return referrer ;}
			set{ referrer = value ;}
		}
	}
	#endregion
}
