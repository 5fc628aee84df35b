using System;
using System.IO;
using System.Net.Mime;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	#region Syslog reader 

	/// <summary>
	/// This format reads Squid-style lines wrapped in a syslog prefix.
	/// </summary>
	[Serializable]
	[FormatInfo("Astaro", "Astaro Native Syslog", "-")]
	[FormatSchema(typeof(AstaroNativeSyslogSchema))]
	public class AstaroSyslog : SquidNativeLogFormat
	{
		public AstaroSyslog()
		{
		}

		/// <summary>
		/// The base class opens the source first. Only after that is the record template replaced
		/// with the Astaro schema.
		/// </summary>
		public override bool Open()
		{
			if (!base.Open())
			{
				return false;
			}
			current = new AstaroNativeSyslogSchema();
			return true;
		}

		// We don't really want to read any astaro log, we should specify it has to be native.

		public override bool Detect()
		{
			try
			{
				// Detection looks only at the first line. An empty file makes temp null, so the
				// call throws, the error is logged as an issue, and the result is false.
				using (StreamReader reader = new StreamReader(LoaderSupport.GetStream(ConnectionString)))
				{
					string temp = reader.ReadLine();


					// A line with "id=" key/value pairs is left for another Astaro format.
					if (temp.Contains("id="))
					{
						return false;
					}

					if (LoaderSupport.ExtractStrings(temp, "]: ").Length == 2)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
			}
			catch (Exception ex)
			{				
				Issues.Add(new Issue(ex));
				
				return false; 
			}			
		}

		// Override the parse quick to verify the basic things
		// The issue here is TZ is encoded in a non standard way, we want to remove the time offset
		// this should hopefully be done by the time we drop in to the parse function

		protected override bool Parse(string line)
		{
			string[] temp = LoaderSupport.ExtractStrings(line, "]: ");

			// If it's not a valid log entry, something is wrong.

			if (temp.Length == 2)
			{
				return base.Parse(temp[1]);
			}
			else
			{
				// A line that does not split into exactly two parts is recorded as an unsupported
				// line.
				return Issues.AddUnsupportedLogLineIssue(line);
			}									
		}	
	}

	#endregion Astaro Syslog
}
