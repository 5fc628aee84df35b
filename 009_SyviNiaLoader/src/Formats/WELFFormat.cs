/*
 * Reads WELF-style firewall and proxy log lines into one reused WELFSchema that Current exposes.
 * For each line, Parse first removes an optional WTsyslog bracket header and any prefix ending in
 * ": ". It then removes short angle-bracket tags, and GetFields cuts the remaining text into
 * key=value fields. A switch copies each known key onto a schema property, while unknown keys and
 * bare text are gathered into Message through AddMessage. Parse only writes into current and never
 * creates it, so Open or Detect must run first to supply a record.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats;

/// <summary>
/// WELF Log Format
/// </summary>
[Serializable]
[FormatInfo("WELF", "WELF Log", "-")]
[FormatSchema(typeof(WELFSchema))]
public class WELFFormat : TextFormat
{
  #region Loader Methods


  /// <summary>
  /// The single record that every Parse call writes into. Values from one line are overwritten
  /// field by field by the next line rather than by a new object.
  /// </summary>
  protected WELFSchema current;
  public override object Current => current;

  public override bool Open()
  {
    // Created before base.Open because Parse writes into current and never allocates it.
    current = new WELFSchema();
    return base.Open();
  }

  public override void Close()
  {
    base.Close();
    // Cleared after base.Close, so Current is null until the next Open.
    current = null;
  }


  public override bool Detect()
  {
    try
    {
      using (var sr = new System.IO.StreamReader(GetStream()))
      {
        // Detect can run without Open, so it makes its own record before handing the first line to
        // Parse.
        current = new WELFSchema();
        string first = sr.ReadLine();
        // A first line containing any comma is rejected without parsing. A comma-free line counts
        // as WELF only if Parse accepts it. An empty stream yields a null line, and the resulting
        // exception is recorded by the catch below.
        if (first.Split(new[] { ',' }).Length == 1)
          return Parse(first);

        return false;
      }
    }
    catch (Exception e)
    {
      // Any failure while reading or parsing is recorded as an issue and reported as not detected.
      Issues.Add(new Issue(e));
      return false;
    }
  }

  /// <summary>
  /// Removes angle-bracket groups whose '&gt;' lies at most four characters after the '&lt;'. For
  /// example, "&lt;134&gt;id=x" becomes "id=x", while "&lt;1234&gt;" is kept because its '&gt;' is
  /// five characters on. Replace removes every copy of the matched group, and the next search
  /// restarts at the same index because the text has shifted left. An unclosed '&lt;', or one in
  /// the last four characters, ends the scan.
  /// </summary>
  string StripAngleBrackets(string line)
  {
    int idx1 = line.IndexOf('<');
    int idx2 = 0;
    while (idx1 != -1 && idx1 + 4 < line.Length)
    {
      idx2 = line.IndexOf('>', idx1);
      if (idx2 == -1)
        return line;
      if (idx2 > idx1 + 4)
        idx1 = line.IndexOf('<', idx1 + 1);
      else
      {
        line = line.Replace(line.Substring(idx1, idx2 - idx1 + 1), "");
        idx1 = line.IndexOf('<', idx1);
      }
    }
    return line;
  }

  string[] GetFields(string line)
  {
    var fields = new ArrayList();
    int fs, fe;
    int idx = line.IndexOf('=');
    if (idx == -1)
    {
      fs = 0;
      fe = line.Length;
      idx = line.Length;
    }
    else
    {
      // A key at the very start has no space before it; LastIndexOf then gives -1, so the field
      // starts at 0.
      fs = line.LastIndexOf(' ', idx) + 1;
      if (fs <= -1)
        fs = 0;
      idx = line.IndexOf('=', idx + 1);
      if (idx == -1)
      {
        idx = line.Length;
        fe = line.Length;
      }
      else
      {
        // The first field ends at the last space before the second '=', which is where the second
        // key begins.
        fe = line.LastIndexOf(' ', idx);
        if (fe <= -1)
          fe = line.Length;
      }
    }
    while (idx < line.Length && fe != line.Length)
    {
      fields.Add(line.Substring(fs, fe - fs));

      idx = line.IndexOf('=', fe);
      if (idx == -1)
      {
        fs = fe + 2;
        fe = line.Length;
        idx = line.Length;
      }
      else
      {
        fs = line.LastIndexOf(' ', idx) + 1;
        if (fs <= -1)
          fs = 0;
        // Jumping to the first space after this key's '=' makes the next search skip any '='
        // inside this field's own first value word, so "a=b=c d=e" keeps "a=b=c" whole.
        idx = line.IndexOf(' ', idx);
        if (idx == -1)
          idx = line.Length - 1;
        idx = line.IndexOf('=', idx);
        if (idx == -1)
        {
          idx = line.Length;
          fe = line.Length;
        }
        else
        {
          fe = line.LastIndexOf(' ', idx);
          if (fe <= -1 || fs - 1 == fe)
            fe = line.Length;
        }
      }
    }
    // The loop stops before adding the final field, or the only one, so it is added here.
    fields.Add(line.Substring(fs, fe - fs));
    return (string[])fields.ToArray(typeof(string));
  }

  /// <summary>
  /// Joins message parts with one space, without a leading space while the message is still empty.
  /// </summary>
  string AddMessage(string current, string line)
  {
    if (current == "")
      return line;
    return current + " " + line;
  }

  /// <summary>
  /// Returns true once the line has been read into current, and false for an empty line. On a
  /// malformed header, date, address or number it records the problem and returns whatever the
  /// Issues helper returns, leaving current partly filled.
  /// </summary>
  protected override bool Parse(string line)
  {
    DateTime tempdt;
    IPEndPoint tempip;
    IPAddress tempip2;
    long templ;
    int tempi;

    if (line.Length == 0)
      return false;

    current.FillEmpty();

    int lidx = line.LastIndexOf(": ", StringComparison.Ordinal);

    // orig holds the text used for key=value parsing, while line stays whole for issue reports and
    // the prefix checks.
    string orig = line;

    // The WTsyslog header must hold exactly one '[' before its first ']'. Inside the brackets
    // there must be four space-separated parts: date, time, a key=firewall address and a
    // key=priority.
    if (line.StartsWith("WTsyslog", true, CultureInfo.CurrentCulture))
    {
      int startb = line.IndexOf('[');
      int endb = line.IndexOf(']');
      if (startb == -1 || endb == -1 || startb > endb)
        return Issues.AddUnsupportedLogLineIssue(line);
      if (line.LastIndexOf('[', endb) != startb)
        return Issues.AddUnsupportedLogLineIssue(line);

      // Splitting into at most four parts keeps anything after the third space inside the priority
      // part.
      string[] tss = line.Substring(startb + 1, endb - startb - 1).Split(new[] { ' ' }, 4);
      if (tss.Length != 4)
        return Issues.AddUnsupportedLogLineIssue(line);

      string temp = tss[0].Trim() + " " + tss[1].Trim();
      if (!TryDateTime(temp, "yyyy-MM-dd HH:mm:ss", out tempdt))
        return Issues.AddIssue("DateTime", temp, line);
      current.DateTime = tempdt;

      int idx1 = tss[2].IndexOf('=');
      int idx2 = tss[3].IndexOf('=');
      if (idx1 == -1 || idx2 == -1)
        return Issues.AddUnsupportedLogLineIssue(line);

      temp = tss[2].Substring(idx1 + 1);
      if (!IPAddress.TryParse(temp, out tempip2))
        return Issues.AddIssue("Firewall IP", temp, line);
      current.FirewallIP = tempip2;

      current.Priority = tss[3].Substring(idx2 + 1);
      // Key=value parsing continues with the text after the closing bracket.
      orig = line.Substring(endb + 1);
    }

    // Unless line itself starts with "id=firewall ", everything up to and including the last ": "
    // is dropped, so "host prog: id=fw1 pri=5" leaves "id=fw1 pri=5". The test looks at line, so a
    // WTsyslog line is always trimmed this way.
    if (!line.StartsWith("id=firewall ", true, CultureInfo.CurrentCulture))
    {
      lidx = orig.LastIndexOf(": ", StringComparison.Ordinal);
      if (lidx != -1)
        orig = orig.Substring(lidx + 2);
    }

    orig = StripAngleBrackets(orig);
    // Joins the two-word key into one. Otherwise GetFields would treat "translated" as part of the
    // previous value and "ip" as the key.
    orig = orig.Replace(" translated ip=", " translated_ip=");
    string[] fields = GetFields(orig);

    int idx;
    string val;
    // A field without '=' is added to Message and stops the loop; any fields after it are not
    // read.
    foreach (string fullstr in fields)
    {
      idx = fullstr.IndexOf('=');
      if (idx == -1)
      {
        current.Message = AddMessage(current.Message, fullstr);
        break;
      }
      else
      {
        string str = fullstr.Substring(0, idx);
        val = fullstr.Substring(idx + 1);

        switch (str.ToLower())
        {
          case "id":
            current.FirewallID = val;
            break;
          case "time":
          case "start_time":
            // The time is taken only while DateTime still equals DateTime.MinValue. A time already
            // set by the WTsyslog header or an earlier time or start_time field is kept.
            if (current.DateTime == DateTime.MinValue)
            {
              string temp = val.Trim(new[] { '"' });
              if (!TryDateTime(temp, "yyyy-MM-dd HH:mm:ss", out tempdt))
                return Issues.AddIssue("DateTime", temp, line);
              current.DateTime = tempdt;
            }
            break;
          case "fw":
            // Only the text before the first space is used. It becomes FirewallIP when it parses
            // as an address, and FirewallID otherwise.
            int fidx = val.IndexOf(' ');
            string temp1;
            if (fidx != -1)
              temp1 = val.Substring(0, fidx);
            else
              temp1 = val;
            if (IPAddress.TryParse(temp1, out tempip2))
              current.FirewallIP = tempip2;
            else
              current.FirewallID = temp1; //found in 2000 server log

            break;
          case "pri":
            current.Priority = val;
            break;
          case "rule":
            current.Rule = val;
            break;
          case "proto":
            current.Protocol = val;
            break;
          case "duration":
            if (!long.TryParse(val, out templ))
              return Issues.AddIssue("Duration", val, line);
            // The value is first checked as a whole number, then converted from seconds using the
            // original string.
            current.Duration = LoaderSupport.ConvertSecondsToTimeSpan(val);
            break;
          case "sent":
            if (!long.TryParse(val, out templ))
              return Issues.AddIssue("Sent Bytes", val, line);
            current.SentBytes = templ;
            break;
          case "rcvd":
            if (!long.TryParse(val, out templ))
              return Issues.AddIssue("", val, line);
            current.RecBytes = templ;
            break;
          case "src":
          case "srcname":
            int sidx = val.IndexOf('(');
            int esidx = val.LastIndexOf(')');
            if (sidx != -1 && esidx != -1 && sidx < esidx)
            {
              temp1 = val.Substring(0, sidx - 1);
              if (IPAddress.TryParse(temp1, out tempip2))
                current.Source = new IPEndPoint(tempip2, 0);
              else if (LoaderSupport.TryParseIPEndPoint(temp1, out tempip))
                current.Source = tempip;
              current.SourceName = val.Substring(sidx + 1, esidx - sidx - 1);
            }
            else
            {
              // Without a parenthesised name the value is tried as a bare address (port 0), then
              // as an address with port, and is otherwise kept only as a name.
              if (IPAddress.TryParse(val, out tempip2))
                current.Source = new IPEndPoint(tempip2, 0);
              else
              {
                if (LoaderSupport.TryParseIPEndPoint(val, out tempip))
                  current.Source = tempip;
                else
                  current.SourceName = val;
              }
            }
            break;
          case "dst":
          case "dstname":
            int didx = val.IndexOf('(');
            int edidx = val.LastIndexOf(')');
            if (didx != -1 && edidx != -1 && didx < edidx)
            {
              temp1 = val.Substring(0, didx - 1);
              if (IPAddress.TryParse(temp1, out tempip2))
                current.Destination = new IPEndPoint(tempip2, 0);
              else if (LoaderSupport.TryParseIPEndPoint(temp1, out tempip))
                current.Destination = tempip;
              current.DestinationName = val.Substring(didx + 1, edidx - didx - 1);
            }
            else
            {
              if (IPAddress.TryParse(val, out tempip2))
                current.Destination = new IPEndPoint(tempip2, 0);
              else
              {
                if (LoaderSupport.TryParseIPEndPoint(val, out tempip))
                  current.Destination = tempip;
                else
                  current.DestinationName = val;
              }
            }
            break;
          case "cat_site":
            current.CategorySite = val;
            break;
          case "cat_page":
            current.CategoryPage = val;
            break;
          case "catlevel_site":
            current.CategoryLevelSite = val;
            break;
          case "catlevel_page":
            current.CategoryLevelPage = val;
            break;
          case "cat_action":
            current.CategoryAction = val;
            break;
          case "user":
            current.UserName = val;
            break;
          case "op":
            current.Operation = val;
            break;
          case "arg":
            // An empty or "-" argument is stored as WebAddress.Invalid instead of being parsed.
            if (val == "" || val == "-")
              current.Site = WebAddress.Invalid;
            else
              current.Site = WebAddress.Parse(val);
            break;
          case "result":
            // An empty result gives code 0, while a non-numeric one is reported as an issue.
            if (val != "")
            {
              // the 1, 2, 3, 4, 5 and 6's were only included up until V8.3 then it seems to
              // use the HTTP result codes. This code will work for all versions.
              if (!int.TryParse(val, out tempi))
                return Issues.AddIssue("Result Code", val, line);
              current.ResultCode = tempi;
            }
            else
              current.ResultCode = 0;
            break;
          case "vpn":
            current.VPN = val;
            break;
          case "type":
            current.Type = val;
            break;
          case "msg":
            current.WELFMessage = val.Trim(new[] { '"' });
            break;
          case "ref":
            current.Referrer = WebAddress.Parse(val);
            break;
          case "agent":
            current.Agent = val;
            break;
          case "cache":
            current.Cache = val;
            break;
          case "level":
            current.Level = val;
            break;
          case "module":
            current.Module = val;
            break;
          case "action":
            current.Action = val;
            break;
          case "direction":
            current.Direction = val;
            break;
          case "service":
            current.Service = val;
            break;
          case "policyid":
          case "policy_id":
            current.PolicyID = val;
            break;
          case "src_port":
            if (!int.TryParse(val, out tempi))
              return Issues.AddIssue("Source Port", val, line);
            // Keeps the address already in Source and replaces only the port. If src comes later
            // in the line it rebuilds Source with port 0, so the order of the two keys matters.
            current.Source = new IPEndPoint(current.Source.Address, tempi);
            break;
          case "dst_port":
            if (!int.TryParse(val, out tempi))
              return Issues.AddIssue("Destination Port", val, line);
            current.Destination = new IPEndPoint(current.Destination.Address, tempi);
            break;
          case "translated_ip":
          case "tran_ip":
            int tidx = val.IndexOf('(');
            int etidx = val.LastIndexOf(')');
            if (tidx != -1 && etidx != -1 && tidx < etidx)
            {
              temp1 = val.Substring(0, tidx - 1);
              if (IPAddress.TryParse(temp1, out tempip2))
                current.TranslatedIP = new IPEndPoint(tempip2, 0);
              else if (LoaderSupport.TryParseIPEndPoint(temp1, out tempip))
                current.TranslatedIP = tempip;
              current.TranslatedName = val.Substring(tidx + 1, etidx - tidx - 1);
            }
            else
            {
              if (IPAddress.TryParse(val, out tempip2))
                current.TranslatedIP = new IPEndPoint(tempip2, 0);
              else
              {
                if (LoaderSupport.TryParseIPEndPoint(val, out tempip))
                  current.TranslatedIP = tempip;
                else
                  current.TranslatedName = val;
              }
            }
            break;
          case "port":
          case "tran_port":
            if (!int.TryParse(val, out tempi))
              return Issues.AddIssue("Translated Port", val, line);
            // Both "port" and "tran_port" set the port of TranslatedIP, keeping its current
            // address.
            current.TranslatedIP = new IPEndPoint(current.TranslatedIP.Address, tempi);
            break;
          case "rcvd_pkt":
            if (!int.TryParse(val, out tempi))
              return Issues.AddIssue("Packets Received", val, line);
            current.PacketsRec = tempi;
            break;
          case "send_pkt":
            if (!int.TryParse(val, out tempi))
              return Issues.AddIssue("Packets Sent", val, line);
            current.PacketsSent = tempi;
            break;
          case "dst_int":
            current.InterfaceDst = val;
            break;
          case "src_int":
            current.InterfaceSrc = val;
            break;
          case "status":
            current.Status = val;
            break;
          case "subtype":
            current.Subtype = val;
            break;
          case "realm":
            current.Realm = val.Trim(new[] { '"' });
            break;
          case "roles":
            current.Roles = val.Trim(new[] { '"' });
            break;
          case "log_id":
            if (!long.TryParse(val, out templ))
              return Issues.AddIssue("Log id", val, line);
            current.LogID = templ;
            break;
          // An unrecognised key is appended to Message whole, as "key=value".
          default:
            current.Message = AddMessage(current.Message, fullstr);
            break;
        }
      }
    }
    return true;
  }

  #endregion
}
