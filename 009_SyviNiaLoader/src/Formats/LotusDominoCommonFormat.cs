/*
 * Parses Lotus Domino common web log lines, split by LoaderSupport.ÜberExtract, into one reused
 * LotusDominoCommonSchema record; lines with exactly twelve fields also fill the extended fields.
 * Detect reads only the first line of the stream into a fresh record and accepts the file if that
 * line parses. Any exception inside Parse becomes an issue, and the line is rejected.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[Serializable]
	[FormatInfo("Lotus Domino", "Lotus Domino Common Log", "-")]
	[FormatSchema(typeof(LotusDominoCommonSchema))]
	public class LotusDominoCommonFormat : TextFormat
	{
		#region Constructor

		public LotusDominoCommonFormat()
		{
		}
		#endregion

		#region Properties

		public override object Current
		{
			get
			{
				return current;
			}
		}
		protected LotusDominoCommonSchema current;
		#endregion

		#region Control Override

		public override bool Open()
		{
			current = new LotusDominoCommonSchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}

		#endregion

		#region Detect

		public override bool Detect()
		{
			try
			{
				// The using block disposes the reader, and with it the stream from GetStream,
				// before Detect returns.
				using (StreamReader sr = new StreamReader(GetStream()))
				{
					current = new LotusDominoCommonSchema();
					return (Parse(sr.ReadLine()));
				}
			}
			catch (Exception e)
			{
				Issues.Add(new Issue(e));
				return false;
			}
		}
		#endregion

		#region Parse

		protected override bool Parse(string line)
		{
			try
			{
				string[] fields = LoaderSupport.ÜberExtract(line, " ");

				if (fields.Length < 7)
					Issues.AddFieldCountIssue(7, fields.Length, line);

				IPAddress ip;
				if (!IPAddress.TryParse(fields[0], out ip))
					return Issues.AddIssue("Source", fields[0], line);
				current.SourceIP = ip;

				// WWW 1.0
				current.Computer = fields[1];
				current.User = fields[2];

				// WWW 2.0
				// TimeZone is being ignored because no parsing method available
				string temp = fields[3].Substring(0, fields[3].IndexOf(' '));
				DateTime dt;
				if (!TryDateTime(temp, "dd/MMM/yyyy':'HH:mm:ss", out dt))
					return Issues.AddIssue("DateTime", temp, line);
				current.DateTime = dt;

				temp = fields[4];
				string[] request = temp.Split(' ');
				// The request must have exactly three space-separated parts, for example "GET
				// /index.html HTTP/1.0".
				if (request.Length != 3)
					return Issues.AddIssue("HTTp Method, Site, HTTP version", temp, line);

				current.HttpMethod = request[0];
				current.Site = WebAddress.Parse(request[1]);
				current.HttpVersion = request[2];			

				temp = fields[5];
				// A "-" status or size is stored as 0 rather than reported.
				if (temp == "-")
					temp = "0";

				int status;
				if (!int.TryParse(temp, out status))
					return Issues.AddIssue("Status Code", temp, line);
				current.StatusCode = status;

				temp = fields[6];
				if (temp == "-")
					temp = "0";

				long bytes;
				if (!long.TryParse(temp, out bytes))
					return Issues.AddIssue("Size", temp, line);
				current.Size = bytes;

				// The record is reused between lines, so the extended fields are reset here;
				// otherwise a short line would keep the values of the previous twelve-field line.
				current.Site2 = WebAddress.Invalid;
				current.Agent = "";
				current.Number = 0;
				current.WT_FPC = "";
				current.NotesDatabaseFile = "";

				// WWW 2.5
				if (fields.Length == 12)
				{
					current.Site2 = WebAddress.Parse(fields[7]);
					current.Agent = fields[8];
					if (!long.TryParse(fields[9], out bytes))
						return Issues.AddIssue("Number", fields[9], line);
					current.Number = bytes;
					current.WT_FPC = fields[10];
					current.NotesDatabaseFile = fields[11];
				}

				return true;
			}
			catch (Exception e)
			{
				Issues.Add(new Issue(e, line));
				return false;
			}
		}
		#endregion

	}
}
