using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
	/// <summary>A parser for the W3C output of the SuperLumin Nemesis software</summary>
	[Serializable]
	[FormatInfoAttribute("SuperLumin", "SuperLumin Nemesis W3C Logs", "")]
	[W3Software("SuperLumin Networks Nemesis*")]
	[FormatSchema(typeof(SuperLuminSchema))]
	public class SuperLuminFormat : W3Format {
		
		SuperLuminSchema current;

		public SuperLuminFormat() {
			/* 
				#Software: SuperLumin Networks Nemesis Proxy
				#Version: 5.5.1.4779
				#Date: 2019-03-08 22:42:22
				#Fields: c-ip x-user time x-time-taken-milli s-status bytes x-blocked-data x-filter x-code c-method c-uri-scheme c-uri-host c-uri-port c-uri-path c-uri-query c-uri-extension cs(User-Agent) s(Content-Type) r-ip x-original-ip-address x-original-code x-service sm-connection s-action sm-policy x-category-code sc-comment-s sc-comment-p x-keywords
				203.0.113.25 - 2019-03-08 22:42:08.972 378 TCP_TUNNELED 403 26 192.168 FORBIDDEN CONNECT tcp safebrowsingclient.googleapis.com 443 - - - updater/72.5597.613.29 - 172.27.20.60 - 0 Proxy HTTPS_TUNNELED BLOCK_ATTACK - Malicious Sites - - - -
			*/
		}
		/// <summary>Gets the current item for the extraction. Extract it.</summary>		
		public override object Current {
			get {
				return current;
			}
		}
		public override bool Open() {
			current = new SuperLuminSchema();
			return base.Open();
		}
		public override void Close() {
			base.Close();
			current = null;
		}
		/// <summary>
		/// A value that opens with a quote followed by a space, boundary=" ..., gets an underscore
		/// after the quote so the space-based extractor sees it as a quoted token.
		/// </summary>
		protected override string[] Extract(string line) {

			// Some logging analytics data output by the Smoothwall software will arrive bundled inside a boundary which
			//  specified its content like this - boundary="_beatnik". 

			if (line.Contains(" boundary=\" ")) {
				line = line.Replace("boundary=\" ", "boundary=\"_");
			}

			return LoaderSupport.ÜberExtract(line, " ", true);
		}

		protected override bool Convert(string line) {
			/* c-ip == Host that touched the content
			 * x-user == Authenticated user
			 * time == The date and time the transaction passed through WebProxy
			 * x-time-taken-milli == The time taken for the transaction, in milliseconds
			 * s-status == The status code for the transaction
			 * bytes == The total number of bytes transferred for the transaction
			 * x-blocked-data == Whether the data has been blocked, i.e. the response has been prevented from reaching the browser
			 * x-filter == A code that identifies the filtering policy that applied to the transaction
			 * x-code == The error code, if there is one available
			 * c-method == The HTTP method of the transaction
			 * c-uri-scheme == The procotol that is rewritten to
			 * c-uri-host == The domain name that was accessed
			 * c-uri-port == The port that was accessed
			 * c-uri-path == The path of the transaction
			 * c-uri-query == The query string of the transaction
			 * c-uri-extension == The extension of the file
			 * cs(User-Agent) == The user agent initiating the request
			 * s(Content-Type) == The content type of the file, i.e. image
			 * r-ip == The remote IP address
			 * c-uri == The full URL of the page requested
			 * r-res == Whether the transaction was returned by the web server or from cache
			 * s2cratio == The ratio of the bytes uploaded to the bytes returned from the remote host. i.e. url viewing or file upload
			 * s(Referer) == The referer, if there is one available
			 * x-category-code == The category code for the resource
			 * s-action == The reason the request was allowed or denied, usually a matching provider
			 * sm-policy == The policy name or names that applied to the request
			 * x-category-code == The category code for the resource (from Smoothwall URL filter)
			 * sc-comment-s == The comment for the resource (from Smoothwall URL filter)
			 * sc-comment-p == The comment for the policy (from Smoothwall URL filter)
			 * x-keywords == Any keywords found (from Smoothwall content filter)
			 */
			
			IPAddress ip;
			// Client and remote IPs that cannot be parsed become IPHelper.Blank instead of raising
			// an issue; only the timestamp can reject a line.
			if (!IPAddress.TryParse(this["c-ip"], out ip)) {
				ip = IPHelper.Blank;
			}
			current.ClientIP = ip;

			DateTime dt = DateTime.MinValue;
			string s = this["time"];
			if (!LoaderSupport.TryLongDateTime(s, out dt, ' ')) {
				return Issues.AddIssue("Timestamp", s, line);
			}
			current.DateTime = dt;

			current.User = this["x-user"];
			current.Status = this["s-status"]; // http response code


			TimeSpan ts = TimeSpan.Zero;
			s = this["x-time-taken-milli"];
			long l;
			if (s != "-") {
				// Every '.' is replaced by '0' rather than removed, so "12.5" reads as 1205 ms;
				// unparseable values count as zero.
				s = s.Replace('.', '0');
				if (!long.TryParse(s, out l)) {
					l = 0;
				}
				ts = TimeSpan.FromMilliseconds(l);
			}
			current.TimeTaken = ts;
			

			if (!long.TryParse(this["bytes"], out l)) {
				l = 0;
			}
			current.Size = l;

			// Columns missing from the #Fields header are read through the indexer like any other,
			// so they are not checked here.
			current.CacheStatus = this["x-cache-status"];
			current.Cached = this["x-cached"];
			current.AccessControl = this["x-access-control"];
			current.Filter = this["x-filter"];
			current.Method = this["c-method"];


			current.ServiceName = this["x-service"];
			current.ContentType = this["s(Content-Type)"];

			WebAddress address;
			// Logs without a c-uri column carry the URL in the split c-uri-* columns.
			string uri = Has("c-uri") ? this["c-uri"] : BuildUri();
			if (!WebAddress.TryParse(uri, out address)) {
				// An unparseable URL is kept under an "invalid:" prefix so the raw text still
				// reaches the report.
				address = WebAddress.Parse("invalid:" + uri);
			}
			current.Site = address;

			if (!IPAddress.TryParse(this["r-ip"], out ip)) {
				ip = IPHelper.Blank;
			}
			current.IP = ip;
			current.Dns = this["c-dns"];

			if (!WebAddress.TryParse(this["c(Referer)"], out address)) {
				address = WebAddress.Parse("invalid:" + this["c(Referer)"]);
			}
			current.Referrer = address;
			
			return true; //This line is valid
		}

		/// <summary>Composes the URL from the split c-uri-* columns.</summary>
		private string BuildUri() {
			string uri = this["c-uri-scheme"] + "://" + this["c-uri-host"];
			string part = this["c-uri-port"];
			if (!string.IsNullOrEmpty(part) && part != "-") {
				uri += ":" + part;
			}
			part = this["c-uri-path"];
			if (!string.IsNullOrEmpty(part) && part != "-") {
				uri += (part.StartsWith("/") ? "" : "/") + part;
			}
			part = this["c-uri-query"];
			if (!string.IsNullOrEmpty(part) && part != "-") {
				uri += (part.StartsWith("?") ? "" : "?") + part;
			}
			return uri;
		}
	}
}
