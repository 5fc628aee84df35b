/*
 * Reads Microsoft IIS NCSA-style text logs, where each line is split on ", " into seven positional
 * fields that are copied into one reused MSIISNCSASchema exposed through Current. Open creates the
 * schema before calling base.Open, and Close clears it after base.Close. Detect reads only the
 * first line of GetStream and accepts the log when its field count equals the schema's Count.
 * Parse refills the same schema for each line. A rejected field returns the result of the Issues
 * call, and the later fields keep the previous line's values.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Net;
using System.Xml.Serialization;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>MS IIS NCSA Format loader.</summary>
	[Serializable]
	[FormatInfo("Microsoft IIS","IIS NCSA",""), FormatSchema(typeof(MSIISNCSASchema))]
	public class MSIISNCSAFormat : TextFormat
	{
		/// <summary>
		/// Single record reused for every line. It is replaced by Open and Detect, and set to null
		/// by Close.
		/// </summary>
		private MSIISNCSASchema current;
		/// <summary>Creates a new instance of MSIISNCSAFormat class.</summary>
		public MSIISNCSAFormat():base()
		{
		}
		/// <summary>Gets the current data.</summary>
		/// <value></value>
		public override object Current
		{
			get
			{
				return current;
			}
		}
		/// <summary>Opens the log.</summary>
		/// <returns></returns>
		public override bool Open()
		{
			current = new MSIISNCSASchema();
			return base.Open();
		}
		/// <summary>Closes the log.</summary>
		public override void Close()
		{
			base.Close ();
			current = null;
		}
		/// <summary>Detects the log format.</summary>
		/// <returns></returns>
		public override bool Detect()
		{
			try
			{
				using(StreamReader sr = new StreamReader(GetStream()))
				{				
					// A null first line or a stream error ends in the catch, so the failure is
					// recorded as an Issue instead of propagating.
					string[] fields = LoaderSupport.ExtractStrings(sr.ReadLine().Trim(),", ");
					current = new MSIISNCSASchema();
					return (fields.Length == current.Count());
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
			string[] fields = LoaderSupport.ExtractStrings(line.Trim(),", ");
			if (fields.Length != current.Count())
				return Issues.AddFieldCountIssue (current.Count(), fields.Length, line);

			current.RHostName = fields[0];
			current.User = fields[1];
			// fields[3] holds the time and, after a space, an optional second part. For example,
			// "2004-01-02" and "10:00:00 +100" give the date string "2004-01-02 10:00:00", and
			// "+100" goes to ConvertMilliToTimeSpan.
			string[] timeFields = fields[3].Split(' ');
			DateTime dt;
			string dateTime = fields[2] + " " + timeFields[0];
			if(!TryDateTime(dateTime, out dt))
				return Issues.AddIssue ("DateTime",dateTime, line);
			current.DateTime = dt;
			if(timeFields.Length > 1)
				current.TimeOffset = LoaderSupport.ConvertMilliToTimeSpan(timeFields[1]);
			// The defaults are reset on every line because the schema is reused. Without them, a
			// request field holding only a method would keep the previous line's address and
			// version.
			current.HttpMethod = "-";
			current.Site = WebAddress.Invalid;
			current.HttpVersion = "-";
			// The request is split on spaces into method, address and version. For example, "GET
			// /a.htm HTTP/1.0" gives GET, the parsed "/a.htm" and HTTP/1.0.
			string[] httpFields = fields[4].Split(' ');
			if(httpFields.Length > 0)
			{
				current.HttpMethod = httpFields[0];
				if(httpFields.Length > 1)
				{
					current.Site = WebAddress.Parse(httpFields[1]);
					if(httpFields.Length > 2)
						current.HttpVersion = httpFields[2];
				}
			}
			int val;
			// Status must be a 32-bit integer and size a 64-bit one; otherwise the line is
			// reported and Parse stops here.
			if (!Int32.TryParse (fields [5], out val))
				return Issues.AddIssue ("Status Code", fields [5], line);
			current.StatusCode = val;

			long val2;
			if (!Int64.TryParse (fields [6], out val2))
				return Issues.AddIssue ("Size", fields [6], line);
			current.Size = val2;

			return true;
		}
	}
}
