/*
 * Reads web-gateway log lines whose body is a list of tk_-prefixed key=value pairs following an
 * EVT_ event name, and fills one schema object per accepted line. Parse cuts out the event type,
 * repairs a line truncated in the middle of a pair, and rewrites the pair separator so that commas
 * inside values survive. It then hands the rest to the base Extract and reads the named fields
 * back through Field for conversion. System-event lines, audit lines and lines lacking either
 * marker produce no record. Two lookup helpers turn category and category-type codes into readable
 * text.
 */
using System;
using System.IO;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[Serializable, FormatInfo("Trend Micro", "InterScan Web Security Virtual Appliance", ""), FormatSchema(typeof(TrendMicroIWSVASchema))]
	public class TrendMicroIWSVA : KeyValueFormat
	{
		/// <summary>
		/// Created in Open and refilled by every accepted line; Current returns this one instance.
		/// </summary>
		private TrendMicroIWSVASchema current;
		public override object Current
		{
			get
			{
				return this.current;
			}
		}
		public TrendMicroIWSVA()
		{
		}
		public override bool Open()
		{
			this.current = new TrendMicroIWSVASchema();
			return base.Open();
		}
		public override void Close()
		{
			base.Close();
			this.current = null;
		}
		/// <summary>
		/// Takes the file as this format when its first line contains tk_. Any exception while
		/// reading is kept as an Issue and yields false.
		/// </summary>
		public override bool Detect()
		{
			bool result;
			try
			{
				using (StreamReader streamReader = new StreamReader(base.GetStream()))
				{
					result = streamReader.ReadLine().Contains("tk_");
				}
			}
			catch (Exception ex)
			{
				base.Issues.Add(new Issue(ex));
				result = false;
			}
			return result;
		}
		protected override bool Parse(string line)
		{
			bool result;
			// System-event and audit lines are not turned into records.
			if (line.Contains("EVT_SYSEVENT") || line.Contains("EVT_AUDIT"))
			{
				result = false;
			}
			else
			{
				// The space before the first tk_ key marks where the pairs begin. Both it and an
				// EVT_ marker are required.
				int num = line.IndexOf(" tk_", StringComparison.Ordinal);
				if (num == -1 || line.IndexOf("EVT_") == -1)
				{
					result = false;
				}
				else
				{
					// A line without "EVT_" has already been rejected above.
					int startIndex = line.IndexOf("EVT_");
					// The event type runs from EVT_ up to that space. If it contains '] ', a '['
					// is prepended to pair with that ']'.
					string text = line.Substring(startIndex, num - startIndex);
					if (text.Contains("] "))
					{
						text = "[" + text;
					}
					this.current.EventType = text;
					// A line cut short can end in ... plus part of the next key. The four trims
					// run in order, so a=1,tk... loses the dots, then 'k', then 't', then the
					// comma, and ends as a=1.
					if (line.EndsWith("...", StringComparison.Ordinal))
					{
						line = line.TrimEnd(new char[]
						{'.'});
					}
					if (line.EndsWith(",tk", StringComparison.Ordinal))
					{
						line = line.TrimEnd(new char[]
						{'k'});
					}
					if (line.EndsWith(",t", StringComparison.Ordinal))
					{
						line = line.TrimEnd(new char[]
						{'t'});
					}
					if (line.EndsWith(",", StringComparison.Ordinal))
					{
						line = line.TrimEnd(new char[]
						{','});
					}
					// Keeps only the pairs, then turns each ,tk_ into :!:tk_ so that Extract
					// splits only between pairs. For example, tk_a=x,y,tk_b=z becomes
					// tk_a=x,y:!:tk_b=z, and the comma in x,y stays inside the value.
					line = line.Substring(num + 1);
					line = line.Replace(",tk_", ":!:tk_");
					this.Extract(line, ":!:", "=", '\0', '\0', false, false);
					DateTime dateTime;
					// The date is read from tk_date_field in yyyy-MM-dd HH:mm:ss form. If that
					// fails, an issue is recorded and none of the fields below are refreshed.
					if (!base.TryDateTime(base.Field("tk_date_field"), "yyyy-MM-dd HH:mm:ss", out dateTime))
					{
						result = base.Issues.AddIssue("Date/Time", base.Field("tk_date_field"), line);
					}
					else
					{
						this.current.DateTime = dateTime;
						// Site stays WebAddress.None when tk_url is empty.
						WebAddress invalid = WebAddress.None;
						if (base.Field("tk_url") != "")
						{
							string text2 = base.Field("tk_url");
							// tk_path, then tk_file_name, is appended when Contains reports it and
							// the URL does not already include its value. One slash is dropped
							// where both sides have one, so a/ plus /b gives a/b.
							if (this.Contains("tk_path") && !text2.Contains(base.Field("tk_path")))
							{
								if (text2.EndsWith("/", StringComparison.Ordinal) && base.Field("tk_path").StartsWith("/", StringComparison.Ordinal))
								{
									text2 = text2.Substring(0, text2.Length - 1);
								}
								text2 += base.Field("tk_path");
							}
							if (this.Contains("tk_file_name") && !text2.Contains(base.Field("tk_file_name")))
							{
								if (text2.EndsWith("/", StringComparison.Ordinal) && base.Field("tk_file_name").StartsWith("/", StringComparison.Ordinal))
								{
									text2 = text2.Substring(0, text2.Length - 1);
								}
								text2 += base.Field("tk_file_name");
							}
							// A URL that doesn't parse is kept with an invalid: prefix.
							if (!WebAddress.TryParse(text2, out invalid))
							{
								invalid = WebAddress.Parse("invalid:" + text2);
							}
						}
						this.current.Site = invalid;
						// Size is 0 when tk_size is empty.
						int size = 0;
						if (base.Field("tk_size") != "")
						{
							size = int.Parse(base.Field("tk_size"));
						}
						this.current.Size = size;
						this.current.User = base.Field("tk_username");
						this.current.Protocol = base.Field("tk_protocol");
						this.current.MaliciousEntity = base.Field("tk_malicious_entity");
						this.current.Filename = base.Field("tk_file_name");
						this.current.EntityName = base.Field("tk_entity_name");
						this.current.Action = base.Field("tk_action");
						this.current.ScanType = base.Field("tk_scan_type");
						this.current.BlockedBy = base.Field("tk_blocked_by");
						this.current.RuleName = base.Field("tk_rule_name");
						this.current.OppID = base.Field("tk_opp_id");
						this.current.GroupName = base.Field("tk_group_name");
						// Category codes become name-and-group arrays, and category-type codes
						// become labels.
						this.current.Categories = this.GetCategory(base.Field("tk_category"));
						this.current.UID = base.Field("tk_uid");
						this.current.FilterAction = base.Field("tk_filter_action");
						this.current.MimeContent = base.Field("tk_mime_content");
						this.current.Server = base.Field("tk_server");
						this.current.Domain = base.Field("tk_domain");
						this.current.Operation = base.Field("tk_operation");
						this.current.CategoryType = this.GetCategoryType(base.Field("tk_category_type"));
						this.current.MetricID = base.Field("tk_metric_id");
						// IPAddress.TryParse sets its out value to null on failure, so Blank is
						// assigned again. An empty or unparsable address therefore ends up as
						// IPHelper.Blank.
						IPAddress blank = IPHelper.Blank;
						if (base.Field("tk_client_ip") != "" && !IPAddress.TryParse(base.Field("tk_client_ip"), out blank))
						{
							blank = IPHelper.Blank;
						}
						this.current.ClientIP = blank;
						// Reset so that the server address doesn't inherit the client's value.
						blank = IPHelper.Blank;
						if (base.Field("tk_server_ip") != "" && !IPAddress.TryParse(base.Field("tk_server_ip"), out blank))
						{
							blank = IPHelper.Blank;
						}
						this.current.ServerIP = blank;
						// An empty or non-numeric metric value becomes 0.
						long metricValue = 0L;
						if (base.Field("tk_metric_value") != "" && !long.TryParse(base.Field("tk_metric_value"), out metricValue))
						{
							metricValue = 0L;
						}
						this.current.MetricValue = metricValue;
						result = true;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Maps 0 and 1 to the initial and custom category labels. Any other text, including empty
		/// text, is returned unchanged.
		/// </summary>
		private string GetCategoryType(string field)
		{
			string result;
			switch (field)
			{
			case "0":
				result = "Initial category";
				break;
			case "1":
				result = "Custom category";
				break;
			default:
				result = field;
				break;
			}
			return result;
		}
		/// <summary>
		/// Returns a two-element array, category name then group, for each listed code. An unlisted
		/// code, including an empty one, comes back as a one-element array holding the code itself,
		/// so callers cannot assume a group is present.
		/// </summary>
		private string[] GetCategory(string field)
		{
			string[] result;
			switch (field)
			{
			case "1":
				result = new string[]
				{
					"Adult/Mature Content",
					"Adult"
				};
				break;
			case "3":
				result = new string[]
				{
					"Pornography",
					"Adult"
				};
				break;
			case "4":
				result = new string[]
				{
					"Sex Education",
					"Adult"
				};
				break;
			case "5":
				result = new string[]
				{
					"Intimate Apparel/Swimsuit",
					"Adult"
				};
				break;
			case "6":
				result = new string[]
				{
					"Nudity",
					"Adult"
				};
				break;
			case "8":
				result = new string[]
				{
					"Alcohol/Tobacco",
					"Adult"
				};
				break;
			case "9":
				result = new string[]
				{
					"Illegal/Questionable",
					"Adult"
				};
				break;
			case "10":
				result = new string[]
				{
					"Tasteless",
					"Adult"
				};
				break;
			case "11":
				result = new string[]
				{
					"Gambling",
					"Adult"
				};
				break;
			case "14":
				result = new string[]
				{
					"Violence/Hate/Racism",
					"Adult"
				};
				break;
			case "15":
				result = new string[]
				{
					"Weapons",
					"Adult"
				};
				break;
			case "16":
				result = new string[]
				{
					"Abortion",
					"Adult"
				};
				break;
			case "18":
				result = new string[]
				{
					"Recreation/Hobbies",
					"Lifestyle"
				};
				break;
			case "19":
				result = new string[]
				{
					"Arts(Formerly Arts/Entertainment)",
					"Lifestyle"
				};
				break;
			case "20":
				result = new string[]
				{
					"Entertainment(Formerly Arts/Entertainment)",
					"Lifestyle"
				};
				break;
			case "21":
				result = new string[]
				{
					"Business/Economy",
					"Business"
				};
				break;
			case "22":
				result = new string[]
				{
					"Cult/Occult",
					"Lifestyle"
				};
				break;
			case "23":
				result = new string[]
				{
					"Internet Radio and TV",
					"Network Bandwidth"
				};
				break;
			case "24":
				result = new string[]
				{
					"Internet Telephony",
					"Communication and Searches"
				};
				break;
			case "25":
				result = new string[]
				{
					"Illegal Drugs",
					"Adult"
				};
				break;
			case "26":
				result = new string[]
				{
					"Marijuana",
					"Adult"
				};
				break;
			case "27":
				result = new string[]
				{
					"Education",
					"General"
				};
				break;
			case "29":
				result = new string[]
				{
					"Cultural Institutions",
					"Lifestyle"
				};
				break;
			case "30":
				result = new string[]
				{
					"Activist Groups",
					"Lifestyle"
				};
				break;
			case "31":
				result = new string[]
				{
					"Financial Services",
					"Business"
				};
				break;
			case "32":
				result = new string[]
				{
					"Brokerage/Trading",
					"Business"
				};
				break;
			case "33":
				result = new string[]
				{
					"Games",
					"Lifestyle"
				};
				break;
			case "34":
				result = new string[]
				{
					"Government/Legal",
					"General"
				};
				break;
			case "35":
				result = new string[]
				{
					"Military",
					"General"
				};
				break;
			case "36":
				result = new string[]
				{
					"Politics (Formerly Political)",
					"General"
				};
				break;
			case "37":
				result = new string[]
				{
					"Health",
					"General"
				};
				break;
			case "38":
				result = new string[]
				{
					"Computers/Internet",
					"General"
				};
				break;
			case "39":
				result = new string[]
				{
					"Proxy Avoidance",
					"Internet Security"
				};
				break;
			case "40":
				result = new string[]
				{
					"Search Engines/Portals",
					"Communication and Searches"
				};
				break;
			case "41":
				result = new string[]
				{
					"Internet Infrastructure",
					"Communication and Searches"
				};
				break;
			case "42":
				result = new string[]
				{
					"Blogs/Web Communications",
					"Communication and Searches"
				};
				break;
			case "43":
				result = new string[]
				{
					"Photo Searches",
					"Network Bandwidth"
				};
				break;
			case "44":
				result = new string[]
				{
					"Alternative Journals",
					"Lifestyle"
				};
				break;
			case "45":
				result = new string[]
				{
					"Job Search/Careers",
					"Business"
				};
				break;
			case "46":
				result = new string[]
				{
					"News/Media",
					"General"
				};
				break;
			case "47":
				result = new string[]
				{
					"Personals/Dating",
					"Lifestyle"
				};
				break;
			case "48":
				result = new string[]
				{
					"Translators/Cached Pages (Formerly Translators (circumvent filtering)",
					"General"
				};
				break;
			case "49":
				result = new string[]
				{
					"Reference",
					"General"
				};
				break;
			case "50":
				result = new string[]
				{
					"Social Networking",
					"Communication and Searches"
				};
				break;
			case "51":
				result = new string[]
				{
					"Chat/Instant Messaging",
					"Communication and Searches"
				};
				break;
			case "52":
				result = new string[]
				{
					"Email",
					"Communication and Searches"
				};
				break;
			case "53":
				result = new string[]
				{
					"Newsgroups",
					"Communication and Searches"
				};
				break;
			case "54":
				result = new string[]
				{
					"Religion",
					"Lifestyle"
				};
				break;
			case "55":
				result = new string[]
				{
					"Personal Sites",
					"Lifestyle"
				};
				break;
			case "56":
				result = new string[]
				{
					"Personal Network Storage/File Download Server",
					"Network Bandwidth"
				};
				break;
			case "57":
				result = new string[]
				{
					"Peer-to-peer",
					"Network Bandwidth"
				};
				break;
			case "58":
				result = new string[]
				{
					"Shopping",
					"Business"
				};
				break;
			case "59":
				result = new string[]
				{
					"Auctions",
					"Business"
				};
				break;
			case "60":
				result = new string[]
				{
					"Real Estate",
					"Business"
				};
				break;
			case "61":
				result = new string[]
				{
					"Society/Lifestyle",
					"Lifestyle"
				};
				break;
			case "63":
				result = new string[]
				{
					"Gun Clubs/Hunting",
					"Lifestyle"
				};
				break;
			case "64":
				result = new string[]
				{
					"Restaurants/Food(Formerly Restaurants/Dining/Food)",
					"Lifestyle"
				};
				break;
			case "65":
				result = new string[]
				{
					"Sports",
					"Lifestyle"
				};
				break;
			case "66":
				result = new string[]
				{
					"Travel",
					"Lifestyle"
				};
				break;
			case "67":
				result = new string[]
				{
					"Vehicles",
					"Lifestyle"
				};
				break;
			case "68":
				result = new string[]
				{
					"Humor (Formerly Humor/Jokes)",
					"Lifestyle"
				};
				break;
			case "69":
				result = new string[]
				{
					"Streaming Media/MP3",
					"Network Bandwidth"
				};
				break;
			case "70":
				result = new string[]
				{
					"Ringtones/Mobile Phone Downloads",
					"Network Bandwidth"
				};
				break;
			case "71":
				result = new string[]
				{
					"Software Downloads",
					"Network Bandwidth"
				};
				break;
			case "72":
				result = new string[]
				{
					"Pay to Surf",
					"Network Bandwidth"
				};
				break;
			case "73":
				result = new string[]
				{
					"Potentially Malicious Software",
					"Internet Security"
				};
				break;
			case "74":
				result = new string[]
				{
					"Spyware",
					"Internet Security"
				};
				break;
			case "76":
				result = new string[]
				{
					"Spam",
					"Internet Security"
				};
				break;
			case "77":
				result = new string[]
				{
					"Adware",
					"Internet Security"
				};
				break;
			case "78":
				result = new string[]
				{
					"Malware Accomplice",
					"Internet Security"
				};
				break;
			case "79":
				result = new string[]
				{
					"Disease Vector",
					"Internet Security"
				};
				break;
			case "80":
				result = new string[]
				{
					"Cookies",
					"Internet Security"
				};
				break;
			case "81":
				result = new string[]
				{
					"Dialers",
					"Internet Security"
				};
				break;
			case "82":
				result = new string[]
				{
					"Hacking",
					"Internet Security"
				};
				break;
			case "83":
				result = new string[]
				{
					"Joke Program",
					"Internet Security"
				};
				break;
			case "84":
				result = new string[]
				{
					"Password Cracking",
					"Internet Security"
				};
				break;
			case "85":
				result = new string[]
				{
					"Remote Access Program",
					"Internet Security"
				};
				break;
			case "86":
				result = new string[]
				{
					"Made for AdSense",
					"Internet Security"
				};
				break;
			case "87":
				result = new string[]
				{
					"For Kids",
					"Lifestyle"
				};
				break;
			case "88":
				result = new string[]
				{
					"Web Advertisement",
					"Internet Security"
				};
				break;
			case "89":
				result = new string[]
				{
					"Web Hosting",
					"Communication and Searches"
				};
				break;
			case "90":
				result = new string[]
				{
					"Untested (Formerly Unrated)",
					"General"
				};
				break;
			case "93":
				result = new string[]
				{
					"New Domain",
					"Internet Security"
				};
				break;
			case "94":
				result = new string[]
				{
					"Scam",
					"Internet Security"
				};
				break;
			case "95":
				result = new string[]
				{
					"Ransomware",
					"Internet Security"
				};
				break;
			default:
				result = new string[]
				{
					field
				};
				break;
			}
			return result;
		}
	}
}
