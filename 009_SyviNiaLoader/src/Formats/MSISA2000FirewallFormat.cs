/*
 * Turns one ISA 2000 firewall log line, already split into at least 27 fields, into a new
 * MSIsaFirewall2000Schema record that Current then exposes. Populate2000FW fills the record in
 * column order. At the first value it cannot parse, it returns what Issues.AddIssue returns and
 * leaves a partly filled record in current. A dash in a column stands for no value and becomes a
 * default such as 0, IPAddress.Any or an invalid web address.
 */
using System;
using System.Net;
using System.Net.Sockets;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
  public abstract class MSIsa2000FirewallFormat : TextFormat {
    /// <summary>
    /// A fresh record replaces this on every Populate2000FW call, so Current holds only the last
    /// line parsed.
    /// </summary>
    private MSIsaFirewall2000Schema current;

    public MSIsa2000FirewallFormat() {
    }

    public override object Current {
      get {
        return current;
      }
    }

    #region Parsing Methods

    public bool Populate2000FW(string[] fields, string dateFormat, string line) {
      current = new MSIsaFirewall2000Schema();
      IPAddress ip;
      if (fields[0] == "-") {
        ip = IPAddress.Any;
      } else if (!IPAddress.TryParse(fields[0], out ip)) {
        return Issues.AddIssue("ClientIP", fields[0], line);
      }
      // The client column carries only an address, so the port is fixed at 0.
      current.SourceIPPort = new IPEndPoint(ip, 0);

      current.User = fields[1];
      current.UserAgent = fields[2];
      current.AuthorizationStatus = fields[3];

      DateTime dt;
      // The date and time columns are joined with a space and parsed with UserDateTimeFormat
      // together with the caller's dateFormat.
      if (!LoaderSupport.TryDateTime(fields[4] + " " + fields[5], UserDateTimeFormat, dateFormat, out dt)) {
        return Issues.AddIssue("DateTime", fields[4] + " " + fields[5], line);
      }
      current.DateTime = dt;

      current.Service = fields[6];
      current.Server = fields[7];
      current.ReferringServer = fields[8];
      current.SiteName = fields[9];
      if (fields[10] == "-") {
        fields[10] = "0.0.0.0";
      }
      if (fields[11] == "-") {
        fields[11] = "0";
      }

      IPEndPoint dest;
      if (!LoaderSupport.TryParseIPEndPoint(fields[10] + ":" + fields[11], out dest)) {
        return Issues.AddIssue("Destination", fields[10] + ":" + fields[11], line);
      }
      current.DestinationIPPort = dest;

      int code = 0;
      long timeTaken = 0;
      if (fields[12] == "-") {
        timeTaken = 0;
      } else if (!long.TryParse(fields[12], out timeTaken)) {
        return Issues.AddIssue("ProcessingTime", fields[12], line);
      }
      // long.MaxValue is treated like a dash and stored as 0.
      if (timeTaken == long.MaxValue) {
        timeTaken = 0;
      }
      // A TimeSpan tick is 100 ns, so multiplying by 10000 reads the column as milliseconds. For
      // example, 250 becomes 2,500,000 ticks, which is 250 ms.
      current.ProcessingTime = new TimeSpan(timeTaken * 10000);

      long bytesSent;
      if (fields[13] == "-") {
        bytesSent = 0;
      } else if (!long.TryParse(fields[13], out bytesSent)) {
        return Issues.AddIssue("BytesSent", fields[13], line);
      }
      if (bytesSent == long.MaxValue) {
        bytesSent = 0;
      }
      current.BytesSent = bytesSent;

      long bytesReceived;
      if (fields[14] == "-") {
        bytesReceived = 0;
      } else if (!long.TryParse(fields[14], out bytesReceived)) {
        return Issues.AddIssue("BytesReceived", fields[14], line);
      }
      if (bytesReceived == long.MaxValue) {
        bytesReceived = 0;
      }
      current.BytesReceived = bytesReceived;
      // Size is the sum of both directions. For example, 1200 sent plus 5000 received gives 6200.
      current.Size = current.BytesReceived + current.BytesSent;

      current.Protocol = fields[15];
      current.Transport = fields[16];
      current.Operation = fields[17];
      if (fields[18] == "-") {
        current.Site = WebAddress.Parse("invalid:-");
      } else {
        try {
          // For SSL-tunnel rows the site comes from column 9 with an https scheme instead of from
          // column 18. If WebAddress.Parse throws, the same text is stored behind an invalid:
          // prefix.
          if (fields[15] == "SSL-tunnel") {
            current.Site = WebAddress.Parse("https://" + fields[9]);
          } else {
            current.Site = WebAddress.Parse(fields[18]);
          }
        } catch {
          if (fields[15] == "SSL-tunnel") {
            current.Site = WebAddress.Parse("invalid:https://" + fields[9]);
          } else {
            current.Site = WebAddress.Parse("invalid:"+ fields[18]);
          }
        }
      }
      current.ObjectMime = LoaderSupport.ExtractMIME(fields[19]);
      current.ObjectSource = fields[20];

      if (fields[21] == "-") {
        code = 0;
      } else if (!int.TryParse(fields[21], out code)) {
        return Issues.AddIssue("ResultCode", fields[21], line);
      }
      current.ResultCode = code;

      // code is reused for every integer column, and each branch assigns it before it is stored.
      if (fields[22] == "-") {
        code = 0;
      } else if (!int.TryParse(fields[22], out code)) {
        return Issues.AddIssue("CacheInfo", fields[22], line);
      }
      current.CacheInfo = code;

      current.Rule1 = fields[23];
      current.Rule2 = fields[24];

      if (fields[25] == "-") {
        code = 0;
      } else if (!int.TryParse(fields[25], out code)) {
        return Issues.AddIssue("SessionID", fields[25], line);
      }
      current.Session = code;

      if (fields[26] == "-") {
        code = 0;
      } else if (!int.TryParse(fields[26], out code)) {
        return Issues.AddIssue("ConnectionID", fields[26], line);
      }
      current.Connection = code;

      return true;
    }

    #endregion Parsing Methods
  }
}
