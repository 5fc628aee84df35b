/*
 * Describes one Watchguard HTTP proxy request record as a serialisable object, extending
 * WatchguardProxyHTTPAcctSchema. It adds the operation, destination name, requested address, byte
 * counts, application and category names and ids, duration, reputation, TLS name and certificate
 * details, and the proxy's action. Fields sit behind plain get/set properties annotated for
 * display and summing. Clone produces a copy by letting the base class populate a new object, then
 * copying all sixteen fields declared here.
 */
using System;
using System.Xml.Serialization;


using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("Watchguard Proxy HTTP Req XML")]
	public class WatchguardProxyHTTPReqSchema : WatchguardProxyHTTPAcctSchema, ICloneable
	{
		private string op = "";
		[Normalised]
		[DisplayName("Operation")]
		[ImageName("Operation")]
		public string Op
		{
			get { return op; }
			set { op = value; }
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

		/// <summary>
		/// Arg starts as WebAddress.None, while the match schema starts its Arg at
		/// WebAddress.Invalid, so the two classes hold different markers for an address that was
		/// never set.
		/// </summary>
		private WebAddress arg = WebAddress.None;
		[Basic, Profilable]
		[ImageName("Site")]
		public WebAddress Arg
		{
			get { return arg; }
			set { arg = value; }
		}

		/// <summary>
		/// Recv and Sent are int, so each is capped at 2,147,483,647 bytes; the match schema's Size
		/// uses long instead.
		/// </summary>
		private int recv;
		[Basic, Summable, ByteSize, DisplayName("Received")]
        public int Recv
		{
			get { return recv; }
			set { recv = value; }
		}

        private int sent;
        [Basic, Summable, ByteSize]
        public int Sent
        {
            get { return sent; }
            set { sent = value; }
        }

		private string app_name = "";
		[Normalised]
		[DisplayName("Application Name")]
		[ImageName("Application")]
		public string App_name
		{
			get { return app_name; }
			set { app_name = value; }
		}

		private string cat_name = "";
		[Basic, Normalised]
		[DisplayName("Application Category Name")]
		[ImageName("Category")]
		[Description("Name of the Category of the application that was logged.")]
		public string Cat_name
		{
			get { return cat_name; }
			set { cat_name = value; }
		}
		
		private long appid;
		[DisplayName("Application ID")]
		[ImageName("Id")]
		[Description("The identifier associated with this application.")]
		public Int64 AppId
		{
			get { return appid; }
			set { appid = value; }
		}

		private long app_cat_id;
		[DisplayName("Application Category ID")]
		[ImageName("Id")]
		[Description("The identifier associated with this application category.")]
		public Int64 App_cat_id
		{
			get { return app_cat_id; }
			set { app_cat_id = value; }
		}
		
		/// <summary>
		/// Unlike the other fields, this one is protected, so derived schemas can set the duration
		/// directly. It starts at TimeSpan.Zero, which is also what a record without a duration
		/// reads as.
		/// </summary>
		protected TimeSpan elapsed_time = TimeSpan.Zero;
		[Basic, Summable, DisplayName("Duration")]
		public TimeSpan Elapsed_time
		{
			get { return elapsed_time; }
			set { elapsed_time = value; }
		}
		
		private long reputationLevel;
		[Basic, DisplayName("Reputation"), ImageName("Certificate"), Description("Reputation level of an object or web page")]
		public Int64 ReputationLevel
		{
			get { return reputationLevel; }
			set { reputationLevel = value; }
		}
		
		private string sni = "";
		[Normalised]
		[DisplayName("Server Name Indication")]
		[ImageName("SiteDomain")]
		[Description("The client indicated hostname which it is attempting to connect to.")]
		public string Sni
		{
			get { return sni; }
			set { sni = value; }
		}
		
		private string cn = "";
		[Normalised]
		[DisplayName("Common Name")]
		[ImageName("SiteDomain")]
		[Description("The fully qualified domain name of the Web server that will receive the certificate.")]
		public string Cn
		{
			get { return cn; }
			set { cn = value; }
		}
		
		private string cert_issuer = "";
		[Normalised]
		[DisplayName("Certificate Issuer")]
		[ImageName("IDP")]
		[Description("The entity that issued the digital certificate.")]
		public string Cert_issuer
		{
			get { return cert_issuer; }
			set { cert_issuer = value; }
		}
		
		private string cert_subject = "";
		[Normalised]
		[DisplayName("Certificate Subject")]
		[ImageName("SubjectProfile")]
		[Description("The secured object.")]
		public string Cert_subject
		{
			get { return cert_subject; }
			set { cert_subject = value; }
		}
		
		private string action = "";
		[Normalised]
		[DisplayName("Action")]
		[ImageName("Action")]
		[Description("Action taken by the proxy")]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}
		
		public WatchguardProxyHTTPReqSchema()
            :base()
        { }
		
		/// <summary>
		/// Clone builds a fresh instance and hands it to the base class's Clone overload for the
		/// inherited accounting fields before copying this class's own. A field added above but not
		/// listed here would come back in the clone at its initial value; for example, Elapsed_time
		/// would read TimeSpan.Zero.
		/// </summary>
		public override object Clone()
        {
            WatchguardProxyHTTPReqSchema schema = new WatchguardProxyHTTPReqSchema();
            base.Clone(schema);
            
            schema.op = this.op;
			schema.recv = this.recv;
			schema.sent = this.sent;
			schema.dstname = this.dstname;
			// arg is assigned directly, so whether the clone shares one WebAddress object or holds
			// its own value depends on whether WebAddress is a class or a struct.
			schema.arg = this.arg;
			schema.app_name = this.app_name;
			schema.cat_name = this.cat_name;
			schema.appid = this.appid;
			schema.app_cat_id = this.app_cat_id;
			schema.elapsed_time = this.elapsed_time;
			schema.reputationLevel = this.reputationLevel;
			schema.sni = this.sni;
			schema.cn = this.cn;
			schema.cert_issuer = this.cert_issuer;
			schema.cert_subject = this.cert_subject;
			schema.action = this.action;

			return schema;
        }
	}
}
