/*
 * Reads ISA 2000 proxy logs written as comma-space separated lines of 25 fields. Detect accepts a
 * source whose first line is not a comment and splits into exactly 25 fields. Parse hands complete
 * lines to Populate2000 and tries joining a short line with the next one to rebuild a record
 * broken across two lines.
 */
using System;
using System.IO;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
  [Serializable]
  [FormatInfo("Microsoft ISA","ISA 2000 Proxy","1.0"), FormatSchema(typeof(MSIsaProxy2000Schema))]
  public class MSIsaServer2000 : MSIsa2000ProxyFormat {
    /// <summary>
    /// Holds a short line between Parse calls; it is null when nothing is pending.
    /// </summary>
    protected string cacheline;

    public MSIsaServer2000() {
    }

    public override bool Detect() {
      try {
        using (StreamReader reader = new StreamReader(LoaderSupport.GetStream(this.ConnectionString, this.SftpOption))) {
          string line = reader.ReadLine();
          if (line.StartsWith("#",StringComparison.Ordinal)) {
            return false;
          }
          return (LoaderSupport.ExtractStrings(line,", ").Length == 25);
        }
      } catch(Exception e) {
        Issues.Add(new Issue(e));
        return false;
      }
    }

    #region Parsing Methods
    protected override bool Parse(string line) {
      string[] fields = LoaderSupport.ExtractStrings(line, ", ");
      if (fields.Length != 25) {
        if (cacheline != null) {
          //combine
          fields = LoaderSupport.ExtractStrings(cacheline + line, ", ");       
          // If the join is still short, an issue is logged and this line alone is cached below as
          // the next pending line.
          if  (fields.Length < 25) {
            Issues.AddFieldCountIssue(25, fields.Length, cacheline);
          }
        }
        
        //reset
        cacheline = null;
      } 

      if (fields.Length == 25) {
        return Populate2000(fields, "M/d/yyyy H:mm:ss", line);
      } else if (fields.Length < 25) {
        //cache
        cacheline = line;
        return false;
      } else {
        Issues.AddFieldCountIssue(25, fields.Length, line);
        return false;
      }      
    }
    #endregion Parsing Methods
  }
}
