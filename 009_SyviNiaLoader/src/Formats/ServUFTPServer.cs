using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {

	/// <summary>A parser bringing Serv-U logs to SyviNia.</summary>
	[Serializable]
	[FormatInfoAttribute("Serv-U", "FTP Server", "1.0")]
	[FormatSchema(typeof(ServUSchema))]
	public class ServUFTPServer : TextFormat {
		/// <summary>
		/// Open sessions keyed by the parenthesised session id, e.g. "(000003)"; entries are added
		/// on "Connected" and dropped on "Closing".
		/// </summary>
		Dictionary<string, FTPState> table;
		protected ServUSchema current;

		public ServUFTPServer() {

		}
		/// <summary>Gets the current item for the extraction. Extract it.</summary>		
		public override object Current {
			get {
				return current;
			}
		}

		public override bool Open() {
			current = new ServUSchema();
			table = new Dictionary<string, FTPState>();
			return base.Open();
		}
		public override void Close() {
			base.Close();
			current = null;
			table = null;
		}

		public override bool Detect() {
			try {
				using (StreamReader sr = new StreamReader(GetStream())) {
					string line = sr.ReadLine().ToString();
					return (line.StartsWith("[", StringComparison.Ordinal));
				}
			} catch (Exception e) {
				Issues.Add(new Issue(e));
				return false;
			}
		}

		/// <summary>
		/// Dispatches on the seventh field; only "Sent" and "Received" produce a record, and every
		/// other recognised line only updates session state.
		/// </summary>
		protected override bool Parse(string line) {
			string[] lvals = LoaderSupport.ExtractStrings(line, " ");
			string bit = lvals[6];

			// Syntax of line
			//[01/Mar/2007:13:56:26] (000003) Connected to 192.168.0.1 on port 21 from 192.168.0.112 port 54780
			//[DateTime] (SessionID) Connected to ConnectionAddress on port ConnectionPort from LocalAddress port LocalPort
			//[17/Jun/2008:00:00:34] (001792) IP-Name: localhost[localhost]
			//[17/Jun/2008:00:00:34] (001792) User "ftp"
			//[01/Mar/2007:13:57:32] (000003) Sent File /data/images/dove.jpg (331.6 Kb) in 4 secs (83.00 Kb/sec) \/Incoming\dove.jpg
			//[DateTime] (SessionID) {Direction} File PathFile (Size) [optional: in Duration secs ((avgSpeed)]  [optional: filePath\filename]
			//[07/Jul/2008:12:37:45] (000001) Received file /Incoming/db.pl.gz (238.8 Kb) in 30 secs (7809b/sec) \/Incoming\db.pl.gz

			switch (bit) {

				#region General Bits
				case "Connected":
					FTPState te = new FTPState();
					// A repeated "Connected" for a live session keeps the existing entry and
					// overwrites its fields.
					if (table.ContainsKey(lvals[5]) == false) {
						table.Add(lvals[5], te);
					}
					LoaderSupport.TryDateTime(lvals[2] + " " + lvals[3], UserDateTimeFormat, "ddMMMyy HH:mm:ss", out table[lvals[5]].DateTime);
					if (!IPAddress.TryParse(lvals[8], out table[lvals[5]].ServerAddress)) {
						return Issues.AddIssue("ConnectionAddress", lvals[8], line);
					}
					if (!IPAddress.TryParse(lvals[11].TrimEnd(new char[] { ')' }).TrimEnd(new char[] { ',' }), out table[lvals[5]].LocalAddress)) {
						return Issues.AddIssue("LocalAddress", lvals[11], line);
					}
					// The local port is optional; when the "port" word is missing the port is
					// stored as 0.
					if ((lvals.Length >= 14) && (lvals[12] == "port")) {
						if (!int.TryParse(lvals[13].TrimEnd(new char[] { ')' }).TrimEnd(new char[] { ',' }), out table[lvals[5]].LocalPort)) {
							return Issues.AddIssue("LocalPort", lvals[13], line);
						}
					} else {
						table[lvals[5]].LocalPort = 0; // no port entry... "port 36916)"
					}
					break;
				case "IP-Name:":
					// IP-Name, User and ANONYMOUS lines index the table directly, so a session id
					// with no prior "Connected" line throws a KeyNotFoundException.
					table[lvals[5]].ServerName = lvals[7];
					break;
				case "User":
					table[lvals[5]].User = lvals[7].Trim(new char[] { '"' });
					//[DateTime] (SessionID) User "UserName"
					break;
				case "ANONYMOUS":
					table[lvals[5]].User = lvals[6];
					//[10/May/2007:12:46:37] (000894) ANONYMOUS user logged in
					//[DateTime] (SessionID) ANONYMOUS user logged in
					break;
				#endregion

				#region File transfer
				case "Sent":
					// Re-splits the line so that a file path containing spaces stays one field;
					// fields 8 to 15 are treated as the multipart range.
					lvals = LoaderSupport.ExtractWithMultipartField(line, " ", 8, 15);
					return InitialiseCurrent(lvals, line);
				case "Received":
					lvals = LoaderSupport.ExtractWithMultipartField(line, " ", 8, 15);
					return InitialiseCurrent(lvals, line);
				#endregion

				case "Closing":
					table.Remove(lvals[5]);
					break;

				default:
					//Ignore
					break;
			}

			return false;
		}

		/// <summary>Fills out all the information of the current parser instance (accessible as .Current) from a set of single-format strings.</summary>
		/// <param name="fields">A formal set of strings extracted from the full line verbatim, and split into fields.</param>
		/// <returns>A logical value indicating if all fields passed format tests successfully.</returns>
		private bool InitialiseCurrent(string[] fields, string line) {
			table[fields[5]].Direction = fields[6];

			string filePath = fields[8].Trim(new char[] { '"' });
			// One trailing backslash is dropped so that Path.GetFileName returns the name, not an
			// empty string.
			if (filePath.EndsWith("\\", StringComparison.Ordinal)) {
				filePath = filePath.Substring(0, filePath.Length - 1);
			}

			current.User = table[fields[5]].User;
			current.DateTime = table[fields[5]].DateTime;
			current.Direction = table[fields[5]].Direction;
			current.Filename = Path.GetFileName(filePath);
			current.FilePath = Path.GetDirectoryName(filePath);
			current.LocalAddress = table[fields[5]].LocalAddress;
			current.LocalPort = table[fields[5]].LocalPort;
			current.PathFile = filePath;
			current.ServerAddress = table[fields[5]].ServerAddress;
			// A session that never logged an IP-Name line reports "-" as the server name.
			if (table[fields[5]].ServerName == null) {
				current.ServerName = "-";
			} else {
				current.ServerName = table[fields[5]].ServerName;
			}

			long size;
			if (fields[13] == "-") {
				size = 0;
			} else if (!long.TryParse(fields[13].Replace("\u00A0", ""), out size)) { // \u00A0 = &nbsp;
				return Issues.AddIssue("Size", fields[13], line);
			}
			current.Size = size;

			return true;
		}
	

		/// <summary>A set of bits required to track active sessions</summary>
		class FTPState {
			internal DateTime DateTime;
			internal string User;
			internal IPAddress ServerAddress;
			internal IPAddress LocalAddress;
			internal int LocalPort;
			internal string ServerName;
			internal string Direction;
		}
	}
}
