/*
 * Reads ISA 2004 proxy logs as comma-space separated lines. Detect accepts a source whose first
 * line is not a comment and splits into 29 or 30 fields. Parse reports lines under 29 fields as an
 * issue. It passes every longer line, including ones over 30, to Populate2004 with a
 * month/day/year date format.
 */
using System;
using System.IO;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
  [Serializable]
  [FormatInfo("Microsoft ISA","ISA 2004 Proxy","1.0"), FormatSchema(typeof(MSIsaProxy2004Schema))]
  public class MSIsaServer2004 : MSIsa2004ProxyFormat {
    public MSIsaServer2004() {
    }

    public override bool Detect() {
      try {
        using (StreamReader reader = new StreamReader(LoaderSupport.GetStream(this.ConnectionString, this.SftpOption))) {
          string line = reader.ReadLine();
          if (line.StartsWith("#",StringComparison.Ordinal)) {
            return false;
          }
          string[] fields = LoaderSupport.ExtractStrings(line, ", ");
          return (fields.Length == 29 || fields.Length == 30);
        }
      } catch(Exception e) {
        Issues.Add(new Issue(e));
        return false;
      }
    }

    #region Parsing Methods
    protected override bool Parse(string line) {
      string[] fields = LoaderSupport.ExtractStrings(line, ", ");
      if (fields.Length < 29)
        return Issues.AddFieldCountIssue(29, fields.Length, line);
      return Populate2004(fields, "M/d/yyyy H:mm:ss", line);
    }
    #endregion Parsing Methods
  }
}
