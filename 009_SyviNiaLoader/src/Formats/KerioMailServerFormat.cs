/*
 * Turns Kerio mail server log lines into one record per message recipient. Before the first ", "
 * comes a bracketed timestamp, and the queue ID is the third ": "-separated piece; after it comes
 * a list of "Key: value" headers. Antispam service lines produce a record immediately. SMTP
 * service lines produce nothing themselves: they store the sender, size, host and SSL flag in a
 * cache keyed by queue ID and add the recipient to it. A later Recipient line commits one cached
 * recipient into the schema, and the cache entry is dropped once none remain.
 */
namespace SyviNia.Loader.Formats
{
	using System;
	using System.Collections.Generic;
	using System.Net;

	using SyviNia.Library;
	using SyviNia.Loader.Formats.Schemas;

	[FormatInfo("Kerio", "Mail Server", "")]
	[FormatSchema(typeof(KerioMailServerSchema))]
	[Serializable]
	public class KerioMailServerFormat : TextFormat
	{
		private KerioMailServerSchema current;
		/// <summary>
		/// An entry lives from the first SMTP line of a queue ID until every recipient added to it
		/// has been committed.
		/// </summary>
		private Dictionary<String, KerioMailCache> cache;

		public override Object Current
		{
			get { return current; }
		}

		public override Boolean Open()
		{
			current = new KerioMailServerSchema();
			cache = new Dictionary<String, KerioMailCache>();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			cache = null;
			current = null;
		}

		/// <summary>
		/// The key is the text before the first ": ", or the whole header if it has none.
		/// </summary>
		private String PullKey(String input)
		{
			if (input.Contains(": "))
			{
				return input.Substring(0, input.IndexOf(": "));
			}
			return input;
		}

		/// <summary>
		/// The first header whose key matches wins. defaultValue is returned when none matches.
		/// </summary>
		private String FindKeyPullValue(String key, String[] input, String defaultValue)
		{
			foreach (String s in input)
			{
				if (PullKey(s) == key)
				{
					return PullValue(s);
				}
			}
			return defaultValue;
		}

		private String PullValue(String input)
		{
			Int32 index = input.IndexOf(": ", StringComparison.Ordinal);
			if (index > -1)
			{
				return input.Substring(index + 2);
			}
			return input;
		}

		/// <summary>
		/// Returns the value with surrounding angle brackets and spaces removed, as used for sender
		/// and recipient values.
		/// </summary>
		private String PullValueAddress(String input)
		{
			return PullValue(input).Trim(new Char[] { '<', '>', ' ' });
		}

		protected override Boolean Parse(String line)
		{
			String[] parts = line.Split(new String[] { ", " }, 2, StringSplitOptions.None);
			if (parts.Length == 2)
			{
				String[] headers = parts[1].Split(new String[] { ", " }, StringSplitOptions.None);
				String[] time = parts[0].Split(new String[] { ": " }, StringSplitOptions.None);
				// The leading character and everything from "] " on are dropped, leaving the
				// timestamp text, which is parsed with UserDateTimeFormat.
				time[0] = time[0].Substring(0, time[0].IndexOf("] ", StringComparison.Ordinal)).Substring(1);

				DateTime dt;
				if (!LoaderSupport.TryDateTime(time[0], UserDateTimeFormat, out dt))
				{
					return Issues.AddIssue("Date/Time", time[0], line);
				}

				String queueID = time[2];

				String header0Key = PullKey(headers[0]);

				if (header0Key == "Service")
				{
					String service = PullValue(headers[0]);
					Int64 size;

					// This needs at least five headers, read by position as sender, recipient,
					// size and status after the service.
					if (service == "Antispam")
					{
						if (headers.Length < 5)
						{
							return false;
						}

						current.Clear();
						current.DateTime = dt;
						current.QueueID = queueID;
						current.Service = service;
						current.Sender = PullValueAddress(headers[1]);
						current.Recipient = PullValueAddress(headers[2]);

						if (!Int64.TryParse(PullValue(headers[3]), out size))
						{
							return Issues.AddIssue("Size", PullValue(headers[3]), line);
						}

						current.Size = size;
						current.Status = PullValue(headers[4]);
						return true;
					}

					if (service == "SMTP")
					{
						if (headers.Length < 5)
						{
							return false;
						}

						KerioMailCache cacheEntry;
						// Only the first SMTP line for a queue ID creates the entry. Later lines
						// only add recipients, so their size, host and SSL values are ignored.
						if (!cache.ContainsKey(queueID))
						{
							if (!Int64.TryParse(PullValue(headers[3]), out size))
							{
								return Issues.AddIssue("Size", PullValue(headers[3]), line);
							}

							IPAddress host;
							String hostName = null;
							// A host that is not an IP address is kept as a name with a blank
							// address. Otherwise the name is the address text.
							if (!IPAddress.TryParse(PullValue(headers[4]), out host))
							{
								host = IPHelper.Blank;
								hostName = PullValue(headers[4]);
							}
							else
							{
								hostName = host.ToString();
							}

							cacheEntry = new KerioMailCache(
								dt, PullValueAddress(headers[1]), size, host,
								hostName,
								FindKeyPullValue("SSL", headers, "no") == "yes");

							cache.Add(queueID, cacheEntry);
						}
						else
						{
							cacheEntry = cache[queueID];
						}

						cacheEntry.Recipients.Add(PullValueAddress(headers[2]));
					}
				}
				else if (header0Key == "Recipient")
				{
					if (headers.Length < 3)
					{
						return false;
					}

					// Result and status are set on a cleared record. Without a cache entry for the
					// queue ID, the record is returned with no date, sender or size.
					current.Clear();
					current.QueueID = queueID;
					current.Service = "SMTP";
					current.Result = PullValue(headers[1]);
					current.Status = PullValue(headers[2]);

					if (cache.ContainsKey(queueID))
					{
						KerioMailCache cacheEntry = cache[queueID];
						// Commit fails when this recipient was not added by an SMTP line, and then
						// the line is rejected.
						Boolean result = cacheEntry.Commit(PullValueAddress(headers[0]), current);
						if (cacheEntry.IsDead)
						{
							cache.Remove(queueID);
						}
						return result;
					}
					return true;
				}
			}
			return false;
		}

		private class KerioMailCache
		{
			private DateTime initiated;
			private String sender;
			private List<String> recipients = new List<String>();
			private Int64 size;
			private IPAddress host;
			private String hostName;
			private Boolean ssl;

			public KerioMailCache(DateTime initiated, String sender, Int64 size, IPAddress host, String hostName, Boolean ssl)
			{
				this.initiated = initiated;
				this.sender = sender;
				this.size = size;
				this.host = host;
				this.hostName = hostName;
				this.ssl = ssl;
			}

			public String Sender { get { return sender; } set { sender = value; } }
			public List<String> Recipients { get { return recipients; } set { recipients = value; } }
			public Int64 Size { get { return size; } set { size = value; } }
			public IPAddress Host { get { return host; } set { host = value; } }
			public String HostName { get { return hostName; } set { hostName = value; } }
			public Boolean SSL { get { return ssl; } set { ssl = value; } }
			public DateTime Initiated { get { return initiated; } set { initiated = value; } }

			public Boolean IsDead { get { return recipients.Count == 0; } }

			/// <summary>
			/// Removes one occurrence of the recipient, so each listed occurrence is committed
			/// once. The record's date is the time the SMTP line was logged, not the Recipient
			/// line.
			/// </summary>
			public Boolean Commit(String recipient, KerioMailServerSchema schema)
			{
				if (!recipients.Contains(recipient))
				{
					return false;
				}

				recipients.Remove(recipient);
				schema.DateTime = initiated;
				schema.Sender = sender;
				schema.Recipient = recipient;
				schema.Size = size;
				schema.SenderHost = host;
				schema.SenderHostName = hostName;
				schema.SSL = ssl;
				return true;
			}
		}
	}
}
