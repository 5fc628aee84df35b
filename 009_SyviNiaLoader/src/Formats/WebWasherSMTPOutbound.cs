/*
 * Reads WebWasher SMTP outbound logs whose column layout comes from header lines. Outside a
 * multi-recipient run, any line not starting with '[' is taken as a header. Its names are mapped
 * to positions and their count becomes the expected field count, so a header must come before the
 * data it describes. Data lines are cleaned, checked against that count and read by column name
 * through GetField. A comma-separated recipient list makes Parse emit one record per recipient
 * over successive calls, driven by MultiHits and the recipients list.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using System.Windows.Forms;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

#region Format
namespace SyviNia.Loader.Formats
{
	#region WebWasherOutbound
	[Serializable]
	[FormatInfo("WebWasher", "SMTP Outbound", "5.3.0")]
	[FormatSchema(typeof(WebWasherSMTPOutboundSchema))]
	public class WebWasherSMTPOutbound : TextFormat
	{
		#region Local Variables
		private WebWasherSMTPOutboundSchema current;

		private List<String> recipients;
		/// <summary>
		/// Maps each column name to its index in the most recent header; a repeated name keeps its
		/// last index.
		/// </summary>
		private Dictionary<string, int> fieldPositions;
		/// <summary>
		/// Column count of the last header; every data line must clean down to exactly this many
		/// fields.
		/// </summary>
		private int requiredFieldCount;
		#endregion

		#region Constructors
		public WebWasherSMTPOutbound() : base()
		{
		}
		#endregion

		public override object Current { get { return current; } }

		public override bool Detect()
		{
			try
			{
				using (StreamReader sr = new StreamReader(GetStream()))
					return sr.ReadLine().Contains("msg_size");
			}
			catch (Exception ex)
			{
				Issues.Add(new Issue(ex));
				return false;
			}
		}

		#region Format Functions
		public override bool Open()
		{
            current = new WebWasherSMTPOutboundSchema();
			recipients = new List<String>();
			fieldPositions = new Dictionary<string, int>();
			return base.Open();
		}
		public override void Close()
		{
			base.Close();
			fieldPositions = null;
			recipients = null;
			current = null;
		}

		private string GetField(string[] fields, string name)
		{
			// A column absent from the header reads as "", which the callers turn into a default
			// value.
			return fieldPositions.ContainsKey(name) ? fields[fieldPositions[name]] : "";
		}


		private void GetFieldOffsets(string line)
		{
			// Leading and trailing '#' are trimmed before splitting, so "#time_stamp src_ip" maps
			// time_stamp to 0 and src_ip to 1.
			string[] fields = LoaderSupport.ExtractQuotes(line.Trim(new[] {'#'}), " ");
			fieldPositions.Clear();
			for (int i = 0; i < fields.Length; i++)
				fieldPositions[fields[i]] = i;
			requiredFieldCount = fields.Length;
		}

		protected override bool Parse(string line)
		{
			if (!MultiHits)
			{
				if (!line.StartsWith("[", StringComparison.Ordinal))
				{
					GetFieldOffsets(line);
					return false;
				}

				var parts = LoaderSupport.ExtractQuotes(line, " ");
				string[] cleanparts = new string[parts.Length];
				int index = 0;
				for (int i = 0; i < parts.Length; i++)
				{
					// A token that starts with '+' or '-' and ends with ']' is dropped. Later
					// tokens shift left one place and the array is resized to the kept count, so
					// 10 tokens with one such token give 9.
					if (parts[i].StartsWith("+", StringComparison.Ordinal) || parts[i].StartsWith("-", StringComparison.Ordinal))
					{
						if (parts[i].EndsWith("]", StringComparison.Ordinal))
						{
							Array.Copy(parts, i + 1, cleanparts, index, cleanparts.Length - (i + 1));
							continue;
						}
					}
					cleanparts[index++] = parts[i];
				}
				Array.Resize(ref cleanparts, index);


				// On a mismatch with the header's column count, the result of AddFieldCountIssue
				// is returned.
				if (cleanparts.Length != requiredFieldCount)
					return Issues.AddFieldCountIssue(requiredFieldCount, cleanparts.Length, line);

				DateTime dt;
				// The bracketed time_stamp is split at its first ':' into a date, parsed with
				// UserDateTimeFormat, and a time of day.
				string[] dts = GetField(cleanparts, "time_stamp").Trim(new[] {'[', ']'}).Split(new[] {':'}, 2);
				if (!LoaderSupport.TryDateTime(dts[0], UserDateTimeFormat, out dt))
					return Issues.AddIssue("Date", dts[0], line);
				TimeSpan ts;
				if (!TimeSpan.TryParse(dts[1], out ts))
					return Issues.AddIssue("Time", dts[1], line);
				current.DateTime = dt + ts;
				IPAddress srcip;
				// An absent or empty src_ip column becomes IPHelper.Blank; only non-empty text
				// that fails to parse raises an issue. Status code and size follow the same rule,
				// with 0 as the default.
				string srcipstr = GetField(cleanparts, "src_ip");
				if (srcipstr == "")
				    srcip = IPHelper.Blank;
				else if (!IPAddress.TryParse(srcipstr, out srcip))
					return Issues.AddIssue("Source IP", GetField(cleanparts, "src_ip"), line);
				current.SourceIP = srcip;
				current.Sender = GetField(cleanparts, "sender");
				// A comma list is stored and MultiHits set, and the block below emits the first
				// recipient in this same call. For "a,b,c" this call gives a and the next two
				// calls give b and c. The list is empty here because data lines are only parsed
				// while MultiHits is clear.
				if (GetField(cleanparts, "recipients").Contains(","))
				{
					recipients.AddRange(GetField(cleanparts, "recipients").Split(new[] {','}));
					MultiHits = true;
				}
				else
				{
					current.Recipient = GetField(cleanparts, "recipients");
				}
                int status;
				string statusstr = GetField(cleanparts, "status_code");
                if (statusstr == "")
                    status = 0;
                else if (!int.TryParse(statusstr, out status))
                    return Issues.AddIssue("Status Code", GetField(cleanparts, "status_code"), line);
				current.StatusCode = status;
				var sizestr = GetField(cleanparts, "msg_size");
				long size;
                if (sizestr == "")
                    size = 0;
				else if (!long.TryParse(sizestr, out size))
					return Issues.AddIssue("Size", GetField(cleanparts, "msg_size"), line);
				current.Size = size;
                // Received is DateTime.MinValue when the column is empty or has no ':' between
                // date and time.
                if ((GetField(cleanparts, "time_stamp_received") == ""))
                    current.Received = DateTime.MinValue;
                else
                {
                    dts = GetField(cleanparts, "time_stamp_received").Trim(new[] { '[', ']' }).Split(new[] { ':' }, 2);
                    if (dts.Length == 2)
                    {
                        if (!LoaderSupport.TryDateTime(dts[0], UserDateTimeFormat, out dt))
                            return Issues.AddIssue("Date", dts[0], line);
                        if (!TimeSpan.TryParse(dts[1], out ts))
                            return Issues.AddIssue("Time", dts[1], line);
                        current.Received = dt + ts;
                    }
                    else
                        current.Received = DateTime.MinValue;
                }
				current.ID = GetField(cleanparts, "msg_id");
				current.NextProxyName = GetField(cleanparts, "next_proxy_name");
				current.Policy = GetField(cleanparts, "policy");
			}
			// Reached right after a multi-recipient line and on each later call while MultiHits is
			// set. Those later calls skip parsing, so the line text is ignored and all other
			// fields keep the values from the original line.
			if (MultiHits)
			{
				current.Recipient = recipients[0];
				recipients.RemoveAt(0);
				if (recipients.Count == 0)
					MultiHits = false;
				return true;
			}
			return true;
		}
		#endregion
	}
	#endregion
}
#endregion
