using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>MS Internet Connection Firewall (ICF) Format loader.</summary>
	[Serializable]
	[FormatInfo("Microsoft ICF","Internet Connection Firewall (ICF)","1.0"), FormatSchema(typeof(ICF1Schema))]
	public class MSInternetConnectionFirewall :TextFormat
	{
		/// <summary>Holds current data object.</summary>
		private ICF1Schema current;

		/// <summary>
		/// Creates new instance of MSInternetConnectionFirewall class.
		/// </summary>
		public MSInternetConnectionFirewall():base()
		{
			
		}

		/// <value>Gets the current data.</value>
		public override object Current
		{
			get
			{
				return current;
			}
		}
		/// <summary>Opens the log.</summary>
		public override bool Open()
		{
			current = new ICF1Schema();
			return base.Open ();
		}
		/// <summary>Closes the log.</summary>
		public override void Close()
		{
			base.Close ();
			current = null;
		}
		/// <summary>Determines if loader can handle specified log stream.</summary>
		/// <returns>True if dected else false.</returns>
		public override bool Detect()
		{
			try
			{
				using(StreamReader sr = new StreamReader(GetStream()))
				{
					
					if (sr.ReadLine().Equals("#Verson: 1.0"))
						if (sr.ReadLine().Equals("#Software: Microsoft Internet Connection Firewall"))
							return true;
						else
							return false;
					else
						return false;
				}
			}
			catch(Exception ex)
			{
				Issues.Add(new Issue(ex));
				return false;
			}
		}
		/// <summary>Parses the specified log line.</summary>
		/// <param name="line">log line.</param>
		/// <returns></returns>
		protected override bool Parse(string line)
		{
			// Lines shorter than 20 characters and lines starting with "#" are skipped without
			// recording an issue.
			if (line.Length < 20)
			{
				return false;
			}
			if (line.StartsWith("#", StringComparison.Ordinal))
			{
				return false;
			}
			string[] words = line.Split(' ');
			// At least 16 fields are required. Extra fields are ignored.
			if (words.Length < 16) {
				return Issues.AddFieldCountIssue (16,words.Length,line);
			}
			return ICF1SchemaPopulate(words, line);
		}

		/// <summary>
		/// Populate the ICF1Schema from the specified fields
		/// </summary>
		/// <param name="fields">string[] of the various fields</param>
		/// <param name="line">log line.</param>
		/// <returns></returns>
		protected bool ICF1SchemaPopulate(string[] fields, string line)
		{
			// dateTime
			current.DateTime = DateTime.MinValue;
			// date time if supplied.
		    if ((!fields[0].StartsWith("-", StringComparison.Ordinal))&& (!fields[1].StartsWith("-", StringComparison.Ordinal)))
			{
			    DateTime t;
		    	// The date and time are parsed only when both are present, otherwise the record
		    	// keeps DateTime.MinValue.
		    	if (!TryDateTime(fields[0] + " " + fields[1],"yyyy-MM-dd HH:mm:ss",out t))
					return Issues.AddIssue ("DateTime", fields[0] + " " + fields[1], line);
		
		    	current.DateTime = t;
		    }
			// set action.
			current.Action = fields[2];
			// set Protocol
			current.Protocol = fields[3];
			// set source IP
			var sourceIp  = System.Net.IPAddress.Any;
			// A "-" IP means any address and a "-" port means 0. Any other value must parse, or
			// the line is rejected.
			if ((fields[4] != "-") && (!IPAddress.TryParse(fields[4], out sourceIp)))
				return Issues.AddIssue ("Source IP", fields[4], line);
		
			var integer = 0;
			if ((fields[6] != "-") && (!int.TryParse((fields[6]), out integer)))
				return Issues.AddIssue ("Source Port", fields[6], line);
		
			current.SourceIPPort = new IPEndPoint(sourceIp, integer);

			// set destination IP
			var destinationIp = System.Net.IPAddress.Any;
			// The destination IP comes from field 5 but its port from field 7, because both IPs
			// come before both ports.
			if ((fields[5] != "-") && (!IPAddress.TryParse(fields[5], out destinationIp)))
				return Issues.AddIssue ("Destination IP", fields[5], line);
		
			integer = 0;
			if ((fields[7] != "-") && (!int.TryParse((fields[7]), out integer)))
				return Issues.AddIssue ("Destination Port", fields[7], line);
		
			current.DestinationIPPort = new IPEndPoint(destinationIp, integer);

			// set size
			long _tmp = 0;
			if ((fields[8] != "-") && (!long.TryParse((fields[8]), out _tmp)))
				return Issues.AddIssue ("Size", fields[8], line);
		
			current.Size = _tmp;
			// set TCP flags
			current.TCPflags = fields[9];
			// set TCP syn
			_tmp = 0;
			if ((fields[10] != "-") && (!long.TryParse((fields[10]), out _tmp)))
				return Issues.AddIssue ("TCP syn", fields[10], line);
		
			current.TCPsyn = _tmp;
			// set TCP ack
			_tmp = 0;
			if ((fields[11] != "-") && (!long.TryParse((fields[11]), out _tmp)))
				return Issues.AddIssue ("TCP ack", fields[11], line);
		
			current.TCPack = _tmp;
			// set TCP win
			_tmp = 0;
			if ((fields[12] != "-") && (!long.TryParse((fields[12]), out _tmp)))
				return Issues.AddIssue ("TCP win", fields[12], line);
		
			current.TCPwin = _tmp;
			// set ICMP Code
			integer = 0;
			// ICMP code is field 14 and ICMP type is field 13, so the assignments run in reverse
			// field order.
			if ((fields[14] != "-") && (!int.TryParse(fields[14], out integer)))
				return Issues.AddIssue ("ICMP Code", fields[14], line);
		
			current.ICMPcode = integer;
			// set ICMP type
			integer = 0;
			if ((fields[13] != "-") && (!int.TryParse((fields[13]), out integer)))
				return Issues.AddIssue ("ICMP Type", fields[13], line);
		
			current.ICMPtype = integer;
			// set Info.
			current.Info = fields[15];
			return true;
		}
	}
}
