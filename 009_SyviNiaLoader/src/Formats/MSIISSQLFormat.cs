/*
 * Converts rows that the SQLFormat base delivers as object arrays into one reused MSIISSQLSchema.
 * Open creates the schema and Close drops it. Detect accepts any source. Parse first turns every
 * column into text, reports the total text length through SetBytesUsed, and then checks the count
 * against the schema. Finally it fills the schema positionally, stopping with an Issue at the
 * first number, date or address that does not parse.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Xml.Serialization;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>MS IIS SQL Format loader.</summary>
	[Serializable]
	[FormatInfo("Microsoft IIS","IIS SQL",""), FormatSchema(typeof(MSIISSQLSchema))]
	public class MSIISSQLFormat : SQLFormat
	{
		private MSIISSQLSchema current;
		/// <summary>
		/// Text form of the latest row, rebuilt from scratch on each Parse call.
		/// </summary>
		private string[] fields;
		/// <summary>Creates a new instance of MSIISSQLFormat class.</summary>
		public MSIISSQLFormat():base()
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
			current = new MSIISSQLSchema();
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
			// No content check is made, so this loader claims every source offered to it.
			return true;
		}
		/// <summary>Parses the specified list of fields.</summary>
		/// <param name="rawFields">List of fields.</param>
		/// <returns></returns>
		protected override bool Parse (object[] rawFields)
		{
			long bytes = 0;
			int n;

			fields = new string[rawFields.Length];
			for(int i = 0; i < rawFields.Length; i++)
			{
				// Null columns become "-". For numeric positions this makes TryParse fail, so the
				// row is reported as an issue instead of throwing on a null.
				if(rawFields[i] == null)
					fields[i] = "-";
				else
				if((rawFields[i].GetType() == typeof(long)) && (Reader.GetName(i) == "ServerIP"))
				{
					// A long in the ServerIP column is treated as a 32-bit value in network byte
					// order. It is swapped to host order on little-endian machines, then widened
					// through uint so the IPAddress(long) constructor gets a non-negative value.
					uint tm = (uint)IPAddress.NetworkToHostOrder((int)(long)rawFields[i]);
					fields[i] = new IPAddress((long)tm).ToString();
				}
				else
					fields[i] = rawFields[i].ToString();
				// The byte count is the sum of the text lengths, not of stored sizes. For example,
				// fields of length 9, 1 and 19 give 29.
				bytes += fields[i].Length;
			}
			SetBytesUsed(bytes);

			// The count is checked only after SetBytesUsed, so rejected rows still report their
			// size.
			if(current.Count() != fields.Length)
				return Issues.AddFieldCountIssue (current.Count (), fields.Length);

			current.ClientHost = fields[0];
			current.User = fields[1];
			// Convert to Date object
			DateTime dt;
			if(!LoaderSupport.TryDateTime(fields[2], UserDateTimeFormat, out dt))
				return Issues.AddIssue ("DateTime", fields[2]);
			current.DateTime = dt;
			current.Service = fields[3];
			current.Machine = fields[4];
			IPAddress tmpAddr;
			if(!IPAddress.TryParse (fields[5], out tmpAddr))
				return Issues.AddIssue ("Server IP", fields[5]);
			current.ServerIP = tmpAddr;
			if(!Int32.TryParse(fields[6],out n))
				return Issues.AddIssue ("Process Time", fields[6]);
			// For example, 250 ms becomes 250 * 10000 = 2,500,000 ticks.
			current.ProcessTime = new TimeSpan(n * 10000L); // Milliseconds so convert to ticks (1/10,000)
			if(!Int32.TryParse(fields[7],out n))
				return Issues.AddIssue ("Bytes Received",fields[7]);
			current.BytesReceived = n;
			if(!Int32.TryParse(fields[8],out n))
				return Issues.AddIssue ("Bytes Sent",fields[8]);
			current.BytesSent = n;
			if(!Int32.TryParse(fields[9],out n))
				return Issues.AddIssue ("Status Code",fields[9]);
			current.StatusCode = n;
			long n64;
			if(!Int64.TryParse(fields[10], out n64))
				return Issues.AddIssue ("Win32 Status",fields[10]);
			current.Win32Status = n64;
			current.Operation = fields[11];
			current.Site = WebAddress.Parse(fields[12]);
			current.Parameters = fields[13];
			// For example, 300 bytes received and 1200 sent give a Size of 1500.
			current.Size = current.BytesReceived + current.BytesSent;
			return true;
		}
	}
}
