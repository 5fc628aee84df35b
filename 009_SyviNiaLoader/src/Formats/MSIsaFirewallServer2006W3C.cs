/*
 * Recognises an ISA 2006 firewall W3C log by its header comments and otherwise parses like its ISA
 * 2004 W3C base. Detect reads lines until it has seen both a #Software: line naming ISA Server
 * 2006 and a qualifying #Fields: line. It returns false at the first non-comment line, at end of
 * stream, or when reading throws; a thrown exception is also recorded in Issues.
 */
using System;
using System.IO;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
  [Serializable]
  [FormatInfo("Microsoft ISA", "ISA 2006 Firewall W3C", "2.0"), FormatSchema(typeof(MSIsaFirewall2004Schema))]
  public class MSIsaFirewallServer2006W3C : MSIsaFirewallServer2004W3C {
    public MSIsaFirewallServer2006W3C() {
    }

    public override bool Detect() {
      bool swfound = false;
      bool fieldsfound = false;

      try {
        using (StreamReader reader = new StreamReader(LoaderSupport.GetStream(this.ConnectionString, this.SftpOption))) {
          string line;
          while ((line = reader.ReadLine()) != null) {
            if (!line.StartsWith("#",StringComparison.Ordinal)) {
              return false;
            }
            if (line.StartsWith("#Software:",StringComparison.Ordinal)) {
              if (line.Contains("Internet Security and Acceleration Server 2006") || line.Contains("Microsoft (R) ISA Server 2006")) {
                swfound = true;
              }
            }
            if (line.StartsWith("#Fields:",StringComparison.Ordinal)) {
              // The fields header counts only when it names neither c-ip nor cs-username.
              if (!(line.Contains("c-ip") || line.Contains("cs-username"))) {
                fieldsfound = true;
              }
            }
            // Both flags persist across lines, so the two headers may appear in either order.
            if (swfound & fieldsfound) {
              return true;
            }
          }
          return false;  
        }      
      } catch(Exception e) {
        Issues.Add(new Issue(e));
        return false;
      }
    }
  }
}
