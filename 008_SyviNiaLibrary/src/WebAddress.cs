using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using SyviNia.Library.Resources;

namespace SyviNia.Library
{
	/// <summary>
	/// Class to simplify the examination of Url's
	/// </summary>
	public class WebAddress : IConvertible
	{
		private static readonly string[] queryKeys;
		private static readonly Dictionary<string, int> queryLookup;
		private static readonly Hashtable defaultPorts;

		static WebAddress()
		{
			// These are the query keys whose values count as search keywords. Only their presence
			// is used, so the lookup values are all zero.
			queryKeys = new string[] { "ask", "string", "general", "searchtext", "search_for", "search_string", "search_target",
				"searchterm", "category", "searchstring", "querytext", "keyword", "keywords", "qu", "qa", "qkw", "qry", "qr", "qt",
				"search", "query", "p", "q", "i" };
			// Key matching is case-sensitive because the dictionary is built without a comparer,
			// so "Q=" is not treated as "q=".
			queryLookup = new Dictionary<string, int>(queryKeys.Length);
			foreach (string key in queryKeys)
				queryLookup.Add(key, 0);

			// Scheme lookup ignores case, so "HTTP" still maps to port 80.
			defaultPorts = new Hashtable(StringComparer.OrdinalIgnoreCase);
			defaultPorts[@"http"] = 80;
			defaultPorts[@"https"] = 443;
			defaultPorts[@"ftp"] = 21;
		}

		/// <summary>
		/// WebAddress to represent an invalid Uri
		/// </summary>
		public static readonly WebAddress Invalid = new WebAddress(@"invalid", @"", @"-", -1, @"", @"");
		/// <summary>
		/// WebAddress to represent no Uri specified
		/// </summary>
		public static readonly WebAddress None = new WebAddress(@"none", @"", @"", -1, @"", @"");

		private string scheme = @"invalid";
		private string userInfo = @"";	// May be null
		private string host = @"-";
		private int port = -1;
		private string resource = @"/";
		private string query = "";		// May be null
		
		/// <summary>
		/// Initializes a new instance of the WebAddress class
		/// </summary>
		public WebAddress()
		{
		}

		/// <summary>
		/// Initializes a new instance of the WebAddress class
		/// </summary>
		/// <param name="scheme">URI scheme of the address</param>
		/// <param name="host">Host, followed by an optional colon and port number</param>
		/// <param name="resource">Resource of the address, including any path or filename</param>
		/// <param name="query">Optional querystring to pass to the resource</param>
		public WebAddress(string scheme, string host, string resource, string query)
		{
			// A null query throws NullReferenceException here instead of the ArgumentException.
			if (query != @"" && !query.StartsWith(@"?", StringComparison.Ordinal))
				throw new ArgumentException(Resources.Strings.Localizer[@"WebAddress.QueryRequiresQuestionMark"], @"query");
			int port;
			// A host with more than one colon, such as an IPv6 literal, is rejected. A non-numeric
			// port makes int.Parse throw.
			string[] hostParts = host.Split(':');
			if (hostParts.Length  == 1)
			{
				port = -1;
			}
			else if (hostParts.Length == 2)
			{
				host = hostParts[0];
				port = int.Parse(hostParts[1]);
			}
			else
				throw new ArgumentException(Resources.Strings.Localizer[@"WebAddress.StringIncorrectFormat"], host);
			this.scheme = scheme;
			userInfo = @"";
			this.host = host;
			this.port = port;
			this.resource = resource;
			this.query = query;
		}

		/// <summary>
		/// Initializes a new instance of the WebAddress class
		/// </summary>
		/// <param name="scheme">URI scheme of the address</param>
		/// <param name="userInfo">Optional userinfo section of the URI</param>
		/// <param name="host">Host</param>
		/// <param name="port">Port to connect to, or -1 for default port</param>
		/// <param name="resource">Resource of the address, including any path or filename</param>
		/// <param name="query">Optional querystring to pass to the resource</param>
		public WebAddress(string scheme, string userInfo, string host, int port, string resource, string query)
		{
			if (query != @"" && !query.StartsWith(@"?", StringComparison.Ordinal))
				throw new ArgumentException(Resources.Strings.Localizer[@"WebAddress.QueryRequiresQuestionMark"], @"query");
			this.scheme = scheme;
			this.userInfo = userInfo;
			this.host = host;
			this.port = port;
			this.resource = resource;
			this.query = query;
		}

		/// <summary>
		/// Initializes a new instance of the WebAddress class
		/// </summary>
		/// <param name="uri">A valid absolute Uri</param>
		public WebAddress(Uri uri)
		{
			if (uri.IsAbsoluteUri)
			{
				scheme = uri.Scheme;
				userInfo = uri.UserInfo;
				host = uri.Host;
				// -1 is stored for a default port so that ToString leaves the port out and Port
				// falls back to the scheme default.
				port = uri.IsDefaultPort ? -1 : uri.Port;
				resource = uri.AbsolutePath;
				query = uri.Query;
			}
			else
			{
				scheme = @"relative";
				// A relative address keeps the "?"-less remainder as its query, so Query does not
				// start with "?" in this case.
				string[] segments = uri.OriginalString.Split(new char[] { '?' }, 2);
				if (segments.Length == 1)
					resource = uri.OriginalString;
				else
				{
					resource = segments[0];
					query = segments[1];
				}
			}
		}

		/// <summary>
		/// Parses the specified URI into a WebAddress
		/// </summary>
		/// <param name="uri">URI to parse</param>
		/// <returns>Resulting WebAddress</returns>
		public static WebAddress Parse(string uri)
		{
			WebAddress address = null;
			if (WebAddress.TryParse(uri, out address))
				return address;
			else
				return new WebAddress(@"invalid", @"", @"", -1, uri, @"");
		}

		/// <summary>
		/// Parses the specified URI into a WebAddress
		/// </summary>
		/// <param name="uri">URI to parse</param>
		/// <param name="result">Resulting WebAddress</param>
		/// <returns>True on success</returns>
		public static bool TryParse(string uri, out WebAddress result)
		{
			return TryParse(uri, true, out result);
		}

		/// <summary>
		/// Parses the specified URI into a WebAddress
		/// </summary>
		/// <param name="uri">URI to parse</param>
		/// <param name="autoScheme">Automatically prefix missing schemes</param>
		/// <param name="result">Resulting WebAddress</param>
		/// <returns>True if parse successful</returns>
		public static bool TryParse(string uri, bool autoScheme, out WebAddress result)
		{
			// Need to add an "http://" to the beginning of uri's with no protocol or it will fail parse in .NET
			if (autoScheme && !uri.Contains(@"://"))
			{
				// The text after the first colon up to the first slash is taken as the port. For
				// example, "host:443/x" becomes https and "host:21" becomes ftp. Any other value
				// falls back to http.
				int startColon = uri.IndexOf(':');
				if (startColon > -1)
				{
					string portTest = uri.Substring(startColon + 1);
					int firstSlash = portTest.IndexOf('/');
					if (firstSlash > -1)
						portTest = portTest.Substring(0, firstSlash);
					if (portTest.CompareTo(@"443") == 0)
						uri = @"https://" + uri;
					else if (portTest.CompareTo(@"21") == 0 )
						uri = @"ftp://" + uri;
					else
						uri = @"http://" + uri;
				}
				else
					uri = @"http://" + uri;
			}
			if (!Uri.TryCreate(uri, UriKind.RelativeOrAbsolute, out Uri result2))
			{
				// As a second attempt, all spaces are removed and the parse is retried before
				// giving up.
				uri = uri.Replace(@" ", @"");
				if (!Uri.TryCreate(uri, UriKind.RelativeOrAbsolute, out result2))
				{
					result = null;
					return false;
				}
			}
			result = new WebAddress(result2);
			return true;
		}

		/// <summary>
		/// Parses the specified URI into a WebAddress, doing a small degree of manual processing
		/// </summary>
		/// <param name="uri">URI to parse</param>
		/// <returns>Resulting WebAddress</returns>
		/// <remarks>This method of parsing may not work in all cases, and should therefore be used in preference
		/// to WebAddress.Parse if possible</remarks>
		public static WebAddress ParseManual(string uri)
		{
			if (uri.Length == 0)
				return WebAddress.Invalid;
			WebAddress webAddress = new WebAddress();
			webAddress.userInfo = @"";
			int start = uri.IndexOf(@"://", StringComparison.Ordinal);
			if (start == -1)
			{
				webAddress.Scheme = @"invalid";
				start = 0;
			}
			else
			{
				webAddress.Scheme = uri.Substring(0, start);
				start += @"://".Length;
			}
			// If there is no slash after the host, the rest of the input is the host and the
			// resource is left empty.
			int resourceStart = uri.IndexOf('/', start);
			if (resourceStart == -1)
				resourceStart = uri.Length;
			string address = uri.Substring(start, resourceStart - start);
			int portStart = address.IndexOf(':');
			if (portStart == -1)
			{
				webAddress.Host = address;
				webAddress.Port = -1;
			}
			else
			{
				webAddress.Host = address.Substring(0, portStart);
				int portNumber;
				// A port that is not numeric is stored as -1 and treated as the default.
				webAddress.Port = int.TryParse(address.Substring(portStart + 1), out portNumber) ? portNumber : -1;
			}

			address = uri.Substring(resourceStart);
			int queryStart = address.IndexOf('?');
			if (queryStart == -1)
			{
				webAddress.Resource = address;
				webAddress.Query = "";
			}
			else
			{
				webAddress.Resource = address.Substring(0, queryStart);
				webAddress.Query = address.Substring(queryStart);
			}

			return webAddress;
		}

		/// <summary>
		/// Gets or sets the scheme for this WebAddress
		/// </summary>
		public string Scheme
		{
			get { return scheme; }
			set { scheme = value; toStringCacheDirty = true; }
		}
		/// <summary>
		/// Gets or sets the userinfo for this WebAddress
		/// </summary>
		public string UserInfo
		{
			get { return userInfo; }
			set { userInfo = value; toStringCacheDirty = true; }
		}

		/// <summary>
		/// Gets or sets the host for this WebAddress
		/// </summary>
		public string Host
		{
			get { return host; }
			set { host = value; toStringCacheDirty = true; }
		}

		/// <summary>
		/// Gets or sets the port for this WebAddress
		/// </summary>
		public int Port
		{
			// An unset port reports the scheme default, or 0 for unknown schemes.
			get { return port == -1 ? (int)(defaultPorts[scheme] ?? 0) : port; }
			set { port = value; toStringCacheDirty = true; }
		}

		/// <summary>
		/// Gets or sets the port for this WebAddress, without substituting the default value
		/// </summary>
		public int RawPort
		{
			get { return port; }
			// This setter leaves toStringCacheDirty alone, so ToString may return a stale port
			// until another property changes.
			set { port = value; }
		}
		/// <summary>
		/// Gets or sets the resource for this WebAddress
		/// </summary>
		public string Resource
		{
			get { return resource; }
			set { resource = value; toStringCacheDirty = true; }
		}
		/// <summary>
		/// Gets or sets the querystring for this WebAddress
		/// </summary>
		public string Query
		{
			get { return query; }
			set { query = value; toStringCacheDirty = true; }
		}

		/// <summary>
		/// Determines if this WebAddress has the default port specified
		/// </summary>
		public bool IsDefaultPort
		{
			get { return port == -1; }
		}


		/// <summary>
		/// Gets the base Uri, without the querystring
		/// </summary>
		/// <returns>Base Uri</returns>
		public string GetBaseUri()
		{
			// The port and userinfo are left out of this value.
			return scheme + @"://" + host + resource;
		}

		/// <summary>
		/// Decodes the passed querystring
		/// </summary>
		/// <param name="sValue">Querystring to decode</param>
		/// <returns>Decodes string, "" on error</returns>
		public static string DecodeQuery(string sValue)
		{
			try
			{
				// "+" becomes a space before unescaping, following form encoding. A malformed
				// escape returns "" rather than throwing.
				return Uri.UnescapeDataString(sValue.Replace('+', ' '));
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Decode the keyword
		/// </summary>
		/// <param name="sValue">String to decode</param>
		/// <returns>Decoded keyword or "" on error</returns>
		private static string DecodeKeyword(string sValue)
		{
			try
			{
				return Uri.UnescapeDataString(sValue.Replace('+', ' ')).Trim('"');
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Returns the potential keyword from the query string
		/// </summary>
		public string Keyword()
		{
			int len = query.Length;
			int i = 0;
			int start = 0;
			bool knownKey = false;

			// Leading "?" is skipped so the first key is read correctly.
			if (i < len && query[i] == '?') i++;

			while (i < len)
			{
				start = i;
				while (i < len && query[i] != '=' && query[i] != '&')
				{
					i++;
				}

				if (i < len)
				{
					// knownKey is set only when an "=" is found. A bare "&" segment keeps the flag
					// from the previous key.
					if (query[i] == '=')
					{
						knownKey = queryLookup.ContainsKey(query.Substring(start, i - start));
					}

					i++;

					if (knownKey)
					{
						start = i; // Start of value;
						while (i < len && query[i] != '&')
						{
							i++;
						}

						string keyword = DecodeKeyword(query.Substring(start, i - start)).Trim();

						// Check keyword for other stuff
						if (!keyword.StartsWith(@"info:", StringComparison.Ordinal) &&
							!keyword.StartsWith(@"tbn:", StringComparison.Ordinal) &&
							!keyword.StartsWith(@"http:", StringComparison.Ordinal) &&
							(((keyword.IndexOf('=') <= -1) || (keyword.IndexOf(' ') != -1))))
						{
							return keyword;
						}
					}
				}
			}

			return @"";
		}

		/// <summary>
		/// Returns a string representation of the WebAddress
		/// </summary>
		/// <returns>String that represents the SyviNia address</returns>
		public override string ToString()
		{
			// The cached string is rebuilt only after a setter has marked it dirty.
			if (toStringCacheDirty)
			{
				StringBuilder sb = new StringBuilder();
				if (StringComparer.OrdinalIgnoreCase.Equals(scheme, @"http") || StringComparer.OrdinalIgnoreCase.Equals(scheme, @"ftp")
					|| StringComparer.OrdinalIgnoreCase.Equals(scheme, @"https"))
				{
					sb.Append(scheme);
					sb.Append(@"://");
					if (userInfo != null && userInfo != "")
					{
						sb.Append(userInfo);
						sb.Append(@"@");
					}
					sb.Append(host);
					if (port != -1)
					{
						sb.Append(':');
						sb.Append(port);
					}
					sb.Append(resource);
					if (query != null && query != "")
						sb.Append(query);
				}
				else
				{
					// Schemes other than http, https and ftp, including "invalid" and "relative",
					// are written without "//", host or port.
					sb.Append(scheme);
					sb.Append(@":");
					sb.Append(resource);
					if (query != null && query != "")
						sb.Append(query);
				}
				toStringCache = sb.ToString();
				toStringCacheDirty = false;
			}
			return toStringCache;
		}

		private string toStringCache;
		private bool toStringCacheDirty = true;


		#region IConvertible Members

		public TypeCode GetTypeCode()
		{
			return Type.GetTypeCode(this.GetType());
		}

		public bool ToBoolean(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public byte ToByte(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public char ToChar(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public DateTime ToDateTime(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public decimal ToDecimal(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public double ToDouble(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public short ToInt16(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public int ToInt32(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public long ToInt64(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public sbyte ToSByte(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public float ToSingle(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public string ToString(IFormatProvider provider)
		{
			// This is the only IConvertible conversion supported. All others throw
			// InvalidCastException.
			return ToString();
		}

		public object ToType(Type conversionType, IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public ushort ToUInt16(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public uint ToUInt32(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}

		public ulong ToUInt64(IFormatProvider provider)
		{
			throw new InvalidCastException();
		}
		#endregion
	}
}
