/*
 * Reads WebWasher access log lines whose columns are named by header lines, storing each data line
 * in one reused WebWasherAccessLogSchema exposed through Current. Header lines start with '#' or
 * with "src_ip"; they go to BuildIndex and produce no record. Data lines are split by
 * LoaderSupport.ExtractQuotes and read by column name through Get, using the index that BuildIndex
 * built. Parse then rejoins the two-part time stamp, fills the record field by field, and turns
 * category codes into names with CategoryLookup.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats;

/// <summary>
/// WebWasher Access Log Format
/// </summary>
[Serializable]
[FormatInfo("WebWasher", "Access Log",
  "")]
[FormatSchema(typeof(WebWasherAccessLogSchema))]
public class WebWasherAccessLogFormat : IndexedFormat
{
  #region Loader Methods

  /// <summary>
  /// The single record that Parse fills for each data line; Open creates it and Close drops it.
  /// </summary>
  private WebWasherAccessLogSchema current;
  public override object Current => current;

  public override bool Open()
  {
    current = new WebWasherAccessLogSchema();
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
      using (var sr = new StreamReader(GetStream()))
      {
        string line = sr.ReadLine();
        // Detected when the first line contains "req_line", as a header naming that column does.
        // An empty stream gives a null line, and the catch records the resulting exception.
        return line.Contains("req_line");
      }
    }
    catch (Exception e)
    {
      Issues.Add(new Issue(e));
      return false;
    }
  }

  /// <summary>
  /// Turns a comma-separated list of two-letter category codes into category names. For example,
  /// "bu, nw" gives {"Business", "General News"}.
  /// </summary>
  string[] CategoryLookup(string data)
  {
    // An empty column still yields a one-element array holding an empty string, not an empty
    // array.
    if (data == "")
      return new[] { "" };
    string[] vals = LoaderSupport.ExtractStrings(data, ",");
    var ret = new ArrayList();

    foreach (string v in vals)
    {
      string val = v.ToLower().Trim();
      // Codes are compared after lowering and trimming, so " BU" and "bu" both map to "Business".
      // An unknown code is kept as its lowered, trimmed text.
      if (val == "al")
        ret.Add("Alcohol");
      else if (val == "an")
        ret.Add("Anonymizers");
      else if (val == "au")
        ret.Add("Anonymizing");
      else if (val == "ac")
        ret.Add("Art / Culture / Heritage");
      else if (val == "eb")
        ret.Add("Auctions / Classifieds");
      else if (val == "bl")
        ret.Add("Blogs / Wiki");
      else if (val == "be")
        ret.Add("Browser Exploits");
      else if (val == "bu")
        ret.Add("Business");
      else if (val == "ch")
        ret.Add("Chat");
      else if (val == "cp")
        ret.Add("Consumer Protection");
      else if (val == "is")
        ret.Add("Content Server");
      else if (val == "co")
        ret.Add("Controversial Opinions");
      else if (val == "dp")
        ret.Add("Dating / Personals");
      else if (val == "dc")
        ret.Add("Digital Postcards");
      else if (val == "hs")
        ret.Add("Discrimination");
      else if (val == "dr")
        ret.Add("Drugs");
      else if (val == "ed")
        ret.Add("Education / Reference");
      else if (val == "et")
        ret.Add("Entertainment");
      else if (val == "ex")
        ret.Add("Extreme");
      else if (val == "fb")
        ret.Add("Fashion / Beauty");
      else if (val == "fi")
        ret.Add("Finance / Banking");
      else if (val == "fk")
        ret.Add("For Kids");
      else if (val == "mb")
        ret.Add("Forum / Bulletin Boards");
      else if (val == "gb")
        ret.Add("Gambling");
      else if (val == "gr")
        ret.Add("Gambling Related");
      else if (val == "cv")
        ret.Add("Game / Cartoon Violence");
      else if (val == "gm")
        ret.Add("Games");
      else if (val == "nw")
        ret.Add("General News");
      else if (val == "gv")
        ret.Add("Government / Military");
      else if (val == "tg")
        ret.Add("Gruesome Content");
      else if (val == "hl")
        ret.Add("Health");
      else if (val == "hr")
        ret.Add("Historical Revisionism");
      else if (val == "hm")
        ret.Add("Humor / Comics");
      else if (val == "uk")
        ret.Add("Illegal UK");
      else if (val == "mn")
        ret.Add("Incidental Nudity");
      else if (val == "io")
        ret.Add("Information Security");
      else if (val == "im")
        ret.Add("Instant Messaging");
      else if (val == "ia")
        ret.Add("Interactive Web Apps");
      else if (val == "ir")
        ret.Add("Internet Radio / TV");
      else if (val == "it")
        ret.Add("Internet Services");
      else if (val == "js")
        ret.Add("Job Search");
      else if (val == "rm")
        ret.Add("Major Global Religions");
      else if (val == "dl")
        ret.Add("Malicious Downloads");
      else if (val == "ms")
        ret.Add("Malicious Sites");
      else if (val == "mk")
        ret.Add("Marketing / Merchandising");
      else if (val == "mp")
        ret.Add("Media Downloads");
      else if (val == "md")
        ret.Add("Media Sharing");
      else if (val == "mg")
        ret.Add("Messaging");
      else if (val == "mo")
        ret.Add("Mobile Phone");
      else if (val == "mr")
        ret.Add("Moderated");
      else if (val == "mv")
        ret.Add("Motor Vehicles");
      else if (val == "np")
        ret.Add("Non-Profit / Advocacy / NGO");
      else if (val == "nd")
        ret.Add("Nudity");
      else if (val == "os")
        ret.Add("Online Shopping");
      else if (val == "pn")
        ret.Add("P2P / File Sharing");
      else if (val == "pd")
        ret.Add("Parked Domain");
      else if (val == "ns")
        ret.Add("Personal Network Storage");
      else if (val == "pp")
        ret.Add("Personal Pages");
      else if (val == "pm")
        ret.Add("Pharmacy");
      else if (val == "ph")
        ret.Add("Phishing");
      else if (val == "po")
        ret.Add("Politics / Opinion");
      else if (val == "sx")
        ret.Add("Pornography");
      else if (val == "ps")
        ret.Add("Portal Sites");
      else if (val == "cs")
        ret.Add("Potential Criminal Activities");
      else if (val == "hk")
        ret.Add("Potential Hacking / Computer Crime");
      else if (val == "il")
        ret.Add("Potential Illegal Software");
      else if (val == "pr")
        ret.Add("Profanity");
      else if (val == "nt")
        ret.Add("Professional Networking");
      else if (val == "pa")
        ret.Add("Provocative Attire");
      else if (val == "cm")
        ret.Add("Public Information");
      else if (val == "pu")
        ret.Add("PUPs");
      else if (val == "re")
        ret.Add("Real Estate");
      else if (val == "rh")
        ret.Add("Recreation / Hobbies");
      else if (val == "ri")
        ret.Add("Religion / Ideology");
      else if (val == "ra")
        ret.Add("Remote Access");
      else if (val == "pc")
        ret.Add("Residential IP Addresses");
      else if (val == "rs")
        ret.Add("Resource Sharing");
      else if (val == "rt")
        ret.Add("Restaurants");
      else if (val == "sc")
        ret.Add("School Cheating Info");
      else if (val == "se")
        ret.Add("Search Engines");
      else if (val == "sm")
        ret.Add("Sexual Materials");
      else if (val == "sw")
        ret.Add("Shareware / Freeware");
      else if (val == "sn")
        ret.Add("Social Networking");
      else if (val == "hw")
        ret.Add("Software / Hardware");
      else if (val == "su")
        ret.Add("Spam URLs");
      else if (val == "sp")
        ret.Add("Sports");
      else if (val == "sy")
        ret.Add("Spyware / Adware / Keyloggers");
      else if (val == "in")
        ret.Add("Stock Trading");
      else if (val == "st")
        ret.Add("Streaming Media");
      else if (val == "ti")
        ret.Add("Tech Information");
      else if (val == "tf")
        ret.Add("Technical / Business Forums");
      else if (val == "to")
        ret.Add("Text / Spoken Only");
      else if (val == "tt")
        ret.Add("Text Translators");
      else if (val == "tb")
        ret.Add("Tobacco");
      else if (val == "tr")
        ret.Add("Travel");
      else if (val == "vi")
        ret.Add("Violence");
      else if (val == "vs")
        ret.Add("Visual Search Engines");
      else if (val == "we")
        ret.Add("Weapons");
      else if (val == "wa")
        ret.Add("Web Ads");
      else if (val == "wm")
        ret.Add("Web Mail");
      else if (val == "wx")
        ret.Add("Web Meetings");
      else if (val == "wp")
        ret.Add("Web Phone");
      else
        ret.Add(val);
    }
    return (string[])ret.ToArray(typeof(string));
  }

  protected override bool Parse(string line)
  {
    //src_ip_anonymous time_stamp usr req_line status_code bytes_from_client
    //bytes_from_target content_type referer user_agent attribute block_res
    //media_type profile virus_name cache_status rep_score rep_level
    //elapsed_time categories blocked_categories categorize_error

    if (line.Length < 1) return false;

    // this occurs when the request to the proxy was not valid for some reason.
    if (line.Contains(" [no host IP available] "))
    {
      line = line.Replace(" [no host IP available] ", " 0.0.0.0 ");
    }

    if (line[0] == '#')
    {
      // The '#' is dropped before the column names are indexed. Returning false means the header
      // produces no record.
      BuildIndex(LoaderSupport.ExtractQuotes(line.Substring(1), " "));
      return false;
    }
    if (line.StartsWith("src_ip", StringComparison.Ordinal))
    {
      // A header without '#' is recognised by its first column name and indexed the same way.
      BuildIndex(LoaderSupport.ExtractQuotes(line, " "));
      return false;
    }

    // Values are split on spaces by LoaderSupport.ExtractQuotes, which is also used on header
    // lines.
    string[] vals = LoaderSupport.ExtractQuotes(line, " ");

    // the time stamp is split by a space into two values, so merge them back together
    string[] newvals;
    // The time stamp arrives as two values, which are joined here. With time_stamp at index 1 and
    // 12 values, vals[1] and vals[2] become one entry and later values shift down, giving 11.
    int tsidx = GetIndex("time_stamp");
    if (tsidx > -1)
    {
      newvals = new string[vals.Length - 1];
      for (int i = 0; i < tsidx; i++)
        newvals[i] = vals[i];
      newvals[tsidx] = (vals[tsidx] + " " + vals[tsidx + 1]);
      for (int i = tsidx + 2; i < vals.Length; i++)
        newvals[i - 1] = vals[i];
      vals = newvals;
    }

    // A row that comes out with nine values gets two empty strings appended, making eleven.
    if (vals.Length == 9)
      vals = new System.Collections.Generic.List<string>(vals) { "", "" }.ToArray();

    IPAddress tempip;
    // The source is read from src_ip, or failing that from src_ip_anonymous. A failure is reported
    // with the src_ip text.
    if (!IPAddress.TryParse(Get(vals, "src_ip"), out tempip) &&
        !IPAddress.TryParse(Get(vals, "src_ip_anonymous"), out tempip))
      return Issues.AddIssue("src_ip", Get(vals, "src_ip"), line);

    current.SourceIP = tempip;

    // The %xauth_user column takes precedence; auth_user is used only when it is empty.
    current.User = Get(vals, "%xauth_user");
    if (current.User == "")
      current.User = Get(vals, "auth_user");

    DateTime tempdt;
    // For a stamp "[DATE:HH:MM:SS +ZONE]", the brackets are trimmed and the part after the first
    // space is dropped. The rest is split at the first ':' only, so the date and the "HH:MM:SS"
    // time are parsed separately and then added together.
    string[] tempstrs =
      Get(vals, "time_stamp").Trim(new[] { '[', ']' }).Split(new[] { ' ' })[0].Split(new[] { ':' }, 2);
    if (tempstrs.Length == 2)
    {
      if (!LoaderSupport.TryDateTime(tempstrs[0], UserDateTimeFormat, out tempdt))
        return Issues.AddIssue("Date", tempstrs[0], line);

      TimeSpan tempt;
      if (!TimeSpan.TryParse(tempstrs[1], out tempt))
        return Issues.AddIssue("Time", tempstrs[1], line);

      tempdt += tempt;
    }
    else
    {
      return Issues.AddIssue("time_stamp", Get(vals, "time_stamp"), line);
    }

    current.DateTime = tempdt;

    string reqline = Get(vals, "req_line");
    string[] rlsplit = reqline.Split(new[] { ' ' });

    // A request line must have exactly three space-separated parts: method, URL and version. A URL
    // that does not parse is kept as "invalid:" plus its text, and "-" means no request.
    if (rlsplit.Length == 3)
    {
      current.HttpMethod = rlsplit[0];
      current.HttpVersion = rlsplit[2];

      WebAddress waurl;
      if (!WebAddress.TryParse(rlsplit[1], out waurl))
        waurl = WebAddress.Parse("invalid:" + rlsplit[1]);
      current.Site = waurl;
    }
    else if (reqline == "-")
    {
      current.HttpMethod = "";
      current.HttpVersion = "";
      current.Site = WebAddress.None;
    }
    else
      return Issues.AddIssue("req_line", Get(vals, "req_line"), line);

    int tempi;
    // A missing or non-numeric status, byte count or reputation score becomes 0 rather than an
    // issue.
    if (!int.TryParse(Get(vals, "status_code"), out tempi))
      tempi = 0;
    current.Status = tempi;

    long templ;
    if (!long.TryParse(Get(vals, "bytes_from_client"), out templ))
      templ = 0;
    current.SizeUploaded = templ;

    if (!long.TryParse(Get(vals, "bytes_to_client"), out templ))
      templ = 0;
    current.SizeDownloaded = templ;

    // Size is the sum of the uploaded and downloaded byte counts.
    current.Size = current.SizeUploaded + current.SizeDownloaded;

    WebAddress tempwa;
    if (!WebAddress.TryParse(Get(vals, "referer"), out tempwa))
      tempwa = WebAddress.Parse("invalid:" + Get(vals, "referer"));
    current.Referrer = tempwa;

    current.UserAgent = Get(vals, "user_agent");
    // The attribute column is split on ", " with empty entries removed.
    current.Attribute = Get(vals, "attribute").Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
    current.BlockReason = Get(vals, "block_res");
    current.MediaType = Get(vals, "media_type");
    current.Profile = Get(vals, "profile");

    string telapsed = Get(vals, "elapsed_time");
    // Elapsed time is in seconds, converted at 10,000,000 ticks per second, so "1.5" gives
    // 15,000,000 ticks. An empty or "-" value gives zero.
    if (telapsed != "" && telapsed != "-")
    {
      float tempf;
      if (!float.TryParse(telapsed, out tempf))
        return Issues.AddIssue("elapsed_time", telapsed, line);
      current.ElapsedTime = new TimeSpan((long)(tempf * 10000000));
    }
    else
      current.ElapsedTime = TimeSpan.Zero;

    current.VirusName = Get(vals, "virus_name");

    if (!long.TryParse(Get(vals, "rep_score"), out templ))
      templ = 0;
    current.RepScore = templ;

    current.RepLevel = Get(vals, "rep_level");

    current.CacheStatus = Get(vals, "cache_status");

    // Both category columns pass through CategoryLookup, so an empty column becomes a single empty
    // name.
    current.Categories = CategoryLookup(Get(vals, "categories"));
    current.BlockedCategories = CategoryLookup(Get(vals, "blocked_categories"));

    current.Author = Get(vals, "author");

    return true;
  }

  #endregion
}
