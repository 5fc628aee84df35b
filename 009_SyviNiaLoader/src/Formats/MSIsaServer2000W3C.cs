/*
 * Reads ISA 2000 proxy logs in W3C extended format, where a #Fields: header names tab-separated
 * columns in any order. BuildHeaders maps each header name to its slot in a fixed 25-column
 * layout. Parse uses that map to move each data value into place and passes the result to
 * Populate2000. The header list is saved with the format settings through Read and Write and
 * remapped in Open, so parsing can continue without meeting the #Fields: line again.
 */
using System;
using System.Xml;
using System.Collections;
using System.IO;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
  [Serializable]
  [FormatInfo("Microsoft ISA","ISA 2000 Proxy W3C","1.0"), FormatSchema(typeof(MSIsaProxy2000Schema))]
  public class MSIsaServer2000W3C : MSIsa2000ProxyFormat {
    /// <summary>
    /// Fixed column order used for the array handed to Populate2000; each name's position is the
    /// slot its value is copied to.
    /// </summary>
    private static string[] default2000 = {
                                            "c-ip",
                                            "cs-username",
                                            "c-agent",
                                            "sc-authenticated",
                                            "date",
                                            "time",
                                            "s-svcname",
                                            "s-computername",
                                            "cs-referred",
                                            "r-host",
                                            "r-ip",
                                            "r-port",
                                            "time-taken",
                                            "cs-bytes",
                                            "sc-bytes",
                                            "cs-protocol",
                                            "cs-transport",
                                            "s-operation",
                                            "cs-uri",
                                            "cs-mime-type",
                                            "s-object-source",
                                            "sc-status",
                                            "s-cache-info",
                                            "rule#1",
                                            "rule#2"
                                          };
    /// <summary>
    /// Case-insensitive lookup from name to position. It is static, so it is shared by every
    /// instance, and BuildHeaders refills it on each call.
    /// </summary>
    private static Hashtable defaults = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

    private string[] headers;
    /// <summary>
    /// Parallel to headers: the default2000 position for each column, or -1 for a name not in the
    /// list.
    /// </summary>
    private int[] indexes;

    public MSIsaServer2000W3C() {
    }

    public override void Read(XmlReader reader) {
      base.Read (reader);
      // Headers are read only when the reader sits on a Headers element; otherwise they are set to
      // null.
      headers = reader.Name=="Headers" ? XmlSupport.ReadArray<string>(reader, "Headers") : null;
    }

    public override void Write(XmlWriter writer) {
      base.Write (writer);
      if (headers != null)
        XmlSupport.WriteArray<string>(writer, "Headers", headers);
    }    

    public override bool Open() {
      if (headers != null) {
        BuildHeaders();
      }
      return base.Open ();
    }

    public override bool Detect() {
      try {
        using (StreamReader reader = new StreamReader(LoaderSupport.GetStream(this.ConnectionString, this.SftpOption))) {
          // Only file names containing WEB are examined. The scan walks the leading comment lines,
          // accepts on the ISA 2000 #Software: line, rejects on a #Version: value other than 2.0,
          // and stops at the first data line.
          if (Path.GetFileName(this.ConnectionString).Contains("WEB")) {
            string line;
            while ((line = reader.ReadLine()) != null) {
              if (line.StartsWith("#Software:",StringComparison.Ordinal)
                && line.Contains("Internet Security and Acceleration Server 2000")) {
                return true;
              } else if (line.StartsWith("#Version:",StringComparison.Ordinal) && line.Split(new char[] {' '}, 2)[1] != "2.0") {
                return false;
              } else if (!line.StartsWith("#",StringComparison.Ordinal)) {
                break;
              }
            }
          }
          return false;
        }
      } catch(Exception e) {
        Issues.Add(new Issue(e));
        return false;
      }
    }

    #region Parsing Methods
    protected override bool Parse(string line) {
      if (line.StartsWith("#",StringComparison.Ordinal)) {
        if (line.StartsWith("#Fields:",StringComparison.Ordinal)) {
          // Drops the nine characters of "#Fields: ", including the trailing space.
          line = line.Substring(9);
          headers = line.Split('\t');
          BuildHeaders();
        }
      } else {
        string[] fields = line.Split('\t');
        // Data lines need headers from an earlier #Fields: line or from Read followed by Open. The
        // field count must match the header count exactly.
        if (fields.Length != headers.Length) {
          return Issues.AddFieldCountIssue(headers.Length, fields.Length, line);
        }
        // Columns the header does not supply stay as a dash.
        string[] real = new string[] { "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-" };
        for (int i = 0; i < fields.Length; i++) {
          if (indexes[i] != -1)
            real[indexes[i]] = fields[i];
        }
        return Populate2000(real, "yyyy-MM-dd HH:mm:ss", line);
      }
      // Comment lines, including #Fields:, always return false.
      return false;
    }

    private void BuildHeaders() {
      indexes = new int[headers.Length];
      for (int i = 0; i < MSIsaServer2000W3C.default2000.Length; i++) {
        MSIsaServer2000W3C.defaults[MSIsaServer2000W3C.default2000[i]] = i;
      }
      for (int i = 0; i < headers.Length; i++) {
        // Each unknown name is logged once per BuildHeaders call, and its values are dropped
        // during Parse.
        if (MSIsaServer2000W3C.defaults[headers[i]] == null) {
          Issues.AddInfo("Currently unsupported field: "+headers[i]);
          indexes[i] = -1;
        } else {
          indexes[i] = (int) MSIsaServer2000W3C.defaults[headers[i]];
        }
      }
    }
    #endregion Parsing Methods
  }
}
