using System;
using System.Diagnostics;
using System.Net;

namespace SyviNia.Library
{
	/// <summary>
	/// Global class to get Web request and client objects with proxy taken into account
	/// </summary>
	public static class WebAccess
	{
		/// <summary>
		/// Creates a new WebRequest for the specified URI string
		/// </summary>
		/// <param name="url">URI to the desired resource</param>
		/// <returns>New WebRequest</returns>
		public static WebRequest GetRequest(string url)
		{
			return GetRequest(new Uri(url));
		}

		/// <summary>
		/// Creates a new WebRequest for the specified Uri object
		/// </summary>
		/// <param name="uri">Uri of the desired resource</param>
		/// <returns>New WebRequest</returns>
		public static WebRequest GetRequest(Uri uri)
		{
			WebRequest request = WebRequest.Create(uri);
			request.Proxy = ProxySettings.GetProxy();
			return request;
		}

		/// <summary>
		/// Gets a new WebClient object
		/// </summary>
		/// <returns>New WebClient</returns>
		public static WebClient GetClient()
		{
			return new WebClient { Proxy = ProxySettings.GetProxy() };
		}

		/// <summary>
		/// Contains settings for the proxy to be used for web access
		/// </summary>
		public static class ProxySettings
		{
			private static string host;
			private static int port;
			private static string username;
			private static string password;
			private static string domain;

			/// <summary>
			/// Gets or sets the mode the proxy operates in
			/// </summary>
			public static ProxyMode Mode { get { return mode; } set { mode = value; } }
			/// <summary>
			/// Gets or sets the authentication mode the proxy uses
			/// </summary>
			public static ProxyAuthMode AuthMode { get { return authMode; } set { authMode = value; } }
			/// <summary>
			/// Gets or sets the host the proxy uses
			/// </summary>
			public static string Host { get { return host; } set { host = value; } }
			/// <summary>
			/// Gets or sets the port the proxy uses
			/// </summary>
			public static int Port { get { return port; } set { port = value; } }
			/// <summary>
			/// Gets or sets the username used to access the proxy server
			/// </summary>
			public static string Username { get { return username; } set { username = value; } }
			/// <summary>
			/// Gets or sets the password used to access the proxy server
			/// </summary>
			public static string Password { get { return password; } set { password = value; } }
			/// <summary>
			/// Gets or sets the domain used to access the proxy server
			/// </summary>
			public static string Domain { get { return domain; } set { domain = value; } }

			private static ProxyMode mode = ProxyMode.Default;
			private static ProxyAuthMode authMode = ProxyAuthMode.Auto;

			/// <summary>
			/// Gets a new WebProxy object using the current settings
			/// </summary>
			/// <returns>WebProxy object using the current settings</returns>
			public static IWebProxy GetProxy()
			{
				WebProxy result = null;
				switch (mode)
				{
					case ProxyMode.None:
						result = new WebProxy();
						break;
					case ProxyMode.Specified:
						// host must be set when mode is Specified, otherwise WebProxy receives a
						// null host.
						result = new WebProxy(host, port);
						break;
					default:
						// GetDefaultProxy is obsolete but still returns the system proxy settings.
						result = WebProxy.GetDefaultProxy();
						break;
				}
				switch (authMode)
				{
					// Any other authMode value leaves the proxy's default credentials unchanged.
					case ProxyAuthMode.None:
						result.Credentials = null;
						break;
					case ProxyAuthMode.Auto:
						result.Credentials = CredentialCache.DefaultNetworkCredentials;
						break;
					case ProxyAuthMode.Manual:
						string unencryptedPassword = "";
						try
						{
							// If decoding fails, the stored value is used as the plain password.
							unencryptedPassword = RollingEncryption.Decode(Password, CryptoKeys.Common);
						}
						catch
						{
							Trace.WriteLine(@"Unable to decrypt password for use with web proxy");
							unencryptedPassword = Password;
						}
						result.Credentials = new NetworkCredential(Username, unencryptedPassword, Domain);
						break;
				}
				return result;
			}
		}
	}
}
