using System;
using System.Net;

using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// JBoss server log format. 
    /// </summary>
	[Serializable, FormatInfo("JBoss", "JBoss Common Log Format", "-"), FormatSchema(typeof(Schemas.JBossCommonLogFormatSchema))]
    public class JBossCommonLogFormat: TextFormat
    {
		/// <summary>
		/// The current JBoss schema
		/// </summary>
		protected Schemas.JBossCommonLogFormatSchema current;

        /// <summary>
        /// Creates a new instance of the <see cref="JBossCommonLogFormat"/> type. 
        /// </summary>
        public JBossCommonLogFormat()
        {
        }

        #region Properties
        /// <summary>
        /// Gets the JBoss Common Log Format schema for the current position. 
        /// </summary>
        public override object Current
        {
            get
            {
                return current;
            }
        }

        #endregion
        #region Methods
        /// <summary>
        /// Opens the <see cref="JBossCommonLogFormat"/> log file. 
        /// </summary>
        /// <returns>True if the file was successfully opened; otherwise false.</returns>
        public override bool Open()
        {
            current = new Schemas.JBossCommonLogFormatSchema();
            return base.Open();
        }

        /// <summary>
        /// Closes the <see cref="JBossCommonLogFormat"/> log file. 
        /// </summary>
		public override void Close()
		{
			base.Close();
			current = null;
		}

        /// <summary>
        /// Returns true if the <see cref="JBossCommonLogFormat"/> is detected. 
        /// </summary>
        /// <returns>True if the JBoss Common Log Format is detected; otherwise false.</returns>
        public override bool Detect()
		{
			try
			{
				using (var reader = new System.IO.StreamReader(this.GetStream()))
				{
					// read the first line
					current = new Schemas.JBossCommonLogFormatSchema();

					// Detection succeeds only when the first line parses, and Parse fills the
					// schema created here.
					return this.Parse(reader.ReadLine());
				}
			}
			catch (Exception ex)
			{
				this.Issues.Add(new Issue(ex));
				return false;
			}
		}

        /// <summary>
        /// Parses a line of text from the log file using the JBoss Common Log Format and pushes the state onto the current schema. 
        /// </summary>
        /// <param name="line">A line of text to parse.</param>
        /// <returns>True if the line could be parsed; False if othewrise handled; Otherwise an exception is thrown.</returns>
        /// <exception cref="Exception">Unable to parse the JBoss Common Log Format log line.</exception>
        protected override bool Parse(string line)
        {
			try
			{
				// extract the components of the log based on the index of the first
				// [ and the index of the first ]. 
				int index = line.IndexOf('[');
				int index2 = line.IndexOf(']');

				// The first '[' separates address and user from the bracketed time; a line without
				// brackets makes Substring throw, which is caught below and the line is rejected.
				String addressPortion = line.Substring(0, index);
				String timePortion = line.Substring(index + 1, index2 - index - 1);
				String logPortion = line.Substring(index2 + 1);

				// extract IP & user parts. 
				string[] components = addressPortion.Split(new char[] { ' ' }, 2);
				IPAddress ip;

				// no IP Address matched, use something null and non offensive across platforms. 
				if (!IPAddress.TryParse(components[0], out ip))
				{
					this.Issues.AddInfo("No IP Found, defaulting to 0.0.0.0.", line);
					// Lines without a parseable client address are kept with the any-address
					// instead of being rejected.
					ip = System.Net.IPAddress.Any;
				}

				// store the components of the log. 
				current.SourceIP = ip;

				// remove the - 
				string user = components[1].Trim().Trim('-').Trim();

				// After the trims above, user can no longer be "-" or " ", so this test has no
				// further effect.
				if (user == "-" || user == " ")
					user = "";

				// store the user value. 
				current.User = user;

				// allow for different datetimes to be stored.
				components = timePortion.Split(' ');

				// some instances can cause the datetime component to lack a space. 
				// in this instance we can search for the last occurance of a space and split it. 
				if (components.Length == 2)
				{
					DateTime time;
					if (!TryDateTime(components[0], "dd/MMM/yyyy':'HH:mm:ss", out time))
					{
						return this.Issues.AddIssue("DateTime", components[0], line);
					}

					// With two parts the timezone is ignored, so "10/Oct/2000:13:55:36 -0700"
					// parses as the local time shown.
					current.DateTime = time;
				}
				else if (components.Length == 6)
				{
                    // only parse the time, not the timezone info. 
					var index3 = timePortion.LastIndexOf(' ');
                    // With six parts the last space separates the timezone, which is dropped
                    // before a general date parse.
                    string timepart = timePortion.Substring(0, index3); 

				    DateTime time;
                    if (!TryDateTime(timepart, out time)) 
                    {
                        return this.Issues.AddIssue("DateTime", timepart, line); 
                    }

                    current.DateTime = time; 
				}
				else
				{
					this.Issues.AddInfo("Time/Date not found.", line);
					return false;
				}


               
                // store the index of " in the logportion
                index = logPortion.IndexOf(" \"", System.StringComparison.Ordinal); // charcter set requirements dictate this is always present in this form.

                // store the index of " in the logportion
                index2 = logPortion.LastIndexOf("\" ", StringComparison.Ordinal);

                // indicates a log with an empty http components such as the method. 
                if (index2 == index + 2)
                {
                    // index2 == index + 2 means the quoted request is empty, as in "" 200 512.
                    current.HttpMethod = "";
                    current.Site = WebAddress.Invalid;
                    current.HttpVersion = "";

                    // just grab the status and length...
					components = (logPortion.Substring(index2 + 2).Split(' '));

                    // Weblogic logs have a variable amount of empty spaces in the log format, remvoe
                    // any blank entries. 
                    components = LoaderSupport.RemoveBlanks(components);
              
                    // allow for weird -'s in the log
                    int statusCode;
	
					// A "-" status or size is read as 0.
					string status = components[0];

					if (status == "-") 
						status = "0";

					if (!int.TryParse(status, out statusCode))
						return this.Issues.AddIssue("Status Code", status, line); 

					current.StatusCode = statusCode;

					status = components[1];

					// allow for weird -'s in the log
					if (status == "-") 
						status = "0";

					long size;

					if (!long.TryParse(status, out size)) 
						return this.Issues.AddIssue("Size", status, line); 

					current.Size = size;
                }
                else if (index != -1) // indicates a proper CLF. 
                {
					// The length passed is the request length, so the text stops just before the
					// closing quote.
					string addCompQuery = logPortion.Substring(index + 2, index2 - index - 2);
					string statCompLen = logPortion.Substring(index2 + 2);

					// Split the components into the method, site and version
                    components = addCompQuery.Split(' '); // need another split since <site> is 2nd and can include query. Can't escape em?

                    current.HttpMethod = components[0];
                    // Parse, unlike TryParse elsewhere, throws on a bad address, and the catch
                    // below rejects the line.
                    current.Site = WebAddress.Parse(components[1]);
                    current.HttpVersion = ""; 

                    // HTTP/0.9 style requests have no version, leaving it empty.
                    if (components.Length == 3) 
                        current.HttpVersion = components[2].Trim('"');

                    components = statCompLen.Split(' ');
                    components = LoaderSupport.RemoveBlanks(components);

                    // allow for weird -'s in the log
					int statusCode;

					string status = components[0];

					if (status == "-") 
						status = "0";

                    if (!int.TryParse(status, out statusCode))
                        return this.Issues.AddIssue("Status code", status, line); 

					current.StatusCode = statusCode;

					status = components[1];

					// allow for weird -'s in the log
					if (status == "-") 
						status = "0";

					long size;

					if (!long.TryParse(status, out size)) 
						return this.Issues.AddIssue("Size", status, line); 

					current.Size = size;
                }
                else
                {
                    // this is an edge case where the file uses spaces instead of " <url>", so we have: <action> <length> <location>, so we can fake the timestamp 
                    // and everything else to fit the format. 
					components = logPortion.Split(' ');

					// Weblogic logs have a variable amount of empty spaces in the log format, remvoe
					// any blank entries. 
					components = LoaderSupport.RemoveBlanks(components);

                    Issues.AddInfo("HTTP Method not found.", line); 

                    current.HttpMethod = "-";
                    // Without a quoted request the first word is read as the site and the next two
                    // as status and size.
                    current.Site = WebAddress.Parse(components[0]);

                    Issues.AddInfo("HTTP Version not found.", line);

					current.HttpVersion = "";

					int statusCode;

					string status = components[1];

					if (status == "-") 
						status = "0";

					if (!int.TryParse(status, out statusCode))
						return this.Issues.AddIssue("Status Code", status, line); 

					current.StatusCode = statusCode;

					status = components[2];

					// allow for weird -'s in the log
					if (status == "-") 
						status = "0";

					long size;

					if (!long.TryParse(status, out size)) 
						return this.Issues.AddIssue("Size", status, line); 

					current.Size = size;
                }

                return true;
            }
            catch (Exception ex)
            {
				this.Issues.Add(new Issue(ex, line));
                return false;
            }
        }


        #endregion
    }
}
