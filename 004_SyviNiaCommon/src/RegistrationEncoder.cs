using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using SyviNia.Library;

namespace SyviNia.Common
{
	/// <summary>
	/// Each key is paired with one use below. KEY_REGISTRATION decodes the server's authorisation,
	/// KEY_REGISTERED encodes the stored code, and KEY_DATE encodes the trial start.
	/// </summary>
	internal class RegistrationEncoder
	{
		public RegistrationEncoder()
		{
		}

		public static readonly string KEY_REGISTRATION = "REGISTRATION_KEY_PLACEHOLDER";
		public static readonly string KEY_REGISTERED = "REGISTERED_KEY_PLACEHOLDER";
		public static readonly string KEY_DATE = "DATE_KEY_PLACEHOLDER";
		public static readonly string KEY_VERSION = "VERSION_KEY_PLACEHOLDER";
		public static readonly string KEY_USERLEVEL = "USERLEVEL_KEY_PLACEHOLDER";
		public static readonly string KEY_PERIOD_OVERRIDE = "PERIOD_OVERRIDE_KEY_PLACEHOLDER";
	}

	/// <summary>
	/// This exception is thrown by routines in Registration, containing a message
	/// from the registration server as to whether the registration was successful
	/// or not.
	/// </summary>
	public class RegistrationException : ApplicationException
	{
		private int result;

		/// <summary>
		/// Initializes the new RegistrationException class with the given
		/// parameters.
		/// </summary>
		/// <param name="message">Description of the failure.</param>
		/// <param name="result">Value that reflects what happened on the server-side.  This is a value corresponding to RegistrationResult.</param>
		public RegistrationException(string message, int result) : base(message)
		{
			this.result = result;
		}

		/// <summary>
		/// Holds the the value that reflects what happened on the server-side.
		/// This is a value corresponding to the constants in RegistrationResult.
		/// </summary>
		public int Result
		{
			get
			{
				return result;
			}
		}
	}

	/// <summary>
	/// Holds static members only; the private constructor prevents instances.
	/// </summary>
	public class Registration
	{
		private Registration()
		{
		}

		private static Uri DefaultUrl = new Uri("http://newregistrations.example/registration.dll");

		private static Uri BuildSubmitUrl(Uri uri, RegistrationInfo info, int softwareID, string buildNumber)
		{
			// "?" is always appended, so the base address must carry no query string of its own.
			// Every value is URL-encoded, and the machine name is sent as well.
			StringBuilder str = new StringBuilder(uri.ToString());
			str.Append("?submit=true");
			str.Append("&softwareid="); str.Append(HttpUtility.UrlEncode(softwareID.ToString()));
            str.Append("&Username="); str.Append(HttpUtility.UrlEncode(info.Username));
            str.Append("&CompanyName="); str.Append(HttpUtility.UrlEncode(info.Company));
            str.Append("&SerialNumber="); str.Append(HttpUtility.UrlEncode(info.Serial));
            str.Append("&BuildNumber="); str.Append(HttpUtility.UrlEncode(buildNumber));
            str.Append("&EmailAddress="); str.Append(HttpUtility.UrlEncode(info.Email));
            str.Append("&Address1="); str.Append(HttpUtility.UrlEncode(info.Address1));
            str.Append("&Address2="); str.Append(HttpUtility.UrlEncode(info.Address2));
            str.Append("&City="); str.Append(HttpUtility.UrlEncode(info.City));
            str.Append("&State="); str.Append(HttpUtility.UrlEncode(info.State));
            str.Append("&PostCode="); str.Append(HttpUtility.UrlEncode(info.Postcode));
            str.Append("&Country="); str.Append(HttpUtility.UrlEncode(info.Country));
            str.Append("&Phone="); str.Append(HttpUtility.UrlEncode(info.Phone));
            str.Append("&Fax="); str.Append(HttpUtility.UrlEncode(info.Fax));
			str.Append("&Computer="); str.Append(HttpUtility.UrlEncode(Environment.MachineName));
			return new Uri(str.ToString());
		}

		private static Uri BuildUnlockUrl(Uri uri, RegistrationInfo info, int softwareID, string buildNumber)
		{
			// Differs from the submit URL in the verify flag, and in sending UnlockCode instead of
			// the postal and phone fields.
			StringBuilder str = new StringBuilder(uri.ToString());
			str.Append("?verify=true");
			str.Append("&softwareid="); str.Append(HttpUtility.UrlEncode(softwareID.ToString()));
			str.Append("&Username="); str.Append(HttpUtility.UrlEncode(info.Username));
			str.Append("&CompanyName="); str.Append(HttpUtility.UrlEncode(info.Company));
			str.Append("&SerialNumber="); str.Append(HttpUtility.UrlEncode(info.Serial));
			str.Append("&BuildNumber="); str.Append(HttpUtility.UrlEncode(buildNumber));
			str.Append("&EmailAddress="); str.Append(HttpUtility.UrlEncode(info.Email));
			str.Append("&UnlockCode="); str.Append(HttpUtility.UrlEncode(info.Unlock));
			str.Append("&Computer="); str.Append(HttpUtility.UrlEncode(Environment.MachineName));
			return new Uri(str.ToString());
		}

		private static Uri BuildRevertUrl(Uri uri, RegistrationInfo info, int softwareID, string buildNumber)
		{
			// Sends the same fields as the unlock URL; only the revert flag differs.
			StringBuilder str = new StringBuilder(uri.ToString());
			str.Append("?revert=true");
			str.Append("&softwareid="); str.Append(HttpUtility.UrlEncode(softwareID.ToString()));
			str.Append("&Username="); str.Append(HttpUtility.UrlEncode(info.Username));
			str.Append("&CompanyName="); str.Append(HttpUtility.UrlEncode(info.Company));
			str.Append("&SerialNumber="); str.Append(HttpUtility.UrlEncode(info.Serial));
			str.Append("&BuildNumber="); str.Append(HttpUtility.UrlEncode(buildNumber));
			str.Append("&EmailAddress="); str.Append(HttpUtility.UrlEncode(info.Email));
			str.Append("&UnlockCode="); str.Append(HttpUtility.UrlEncode(info.Unlock));
			str.Append("&Computer="); str.Append(HttpUtility.UrlEncode(Environment.MachineName));
			return new Uri(str.ToString());
		}

		private static byte[] GetBytes(Stream stream)
		{
			// Reads to the end of the stream in 1024-byte chunks, so the whole response is held in
			// memory.
			MemoryStream response = new MemoryStream();
			int read = 0;
			byte[] buffer = new byte[1024];
			while( (read = stream.Read(buffer, 0, 1024)) > 0) {
				response.Write(buffer, 0, read);
			}

			return response.ToArray();
		}

		private static string GetResponseString(WebRequest request)
		{
			using(WebResponse response = request.GetResponse())
				return GetResponseString(response);
		}

		private static string GetResponseString(WebResponse response)
		{
			byte[] bytes = null;
			using(Stream stream = response.GetResponseStream())
				bytes = GetBytes(stream);
			// ASCII decoding turns every byte above 127 into '?'.
			return Encoding.ASCII.GetString(bytes);
		}

		private static NameValueCollection ParseResponse(string response)
		{
			NameValueCollection result = new NameValueCollection();

			// Splits on CR only; Trim then removes the LF of a CRLF pair and any surrounding
			// spaces. Only the first '=' splits, so "Details=a=b" gives key Details and value
			// "a=b". Lines without '=' are dropped. A repeated key keeps both values, and the
			// indexer returns them joined by a comma.
			foreach(string line in response.Split('\r'))
			{
				string[] items = line.Trim().Split(new char[]{'='}, 2);
				if(items.Length == 2)
					result.Add(items[0], items[1]);
			}

			return result;
		}

		private static WebRequest PrepareRequest(Uri uri)
		{
			WebRequest request = WebAccess.GetRequest(uri);
			request.Headers["Client-Agent"] = "SyviNia Registration Client 1.0 for .NET";

			return request;
		}

		public delegate void RegistrationDelegate(BadgeInfo badge, RegistrationInfo info);

		private static void ProcessAuthorisation(RegistrationInfo info, string value, BadgeInfo badge)
		{
			byte[] decodedResponse = RollingEncryption.Decode(RollingEncryption.BytesFromHex(value), RegistrationEncoder.KEY_REGISTRATION);

			string underlying = Encoding.ASCII.GetString(decodedResponse);
			// The parts are checksum, registered flag, two further fields, an optional restriction
			// and then name=value parameters. Fewer than four parts throws, and the callers wrap
			// that in a RegistrationException. When the checksum or flag does not match, the
			// method returns silently and leaves info unchanged.
			string[] authParts = underlying.Split(':');

			// Generate the actual checksum of the variable date and name information.
			int quickSum = RollingEncryption.Sum(authParts[2]) + RollingEncryption.Sum(authParts[3]) - RollingEncryption.Sum(authParts[1]);

			// Grab the checksum that the server sent us.
			int unencryptedQuickSum = int.Parse(authParts[0]);

			// Check the checksum and the registered flag.
			if(quickSum == unencryptedQuickSum && String.Compare(authParts[1], "True", true) == 0)
			{
				// Get the trial restriction date (if it's there).
				if(authParts.Length >= 5)
				{
					// long.Parse throws on a non-numeric value. Zero means no restriction. Any
					// other value counts whole days from the OLE Automation base date,
					// 864000000000 being the ticks in one day; for example, 2 gives two days after
					// the base.
					long restriction = long.Parse(authParts[4]);
					if(restriction == 0)
						info.Restricted = DateTime.MaxValue;
					else
						info.Restricted = new DateTime(new DateTime(1899, 12, 30).Ticks + (restriction * 864000000000));
				}
				else
					info.Restricted = DateTime.MaxValue;

				// Find any optional parameters (message, userlevel) and process them.
				if(authParts.Length >= 6)
				{
					// Parameters start at part 5, and unknown names are ignored. A part without
					// '=' throws at parameter[1]. When parameters exist but none is userlevel,
					// UserLevel keeps its previous value; only the no-parameter case resets it to
					// 0.
					for(int i = 5; i < authParts.Length; i++)
					{
						string[] parameter = authParts[i].Split(new char[]{'='}, 2);
						string name = parameter[0];
						string value2 = parameter[1];

						switch(name)
						{
							case "message":
								// ServiceNotification shows the box even without an owning window.
								// The call blocks this thread until the box is dismissed.
								System.Windows.Forms.MessageBox.Show(
									String.Format("Registration service message:\n\n{0}", value2), "Information",
									System.Windows.Forms.MessageBoxButtons.OK,
									System.Windows.Forms.MessageBoxIcon.Information,
									System.Windows.Forms.MessageBoxDefaultButton.Button1,
									System.Windows.Forms.MessageBoxOptions.ServiceNotification);
								break;
							case "userlevel":
								int ul = 0;
								// A userlevel that cannot be parsed falls back to 0.
								if(!int.TryParse(value2, out ul))
									info.UserLevel = 0;
								else
									info.UserLevel = ul;
								break;
						}
					}
				}
				else
					info.UserLevel = 0;

				// Reached only after both the checksum and the registered flag match.
				Register(info, badge);
			}
		}

		private static void Register(RegistrationInfo info, BadgeInfo badge)
		{
			// Create the string to be encoded and encode it.
			string plain = string.Format("{0}:{1}:{2}:{3}:{4}:{5}", info.Checksum, info.Serial, info.Username, info.Unlock, Environment.MachineName, badge.Properties.GetString("Registration.Product"));
			byte[] encoded = Encoding.ASCII.GetBytes(plain);
			encoded = RollingEncryption.Encode(encoded, RegistrationEncoder.KEY_REGISTERED);

			// Store the encoded value in hex.
			info.Code = RollingEncryption.ToHex(encoded);
		}

		/// <summary>
		/// Resets the trial to start at today.
		/// </summary>
		public static void Reset(RegistrationInfo info)
		{
			// DateTime.Now is local time, so the stored ticks are local ticks.
			Reset(info, DateTime.Now);
		}

		/// <summary>
		/// Resets the trial to start at the given date.
		/// </summary>
		/// <param name="installDate">The starting date of the trial</param>
		public static void Reset(RegistrationInfo info, DateTime installDate)
		{
			// BitConverter writes the ticks in the machine's byte order; the encoded 8 bytes are
			// stored as hex.
			string hex = RollingEncryption.ToHex(RollingEncryption.Encode(BitConverter.GetBytes(installDate.Ticks), RegistrationEncoder.KEY_DATE));

			info.installed = hex;
		}

		/// <summary>
		/// The registration server's address. The badge's own address is never called: the setting
		/// SYVINIA_REGISTRATION_URL (environment) or SyviNia.RegistrationUrl (appSettings) gives the
		/// server, on this machine unless set otherwise.
		/// </summary>
		private static Uri RegistrationUri(BadgeInfo badge)
		{
			// The environment variable takes precedence over appSettings, and either one replaces
			// the whole address.
			string url = Environment.GetEnvironmentVariable("SYVINIA_REGISTRATION_URL") ?? System.Configuration.ConfigurationManager.AppSettings["SyviNia.RegistrationUrl"];
			// Registration.Url is read only when neither setting exists. Then only its path is
			// kept, after the local host and port; a missing or relative Registration.Url makes
			// the Uri constructor throw.
			return new Uri(url ?? "http://127.0.0.1:8733" + new Uri(badge.Properties.GetString("Registration.Url")).AbsolutePath);
		}

		/// <summary>
		/// This method should be used if there's an unlock code in the RegistrationInfo
		/// that you want to submit.
		/// </summary>
		/// <param name="badge">Reference to product settings.</param>
		/// <param name="info">Reference to user settings.</param>
		/// <exception cref="RegistrationException">
		/// The exception that will be thrown if the validation process failed.
		/// </exception>
		public static void RequestUnlock(BadgeInfo badge, RegistrationInfo info)
		{
			// The URL is built before the try, so a failure while building it reaches the caller
			// unwrapped.
			WebRequest web = PrepareRequest(BuildSubmitUrl(RegistrationUri(badge), info, badge.Properties.GetInt32("ProductID"), badge.Version.ToString()));
			try
			{
				WebResponse response = web.GetResponse();
				if(response != null)
				{

					string responseString = GetResponseString(response);

					NameValueCollection values = ParseResponse(responseString);
					int value;
					// A missing or non-numeric Status gives result 0.
					if(!int.TryParse(values["Status"], out value))
						throw new RegistrationException("RequestUnlock Error: Invalid status code.", 0);
					else if(value != RegistrationResult.Success)
					{
						string details = values["Details"];
						if(String.IsNullOrEmpty(details))
							details = "Details Unknown";

						throw new RegistrationException(details, value);
					}
				}
				else
					throw new RegistrationException("RequestUnlock Error: Request response is null.", 0);
			}
			catch(WebException wex)
			{
				throw new RegistrationException("RequestUnlock Error: " + wex.Message, 0);
			}
			catch(Exception ex)
			{
				throw new RegistrationException("RequestUnlock Error: " + ex.Message, 0);
			}
		}

		/// <summary>
		/// This method should be used to validate the unlock passed in the given
		/// RegistrationInfo.
		/// The method will throw an exception if the unlock is not valid.
		/// </summary>
		/// <param name="badge">Reference to product settings.</param>
		/// <param name="info">Reference to user settings.</param>
		/// <exception cref="RegistrationException">
		/// The exception that will be thrown if the validation process failed.
		/// </exception>
		public static void VerifyUnlock(BadgeInfo badge, RegistrationInfo info)
		{
			// As in RequestUnlock, errors while building the URL are not wrapped.
			WebRequest web = PrepareRequest(BuildUnlockUrl(RegistrationUri(badge), info, badge.Properties.GetInt32("ProductID"), badge.Version.ToString()));
			try
			{
				WebResponse response = web.GetResponse();
				if(response != null)
				{

					string responseString = GetResponseString(response);

					NameValueCollection values = ParseResponse(responseString);

					// Get the validation status.
					string valid = values["Valid"];
					// Valid is compared case-insensitively; any value other than "true" counts as
					// a rejection.
					if(String.IsNullOrEmpty(valid))
						throw new RegistrationException("RequestUnlock Error: Valid state unknown", 0);
					else if(String.Compare(valid, "true", true) == 0)
					{
						// Unlock is valid, record.
						string authValue = values["Authorisation"];
						if(String.IsNullOrEmpty(authValue))
							throw new RegistrationException("RequestUnlock Error: Authorisation null or blank.", 0);

						// A checksum mismatch inside ProcessAuthorisation returns without error,
						// so returning normally does not prove that info was updated.
						ProcessAuthorisation(info, authValue, badge);
					}
					else
					{
						string details = values["Details"];
						if(String.IsNullOrEmpty(details))
							details = "Details Unknown";

						int value;
						// A missing Status on a rejection gives 0 instead of failing.
						if(!int.TryParse(values["Status"], out value))
							value = 0;

						throw new RegistrationException(details, value);
					}
				}
				else
					throw new RegistrationException("RequestUnlock Error: Request response is null.", 0);
			}
			catch(WebException wex)
			{
				throw new RegistrationException("RequestUnlock Error: " + wex.Message, 0);
			}
			catch(Exception ex)
			{
				throw new RegistrationException("RequestUnlock Error: " + ex.Message, 0);
			}
		}

		/// <summary>
		/// Notifies the registration server that the registration has been reverted to a trial.
		/// </summary>
		/// <param name="badge">Reference to product settings.</param>
		/// <param name="info">Reference to user settings.</param>
		/// <exception cref="RegistrationException">
		/// The exception that will be thrown if the server did not report success.
		/// </exception>
		public static void NotifyTrialRevert(BadgeInfo badge, RegistrationInfo info)
		{
			// Nothing here is wrapped. WebException, and the exception int.Parse throws on a
			// missing or non-numeric Status, reach the caller directly.
			WebRequest web = PrepareRequest(BuildRevertUrl(RegistrationUri(badge), info,	badge.Properties.GetInt32("ProductID"), badge.Version.ToString()));
			NameValueCollection values = ParseResponse(GetResponseString(web.GetResponse()));
			if(int.Parse(values["Status"]) != RegistrationResult.Success)
				throw new RegistrationException(values["Details"], int.Parse(values["Status"]));
		}
	}
}
