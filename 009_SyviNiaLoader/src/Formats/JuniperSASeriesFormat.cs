/*
 * Reads Juniper SA Series text logs whose sections are separated by " - ", and turns web-request
 * lines and TUN-VPN connect and close lines into records. Parse first reduces either of two line
 * layouts, six or four sections, to a date, source IP, user, realm, roles, node and operation
 * text, then branches on how the operation text starts. Web requests fill one reused web schema.
 * VPN connects are held per source IP in cacheVPN until a close line for that IP completes them or
 * a later connect from that IP hands them out. Open must run before Parse, because it creates the
 * cache and the web schema.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip;

using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
	[Serializable]
	[FormatInfo("Juniper", "SA Series", "")]
	[FormatSchema(typeof(Schemas.JuniperSASeriesWebSchema))]
	[FormatSchema(typeof(Schemas.JuniperSASeriesVPNSessionSchema))]
	public class JuniperSASeriesFormat : TextFormat
	{
		/// <summary>
		/// Reused for every web-request line rather than allocated per line.
		/// </summary>
		private Schemas.JuniperSASeriesWebSchema currentWeb;

		/// <summary>
		/// Set to null at the start of each Parse and left pointing at the record the line
		/// produced, if any.
		/// </summary>
		private object current;
		
		/// <summary>
		/// Keyed by source IP. Every line whose id is not an IP address uses IPHelper.Blank as its
		/// key, so all such lines share one entry.
		/// </summary>
		private Dictionary<IPAddress, Schemas.JuniperSASeriesVPNSessionSchema> cacheVPN;

		public JuniperSASeriesFormat()
		{
		}

		public override object Current
		{
			get { return current; }
		}

		public override bool Open()
		{
			current = null;

			currentWeb = new Schemas.JuniperSASeriesWebSchema();
			cacheVPN = new Dictionary<IPAddress, Schemas.JuniperSASeriesVPNSessionSchema>();

			return base.Open();
		}

		public override void Close()
		{
			base.Close();

			cacheVPN = null;
			currentWeb = null;
			current = null;
		}

		public override bool Detect()
		{
			try
			{
				// Only the first line is examined. On an empty stream ReadLine gives null, the
				// StartsWith call throws, and the catch below records the exception and returns
				// false.
				using (StreamReader sr = new StreamReader(GetStream()))
				{
					string line = sr.ReadLine();
						
					if (line.StartsWith("id=", StringComparison.Ordinal))
					{
						return false;
					}
					// Syslog formats
					if (line.Contains("RT_FLOW: ") ||
						line.Contains(" RT_FLOW ") ||
						line.Contains(" [junos@") ||
						line.Contains(" IKE Phase-1: "))
					{
						return false;
					}
					// JuniperSA separates the sections of a line with " - "
					return (line.Contains(" - "));
				}
			}
			catch (Exception ex)
			{
				Issues.Add(new Issue(ex));
				return false;
			}
		}

		protected override bool Parse(string line)
		{
			const int dateTimeValue = 0;
			const int idValue = 1;
			const int userMapValue = 2;
			const int closedOperationValue = 5;

			current = null;
			// Assuming this is a correct log line, lets break it up into its logical sections.
			string[] lineSections = line.Split(new string[] { " - " }, 6, StringSplitOptions.None);
			IPAddress sourceIP = IPHelper.Blank;
			DateTime dateTime = DateTime.MinValue;
			string dateTimeStr = "", id = "", user = "", realm = "", node = "", operation = "", userRoleStr = "";

			// In the six-section layout the sections are the id in brackets, the user map, the
			// date, the node and the operation. Section 0 is not read. The date section must start
			// with a digit.
			if (lineSections.Length == 6)
			{
				if (!Char.IsDigit(lineSections[3][0]))
				{
					return false;
				}

				dateTimeStr = lineSections[3];
				id = lineSections[idValue].Trim(new char[] { '[', ']' });
				// The user is the text before the first '('. For "user1(Users)[Staff, Admin]" this
				// gives "user1"; with no '(' the whole section is the user.
				user = lineSections[userMapValue].IndexOf('(') >= 0 ? lineSections[userMapValue].Substring(0, lineSections[userMapValue].IndexOf('(')) : lineSections[userMapValue];
				ExtractRealmAndRoles(lineSections[userMapValue], ref realm, ref userRoleStr);
				node = lineSections[4];
				operation = lineSections[closedOperationValue];
				if (!TryDateTime(dateTimeStr, "yyyy/MM/dd HH:mm:ss", out dateTime))
				{
					return false;
				}
			}
			else if (lineSections.Length == 4)
			{
				if (!Char.IsDigit(lineSections[dateTimeValue][0]))
				{
					return false;
				}

				dateTimeStr = lineSections[dateTimeValue];
				// Splitting on the first space separates a bracketed id from the user. A single
				// token counts as the id if it starts with '[' and as the user otherwise.
				string[] userMaps = lineSections[userMapValue].Split(new char[] { ' ' }, 2);
				if (userMaps.Length == 2)
				{
					id = userMaps[0].Trim(new char[] { '[', ']' });
					user = userMaps[1].IndexOf('(') >= 0 ? userMaps[1].Substring(0, userMaps[1].IndexOf('(')) : userMaps[1];
				}
				else if (userMaps[0].StartsWith("[", StringComparison.Ordinal))
				{
					id = userMaps[0].Trim(new char[] { '[', ']' });
					user = "";
				}
				else
				{
					id = "";
					user = userMaps[0];
				}
				ExtractRealmAndRoles(lineSections[userMapValue], ref realm, ref userRoleStr);
				node = lineSections[1];
				operation = lineSections[3];
				if (!TryDateTime(dateTimeStr, "yyyy-MM-dd HH:mm:ss", out dateTime))
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			// "Staff, Admin" becomes ["Staff", "Admin"]. Empty entries are dropped and each role
			// is trimmed.
			string[] userRoleSplit = userRoleStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < userRoleSplit.Length; ++i)
			{
				userRoleSplit[i] = userRoleSplit[i].Trim();
			}


			// The bracketed id carries the source IP address. Any id that is not an address falls
			// back to IPHelper.Blank.
			if (!IPAddress.TryParse(id, out sourceIP))
			{
				sourceIP = IPHelper.Blank;
			}

			if (operation.StartsWith("WebRequest completed, ", StringComparison.Ordinal))
			{
				// Extract their request user name, the site URL, byte requests, byte outputs, etc
				string[] webTokens = operation.Split(new char[] { ' ' });

				// Expected tokens are "WebRequest", "completed,", the method, "to", the URL, two
				// further tokens, then key=value pairs from index 7, optionally ending with "in N
				// seconds".
				if (webTokens.Length < 8 || webTokens[3] != "to")
				{
					return false;
				}
				currentWeb.DateTime = dateTime;
				currentWeb.User = user;
				currentWeb.SourceIP = sourceIP;
				currentWeb.Realm = realm;
				currentWeb.Node = node;
				currentWeb.UserRoles = userRoleSplit;

				int intValue;
				long longValue;
				WebAddress wa;
				if (!WebAddress.TryParse(webTokens[4], out wa))
				{
					// An unparseable URL is parsed again with an "invalid:" prefix instead of
					// rejecting the line.
					wa = WebAddress.Parse("invalid:" + webTokens[4]);
				}
				currentWeb.Site = wa;
				currentWeb.HttpMethod = webTokens[2];
				currentWeb.SourceIP = sourceIP;
				// The loop stops at the first token without '=', and keys other than result, sent
				// and received are ignored. A value that does not parse becomes 0.
				for (int i = 7; i < webTokens.Length && webTokens[i].Contains("="); ++i)
				{
					string[] webParams = webTokens[i].Split(new char[] { '=' }, 2);
					switch (webParams[0])
					{
						case "result":
							if (!int.TryParse(webParams[1], out intValue))
							{
								intValue = 0;
							}
							currentWeb.HttpResultCode = intValue;
							break;
						case "sent":
							if (!long.TryParse(webParams[1], out longValue))
							{
								longValue = 0;
							}
							currentWeb.BytesSent = longValue;
							break;
						case "received":
							if (!long.TryParse(webParams[1], out longValue))
							{
								longValue = 0;
							}
							currentWeb.BytesReceived = longValue;
							break;
					}
				}
				// For example, sent=200 and received=1800 give a Size of 2000.
				currentWeb.Size = currentWeb.BytesSent + currentWeb.BytesReceived;
				// A line ending in "in 3 seconds" gets a Duration of 3 seconds, and a non-numeric
				// count gives zero.
				if (webTokens[webTokens.Length - 1] == "seconds" && webTokens[webTokens.Length - 3] == "in")
				{
					if (!int.TryParse(webTokens[webTokens.Length - 2], out intValue))
					{
						intValue = 0;
					}
					currentWeb.Duration = new TimeSpan(intValue * TimeSpan.TicksPerSecond);
				}

				current = currentWeb;
				return true;
			}
			else if (operation.StartsWith("Connected to TUN-VPN", StringComparison.Ordinal))
			{
				// A connection is kept until it is closed; a new connection from the same source returns the previous one.
				string[] vpnTokens = operation.Split(new char[] { ' ' });
				// A connect line yields a record only when an earlier, unclosed session from the
				// same source IP is handed out. The first connect from an IP returns false, and
				// current stays null.
				bool returnedOnceUsed = false;

				// Act on the current VPN
				if (cacheVPN.ContainsKey(sourceIP))
				{
					returnedOnceUsed = true;
					current = cacheVPN[sourceIP];
					// The handed-out session is removed, and the new session then takes its place
					// under the same key.
					cacheVPN.Remove(sourceIP);
				}
				Schemas.JuniperSASeriesVPNSessionSchema vpnSessionSchema = new Schemas.JuniperSASeriesVPNSessionSchema();
				vpnSessionSchema.DateTime = dateTime;
				vpnSessionSchema.User = user;
				vpnSessionSchema.UserRoles = userRoleSplit;
				vpnSessionSchema.Realm = realm;
				vpnSessionSchema.Node = node;
				vpnSessionSchema.SourceIP = sourceIP;
				// The port comes from the fifth token; a missing or non-numeric one gives 0.
				int port;
				vpnSessionSchema.Port = vpnTokens.Length >= 5 && int.TryParse(vpnTokens[4], out port) ? port : 0;
				cacheVPN[sourceIP] = vpnSessionSchema;
				return returnedOnceUsed;
			}
			else if (operation.StartsWith("Closed connection to TUN-VPN", StringComparison.Ordinal))
			{
				string[] vpnTokens = operation.Split(new char[] { ' ' });

				// Exactly 23 tokens are required, so that the fixed positions used below hold the
				// duration in seconds (7), bytes read (10), chunks read (14), bytes written (17)
				// and chunks written (21).
				if (vpnTokens.Length != 23)
				{
					return false;
				}
				Schemas.JuniperSASeriesVPNSessionSchema currentVPN;
				if (cacheVPN.ContainsKey(sourceIP))
				{
					currentVPN = cacheVPN[sourceIP];
					cacheVPN.Remove(sourceIP);
				}
				else
				{
					// With no cached connect for this IP, the session is built from the close line
					// alone, taking its port from token 5 instead of the connect line's token 4.
					currentVPN = new Schemas.JuniperSASeriesVPNSessionSchema();
					currentVPN.DateTime = dateTime;
					currentVPN.User = user;
					currentVPN.UserRoles = userRoleSplit;
					currentVPN.Realm = realm;
					currentVPN.Node = node;
					currentVPN.SourceIP = sourceIP;
					int port;
					currentVPN.Port = vpnTokens.Length >= 6 && int.TryParse(vpnTokens[5], out port) ? port : 0;
				}

				long valueParsed;
				if (!long.TryParse(vpnTokens[7], out valueParsed))
				{
					valueParsed = 0;
				}
				currentVPN.Duration = new TimeSpan(valueParsed * TimeSpan.TicksPerSecond);
				if (!long.TryParse(vpnTokens[10], out valueParsed))
				{
					valueParsed = 0;
				}
				currentVPN.BytesRead = valueParsed;
				if (!long.TryParse(vpnTokens[14], out valueParsed))
				{
					valueParsed = 0;
				}
				currentVPN.ChunksRead = valueParsed;
				if (!long.TryParse(vpnTokens[17], out valueParsed))
				{
					valueParsed = 0;
				}
				currentVPN.BytesWritten = valueParsed;
				if (!long.TryParse(vpnTokens[21], out valueParsed))
				{
					valueParsed = 0;
				}
				currentVPN.ChunksWritten = valueParsed;
				// Size adds bytes read and bytes written, and TotalChunks adds the two chunk
				// counts in the same way, e.g. 10 read plus 4 written gives 14.
				currentVPN.Size = currentVPN.BytesRead + currentVPN.BytesWritten;
				currentVPN.TotalChunks = currentVPN.ChunksRead + currentVPN.ChunksWritten;
				current = currentVPN;
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Works on the user-map section. The realm is the text after the first '(', and the roles
		/// are the text after the next '[' up to ']'. For "user1(Users)[Staff, Admin]" the realm
		/// becomes "Users" and the roles "Staff, Admin". Without '(' both stay empty, and without
		/// '[' the roles stay empty.
		/// </summary>
		private void ExtractRealmAndRoles(string p, ref string realm, ref string userRoleStr)
		{
			realm = "";
			userRoleStr = "";
			const int possibilityMissingRealm = -1;
			int startPosition;
			
			if ((startPosition = p.IndexOf('(')) == possibilityMissingRealm)
			{
				return;
			}
			realm = p.Substring(startPosition + 1);
			if ((startPosition = realm.IndexOf('[')) == possibilityMissingRealm)
			{
				return;
			}
			userRoleStr = realm.Substring(startPosition + 1);
			if (userRoleStr.Contains("]"))
			{
				userRoleStr = userRoleStr.Substring(0, userRoleStr.IndexOf(']'));
			}
			if (realm.Contains(")"))
			{
				realm = realm.Substring(0, realm.IndexOf(')'));
			}
		}
	}
}
