/*
 * Turns one ISA 2006 proxy log line, split into at least 31 fields, into a new
 * MSIsaProxy2006Schema record exposed by Current. Populate2006 reads the columns in order and
 * returns what Issues.AddIssue returns on the first value it rejects. Several columns fall back to
 * defaults instead of failing: the referrer, a destination not starting with a digit, a decimal
 * result code, and a site that will not parse. The last two columns may come in either order, and
 * the method decides from their content which one holds the GMT time.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Globalization;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
  public abstract class MSIsa2006ProxyFormat : TextFormat {
    private MSIsaProxy2006Schema current;

    public MSIsa2006ProxyFormat() {
    }

    public override object Current {
      get {
        return current;
      }
    }

    #region Parsing Methods

    public bool Populate2006(string[] fields, string dateFormat, string line) {
      // A fresh record is created on every call, so a rejected line leaves a partly filled record
      // in Current.
      current = new MSIsaProxy2006Schema();

      IPAddress ip;
      if (fields[0] == "-") {
        ip = IPAddress.Any;
      } else if (!IPAddress.TryParse(fields[0], out ip)) {
        return Issues.AddIssue("ClientIP", fields[0], line);
      }
      current.SourceIP = ip;

      current.User = fields[1];
      current.UserAgent = fields[2];
      current.AuthorizationStatus = fields[3];

      DateTime dt;
      if (!LoaderSupport.TryDateTime(fields[4] + " " + fields[5], UserDateTimeFormat, dateFormat, out dt)) {
        return Issues.AddIssue("DateTime", fields[4] + " " + fields[5], line);
      }
      current.DateTime = dt;
      current.Service = fields[6];
      current.Server = fields[7];

      WebAddress referrer;
      // An unparseable referrer becomes WebAddress.Invalid instead of raising an issue, and
      // ReferringServer takes that address's host.
      if (!WebAddress.TryParse(fields[8], out referrer)) {
        referrer = WebAddress.Invalid;
      }
      current.Referrer = referrer;
      current.ReferringServer = referrer.Host;
      current.SiteName = fields[9];
      if (fields[10] == "-" || !char.IsDigit(fields[10], 0)) {
        fields[10] = "0.0.0.0";
      }
      if (fields[11] == "-" || !char.IsDigit(fields[11], 0)) {
        fields[11] = "0";
      }

      IPEndPoint dest;
      if (!LoaderSupport.TryParseIPEndPoint(fields[10] + ":" + fields[11], out dest)) {
        return Issues.AddIssue("Destination", fields[10] + ":" + fields[11], line);
      }
      current.DestinationIPPort = dest;

      long timeTaken;
      if (fields[12] == "-") {
        timeTaken = 0;
      } else if (!long.TryParse(fields[12], out timeTaken)) {
        return Issues.AddIssue("ProcessingTime", fields[12], line);
      }
      if (timeTaken == long.MaxValue) {
        timeTaken = 0;
      }
      // Milliseconds become ticks. For example, 40 becomes 400,000 ticks, which is 40 ms.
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
      // Size is received plus sent. For example, 300 and 700 give 1000.
      current.Size = current.BytesReceived + current.BytesSent;

      current.Protocol = fields[15];
      current.Transport = fields[16];
      current.Operation = fields[17];
      // For SSL-tunnel rows the https address comes from column 18 when column 20 is Upstream and
      // from column 9 otherwise. If parsing throws, the fallback always uses column 9 with an
      // invalid: prefix, even when column 18 was tried.
      if (fields[15] == "SSL-tunnel") {
        
        try {
          if (fields[20] == "Upstream") {
            current.Site = WebAddress.Parse("https://" + fields[18]);
          } else {
            current.Site = WebAddress.Parse("https://" + fields[9]);
          }
        } catch {
          current.Site = WebAddress.Parse("invalid:https://" + fields[9]);
        }
        
      } else if (fields[18] == "-") {
        // A dash in column 18 stores a fixed invalid address without attempting a parse.
        current.Site = WebAddress.Parse("invalid:-");
      } else {
        try {
          current.Site = WebAddress.Parse(fields[18]);
        } catch {
          current.Site = WebAddress.Parse("invalid:" + fields[18]);
        }
      }

      current.ObjectMime = LoaderSupport.ExtractMIME(fields[19]);
      current.ObjectSource = fields[20];

      int code = 0;
      // The result code is read as hex when it starts with 0x (0x1F gives 31) and as decimal
      // otherwise. A bad hex value is reported as an issue, but a bad decimal value quietly
      // becomes 0.
      if (fields[21] == "-") {
        code = 0;
      } else if (fields[21].StartsWith("0x", StringComparison.Ordinal)) {
        if (!int.TryParse(fields[21].Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code)) {
          return Issues.AddIssue("ResultCode", fields[21], line);
        }
      } else if (!int.TryParse(fields[21], out code)) {
        code = 0;
      }
      current.ResultCode = code;

      if (fields[22] == "-") {
        code = 0;
      } else if (!fields[22].StartsWith("0x", StringComparison.Ordinal) || !int.TryParse(fields[22].Substring(2), NumberStyles.AllowHexSpecifier, NumberFormatInfo.InvariantInfo, out code)) {
        return Issues.AddIssue("CacheInfo", fields[22], line);
      }
      current.CacheInfo = code;

      current.Rule = fields[23];
      current.FilterInfo = fields[24];
      current.SourceNetwork = fields[25];
      current.DestinationNetwork = fields[26];

      if (fields[27] == "-") {
        code = 0;
      } else if (!fields[27].StartsWith("0x", StringComparison.Ordinal) || !int.TryParse(fields[27].Substring(2), NumberStyles.AllowHexSpecifier, NumberFormatInfo.InvariantInfo, out code)) {
        return Issues.AddIssue("ErrorInfo", fields[27], line);
      }
      current.ErrorInfo = code;

      current.Action = fields[28];

      string authServer = null;
      string tickstring =null;
      // A value that contains a slash and starts with a digit, such as 5/3/2007 14:07:09, is taken
      // as the time, and the other column as the authentication server. Otherwise the roles are
      // swapped.
      if (fields[29].Contains("/") && char.IsDigit(fields[29][0])) {
        tickstring = fields[29];
        authServer = fields[30];
      } else {
        tickstring = fields[30];
        authServer = fields[29];
      }

      // An empty or dash time stores DateTime.MinValue instead of failing.
      if (tickstring == "-" || tickstring == "") {
        dt = DateTime.MinValue;
      } else if (!LoaderSupport.TryDateTime(tickstring, UserDateTimeFormat, dateFormat, out dt)) {
        return Issues.AddIssue("GmtLogTime", tickstring, line);
      }
      current.GmtLogTime = dt;
      current.AuthenticationServer = authServer;

      return true;
    }

    #endregion Parsing Methods
  }
}
