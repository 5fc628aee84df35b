/*
 * Fills a Cyberoam schema object in place from key/value fields already split out of one log line,
 * and returns that same object. Only the five Cyberoam schema types tested below are filled;
 * anything else is returned untouched. Unknown keys are skipped, and numbers or addresses that
 * fail to parse fall back to 0 or IPAddress.Any, so a bad field never rejects the line. After the
 * loop, null DeploymentMode and Status become empty strings, Size is the sum of the two byte
 * counts and the time offset is set to zero.
 */
using System;
using System.Collections.Generic;
using System.Net;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	public static class ParseBase
	{
		public static object Parse(object currentType, Dictionary<string, string> fields, string line)
		{
			CyberoamBaseSchema current = null;

			if (currentType is CyberoamFirewallSchema)
			{
				current = (CyberoamFirewallSchema)currentType;
			} 
			else if (currentType is CyberoamAntiSpamSchema)
			{
				current = (CyberoamAntiSpamSchema)currentType;
			}
			else if (currentType is CyberoamAntiVirusSchema)
			{
				current = (CyberoamAntiVirusSchema)currentType;
			}
			else if (currentType is CyberoamContentFilterSchema)
			{
				current = (CyberoamContentFilterSchema)currentType;
			}
			else if (currentType is CyberoamIDPSchema)
			{
				current = (CyberoamIDPSchema)currentType;
			}
			else
			{
				// Any other object, including Cyberoam schema subclasses not listed above, passes
				// through with no field set.
				return currentType;
			}

			DateTime value;
			IPAddress address;
			// Holds the last date value seen, so the time case can join the two; it stays empty
			// until a date key has been read.
			string date = "";

			foreach (string key in fields.Keys)
			{
				switch (key)
				{
					case "date":
						{
							date = fields[key];
						}
						break;
										
					case "time":
						{
							// Parses "date time" as one string, so the date key must be enumerated
							// before time. If time comes first it is joined to an empty date, and
							// any text that fails to parse stores DateTime.MinValue.
							if (!LoaderSupport.TryDateTime(date + " " + fields[key], out value))
							{
								value = DateTime.MinValue;
							}
							current.DateTime = value;
						}
						break;

					case "timezone":
						{
							current.TimeZone = fields[key];
						}
						break;

					case "device_name":
						{
							current.DeviceName = fields[key];
						}
						break;

					case "device_id":
						{
							current.DeviceID = fields[key];
						}
						break;

					case "log_id":
						{
							long logId;

							// A missing or non-numeric log ID is stored as 0.
							if (!Int64.TryParse(fields[key], out logId))
							{
								logId = 0;
							}
							current.LogID = logId;
						}
						break;
					
					case "log_type":
						{
							current.LogType = fields[key];
						}
						break;
					
					case "log_component":
						{
							current.LogComponent = fields[key];
						}
						break;
					
					case "log_subtype":
						{
							current.LogSubtype = fields[key];

						}
						break;
					
					case "user_name":
						{
							current.Username = fields[key];
						}
						break;
					
					case "fw_rule_id":
						{
							current.FWRuleID = fields[key];

						}
						break;
					
					case "src_ip":
						{
							if (!IPAddress.TryParse(fields[key], out address))
							{
								address = IPAddress.Any;
							}
							current.SourceIPPort.Address = address;
						}
						break;
					
					case "dst_ip":
						{
							if (!IPAddress.TryParse(fields[key], out address))
							{
								address = IPAddress.Any;
							}
							current.DestinationIPPort.Address = address;
						}
						break;
					
					case "dst_port":
						{
							int port;

							// A non-numeric port is stored as 0; the source port case below does
							// the same.
							if (!Int32.TryParse(fields[key], out port))
							{
								port = 0;
							}
							current.DestinationIPPort.Port = port;
						}
						break;

					case "src_port":
						{
							int port;
							
							if (!Int32.TryParse(fields[key], out port))
							{
								port = 0;
							}
							current.SourceIPPort.Port = port;
						}
						break;
					
					case "protocol":
						{
							current.Protocol = fields[key];
						}
						break;
					
					case "priority":
						{
							current.Priority = fields[key];
						}
						break;

					case "deployment_mode":
						{
							current.DeploymentMode = fields[key];
						}
						break;
					
					case "status":
						{
							current.Status = fields[key];
						}
						break;

					case "recv_bytes":
						{
							long bytes;
							
							if (!Int64.TryParse(fields[key], out bytes))
							{
								bytes = 0;
							}
							// Unparseable byte counts become 0, so the Size sum below still works;
							// e.g. sent_bytes "1200" with recv_bytes "x" gives Size 1200.
							current.RecvBytes = bytes;
						}
						break;

					case "sent_bytes":
						{
							long bytes;
							
							if (!Int64.TryParse(fields[key], out bytes))
							{
								bytes = 0;
							}
							current.SentBytes = bytes;
						}
						break;
				}
			}

			// Hack because some packages (random ids) it's not there?
			if (current.DeploymentMode == null)
			{
				// Keys that never appeared leave these properties null; they are set to empty
				// strings here.
				current.DeploymentMode = "";
			}

			if (current.Status == null)
			{
				current.Status = "";
			}

			// Add size
			current.Size = current.SentBytes + current.RecvBytes;

			//time-zone?
			current.TimeOffset = new TimeSpan(0);

			return current;
		}
	}
}
