using System;
using System.Collections.Generic;
using System.Linq;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// Reads exported event logs with six columns: code, date, source, type ID, type and message.
    /// Quoted messages may span lines, so records are queued and continuation lines are appended
    /// before a record is emitted.
    /// </summary>
    [Serializable]
    [FormatInfo("Microsoft Windows Events", "Windows CSV & TXT Logs", "")]
    [FormatSchema(typeof(WindowsEventLogs))]
    public class WindowsOtherLogsFormat: TextFormat
    {
         private string sep = "";
        private List<Object> currentQueue;
        protected WindowsEventLogs current;

        /// <summary>
        /// Holds any more flag
        /// </summary>
        private bool noMore = false;
        private bool messageOnNextLine = false;
        private bool dropMessage = false;
        private int quoteCount = 0;

        public override Object Current
        {
            get { return current; }
        }

         public override bool Open()
        {
            current = new WindowsEventLogs();
            currentQueue = new List<object>();
            // The separator comes from the extension, compared case-sensitively. If neither
            // extension matches, Parse guesses it from the first data line.
            sep = "";
            quoteCount = 0;

            noMore = false;
            messageOnNextLine = false;
            dropMessage = false;

            //get the seperator type
            if (ConnectionString.EndsWith(".csv", StringComparison.Ordinal))
                sep = ",";
            if (ConnectionString.EndsWith(".txt", StringComparison.Ordinal))
                sep = "\t";

            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }


        public override bool Detect()
        {

            return ConnectionString.EndsWith(".csv", StringComparison.Ordinal)||ConnectionString.EndsWith(".txt", StringComparison.Ordinal);

        }

        /// <summary>
        /// Moves the current record to the next
        /// </summary>
        /// <returns>true if a next record can be found, false if not</returns>
        public override bool More()
        {
            //sets moreFlag to true until no lines can be read anymore (eof)
            bool moreFlag = base.More();

            // After end of input, More stays true while queued records remain, so the last record
            // is still emitted.
            if (!moreFlag)
            {
                noMore = true;
                if (currentQueue.Count > 0)
                    return true;
            }
            return moreFlag;
        }

        public override bool FoundHit()
        {
            // At end of input the queue is drained one record per call.
            if (noMore)
            {
                current = (WindowsEventLogs)currentQueue[0];
                currentQueue.RemoveAt(0);//this is inefficient too fix efficiency concern for this class only if needed.
                return true;
            }

            base.FoundHit();
            //keep the queue to only one line
            if (currentQueue.Count > 1)
            {
                // The newest record stays queued because following lines may still continue its
                // message. Only older records are emitted.
                current = (WindowsEventLogs)currentQueue[0];
                currentQueue.RemoveAt(0);//this is inefficient too fix efficiency concern for this class only if needed.
                return true;
            }

            return false;
        }

       protected override bool Parse(string line)
        {
           
            
            
            //check to see if the line continues
            if (messageOnNextLine)
            {
                //add the line to the current message in queue
                if (!dropMessage)
                    ((WindowsEventLogs)currentQueue[currentQueue.Count - 1]).Message = ((WindowsEventLogs)currentQueue[currentQueue.Count - 1]).Message + " " + line.Trim(new char[] { '"' });
                // The running quote total decides when the message ends. It continues while the
                // line lacks a closing quote or the total is odd; e.g. 3 quotes so far means it is
                // still open.
                quoteCount += LoaderSupport.Count(line, '"');
                messageOnNextLine = !line.EndsWith("\"", StringComparison.Ordinal) || ((quoteCount & 0x1) != 0);
                return false;
            }

            quoteCount = 0;
            dropMessage = false;

            //check for header lines
            if (line.StartsWith(@"Level", StringComparison.Ordinal))
                return false;

            // A tab in the first data line selects tab; otherwise comma is used.
            if (sep == "")
            {
                sep = ",";
                if (line.Contains("\t"))
                    sep = "\t";
            }
            //make array
            string[] fields = LoaderSupport.ExtractQuotes(line, sep);
            // A line that does not split into six fields is appended to the last queued message,
            // or dropped if the queue is empty.
            if (fields.Length != 6)
            {
                //issue parsing this line lets add the line to the last column of the queue
                if (currentQueue.Count - 1 > -1)
                    ((WindowsEventLogs)currentQueue[currentQueue.Count - 1]).Message = ((WindowsEventLogs)currentQueue[currentQueue.Count - 1]).Message + " " + line.Trim(new char[] { '"' });
                return false;
            }

            // A separator followed by a quote starts a quoted field that may continue on later
            // lines.
            if (line.Contains(sep + "\""))
            {
                //this line doesn't have a full message in it add it to quote count and find if the line is a multi liner
                quoteCount = LoaderSupport.Count(line, '"');
                messageOnNextLine = !line.EndsWith("\"", StringComparison.Ordinal) || ((quoteCount & 0x1) != 0);
            }

            int iValue = 0;
            if (!Int32.TryParse(fields[0], out iValue))
                iValue = 0;
            current.EventCode =  iValue;

            DateTime dateTime;
            if (!LoaderSupport.TryDateTime(fields[1], out dateTime))
            {
                dropMessage = messageOnNextLine;
                return Issues.AddIssue("Date Time", fields[1], line);
            }
            current.DateTime = dateTime;
            current.TimeWritten = dateTime;

            current.SourceName = fields[2];

            if (!Int32.TryParse(fields[3], out iValue))
                iValue = 0;
            current.EventTypeID = iValue;
            current.EventType = fields[4];

            // A clone is queued because current is refilled by the next line. Parse always returns
            // false, so records are emitted only through FoundHit.
            current.Message = fields[5];

            //add to hit queue
            currentQueue.Add(current.Clone());
            //stay on the same line as other lines could be multiline
            return false;
        }
    }
}
