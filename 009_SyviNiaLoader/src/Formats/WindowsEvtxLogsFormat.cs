/*
 * Maps Windows event records delivered by the EVTXFormat base onto a single reused
 * WindowsEventLogs instance. Detect accepts a source only by its ".evtx" ending, compared
 * case-sensitively. Open creates the instance that Parse fills for every record, and Close
 * releases it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyviNia.Loader.Formats.Schemas;
using System.Diagnostics.Eventing;
using System.Diagnostics.Eventing.Reader;
using System.Security.Principal;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Microsoft Windows Events", "Windows Evtx Logs", "")]
    [FormatSchema(typeof(WindowsEventLogs))]
    public class WindowsEvtxLogsFormat: EVTXFormat
        {
        private WindowsEventLogs current;
        public override Object Current
        {
            get { return current; }
        } 

        public override bool Detect()
        {
            return ConnectionString.EndsWith(".evtx", StringComparison.Ordinal);

        }

        public override bool Open()
        {
            current = new WindowsEventLogs();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }


        /// <summary>
        /// Parses the specified hit.
        /// </summary>
        /// <param name="line">The hit, an EventRecord.</param>
        /// <returns></returns>
        protected override bool Parse(object line)
        {
            EventRecord hit = (EventRecord)line;
            try
            {
                // A record without a creation time is reported instead of parsed, and TimeWritten
                // copies the same value.
                if (hit.TimeCreated == null)
                    return Issues.AddIssue("Date field is null : TimeCreated : at position " + Position, "", OriginalLogLine);
                else
                    current.DateTime = (DateTime)hit.TimeCreated;

                current.TimeWritten = current.DateTime;


                // User holds the SID string, not an account name.
                current.User = hit.UserId != null ? hit.UserId.Value  : "";
    
                current.LogFile = hit.LogName != null ? hit.LogName : "";

                current.MachineName = hit.MachineName != null ? hit.MachineName : "";

                current.EventIdentifier = hit.Id;

                // EventTypeID carries the opcode and EventCode, below, the level; a missing value
                // becomes 0 in each.
                current.EventTypeID = hit.Opcode == null ? 0 : (int)hit.Opcode;

                current.SourceName = hit.ProviderName != null ? hit.ProviderName : "";

                current.NewRecordNumber = hit.RecordId == null ? 0 : (long)hit.RecordId;

                current.NewCategoryNumber = hit.Keywords == null ? 0 : (long)hit.Keywords;


                // The description is rendered, and newlines are replaced by spaces so each message
                // stays on one line.
                current.Message = hit.FormatDescription() != null ? hit.FormatDescription() : "";
                current.Message = current.Message.Replace(System.Environment.NewLine, " ");
                Int32 level = 0;
                if (hit.Level != null)
                {
                    if (!int.TryParse(hit.Level.ToString(), out level))
                        level = 0;
                }
                current.EventCode = level;

                // Categories defaults to one empty string. The keyword display names replace it
                // only when they can be read, and any exception while reading them is swallowed so
                // the default stays.
                current.Categories = new string[] { "" };
                List<String> keywordlist = new List<string>();
                try
                {
                    if (hit.KeywordsDisplayNames != null)
                    {
                        foreach (var keywords in hit.KeywordsDisplayNames)
                        {
                            keywordlist.Add(keywords);
                        }
                        current.Categories = keywordlist.ToArray();
                    }
                }
                catch { }


                try
                {
                    // Reading the opcode display name can throw; in that case EventType is left
                    // empty.
                    current.EventType = hit.OpcodeDisplayName != null ? hit.OpcodeDisplayName : "";
                }
                catch
                {
                    current.EventType = "";
                }

                return true;
            }
            catch
            {
                // Any other failure while mapping the record is reported with the reader's
                // Position.
                return Issues.AddIssue("Issue parsing hit " + Position , "", OriginalLogLine);
            }


        }       

        
    }
}
