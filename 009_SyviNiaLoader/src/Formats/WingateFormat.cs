using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Globalization;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats;

/// <summary>
/// Wingate Format
/// </summary>
[Serializable]
[FormatInfo("Wingate", "Wingate", "")]
[FormatSchema(typeof(WingateSchema))]
public class WingateFormat : TextFormat
{
  private WingateSchema current;
  public override object Current => current;

  public override bool Open()
  {
    current = new WingateSchema();
    cache = new Dictionary<string, WingateCache>();
    return base.Open();
  }

  public override void Close()
  {
    base.Close();
    current = null;
    cache = null;
  }

  public override bool Detect()
  {
    if (base.Detect())
      return true;

    try
    {
      using (var sr = new StreamReader(GetStream()))
      {
        string first = sr.ReadLine();
        return !first.StartsWith("#", StringComparison.Ordinal);
      }
    }
    catch (Exception e)
    {
      Issues.Add(new Issue(e));
      return false;
    }
  }

  private Dictionary<string, WingateCache> cache;

  class WingateCache
  {
    public DateTime Timestamp;
    public IPAddress SourceIP;
    public string Username;
    public string ConnectionID;
    public WebAddress URL;
    public long BytesReceived = 0;
    public long BytesSent = 0;
    public TimeSpan Duration;

    public void Populate(WingateSchema current)
    {
      current.DateTime = this.Timestamp;
      current.SourceIP = this.SourceIP;
      current.User = this.Username;
      current.ConnectionID = this.ConnectionID;
      current.Site = this.URL;
      current.BytesReceived = this.BytesReceived;
      current.BytesSent = this.BytesSent;
      current.Size = this.BytesReceived + this.BytesSent;
      current.Duration = Duration;
    }
  }

  #region Loader Methods

  protected override bool Parse(string line)
  {
    // 02/28/07 10:56:51       10.1.139.17     30010711275427508000107280000000001     38      Requested:      http://www.googleadservices.com/pagead/conversion.js
    // 02/28/07 10:56:51       10.1.139.17     30010711275427508000107280000000001     38      Traffic 8210    455     198     0.85s           Sockets 0 0 0.85s       http://www.googleadservices.com/pagead/conversion.js
    // pos0: 02/28/07 10:56:51 - date & time
    // pos1: 10.1.139.17       - ip
    // pos2:   - unused?
    // pos3: 30010711275427508000107280000000001   - connection id (unique in current log file)
    // pos4: Requested: OR Traffic OR Completed (its set to Traffic not Completed on error) - flag to indicate whether the packet was received/sent
    // pos5: 38 / 8210         - bytes received?
    // pos6: 455 / 198         - bytes sent?
    // pos7: 38 / 198          - combined transfer amount
    // pos8: 0 / 0.85s         - duration? (null if requested)

    // split line into main array:
    string[] vals = LoaderSupport.Trim(line.Split(new[] { '\t' }), new[] { ' ' });
    // Only tab-separated lines with 6 values (Requested) or 10 values (Traffic) are read.
    // Everything else is skipped without an issue.
    if (vals.Length != 6 && vals.Length != 10)
      return false;

    // if pos4 !contain {Requested, Traffic} then return false;
    if (vals[4] != "Requested:" && vals[4] != "Traffic")
      return false;

    DateTime dt;
    WebAddress temp;
    IPAddress tempip;
    long templ;
    WingateCache wc;
    if (vals[4] == "Requested:")
    {
      //pos0:  parse like "02/28/07 10:56:51" to DateTime
      if (!TryDateTime(vals[0], "MM/dd/yy HH:mm:ss", out dt))
        return Issues.AddIssue("Date/Time", vals[0], line);

      //pos1:  parse like "10.1.139.17" to IP
      if (!IPAddress.TryParse(vals[1], out tempip))
        tempip = IPHelper.Blank;

      //pos2:  parse like "fred.bloggs" into username

      //pos5:  parse like "http://www.googleadservices.com/pagead/conversion.js" to URL

      // save pos0-6 in cache
      if (!WebAddress.TryParse(vals[5], out temp))
        temp = WebAddress.Parse("invalid:" + vals[5]);

      // A request opens an entry keyed by connection ID, and a later request with the same ID
      // replaces it. No record is produced yet.
      cache[vals[3]] = wc = new WingateCache();
      wc.Timestamp = dt;
      wc.SourceIP = tempip;
      wc.Username = vals[2];
      wc.ConnectionID = vals[3];
      wc.URL = temp;

      return false;
    }
    else
    {
      // Traffic lines for an unknown connection are ignored. Non-zero byte counts overwrite the
      // cached values, so the last non-zero value is what is reported.
      WingateCache c = cache.ContainsKey(vals[3]) ? cache[vals[3]] : null;
      if (c != null)
      {
        if (!long.TryParse(vals[5], out templ))
          templ = 0;
        if (templ != 0)
          c.BytesReceived = templ;

        if (!long.TryParse(vals[6], out templ))
          templ = 0;
        if (templ != 0)
          c.BytesSent = templ;

        // A Traffic line with 0 received and 0 sent closes the connection. Its duration, such as
        // "0.85s", is truncated to whole seconds, so 0.85s becomes 0. The entry is never removed
        // from the cache.
        if (vals[5] == "0" && vals[6] == "0")
        {
          double tempd;
          if (!double.TryParse(vals[9].Trim('s'), NumberStyles.Float, CultureInfo.InvariantCulture, out tempd))
            tempd = 0;
          templ = (long)tempd;
          // TicksPerSecond is 10000000, so 2 s becomes 20000000 ticks.
          c.Duration = new TimeSpan(templ * TimeSpan.TicksPerSecond);

          c.Populate(current);
          return true;
        }
      }
    }
    return false;
  }
  #endregion
}
