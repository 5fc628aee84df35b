/*
 * Connects to a remote web module service through a SOAP proxy and downloads data from it.
 * WebModuleClient holds the server address, credential and certificate settings and saves and
 * loads them as XML. Connect checks the service version, logs in, confirms the login with a
 * heartbeat, starts a five-second heartbeat timer and an update check thread, and then loads
 * build, registration and permission data. ReloadPermissions reads the permissions through
 * WebModuleDownloadStream. That stream opens a transfer on the service and reads its bytes from a
 * TCP data port, from repeated service calls, or from a file on a share. Disconnect clears the
 * session state, and closing the stream ends the transfer on the service.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.Web;
using System.Xml;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using SyviNia.Library;
using SyviNia.Common;
using System.Timers;
using static SyviNia.Library.WebAccess;
using SyviNia.Updater;
using SyviNia.Analyzer.VantageWebModule;

namespace SyviNia.Analyzer.Classes
{
	/// <summary>
	/// Holds one connection's settings and session state, and drives the connect, heartbeat and
	/// disconnect sequence against the service.
	/// </summary>
	public class WebModuleClient : ISyviNiaXml
	{
		/// <summary>
		/// Connect compares the service's reported version with this value and refuses to continue
		/// on any difference.
		/// </summary>
		public const int	ExpectedModuleServiceVersion = 6;
		/// <summary>
		/// Sent to the server and compared with the server's reply during the data-port handshake
		/// in WebModuleDownloadStream.Connect.
		/// </summary>
		public const byte	ExpectedTransferProtocolVersion = 0x02;

		bool						syncRequired;
		string						server;
		bool						useCredentials;
		bool						useCertificate;
		string						username;
		string						password;
		string						domain;
		X509Certificate2			certificate;
		bool						secure;
		bool						rememberPassword;
		string						loginName;
		/// <summary>
		/// Created in the parameterless constructor, which every other constructor chains to, so it
		/// is set on every instance.
		/// </summary>
		WebModuleServiceInterface	service;
		PermissionSet				permissions;
		string						build;
		string						registration;
		/// <summary>
		/// Holds the failure from the last permission download. It is cleared by a successful
		/// download, by Connect and by Disconnect.
		/// </summary>
		Exception					transferError;
		/// <summary>
		/// A new timer is made by each Connect. Disconnect stops it and drops it.
		/// </summary>
		System.Timers.Timer			heartbeatTimer;
		WebModuleUpdateStatus		updateStatus;
		/// <summary>
		/// Set by AbortConnect and checked by Connect only after every connect step has finished.
		/// </summary>
		bool						connectAborted;
		Exception					lastError;
		/// <summary>
		/// Read and written through the Connecting property, which takes a lock on this object.
		/// </summary>
		bool						connecting;

		#region Public members

		/// <summary>
		/// IAsyncResult whose constructor starts Connect on a new thread. Callers poll IsCompleted
		/// or Finished, since AsyncWaitHandle returns null and there is no handle to wait on.
		/// </summary>
		class AsyncConnectHandler : IAsyncResult 
		{
			bool				finished;
			bool				connected;
			WebModuleClient		client;

			public AsyncConnectHandler(WebModuleClient client) 
			{
				this.client = client;
				finished = false;
				connected = false;

				// The thread starts inside the constructor, so the attempt is already running when
				// AsyncConnect returns.
				new Thread(attemptConnect).Start();
			}

			/// <summary>
			/// Exceptions from Connect are stored in the client's LastError instead of escaping,
			/// because an unhandled exception on this thread would end the process. Connected stays
			/// false on failure.
			/// </summary>
			void attemptConnect() 
			{
				Finished = false;

				try {
					client.Connect();
					Connected = true;
				}
				catch (Exception e) {
					client.LastError = e;
				}

				// Finished is set only after Connected, so a caller that sees Finished as true
				// reads the final Connected value.
				Finished = true;
			}

			public bool Finished 
			{
				set 
				{
					lock (this) {
						finished = value;
					}
				}

				get 
				{
					lock (this) {
						return finished;
					}
				}
			}
		
			public bool Connected 
			{
				set 
				{
					lock (this) {
						connected = value;
					}
				}

				get 
				{
					lock (this) {
						return connected;
					}
				}
			}

			public object AsyncState 
			{
				get 
				{
					return null;
				}
			}

			public WaitHandle AsyncWaitHandle 
			{
				get 
				{
					return null;
				}
			}

			public bool CompletedSynchronously 
			{
				get 
				{
					return false;
				}
			}
			
			/// <summary>
			/// Returns the same flag as Finished.
			/// </summary>
			public bool IsCompleted
			{
				get 
				{
					return finished;
				}
			}
		}

		public WebModuleClient() 
		{
			service = new WebModuleServiceInterface(this);
		}

		/// <summary>
		/// Leaves UseCredentials and UseCertificate false. Only Read or the setters change them.
		/// </summary>
		public WebModuleClient(string server, bool secure, string domain, string username, string password, bool rememberPassword) : this()
		{
			this.server = server;
			this.secure = secure;
			this.domain = domain;
			this.username = username;
			this.password = password;
			this.rememberPassword = rememberPassword;
		}

		/// <summary>
		/// Fills the settings from a WebModuleClient XML element through Read.
		/// </summary>
		public WebModuleClient(XmlReader reader)
			:
			this() 
		{
			Read(reader);
		}

		public bool SyncRequired 
		{
			set 
			{
				syncRequired = value;
			}

			get 
			{
				return syncRequired;
			}
		}

		public string Server 
		{
			set 
			{
				server = value;
			}

			get 
			{
				return server;
			}
		}

		public bool UseCredentials 
		{
			get { return useCredentials; }
			set { useCredentials = value; }
		}

		public bool UseCertificate 
		{
			get { return useCertificate; }
			set { useCertificate = value; }
		}

		public string Username 
		{
			set 
			{
				username = value;
			}

			get 
			{
				return username;
			}
		}

		public string Password 
		{
			set 
			{
				password = value;
			}

			get 
			{
				return password;
			}
		}

		public string Domain 
		{
			set 
			{
				domain = value;
			}

			get 
			{
				return domain;
			}
		}

		public X509Certificate2 Certificate 
		{
			set 
			{
				certificate = value;
			}

			get 
			{
				return certificate;
			}
		}

		public bool Secure 
		{
			set 
			{
				secure = value;
			}

			get 
			{
				return secure;
			}
		}

		public bool RememberPassword 
		{
			set 
			{
				rememberPassword = value;
			}

			get 
			{
				return rememberPassword;
			}
		}

		/// <summary>
		/// Set from WhoAmI during Connect and cleared by Disconnect. Returns fallback text while it
		/// is null.
		/// </summary>
		public string LoginName
		{
			get { return (loginName != null ? loginName : "Not logged in"); }
		}

		public WebModuleServiceInterface Service 
		{
			get 
			{
				return service;
			}
		}

		/// <summary>
		/// Queries the service on every read, so the value can change between calls.
		/// </summary>
		public bool ServiceAvailable 
		{
			get 
			{
				return service.IsAvailable();
			}
		}

		public PermissionSet Permissions 
		{
			set 
			{
				permissions = value;
			}

			get 
			{
				return permissions;
			}
		}

		public string Build 
		{
			get 
			{
				return build;
			}
		}

		public string Registration 
		{
			get 
			{
				return registration;
			}
		}

		public Exception TransferError
		{
			get { return transferError; }
		}

		public string HostName
		{
			get { return new Uri(GetUrl("/")).Host; }
		}

		public WebModuleUpdateStatus UpdateStatus
		{
			get { return updateStatus; }
		}

		/// <summary>
		/// Reports false while Connect is running, even if the service is reachable. This makes the
		/// heartbeat timer skip its work until the connect sequence ends.
		/// </summary>
		public bool Connected
		{
			get { return (!connecting) && service.IsAvailable(); }
		}

		public IAsyncResult AsyncConnect() 
		{
			return new AsyncConnectHandler(this);
		}
	
		/// <summary>
		/// Only sets a flag. A running Connect still finishes every step, then disconnects and
		/// throws "Connection aborted by user".
		/// </summary>
		public void AbortConnect() 
		{
			connectAborted = true;
		}

		public Exception LastError
		{
			set 
			{
				lock (this) {
					lastError = value;
				}
			}

			get 
			{
				lock (this) {
					return lastError;
				}
			}
		}

		public bool Connecting
		{
			set 
			{
				lock (this) {
					connecting = value;
				}
			}

			get 
			{
				lock (this) {
					return connecting;
				}
			}
		}

		/// <summary>
		/// Runs the connect steps in this order: version check, login, heartbeat, WhoAmI, heartbeat
		/// timer, update check, then the information and permission reloads. Any failure
		/// disconnects and rethrows.
		/// </summary>
		public void Connect() 
		{
			if (Analyzer.WebModuleBetaExpired()) {
				throw new InvalidOperationException("This module has expired.");
			}

			// Rejects a second call while the Connecting flag is still set.
			if (Connecting) {
				throw new WebModuleClientException("Client is already attempting connection");
			}

			// Set before the outer try so that its finally always clears the flag.
			// ReloadPermissions relies on the flag being true during this phase, because Connected
			// is false then.
			Connecting = true;

			try {
			try {
				connectAborted = false;
				LastError = null;
				transferError = null;
				updateStatus = WebModuleUpdateStatus.None;

				// Check compatible protocol versions
				int version = service.ModuleServiceVersion();

				// A mismatch throws before login, so no session or timer exists yet when the catch
				// below disconnects.
				if ((version != ExpectedModuleServiceVersion)) {
					throw new WebModuleClientException(
						String.Format("Protocol versions are incompatible. (Service version '{0}' is different to client version '{1}')\n\n" +
						"Please make sure you are running the latest version of both "+Analyzer.AppStrings["FullName"]+" and the Web Module.\n\n" +
						"To update "+Analyzer.AppStrings["Name"]+", select Tools | Check for updates.\n\nTo update the Web Module, login to the server running the web module, " +
						"right-click the web module icon in the system tray and select ‘Check for updates’.", version, ExpectedModuleServiceVersion)
						);
				}

				// Login
				string userName = domain != null && domain != "" ? domain+"\\"+username : username;
				string message;

				// Login uses the domain-qualified name. For example, domain "CORP" and user "bob"
				// give "CORP\bob". A null or empty domain sends the user name alone.
				if (!service.Login(userName, Password, out message)) {
					Disconnect();
					throw new WebModuleClientException("Unable to log in: "+message);
				}

				// The exception thrown for a false heartbeat is also caught here, so it reaches
				// the caller wrapped as the inner exception of "Unable to perform heartbeat".
				try {
					// Verify login
					if (!service.Heartbeat()) {
						Disconnect();
						throw new WebModuleClientException("Login not confirmed by heartbeat");
					}
				} catch (Exception e) {
					throw new WebModuleClientException(this, "Unable to perform heartbeat", e);
				}

				// Retrieve our user name as seen by the server
				loginName = service.WhoAmI();

				// Start heartbeat timer
				heartbeatTimer = new System.Timers.Timer(5000.0);
				// System.Timers.Timer repeats by default, so the handler runs every 5000 ms on a
				// thread-pool thread until Disconnect stops it.
				heartbeatTimer.Elapsed += new ElapsedEventHandler(HeartbeatTimer_Elapsed);
				heartbeatTimer.Start();

				// The update check runs on its own thread, so Connect does not wait for it. With
				// the option off, the status is marked Disabled.
				if (Analyzer.Options.GetBoolean("CheckUpdatesOnStart", true)) {
					AsyncCheckUpdates();
				} else {
					updateStatus = WebModuleUpdateStatus.Disabled;
				}

				// Both reloads run while Connecting is still true, which ReloadPermissions needs
				// in order to download anything.
				ReloadInformation();
				ReloadPermissions();
			}
			catch (Exception e) {
				TraceLine("Error during connect phase: {0}", e);
				Disconnect();
				throw e;
			}

			// The abort flag is checked only here, after every step has succeeded, so an abort
			// undoes a finished connection.
			if (connectAborted) {
				TraceLine("Connection aborted by user");
				Disconnect();
				throw new WebModuleClientException("Connection aborted by user");
			}
			} finally { Connecting = false; }
		}

		/// <summary>
		/// Builds a SOAP proxy for "/Service.asmx" with a fresh cookie container. The timeout is in
		/// milliseconds, so the default of 30 * 60 seconds becomes 1,800,000 ms. A value of -1
		/// means no timeout.
		/// </summary>
		public Service BuildSoap() {
			string url = GetUrl("/Service.asmx");

			Service soap = new Service();
			soap.CookieContainer = new CookieContainer();

			// With the bypass option on (the default), an empty WebProxy is used and requests go
			// direct instead of through the configured proxy.
			if (Analyzer.Options.GetBoolean("WebModuleProxyBypass", true)) {
				soap.Proxy = new WebProxy();
			} else {
				soap.Proxy = ProxySettings.GetProxy();
			}

			soap.PreAuthenticate = false;

			if (Analyzer.Options.GetBoolean("WebModuleUseTimeout", true))
				soap.Timeout = Analyzer.Options.GetInt32("WebModuleTimeout", 30 * 60) * 1000;
			else
				soap.Timeout = -1;

			// A certificate is attached only when UseCertificate is on and a certificate was
			// found.
			if (UseCertificate && certificate != null) {
				soap.ClientCertificates.Add(certificate);
			}
			// When UseCredentials is off, the proxy keeps whatever credential settings Service
			// gives it by default.
			if (UseCredentials) {
				soap.UseDefaultCredentials = false;
				soap.Credentials = new NetworkCredential(username, password, domain);
			}

			soap.Url = url;

			// ServicePointManager is process-wide, so this turns off Expect: 100-continue for
			// every later request in the process.
			ServicePointManager.Expect100Continue = false;

			return soap;
		}

		/// <summary>
		/// Clears local session state and the SOAP object. It is also called from the heartbeat
		/// thread, and a later Connect is needed before any further service calls.
		/// </summary>
		public void Disconnect()
		{
			TraceLine("Disconnecting.");
			transferError = null;

			if (heartbeatTimer != null) {
				heartbeatTimer.Stop();
				heartbeatTimer = null;
			}

			loginName = null;
			permissions = null;

			UnloadInformation();

			service.ClearSoap();

			TraceLine("Disconnected.");
		}

		/// <summary>
		/// Disconnects first so that the timer and cached state are dropped, rebuilds the proxy,
		/// and then connects. Connect's exceptions pass to the caller.
		/// </summary>
		public void Reconnect() {
			System.Diagnostics.Trace.WriteLine("Disconnecting/Clearing any existing connection settings...");
			Disconnect();
			System.Diagnostics.Trace.WriteLine("Rebuilding service soap object");
			service.BuildSoap();
			System.Diagnostics.Trace.WriteLine("Connecting...");
			Connect();
		}

		void AsyncCheckUpdates() 
		{
			new System.Threading.Thread(CheckUpdates).Start();
		}

		/// <summary>
		/// Runs on its own thread. The status moves from Searching to Available, UpToDate or Error,
		/// and readers see it through UpdateStatus.
		/// </summary>
		void CheckUpdates() 
		{
			updateStatus = WebModuleUpdateStatus.Searching;

			try {
				SyviNia.Updater.Updater u = Analyzer.CreateUpdater(null);

				u.ProductID = 21;
				u.SerialNumber = "";
				u.PrimaryAssemblyPath = "SyviNia.Vantage.WebModule.dll";
				u.BuildNumber = service.ModuleBuild();

				if (u.CheckForNew(true)) {
					updateStatus = WebModuleUpdateStatus.Available;
				} else {
					updateStatus = WebModuleUpdateStatus.UpToDate;
				}
			} catch (Exception e) {
				Trace.WriteLine("Error while finding updates for web module: " + e.ToString());
				updateStatus = WebModuleUpdateStatus.Error;
			}
		}

		/// <summary>
		/// Any service failure here leaves "Not available" in both values instead of failing the
		/// connect.
		/// </summary>
		void ReloadInformation() 
		{
			try 
			{
				build = service.ModuleBuild();
				registration = service.ModuleRegistrationStatus();
			}
			catch 
			{
				build = "Not available";
				registration = "Not available";
			}
		}

		void UnloadInformation() 
		{
			build = null;
			registration = null;
		}

		public string GetUrl(string subPath) 
		{
			return String.Format(
				(secure ? "https://{0}{1}" : "http://{0}{1}"),
				server, subPath
				);
		}

		/// <summary>
		/// UrlPathEncode is applied to the whole URL, including the query string.
		/// </summary>
		public string GetReportUrl(Guid reportGuid) 
		{
			return HttpUtility.UrlPathEncode(
				GetUrl(String.Format("/Reports/Show.aspx?id={0}", reportGuid))
				);
		}

		public string GetAnalysisCreateUrl() 
		{
			return GetUrl("/Analysis/Create.aspx");
		}

		public string GetStorageUrl(object storageGuid) 
		{
			return GetUrl(String.Format("/Options/Storages/Info.aspx?storage={0}", storageGuid));
		}

		/// <summary>
		/// Does nothing and keeps the old permissions when neither Connected nor Connecting is
		/// true. On a download failure it records transferError and installs an empty
		/// PermissionSet.
		/// </summary>
		public void ReloadPermissions() 
		{
			// Permit permissions to be reloaded even if we're currently trying to connect.  This is required
			// because the granting of permissions happens after the login has been verified in the Connect() method

			if (Connected || Connecting) 
			{
				try 
				{
					// The stream is opened first so that its transfer GUID exists. The service is
					// then told to fill that transfer, and the XML is read back from the stream.
					// Disposing the stream closes the transfer.
					using (WebModuleDownloadStream download = new WebModuleDownloadStream(this))
					{
						Service.DownloadPermissions(download.DownloadGuid);
						Permissions = (PermissionSet) XmlSupport.Read(download, typeof(PermissionSet));
					}
					transferError = null;
				}
				catch (Exception e) 
				{
					transferError = e;
					Trace.WriteLine("Unable to retrieve permissions from server: " + e.ToString());
					Permissions = new PermissionSet();
				}
			}
		}

		#endregion Public members

		#region Private members

		/// <summary>
		/// Runs on a timer thread. A false result or an exception disconnects, and the disconnect
		/// also stops this timer. Only an exception is recorded in LastError.
		/// </summary>
		void HeartbeatTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (Connected) 
			{
				try 
				{
					if (!service.Heartbeat()) 
					{
						TraceLine("Heartbeat returned false. Disconnecting.");
						Disconnect();
					}
				}
				catch (Exception exception) 
				{
					TraceLine("Error occurred during heartbeat: {0}", exception);
					LastError = new WebModuleClientException(this, "Unable to perform heartbeat", exception);
					Disconnect();
				}
			}
		}

		/// <summary>
		/// The message is passed through String.Format, so any braces in info must be valid
		/// placeholders.
		/// </summary>
		void TraceLine(string info, params object[] args) 
		{
			Trace.WriteLine("Web Module Client '" + ToString() +"': " + String.Format(info, args));
		}

		public override string ToString()
		{
			return server;
		}

		#endregion Private members

		#region ISyviNiaXml members

		/// <summary>
		/// An empty element is consumed and the method returns with every field unchanged.
		/// Otherwise every setting is reset to a default before the child elements are applied.
		/// </summary>
		public void Read(XmlReader reader) 
		{
			if (reader.IsEmptyElement) 
			{
				reader.ReadStartElement("WebModuleClient");
				return;
			}

			reader.ReadStartElement("WebModuleClient");

			// Set defaults
			useCredentials	= true;
			useCertificate	= false;
			server			= null;
			secure			= false;
			domain			= null;
			username		= null;
			password		= null;
			rememberPassword = false;
			certificate		= null;
			SyncRequired	= false;

			// Load values
			while (reader.NodeType != XmlNodeType.EndElement) 
			{
				// Each case consumes its element and unknown names are skipped, so the reader
				// always moves toward the closing element.
				switch (reader.Name) 
				{
#pragma warning disable CS0618
					case "Server":
						server = reader.ReadElementString();
						break;
					case "Secure":
						secure = XmlSupport.ReadBoolean(reader, false);
						break;
					case "SyncRequired":
						syncRequired = XmlSupport.ReadBoolean(reader, false);
						break;
					case "Domain":
						domain = reader.ReadElementString();
						break;
					case "Username":
						username = reader.ReadElementString();
						break;
					// Any saved password implies it was remembered. If decoding fails, the
					// password becomes empty instead of failing the whole read.
					case "Password":
						try 
						{
							password = RollingEncryption.Decode(reader.ReadElementString(), CryptoKeys.Common);
						} 
						catch
						{
							Trace.WriteLine("Unable to decrypt password while reading WebModuleClient");
							password = "";
						}
						rememberPassword = true;
						break;
					// Sets both flags from one value. Because elements apply in order, a later
					// UseCredentials or UseCertificate element overrides it. Write never emits
					// AuthMode.
					case "AuthMode":
						WebModuleAuthMode authMode = (WebModuleAuthMode) Enum.Parse(typeof(WebModuleAuthMode), reader.ReadElementString());
						UseCredentials = (authMode == WebModuleAuthMode.Credential);
						UseCertificate = (authMode == WebModuleAuthMode.Certificate);
						break;
					case "UseCredentials":
						useCredentials = XmlSupport.ReadBoolean(reader, true);
						break;
					case "UseCertificate":
						useCertificate = XmlSupport.ReadBoolean(reader, false);
						break;
					// Matches by serial number in the store opened by the parameterless X509Store
					// constructor, which is the current user's personal store. If nothing matches,
					// the certificate stays null.
					case "Certificate":
						string serial = reader.ReadElementString();
						X509Store store = new X509Store();
						store.Open(OpenFlags.OpenExistingOnly);
						certificate = null;
						foreach (X509Certificate2 cert in store.Certificates) 
						{
							if (cert.SerialNumber == serial) 
							{
								certificate = cert;
								break;
							}
						}
						store.Close();
						break;
#pragma warning restore CS0618
					default:
						reader.Skip();
						break;
				}
			}

			reader.ReadEndElement();
		}

		/// <summary>
		/// Booleans are written as "True" or "False". Secure is written only when a server is set,
		/// and the password is written only when it is remembered and non-null.
		/// </summary>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("WebModuleClient");
			writer.WriteElementString("UseCredentials", useCredentials.ToString());
			writer.WriteElementString("UseCertificate", useCertificate.ToString());
			if (server != null) {
				writer.WriteElementString("Server", server);
				writer.WriteElementString("Secure", secure.ToString());
			}
			writer.WriteElementString("SyncRequired", syncRequired.ToString());
			if (username != null) {
				writer.WriteElementString("Username", username);
			}
			if (domain != null) {
				writer.WriteElementString("Domain", domain);
			}
#pragma warning disable CS0618
			if (rememberPassword && password != null) {
				writer.WriteElementString("Password", RollingEncryption.Encode(password, CryptoKeys.Common));
			}
#pragma warning restore CS0618
			if (certificate != null) {
				writer.WriteElementString("Certificate", certificate.SerialNumber);
			}
			writer.WriteEndElement();
		}
		
		#endregion ISyviNiaXml members

		/// <summary>
		/// First checks the current session. Exceptions from that check are ignored. It then makes
		/// up to five reconnect attempts: the countdown goes 5, 4, 3, 2, 1 in the trace, which
		/// gives five tries. It returns false after all fail, and LastError then holds the last
		/// exception.
		/// </summary>
		public bool EnsureConnection() {
			System.Diagnostics.Trace.WriteLine("Ensuring connection for web module +"+ToString());
			try {
				if (Connected) {
					if (service.VerifyLogin()) return true;
					System.Diagnostics.Trace.WriteLine("Verification failure");
				} else {
					System.Diagnostics.Trace.WriteLine("Connection unavailable...attempting reconnection");
				}
			} catch {
			}

			int retries = 5;
			while (retries-- > 0) {
				try {
					System.Diagnostics.Trace.WriteLine(String.Format("Ensuring connection for web module '{0}'. {1} attempt(s) remain", this, retries + 1));
					Reconnect();
					if (ServiceAvailable) {
						if (service.VerifyLogin()) return true;
						System.Diagnostics.Trace.WriteLine("Verification failure");
					}
					System.Diagnostics.Trace.WriteLine("Connection unavailable...attempting reconnection");
				} catch (Exception e) {
					System.Diagnostics.Trace.WriteLine(String.Format("Error while establishing connection for web module '{0}': {1}", this, e));
					LastError = e;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// Forward-only, read-only stream over one service transfer. Length always returns 0, so
	/// readers must read until Read returns 0.
	/// </summary>
	public class WebModuleDownloadStream : Stream
	{
		WebModuleClient					client;
		readonly byte[]					transferBuffer = new byte[65536];
		readonly TransferMechanism		downloadMode;
  		long							totalRead;
		Guid							downloadGuid;
		System.Net.Sockets.TcpClient	tcpClient;
		readonly int					downloadPort;
		/// <summary>
		/// In WebService mode, holds the last chunk from TransferRead. lastServiceReadOffset marks
		/// how much of it has already been copied out.
		/// </summary>
		byte[]							lastServiceRead;
		int								lastServiceReadOffset;
		readonly string					downloadSharePath;
		Stream							downloadShareStream;

		/// <summary>
		/// Opens the transfer before asking for the mechanism. DataPort fetches a port and
		/// FileShare fetches a share path, while WebService needs neither. Any failure is wrapped
		/// in WebModuleClientException.
		/// </summary>
		public WebModuleDownloadStream(WebModuleClient client) 
		{
			try 
			{
				this.client = client;
				this.downloadGuid = client.Service.TransferOpen(TransferDirection.Download);
				this.downloadMode = client.Service.GetTransferMechanism();

				switch (downloadMode) 
				{
					case TransferMechanism.DataPort:
						this.downloadPort = client.Service.GetTransferDataPort();
						break;
					case TransferMechanism.FileShare:
						this.downloadSharePath = client.Service.GetTransferSharePath();
						this.downloadShareStream = null;
						break;
				}

				totalRead = 0L;

				Trace.WriteLine(String.Format("Opening Web Module download {0}", this.downloadGuid));
			}
			catch (Exception e) 
			{
				throw new WebModuleClientException(client, e);
			}
		}

		public Guid DownloadGuid
		{
			set { downloadGuid = value; }
			get { return downloadGuid; }
		}

		#region Stream members

		public override bool			CanRead { get { return true; } }
		public override bool			CanSeek { get { return false; } }
		public override bool			CanWrite { get { return false; } }
		public override void			Flush() { }

		public override long			Length { get { return 0; } }
		public override long			Position { get { throw new Exception("The method or operation is not implemented."); } set { throw new Exception("The method or operation is not implemented."); } }

		public override long			Seek(long offset, System.IO.SeekOrigin origin) { throw new Exception("The method or operation is not implemented."); }
		public override void			SetLength(long value) { throw new Exception("The method or operation is not implemented."); }

		public override void			Write(byte[] buffer, int offset, int count) { }

		/// <summary>
		/// Polls every 50 ms until size bytes are waiting or the socket reports a disconnect.
		/// Receive then fills the whole buffer, so callers pass a buffer exactly size bytes long.
		/// </summary>
		void SocketWaitRead(System.Net.Sockets.TcpClient client, byte[] buffer, int size) {
			while (client.Client.Connected && client.Available < size) {
				Thread.Sleep(50);
			}

			if (client.Available >= size) {
				client.Client.Receive(buffer);
			} else {
				throw new Exception("Socket could not be read. Possible disconnection");
			}
		}

		/// <summary>
		/// Handshake order: send the 16-byte transfer GUID, read one byte, send this client's
		/// protocol byte, read the server's protocol byte and compare it, send 255, then read one
		/// more byte.
		/// </summary>
		void Connect() {
			// Establish TCP connection
			tcpClient = new System.Net.Sockets.TcpClient(System.Net.Sockets.AddressFamily.InterNetwork);
			// HostName has no port, so the data port reported by the service is used instead.
			tcpClient.Connect(client.HostName, downloadPort);
			tcpClient.Client.Blocking = true;

			// Send transfer guid
			tcpClient.Client.Send(downloadGuid.ToByteArray());

			// Verify transfer protocol
			byte[] result = new byte[1];

			SocketWaitRead(tcpClient, result, 1);	// ReadByte();

			tcpClient.Client.Send(new byte[]{ WebModuleClient.ExpectedTransferProtocolVersion });

			byte[] protocol = new byte[1];
			SocketWaitRead(tcpClient, protocol, 1);	// Read transfer protocol version

			if (protocol[0] != WebModuleClient.ExpectedTransferProtocolVersion) {
				throw new Exception(String.Format("Transfer protocol version is incompatible. Client version {0}, Server version {1}",
					WebModuleClient.ExpectedTransferProtocolVersion,
					protocol[0]
					));
			}

			tcpClient.Client.Send(new byte[]{ 255 });
			SocketWaitRead(tcpClient, result, 1);
		}

		void Disconnect()
		{
			tcpClient.Client.Close();
			tcpClient.Close();
		}

		/// <summary>
		/// In DataPort mode, if no socket was ever opened, Close returns immediately and reaches
		/// neither TransferClose nor base.Close. If TransferClose fails, client is cleared first,
		/// so a repeated Close skips the service call.
		/// </summary>
		public override void			Close() 
		{
			if (client != null) 
			{
				switch (downloadMode) 
				{
					case TransferMechanism.DataPort:
						if (tcpClient == null)
							return;
						Disconnect();
						break;
					case TransferMechanism.FileShare:
						if (downloadShareStream != null)
							downloadShareStream.Close();
						break;
				}

				// Clear connection
				tcpClient = null;

				try 
				{
					// Close download
					client.Service.TransferClose(downloadGuid);
				}
				catch (Exception e) 
				{
					WebModuleClientException exception = new WebModuleClientException(client, e);
					client = null;

					Trace.WriteLine("Error while closing download transfer: " + e.ToString());
					throw exception;
				}

				client = null;
			}

			Trace.WriteLine(String.Format("Closing Web Module download {0} - {1:n0} bytes read", downloadGuid, totalRead));

			base.Close();
		}

		/// <summary>
		/// Requires offset 0. DataPort connects lazily on the first read, and Receive may return
		/// fewer than count bytes. WebService fills the buffer from buffered chunks; for example,
		/// count 100 with 60-byte chunks copies 60, fetches again, then copies 40, leaving 20 for
		/// the next call.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (offset != 0) 
				throw new ArgumentException("Offset must be zero", "offset");

			int read = 0;

			switch (downloadMode) 
			{
				case TransferMechanism.DataPort:
					if (tcpClient == null)
						Connect();
					read = tcpClient.Client.Receive(buffer, 0, count, System.Net.Sockets.SocketFlags.None);
					break;
				case TransferMechanism.WebService:
					int pos = 0;
					while (pos < count) 
					{
						// Copy from server we already got
						if (lastServiceRead != null && lastServiceReadOffset < lastServiceRead.Length) 
						{
							int copySize = Math.Min(count - pos, lastServiceRead.Length - lastServiceReadOffset);
							Array.Copy(lastServiceRead, lastServiceReadOffset, buffer, pos, copySize);
							pos += copySize;
							lastServiceReadOffset += copySize;
						}
						else 
						{
							lastServiceRead = client.Service.TransferRead(DownloadGuid);
							lastServiceReadOffset = 0;
							// An empty chunk ends this read with whatever was copied so far. The
							// next Read will call TransferRead again.
							if (lastServiceRead.Length == 0) 
								break;
						}
					}

					read = pos;
					break;
				case TransferMechanism.FileShare:
					// The transfer file is named after the GUID inside the share path and is
					// opened on the first read.
					if (downloadShareStream == null)
						this.downloadShareStream = System.IO.File.OpenRead(Path.Combine(downloadSharePath, downloadGuid.ToString()));

					read = downloadShareStream.Read(buffer, offset, count);
					break;
			}

			// The running total is reported only in the trace written by Close.
			totalRead += read;
			return read;
		}

		#endregion Stream members
	}

}
