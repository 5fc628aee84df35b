/*
 * Parses the SmoothWall proxy report layout. A title line and Date:, Source IP: and Ignore filter:
 * headers are mixed with data lines of time, client IP and URL. logDate keeps the date from the
 * latest Date: line and is added to each later line's time, so lines must arrive in file order
 * after Open resets it. Detect needs the exact title as the first line. One record is reused and
 * overwritten for each data line.
 */
using System;
using System.Net;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Schema = SyviNia.Loader.Formats.Schemas.SmoothWallProxySchema;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
	[Serializable, FormatSchema(typeof(Schema)), FormatInfo("SmoothWall", "SmoothWall Proxy Format 2", "-")]
	public class SmoothWallProxyF2 : TextFormat
	{
		#region Fields
		Schema current;
		DateTime logDate = DateTime.MinValue;
		#endregion
		#region Constructors
		public SmoothWallProxyF2() : base() { }
		#endregion
		#region Properties
		public override object Current
		{
			get { return current; }
		}
		#endregion
		#region Methods
		public override bool Open()
		{
			if (!base.Open())
				return false;
			logDate = DateTime.MinValue;
			current = new Schema();

			return true;
		}

		public override bool Detect()
		{
			//try to open the file
			try
			{
				using (StreamReader reader = new StreamReader(LoaderSupport.GetStream(this.ConnectionString)))
				{
					current = new Schema();
					
					string firstLine = reader.ReadLine();

					if (firstLine == "SmoothWall proxy log")
						return true;
					else
						return false;
				}
			}
			catch(Exception e)
			{
				this.Issues.Add(new Issue(e));
				return false;
			}
		}

		/// <summary>
		/// Blank, title and header lines return false without recording an issue; only data lines
		/// reach the split below.
		/// </summary>
		protected override bool Parse(string line)
		{
			// If we've got an empty line.
			if (line == "")
				return false;
			if (line == "SmoothWall proxy log")
				return false;
			if (line.StartsWith("Date:"))
			{
				string datepart = line.Substring(line.IndexOf(": ") + 2);
				// Only a day number and a full month name are read; if that fails, logDate becomes
				// DateTime.MinValue and later times are counted from it.
				if (!TryDateTime(datepart, "dd MMMM", out logDate))
					logDate = DateTime.MinValue;
				return false;
			}
			if (line.StartsWith("Source IP:"))
				return false;

			if (line.StartsWith("Ignore filter:"))
				return false;

			// The split is on single spaces, so a doubled space creates an empty field and a count
			// other than 3, which is reported.
			string[] fields = line.Split(new char[] { ' ' });
			if (fields.Length != 3)
				return Issues.AddFieldCountIssue(3, fields.Length, line);
			// User, method, size, action and reason do not exist in this layout and are reset on
			// every line, so nothing carries over from earlier records.
			current.User = "";

			TimeSpan time;

			// A time of 10:15:02 becomes 10 h 15 min 2 s and is added to logDate.
			if (!TimeSpan.TryParse(fields[0], out time))
				return Issues.AddIssue("TimeSpan", fields[0], line);

			// Set the DateTime - logDate + logTime
			current.DateTime = logDate + time;

			IPAddress sourceIP;

			if (!IPAddress.TryParse(fields[1], out sourceIP))
				return Issues.AddIssue("SourceIP", fields[1], line);
			current.SourceIP = sourceIP;

			current.Site = WebAddress.Parse(fields[2]);
			current.HttpMethod = "";
			current.Size = 0;
			current.Action = "";
			current.Reason = "";
				
						
			return true;	
		}
		#endregion
	}
}
