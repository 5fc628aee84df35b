using System;
using System.Net;

using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// IronPort Traffic Monitor Security device logs. 
	/// </summary>
	[Serializable, FormatInfo("IronPort", "Traffic Monitor Log", ""), FormatSchema(typeof(Schemas.IronPortTrafficMonitorLogSchema))]
	public class IronPortTrafficMonitorLogs : TextFormat
	{
		/// <summary>
		/// The current details of the row from the stream. 
		/// </summary>
		private Schemas.IronPortTrafficMonitorLogSchema current;

		/// <summary>
		/// Creates a new instance of the <see cref="IronPortTrafficMonitorLogs"/> type. 
		/// </summary>
		public IronPortTrafficMonitorLogs()
		{
		}

		#region Properties
		
		/// <summary>
		/// Returns the current position in the stream. 
		/// </summary>
		public override object Current
		{
			get
			{
				return this.current;
			}
		}
		#endregion
		#region Methods
		/// <summary>
		/// Opens the stream. 
		/// </summary>
		/// <returns>
		/// true if the stream was successfully opened; otherwise false.
		/// </returns>
		public override bool Open()
		{
			this.current = new Schemas.IronPortTrafficMonitorLogSchema(); 
			return base.Open();
		}

		/// <summary>
		/// Closes the stream. 
		/// </summary>
		public override void Close()
		{ 
			base.Close();
			this.current = null;
		}

		/// <summary>
		/// Gets whether the input stream is a IronPortTraffic Monitor Log. 
		/// </summary>
		/// <returns>
		/// true if the stream is a IronPort Traffic Monitor Log; otherwise false. 
		/// </returns>
		public override bool Detect()
		{
			try
			{
				using (var reader = new System.IO.StreamReader(this.GetStream()))
				{
					string line; 
					// Because the counter is decremented before the test, at most 19 lines are
					// examined.
					int lines = 20; 

					// check the first 20 lines for mention of an Address operation.
					while ((line = reader.ReadLine()) != null && (lines -= 1) > 0)
					{
						// does the log contain either a firwall or address marker for an action taken. 
						if (line.Contains("Info: Firewall ") || 
							line.Contains("Info: Address "))
							return true;
					}

					return false; 
				}
			}
			catch (Exception ex)
			{
				this.Issues.Add(new Issue(ex));
				return false;
			}
		}

		/// <summary>
		/// Parses a line of text from the Ironport Traffic monitor Log and pushes the state onto the current schema. 
		/// </summary>
		/// <param name="line">The line to parse.</param>
		/// <returns>
		/// True if the line could be parsed; otherwise false.
		/// </returns>
		/// <exception cref="Exception">Unable to parse the IronPort Traffic Monitor Log. </exception>
		protected override bool Parse(string line)
		{
			// The IronPort Traffic Monitor log format is in the form DD MMM YYYY HH:mm:SS: [Info|Warning]: [Firewall|Address] action &&& daemon[pid].
			var fields = line.Split(new string[] { ": " }, 2, StringSplitOptions.None);

			// signal to skip this line. 
			if (fields.Length != 2)
				return false;

			// The timestamp is expected as day name, month, day, time and year separated by
			// spaces; runs of spaces, such as before a single-digit day, count as one separator.
			var timestampSlug = fields[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

			// signal to skip this line. 
			if (timestampSlug.Length < 5)
				return false; 

			// assemble a timestamp from the first 4 parts.
			string timestamp = string.Format("{0}/{1}/{2} {3}", timestampSlug[4], timestampSlug[1], timestampSlug[2], timestampSlug[3]);
			// The parts are reordered to year/month/day time, so "Mon Jan 5 10:00:00 2015" becomes
			// "2015/Jan/5 10:00:00".
			DateTime time;

			// load the timestamp. 
			if (!TryDateTime(timestamp, "yyyy/MMM/d HH:mm:ss", out time))
				return Issues.AddIssue("Date/Time", timestamp, line); 

			this.current.DateTime = time;
			// The log carries no size, so it is always zero.
			this.current.Size = 0;

			// the firewall section is goign to be in different format. 
			if (fields[1].StartsWith("Firewall ", StringComparison.Ordinal))
			{
				// assume the syntax means the log format is in the form:
				// {denied|allowed} from {source ip} to {destination ip}{ ({resolved host})} 
				// Even ported traffic uses the same syntax...
				var firewallFields = fields[1].Split(new string[] { " from ", " to " }, 3, StringSplitOptions.None);

				// skip this line, possibly not identified properly earlier?
				if (firewallFields.Length != 3)
					return false;

				// store the firewall action. 
				current.FirewallAction = firewallFields[0];
				
				// initialize the source ip port with a blank IP and a zero port in 
				// case the format is malformed. 
				current.SourceIPPort = new IPEndPoint(IPHelper.Blank, 0); 
				
				// The source keeps the blank endpoint when the address part does not parse.
				IPEndPoint endpoint;
				if (IPHelper.TryParseEndPoint(firewallFields[1], out endpoint)) 
				{
					// store the source IP. 
					this.current.SourceIPPort = endpoint;
				} 

				// blank hostname for now... (not captured until after)
				current.ResolvedHost = "";

				// search for the first occurance of a ( character. 
				int index = firewallFields[2].IndexOf('(');

				// handle resolved host charcater bits
				if (index > -1)
				{
					// The host is the text between the first '(' and the next ')' in the
					// destination part; a missing ')' makes Substring throw.
					string resolvedHost = firewallFields[2].Substring(index + 1);
					resolvedHost = resolvedHost.Substring(0, resolvedHost.IndexOf(')'));

					// remove the resolved host from the destination component.
					firewallFields[2] = firewallFields[2].Remove(index, resolvedHost.Length + 2).Trim('.');

					// set the resolved host.
					current.ResolvedHost = resolvedHost;
				}

                // initialize the destination with a blank values incase format is invalid. 
                this.current.DestinationIPPort = new IPEndPoint(IPHelper.Blank, 0);

                if (IPHelper.TryParseEndPoint(firewallFields[2], out endpoint))
                {
                    // store the destination ip
                    this.current.DestinationIPPort = endpoint;
                }
                 
				// loaded successfully. 
				return true; 
			}
			else if (fields[1].StartsWith("Address ", StringComparison.Ordinal))
			{
				// remove the Address from the fields 
				fields[1] = fields[1].Substring("Address ".Length);

				// grab the destination from the start of the line. 
				IPAddress destinationIP;

				// The address is the first space-delimited word after "Address "; a line with no
				// space makes IndexOf return -1 and Substring throw.
				if (!IPAddress.TryParse(fields[1].Substring(0, fields[1].IndexOf(' ')), out destinationIP))
				{
					// The destination falls back to the blank address when the word does not
					// parse.
					destinationIP = IPHelper.Blank; 
				}

				// setup the source and destination IP address
				// the ip address aren't parsed out for us, so plug anything in...
				this.current.SourceIPPort = new IPEndPoint(IPHelper.Blank, 0);
				// Address lines carry no ports and no source, so those stay at zero and blank.
				this.current.DestinationIPPort = new IPEndPoint(destinationIP, 0);

				// if there's a host, it's parsed in the section:
				// for host
				this.current.ResolvedHost = fields[1].Substring(fields[1].IndexOf(" for ", StringComparison.Ordinal) + " for ".Length);

				// do we have anymore at the end of the host (indicated by a trailing space).
				this.current.ResolvedHost = this.current.ResolvedHost.Substring(0, this.current.ResolvedHost.IndexOf(' '));

				// down to the end message...
				this.current.FirewallAction = fields[1].Substring(fields[1].IndexOf(") ", StringComparison.Ordinal) + 2);

				// correct the message to have an upper case first character. 
				this.current.FirewallAction = char.ToUpper(this.current.FirewallAction[0]) + this.current.FirewallAction.Substring(1);
				// The action is the text after the first ") ", with its first letter upper-cased.
				return true;
			}
			else
			{
                // not a valid log line, skip it.
                return false;
			}
		}
		#endregion
	}
}
