/*
 * Builds web request records from pairs of tab-separated lines that share the value in their
 * second column. The first line of a pair stores the request side (time, user, client address,
 * method, address, protocol version) in a RecordState held in a dictionary. The next line with the
 * same key adds the response side and fills the single reused schema object returned by Current,
 * and then the key is removed. Open has to run before Parse because it creates both the dictionary
 * and the schema.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// SyviNia log file format for MIMESweeper WebSweeper.
	/// </summary>
	[Serializable]
	[FormatInfo("MIMESweeper", "WebSweeper", "4.0")]
	[FormatSchema(typeof(MIMESweeperWebSweeperSchema))]
	public class MIMESweeperWebSweeper : TextFormat
	{
		/// <summary>
		/// Holds the request-side values from the first line of a pair until the line that
		/// completes it arrives.
		/// </summary>
		class RecordState
		{
			internal DateTime DateTime = DateTime.MinValue;
			internal string User;
			internal IPAddress ClientIp;
			internal string ClientHttpMethod;
			internal string ClientHttpVersion;
			internal WebAddress Site;
		}

		private MIMESweeperWebSweeperSchema current;
		/// <summary>
		/// Holds pending requests keyed by column 1. An entry stays here from its first line until
		/// its matching line is parsed.
		/// </summary>
		private Dictionary<string, RecordState> table;

		/// <summary>
		/// Initializes a new instance of the <see cref="MIMESweeperWebSweeper"/> class.
		/// </summary>
		public MIMESweeperWebSweeper()
		{
		}

		/// <summary>
		/// Gets the current record.
		/// </summary>
		/// <value>The current record.</value>
		public override object Current
		{
			get
			{
				return this.current;
			}
		}

		/// <summary>
		/// Opens this loader instance (opens the file etc.)
		/// </summary>
		/// <returns>True if successful otherwise false</returns>
		public override bool Open()
		{
			this.current = new MIMESweeperWebSweeperSchema();
			this.table = new Dictionary<string,RecordState>();
			return base.Open();
		}

		/// <summary>
		/// Closes the currently open log file (cleans up etc.)
		/// </summary>
		public override void Close()
		{
			base.Close();
			this.current = null;
			this.table = null;
		}

		/// <summary>
		/// Determines whether this class can correctly parse the log file.
		/// </summary>
		/// <returns>True if the log file matches this format.</returns>
		public override bool Detect()
		{
			try
			{
				// The file is accepted when its first line splits on tabs into exactly six
				// columns.
				using (StreamReader sr = new StreamReader(this.GetStream()))
					return sr.ReadLine().Split('\t').Length == 6;
			}
			catch (Exception e)
			{
				Issues.Add(new Issue(e));
				return false;
			}
		}

		/// <summary>
		/// Applies customised parsing to the supplied log line.
		/// </summary>
		/// <param name="line">The log line.</param>
		protected override bool Parse(string line)
		{
			string[] fields = LoaderSupport.ExtractStrings(line, "\t");

			// Column 1 pairs the request line with its response line. Whether the key is already
			// present decides which half this line is.
			string key = fields[1];
			if (!this.table.ContainsKey(key))
			{
				RecordState r = new RecordState();
				this.table.Add(key, r);

				// A request that contains tabs spills into extra columns. Columns from 5 onward
				// are appended to column 4, without the tabs, up to the first one that ends in a
				// quote.
				if (fields.Length > 6)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append(fields[4]);
					for (int i = 5; i < fields.Length; i++)
					{
						sb.Append(fields[i]);
						if (fields[i].EndsWith(@"""", StringComparison.Ordinal))
						{
							fields[4] = sb.ToString();
							break;
						}
					}
				}


				DateTime dt;
				if (!DateTime.TryParse(fields[0], out dt))
					return this.Issues.AddIssue("DateTime", fields[0], line);
				this.table[key].DateTime = dt;
				this.table[key].User = fields[2];

				IPAddress ip;
				if (!IPAddress.TryParse(fields[3], out ip))
					return this.Issues.AddIssue("Client IP", fields[3], line);
				this.table[key].ClientIp = ip;

				string[] requestfields = fields[4].Split(' ');

				if (requestfields.Length > 3)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append(requestfields[1]).Append(" ");
					for (int i = 2; i < requestfields.Length; i++)
					{
						if (requestfields[i].EndsWith(@"""", StringComparison.Ordinal))
						{
							requestfields[2] = requestfields[i];
							break;
						}
						sb.Append(requestfields[i]).Append(" ");
					}
					requestfields[1] = sb.ToString().Trim();
				}
				if (requestfields.Length > 1)
				{
					this.table[key].ClientHttpMethod = requestfields[0].TrimStart('"');

					// An address that cannot be parsed is retried with an "invalid:" prefix.
					// WebAddress.Invalid is the fallback when both attempts fail.
					WebAddress wa;
					if (!WebAddress.TryParse(requestfields[1], out wa))
						if (!WebAddress.TryParse("invalid:" + requestfields[1], out wa))
							wa = WebAddress.Invalid;
					this.table[key].Site = wa;

					if (requestfields.Length > 2)
						this.table[key].ClientHttpVersion = requestfields[2].TrimEnd('"');
					else
						this.table[key].ClientHttpVersion = "-";
				}
				else
				{
					// With no space in the request text, method and version become "-" and the
					// site becomes invalid.
					this.table[key].ClientHttpMethod = "-";
					this.table[key].ClientHttpVersion = "-";
					this.table[key].Site = WebAddress.Invalid;
				}
			}
			else
			{
				this.current.DateTime = this.table[key].DateTime;
				this.current.User = this.table[key].User;
				this.current.ClientIp = this.table[key].ClientIp;
				this.current.ClientHttpMethod = this.table[key].ClientHttpMethod;
				this.current.ClientHttpVersion = this.table[key].ClientHttpVersion;
				this.current.Site = this.table[key].Site;

				// Response text such as "HTTP/1.0 200 OK" gives version "HTTP/1.0", status 200 and
				// message "OK". Every word after the code is joined back into the message.
				string[] responsefields = fields[4].Trim('"').Split(' ');

				this.current.ResponseHttpVersion = responsefields[0];

				int statusCode;
				if (!int.TryParse(responsefields[1], out statusCode))
					return this.Issues.AddIssue("Response Status Code", responsefields[1], line);
				this.current.ResponseStatusCode = statusCode;

				string statusReason = string.Empty;
				for (int i = 2; i < responsefields.Length; i++)
					statusReason += responsefields[i] + " ";
				this.current.ResponseStatusMessage = statusReason.Trim();

				long size;
				// A size of "?" is stored as 0, while any other non-number is reported as an
				// issue.
				if (fields[5] == "?")
					size = 0;
				else
					if (!long.TryParse(fields[5], out size))
						return this.Issues.AddIssue("Size", fields[5], line);
				this.current.Size = size;
				this.current.TimeOffset = TimeSpan.Zero;

				// The key is removed so that a later line reusing it starts a new pair.
				this.table.Remove(key);
				return true;
			}
			// Reached only after storing the first half of a pair, so no record is produced for
			// that line.
			return false;
		}
	}
}
