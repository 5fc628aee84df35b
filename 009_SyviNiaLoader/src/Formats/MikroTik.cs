/*
 * Parses comma-separated MikroTik firewall log lines into one MikroTikSchema record that is reused
 * for every line. Open creates the record, Parse overwrites its fields, Current exposes it and
 * Close drops it, so Parse needs Open to run first. The first comma part gives the date, time and
 * firewall address. The later parts give the action and interfaces, the source MAC, the protocol,
 * the endpoints, an optional NAT part and the length. Unreadable addresses fall back to a blank
 * address with port 0, and only a bad date is recorded as an issue.
 */
namespace SyviNia.Loader.Formats {
	using System;
	using System.Net;
	using Schemas;

	[FormatInfo("MikroTik", "MikroTik"), FormatSchema(typeof(MikroTikSchema))]
	public class MikroTik : TextFormat {
		private MikroTikSchema current;

		public MikroTik() {
		}
		public override object Current {
			get {	return current; }
		}
		public override bool Open() {
			current=new MikroTikSchema();
			return base.Open();
		}
		public override void Close() {
			base.Close();
			current=null;
		}

		protected override bool Parse(string line) {
			// Lines shorter than two characters are rejected without recording an issue.
			if(line.Length<2)
				return false;
			
			string[] parts1=line.Split(',');			
			// The first comma part needs at least four space-separated tokens: two date tokens,
			// the time and the firewall address.
			string[] datetime=parts1[0].Split(' ');
			// The log has no year, so the current year is inserted: tokens "Mar", "7", "12:30:05"
			// become "Mar/7/<current year> 12:30:05".
			string dt=datetime[0]+"/"+datetime[1]+"/"+DateTime.Now.Year+" "+datetime[2];
			DateTime dtTemp;
			if (!LoaderSupport.TryDateTime(dt, out dtTemp))
			    return Issues.AddIssue("DateTime", dt, OriginalLogLine);
		    current.DateTime=dtTemp;

		    IPAddress ipAddress;
            if (!IPAddress.TryParse(datetime[3], out ipAddress))
		    {
		        ipAddress = SyviNia.Library.IPHelper.Blank;
		    }
		    current.FirewallIPAddress=ipAddress;
			
			// After "info " is removed, the part is split on ':'. For example, "forward: in:ether1
			// out:ether2" gives ["forward", " in", "ether1 out", "ether2"], so the action is
			// "forward".
			string[] parts2=parts1[1].Replace("info ","").Split(':');
			current.Action=parts2[0];
			if(parts2.Length>=3) {
				// Dropping the last four characters strips the trailing " out" label: "ether1 out"
				// becomes "ether1".
				current.Interfacein=parts2[2].Substring(0,parts2[2].Length-4);
				if(parts2.Length>=4) {
					current.Interfaceout=parts2[3];
				}
			}
			current.SrcMacAddress=parts1[2].Replace("src-mac ","");
			current.Protocol=parts1[3].Replace("proto ","");						
			
			string[] parts3=LoaderSupport.SplitOnFirst(parts1[4].Trim(),"->");
		    IPEndPoint endpoint;
            if(!LoaderSupport.TryParseIPEndPoint(parts3[0], out endpoint))
		    {
		        endpoint = new IPEndPoint(SyviNia.Library.IPHelper.Blank, 0);
            }
			current.SourceIPPort = endpoint;
			// The destination is reset to blank:0 before the check, so a line without "->" does
			// not keep the previous line's destination.
			current.DestinationIPPort=new IPEndPoint(SyviNia.Library.IPHelper.Blank, 0);
			if(parts3.Length>=2) {
                if (!LoaderSupport.TryParseIPEndPoint(parts3[1], out endpoint))
                {
                    endpoint = new IPEndPoint(SyviNia.Library.IPHelper.Blank, 0);
                }

				current.DestinationIPPort = endpoint;
			}						
			
			// Both NAT endpoints start blank and are filled only when a NAT part is present.
			current.NatSourceIPPort=new IPEndPoint(SyviNia.Library.IPHelper.Blank, 0);
			current.NatDestinationIPPort=new IPEndPoint(SyviNia.Library.IPHelper.Blank, 0);
			// When the sixth part starts with "Nat ", the length moves to the seventh part;
			// otherwise the sixth part holds "len N".
			if(parts1[5].Trim().StartsWith("Nat ", StringComparison.OrdinalIgnoreCase)) {
				var nats=LoaderSupport.ExtractKeyValues(parts1[5].Trim(),"->");
				// The pieces at index 1 and 2 are read as the NAT source and destination, after
				// their surrounding bracket is trimmed.
				if(nats.Length>1) {
                    if (!LoaderSupport.TryParseIPEndPoint(nats[1].TrimStart('('), out endpoint))
                    {
                        endpoint = new IPEndPoint(SyviNia.Library.IPHelper.Blank, 0);
                    }
                    current.NatSourceIPPort = endpoint;
					if(nats.Length>2) {
                        if (!LoaderSupport.TryParseIPEndPoint(nats[2].TrimEnd(')'), out endpoint))
                        {
                            endpoint = new IPEndPoint(SyviNia.Library.IPHelper.Blank, 0);
                        }
                        current.NatDestinationIPPort = endpoint;
                    }
                }
                long size;
                // A length that is not a number is stored as 0.
                if (!long.TryParse(parts1[6].Replace("len ", "").Trim(), out size))
                {
                    size = 0;
                }
			    current.Size = size;
			} else {
			    long size;

                if (!long.TryParse(parts1[5].Replace("len ", "").Trim(), out size))
                {
                    size = 0;
                }
			    current.Size = size;
			}
			return true;
		}
	}
}
