/*
 * Reads IIS Native log lines, whose fields are separated by a comma and a space, into an
 * MSIISNativeSchema entry. Detect and Parse both compare the field count with the schema's Count()
 * and accept exactly that many fields or one more; the extra field carries the request parameters.
 * One current entry is reused and overwritten line after line, so Open or Detect must create it
 * before Parse runs.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
   /// <summary>
    /// Formatter class for converting from the Microsoft IIS log format.
    /// There are two IIS log formats, NCSA and IIS Native.
	/// This class provides functionality for converting from IIS Native.
    /// </summary>
    [FormatInfoAttribute("Microsoft IIS", "IIS Native", "")]
    [FormatSchema(typeof(MSIISNativeSchema))]
    [Serializable]
    public class MSIISNativeFormat : TextFormat
	{
        /// <summary>
        /// Aggregation object for storing the current IIS entry.
        /// </summary>
        private MSIISNativeSchema current;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="MSIISNativeFormat"/> class.
		/// </summary>
		public MSIISNativeFormat()
		{
			
		}

        public override object Current
        {
            get { return current; }
        }

		public override bool Open()
        {
			// Parse reads current.Count() on every line, so the entry must exist before the first
			// line is parsed.
			current = new MSIISNativeSchema();
			return base.Open();
		}

        public override void Close()
        {
            base.Close();
            current = null;
        }

		/// <summary>
		/// Detects the log file format.
		/// </summary>
		/// <returns>True if the supplied log file is IIS Native.</returns>
		public override bool Detect()
		{
			try
			{
				using( StreamReader sr = new StreamReader(GetStream()) )
				{
					// On an empty stream ReadLine returns null and Trim throws; the catch below
					// turns that into an issue and a false result.
					string[] values = LoaderSupport.ExtractStrings(sr.ReadLine().Trim(), ", ");
					
					current = new MSIISNativeSchema();
					// Accepts the same two field counts that Parse allows.
					return values.Length == current.Count()
                        || values.Length == current.Count() + 1;
				}
			}
			catch( Exception ex )
			{
				Issues.Add(new Issue(ex));
				return false;
			}
		}

		protected override bool Parse( string line )
		{
			string[] values = LoaderSupport.ExtractStrings(line.Trim(), ", ");
            // Count() + 1 is the length of a line that also carries the parameters field at index
            // 14.
            int nonHeaderLineRowIndex = current.Count() + 1;
			if ( values.Length != current.Count() && values.Length != nonHeaderLineRowIndex)
			{
				return Issues.AddFieldCountIssue(current.Count(), values.Length, line);
			}
			
			IPAddress tempIP;
			if( !IPAddress.TryParse(values[0], out tempIP) )
			{
				return Issues.AddIssue("Client IP", values[0], line);
			}
			current.ClientIP = tempIP;
			current.User = values[1];
			
            DateTime tempDateTime;
            if( !this.TryDateTime(values[2] + " " + values[3], out tempDateTime) )
            {
                return Issues.AddIssue("DateTime", values[2] + " " + values[3], line);
            }
			current.DateTime = tempDateTime;
			
			current.Service = values[4];
			current.Machine = values[5];
			string serverIP = values[6];
			// A server IP of "-" is stored as IPAddress.Any; any other text must parse as an
			// address, or the line is rejected.
			tempIP = IPAddress.Any;
			if( serverIP != "-" )
			{
				if( !IPAddress.TryParse(values[6], out tempIP) )
				{
					return Issues.AddIssue("Server IP", values[6], line);
				}
			}
			current.ServerIP = tempIP;
			
			long tempWH;
			if( !long.TryParse(values[7], out tempWH) )
			{
				return Issues.AddIssue("Process Time", values[7], line);
			}
			// Process time is read as milliseconds: one millisecond is 10,000 ticks, so 250 gives
			// 2,500,000 ticks, a quarter second.
			current.ProcessTime = new TimeSpan(tempWH * 10000);
			
			if( !long.TryParse(values[8], out tempWH) )
			{
				return Issues.AddIssue("Bytes Received", values[8], line);
			}
			current.BytesReceived = tempWH;
			
			if( !long.TryParse(values[9], out tempWH) )
			{
				return Issues.AddIssue("Bytes Sent", values[9], line);
			}
			current.BytesSent = tempWH;
			
			int tempWH2;
			if( !int.TryParse(values[10], out tempWH2) )
			{
				return Issues.AddIssue("Status Code", values[10], line);
			}
			current.StatusCode = tempWH2;
			
			if( !long.TryParse(values[11], out tempWH) )
			{
				return Issues.AddIssue("Win32 Status", values[11], line);
			}
			current.Win32Status = tempWH;
			
			current.HttpMethod = values[12];
			current.Site = WebAddress.Parse(values[13]);
			// Parameters is reset to "-" on every line because current is reused; only a line with
			// the extra field sets it, with trailing commas trimmed.
			current.Parameters = "-";
            if (values.Length == current.Count() + 1)
            {
                current.Parameters = values[14].TrimEnd(',');
            }
			// Size is the sum of the bytes received and sent parsed above.
			current.Size = current.BytesReceived + current.BytesSent;
			
			return true;
		}
	}
}
