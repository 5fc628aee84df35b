using System;
using System.Globalization;
using System.IO;
using System.Net;

using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Reads compressed SyviNia logs (News, Web, Mail and Telnet - but not Web-Services)
	/// </summary>
	[Serializable]
	[FormatInfo("SyviNia", "Sentinel", "3.2")]
	[FormatSchema(typeof(SentinelWebSchema))]
    [FormatSchema(typeof(SentinelMailSchema))]
    [FormatSchema(typeof(SentinelNewsSchema))]
    [FormatSchema(typeof(SentinelTelnetSchema))]
	public class Sentinel : TextFormat
	{
		public Sentinel()
		{
		}

		public override Object Current
		{
			get { return current; }
		}

		/// <summary>
		/// Every data line must split into exactly this many tab-separated fields.
		/// </summary>
		protected int Count()
		{
			return 26;
		}

		private ISentinelSchema current;
		private bool importContent;
		private Stream contentStream;

		/// <summary>
		/// Numeric dates count days from this base as a fraction; 1.5 means 31 Dec 1899 12:00.
		/// </summary>
		private static DateTime DelphiBase = new DateTime(1899, 12, 30, 00, 00, 00);

		/// <remarks>
		/// 
		/// Description:
		/// 
		/// The following information provides documentation for the various fields
		/// passed in a Sentinel log
		/// 
		/// Field 0. : Content - File Offset the compressed data buffer starts at within the associated .dat file for
		///   the requested entry
		/// 
		/// Field 1. : Protocol - Base URL protocol spec., non-modifiable ( ie RFC 1738,1808,1738bis etc )
		/// 
		/// Field 2. : InitiatedTime - Time action initiated
		/// 
		/// Field 3. : SourceUser - Source users/appuser name
		/// 
		/// Field 4. : SourceHost - Resolved source parameter
		/// 
		/// Field 5. : SourceIP - Source parameter
		/// 
		/// Field 6. : SourcePort - Source Protocol parameter
		/// 
		/// Field 7. : DestinationURL - Destination URL name
		/// 
		/// Field 8. : DestinationHost - Resolved destination parameter
		/// 
		/// Field 9. : DestinationIP - Destination parameter
		/// 
		/// Field 10. : DestinationPort - destination protocol parameter
		/// 
		/// Field 11. : path - SyviNia path object spec.
		/// 
		/// Field 12. : size - traffic in bytes
		/// 
		/// Field 13. : Duration - Duration of event in milliseconds
		/// 
		/// Field 14. : status - failure/reject flags
		/// 
		/// Field 15. : L2BytesTransmitted - Layer2 Byte sent
		/// 
		/// Field 16. : L2BytesReceived - Layer2 Byte Received
		/// 
		/// Field 17. : L3BytesTransmitted - Layer3 Byte sent
		/// 
		/// Field 18. : L3BytesReceived - Layer3 Byte Received
		/// 
		/// Field 19. : AppBytesTransmitted - Application Byte sent
		/// 
		/// Field 20. : APpBytesReceived - Application Byte Received
		/// 
		/// Field 21. : UserAgent - client headerinfo
		/// 
		/// Field 22. : Query - CGI string, if any
		/// 
		/// Field 23. : Status - Currently unused
		/// 
		/// Field 24. : Referrer - URL that caused redirection
		/// 
		/// Field 25. : Action - Action performed
		/// </remarks>
		private const int fieldContent = 0;
		private const int fieldProtocol = 1;
		private const int fieldInitiated = 2;
		private const int fieldSourceUser = 3;
		private const int fieldSourceHost = 4;
		private const int fieldSourceIP = 5;
		private const int fieldSourcePort = 6;
		private const int fieldDestName = 7;
		private const int fieldDestHost = 8;
		private const int fieldDestIP = 9;
		private const int fieldDestPort = 10;
		private const int fieldResource = 11;
		private const int fieldSize = 12;
		private const int fieldDuration = 13;
		private const int fieldFailed = 14;
		private const int fieldL2BytesTx = 15;
		private const int fieldL2BytesRx = 16;
		private const int fieldL3BytesTx = 17;
		private const int fieldL3BytesRx = 18;
		private const int fieldAppBytesTx = 19;
		private const int fieldAppBytesRx = 20;
		private const int fieldUserAgent = 21;
		private const int fieldQuery = 22;
		private const int fieldStatus = 23;
		private const int fieldReferrer = 24;
		private const int fieldAction = 25;

		public bool ImportContent
		{
			get { return importContent; }
			set { importContent = value; }
		}

		public override bool Open()
		{
			bool result = base.Open();
			if (result && importContent)
			{
				try
				{
					// The content file sits beside the log with the same name and ".dat"
					// extension. If it cannot be opened, content is skipped and the log is still
					// read.
					contentStream = LoaderSupport.GetStream(Path.ChangeExtension(ConnectionString, ".dat"), SftpOption);
				}
				catch
				{
					Issues.AddInfo("Couldn't connect to content file");
					contentStream = null;
				}
			}
			return result;
		}

		public override void Close()
		{
			if (contentStream != null)
				contentStream.Close();

			base.Close();
		}

		public override bool Detect()
		{
			try
			{
				using (StreamReader sr = new StreamReader(GetStream()))
				{
                    return sr.ReadLine().StartsWith("SENTINEL", StringComparison.Ordinal);
				}
			}
			catch (Exception ex)
			{
				Issues.Add(new Issue(ex));
				return false;
			}
		}

		protected bool ConvertSentinelDate(string value, out DateTime result)
		{
			// yyyy-MM-dd HH:mm:ss.fff
			if (value[4] == '-')
				return DateTime.TryParseExact(value, "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture, DateTimeStyles.None, out result);
			
			double rawDate;
			if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out rawDate))
			{
				// Example: 43525.25 days gives 2019-03-01 06:00.
				result = DelphiBase.AddTicks((long)(rawDate * TimeSpan.TicksPerDay));
				return true;
			}
			result = DateTime.MinValue;
			return false;
		}

		protected bool SentinelTelnetSchemaPopulate(string[] fields, SentinelTelnetSchema current, string line)
		{
			// Field 1. : Protocol - Base URL protocol spec.
			current.Protocol = fields[fieldProtocol];

            // Field 2. : InitiatedTime - Time action initiated
            DateTime dt;
            if (!ConvertSentinelDate(fields[fieldInitiated], out dt))
				return Issues.AddIssue("DateTime", fields[fieldInitiated], line);
		
			current.DateTime = dt;
		
			// Field 3. : SourceUser - Source users/appuser name
			current.User = fields[fieldSourceUser];
		
			// Field 4. : SourceHost - Resolved source parameter
			current.SourceHost = fields[fieldSourceHost];

			// Field 5. : SourceIP - Source parameter
			// Field 6. : SourcePort - Source Protocol parameter
			IPAddress ipSource;
			if (!IPAddress.TryParse(fields[fieldSourceIP], out ipSource))
				return Issues.AddIssue("Source IP", fields[fieldSourceIP], line);
			int portSource;
			if (!int.TryParse(fields[fieldSourcePort], out portSource))
				return Issues.AddIssue("Source Port", fields[fieldSourcePort], line);
			current.SourceIPPort = new IPEndPoint(ipSource, portSource);
 

			// Field 8. : DestinationHost - Resolved destination parameter
			current.Server = fields[fieldDestHost];

			// Field 9. : DestinationIP - Destination parameter
			// Field 10. : DestinationPort - destination protocol parameter
			IPAddress ipDest;
			if (!IPAddress.TryParse(fields[fieldDestIP], out ipDest))
				return Issues.AddIssue("Destination IP", fields[fieldDestIP], line);
			int portDest;
			if (!int.TryParse(fields[fieldDestPort], out portDest))
				return Issues.AddIssue("Destination Port", fields[fieldDestPort], line);
			current.DestinationIPPort = new IPEndPoint(ipDest, portDest);

			// Field 12. : size - traffic in bytes
			long size;
			if (!long.TryParse(fields[fieldSize], out size))
				return Issues.AddIssue("Size", fields[fieldSize], line);
			current.Size = size;
			
			// Field 13. : Duration - Duration of event in milliseconds
			long duration;
			if (!long.TryParse(fields[fieldDuration], out duration))
				return Issues.AddIssue("Duration", fields[fieldDuration], line);
			current.Duration = new TimeSpan(duration * TimeSpan.TicksPerMillisecond);

			return true;
		}
		
		protected bool SentinelNewsSchemaPopulate(string[] fields, SentinelNewsSchema current, string line)
		{
			// Field 1. : Protocol - Base URL protocol spec.
			current.Protocol = fields[fieldProtocol];

			// Field 2. : InitiatedTime - Time action initiated
			DateTime dt;
			if (!ConvertSentinelDate(fields[fieldInitiated], out dt))
				return Issues.AddIssue("DateTime", fields[fieldInitiated], line);

			current.DateTime = dt;

            // Field 3. : SourceUser - Source users/appuser name
			current.User = fields[fieldSourceUser];
			
			// Field 4. : SourceHost - Resolved source parameter
			current.SourceHost = fields[fieldSourceHost];

			// Field 5. : SourceIP - Source parameter
			// Field 6. : SourcePort - Source Protocol parameter
			IPAddress ipSource;
			if (!IPAddress.TryParse(fields[fieldSourceIP], out ipSource))
				return Issues.AddIssue("Source IP", fields[fieldSourceIP], line);
			int portSource;
			if (!int.TryParse(fields[fieldSourcePort], out portSource))
				return Issues.AddIssue("Source Port", fields[fieldSourcePort], line);
			current.SourceIPPort = new IPEndPoint(ipSource, portSource);

		    // Field 7. : DestinationURL - Destination URL name = news group
		    current.NewsGroup = fields[fieldDestName];

            // Field 8. : DestinationHost - Resolved destination parameter
		    current.DestHost = fields[fieldDestHost];

		    // Field 9. : DestinationIP - Destination parameter
		    // Field 10. : DestinationPort - destination protocol parameter
		    IPAddress ipDest;
		    if (!IPAddress.TryParse(fields[fieldDestIP], out ipDest))
		        return Issues.AddIssue("Destination IP", fields[fieldDestIP], line);
		    int portDest;
		    if (!int.TryParse(fields[fieldDestPort], out portDest))
		        return Issues.AddIssue("Destination Port", fields[fieldDestPort], line);
		    current.DestinationIPPort = new IPEndPoint(ipDest, portDest);

            // Field 11. : path - SyviNia path object spec. = subject
            current.Subject = fields[fieldResource];

            // Field 12. : size - traffic in bytes
		    long size;
		    if (!long.TryParse(fields[fieldSize], out size))
		        return Issues.AddIssue("Size", fields[fieldSize], line);
		    current.Size = size;
			
			// Field 13. : Duration - Duration of event in milliseconds
			long duration;
			if (!long.TryParse(fields[fieldDuration], out duration))
				return Issues.AddIssue("Duration", fields[fieldDuration], line);
			current.Duration = new TimeSpan(duration * TimeSpan.TicksPerMillisecond);

			return true;
		}

		protected bool SentinelMailSchemaPopulate(string[] fields, SentinelMailSchema current, string line)
		{
			// Field 1. : Protocol - Base URL protocol spec.
			current.Protocol = fields[fieldProtocol];

			// Field 2. : InitiatedTime - Time action initiated
			DateTime dt;
			if (!ConvertSentinelDate(fields[fieldInitiated], out dt))
				return Issues.AddIssue("DateTime", fields[fieldInitiated], line);
			current.DateTime = dt;

			// Field 3. : SourceUser - Source users/appuser name
			current.Sender = fields[fieldSourceUser];
	
			
			// Field 4. : SourceHost - Resolved source parameter
			current.SourceHost = fields[fieldSourceHost];

			// Field 5. : SourceIP - Source parameter
			// Field 6. : SourcePort - Source Protocol parameter
			IPAddress ipSource;
			if (!IPAddress.TryParse(fields[fieldSourceIP], out ipSource))
				return Issues.AddIssue("Source IP", fields[fieldSourceIP], line);
			int portSource;
			if (!int.TryParse(fields[fieldSourcePort], out portSource))
				return Issues.AddIssue("Source Port", fields[fieldSourcePort], line);
			current.SourceIPPort = new IPEndPoint(ipSource, portSource);

		    // Field 7. : DestinationURL - Destination URL name = recipient
		    current.Recipient = fields[fieldDestName];

            // Field 8. : DestinationHost - Resolved destination parameter
		    current.DestHost = fields[fieldDestHost];

		    // Field 9. : DestinationIP - Destination parameter
		    // Field 10. : DestinationPort - destination protocol parameter
		    IPAddress ipDest;
		    if (!IPAddress.TryParse(fields[fieldDestIP], out ipDest))
		        return Issues.AddIssue("Destination IP", fields[fieldDestIP], line);
		    int portDest;
		    if (!int.TryParse(fields[fieldDestPort], out portDest))
		        return Issues.AddIssue("Destination Port", fields[fieldDestPort], line);
		    current.DestinationIPPort = new IPEndPoint(ipDest, portDest);

            // Field 11. : path - SyviNia path object spec. = subject
            current.Subject = fields[fieldResource];

            // Field 12. : size - traffic in bytes
		    long size;
		    if (!long.TryParse(fields[fieldSize], out size))
		        return Issues.AddIssue("Size", fields[fieldSize], line);
		    current.Size = size;
			
			// Field 13. : Duration - Duration of event in milliseconds
			long duration;
			if (!long.TryParse(fields[fieldDuration], out duration))
				return Issues.AddIssue("Duration", fields[fieldDuration], line);
			current.Duration = new TimeSpan(duration * TimeSpan.TicksPerMillisecond);

			return true;
		}

		protected bool SentinelWebSchemaPopulate(string[] fields, SentinelWebSchema current, string line)
		{
			// Field 1. : Protocol - Base URL protocol spec.
			current.Protocol = fields[fieldProtocol];

			// Field 2. : InitiatedTime - Time action initiated
			DateTime dt;
			if (!ConvertSentinelDate(fields[fieldInitiated], out dt))
				return Issues.AddIssue("DateTime", fields[fieldInitiated], line);
			current.DateTime = dt;

			// Field 3. : SourceUser - Source users/appuser name
			current.User = fields[fieldSourceUser];
	
			// Field 4. : SourceHost - Resolved source parameter
			current.SourceHost = fields[fieldSourceHost];

			// Field 5. : SourceIP - Source parameter
			// Field 6. : SourcePort - Source Protocol parameter
			IPAddress ipSource;
			if (!IPAddress.TryParse(fields[fieldSourceIP], out ipSource))
				return Issues.AddIssue("Source IP", fields[fieldSourceIP], line);
			int TportSource;
			if (!int.TryParse(fields[fieldSourcePort], out TportSource))
				return Issues.AddIssue("Source Port", fields[fieldSourcePort], line);
			current.SourceIPPort = new IPEndPoint(ipSource, TportSource);

            // Field 9. : DestinationIP - Destination parameter
            // Field 10. : DestinationPort - destination protocol parameter
            IPAddress ipDest;
            if (!IPAddress.TryParse(fields[fieldDestIP], out ipDest))
                return Issues.AddIssue("Destination IP", fields[fieldDestIP], line);
            int AportDest;
            if (!int.TryParse(fields[fieldDestPort], out AportDest))
                return Issues.AddIssue("Destination Port", fields[fieldDestPort], line);
            current.DestinationIPPort = new IPEndPoint(ipDest, AportDest);

			string host = fields[fieldDestHost];
            // When the resolved host is empty, the raw destination IP is used as the URL host.
            if (host == "")
            {
                host = fields[fieldDestIP];
                if (host == "")
                {
                    Issues.AddInfo("No data found for dest: " + fields[fieldDestHost] + " or " + fields[fieldDestIP], line);
                    return false;
                }
            }

			string path = fields[fieldResource];
			string query = fields[fieldQuery];
			
			// The path can be blank. WebAddress assumes a path '/'
			// in order to set an Authority
			if (!path.StartsWith("/", StringComparison.Ordinal))
				path = "/" + path;
			
			// Field 11. : path - SyviNia path object spec.
			// Field 22. : Query - CGI string, if any
			current.Site = new WebAddress(fields[fieldProtocol], host, path, (query == "") ? "" : "?" + query);
			
			// Field 12. : size - traffic in bytes
			long size;
			if (!long.TryParse(fields[fieldSize], out size))
				return Issues.AddIssue("Size", fields[fieldSize], line);
			current.Size = size;
			
			// Field 13. : Duration - Duration of event in milliseconds
			long duration;
			if (!long.TryParse(fields[fieldDuration], out duration))
				return Issues.AddIssue("Duration", fields[fieldDuration], line);
			current.Duration = new TimeSpan(duration * TimeSpan.TicksPerMillisecond);

			// Field 21. : UserAgent - client headerinfo
			current.UserAgent = fields[fieldUserAgent];

			int statusCode;
			if (!int.TryParse(fields[fieldStatus], out statusCode))
				Issues.AddIssue("Status", fields[fieldStatus], line);
			current.Status = statusCode;

			// Field 24. : Referrer - URL that caused redirection
			current.Referrer = WebAddress.Parse(fields[fieldReferrer]);
			// Field 25. : Action - Action performed
			current.Action = fields[fieldAction];

			return true;
		}

		protected override bool Parse(string line)
		{
			try
			{
				// Ignore footer, file content links, and header
				if (line.StartsWith("SENTINEL", StringComparison.Ordinal) || line.EndsWith(".dat", StringComparison.Ordinal) || line.StartsWith("#", StringComparison.Ordinal))
					return false;

				string[] fields = line.Split(new char[] { '\t' });
				if (fields.Length != Count())
					return Issues.AddFieldCountIssue(Count(), fields.Length, line);

				bool result = true;

				string source = fields[fieldProtocol];
				if (source == "smtp")
				{
					current = new SentinelMailSchema();
					result = SentinelMailSchemaPopulate(fields, (SentinelMailSchema)current, line);
				}
				else if (source == "http" || source == "https" || source == "ftp")
				{
					current = new SentinelWebSchema();
					result = SentinelWebSchemaPopulate(fields, (SentinelWebSchema)current, line);
				}
				else if (source == "nntp")
				{
					current = new SentinelNewsSchema();
					result = SentinelNewsSchemaPopulate(fields, (SentinelNewsSchema)current, line);
                }
                else if (source == "telnet")
				{
				    current = new SentinelTelnetSchema();
				    result = SentinelTelnetSchemaPopulate(fields, (SentinelTelnetSchema)current, line);
				}
				else
				{
				    // Ignore all protocols but those above. At present, websvc logs are not supported.
				    return Issues.AddUnsupportedLogLineIssue(line);
				}

				// The non-short-circuit '&' evaluates both sides; with a bool that does not change
				// the result.
				if (contentStream != null & result)
				{
					// Field 0 is a byte offset into the .dat file; 0 means there is no content for
					// this line.
					long spot = long.Parse(fields[fieldContent]);
					// We have content
					if (spot > 0)
					{
						// Readup to the spot
						byte[] lengthBytes = new byte[4];
						contentStream.Position = spot;
						// Each content block begins with a 4-byte length in the machine's byte
						// order, followed by that many bytes.
						contentStream.Read(lengthBytes, 0, 4);

						// Use bit converter to interpret the byte array as an integer
						int length = BitConverter.ToInt32(lengthBytes, 0);

						// The window starts past the 4 byte length header
						current.Content = new StreamWindow(contentStream, spot + 4, length);
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				Issues.Add(new Issue(ex, line));
				return false;
			}
		}
	}
}
