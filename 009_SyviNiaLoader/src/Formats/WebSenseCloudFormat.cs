/*
 * Turns bracket-wrapped, comma-separated log lines into a WebsenseCloudSchema record, one line per
 * Parse call. Open creates the record that the Current property exposes. Each later Parse
 * overwrites that same object's fields, and Close releases it, so Open must come before Parse.
 * Detect decides whether a stream looks like this format by checking that its first line starts
 * with '['. Parse splits each line into exactly 25 fields and converts them in order. It turns
 * numeric disposition and category codes into readable text through DisLookup and Catlookup, and
 * reports any field that fails conversion through Issues.
 */
namespace SyviNia.Loader.Formats
{
    using System;
    using System.IO;

    using System.Net;

    using SyviNia.Library;
    using SyviNia.Loader.Formats.Schemas;

    /// <summary>
    /// These attributes register the class with the loader as a text format, and tie it to
    /// WebsenseCloudSchema as the shape of the records it produces.
    /// </summary>
    [FormatInfo("Websense", "Cloud Security log", "-")]
    [FormatSchema(typeof(WebsenseCloudSchema))]
    [Serializable]
    public class WebSenseCloudFormat : TextFormat
    {
        #region Fields

        /// <summary>
        /// This is the single record that every successful Parse fills in place. It stays null
        /// outside an Open/Close pair, so Parse must not run before Open or after Close, because it
        /// dereferences this field without a check.
        /// </summary>
        protected WebsenseCloudSchema current = null;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Nothing is set up here; the record only exists once Open runs.
        /// </summary>
        public WebSenseCloudFormat()
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// This returns the shared record itself, not a snapshot, so the values seen through it
        /// change on the next Parse. Before Open and after Close it is null.
        /// </summary>
        public override object Current
        {
            get
            {
                return current;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The record is created before base.Open runs, so any line parsing the base class triggers
        /// while opening already finds a non-null record. A fresh instance per Open also means
        /// nothing carries over from a previous session.
        /// </summary>
        public override bool Open()
        {
            current = new WebsenseCloudSchema();

            return base.Open();
        }

        /// <summary>
        /// The base class is closed first and the record is dropped afterwards, so base-class
        /// teardown can still reach Current while it runs.
        /// </summary>
        public override void Close()
        {
            base.Close();

            current = null;
        }

        /// <summary>
        /// This reports true only when the first line of the stream begins with an opening bracket,
        /// which is the same test Parse applies to every line.
        /// </summary>
        public override bool Detect()
        {
            try
            {
                // Disposing the StreamReader also disposes the stream GetStream handed it, so the
                // reader is used for this single look at the first line and nothing else.
                using (StreamReader reader = new StreamReader(GetStream()))
                {
                    // The comparison is ordinal, so culture rules play no part in matching the
                    // bracket. On an empty stream ReadLine returns null, and calling StartsWith on
                    // it throws.
                    return reader.ReadLine().StartsWith("[", StringComparison.Ordinal);
                }
            }
            catch
            {
                // Any failure lands here, whether the stream cannot be read or it is empty and
                // ReadLine gave null, and each one is reported as "not this format" rather than an
                // exception.
                return false;
            }
        }

        /// <summary>
        /// This maps a comma-separated list of category codes to display names, position by
        /// position, so the result has as many entries as the input list. For example, "2227,9999"
        /// becomes ["Bandwidth", "9999"], because any code not in the table is kept as its raw
        /// text.
        /// </summary>
        string[] Catlookup(string id) //Formats Category Code lines into human readable text
        {
            string[] temp = LoaderSupport.ExtractStrings(id, ","); //because filters can have more than one
            // The entries of the split array are replaced in place, so the array that was split is
            // the one returned. No second array is built.
            for (int i = 0; i < temp.Length; i++)
            {
                // Matching is on the exact string, so a code with spaces around it or leading
                // zeros falls through to the default case and stays unchanged.
                switch (temp[i])
                {
                    case "1":
                        temp[i] = "Unknown";
                        break;
                    case "2227":
                        temp[i] = "Bandwidth";
                        break;
                    case "2228":
                        temp[i] = "Bot Networks";
                        break;
                    case "2229":
                        temp[i] = "Drugs";
                        break;
                    case "2230":
                        temp[i] = "Dynamic Content";
                        break;
                    case "2231":
                        temp[i] = "Elevated Exposure";
                        break;
                    case "2232":
                        temp[i] = "Emerging Exploits";
                        break;
                    case "2233":
                        temp[i] = "Extended Protection";
                        break;
                    case "2234":
                        temp[i] = "Images (Media)";
                        break;
                    case "2235":
                        temp[i] = "Internet Communication";
                        break;
                    case "2236":
                        temp[i] = "Keyloggers";
                        break;
                    case "2237":
                        temp[i] = "Malicious Web Sites";
                        break;
                    case "2238":
                        temp[i] = "Miscellaneous";
                        break;
                    case "2239":
                        temp[i] = "Network Errors";
                        break;
                    case "2240":
                        temp[i] = "Potentially Damaging Content";
                        break;
                    case "2241":
                        temp[i] = "Potentially Unwanted Software";
                        break;
                    case "2242":
                        temp[i] = "Private IP Addresses";
                        break;
                    case "2243":
                        temp[i] = "Productivity";
                        break;
                    case "2244":
                        temp[i] = "Security";
                        break;
                    case "2245":
                        temp[i] = "Social Organizations";
                        break;
                    case "2246":
                        temp[i] = "Special Events";
                        break;
                    case "2310":
                        temp[i] = "Abortion";
                        break;
                    case "2311":
                        temp[i] = "Abused Drugs";
                        break;
                    case "2312":
                        temp[i] = "Adult Content";
                        break;
                    case "2313":
                        temp[i] = "Adult Material";
                        break;
                    case "2314":
                        temp[i] = "Advertisements";
                        break;
                    case "2315":
                        temp[i] = "Advocacy Groups";
                        break;
                    case "2316":
                        temp[i] = "Alcohol and Tobacco";
                        break;
                    case "2317":
                        temp[i] = "Alternative Journals";
                        break;
                    case "2318":
                        temp[i] = "Business and Economy";
                        break;
                    case "2319":
                        temp[i] = "Computer Security";
                        break;
                    case "2320":
                        temp[i] = "Content Delivery Networks";
                        break;
                    case "2321":
                        temp[i] = "Cultural Institutions";
                        break;
                    case "2322":
                        temp[i] = "Education";
                        break;
                    case "2323":
                        temp[i] = "Educational Institutions";
                        break;
                    case "2324":
                        temp[i] = "Educational Materials";
                        break;
                    case "2325":
                        temp[i] = "Entertainment";
                        break;
                    case "2326":
                        temp[i] = "File Download Servers";
                        break;
                    case "2327":
                        temp[i] = "Financial Data and Services";
                        break;
                    case "2328":
                        temp[i] = "Freeware and Software Download";
                        break;
                    case "2329":
                        temp[i] = "Gambling";
                        break;
                    case "2330":
                        temp[i] = "Games";
                        break;
                    case "2331":
                        temp[i] = "Gay or Lesbian or Bisexual Interest";
                        break;
                    case "2332":
                        temp[i] = "General Email";
                        break;
                    case "2333":
                        temp[i] = "Government";
                        break;
                    case "2334":
                        temp[i] = "Hacking";
                        break;
                    case "2335":
                        temp[i] = "Health";
                        break;
                    case "2336":
                        temp[i] = "Hobbies";
                        break;
                    case "2337":
                        temp[i] = "Illegal or Questionable";
                        break;
                    case "2338":
                        temp[i] = "Image Servers";
                        break;
                    case "2339":
                        temp[i] = "Information Technology";
                        break;
                    case "2340":
                        temp[i] = "Instant Messaging";
                        break;
                    case "2341":
                        temp[i] = "Internet Auctions";
                        break;
                    case "2342":
                        temp[i] = "Internet Radio and TV";
                        break;
                    case "2343":
                        temp[i] = "Internet Telephony";
                        break;
                    case "2344":
                        temp[i] = "Job Search";
                        break;
                    case "2345":
                        temp[i] = "Lingerie and Swimsuit";
                        break;
                    case "2346":
                        temp[i] = "Marijuana";
                        break;
                    case "2347":
                        temp[i] = "Message Boards and Forums";
                        break;
                    case "2348":
                        temp[i] = "Militancy and Extremist";
                        break;
                    case "2349":
                        temp[i] = "Military";
                        break;
                    case "2350":
                        temp[i] = "MP3 and Audio Download Services";
                        break;
                    case "2351":
                        temp[i] = "News and Media";
                        break;
                    case "2352":
                        temp[i] = "Non-Traditional Religions and Occult and Folklore";
                        break;
                    case "2353":
                        temp[i] = "Nudity";
                        break;
                    case "2354":
                        temp[i] = "Online Brokerage and Trading";
                        break;
                    case "2355":
                        temp[i] = "Organizational Email";
                        break;
                    case "2356":
                        temp[i] = "Pay-to-Surf";
                        break;
                    case "2357":
                        temp[i] = "Peer-to-Peer File Sharing";
                        break;
                    case "2358":
                        temp[i] = "Personal Network Storage and Backup";
                        break;
                    case "2359":
                        temp[i] = "Personals and Dating";
                        break;
                    case "2360":
                        temp[i] = "Phishing and Other Frauds";
                        break;
                    case "2361":
                        temp[i] = "Political Organizations";
                        break;
                    case "2362":
                        temp[i] = "Prescribed Medications";
                        break;
                    case "2363":
                        temp[i] = "Pro-Choice";
                        break;
                    case "2364":
                        temp[i] = "Pro-Life";
                        break;
                    case "2365":
                        temp[i] = "Professional and Worker Organizations";
                        break;
                    case "2366":
                        temp[i] = "Proxy Avoidance";
                        break;
                    case "2367":
                        temp[i] = "Racism and Hate";
                        break;
                    case "2368":
                        temp[i] = "Real Estate";
                        break;
                    case "2369":
                        temp[i] = "Reference Materials";
                        break;
                    case "2370":
                        temp[i] = "Religion";
                        break;
                    case "2371":
                        temp[i] = "Restaurants and Dining";
                        break;
                    case "2372":
                        temp[i] = "Search Engines and Portals";
                        break;
                    case "2373":
                        temp[i] = "Service and Philanthropic Organizations";
                        break;
                    case "2374":
                        temp[i] = "Sex";
                        break;
                    case "2375":
                        temp[i] = "Sex Education";
                        break;
                    case "2376":
                        temp[i] = "Shopping";
                        break;
                    case "2377":
                        temp[i] = "Social and Affiliation Organizations";
                        break;
                    case "2378":
                        temp[i] = "Social Networking";
                        break;
                    case "2379":
                        temp[i] = "Society and Lifestyles";
                        break;
                    case "2380":
                        temp[i] = "Sport Hunting and Gun Clubs";
                        break;
                    case "2381":
                        temp[i] = "Sports";
                        break;
                    case "2382":
                        temp[i] = "Spyware";
                        break;
                    case "2383":
                        temp[i] = "Streaming Media";
                        break;
                    case "2384":
                        temp[i] = "Supplements and Unregulated Compounds";
                        break;
                    case "2385":
                        temp[i] = "Tasteless";
                        break;
                    case "2386":
                        temp[i] = "Text and Media Messaging";
                        break;
                    case "2387":
                        temp[i] = "Traditional Religions";
                        break;
                    case "2388":
                        temp[i] = "Travel";
                        break;
                    case "2389":
                        temp[i] = "URL Translation Sites";
                        break;
                    case "2390":
                        temp[i] = "Vehicles";
                        break;
                    case "2391":
                        temp[i] = "Violence";
                        break;
                    case "2392":
                        temp[i] = "Weapons";
                        break;
                    case "2393":
                        temp[i] = "Web Chat";
                        break;
                    case "2394":
                        temp[i] = "Web Hosting";
                        break;
                    case "4346":
                        temp[i] = "Web and Email Spam";
                        break;
                    case "6264":
                        temp[i] = "Hosted Business Applications";
                        break;
                    case "6265":
                        temp[i] = "Web Collaboration";
                        break;
                    case "6266":
                        temp[i] = "Parked Domain";
                        break;
                    case "6267":
                        temp[i] = "Blogs and Personal Sites";
                        break;
                    case "6268":
                        temp[i] = "Malicious Embedded Link";
                        break;
                    case "6269":
                        temp[i] = "Malicious Embedded iFrame";
                        break;
                    case "6270":
                        temp[i] = "Suspicious Embedded Link";
                        break;
                    case "12857":
                        temp[i] = "Surveillance";
                        break;
                    case "12858":
                        temp[i] = "Educational Video";
                        break;
                    case "12859":
                        temp[i] = "Entertainment Video";
                        break;
                    case "12860":
                        temp[i] = "Viral Video";
                        break;
                    case "12861":
                        temp[i] = "Dynamic DNS";
                        break;
                    case "13478":
                        temp[i] = "Facebook";
                        break;
                    case "13479":
                        temp[i] = "Facebook Posting";
                        break;
                    case "13480":
                        temp[i] = "Facebook Commenting";
                        break;
                    case "13481":
                        temp[i] = "Facebook Friends";
                        break;
                    case "13482":
                        temp[i] = "Facebook Photo Upload";
                        break;
                    case "13483":
                        temp[i] = "Facebook Mail";
                        break;
                    case "13484":
                        temp[i] = "Facebook Events";
                        break;
                    case "13485":
                        temp[i] = "Facebook Apps";
                        break;
                    case "13486":
                        temp[i] = "Facebook Chat";
                        break;
                    case "13487":
                        temp[i] = "Facebook Questions";
                        break;
                    case "13488":
                        temp[i] = "Facebook Video Upload";
                        break;
                    case "13489":
                        temp[i] = "Facebook Groups";
                        break;
                    case "13490":
                        temp[i] = "Facebook Games";
                        break;
                    case "13491":
                        temp[i] = "LinkedIn";
                        break;
                    case "13492":
                        temp[i] = "LinkedIn Updates";
                        break;
                    case "13493":
                        temp[i] = "LinkedIn Mail";
                        break;
                    case "13494":
                        temp[i] = "LinkedIn Connections";
                        break;
                    case "13495":
                        temp[i] = "LinkedIn Jobs";
                        break;
                    case "13496":
                        temp[i] = "Twitter";
                        break;
                    case "13497":
                        temp[i] = "Twitter Posting";
                        break;
                    case "13498":
                        temp[i] = "Twitter Mail";
                        break;
                    case "13499":
                        temp[i] = "Twitter Follow";
                        break;
                    case "13500":
                        temp[i] = "YouTube";
                        break;
                    case "13501":
                        temp[i] = "YouTube Commenting";
                        break;
                    case "13502":
                        temp[i] = "YouTube Video Upload";
                        break;
                    case "13503":
                        temp[i] = "YouTube Sharing";
                        break;
                    case "13504":
                        temp[i] = "Other Applications";
                        break;
                    case "13505":
                        temp[i] = "Craigslist Posting";
                        break;
                    case "13506":
                        temp[i] = "WordPress Posting";
                        break;
                    case "13507":
                        temp[i] = "WordPress Commenting";
                        break;
                    case "13508":
                        temp[i] = "Suspicious Document";
                        break;
                    case "15556":
                        temp[i] = "Advanced Malware: Command and Control";
                        break;
                    case "15557":
                        temp[i] = "Advanced Malware: Payloads";
                        break;
                    // A code with no mapping keeps its original text, so new or unknown codes
                    // still reach the record instead of being dropped.
                    default:
                        temp[i] = temp[i];
                        break;
                }
            }
            // The array can mix names and raw codes when only some codes are recognised.
            return temp;
        }

        /// <summary>
        /// This maps a single disposition code to a description, and the result is always a string.
        /// For example, "4" gives "Page blocked", while an unlisted value such as "12" is returned
        /// exactly as it came in.
        /// </summary>
        string DisLookup(string number) //Formats Disposition Code into human readble text
        {
            // The code stays a string and is never parsed as a number, so "04" does not match "4"
            // and passes through unchanged.
            switch (number)
            {
                case "0":
                    return "Disposition not set";
                case "1":
                    return "Request permitted without filtering";
                case "2":
                    return "Request filtering refused to service the request";
                case "3":
                    return "Page filtered and permitted";
                case "4":
                    return "Page blocked";
                case "5":
                    return "Request blocked but page partially displayed";
                case "6":
                    return "Could not connect to requested site";
                case "7":
                    return "Request permitted, but connection lost unexpectedly";
                case "8":
                    return "Warning notification page displayed";
                case "9":
                    return "Blocked, and user access to service disabled";
                case "10":
                    return "User authentication required";
                case "11":
                    return "Local request";
                // Falling back to the input keeps unrecognised dispositions visible in the record
                // rather than turning them into an error.
                default:
                    return number;
            }
        }
        /// <summary>
        /// This fills the shared record from one log line and returns true on success. On the first
        /// field that fails conversion it returns whatever Issues reports, and stops there. Fields
        /// already set from this line keep their new values, and the fields after the failing one
        /// keep the values from the previous line.
        /// </summary>
        protected override bool Parse(string line)
        {
            // Lines without a leading bracket are rejected before any Issues entry is added, so
            // header or other non-record lines are skipped quietly rather than reported.
            if (!line.StartsWith("[", StringComparison.Ordinal))
                return false;

            // Trim removes every leading and trailing '[' or ']', not just one of each, so "[a,b]"
            // becomes "a,b", and "[[a,b]]" gives the same result.
            line = line.Trim(new char[] { '[', ']' });

            //Break up line by commas, but ignore ones wrapped in quotes. Then strip quotes
            string[] fields = LoaderSupport.ExtractQuotes(line, ",");
            // Exactly 25 fields are required, because the steps below read fixed positions 0 to
            // 24. A line with one field too many or too few is reported with both the expected and
            // the actual count, and nothing from it is stored.
            if (fields.Length != 25)
                return Issues.AddFieldCountIssue(25, fields.Length, line);

            DateTime tmpDateTime;
            // Field 0 is the timestamp. LoaderSupport.TryParseUnixTime converts it, and text that
            // does not convert is recorded as a DateTime issue.
            if (!LoaderSupport.TryParseUnixTime(fields[0], out tmpDateTime))
                return Issues.AddIssue("DateTime", fields[0], line);

            current.DateTime = tmpDateTime;

            long tmpLong = 0;
            // The same tmpLong is reused for the account ID and then the two sizes. Each value is
            // copied into the record straight after its TryParse, so reusing the variable does not
            // lose anything.
            if (!long.TryParse(fields[1], out tmpLong))
                return Issues.AddIssue("Account ID", fields[1], line);

            current.AccountID = tmpLong;

            // The user field is stored exactly as split, with no check, so it may be empty.
            current.User = fields[2];

            IPAddress tmpIP = IPAddress.None;
            // Field 3 is handed to LoaderSupport.NumberToIPAddress rather than IPAddress.Parse, so
            // the source address is converted by that helper from the field's numeric text.
            if (!LoaderSupport.NumberToIPAddress(fields[3], out tmpIP))
                return Issues.AddIssue("Source IP", fields[3], line);

            current.SourceIP = tmpIP;

            int tmpInt = 0;
            // Field 4 must fit in an int, so a request count larger than int.MaxValue is reported
            // as an issue rather than stored.
            if (!int.TryParse(fields[4], out tmpInt))
                return Issues.AddIssue("Request Count", fields[4], line);

            current.RequestCount = tmpInt;

            // The request size is parsed as a long, so values above the int range are accepted.
            if (!long.TryParse(fields[5], out tmpLong))
                return Issues.AddIssue("Request Size", fields[5], line);

            current.RequestSize = tmpLong;

            // The response size uses the same long parse as the request size.
            if (!long.TryParse(fields[6], out tmpLong))
                return Issues.AddIssue("Response Size", fields[6], line);

            current.ResponseSize = tmpLong;
            // The total is the sum of the two sizes just parsed. For example, a request of 300 and
            // a response of 1200 give a Size of 1500.
            current.Size = current.ResponseSize + current.RequestSize;

            // An unrecognised disposition code cannot fail the line, because DisLookup returns it
            // unchanged.
            current.Disposition = DisLookup(fields[7]);

            // Field 8 may hold several comma-separated codes in one field only because
            // ExtractQuotes left commas inside quotes intact when it split the line. Catlookup
            // then splits that one field again.
            current.Categories = Catlookup(fields[8]);

            current.Protocol = fields[9];

            IPEndPoint endpoint;
            if (!LoaderSupport.TryParseIPEndPoint(fields[11] + ":" + fields[10], out endpoint))
                return Issues.AddIssue("Destination", fields[11] + ":" + fields[10], line);

            current.DestinationIPPort = endpoint;

            // The site never fails the line. If the address does not parse, the raw text is kept
            // behind an "invalid:" prefix, so the original value stays readable in the record.
            WebAddress site = WebAddress.Invalid;
            if (!WebAddress.TryParse(fields[12], out site))
                site = WebAddress.Parse("invalid:" + fields[12]);
            current.Site = site;

            // Field 13 must be an integer, and a non-numeric or out-of-range value rejects the
            // line.
            if (!int.TryParse(fields[13], out tmpInt))
                return Issues.AddIssue("Analytic ID", fields[13], line);

            current.AnalyticID = tmpInt;

            // Fields 14 to 21 are copied as plain text in order, with no validation, so any
            // content, including empty text, is accepted.
            current.ReasonCode = fields[14];

            current.ContentStripping = fields[15];

            current.ReasonString = fields[16];

            current.FileType = fields[17];

            current.PolicyName = fields[18];

            current.ContentType = fields[19];

            current.RemoteHost = fields[20];

            current.Method = fields[21];

            // The three timing fields at positions 22 to 24 go straight to
            // LoaderSupport.ConvertMilliToTimeSpan with no success check here, so how malformed
            // text is handled depends on that helper alone.
            current.ProxyTime = LoaderSupport.ConvertMilliToTimeSpan(fields[22]);

            current.OriginTime = LoaderSupport.ConvertMilliToTimeSpan(fields[23]);

            current.ResponseTime = LoaderSupport.ConvertMilliToTimeSpan(fields[24]);

            // True is returned only after all 25 fields have been assigned, so at this point every
            // field of the record comes from this line.
            return true;
        }

        #endregion Methods
    }
}
