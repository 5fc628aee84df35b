/*
 * Reads ISA 2006 proxy logs as comma-space separated lines. Detect accepts a source whose first
 * line is not a comment and splits into exactly 31 fields. Parse repairs lines that split into 34
 * fields before passing them to Populate2006. Lines of any other count except 31 return false
 * without raising an issue.
 */
using System;
using System.IO;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
  [Serializable]
  [FormatInfo("Microsoft ISA","ISA 2006 Proxy","1.0"), FormatSchema(typeof(MSIsaProxy2006Schema))]
  public class MSIsaServer2006 : MSIsa2006ProxyFormat {
    public MSIsaServer2006() {
    }

    public override bool Detect() {
      try {
        using (StreamReader reader = new StreamReader(LoaderSupport.GetStream(this.ConnectionString, this.SftpOption))) {
          string line = reader.ReadLine();
          if (line.StartsWith("#",StringComparison.Ordinal)) {
            return false;
          }
          return (LoaderSupport.ExtractStrings(line,", ").Length == 31);
        }
      } catch(Exception e) {
        Issues.Add(new Issue(e));
        return false;
      }
    }

    #region Parsing Methods
    protected override bool Parse(string line) {
      // Removes the space after "(KHTML," so that user agents containing it do not split into
      // extra fields.
      if (line.Contains("(KHTML, ")) {
        line = line.Replace("(KHTML, ", "(KHTML,");
      }
      string[] fields = LoaderSupport.ExtractStrings(line, ", ");
      if (fields.Length != 31 && fields.Length != 34) {
        return false;
      }
      if (fields.Length == 34) {
        // An agent without Mozilla/5.0 that matches one of these names is taken to have spread
        // over columns 2 to 5. Those columns are joined with dots, and three columns are removed,
        // leaving 31.
        if (!fields[2].Contains("Mozilla/5.0")) {
          if (fields[2].Contains("GomPlayer") || fields[2].Contains("File Transfer Manager") 
            || fields[2].Contains("GomSearch") || fields[2].Contains("Mozilla/")) {
            fields[2] = fields[2] + "." + fields[3] + "." + fields[4] + "." + fields[5];
            fields = LoaderSupport.RemoveAField(fields, 3);
            fields = LoaderSupport.RemoveAField(fields, 3);
            fields = LoaderSupport.RemoveAField(fields, 3);
          }
        }
      }
      // A line still at 34 fields shifts columns 14 onward down by three into 11 onward and blanks
      // the last three. This drops the original columns 11 to 13, and the array stays 34 long.
      if (fields.Length == 34) {
        for (int i = 11; i < fields.Length-3; i++) {
          fields[i] = fields[i + 3];
        }
        fields[fields.Length - 1] = "";
        fields[fields.Length - 2] = "";
        fields[fields.Length - 3] = "";
      }
      return Populate2006(fields, "M/d/yyyy H:mm:ss", line);
    }
    #endregion Parsing Methods
  }
}
