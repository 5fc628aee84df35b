using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [FormatInfo("Symantec", "SGS 5640", "1.0")]
	[FormatSchema(typeof(SymantecSGS5640HttpdSchema))]
	[Serializable]
    public class SymantecSGS5640Format : TextFormat
    {
        /// <summary>
        /// Points at httpdCurrent or smtpdCurrent, whichever the most recent httpd or smtpd line
        /// selected; it is null until such a line arrives.
        /// </summary>
        private object current;
        /// <summary>
        /// Reused for every httpd line. A branch that completes assigns every property it handles,
        /// using a default where the key is absent, so nothing from an earlier line survives an
        /// accepted line.
        /// </summary>
        private SymantecSGS5640HttpdSchema httpdCurrent;
        /// <summary>
        /// Reused in the same way for smtpd lines, which also carry a client endpoint, a sender, a
        /// recipient, a spam check and a detail.
        /// </summary>
        private SymantecSGS5640SmtpdSchema smtpdCurrent;
        // last line split into key value
        private System.Collections.Generic.Dictionary<string, string> keyValues;

        public SymantecSGS5640Format()
        {
        }

		/// <summary>
		/// Returns the record chosen by the last httpd or smtpd line. A line that fails after the
		/// choice leaves it pointing at a partly updated record.
		/// </summary>
		public override object Current {
            get {
                return this.current;
            }
        }

        #region Public Methods
        public override bool Open()
        {
            // Ready to read
            this.current = null;
            // Both records exist from Open onward, even though current stays null until a line
            // picks one.
            this.httpdCurrent = new SymantecSGS5640HttpdSchema();
            this.smtpdCurrent = new SymantecSGS5640SmtpdSchema();
            this.keyValues = new System.Collections.Generic.Dictionary<string, string>();

            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            this.current = null;
            this.httpdCurrent = null;
            this.smtpdCurrent = null;
            this.keyValues = null;
        }

        public override bool Detect()
        {
            string fistLine;
            try
            {
                using (StreamReader reader = new StreamReader(this.GetStream()))
                {
                    fistLine = reader.ReadLine();
                }
                // The reverse of the Symantec Cloud check: any first line not starting with
                // "Request " is accepted. An empty stream throws on the null line and records an
                // issue.
                return !fistLine.StartsWith("Request ", StringComparison.Ordinal);
            }
            catch (Exception ex)
            {
                this.Issues.Add(new Issue(ex));
                return false;
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Parses the specified line, fills in CurrentSchema
        /// </summary>
        /// <returns>Returns false if it failed to parse the line (an issue was added too)</returns>
        protected override bool Parse(string line)
        {
            // PARSING NOTES:
            // We're working with HTTPD and SMTPD logs in this format.
            // After some testing I found the following:-
            // 1: Header is always to be found in position 0
            // 2: Each item in line is seperated by a tab
            // 3: Each keyed item can be found by splitting at '='

            if (line.Length == 0)
                return false;

            //Headers
            string[] lineSplit = line.Split(new[] { ",\t" }, StringSplitOptions.None);
            // Fields are separated by a comma followed by a tab, so lineSplit[0] is the header and
            // every later element is one name=value field.
            string[] header = lineSplit[0].Split(new[] { "  " }, StringSplitOptions.None);
            // The header splits on double spaces into exactly three parts: date and time, "server
            // process" and the message. Any other count rejects the line without recording an
            // issue.
            if (header.Length != 3)
                return false;
            DateTime date;
            // DateTime.TryParse follows the current culture, so the accepted date layouts depend
            // on the machine's settings.
            if (!DateTime.TryParse(header[0], out date))
                return this.Issues.AddIssue("Date/Time", header[0], line);
            // The middle header part must hold a space. The text before the first space is the
            // server name, and the rest names the process that chooses the branch below.
            int spacePos = header[1].IndexOf(' ');
            string[] server = new[] { header[1].Substring(0, spacePos), header[1].Substring(spacePos + 1, header[1].Length - (spacePos + 1)) };
            if (server.Length != 2)
                return false;

            #region httpd
            // httpd
            if (server[1].StartsWith("httpd", StringComparison.Ordinal))
            {
                // StartsWith sends any process name beginning with "httpd" down this branch.
                this.current = this.httpdCurrent;
                httpdCurrent.Server = server[0];
                httpdCurrent.Message = header[2].Trim();

                // All parameters follow a tab
                this.keyValues.Clear();
                // Clearing first keeps fields from the previous line out of this one; the loop
                // starts at 1 to skip the header.
                for (int i = 1; i < lineSplit.Length; i++)
                {
                    // Each item is trimmed, then split at its first '=' only, so a value may
                    // itself contain '='. An item with no '=' is dropped, and a name repeated
                    // within one line makes Dictionary.Add throw ArgumentException.
                    string[] split = (lineSplit[i]).Trim().Split(new[] { '=' }, 2);

                    if (split.Length == 2)
                        this.keyValues.Add(split[0], split[1]);
                }
                httpdCurrent.DateTime = date;

                // Source IP and Port can be empty if the webcache is logging
                if (keyValues.ContainsKey("Source IP") && keyValues.ContainsKey("Source Port"))
                {
                    IPAddress sip;
                    if (!IPAddress.TryParse(keyValues["Source IP"], out sip))
                        return this.Issues.AddIssue("Source IP", keyValues["Source IP"], line);
                    int sport;
                    if (!int.TryParse(keyValues["Source Port"], out sport))
                        return this.Issues.AddIssue("Source Port", keyValues["Source Port"], line);
                    httpdCurrent.SourceIPPort = new IPEndPoint(sip, sport);
                }
                else
                    httpdCurrent.SourceIPPort = new IPEndPoint(IPAddress.Any, 0);

                // Dest IP and Port can be empty if the webcache is logging
                if (keyValues.ContainsKey("Destination IP") && keyValues.ContainsKey("Destination Port"))
                {
                    IPAddress dip;
                    if (!IPAddress.TryParse(keyValues["Destination IP"], out dip))
                        return this.Issues.AddIssue("Destination IP", keyValues["Destination IP"], line);
                    int dport;
                    if (!int.TryParse(keyValues["Destination Port"], out dport))
                        return this.Issues.AddIssue("Destination Port", keyValues["Destination Port"], line);
                    httpdCurrent.DestinationIPPort = new IPEndPoint(dip, dport);
                }
                else
                    httpdCurrent.DestinationIPPort = new IPEndPoint(IPAddress.Any, 0);

                // Server Source IP and Port can be empty if the webcache is logging
                if (keyValues.ContainsKey("Server Source") && keyValues.ContainsKey("Server Source Port"))
                {
                    // The server source endpoint follows the same rule, keyed by "Server Source"
                    // and "Server Source Port".
                    IPAddress ssip;
                    if (!IPAddress.TryParse(keyValues["Server Source"], out ssip))
                        return this.Issues.AddIssue("Server Source", keyValues["Server Source"], line);
                    int ssport;
                    if (!int.TryParse(keyValues["Server Source Port"], out ssport))
                        return this.Issues.AddIssue("Server Source Port", keyValues["Server Source Port"], line);
                    httpdCurrent.ServerSourceIPPort = new IPEndPoint(ssip, ssport);
                }
                else
                    httpdCurrent.ServerSourceIPPort = new IPEndPoint(IPAddress.Any, 0);

                // Direct copy
                httpdCurrent.Operation = this.keyValues.ContainsKey("Operation") ? this.keyValues["Operation"] : "";
                // These text fields take the value as written, or an empty string when the key is
                // absent; none is validated.
                httpdCurrent.ID = this.keyValues.ContainsKey("ID") ? this.keyValues["ID"] : "";
                httpdCurrent.Rule = this.keyValues.ContainsKey("Rule") ? this.keyValues["Rule"] : "";
                httpdCurrent.SourceInterface = this.keyValues.ContainsKey("Source Interface") ? this.keyValues["Source Interface"] : "";
                httpdCurrent.DestinationInterface = this.keyValues.ContainsKey("Destination Interface") ? this.keyValues["Destination Interface"] : "";
                httpdCurrent.SourceName = this.keyValues.ContainsKey("Source Name") ? this.keyValues["Source Name"] : "";
                httpdCurrent.DestinationName = this.keyValues.ContainsKey("Destination Name") ? this.keyValues["Destination Name"] : "";
                httpdCurrent.Protocol = this.keyValues.ContainsKey("Protocol") ? this.keyValues["Protocol"] : "";

                // Long conversians (not required)
                // sent
                if (keyValues.ContainsKey("Sent"))
                {
                    // Counts are optional and default to 0, but a present value that is not a
                    // whole number in the long range rejects the line.
                    long l;
                    if (!long.TryParse(keyValues["Sent"], out l))
                        return this.Issues.AddIssue("Sent", keyValues["Sent"], line);
                    httpdCurrent.Sent = l;
                }
                else
                    httpdCurrent.Sent = 0;

                // received
                if (keyValues.ContainsKey("Received"))
                {
                    long l;
                    if (!long.TryParse(keyValues["Received"], out l))
                        return this.Issues.AddIssue("Received", keyValues["Received"], line);
                    httpdCurrent.Received = l;
                }
                else
                    httpdCurrent.Received = 0;

                // bytes
                if (keyValues.ContainsKey("Bytes"))
                {
                    long l;
                    if (!long.TryParse(keyValues["Bytes"], out l))
                        return this.Issues.AddIssue("Bytes", keyValues["Bytes"], line);
                    // The httpd record keeps the "Bytes" value in Size; the smtpd branch stores it
                    // in Bytes.
                    httpdCurrent.Size = l;
                }
                else
                    httpdCurrent.Size = 0;

                // Target (not required)
                if (keyValues.ContainsKey("Target"))
                {
                    WebAddress target;
                    // http-https protocol does not contain a scheme
                    if (this.keyValues.ContainsKey("Protocol") && this.keyValues["Protocol"] == "http-https")
                    {
                        if (!WebAddress.TryParse("https://" + keyValues["Target"], out target))
                            return this.Issues.AddIssue("Target", keyValues["Target"], line);
                    }
                    else
                    {
                        if (!WebAddress.TryParse(keyValues["Target"], out target))
                            return this.Issues.AddIssue("Target", keyValues["Target"], line);
                    }
                    // Unlike the text fields, a Target that will not parse rejects the line, while
                    // a missing one yields WebAddress.Invalid.
                    httpdCurrent.Site = target;
                }
                else
                    httpdCurrent.Site = WebAddress.Invalid;

                // Duration could be in Syslog format (seconds.milliseconds) or ETSI (milliseconds) format
                if (keyValues.ContainsKey("Duration"))
                {
                    if (keyValues["Duration"].Contains("."))
                    {
                        float f;
                        if (!float.TryParse(keyValues["Duration"], out f))
                            return this.Issues.AddIssue("Duration", keyValues["Duration"], line);
                        // A value with a '.' is taken as seconds: "1.5" gives 1.5 × 10,000,000 =
                        // 15,000,000 ticks, or 1.5 s, at float precision. float.TryParse follows
                        // the current culture's decimal separator.
                        httpdCurrent.Duration = new TimeSpan((long)(f * 10000000));
                    }
                    else
                    {
                        long l;
                        if (!long.TryParse(keyValues["Duration"], out l))
                            return this.Issues.AddIssue("Duration", keyValues["Duration"], line);
                        // Without a '.', the value is taken as milliseconds: "250" gives 250 ×
                        // 10,000 = 2,500,000 ticks, or 0.25 s.
                        httpdCurrent.Duration = new TimeSpan(l * 10000);
                    }
                }
                else
                    httpdCurrent.Duration = TimeSpan.Zero;

                // Result code and description (not required)
                if (keyValues.ContainsKey("Result"))
                {
                    string res = this.keyValues["Result"];
                    int pos = res.IndexOf(' ');
                    // Result holds a code, then text after the first space: "200 OK" gives 200 and
                    // "OK". A lone "OK" fails int.TryParse, so the code becomes 0, the status
                    // stays empty and the line is still accepted.
                    string code = pos == -1 ? res : res.Substring(0, pos);
                    string status = pos == -1 ? "" : res.Substring(pos + 1, res.Length - (pos + 1));
                    int i;
                    if (!int.TryParse(code, out i))
                        i = 0;
                    httpdCurrent.StatusCode = i;
                    httpdCurrent.Status = status;
                }
                else
                {
                    httpdCurrent.StatusCode = 0;
                    httpdCurrent.Status = "";
                }

                return true;
            }
            #endregion

            #region smtpd
            // smtpd
            else if (server[1].StartsWith("smtpd", StringComparison.Ordinal))
            {
                // The smtpd branch repeats the header, field collection and endpoint steps of the
                // httpd branch, writing to its own record.
                this.current = this.smtpdCurrent;
                smtpdCurrent.Server = server[0];
                smtpdCurrent.Message = header[2].Trim();

                // All parameters follow a tab
                this.keyValues.Clear();
                for (int i = 1; i < lineSplit.Length; i++)
                {
                    string[] split = lineSplit[i].Trim().Split(new[] { '=' }, 2);

                    if (split.Length == 2)
                        this.keyValues.Add(split[0], split[1]);
                }
                smtpdCurrent.DateTime = date;

                // Source IP and Port can be empty if the webcache is logging
                if (keyValues.ContainsKey("Source IP") && keyValues.ContainsKey("Source Port"))
                {
                    IPAddress sip;
                    if (!IPAddress.TryParse(keyValues["Source IP"], out sip))
                        return this.Issues.AddIssue("Source IP", keyValues["Source IP"], line);
                    int sport;
                    if (!int.TryParse(keyValues["Source Port"], out sport))
                        return this.Issues.AddIssue("Source Port", keyValues["Source Port"], line);
                    this.smtpdCurrent.SourceIPPort = new IPEndPoint(sip, sport);
                }
                else
                    this.smtpdCurrent.SourceIPPort = new IPEndPoint(IPAddress.Any, 0);

                // Dest IP and Port can be empty if the webcache is logging
                if (keyValues.ContainsKey("Destination IP") && keyValues.ContainsKey("Destination Port"))
                {
                    IPAddress dip;
                    if (!IPAddress.TryParse(keyValues["Destination IP"], out dip))
                        return this.Issues.AddIssue("Destination IP", keyValues["Destination IP"], line);
                    int dport;
                    if (!int.TryParse(keyValues["Destination Port"], out dport))
                        return this.Issues.AddIssue("Destination Port", keyValues["Destination Port"], line);
                    this.smtpdCurrent.DestinationIPPort = new IPEndPoint(dip, dport);
                }
                else
                    this.smtpdCurrent.DestinationIPPort = new IPEndPoint(IPAddress.Any, 0);

                // Client IP and Port can be empty if the webcache is logging
                if (keyValues.ContainsKey("Client Destination") && keyValues.ContainsKey("Client Port"))
                {
                    IPAddress cip;
                    if (!IPAddress.TryParse(keyValues["Client Destination"], out cip))
                        return this.Issues.AddIssue("Client Destination", keyValues["Client Destination"], line);
                    int cport;
                    if (!int.TryParse(keyValues["Client Port"], out cport))
                        return this.Issues.AddIssue("Client Port", keyValues["Client Port"], line);
                    // The client endpoint exists only for smtpd lines. It is built from "Client
                    // Destination" and "Client Port" under the same missing-or-invalid rules.
                    this.smtpdCurrent.ClientIPPort = new IPEndPoint(cip, cport);
                }
                else
                    this.smtpdCurrent.ClientIPPort = new IPEndPoint(IPAddress.Any, 0);

                // Server Source IP and Port can be empty if the webcache is logging
                if (keyValues.ContainsKey("Server Source") && keyValues.ContainsKey("Server Source Port"))
                {
                    IPAddress ssip;
                    if (!IPAddress.TryParse(keyValues["Server Source"], out ssip))
                        return this.Issues.AddIssue("Server Source", keyValues["Server Source"], line);
                    int ssport;
                    if (!int.TryParse(keyValues["Server Source Port"], out ssport))
                        return this.Issues.AddIssue("Server Source Port", keyValues["Server Source Port"], line);
                    smtpdCurrent.ServerSourceIPPort = new IPEndPoint(ssip, ssport);
                }
                else
                    smtpdCurrent.ServerSourceIPPort = new IPEndPoint(IPAddress.Any, 0);

                // Direct copy
                this.smtpdCurrent.Operation = this.keyValues.ContainsKey("Operation") ? this.keyValues["Operation"] : "";
                this.smtpdCurrent.ID = this.keyValues.ContainsKey("ID") ? this.keyValues["ID"] : "";
                this.smtpdCurrent.Rule = this.keyValues.ContainsKey("Rule") ? this.keyValues["Rule"] : "";
                this.smtpdCurrent.SourceInterface = this.keyValues.ContainsKey("Source Interface") ? this.keyValues["Source Interface"] : "";
                this.smtpdCurrent.DestinationInterface = this.keyValues.ContainsKey("Destination Interface") ? this.keyValues["Destination Interface"] : "";
                this.smtpdCurrent.SourceName = this.keyValues.ContainsKey("Source Name") ? this.keyValues["Source Name"] : "";
                this.smtpdCurrent.DestinationName = this.keyValues.ContainsKey("Destination Name") ? this.keyValues["Destination Name"] : "";
                this.smtpdCurrent.Protocol = this.keyValues.ContainsKey("Protocol") ? this.keyValues["Protocol"] : "";

                // easy type conversians (not required)
                // sent
                if (this.keyValues.ContainsKey("Sent"))
                {
                    long l;
                    if (!long.TryParse(this.keyValues["Sent"], out l))
                        return this.Issues.AddIssue("Sent", this.keyValues["Sent"], line);
                    this.smtpdCurrent.Sent = l;
                }
                else
                    this.smtpdCurrent.Sent = 0;
                // received
                if (keyValues.ContainsKey("Received"))
                {
                    long l;
                    if (!long.TryParse(keyValues["Received"], out l))
                        return this.Issues.AddIssue("Received", keyValues["Received"], line);
                    smtpdCurrent.Received = l;
                }
                else
                    smtpdCurrent.Received = 0;

                // bytes
                if (this.keyValues.ContainsKey("Bytes"))
                {
                    long l;
                    if (!long.TryParse(this.keyValues["Bytes"], out l))
                        return this.Issues.AddIssue("Bytes", this.keyValues["Bytes"], line);
                    // For smtpd, the "Bytes" value goes into the record's Bytes property.
                    this.smtpdCurrent.Bytes = l;
                }
                else
                    this.smtpdCurrent.Bytes = 0;


                // convert the sender
                this.smtpdCurrent.AntispamSenderCheck = this.keyValues.ContainsKey("Antispam sender check") ? this.keyValues["Antispam sender check"] : "";
                // The spam check and the detail are copied as text and are empty when absent.
                this.smtpdCurrent.Detail = this.keyValues.ContainsKey("Detail") ? this.keyValues["Detail"] : "";

                // user
                if (this.keyValues.ContainsKey("User"))
                {
                    string[] spl = this.keyValues["User"].Split(' ');
                    this.smtpdCurrent.Sender = spl.Length >= 1 ? spl[0].Trim('<', '>', ' ') : "";
                }
                else
                    this.smtpdCurrent.Sender = "";

                // target
                this.smtpdCurrent.Recipient = (this.keyValues.ContainsKey("Target")) ? this.keyValues["Target"].Trim('<', '>', ' ') : "";


                // Duration could be in Syslog format (seconds.milliseconds) or ETSI (milliseconds) format
                if (this.keyValues.ContainsKey("Duration"))
                {
                    if (this.keyValues["Duration"].Contains("."))
                    {
                        float f;
                        if (!float.TryParse(this.keyValues["Duration"], out f))
                            return this.Issues.AddIssue("Duration", this.keyValues["Duration"], line);
                        // Duration uses the same seconds-or-milliseconds rule as the httpd branch.
                        this.smtpdCurrent.Duration = new TimeSpan((long)(f * 10000000));
                    }
                    else
                    {
                        long l;
                        if (!long.TryParse(this.keyValues["Duration"], out l))
                            return this.Issues.AddIssue("Duration", this.keyValues["Duration"], line);
                        this.smtpdCurrent.Duration = new TimeSpan(l * 10000);
                    }
                }
                else
                    this.smtpdCurrent.Duration = TimeSpan.Zero;


                // Result code and description (not required)
                if (this.keyValues.ContainsKey("Result"))
                {
                    string res = this.keyValues["Result"];
                    int pos = res.IndexOf(' ');
                    string code = pos == -1 ? res : res.Substring(0, pos);
                    string status = pos == -1 ? "" : res.Substring(pos + 1, res.Length - (pos + 1));
                    int i;
                    if (!int.TryParse(code, out i))
                        i = 0;
                    // The Result code and status are split exactly as in the httpd branch, with 0
                    // for a non-numeric code.
                    this.smtpdCurrent.StatusCode = i;
                    this.smtpdCurrent.Status = status;
                }
                else
                {
                    this.smtpdCurrent.StatusCode = 0;
                    this.smtpdCurrent.Status = "";
                }

                return true;
            }
            #endregion

            // A header whose process starts with neither "httpd" nor "smtpd" returns false with no
            // issue and leaves Current on the previous record.
            return false;
        }
        #endregion
    }
}
