using System;
using System.IO;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Summary description for SquidN2H2LogFormat.
	/// </summary>
	[Serializable, FormatSchema(typeof(Schemas.SquidN2H2LogSchema)), FormatInfo("Squid Proxy", "Squid N2H2 Log", "-")]
	public class SquidN2H2LogFormat : SquidNativeLogFormat
	{
		#region Methods
		public override bool Open()
		{
			if (!base.Open())
				return false;
			current = new Schemas.SquidN2H2LogSchema();
			return true;
		}

		public override bool Detect()
		{
			//try to open the file
			try
			{
				using (StreamReader reader = new StreamReader(LoaderSupport.GetStream(this.ConnectionString)))
				{
					current = new Schemas.SquidN2H2LogSchema();

					// Detection parses the first line with the full N2H2 rules, so the first line
					// has to be a valid record.
					return Parse(reader.ReadLine());
				}
			}
			catch (Exception ex)
			{
				this.Issues.Add(new Issue(ex));
				return false;
			}
		}

		protected override bool Parse(string line)
		{
			// The first space separates the process id from the rest; the rest is then cut at its
			// last space before the Squid parser sees it.
			string[] pidtime = line.Split(new char[] { ' ' }, 2);
			if (pidtime.Length < 2)
				return base.Parse(line);

			// With no space left in the remainder, pos is -1 and the line goes to the Squid parser as is.
			int pos = pidtime[1].LastIndexOf(" ");
			if (pos < 0)
				return base.Parse(line);
			string newline = pidtime[1].Substring(0, pos);

			((Schemas.SquidN2H2LogSchema)current).Pid = pidtime[0];

			// Parse squidLog.
			return base.Parse(newline);
		}
		#endregion
	}
}
