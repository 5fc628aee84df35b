/*
 * Turns one ISA 2004 firewall log line, split into at least 31 fields, into a new
 * MSIsaFirewall2004Schema record exposed by Current. Populate2004FW reads the columns in order. It
 * returns what Issues.AddIssue returns on the first value it cannot parse, leaving current partly
 * filled. A dash becomes a default such as IPHelper.Blank, 0 or DateTime.MinValue. All four byte
 * counters share one pattern: a dash or long.MaxValue becomes 0, and a negative count is logged as
 * information and stored as 0 rather than rejected.
 */
using System;
using System.Net;
using System.Net.Sockets;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using System.Globalization;

namespace SyviNia.Loader.Formats {
  public abstract class MSIsa2004FirewallFormat : TextFormat {
    private MSIsaFirewall2004Schema current;

    public MSIsa2004FirewallFormat() {
    }

    public override object Current {
      get {
        return current;
      }
    }

    #region Parsing Methods

    public bool Populate2004FW(string[] fields, string dateFormat, string line) {
      current = new MSIsaFirewall2004Schema();
      current.Computer = fields[0];
      DateTime dt;
      if (!LoaderSupport.TryDateTime(fields[1] + " " + fields[2], UserDateTimeFormat, dateFormat, out dt)) {
        return Issues.AddIssue("DateTime", fields[1] + " " + fields[2], line);
      }
      current.DateTime = dt;
      current.Protocol = fields[3];
      // Both endpoints start as IPHelper.Blank with port 0 and keep that value when their column
      // is a dash.
      current.SourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
      current.DestinationIPPort = new IPEndPoint(IPHelper.Blank, 0);

      IPAddress address;
      int code;
      long size;
      if (fields[4] != "-") {
        IPEndPoint dest;
        // An address with a port is tried first, and a bare address falls back to port 0. The
        // issue raised here passes an empty string where the other columns pass the whole line.
        if (LoaderSupport.TryParseIPEndPoint(fields[4], out dest)) {
          current.SourceIPPort = dest;
        } else if (IPAddress.TryParse(fields[4], out address)) {
          current.SourceIPPort = new IPEndPoint(address, 0);
        } else {
          return Issues.AddIssue("Source", fields[4], "");
        }
      }
      if (fields[5] != "-") {
        IPEndPoint dest;
        if (LoaderSupport.TryParseIPEndPoint(fields[5], out dest)) {
          current.DestinationIPPort = dest;
        } else if (IPAddress.TryParse(fields[5], out address)) {
          current.DestinationIPPort = new IPEndPoint(address, 0);
        } else {
          return Issues.AddIssue("Destination", fields[5], "");
        }
      }

      current.ClientIP = IPHelper.Blank;
      if (fields[6] != "-") {
        if (IPAddress.TryParse(fields[6], out address)) {
          // The original client column accepts only a bare address, never an address with a port.
          current.ClientIP = address;
        } else {
          return Issues.AddIssue("OriginalClientIP", fields[6], line);
        }
      }

      current.SourceNetwork = fields[7];
      current.DestNetwork = fields[8];
      current.Action = fields[9];

      if (fields[10] == "-") {
        code = 0;
      } else if (!fields[10].StartsWith("0x", StringComparison.Ordinal) || !int.TryParse(fields[10].Substring(2), NumberStyles.AllowHexSpecifier, NumberFormatInfo.InvariantInfo, out code)) {
        return Issues.AddIssue("Status", fields[10], line);
      }
      current.Status = code;

      current.Rule = fields[11];
      current.AppProtocol = fields[12];
      current.BiDirectional = fields[13];
      if (fields[14] == "-") {
        size = 0;
      } else if (!long.TryParse(fields[14], out size)) {
        return Issues.AddIssue("BytesSent", fields[14], line);
      }
      if (size == long.MaxValue) {
        size = 0;
      }
      // A negative count is not a failure. For example, -5 logs an information message and stores
      // BytesSent as 0.
      if (size < 0) {
        Issues.AddInfo("Negative bytes sent: " + fields[14]);
      }
      current.BytesSent = size < 0 ? 0 : size;

      if (fields[15] == "-") {
        size = 0;
      } else if (!long.TryParse(fields[15], out size)) {
        return Issues.AddIssue("BytesSentInter", fields[15], line);
      }
      if (size == long.MaxValue) {
        size = 0;
      }
      if (size < 0) {
        Issues.AddInfo("Negative bytes sent delta: " + fields[15]);
      }
      current.BytesSentInter = size < 0 ? 0 : size;

      if (fields[16] == "-") {
        size = 0;
      } else if (!long.TryParse(fields[16], out size)) {
        return Issues.AddIssue("BytesReceived", fields[16], line);
      }
      if (size == long.MaxValue) {
        size = 0;
      }
      if (size < 0) {
        Issues.AddInfo("Negative bytes received: " + fields[16]);
      }
      current.BytesReceived = size < 0 ? 0 : size;

      if (fields[17] == "-") {
        size = 0;
      } else if (!long.TryParse(fields[17], out size)) {
        return Issues.AddIssue("BytesReceivedInter", fields[17], line);
      }
      if (size == long.MaxValue) {
        size = 0;
      }
      if (size < 0) {
        Issues.AddInfo("Negative bytes received delta: " + fields[17]);
      }
      current.BytesRecInter = size < 0 ? 0 : size;

      // Size adds the totals after they were clamped at 0, not the interval deltas.
      current.Size = current.BytesSent + current.BytesReceived;
      if (fields[18] == "-") {
        size = 0;
      } else if (!long.TryParse(fields[18], out size)) {
        return Issues.AddIssue("ConnectionTime", fields[18], line);
      }
      if (size == long.MaxValue) {
        size = 0;
      }
      // Milliseconds become ticks. For example, 1500 becomes 15,000,000 ticks, which is 1.5
      // seconds.
      current.ConnectionTime = new TimeSpan(size * 10000);

      if (fields[19] == "-") {
        size = 0;
      } else if (!long.TryParse(fields[19], out size)) {
        return Issues.AddIssue("ConnectionTimeInter", fields[19], line);
      }
      if (size == long.MaxValue) {
        size = 0;
      }
      current.ConnectionTimeInter = new TimeSpan(size * 10000);
      current.SourceProxy = fields[20];
      current.DestProxy = fields[21];
      current.SourceName = fields[22];
      current.DestName = fields[23];
      current.Username = fields[24];
      current.Agent = fields[25];

      if (fields[26] == "-") {
        code = 0;
      } else if (!int.TryParse(fields[26], out code)) {
        return Issues.AddIssue("SessionID", fields[26], line);
      }
      current.SessionID = code;

      if (fields[27] == "-") {
        code = 0;
      } else if (!int.TryParse(fields[27], out code)) {
        return Issues.AddIssue("ConnectionID", fields[27], line);
      }
      current.ConnectionID = code;

      current.Interface = fields[28];
      current.IPHeader = fields[29];
      current.ProtocolPayload = fields[30];
      // Only a line of exactly 32 fields sets GmtLogTime, and a dash there stores
      // DateTime.MinValue. Lines of any other length leave it untouched.
      if (fields.Length == 32) {
        if (fields[31] == "-") {
          dt = DateTime.MinValue;
        } else if (!LoaderSupport.TryDateTime(fields[31], UserDateTimeFormat, dateFormat, out dt)) {
          return Issues.AddIssue("GmtLogTime", fields[31], line);
        }
        current.GmtLogTime = dt;
      }
      return true;
    }

    #endregion Parsing Methods
  }
}
