/*
 * Turns rows from an ODBC query into one of three record types, chosen once in Open from the
 * column names of the result set. Parse then reads fixed column positions for that type and
 * converts addresses, times, sites and numbers. Current is pointed at the filled schema object
 * only when every conversion of the row succeeds; a failed conversion is kept as an Issue with no
 * source line. Each schema object is created once per Open and refilled for every row.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[Serializable, FormatInfo("Trend Micro", "IWSS", ""), FormatSchema(typeof(TrendMicroIWSSSqlAccessSchema)), FormatSchema(typeof(TrendMicroIWSSSqlViolationSchema)), FormatSchema(typeof(TrendMicroIWSSSqlPerformanceSchema))]
	public class TrendMicroIWSSSql : SQLFormat
	{
		/// <summary>
		/// Which record type the open result set holds. Open sets it and Parse reads it.
		/// </summary>
		private enum SchemaType
		{
			Access,
			Violation,
			Performance
		}
		private TrendMicroIWSSSqlAccessSchema accessCurrent;
		private TrendMicroIWSSSqlViolationSchema violationCurrent;
		private TrendMicroIWSSSqlPerformanceSchema performanceCurrent;
		/// <summary>
		/// Null until the first row of the chosen type parses completely; after that it is the
		/// schema object of that type.
		/// </summary>
		private object current;
		private TrendMicroIWSSSql.SchemaType schemaType;
		public override object Current
		{
			get
			{
				return this.current;
			}
		}
		public TrendMicroIWSSSql()
		{
		}
		/// <summary>
		/// Scans the columns in order and stops at the first one named mime_content,
		/// malicious_entity or metric_id, which selects access, violation or performance rows. A
		/// result set with none of these columns makes Open return false even though the base
		/// opened it.
		/// </summary>
		public override bool Open()
		{
			bool result;
			if (base.Open())
			{
				this.accessCurrent = new TrendMicroIWSSSqlAccessSchema();
				this.violationCurrent = new TrendMicroIWSSSqlViolationSchema();
				this.performanceCurrent = new TrendMicroIWSSSqlPerformanceSchema();
				this.current = null;
				for (int i = 0; i < base.Reader.FieldCount; i++)
				{
					string name = base.Reader.GetName(i);
					switch (name)
					{
                        case "mime_content":
                            {
                                this.schemaType = TrendMicroIWSSSql.SchemaType.Access;
                                result = true;
                                return result;
                            }
                        case "malicious_entity":
                            {
                                this.schemaType = TrendMicroIWSSSql.SchemaType.Violation;
                                result = true;
                                return result;
                            }
                        case "metric_id":
                            {
                                this.schemaType = TrendMicroIWSSSql.SchemaType.Performance;
                                result = true;
                                return result;
                            }
					}
				}
				result = false;
			}
			else
			{
				result = false;
			}
			return result;
		}
		public override void Close()
		{
			base.Close();
			this.accessCurrent = null;
			this.violationCurrent = null;
			this.current = null;
		}
		protected override bool Parse(object[] fields)
		{
			bool result;
			switch (this.schemaType)
			{
			case TrendMicroIWSSSql.SchemaType.Access:
				// Access rows read the user from column 0, the site from 1, the size from 2, the
				// time from 3, the client address from 7 and the server address from 8.
				this.accessCurrent.User = fields[0].ToString();
				this.accessCurrent.Filename = fields[11].ToString();
				this.accessCurrent.MimeContent = fields[5].ToString();
				this.accessCurrent.Operation = fields[12].ToString();
				this.accessCurrent.Path = fields[10].ToString();
				this.accessCurrent.Protocol = fields[4].ToString();
				this.accessCurrent.ServerName = fields[6].ToString();
				this.accessCurrent.UserId = fields[13].ToString();
				IPAddress serverIp = IPAddress.Any;
				// The server address is checked before the client address, so a row with both bad
				// reports only the server issue.
				if (!IPAddress.TryParse(fields[8].ToString(), out serverIp))
				{
					result = base.Issues.AddIssue("Server IP Address", fields[8].ToString(), null);
				}
				else
				{
					this.accessCurrent.ServerIp = serverIp;
					serverIp = IPAddress.Any;
					if (!IPAddress.TryParse(fields[7].ToString(), out serverIp))
					{
						result = base.Issues.AddIssue("Client IP Address", fields[7].ToString(), null);
					}
					else
					{
						this.accessCurrent.ClientIp = serverIp;
						DateTime dateTime;
						// Times are parsed with the user's configured format, and the offset is
						// fixed at zero further down.
						if (!LoaderSupport.TryDateTime(fields[3].ToString(), base.UserDateTimeFormat, out dateTime))
						{
							result = base.Issues.AddIssue("DateTime", fields[3].ToString(), null);
						}
						else
						{
							this.accessCurrent.DateTime = dateTime;
							WebAddress invalid;
							// A site that doesn't parse is retried with an invalid: prefix. Only
							// if both attempts fail does it become WebAddress.Invalid.
							if (!WebAddress.TryParse(fields[1].ToString(), out invalid) && !WebAddress.TryParse("invalid:" + fields[1].ToString(), out invalid))
							{
								invalid = WebAddress.Invalid;
							}
							this.accessCurrent.Site = invalid;
							// An empty or non-numeric size is recorded as an issue.
							long size;
							if (!long.TryParse(fields[2].ToString(), out size))
							{
								result = base.Issues.AddIssue("Size", fields[2].ToString(), null);
								break;
							}
							this.accessCurrent.Size = size;
							this.accessCurrent.TimeOffset = TimeSpan.Zero;
							this.current = this.accessCurrent;
							result = true;
						}
					}
				}
				break;
			case TrendMicroIWSSSql.SchemaType.Violation:
			{
				this.violationCurrent.Action = fields[7].ToString();
				this.violationCurrent.BlockedBy = fields[9].ToString();
				this.violationCurrent.Category = fields[13].ToString();
				this.violationCurrent.EntityName = fields[6].ToString();
				this.violationCurrent.Filename = fields[5].ToString();
				this.violationCurrent.GroupName = fields[12].ToString();
				this.violationCurrent.MaliciousEntity = fields[4].ToString();
				this.violationCurrent.OppId = fields[11].ToString();
				this.violationCurrent.Protocol = fields[2].ToString();
				this.violationCurrent.RuleName = fields[10].ToString();
				this.violationCurrent.ScanType = fields[8].ToString();
				this.violationCurrent.UserId = fields[14].ToString();
				DateTime dateTime;
				if (!LoaderSupport.TryDateTime(fields[1].ToString(), base.UserDateTimeFormat, out dateTime))
				{
					result = base.Issues.AddIssue("DateTime", fields[1].ToString(), null);
				}
				else
				{
					this.violationCurrent.DateTime = dateTime;
					WebAddress invalid;
					if (!WebAddress.TryParse(fields[3].ToString(), out invalid) && !WebAddress.TryParse("invalid:" + fields[3].ToString(), out invalid))
					{
						invalid = WebAddress.Invalid;
					}
					this.violationCurrent.Site = invalid;
					// Violation rows have no size column, so Size is set to 0.
					this.violationCurrent.Size = 0L;
					this.violationCurrent.User = fields[0].ToString();
					this.violationCurrent.TimeOffset = TimeSpan.Zero;
					this.current = this.violationCurrent;
					result = true;
				}
				break;
			}
			case TrendMicroIWSSSql.SchemaType.Performance:
				// Performance rows need a numeric value in column 3 and a time in column 1.
				// Message has no column and stays empty.
				this.performanceCurrent.ServerName = fields[0].ToString();
				this.performanceCurrent.PerfType = fields[2].ToString();
				// A bad value is recorded as an issue.
				long perfValue;
				if (!long.TryParse(fields[3].ToString(), out perfValue))
				{
					result = base.Issues.AddIssue("PerfValue", fields[3].ToString(), null);
					break;
				}
				this.performanceCurrent.PerfValue = perfValue;
				this.performanceCurrent.Message = string.Empty;
				DateTime dateTime2;
				if (!LoaderSupport.TryDateTime(fields[1].ToString(), base.UserDateTimeFormat, out dateTime2))
				{
					result = base.Issues.AddIssue("DateTime", fields[1].ToString(), null);
				}
				else
				{
					this.performanceCurrent.DateTime = dateTime2;
					this.performanceCurrent.TimeOffset = TimeSpan.Zero;
					this.current = this.performanceCurrent;
					result = true;
				}
				break;
			default:
				// Not reached for the three declared types; returns true without changing Current.
				result = true;
				break;
			}
			return result;
		}
	}
}
