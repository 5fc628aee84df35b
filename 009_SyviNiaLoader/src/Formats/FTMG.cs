/*
 * Reads Microsoft Forefront TMG log records in two forms: tab-separated W3 text lines, and rows
 * from a SQL data reader. Each reader keeps one firewall schema object and one web schema object.
 * Open creates them, Close drops them, and every record refills one of them in place and exposes
 * it through Current. A record's kind is chosen by a telling field: "source network" or
 * SourceNetwork means firewall, and "cs-uri" or URI means web. Bad or missing values mostly fall
 * back to zero, empty text, a blank address or DateTime.MinValue instead of rejecting the record.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Xml;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Text reader for TMG W3 logs, built on W3Format, whose Convert turns the current line's named
	/// fields into one of two schema records.
	/// </summary>
	[Serializable]
	[FormatInfo("Microsoft FTMG", "Forefront TMG (W3C)", "")]
	[W3Software("Microsoft Forefront Threat Management Gateway*", "*TMG*")]
	[W3Version("*")]
	[FormatSchema(typeof(MicrosoftFTMG2009FirewallSchema))]
	[FormatSchema(typeof(MicrosoftFTMG2009WebSchema))]
	public class MicrosoftFTMG2009TextFormat : W3Format
	{
		/// <summary>
		/// Both schema objects are reused for every line, so a record handed out through Current is
		/// overwritten when the next line of the same kind is converted.
		/// </summary>
		private MicrosoftFTMG2009WebSchema currentWeb;
		private MicrosoftFTMG2009FirewallSchema currentFirewall;

		/// <summary>
		/// Points at currentFirewall, currentWeb or null, depending on the outcome of the last
		/// Convert call.
		/// </summary>
		private object current;
		/// <summary>
		/// Defaults to true, so web byte counts are swapped unless the setting is turned off or
		/// read back as false.
		/// </summary>
		private bool flipSizeDirection = true;


		public MicrosoftFTMG2009TextFormat()
		{
		}


		public override object Current
		{
			get { return current; }
		}

		/// <summary>
		/// Resets the reusable records and sets tab as separator and double quote as field
		/// qualifier, then returns whatever base.Open reports.
		/// </summary>
		public override bool Open()
		{
			currentWeb = new MicrosoftFTMG2009WebSchema();
			currentFirewall = new MicrosoftFTMG2009FirewallSchema();
			current = null;

			Separator = "\t";
			FieldQualifiers = new[] {'"'};
			return base.Open();
		}

		/// <summary>
		/// Base state is closed first, then the reusable records are released; Open must run again
		/// before another Convert.
		/// </summary>
		public override void Close()
		{
			base.Close();
			current = null;
			currentWeb = null;
			currentFirewall = null;
		}

		
		[FormatProperty("Reverse Bytes Sent and Received to compensate for a bug in TMG's logging.", Height = 42)]
		public bool FlipSizeDirection
		{
			get { return flipSizeDirection; }
			set { flipSizeDirection = value; }
		}

		/// <summary>
		/// The base reads its own settings first; the flag is taken only when the reader sits on a
		/// FlipSizeDirection element, with true as fallback.
		/// </summary>
		public override void Read(XmlReader reader)
		{
			base.Read(reader);
			if (reader.Name == "FlipSizeDirection")
				flipSizeDirection = XmlSupport.ReadBoolean(reader, true);
		}

		public override void Write(XmlWriter writer)
		{
			base.Write(writer);
			// bool.ToString writes "True" or "False", which Read parses back through
			// XmlSupport.ReadBoolean.
			writer.WriteElementString("FlipSizeDirection", flipSizeDirection.ToString());
		}

		/// <summary>
		/// Returns true with current set when the line is a firewall or web record, the
		/// Issues.AddIssue result when a timestamp or connection time is bad, and false otherwise.
		/// </summary>
		protected override bool Convert(string line)
		{
			// The firewall test comes first, so a line holding both "source network" and "cs-uri"
			// is read as a firewall record.
			if (Has("source network")) // Firewall logs
			{
				currentFirewall.ServerName = this["computer"];

				DateTime dt;
				// Date and time are joined with a space, e.g. "2009-05-01" and "13:45:00" become
				// "2009-05-01 13:45:00", and parsed with the user format or "yyyy-MM-dd HH:mm:ss".
				if (!LoaderSupport.TryDateTime(this["date"] + " " + this["time"], UserDateTimeFormat, "yyyy-MM-dd HH:mm:ss", out dt))
					return Issues.AddIssue("Timestamp", this["date"] + " " + this["time"], line);
				currentFirewall.DateTime = dt;
				currentFirewall.Protocol = this["IP protocol"];

				// Both endpoints are reset to a blank address and port 0 first, so a field that
				// fails to parse cannot leave the previous line's value behind.
				currentFirewall.SourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
				currentFirewall.DestinationIPPort = new IPEndPoint(IPHelper.Blank, 0);

				IPEndPoint ip;
				if (LoaderSupport.TryParseIPEndPoint(this["source"], out ip))
					currentFirewall.SourceIPPort = ip;

				if (LoaderSupport.TryParseIPEndPoint(this["destination"], out ip))
					currentFirewall.DestinationIPPort = ip;

				currentFirewall.OriginalClientIP = IPHelper.Blank;
				IPAddress tip;
				if (IPAddress.TryParse(this["original client IP"], out tip))
					currentFirewall.OriginalClientIP = tip;
				
				currentFirewall.SourceNetwork = this["source network"];
				currentFirewall.DestinationNetwork = this["destination network"];
				currentFirewall.Action = this["action"];
				int val;
				// Drops the first two characters and parses the rest as hex, e.g. "0x2746" gives
				// 10054; a status of two characters or fewer, or one that isn't hex, gives 0.
				if (!int.TryParse(this["status"].Length > 2 ? this["status"].Substring(2) : "0", NumberStyles.HexNumber, CultureInfo.InvariantCulture, out val))
					val = 0;
				currentFirewall.ResultCode = val;
				currentFirewall.Rule = this["rule"];
				currentFirewall.ApplicationProtocol = this["application protocol"];
				// Only an exact "N" gives 0; any other text, including "-" or an empty field,
				// gives 1.
				currentFirewall.Bidirectional = this["bidirectional"] == "N" ? 0 : 1;

				long vall;
				// A missing or non-numeric count becomes 0.
				if (!long.TryParse(this["bytes sent intermediate"], out vall))
					vall = 0;
                // long.MaxValue is treated like an absent value and stored as 0.
                if (vall == long.MaxValue)
                    vall = 0;
				currentFirewall.BytesSent = vall;

				if (!long.TryParse(this["bytes received intermediate"], out vall))
					vall = 0;
                if (vall == long.MaxValue)
                    vall = 0;
				currentFirewall.BytesReceived = vall;

				// Firewall sizes are always the plain sum; FlipSizeDirection has no effect in this
				// branch.
				currentFirewall.Size = currentFirewall.BytesSent + currentFirewall.BytesReceived;

				vall = 0;
				string s = this["connection time intermediate"];
				// "-" keeps vall at 0 and the line is accepted, while any other non-numeric text
				// rejects the whole line through Issues.AddIssue.
				if (s != "-" && !long.TryParse(this["connection time intermediate"], out vall))
					return Issues.AddIssue("ConnectionTime", this["connection time intermediate"], line);
				if (vall == long.MaxValue)
					vall = 0;
				// The value is in milliseconds, e.g. 1500 becomes 15,000,000 ticks, or 1.5
				// seconds.
				currentFirewall.ConnectionTime = new TimeSpan(vall * TimeSpan.TicksPerMillisecond);
				currentFirewall.DestinationName = this["destination name"];
				currentFirewall.ClientUserName = this["username"];
				currentFirewall.UserAgent = this["agent"];

				if (!int.TryParse(this["session ID"], out val))
					val = 0;
				currentFirewall.SessionID = val;

				if (!int.TryParse(this["connection ID"], out val))
					val = 0;
				currentFirewall.ConnectionID = val;

				currentFirewall.Interface = this["interface"];
				currentFirewall.IPHeader = this["IP header"];
				currentFirewall.Payload = this["protocol payload"];
				// An unreadable GMT time does not reject the line and is stored as
				// DateTime.MinValue.
				if (!LoaderSupport.TryDateTime(this["GMT Time"], UserDateTimeFormat, "yyyy-MM-dd HH:mm:ss", out dt))
					dt = DateTime.MinValue;

				currentFirewall.GmtLogTime = dt;

				s = this["IPS scan result"];
                // A numeric result is replaced by its looked-up name; non-numeric text is stored
                // as it stands.
                if (int.TryParse(s, out val))
                    s = MicrosoftFTMGCategoryLookup.NISLookup(val);
                currentFirewall.NISScanResult = s;

				currentFirewall.IpsSignature = this["IPS signature"];
				// An unparseable NAT address becomes IPHelper.Blank.
				if (!IPAddress.TryParse(this["NAT address"], out tip))
					tip = IPHelper.Blank;
				currentFirewall.NatAddress = tip;
				currentFirewall.FwcClientFqdn = this["fwc-client-fqdn"];
				currentFirewall.FwcAppPath = this["fwc-app-path"];
				currentFirewall.FwcAppSHA1Hash = this["fwc-app-sha1-hash"];
				if (!int.TryParse(this["fwc-app-trust-state"], out val))
					val = 0;

				currentFirewall.FwcAppTrustState = val;
				currentFirewall.FwcAppInternalName = this["fwc-app-internal-name"];
				currentFirewall.FwcAppProductName = this["fwc-app-product-name"];
				currentFirewall.FwcAppProductVersion = this["fwc-app-product-version"];
				currentFirewall.FwcAppFileVersion = this["fwc-app-file-vrsion"];
				currentFirewall.FwcAppOrgFileName = this["fwc-app-original-file-name"];
				if (!int.TryParse(this["internal-service-info"], out val))
					val = 0;
				currentFirewall.InternalServiceInfo = val;

				current = currentFirewall;
				return true;
			}
			else if (Has("cs-uri"))
			{
				// Web branch, chosen only when the line has no "source network" field but has
				// "cs-uri".
				int val;
				long vall;

				IPAddress addr;
				if (!IPAddress.TryParse(this["c-ip"], out addr))
					addr = IPHelper.Blank;
				currentWeb.ClientIP = addr;
				currentWeb.User = this["cs-username"];
				currentWeb.UserAgent = this["c-agent"];

				if (!int.TryParse(this["sc-authenticated"], out val))
					val = 0;
				currentWeb.ClientAuthenticate = val;
				
				DateTime dt;
				// Unlike the firewall branch, this uses DateTime.TryParse with the current culture
				// and no explicit format; a failure still rejects the line.
				if (!DateTime.TryParse(this["date"] + " " + this["time"], out dt))
					return Issues.AddIssue("Timestamp", this["date"] + " " + this["time"], line);
				currentWeb.DateTime = dt;

				currentWeb.Service = this["s-svcname"];
				currentWeb.ServerName = this["s-computername"];

				currentWeb.UrlCategoryName = this["UrlCategory"];
				currentWeb.UrlCategorizationReason = this["UrlCategorizationReason"];

				WebAddress wa_addr;
				string val2 = this["cs-referred"];
				// The referrer is parsed as given, then again with an "invalid:" prefix, e.g. "-"
				// is retried as "invalid:-", and falls back to WebAddress.Invalid only when both
				// attempts fail.
				if (!WebAddress.TryParse(val2, out wa_addr) && !WebAddress.TryParse("invalid:" + val2, out wa_addr))
					wa_addr = WebAddress.Invalid;
				currentWeb.Referrer = wa_addr;

				currentWeb.DestHost = this["r-host"];

				if (!IPAddress.TryParse(this["r-ip"], out addr))
					addr = IPHelper.Blank;
				currentWeb.DestHostIP = addr;

				if (!int.TryParse(this["r-port"], out val))
					val = 0;
				currentWeb.DestHostPort = val;
				
				long ms = 0;
				// time-taken is read as milliseconds; a missing, non-numeric or long.MaxValue
				// value gives a zero ProcessingTime.
				if (!long.TryParse(this["time-taken"], out ms))
					ms = 0;
				if (ms == long.MaxValue)
					ms = 0;

				currentWeb.ProcessingTime = new TimeSpan(ms * TimeSpan.TicksPerMillisecond);

				vall = 0;
				if (!long.TryParse(this["cs-bytes"], out vall))
					vall = 0;
                if (vall == long.MaxValue)
                    vall = 0;
				currentWeb.Bytessent = vall;

				vall = 0;
				if (!long.TryParse(this["sc-bytes"], out vall))
					vall = 0;
                if (vall == long.MaxValue)
                    vall = 0;
				currentWeb.Bytesrecvd = vall;

				// Swaps the two counts, e.g. cs-bytes 200 and sc-bytes 5000 end up as Bytessent
				// 5000 and Bytesrecvd 200.
				if (flipSizeDirection)
				{
					long t = currentWeb.Bytesrecvd;
					currentWeb.Bytesrecvd = currentWeb.Bytessent;
					currentWeb.Bytessent = t;
				}

				// The swap happens before this sum, which gives the same Size either way, 5200 in
				// the example above.
				currentWeb.Size = currentWeb.Bytessent + currentWeb.Bytesrecvd;

				currentWeb.Protocol = this["cs-protocol"];
				currentWeb.Transport = this["cs-transport"];
				currentWeb.Operation = this["s-operation"];

				WebAddress wa;
				// The request URI gets only one parse attempt, with no "invalid:" retry as the
				// referrer has.
				if (!WebAddress.TryParse(this["cs-uri"], out wa))
					wa = WebAddress.Invalid;
				currentWeb.Site = wa;

				currentWeb.MimeType = this["cs-mime-type"];
				currentWeb.ObjectSourceStr = this["s-object-source"];

				if (!int.TryParse(this["sc-status"], out val))
					val = 0;
				currentWeb.ResultCode = val;

				if (!int.TryParse(this["s-cache-info"], out val))
					val = 0;
				currentWeb.CacheInfo = val;

				currentWeb.Rule = this["rule"];
				currentWeb.FilterInformation = this["FilterInfo"];

				currentWeb.SrcNetwork = this["cs-network"];
				currentWeb.DstNetwork = this["sc-network"];

				if (!int.TryParse(this["error-info"], out val))
					val = 0;
				currentWeb.ErrorInfo = val;

				currentWeb.Action = this["action"];

				if (!DateTime.TryParse(this["GMTTime"], out dt))
					dt = DateTime.MinValue;

				currentWeb.GmtLogTime = dt;

				currentWeb.AuthenticationServer = this["AuthenticationServer"];

				// Each Malware Inspection and IPS field below is stored as a looked-up name when
				// it is an integer, and as raw text otherwise.
				string s = this["IPSscanresult"];
                if (int.TryParse(s, out val))
                    s = MicrosoftFTMGCategoryLookup.NISLookup(val);
                currentWeb.NISScanResult = s;

				currentWeb.IpsSignature = this["IPSsignature"];

				currentWeb.ThreatName = this["ThreatName"];
				s = this["MalwareInspectionAction"];
				if (int.TryParse(s, out val))
					s = MicrosoftFTMGCategoryLookup.MIActionLookup(val);
				currentWeb.MalwareInspectionActionName = s;
				s = this["MalwareInspectionResult"];
				if (int.TryParse(s, out val))
					s = MicrosoftFTMGCategoryLookup.ResultLookup(val);
				currentWeb.MalwareInspectionResultName = s;
				s = this["MalwareInspectionContentDeliveryMethod"];
				if (int.TryParse(s, out val))
					s = MicrosoftFTMGCategoryLookup.DMethodLookup(val);
				currentWeb.MalwareInspectionContentDeliveryMethodName = s;

				currentWeb.UagArrayId = this["mi-uagarrayid"];
				if (!int.TryParse(this["sc-uagversion"], out val))
					val = 0;
				currentWeb.UagVersion = val;
				currentWeb.UagModuleId = this["mi-uagmoduleid"];
				if (!int.TryParse(this["sc-uagid"], out val))
					val = 0;
				currentWeb.UagId = val;
				currentWeb.UagSeverity = this["mi-uagseverity"];
				currentWeb.UagType = this["mi-uagtype"];
				currentWeb.UagEventName = this["sc-uageventname"];
				currentWeb.UagSessionId = this["mi-uagsessionid"];
				currentWeb.UagTrunkName = this["mi-uagtrunkname"];
				currentWeb.UagServiceName = this["mi-uagservicename"];
				if (!int.TryParse(this["sc-uagerrorcode"], out val))
					val = 0;
				currentWeb.UagErrorCode = val;

				ms = 0;
				if (!long.TryParse(this["MalwareInspectionDuration"], out ms))
					ms = 0;
                if (ms == long.MaxValue)
                    ms = 0;
				// This duration is counted in seconds, unlike time-taken, which is in
				// milliseconds.
				currentWeb.MalwareInspectionDuration = new TimeSpan(ms * TimeSpan.TicksPerSecond);
				s = this["MalwareInspectionThreatLevel"];
				if (int.TryParse(s, out val))
					s = MicrosoftFTMGCategoryLookup.TlevelLookup(val);
				currentWeb.MalwareInspectionThreatLevelname = s;
				if (!int.TryParse(this["internal-service-info"], out val))
					val = 0;
				currentWeb.InternalServiceinfo = val;

				// The text log supplies neither value, so both are always set to empty strings.
				currentWeb.NISApplicationProtocol = "";
				currentWeb.NATAddress = "";

				current = currentWeb;
				return true;
			}

			// Lines of neither kind clear current, so Current gives null after a rejected line.
			current = null;
			return false;
		}
	}

    /// <summary>
    /// Reader for TMG logs stored in SQL, built on SQLFormat; it maps column names to ordinals when
    /// opened and reads typed values by name.
    /// </summary>
    [Serializable]
    [FormatInfo("Microsoft FTMG", "Forefront TMG (SQL)", "")]
    [FormatSchema(typeof(MicrosoftFTMG2009FirewallSchema))]
    [FormatSchema(typeof(MicrosoftFTMG2009WebSchema))]
	public class MicrosoftFTMG2009SQLFormat : SQLFormat
	{
		private MicrosoftFTMG2009FirewallSchema currentFirewall;
		private MicrosoftFTMG2009WebSchema currentWeb;

		private object current;
		/// <summary>
		/// Maps lowercased column names to ordinals; the case-insensitive comparer also lets
		/// mixed-case names such as "SourceNetwork" match.
		/// </summary>
		private Dictionary<string, int> fieldMap;

		private bool flipSizeDirection = true;


		public MicrosoftFTMG2009SQLFormat()
		{ }


		public override object Current
		{
			get { return current; }
		}

        [FormatProperty("Reverse Bytes Sent and Received to compensate for a bug in TMG's logging.", Height = 42)]
        public bool FlipSizeDirection
        {
            get { return flipSizeDirection; }
            set { flipSizeDirection = value; }
        }

        public override bool Open()
		{
			// The base is opened first; the records are created either way, but the field map is
			// built only on success because it reads column names from Reader.
			var ok = base.Open();
			currentFirewall = new MicrosoftFTMG2009FirewallSchema();
			currentWeb = new MicrosoftFTMG2009WebSchema();
			current = null;

			if (ok)
			{
				fieldMap = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
				LoadFieldMap();
			}

			return ok;
		}

		/// <summary>
		/// Own state is released before base.Close, the reverse of the order used in Open.
		/// </summary>
		public override void Close()
		{
			fieldMap = null;
			current = null;
			currentFirewall = null;
            currentWeb = null;

			base.Close();
		}

		/// <summary>
		/// Opens the source just to inspect its columns and accepts it when a SourceNetwork or URI
		/// column exists; finally closes it again even if the lookup throws.
		/// </summary>
		public override bool Detect()
		{
			Open();
			try
			{
				return GetOrdinal("SourceNetwork") > -1 ||
				       GetOrdinal("URI") > -1;
			}
			finally
			{
				Close();
			}
		}

		public override void Read(XmlReader reader)
		{
			base.Read(reader);

			if (reader.Name == "FlipSizeDirection")
				flipSizeDirection = XmlSupport.ReadBoolean(reader, true);
		}

		public override void Write(XmlWriter writer)
		{
			base.Write(writer);
			writer.WriteElementString("FlipSizeDirection", flipSizeDirection.ToString());
		}

		/// <summary>
		/// Walks the columns from last to first with a case-insensitive compare, so with duplicate
		/// names the last ordinal wins; returns -1 when there is no match.
		/// </summary>
		protected int GetOrdinal(string name)
		{
			var count = Reader.FieldCount;
			while (count-- > 0)
			{
				if (string.Compare(Reader.GetName(count), name, true) == 0)
					return count;
			}

			return -1;
		}

		/// <summary>
		/// A later column with the same lowercased name overwrites an earlier one, matching
		/// GetOrdinal's last-wins behaviour.
		/// </summary>
		private void LoadFieldMap()
		{
			for (var i = 0; i < Reader.FieldCount; i++)
				fieldMap[Reader.GetName(i).ToLower()] = i;
		}

		/// <summary>
		/// Reads a column as T by name, returning default(T) for a missing column, a null or DBNull
		/// value, or a string that T.Parse rejects.
		/// </summary>
		private T Get<T>(string field)
		{
			var index = fieldMap.ContainsKey(field.ToLower()) ? fieldMap[field.ToLower()] : -1;
			if (index <= -1)
				return default(T);

			var d = Reader.GetValue(index);
			if (d == null || d is DBNull)
				return default(T);

			// A boxed int can't be unboxed straight to short, so it is turned into text and goes
			// through short.Parse below, e.g. 3 becomes "3" and then 3; values out of short's
			// range throw inside Parse and give 0.
			if (typeof (T) == typeof (short) && d.GetType() == typeof (int))
				d = d.ToString();

			// Text meant for a non-string T goes through T's static Parse(string) via reflection;
			// if there is no such method or it throws, default(T) is returned.
			if (typeof (T) != typeof (string) && d.GetType() == typeof (string))
			{
				var mi = typeof (T).GetMethod("Parse", new Type[] {typeof (string)});
				if (mi != null)
				{
					try
					{
						var i = mi.Invoke(null, new object[] {d});
						if (i != null)
							return (T)i;
					}
					catch { return default(T); }
				}

				return default(T);
			}

			// For a string target, any value is converted with its parameterless ToString.
			if (typeof (T) == typeof (string) && d.GetType().GetMethod("ToString", Type.EmptyTypes) != null)
				return (T)d.GetType().GetMethod("ToString", Type.EmptyTypes).Invoke(d, new object[0]);

			// Otherwise the boxed value is unboxed directly, so its runtime type must be exactly T
			// or an InvalidCastException is thrown.
			return (T) d;
		}

		/// <summary>
		/// Fills the firewall record when a SourceNetwork column exists, otherwise the web record
		/// when a URI column exists, and returns false for anything else.
		/// </summary>
		protected override bool Parse(object[] fields)
		{
			if (fieldMap.ContainsKey("SourceNetwork"))
			{
				// Addresses come out of the database as Guid values and are turned into IP
				// addresses by IPv6.Convert; a missing port reads as 0.
				currentFirewall.SourceIPPort = new IPEndPoint(IPv6.Convert(Get<Guid>("SourceIP")), Get<int>("SourcePort"));
				currentFirewall.DestinationIPPort = new IPEndPoint(IPv6.Convert(Get<Guid>("DestinationIP")), Get<int>("DestinationPort"));
				currentFirewall.OriginalClientIP = IPv6.Convert(Get<Guid>("OriginalClientIP"));
				currentFirewall.NatAddress = IPv6.Convert(Get<Guid>("NatAddress"));
				currentFirewall.ServerName = Get<string>("ServerName") ?? "";
				currentFirewall.DateTime = Get<DateTime>("logTime");
				currentFirewall.Protocol = Get<string>("Protocol") ?? "";
				currentFirewall.SourceNetwork = Get<string>("SourceNetwork") ?? "";
				currentFirewall.DestinationNetwork = Get<string>("DestinationNetwork") ?? "";
				// The action stays a numeric code written as text, e.g. 3 becomes "3", and a
				// missing column gives "0".
				currentFirewall.Action = Get<short>("Action").ToString();
				currentFirewall.ResultCode = Get<int>("ResultCode");
				currentFirewall.Rule = Get<string>("Rule") ?? "";
				currentFirewall.ApplicationProtocol = Get<string>("ApplicationProtocol") ?? "";
				currentFirewall.Bidirectional = Get<short>("Bidirectional");

                // The nullable cast allows the comparison with long.MaxValue, which is stored as 0
                // as in the text reader.
                var d = (long? )Get<long>("BytesSentDelta");
                if (d == long.MaxValue)
                    d = 0;
                currentFirewall.BytesSent = (long)d;

                d = (long?)Get<long>("BytesRecvdDelta");
                if (d == long.MaxValue)
                    d = 0;
                currentFirewall.BytesReceived = (long)d;
				currentFirewall.Size = currentFirewall.BytesSent + currentFirewall.BytesReceived;
				
				// Read as int milliseconds and widened to long before being converted to ticks.
				d = Get<int>("ConnectionTimeDelta");
                if (d == long.MaxValue)
                    d = 0;
                currentFirewall.ConnectionTime = new TimeSpan((long)d * TimeSpan.TicksPerMillisecond);
				
				currentFirewall.DestinationName = Get<string>("DestinationName") ?? "";
				currentFirewall.ClientUserName = Get<string>("ClientUserName") ?? "";
				currentFirewall.UserAgent = Get<string>("ClientAgent") ?? "";
				currentFirewall.SessionID = Get<int>("SessionID");
				currentFirewall.ConnectionID = Get<int>("ConnectionID");
				currentFirewall.Interface = Get<string>("Interface") ?? "";
				currentFirewall.IPHeader = Get<string>("IPHeader") ?? "";
				currentFirewall.Payload = Get<string>("Payload") ?? "";
				currentFirewall.GmtLogTime = Get<DateTime>("GmtLogTime");

				var se = Get<short>("IpsScanResult");

				// If the lookup throws, the raw column text is stored instead; a null name becomes
				// an empty string.
				try { currentFirewall.NISScanResult = MicrosoftFTMGCategoryLookup.NISLookup(se) ?? ""; }
				catch { currentFirewall.NISScanResult = Get<string>("IpsScanResult") ?? ""; }

				currentFirewall.IpsSignature = Get<string>("IpsSignature") ?? "";
				currentFirewall.FwcClientFqdn = Get<string>("FwcClientFqdn") ?? "";
				currentFirewall.FwcAppPath = Get<string>("FwcAppPath") ?? "";
				currentFirewall.FwcAppSHA1Hash = Get<string>("FwcAppASH1Hash") ?? "";
				currentFirewall.FwcAppTrustState = Get<short>("FwcAppTrusState");
				currentFirewall.FwcAppInternalName = Get<string>("FwcAppInternalName") ?? "";
				currentFirewall.FwcAppProductName = Get<string>("FwcAppProductName") ?? "";
				currentFirewall.FwcAppProductVersion = Get<string>("FwcAppProductVersion") ?? "";
				currentFirewall.FwcAppFileVersion = Get<string>("FwcAppFileVersion") ?? "";
				currentFirewall.FwcAppOrgFileName = Get<string>("FwcAppOrgFileName") ?? "";
				currentFirewall.InternalServiceInfo = Get<int>("InternalServiceInfo");

				current = currentFirewall;

				return true;
			}

			// Only reached when the SourceNetwork column is absent, so firewall rows take priority
			// just as they do in the text reader.
			if (fieldMap.ContainsKey("URI"))
			{
                var d = (long?)Get<int>("processingtime");
                if (d == long.MaxValue)
                    d = 0;
                currentWeb.ProcessingTime = new TimeSpan((long)d * TimeSpan.TicksPerMillisecond);
				currentWeb.Site = WebAddress.Parse(Get<string>("URI") ?? "");
				currentWeb.User = Get<string>("ClientUserName") ?? "";
				currentWeb.ClientIP = IPv6.Convert(Get<Guid>("ClientIP"));
				currentWeb.DestHostIP = IPv6.Convert(Get<Guid>("DestHostIP"));
                d = (long?)Get<long>("bytesrecvd");
                if (d == long.MaxValue)
                    d = 0;
                currentWeb.Bytesrecvd = (long)d;
                d = (long?)Get<long>("bytessent");
                if (d == long.MaxValue)
                    d = 0;
                currentWeb.Bytessent = (long)d;

				// Applied after both counts are read, so the sum below does not depend on the
				// setting.
				if (flipSizeDirection)
				{
					var t = currentWeb.Bytesrecvd;
					currentWeb.Bytesrecvd = currentWeb.Bytessent;
					currentWeb.Bytessent = t;
				}

				currentWeb.Size = currentWeb.Bytesrecvd + currentWeb.Bytessent;
				currentWeb.UserAgent = Get<string>("ClientAgent") ?? "";
				currentWeb.ClientAuthenticate = Get<short>("ClientAuthenticate");
				currentWeb.DateTime = Get<DateTime>("logTime");
				// The service is stored as its numeric code written as text, not as a name.
				currentWeb.Service = Get<short>("Service").ToString();
				currentWeb.ServerName = Get<string>("ServerName") ?? "";

				WebAddress wa;
				var val2 = Get<string>("ReferredServer") ?? "";
				if (!WebAddress.TryParse(val2, out wa) && !WebAddress.TryParse("invalid:" + val2, out wa))
					wa = WebAddress.Invalid;
				currentWeb.Referrer = wa;

				currentWeb.DestHost = Get<string>("DestHost") ?? "";
				currentWeb.DestHostPort = Get<int>("DestHostPort");
				currentWeb.Protocol = Get<string>("Protocol") ?? "";
				currentWeb.Transport = Get<string>("Transport") ?? "";
				currentWeb.Operation = Get<string>("Operation") ?? "";
				currentWeb.MimeType = Get<string>("MimeType") ?? "";
				currentWeb.ObjectSourceStr = Get<string>("ObjectSource") ?? "";
				currentWeb.ResultCode = Get<int>("ResultCode");
				currentWeb.CacheInfo = Get<int>("CacheInfo");
				currentWeb.Rule = Get<string>("Rule") ?? "";
				currentWeb.FilterInformation = Get<string>("FilterInfo") ?? "";
				currentWeb.SrcNetwork = Get<string>("SrcNetwork") ?? "";
				currentWeb.DstNetwork = Get<string>("DstNetwork") ?? "";
				currentWeb.ErrorInfo = Get<int>("ErrorInfo");
				currentWeb.Action = Get<short>("Action").ToString();
				currentWeb.GmtLogTime = Get<DateTime>("GmtLogTime");
				currentWeb.AuthenticationServer = Get<string>("AuthenticationServer") ?? "";
				currentWeb.IpsSignature = Get<string>("IpsSignature") ?? "";
				currentWeb.ThreatName = Get<string>("ThreatName") ?? "";

				currentWeb.UagArrayId = Get<string>("UagArrayId") ?? "";
				currentWeb.UagVersion = Get<short>("UagVersion");
				currentWeb.UagModuleId = Get<string>("UagModuleId") ?? "";
				currentWeb.UagId = Get<short>("UagId");
				currentWeb.UagSeverity = Get<string>("UagSeverity") ?? "";
				currentWeb.UagType = Get<string>("UagType") ?? "";
				currentWeb.UagEventName = Get<string>("UagEventName") ?? "";
				currentWeb.UagSessionId = Get<string>("UagSessionId") ?? "";
				currentWeb.UagTrunkName = Get<string>("UagTrunkName") ?? "";
				currentWeb.UagServiceName = Get<string>("UagServiceName") ?? "";
				currentWeb.UagErrorCode = Get<short>("UagErrorCode");

				currentWeb.InternalServiceinfo = Get<int>("InternalServiceinfo");
                // Counted in seconds, as in the text reader, while processingtime is in
                // milliseconds.
                d = (long?)Get<int>("MalwareInspectionDuration");
                if (d == long.MaxValue)
                    d = 0;
                currentWeb.MalwareInspectionDuration = new TimeSpan((long)d * TimeSpan.TicksPerSecond);
				// Each Malware Inspection field follows the same pattern: the short code goes
				// through its lookup, a thrown exception falls back to the raw column text, and
				// null becomes an empty string.
				try { currentWeb.MalwareInspectionContentDeliveryMethodName = MicrosoftFTMGCategoryLookup.DMethodLookup(Get<short>("MalwareInspectionContentDeliveryMethod")) ?? ""; }
				catch { currentWeb.MalwareInspectionContentDeliveryMethodName = Get<string>("MalwareInspectionContentDeliveryMethod") ?? ""; }
				try { currentWeb.MalwareInspectionResultName = MicrosoftFTMGCategoryLookup.ResultLookup(Get<short>("MalwareInspectionResult")) ?? ""; }
				catch { currentWeb.MalwareInspectionResultName = Get<string>("MalwareInspectionResult") ?? ""; }
				try { currentWeb.MalwareInspectionActionName = MicrosoftFTMGCategoryLookup.MIActionLookup(Get<short>("MalwareInspectionAction")) ?? ""; }
				catch { currentWeb.MalwareInspectionActionName = Get<string>("MalwareInspectionAction") ?? ""; }
				try { currentWeb.MalwareInspectionThreatLevelname = MicrosoftFTMGCategoryLookup.TlevelLookup(Get<short>("MalwareInspectionThreatLevel")) ?? ""; }
				catch { currentWeb.MalwareInspectionThreatLevelname = Get<string>("MalwareInspectionThreatLevel") ?? ""; }
				try { currentWeb.NISScanResult = MicrosoftFTMGCategoryLookup.NISLookup(Get<short>("IpsScanResult")) ?? ""; }
				catch { currentWeb.NISScanResult = Get<string>("IpsScanResult") ?? ""; }

				// URL categories use the general Lookup with an int code, unlike the short codes
				// used by the other lookups.
				try { currentWeb.UrlCategoryName = MicrosoftFTMGCategoryLookup.Lookup(Get<int>("UrlCategory")) ?? ""; }
				catch { currentWeb.UrlCategoryName = Get<string>("UrlCategory") ?? ""; }
				currentWeb.UrlCategorizationReason = Get<string>("UrlCategorizationReason") ?? "";

				currentWeb.NISApplicationProtocol = "";
				currentWeb.NATAddress = "";

				current = currentWeb;
				return true;
			}

			// current is left unchanged here, so it still refers to the last record that was
			// filled.
			return false;
		}
	}
}
