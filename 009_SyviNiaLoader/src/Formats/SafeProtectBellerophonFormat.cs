/*
 * Reads Safe Protect Bellerophon text logs, one record per line. Open picks one of five line
 * layouts from the file name and creates one schema object per layout; each Parse call overwrites
 * the fields of the object for that layout and exposes it through Current. The first line after
 * Open is skipped as a header. Open must run before Parse because the mode and the schema objects
 * are set there, and Close releases them again.
 */
using System;
using System.Globalization;
using System.Net;

using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Bellerophon format used by Safe Protect software
	/// </summary>
	[Serializable, FormatInfo("Safe Protect", "Bellerophon", ""), FormatSchema(typeof(BellerophonAppliSchema)), FormatSchema(typeof(BellerophonFiltrageSchema)), FormatSchema(typeof(BellerophonUrlSchema)), FormatSchema(typeof(BellerophonBalayageSchema)), FormatSchema(typeof(BellerophonMaterielSchema))]
	public class SafeProtectBellerophonFormat : TextFormat
	{
		public SafeProtectBellerophonFormat()
		{
		}

		/// <summary>
		/// Case-insensitive substring test, so any name merely containing the text matches, for
		/// example "ip" inside a longer word.
		/// </summary>
		private bool Is(string name, string lookFor)
		{
			return (name.IndexOf(lookFor, StringComparison.InvariantCultureIgnoreCase) != -1);
		}

		/// <summary>
		/// Detection looks only at the file name and never reads the content; any exception is
		/// recorded as an issue and treated as not detected.
		/// </summary>
		public override bool Detect()
		{
			try
			{
				string filename = System.IO.Path.GetFileName(ConnectionString);

				return (ModeByFilename(filename) != BellerophonMode.Unknown);
			}
			catch (Exception ex)
			{
				Issues.Add(new Issue(ex));
				return false;
			}
		}

		public override bool Open()
		{			
			string filename = System.IO.Path.GetFileName(ConnectionString);

			// The mode is chosen once and applies to every line of the file.
			mode = ModeByFilename(filename);
			if (mode == BellerophonMode.Unknown)
			{
				Issues.AddFatal("Unknown log format for '" + filename + "' (Filename must contain 'appli', 'filtrage', 'ip', 'balayage', 'materiel', 'reseau' or 'url')");
				return false;
			}

			// The same schema instances are reused for every line, so an object taken from Current
			// changes when the next line of the same layout is parsed.
			current = null;
			appliCurrent = new BellerophonAppliSchema();
			filtrageCurrent = new BellerophonFiltrageSchema();
			urlCurrent = new BellerophonUrlSchema();
			balayageCurrent = new BellerophonBalayageSchema();
			materielCurrent = new BellerophonMaterielSchema();
            // Re-armed on every Open so the first line of each file is discarded by Parse.
            firstLine = true;
            return base.Open();
		}

		private BellerophonMode ModeByFilename(string name)
		{
			// Now a URL request can have a filename which has '?' so we need to go past it... we go after the ?
			if (name.Contains("?"))
			{
				// Only the text between the first and second '?' is kept, for example
				// "get?appli.log" becomes "appli.log".
				name = name.Split('?')[1];
			}

			// The first matching test wins, so "ip_url.log" yields Filtrage because the "ip" test
			// runs before the "url" test.
			if (Is(name, "appli") || Is(name, "reseau"))
				return BellerophonMode.Appli;
			else if (Is(name, "filtrage") || Is(name, "ip"))
				return BellerophonMode.Filtrage;
			else if (Is(name,"url"))
				return BellerophonMode.Url;
			else if (Is(name, "balayage"))
				return BellerophonMode.Balayage;
			else if (Is(name, "materiel"))
				return BellerophonMode.Materiel;
			else
				return BellerophonMode.Unknown;
		}

		public override void Close()
		{
			base.Close();

			materielCurrent = null;
			balayageCurrent = null;
			urlCurrent = null;
			filtrageCurrent = null;
			appliCurrent = null;
			current = null;
		}

		public override object Current
		{
			get { return current; }
		}

		private object current;
		private BellerophonAppliSchema appliCurrent;
		private BellerophonFiltrageSchema filtrageCurrent;
		private BellerophonUrlSchema urlCurrent;
		private BellerophonBalayageSchema balayageCurrent;
		private BellerophonMaterielSchema materielCurrent;
		private BellerophonMode mode;
		private bool firstLine;

		private DateTime ParseBellerophonDateTime(string date, string time)
		{
			// A date of six space-separated parts is rebuilt from parts 5, 1, 2 and 3, and the
			// time argument is ignored; "Mon Jan 05 10:20:30 CET 2009" becomes "2009-Jan-05
			// 10:20:30". Any other date is parsed with the current culture and the time is added
			// as a TimeSpan.
			string[] bits = date.Split(' ');

			if (bits.Length == 6)
			{
				string result = string.Format("{0}-{1}-{2} {3}", bits[5], bits[1], bits[2], bits[3]);
				return DateTime.ParseExact(result, "yyyy-MMM-dd HH:mm:ss", CultureInfo.InvariantCulture.DateTimeFormat);
			}
			else
			{
				return DateTime.Parse(date) + TimeSpan.Parse(time);
			}
		}

		private long ParseByteSize(string s)
		{
			// If it's empty, stop the madness
			if (s.Length == 0)
				return 0;

			// Type 1 is 15.2 TB
			if (s.IndexOf(' ') > -1)
			{
				string[] bits = s.Split(' ');

				long size = 1;
				// The multiplier depends only on the first letter of the second part,
				// case-insensitive; an unknown letter such as 'B' leaves it at 1.
				char unit = char.ToLower(bits[1][0]);
			
				switch (unit)
				{
					case 'e':
						size = 1024L * 1024 * 1024 * 1024 * 1024 * 1024;
						break;
					case 'p':
						size = 1024L * 1024 * 1024 * 1024 * 1024;
						break;
					case 't':
						size = 1024L * 1024 * 1024 * 1024;
						break;
					case 'g':
						// 1024^3 is 1073741824, which still fits in an int; the larger units start
						// from 1024L so they are computed in long.
						size = 1024 * 1024 * 1024;
						break;
					case 'm':
						size = 1024 * 1024;
						break;
					case 'k':
						size = 1024;
						break;
				}

				// Worked example: "15.2 TB" gives 15.2 * 1024^4 ≈ 16712706209382 bytes.
				// The number is read with the invariant culture, in double precision.
				return (long)(double.Parse(bits[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture) * size);
			}
			else
			{
				long result;
				// Digits with no unit are taken as bytes, and text that does not parse gives 0.
				if (long.TryParse(s, out result))
					return result;
			}

			return 0;
		}

		protected override bool Parse(string line)
		{
            if (firstLine)
            {
                // The header line produces no record.
                firstLine = false;
                return false;
            }

			switch (mode)
			{
				case BellerophonMode.Appli:
					{
						string[] bits = LoaderSupport.ExtractWithMultipartField(line, ";", 4, 7);
						// A line without exactly seven fields is reported through Issues, and that
						// call's result is returned.
						if (bits.Length != 7)
							return Issues.AddFieldCountIssue(7, bits.Length, line);

						appliCurrent.User = bits[0];
						appliCurrent.Action = bits[1];
						appliCurrent.DateTime = ParseBellerophonDateTime(bits[2], bits[3]);
						appliCurrent.Application = bits[4];
						appliCurrent.Operation = bits[5];
						// IPAddress.Parse throws on a malformed address, and nothing in this
						// method catches it.
						appliCurrent.Computer = IPAddress.Parse(bits[6]);

						current = appliCurrent;
					}
					return true;

				case BellerophonMode.Filtrage:
					{
						string[] bits = LoaderSupport.ExtractWithMultipartField(line, ";", 7, 9);
						if (bits.Length != 9)
							return Issues.AddFieldCountIssue(9, bits.Length, line);

						filtrageCurrent.User = bits[0];
						filtrageCurrent.Action = bits[1];
						filtrageCurrent.DateTime = ParseBellerophonDateTime(bits[2], bits[3]);
						// Destination address and port are at 4 and 5, the protocol at 6, the
						// application at 7 and the source address at 8. The source port is set to
						// 0 and Size to 0.
						filtrageCurrent.DestinationIPPort = new IPEndPoint(IPAddress.Parse(bits[4]), int.Parse(bits[5]));
						filtrageCurrent.SourceIPPort = new IPEndPoint(IPAddress.Parse(bits[8]), 0);
						filtrageCurrent.Application = bits[7];
						filtrageCurrent.Protocol = bits[6];
						filtrageCurrent.Size = 0;

						current = filtrageCurrent;
					}
					return true;

				case BellerophonMode.Url:
					{
						string[] bits = LoaderSupport.ExtractWithMultipartField(line, ";", 4, 6);
						if (bits.Length != 6)
							return Issues.AddFieldCountIssue(6, bits.Length, line);

						urlCurrent.User = bits[0];
						urlCurrent.Action = bits[1];
						urlCurrent.DateTime = ParseBellerophonDateTime(bits[2], bits[3]);
						urlCurrent.Site = Library.WebAddress.Parse(bits[4]);
						urlCurrent.Computer = IPAddress.Parse(bits[5]);

						current = urlCurrent;
					}
					return true;

				case BellerophonMode.Balayage:
					{
						// There is no field-count check here, so a line with fewer than ten fields
						// throws IndexOutOfRangeException.
						string[] bits = line.Split(new char[] { ';' });

						balayageCurrent.Host = bits[0];
						balayageCurrent.DateTime = ParseBellerophonDateTime(bits[1], bits[2]);
						balayageCurrent.NameHost = bits[3];
						balayageCurrent.InstallAgent = bits[4];
						balayageCurrent.StateAgent = bits[5];
						balayageCurrent.User = bits[6];
						balayageCurrent.MacAddress = bits[7];
						balayageCurrent.OS = bits[8];
						balayageCurrent.IPAddress = IPAddress.Parse(bits[9]);

						current = balayageCurrent;
					}
					return true;

				case BellerophonMode.Materiel:
					{
						string[] bits = line.Split(new char[] { ';' });

						// Field 0 is not read. bool.Parse accepts "True" or "False" in any letter
						// case and throws on anything else.
						materielCurrent.RemoteControl = bool.Parse(bits[1]);
						materielCurrent.Name = bits[2];
						materielCurrent.IPAddress = IPAddress.Parse(bits[3]);
						materielCurrent.OS = bits[4];
						materielCurrent.Scan = bool.Parse(bits[5]);
						materielCurrent.Virus = bool.Parse(bits[6]);
						materielCurrent.Intrusion = bool.Parse(bits[7]);
						materielCurrent.Trojan = bool.Parse(bits[8]);
						materielCurrent.AgentVersion = bits[9];
						materielCurrent.BiosVersion = bits[10];
						materielCurrent.CPU = bits[11];
						materielCurrent.RAM = ParseByteSize(bits[12]);
						materielCurrent.NetworkDevice = bits[13];
						materielCurrent.DiskCapacity = ParseByteSize(bits[14]);
						materielCurrent.DiskFree = ParseByteSize(bits[15]);
						// An empty disk series gives 0.
						materielCurrent.DiskSeries = (bits[16].Length > 0) ? long.Parse(bits[16]) : 0;
						materielCurrent.FileSystem = bits[17];
						// The line carries no timestamp, so the time of loading is recorded.
						materielCurrent.DateTime = DateTime.Now;

						current = materielCurrent;
					}
					return true;

				default:
					// Reached only when the mode is Unknown; the line is rejected and Current is
					// cleared.
					current = null;
					break;
			}

			return false;
		}

		/// <summary>
		/// Unknown comes first, so it is the default value of the mode field.
		/// </summary>
		private enum BellerophonMode
		{
			Unknown,
			Appli,
			Filtrage,
			Url,
			Balayage,
			Materiel
		}
	}
}
