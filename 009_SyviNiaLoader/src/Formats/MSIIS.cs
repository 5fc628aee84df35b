/*
 * Reads several line-oriented log formats and one CSV export, each into a schema record that is
 * refilled in place for every line. For each class, Open creates the record and resets per-read
 * state before base.Open, and Close calls base.Close and then drops the record. Current returns
 * whichever record the last Parse filled. Parse takes one line and returns true when the record
 * now holds that line; skipped lines return false, and rejected lines return the result of an
 * Issues call after a note is added. Because the same object is reused, a caller must read Current
 * before the next Parse overwrites it.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Globalization;
using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	#region Microsoft Proxy Format
	/// <summary>
	/// Reads comma-and-space separated proxy lines with at least 23 fields and maps each field by
	/// position into an MSProxySchema. Dates are tried against a remembered format first and then a
	/// fixed list, so a file whose date layout differs from the user setting still loads after its
	/// first mismatch.
	/// </summary>
	[Serializable]
	[FormatInfo("Microsoft Proxy", "Microsoft Proxy", "1.0")]
	[FormatSchema(typeof(MSProxySchema))]
	public class MSProxyServer : TextFormat
	{
        protected MSProxySchema current;

        /// <summary>
        /// Candidate layouts for the joined date and time columns, tried in this order; the first
        /// one TryDateTime accepts wins, so order matters where two could match the same text.
        /// </summary>
        private static string[] KnownDateTimeFormats = new string[] { "dd/MM/yy HH:mm:ss", "dd/MM/yy H:mm:ss", "M/d/yy H:mm:ss", "yy/MM/dd H:mm:ss" };
        /// <summary>
        /// Set once the DateTime fallback note has been added, so a file with unreadable dates
        /// yields one info entry per Open instead of one per line.
        /// </summary>
        private bool alreadyDisplayedIssue;
        /// <summary>
        /// Format tried first on every line; starts as the user's format, or the first known format
        /// when none is set, and is replaced by whichever known format last succeeded.
        /// </summary>
        private string lastWorkingDateFormat;

        #region Constructors
        public MSProxyServer()
        {}
        #endregion

        #region Public Overrides
        public override object Current { get { return current; } }
        #endregion

        #region DataFormat Members
        public override bool Open()
        {
            // A null or empty user format falls back to KnownDateTimeFormats[0]; resetting here
            // keeps a second Open from inheriting the format found in an earlier read.
            lastWorkingDateFormat = (UserDateTimeFormat == null || UserDateTimeFormat == "") ? KnownDateTimeFormats[0] : UserDateTimeFormat;
            // A new record per Open; Close sets it to null, so Parse relies on Open having run
            // first.
            current = new MSProxySchema();
            alreadyDisplayedIssue = false;
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }

        /// <summary>
        /// Accepts the source only if its first line yields exactly 23 fields; the loop body
        /// returns on its first pass, so later lines are never read. An empty source returns false,
        /// and any exception from opening or reading is stored as an issue and also returns false.
        /// </summary>
        public override bool Detect()
        {
            #region Check for matching number of fields
            try
            {
                using (StreamReader reader = new StreamReader(LoaderSupport.GetStream(ConnectionString, SftpOption)))
                {
                    string line = null;
                    while ((line = reader.ReadLine()) != null)
                    {
                        return LoaderSupport.ExtractStrings(line, ", ").Length == 23;
                    }
                    return false;
                }
            }
            catch (Exception detectException)
            {
                Issues.Add(new Issue(detectException));
                return false;
            }
            #endregion
        }

        protected override bool Parse(string line)
        {
            #region Extract Fields
            string[] fields = LoaderSupport.ExtractStrings(line, ", ");
            // Lines with more than 23 fields are accepted and the extras ignored, unlike Detect,
            // which needs exactly 23.
            if (fields.Length >= 23)
            {
                #region Source IP
                IPAddress sourceIP = IPAddress.Any;
                // A "-" leaves IPAddress.Any; any other text must parse as an address or the line
                // is rejected.
                if (fields[0] != "-" && !IPAddress.TryParse(fields[0], out sourceIP)) return Issues.AddIssue("Source IP", fields[0], line);
                current.SourceIP = sourceIP;
                #endregion
                #region Source User
                current.User = fields[1];
                #endregion
                #region User Agent
                current.UserAgent = fields[2];
                #endregion
                #region Authorization Status
                current.AuthorizationStatus = fields[3];
                #endregion
                #region Timestamp
                // The date and time sit in two columns and are joined with one space, so the text
                // has the shape of a whole pattern such as "dd/MM/yy HH:mm:ss" rather than either
                // half.
                string timestampToken = string.Concat(fields[4], " ", fields[5]);
                DateTime logEntryTimecode;
                try
                {
                    #region Try to use last working date-time format.
                    // The format that worked last time is tried first; only when it fails does the
                    // loop try every known format, including one that may equal the format just
                    // tried.
                    if (!LoaderSupport.TryDateTime(timestampToken, lastWorkingDateFormat, out logEntryTimecode))
                    #endregion
                    {
                        #region Brute Force Try Known Date-Time Formats
                        bool successfulBruteForcedDateTimeFormat = false;
                        int i;
                        for (i = 0; i < KnownDateTimeFormats.Length; i++)
                        {
                            if (LoaderSupport.TryDateTime(timestampToken, KnownDateTimeFormats[i], out logEntryTimecode))
                            {
                                // Remembering the match sends later lines in the same file down
                                // the first path; a user-supplied format, once replaced, is not
                                // tried again until the next Open.
                                lastWorkingDateFormat = KnownDateTimeFormats[i];
                                successfulBruteForcedDateTimeFormat = true;
                                break;
                            }
                        }
                        #endregion
                        // No known format fit, so the line is rejected before the rest of the
                        // record is filled.
                        if (!successfulBruteForcedDateTimeFormat) return Issues.AddIssue("DateTime", timestampToken, line);
                    }
                    current.DateTime = logEntryTimecode;
                }
                catch
                {
                    // Reached only if a call in the try block throws; the line is then kept with
                    // DateTime.MinValue rather than rejected.
                    current.DateTime = DateTime.MinValue;
                    if (!alreadyDisplayedIssue)
                    {
                        Issues.AddInfo("DateTime format unknown, defaulting.", line);
                        alreadyDisplayedIssue = true;
                    }
                }
                #endregion
                #region Service
                current.Service = fields[6];
                #endregion
                #region Server
                current.Server = fields[7];
                #endregion
                #region Referring Server
                current.ReferringServer = fields[8];
                #endregion
                #region SiteName
                current.SiteName = fields[9];
                #endregion
                #region Destination IP Port
                // The address variable is reset and reused for the destination column; "-" there
                // or in the port column gives IPAddress.Any or port 0 in the endpoint.
                sourceIP = IPAddress.Any;
                if (fields[10] != "-" && !IPAddress.TryParse(fields[10], out sourceIP)) return Issues.AddIssue("Destination IP", fields[10], line);
                int destinationIPPort = 0;
                if (fields[11] != "-" && !int.TryParse(fields[11], out destinationIPPort)) return Issues.AddIssue("Destination IP Port", fields[11], line);
                current.DestinationIPPort = new IPEndPoint(sourceIP, destinationIPPort);
                #endregion
                #region Processing-Time
                current.ProcessingTime = TimeSpan.Zero;
                // A "-" keeps TimeSpan.Zero; any other text goes to ConvertMilliToTimeSpan without
                // a check here.
                if (fields[12] != "-") current.ProcessingTime = LoaderSupport.ConvertMilliToTimeSpan(fields[12]);
                #endregion
                #region Bytes Sent
                int bytesSent = 0;
                if (fields[13] != "-" && !int.TryParse(fields[13], out bytesSent)) return Issues.AddIssue("Bytes Sent", fields[13], line);
                current.BytesSent = bytesSent;
                #endregion
                #region Bytes Received
                int bytesReceived = 0;
                if (fields[14] != "-" && !int.TryParse(fields[14], out bytesReceived)) return Issues.AddIssue("Bytes Received", fields[14], line);
                current.BytesReceived = bytesReceived;
                #endregion
                #region Protocol
                current.Protocol = fields[15];
                #endregion
                #region Transport
                current.Transport = fields[16];
                #endregion
                #region Operation
                current.Operation = fields[17];
                #endregion
                #region Site
                current.Site = WebAddress.Invalid;
                if (fields[18] != "-")
                {
                    try
                    {
                        if (fields[15] == "SSL-tunnel")
                            current.Site = WebAddress.Parse(@"https://" + fields[9]);
                        else
                            current.Site = WebAddress.Parse(fields[18]);
                    }
                    catch
                    {
                        // If parsing throws, the same text is parsed again behind an "invalid:"
                        // prefix, so the line is kept with a marked address instead of being
                        // rejected.
                        if (fields[15] == "SSL-tunnel")
                            current.Site = WebAddress.Parse(@"invalid:https://" + fields[9]);
                        else
                            current.Site = WebAddress.Parse(@"invalid:" + fields[18]);
                    }
                }
                #endregion
                #region Object MIME
                // Keeps only the text before the first ';', e.g. "text/html; charset=utf-8"
                // becomes "text/html"; without a ';' the whole field is used.
                int semiColonIndex = fields[19].IndexOf(';');
                current.ObjectMime = (semiColonIndex > -1) ? fields[19].Substring(0, semiColonIndex) : fields[19];
                #endregion
                #region Object Source
                current.ObjectSource = fields[20];
                #endregion
                #region Result Code
                int resultCode = 0;
                if (fields[21] != "-" && !int.TryParse(fields[21], out resultCode)) return Issues.AddIssue("Result Code", fields[21], line);
                current.ResultCode = resultCode;
                #endregion
                #region Size
                // Derived after both byte counts are set, e.g. 1200 sent and 300 received give
                // 1500; placing it above those blocks would add the previous line's values.
                current.Size = current.BytesSent + current.BytesReceived;
                #endregion
                #region Cache Info
                // Like the fields above, a "-" cache info leaves it as 0, and a non-numeric value
                // adds an issue.
                int cacheInfo = 0;
                if (fields[22] != "-" && !int.TryParse(fields[22], out cacheInfo)) return Issues.AddIssue("Cache Info", fields[22], line);
                current.CacheInfo = cacheInfo;
                #endregion
                return true;
            }
            else
            {
                // Fewer than 23 fields is reported with the expected and found counts.
                return Issues.AddFieldCountIssue(23, fields.Length, line);
            }
            #endregion
        }
        #endregion
    }
    #endregion
    #region N2H2 Common Log Format (NCSA)
	/// <summary>
	/// Reads lines made of an optional prefix ending in "]: ", a process id, space- or
	/// tab-separated fields, and one final token that is dropped. Parse peels off the prefix, id
	/// and last token and hands the middle to Parse2, which fills the record by position. Two
	/// layouts are accepted: seven fields with code, status and peer status packed into one token,
	/// or ten or more with them in separate columns.
	/// </summary>
	[Serializable]
	[FormatInfo("N2H2", "N2H2 v1.0", "-")]
	[FormatSchema(typeof(N2H2CommonLogFormatSchema))]
	public class N2H2CommonLogFormat : TextFormat
	{
		protected N2H2CommonLogFormatSchema current;

		#region Constructors
		public N2H2CommonLogFormat()
		{}
		#endregion

		#region Public Overrides
		public override object Current { get { return current; } }
		#endregion

		#region DataFormat Members
		public override bool Open()
		{
			current = new N2H2CommonLogFormatSchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}

		public override bool Detect()
		{
			try
			{
				// Detection is a full Parse of the first line into a new record, so a first line
				// that Parse2 skips, such as an empty or FATAL: line, makes Detect fail; any
				// exception is stored as an issue and returns false.
				using (StreamReader reader = new StreamReader(GetStream()))
				{
					current = new N2H2CommonLogFormatSchema();
					return Parse(reader.ReadLine());
				}
			}
			catch (Exception detectException)
			{
				Issues.Add(new Issue(detectException));
				return false;
			}
		}

		protected override bool Parse(string line)
		{
			// Anything up to and including the first "]: " is dropped, e.g. "host proc[12]: 345
			// rest" becomes "345 rest".
			int index = line.IndexOf("]: ", StringComparison.Ordinal);
			if(index > -1)
			{
				line = line.Substring(index + 3);
			}

			// extract the process identifier
			string[] sides = line.Split(new char[] {' '}, 2);

			// find the last space, the log information after there
			int lastSpace = sides[1].LastIndexOf(' ');
			// Keeps the text before the last space, e.g. "345 a b c z" splits into "345" and "a b
			// c z", and Substring(0, 5) leaves "a b c" for Parse2.
			string restOfLine = sides[1].Substring(0, lastSpace);

			current.Pid = sides[0];

			// new order for fields
			return Parse2(restOfLine);
		}

		protected bool Parse2(string line)
		{
            // Empty and "FATAL:" lines are skipped without an issue; a further "]: " prefix, if
            // present, is dropped as in Parse.
            if (line == "" || line.StartsWith("FATAL:", StringComparison.Ordinal)) return false;
            int index = line.IndexOf("]: ", StringComparison.Ordinal);
            if (index > -1)
            {
                line = line.Substring(index + 3);
            }
            // Split on spaces with '"' passed as the qualifier character, then blank entries
            // removed.
            string[] fields = LoaderSupport.ExtractQualified(line, " ", new char[] { '\"' });
			fields = LoaderSupport.RemoveBlanks(fields);

            #region TEMPFIX: Fix for buggy N2H2 squid versions.
            // Leading and trailing commas are trimmed from every space-split field before the
            // count is checked.
            for (int j = 0; j < fields.Length; j++) fields[j] = fields[j].Trim(new char[] { ',' });
            #endregion
            // The space-split count is kept so that, if the tab split also fails, the issue
            // reports whichever split found more fields.
            int startFieldCount = fields.Length;
            int elongatedFieldCount = startFieldCount;
            // Exactly seven fields or ten and more pass; any other count retries the original line
            // split on tabs, which must then give seven or ten-plus and gets no comma trimming.
            if (fields.Length < 10 && fields.Length != 7)
            {
                fields = line.Split(new char[] { '\t' });
				fields = LoaderSupport.RemoveBlanks(fields);
                if (fields.Length < 10 && fields.Length != 7)
                {
                    // E.g. 8 fields by spaces and 3 by tabs report 8 found against 10 expected.
                    return Issues.AddFieldCountIssue(10, (elongatedFieldCount > fields.Length) ? elongatedFieldCount : fields.Length, line);
                }
            }

			DateTime unixTime;
			// Field 0 must be a Unix time or the line is rejected; field 1 is elapsed
			// milliseconds.
			if (!LoaderSupport.TryParseUnixTime(fields[0], out unixTime)) return Issues.AddIssue("DateTime", fields[0], line);
			current.DateTime = unixTime;

			current.Elapsed = LoaderSupport.ConvertMilliToTimeSpan(fields[1]);

            // Cleared on each line so a host name from an earlier line does not carry over; an
            // empty field stores IPAddress.Any, a parsable one the address, and any other text is
            // kept as a name.
            current.RemoteHostName = "";
			if(fields[2] == "")
			{
				current.RemoteHostIP = IPAddress.Any;
			}
			else
			{
				IPAddress ip;
				if(IPAddress.TryParse(fields[2], out ip))
				{
					current.RemoteHostIP = ip;
				}
				else
				{
					current.RemoteHostName = fields[2];
				}
			}

			long size;
			// Field 3 holds the code/status token and is read below by layout, so size, method and
			// URL come from fields 4, 5 and 6 in both layouts.
			if (!long.TryParse(fields[4], out size)) return Issues.AddIssue("Size", fields[4], line);
			current.Size = size;

			current.Method = fields[5];
			current.Site = WebAddress.Parse(fields[6]);

			// The short seven-field layout packs code, status and peer status into one token such
			// as "TCP_MISS/200/DIRECT". Peer status is the text after the second slash, as in the
			// long layout.
			if(fields.Length == 7)
			{
                // For "TCP_MISS/200/DIRECT" the slashes are at 8 and 12, so Code is Substring(0,
                // 8), the status is the 3 characters from index 9, and PeerStatus starts at 13.
                int slashIndex = fields[3].IndexOf('/');
                int slashLastIndex = fields[3].IndexOf('/', slashIndex + 1);

				current.Code = fields[3].Substring(0, slashIndex);

                string statusString = fields[3].Substring(slashIndex + 1, slashLastIndex - slashIndex - 1);
                // An empty or "-" status stores 0; other non-numeric text rejects the line.
                if (statusString == "" || statusString == "-") current.Status = 0;
                else if (int.TryParse(statusString, out int status)) current.Status = status;
                else return Issues.AddIssue("Status", statusString, line);

                current.PeerStatus = fields[3].Substring(slashLastIndex + 1);

				// after the proxy upgrade, this is gone
				current.CategoryAction = "";
				// Columns absent from this layout are blanked so values from an earlier
				// long-layout line are not kept.
				current.User = "";
				current.PeerHost = "";
				current.Type = "";
				current.Categories = LoaderSupport.ExtractStrings("", "");
			}
			else
			{
                int slashIndex = fields[3].IndexOf('/');

                current.Code = fields[3].Substring(0, slashIndex);

                // Everything after the first slash is the status, e.g. "TCP_HIT/304" gives Code
                // "TCP_HIT" and Status 304.
                string statusString = fields[3].Substring(slashIndex + 1, fields[3].Length - slashIndex - 1);
                if (statusString == "" || statusString == "-") current.Status = 0;
                else if (int.TryParse(statusString, out int status)) current.Status = status;
                else return Issues.AddIssue("Status", statusString, line);

                statusString = "";
				// A "-" user becomes an empty string.
				if(fields[7] != "-")
				{
					statusString = fields[7];
				}
				current.User = statusString;

                // due to a number of parsing issues, this method has been revised to be manual
                current.PeerHost = "";
                // Field 8 is a peer status optionally followed by "/host", e.g. "DIRECT/proxyhost"
                // gives PeerStatus "DIRECT" and PeerHost "proxyhost", while "NONE" gives
                // PeerStatus "NONE" and an empty host.
                int slashIndexNew = fields[8].IndexOf('/');
                if (slashIndexNew == -1)
                {
                    current.PeerStatus = fields[8];
                }
                else
                {
                    current.PeerStatus = fields[8].Substring(0, slashIndexNew);
                    current.PeerHost = fields[8].Substring(slashIndexNew + 1, fields[8].Length - slashIndexNew - 1);
                }

                current.Type = fields[9];

				// Category action and list are read only when both columns exist; with ten or
				// eleven fields they are reset instead.
				if(fields.Length >= 12)
				{
					current.CategoryAction = fields[10];
					// The list is comma-separated and each entry trimmed, e.g. "news,sports" gives
					// "news" and "sports".
					current.Categories = fields[11].Split(new char[] {','});
					for(int i = 0; i < current.Categories.Length; i++)
					{
						current.Categories[i] = current.Categories[i].Trim();
					}
				}
				else
				{
					current.CategoryAction = "";
					current.Categories = LoaderSupport.ExtractStrings("", "");
				}
			}
			
			return true;
		}
		#endregion
	}
	#endregion
	#region N2H2 Log Format
	/// <summary>
	/// Reads lines of the form "[timestamp zone] " followed by exactly eight space-separated
	/// fields: device, source and destination addresses, user, URL, status, category list and
	/// category match. A "Proxy logging started" banner is what Detect looks for, and Parse skips
	/// it quietly.
	/// </summary>
	[Serializable]
	[FormatInfo("N2H2", "N2H2 v2.0", "-")]
	[FormatSchema(typeof(N2H2ProxySchema))]
	public class N2H2ProxyFormat : TextFormat
	{
		protected N2H2ProxySchema current;

		#region Constructors
		public N2H2ProxyFormat()
		{
		}
		#endregion

		#region Public Overrides
		public override object Current { get { return current; } }
		#endregion

		#region DataFormat Members
		public override bool Open()
		{
			current = new N2H2ProxySchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}

		public override bool Detect()
		{
			try
			{
				using (StreamReader reader = new StreamReader(GetStream()))
				{
					current = new N2H2ProxySchema();
					string firstLine = reader.ReadLine();
					// Takes the text after the first "] " and checks that it starts with the
					// banner. With no "] ", IndexOf gives -1 and the substring starts at index 1,
					// so the check runs on the line minus its first character; a null first line
					// from an empty source throws and is recorded as an issue.
					return firstLine.Substring(firstLine.IndexOf("] ", StringComparison.Ordinal) + 2).StartsWith("Proxy logging started", StringComparison.Ordinal);
				}
			}
			catch (Exception detectException)
			{
				Issues.Add(new Issue(detectException));
				return false;
			}
		}

		protected override bool Parse(string line)
		{
            #region Validate.
            // empty lines are skipped
			if (line == "") return false;

			// if there is no "[ ] " then there's a problem
			if (!line.StartsWith("[", StringComparison.Ordinal)) return Issues.AddUnsupportedLogLineIssue(line);
            // The header runs from the leading '[' to the first "] "; without that the line is
            // reported as unsupported.
            int headerEndIndex = line.IndexOf("] ", StringComparison.Ordinal);
            if (headerEndIndex == -1) return Issues.AddUnsupportedLogLineIssue(line);

            // Text between the brackets, so "[yyyy-MM-dd HH:mm:ss zone]" yields "yyyy-MM-dd
            // HH:mm:ss zone".
            string timeToken = line.Substring(1, headerEndIndex - 1);
			// Split on single spaces without removing blanks, so two spaces in a row add an empty
			// field and change the count.
			string[] fields = line.Substring(headerEndIndex + 2).Split(new char[] { ' ' } );

			if (fields.Length != 8)
			{
                // The banner line has a different field count and is skipped without an issue.
                if (fields.Length >= 3 && fields[0] == "Proxy" && fields[1] == "logging" && fields[2] == "started")
                    return false;

                return Issues.AddUnsupportedLogLineIssue(line);
			}
            #endregion

            #region Timestamp
            // there should be a time zone on the end
			// if we can find an index for the start of this token, then we've found it
			int timeOffsetIndex = timeToken.LastIndexOf(' ');
			// The zone is the token after the last space in the header; a header with no space is
			// unsupported.
			if (timeOffsetIndex == -1) return Issues.AddUnsupportedLogLineIssue(line);
            
            #region DateTime
			DateTime timestamp;
			// A bad date records an issue but does not end the line: parsing goes on, stores what
			// TryDateTime left in timestamp and still returns true.
			if (!TryDateTime(timeToken.Substring(0, timeOffsetIndex), "yyyy-MM-dd HH:mm:ss", out timestamp))
            {
                // if we didn't get a date-time, things are pretty broken
                Issues.AddIssue("DateTime", timeToken.Substring(0, timeOffsetIndex), line);
            }
			current.DateTime = timestamp;
            #endregion
			
            // now the time can be extracted
			current.TimeOffset = LoaderSupport.GetTimeZone(timeToken.Substring(timeOffsetIndex + 1));
			#endregion

            #region Fields
			IPAddress address;

            #region Device IP.
			// Each address column treats empty or "-" as IPAddress.Any and rejects any other text
			// that does not parse.
			if (fields[0] == "" || fields[0] == "-") address = IPAddress.Any;
            else
            {
                if (!IPAddress.TryParse(fields[0], out address)) return Issues.AddIssue("Device IP", fields[0], line);
            }
			current.Device = address;
            #endregion

            #region Source IP.
			if (fields[1] == "" || fields[1] == "-") address = IPAddress.Any;
            else
            {
                if (!IPAddress.TryParse(fields[1], out address)) return Issues.AddIssue("Source IP", fields[1], line);
            }
			current.Source = address;
            #endregion

            #region Destination IP.
			if (fields[2] == "" || fields[2] == "-") address = IPAddress.Any;
            else
            {
                if (!IPAddress.TryParse(fields[2], out address)) return Issues.AddIssue("Destination IP", fields[2], line);
            }
			current.Destination = address;
            #endregion

			// The remaining fields are stored as text, apart from the URL, which goes through
			// WebAddress.Parse.
			current.User = fields[3];

			current.Site = WebAddress.Parse(fields[4]);
			current.Status = fields[5];

			current.CategoryList = fields[6];
			current.CatgeoryMatch = fields[7];
			#endregion

			return true;
		}
		#endregion
	}
	#endregion
	#region NCSA Common Log Format
	/// <summary>
	/// Reads NCSA-style access lines: client, user, a bracketed timestamp, then the HTTP part,
	/// which may be a quoted request, an empty quoted request, an opening quote with no close, or
	/// no quotes at all. Each shape has its own branch, and every branch sets method, site,
	/// version, status and size.
	/// </summary>
	[Serializable]
	[FormatInfo("NCSA", "NCSA Common Log Format", "-")]
	public class NCSACommonLogFormat : TextFormat
	{
		protected NCSACommonLogFormatSchema current;

		#region Constructors
		public NCSACommonLogFormat()
		{}
		#endregion

		#region Public Overrides
		public override object Current { get { return current; } }
		#endregion

		#region DataFormat Members
		public override bool Open()
		{
			current = new NCSACommonLogFormatSchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}

		public override bool Detect()
		{
			try
			{
				using (StreamReader reader = new StreamReader(GetStream()))
				{
					// Detection parses the first line into the current record; any exception is
					// stored as an issue and returns false.
					return Parse(reader.ReadLine());
				}
			}
			catch(Exception detectException)
			{
				Issues.Add(new Issue(detectException));
				return false;
			}
		}

		protected override bool Parse(string line)
		{
            #region Validate.
            // Only an empty line is skipped here; a line without both brackets is skipped below,
            // also without an issue.
            if (line == "") return false;
			#endregion

			#region Default Values
            // Referrer, user agent and cache status are filled only by the quoted-request branch,
            // so they are reset first to keep earlier lines' values out.
            current.Referrer = WebAddress.Invalid;
			current.UserAgent = "";
			current.CacheStatus = "";
            #endregion

            #region Preprocessing.
            // An optional prefix ending in "]: " is removed before brackets are searched,
            // otherwise its ']' would be taken as the timestamp's close.
            int headerEndIndex = line.IndexOf("]: ", StringComparison.Ordinal);
            if (headerEndIndex > -1) line = line.Substring(headerEndIndex + 3);
			#endregion

			#region Line Processing
			#region Split into side
			int leftBracket = line.IndexOf('[');
			int rightBracket = line.IndexOf(']');

            if (leftBracket == -1 || rightBracket == -1)
            {
                return false; //No recognisable log information in this line.
            }

            // For "host - user1 [stamp] rest", firstPart is "host - user1 ", secondPart is the
            // text inside the brackets, and secondPart2 is everything after ']' including its
            // leading space.
            string firstPart = line.Substring(0, leftBracket);
			string secondPart = line.Substring(leftBracket + 1, rightBracket - leftBracket - 1);
			string secondPart2 = line.Substring(rightBracket + 1);
			#endregion

            #region Base Fields
			// At most two pieces: the client token and everything after its first space.
			string[] fields = firstPart.Split(new char[] { ' ' }, 2);

			#region SourceIP
			IPAddress ip;
			// An unreadable client is kept with an info note rather than rejecting the line.
			if (!IPAddress.TryParse(fields[0], out ip))
			{
				Issues.AddInfo("No Source IP Found, defaulting to 0.0.0.0.", line);
				ip = IPAddress.Any;
			}
			current.SourceIP = ip;
			#endregion

			#region User
			// Spaces and dashes are stripped from both ends, e.g. "- user1 " becomes "user1" and a
			// lone "-" becomes empty.
			string user = fields[1].Trim().Trim('-').Trim();
			if (user == "-" || user == " ") user = "";
			current.User = user;
            #endregion
            #endregion

            #region DateTime Fields
            // Two tokens is the "day/month/year:time zone" form; six tokens is a space-separated
            // date and time whose last token is the zone; any other count is rejected.
            fields = secondPart.Split(new char[] { ' ' });
			
            #region Timestamp
            if (fields.Length == 2)
			{
                // URLscan
				DateTime timestamp;
				// A two-digit day is tried first, then a one-digit day, before the line is
				// rejected.
				if (!TryDateTime(fields[0], "dd/MMM/yyyy':'HH:mm:ss", out timestamp))
                {
                    if (!TryDateTime(fields[0], "d/MMM/yyyy':'HH:mm:ss", out timestamp))
                        return Issues.AddIssue("DateTime", fields[0], line);
                }

                current.DateTime = timestamp;
				current.TimeOffset = LoaderSupport.GetTimeZone(fields[1]);
			}
			else if (fields.Length == 6)
			{
                                    // The zone is whatever follows the last space; the text before
                                    // it goes to TryDateTime without an explicit format.
                                    int timeOffsetSplitIndex = secondPart.LastIndexOf(' ');
                                    string dateTimePortion = secondPart.Substring(0, timeOffsetSplitIndex);
                                    string timezonePortion = secondPart.Substring(timeOffsetSplitIndex + 1);
                                    DateTime timestamp;
                                    if (!TryDateTime(dateTimePortion, out timestamp)) return Issues.AddIssue("DateTime", dateTimePortion, line);
				current.DateTime = timestamp;
				current.TimeOffset = LoaderSupport.GetTimeZone(timezonePortion);
			}
			else
			{
				return Issues.AddIssue("DateTime", secondPart, line);
			}
			#endregion
            #endregion

            #region HTTP Fields
            string[] finalFieldValues = null;
			// Finds the opening space-quote and the first quote-space after it; both are -1 when
			// absent, and the branches below choose by which were found.
			leftBracket = secondPart2.IndexOf(" \"", StringComparison.Ordinal);
			rightBracket = secondPart2.IndexOf("\" ", leftBracket + 1, StringComparison.Ordinal);

            #region Bad Client Request
			// Adjacent quotes: for ` "" 400 0` the opening is at 0 and the closing at 2, so the
			// request is empty and only status and size follow.
			if (rightBracket == leftBracket + 2)
			{
				current.HttpMethod = "";
				current.Site = WebAddress.Invalid;
				current.HttpVersion = "";

				fields = secondPart2.Substring(rightBracket + 2).Split(new char[] { ' ' });
				fields = LoaderSupport.RemoveBlanks(fields);

				// A "-" status or size stores 0; other non-numeric text rejects the line.
				string statusCode = fields[0];
				int intStatusCode = 0;
                if (statusCode != "-" && !int.TryParse(statusCode, out intStatusCode)) return Issues.AddIssue("Status code", statusCode, line);
				current.StatusCode = intStatusCode;

				string sizeBytes = fields[1];
				long longSizeBytes = 0;
                if (sizeBytes !="-" && !long.TryParse(sizeBytes, out longSizeBytes)) return Issues.AddIssue("Size", sizeBytes, line);
				current.Size = longSizeBytes;
            }
            #endregion
            #region QUOTED-FIELD
            else if (leftBracket != -1 && rightBracket != -1)
			{
				// With the opening at 0, length rightBracket - 1 runs one character past the
				// request, so the closing quote is included: for ` "GET /x HTTP/1.0" 200 5` the
				// close is at 17 and the 16 characters from index 2 end in '"'.
				string quotedField = secondPart2.Substring(leftBracket + 2, rightBracket - 1);
				string unquotedField = secondPart2.Substring(rightBracket + 2);

				// At most three parts, so anything after the URL stays together in the third part.
				fields = quotedField.Split(new char[] { ' ' }, 3);
				
                // A lone token is taken as the URL, with no method or version.
                if(fields.Length == 1)
				{
                    // NCSA 3.0
					current.HttpMethod = "";
					current.Site = WebAddress.Parse(fields[0]);
					current.HttpVersion = "";
				}
				else if(fields.Length == 2)
				{
					current.HttpMethod = fields[0];
					current.Site = WebAddress.Parse(fields[1]);
					current.HttpVersion = "";
				}
				else if(line.EndsWith("]", StringComparison.Ordinal))
				{
					// When the whole line ends in ']' and the request has three parts, the third
					// part is split on spaces and used instead of the unquoted text for status,
					// size and the rest, and the version is left blank.
					current.HttpMethod = fields[0];
					current.Site = WebAddress.Parse(fields[1]);
					current.HttpVersion = "";
					fields = finalFieldValues = fields[2].Split(new char[] { ' ' } );
				}
				else if(fields.Length == 3)
				{
					current.HttpMethod = fields[0];
					current.Site = WebAddress.Parse(fields[1]);
					// Removes the closing quote that the request substring carries in.
					current.HttpVersion = fields[2].TrimEnd(new char[] { '\"' } );
				}

				// check if we have the finalFieldValues
                 if(finalFieldValues == null)
				{
					// Used only when the ']' branch has not already supplied the values; '"' is
					// passed as the qualifier character.
					fields = LoaderSupport.ExtractQualified(unquotedField, " ", new char[] { '\"' });
					fields = LoaderSupport.RemoveBlanks(fields);
				}

				string statusCode = fields[0];
				int intStatusCode = 0;
                if (statusCode != "-" && !int.TryParse(statusCode, out intStatusCode)) return Issues.AddIssue("Status code", statusCode, line);
				current.StatusCode = intStatusCode;

				string sizeBytes = fields[1];
				long longSizeBytes = 0;
                if (sizeBytes != "-" && !long.TryParse(sizeBytes, out longSizeBytes)) return Issues.AddIssue("Size", sizeBytes, line);
				current.Size = longSizeBytes;

                try
                {
				    // Referrer, agent and cache status are optional trailing fields; a referrer
				    // that WebAddress.Parse throws on is stored as Invalid instead of rejecting
				    // the line.
				    current.Referrer = (fields.Length > 2) ? WebAddress.Parse(fields[2]) : WebAddress.Invalid;
                }
                catch
                {
                    current.Referrer = WebAddress.Invalid;
                }
				current.UserAgent = (fields.Length > 3) ? fields[3] : "";
				current.CacheStatus = (fields.Length > 4) ? fields[4] : "";
			}
            #endregion
            #region ONLYLEFT
            else if (leftBracket != -1 && rightBracket == -1)
			{
				// its a malformed request
				string request = secondPart2.Trim(new char[] { ' ', '\"' });
				// An opening quote with no close: the rest, trimmed of spaces and quotes, is read
				// as method, URL and version as far as tokens exist, and status and size are
				// stored as 0.
				fields = request.Split(new char[] {' '});

				current.HttpMethod = (fields.Length >= 1) ? fields[0] : "";
				// With no URL token, "invalid:" is parsed so Site still gets a value.
				current.Site = WebAddress.Parse((fields.Length >= 2) ? fields[1] : "invalid:");
				current.HttpVersion = (fields.Length >= 3) ? fields[2] : "";
				current.StatusCode = 0;
				current.Size = 0;
			}
            #endregion
            #region NO NOTATION
            else
			{
				// No quotes: the tokens are taken as URL, status and size, and two info notes are
				// added for every such line.
				fields = secondPart2.Trim().Split(new char[] { ' ' });
				fields = LoaderSupport.RemoveBlanks(fields);

				Issues.AddInfo("HTTP Method not found.", line);
				current.HttpMethod = "-";
				current.Site = WebAddress.Parse(fields[0]);
				Issues.AddInfo("HTTP Version not found.", line);
				current.HttpVersion = "-";

				string statusCode = fields[1];
				int intStatusCode = 0;
                if (statusCode != "-" && !int.TryParse(statusCode, out intStatusCode)) return Issues.AddIssue("Status code", statusCode, line);
				current.StatusCode = intStatusCode;

				string sizeBytes = fields[2];
				long longSizeBytes = 0;
                if (sizeBytes != "-" && !long.TryParse(sizeBytes, out longSizeBytes)) return Issues.AddIssue("Size", sizeBytes, line);
				current.Size = longSizeBytes;
            }
            #endregion
            #endregion
			#endregion

			return true;
        }
        #endregion
    }
    #endregion
	#region NetAsq
	/// <summary>
	/// Reads key=value lines and routes each by its logtype value to one of five record types, each
	/// kept as a reused object. ConvertCommon fills the fields all types share, then the matching
	/// case adds its own fields and points current at that record.
	/// </summary>
	[Serializable]
	[FormatInfo("NetAsq", "NetAsq", "-")]
	[FormatSchema(typeof(NetAsqWebSchema))]
	[FormatSchema(typeof(NetAsqMailSchema))]
	[FormatSchema(typeof(NetAsqNetworkSchema))]
	[FormatSchema(typeof(NetAsqAlarmSchema))]
	[FormatSchema(typeof(NetAsqServerSchema))]
	public class NetAsqFormat : KeyValueFormat
	{
		/// <summary>
		/// Points at whichever typed record the last Parse filled, or null before any line and
		/// after an unhandled one.
		/// </summary>
		private object current;
		/// <summary>
		/// One reusable record per type, created in Open; web and plugin lines share currentWeb,
		/// and filter and connection lines share currentNetwork.
		/// </summary>
		private NetAsqMailSchema currentMail;
		private NetAsqWebSchema currentWeb;
		private NetAsqNetworkSchema currentNetwork;
		private NetAsqAlarmSchema currentAlarm;
		private NetAsqServerSchema currentServer;

		#region Constructors
		public NetAsqFormat()
			: base()
		{
		}
		#endregion

		#region Public Overrides
		public override object Current { get { return current; } }
		#endregion

		#region DataFormat Members
		public override bool Open()
		{
			current = null;
			currentMail = new NetAsqMailSchema();
			currentWeb = new NetAsqWebSchema();
			currentNetwork = new NetAsqNetworkSchema();
			currentAlarm = new NetAsqAlarmSchema();
			currentServer = new NetAsqServerSchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
			currentMail = null;
			currentWeb = null;
			currentNetwork = null;
			currentAlarm = null;
			currentServer = null;
		}

		/// <summary>
		/// Numbers that fail to parse become 0 and addresses become IPHelper.Blank, so missing keys
		/// never reject a line; source and destination are each paired with their port in an
		/// IPEndPoint.
		/// </summary>
		private void ConvertCommon(INetAsqCommon target, DateTime startTime, TimeSpan duration)
		{
			target.DateTime = startTime;
			target.Duration = duration;
			target.TimeOffset = LoaderSupport.GetTimeZone(Field("tz"));

			int intValue;
			if (!int.TryParse(Field("pri"), out intValue)) intValue = 0;
			target.Priority = intValue;
			if (!int.TryParse(Field("ruleid"), out intValue)) intValue = 0;
			target.RuleID = intValue;

			long longValue;
			if (!long.TryParse(Field("sent"), out longValue)) longValue = 0;
			target.BytesSent = longValue;
			if (!long.TryParse(Field("rcvd"), out longValue)) longValue = 0;
			target.BytesReceived = longValue;

			IPAddress ip;
			if (!IPAddress.TryParse(Field("src"), out ip)) ip = IPHelper.Blank;
			if (!int.TryParse(Field("srcport"), out intValue)) intValue = 0;
			target.SourceIPPort = new IPEndPoint(ip, intValue);
			if (!IPAddress.TryParse(Field("dst"), out ip)) ip = IPHelper.Blank;
			if (!int.TryParse(Field("dstport"), out intValue)) intValue = 0;
			target.DestinationIPPort = new IPEndPoint(ip, intValue);

			target.Action = Field("action");
		}

		protected override bool Parse(string line)
		{
            // Quick rejects before extraction: the raw line must contain "logtype" and "id="
            // somewhere.
            if (!line.Contains("logtype")) return false;
			int headerCharacters = line.IndexOf("id=", StringComparison.Ordinal);
			if (headerCharacters == -1) return false;
			// Extract is called with " " and "=" as separators and '"' as the quote character, and
			// Field and Contains then answer for this line; the check below needs logtype as an
			// actual key, which the text check above cannot ensure.
			Extract(line, " ", "=", '\0', '"', false, false);

			if (!Contains("logtype")) return false;

			DateTime loggedTimestamp;
			// Each time is tried with the user's format and then "yyyy-MM-dd HH:mm:ss"; either
			// failing rejects the line.
			if (!LoaderSupport.TryDateTime(Field("time"), UserDateTimeFormat, "yyyy-MM-dd HH:mm:ss", out loggedTimestamp))
				return Issues.AddIssue("Date/Time", Field("time"), line);
			DateTime startTimestamp;
			if (!LoaderSupport.TryDateTime(Field("startime"), UserDateTimeFormat, "yyyy-MM-dd HH:mm:ss", out startTimestamp))
				return Issues.AddIssue("Start Time", Field("startime"), line);
			// Start 10:00:00 and time 10:00:30 give 30 seconds; records are stamped with the start
			// time, not the logged time, and a time earlier than startime gives a negative span.
			TimeSpan duration = loggedTimestamp - startTimestamp;

			// Locals declared in one case, such as resultCode, protocol, host, argument, url,
			// address and intValue, are scoped to the whole switch block, which is why later cases
			// assign them without declaring.
			switch (fieldIndexes["logtype"])
			{
				case "smtp":
					ConvertCommon(currentMail, startTimestamp, duration);

					// Sender comes from user and recipient from dstname; Subject has no source key
					// and is reset on each mail line.
					currentMail.Sender = Field("user");
					currentMail.Recipient = Field("dstname");
					currentMail.Subject = "";
					int spamLevel;
					if (!int.TryParse(Field("spamlevel"), out spamLevel)) spamLevel = 0;
					currentMail.SpamLevel = spamLevel;

					currentMail.Action = Field("action");

					currentMail.Virus = Field("virus");

					current = currentMail;
					return true;
				case "web":
					ConvertCommon(currentWeb, startTimestamp, duration);

					currentWeb.User = Field("user");
					// An empty user falls back to the source name.
					if (currentWeb.User == "") currentWeb.User = Field("srcname");

					int resultCode;
					if (!int.TryParse(Field("result"), out resultCode)) resultCode = 0;
					currentWeb.ResultCode = resultCode;

					string protocol = Field("proto");
					string host = Field("dstname");
					// ConvertCommon has already built DestinationIPPort, so a missing dstname
					// falls back to the destination address text; calling it first is what makes
					// this work.
					if (host == "") host = currentWeb.DestinationIPPort.Address.ToString();
					string argument = Field("arg");
					string url = string.Format("{0}://{1}{2}", protocol, host, argument);
					url = HttpUtility.UrlDecode(url);
					WebAddress address;
					if (!WebAddress.TryParse(url, out address))
						return Issues.AddIssue("URL", url, line);
					currentWeb.Site = address;

					currentWeb.Action = Field("action");

					currentWeb.HttpMethod = Field("op");
					currentWeb.CatSite = Field("cat_site");
					// Fields that only plugin lines carry are blanked because currentWeb is shared
					// with the plugin case, which blanks CatSite for the same reason.
					currentWeb.IpProtocol = "";
					currentWeb.SourceInterface = "";
					currentWeb.DestinationInterface = "";

					// Size is the byte total, e.g. 400 received and 100 sent give 500.
					currentWeb.Size = currentWeb.BytesReceived + currentWeb.BytesSent;

					currentWeb.Type = Field("logtype");

					current = currentWeb;
					return true;
				// Same URL building and checks as web, but the user has no srcname fallback and
				// the interface and IP protocol keys are read instead of cat_site.
				case "plugin":
					ConvertCommon(currentWeb, startTimestamp, duration);

					// Plugin lines reuse currentWeb and set User from their own line, so no user
					// from an earlier web line stays in the record.
					currentWeb.User = Field("user");
					if (!int.TryParse(Field("result"), out resultCode)) resultCode = 0;
					currentWeb.ResultCode = resultCode;

					protocol = Field("proto");
					host = Field("dstname");
					if (host == "") host = currentWeb.DestinationIPPort.Address.ToString();
					argument = Field("arg");
					url = string.Format("{0}://{1}{2}", protocol, host, argument);
					url = HttpUtility.UrlDecode(url);

					if (!WebAddress.TryParse(url, out address))
						return Issues.AddIssue("URL", url, line);
					currentWeb.Site = address;

					currentWeb.Action = Field("action");

					currentWeb.HttpMethod = Field("op");
					currentWeb.CatSite = "";
					currentWeb.IpProtocol = Field("ipproto");
					currentWeb.SourceInterface = Field("srcif");
					currentWeb.DestinationInterface = Field("dstif");

					currentWeb.Type = Field("logtype");
					currentWeb.Size = currentWeb.BytesSent + currentWeb.BytesReceived;

					current = currentWeb;
					return true;
				// Both types fill the same network record; Type records which one it was.
				case "filter":
				case "connection":
					ConvertCommon(currentNetwork, startTimestamp, duration);

					currentNetwork.SourceInterface = Field("srcif");
					currentNetwork.DestinationInterface = Field("dstif");
					currentNetwork.SourcePortName = Field("srcportname");
					currentNetwork.DestinationPortName = Field("dstportname");
					currentNetwork.Protocol = Field("proto");
					currentNetwork.IpProtocol = Field("ipproto");
					currentNetwork.SourceName = Field("srcname");
					currentNetwork.DestinationName = Field("dstname");
					currentNetwork.Type = Field("logtype");
					
					// Missing or non-numeric ICMP type and code store 0.
					int intValue;
					if (!int.TryParse(Field("icmptype"), out intValue)) intValue = 0;
					currentNetwork.IcmpType = intValue;
					if (!int.TryParse(Field("icmpcode"), out intValue)) intValue = 0;
					currentNetwork.IcmpCode = intValue;

					currentNetwork.Size = currentNetwork.BytesSent + currentNetwork.BytesReceived;

					current = currentNetwork;
					return true;
				// Alarm records take the shared fields plus interfaces, ports, protocols and the
				// message; no Size is computed for them.
				case "alarm":
					ConvertCommon(currentAlarm, startTimestamp, duration);

					currentAlarm.SourceInterface = Field("srcif");
					currentAlarm.DestinationInterface = Field("dstif");
					currentAlarm.SourcePortName = Field("srcportname");
					currentAlarm.DestinationPortName = Field("dstportname");
					currentAlarm.Protocol = Field("proto");
					currentAlarm.IpProtocol = Field("ipproto");
					currentAlarm.Message = Field("msg");

					current = currentAlarm;
					return true;
				// error and sessionid default to 0 and an unreadable address to IPHelper.Blank, as
				// in ConvertCommon.
				case "server":
					ConvertCommon(currentServer, startTimestamp, duration);

					if (!int.TryParse(Field("error"), out intValue)) intValue = 0;
					currentServer.Error = intValue;
					if (!int.TryParse(Field("sessionid"), out intValue)) intValue = 0;
					currentServer.SessionID = intValue;
					IPAddress ip;
					if (!IPAddress.TryParse(Field("address"), out ip)) ip = IPHelper.Blank;
					currentServer.Address = ip;
					currentServer.User = Field("user");
					currentServer.Message = Field("msg");

					current = currentServer;
					return true;
				// Any other logtype clears current so Current does not return the previous line's
				// record.
				default:
					current = null;
					return false;
			}
		}
		#endregion
	}
	#endregion
	#region Netbank CSV
	/// <summary>
	/// Reads a five-column CSV of dated entries with message, debit, credit and balance into a
	/// NetbankSchema per row.
	/// </summary>
	[Serializable]
	[FormatSchema(typeof(NetbankSchema))]
	public class NetbankFormat : TextFormat
	{
		private NetbankSchema current;

		#region Constructors
		public NetbankFormat() : base()
		{}
		#endregion

		#region Public Overrides
		public override object Current { get { return current; } }
		#endregion

		#region DataFormat Members
		public override bool Open()
		{
			current = new NetbankSchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}

		/// <summary>
		/// Accepts every source without reading it.
		/// </summary>
		public override bool Detect()
		{
			return true;
		}

		protected override bool Parse(string line)
		{
			// ExtractQuotes splits on commas, and a row must then have exactly five fields.
			string[] fields = LoaderSupport.ExtractQuotes(line, ",");

			if (fields.Length != 5) return Issues.AddFieldCountIssue(5, fields.Length, line);
			// A header row whose first cell is "Date" is skipped quietly; it is checked after the
			// count, so a header with another column count is reported instead.
			if (fields[0] == "Date") return false;
            // The date must match day/month/four-digit year; unlike the amounts, ParseExact throws
            // FormatException on a mismatch instead of recording an issue.
            current.DateTime = DateTime.ParseExact(fields[0], "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
			current.Message = fields[1];
			double amount = 0.00;
			// Debit and credit may be blank and then store 0; double.TryParse uses the current
			// culture here, so the decimal separator follows the machine's settings.
			if (fields[2] != "" && !double.TryParse(fields[2], out amount)) return Issues.AddIssue("Debit", fields[2], line);
			current.Debit = amount;
			amount = 0.00;
			if (fields[3] != "" && !double.TryParse(fields[3], out amount)) return Issues.AddIssue("Credit", fields[3], line);
			current.Credit = amount;
			amount = 0.00;
			// Balance has no blank case: an empty balance fails TryParse and rejects the row.
			if (!double.TryParse(fields[4], out amount)) return Issues.AddIssue("Balance", fields[4], line);
			current.Balance = amount;
			return true;
		}
		#endregion
	}
	#endregion
}
