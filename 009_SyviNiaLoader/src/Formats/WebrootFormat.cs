/*
 * Reads comma-separated Webroot web security rows into one reused WebrootSchema record, mapping
 * columns through Get by the names in the header row. The header row builds the index. A data row
 * with the wrong field count is held in bridge and joined with the next line before it is accepted
 * or reported.
 */
using System;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using System.IO;
using System.Net;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Webroot", "Webroot Web Security")]
    [FormatSchema(typeof(WebrootSchema))]
    public class WebrootFormat : IndexedFormat
    {
        WebrootSchema current;
        /// <summary>
        /// Partial row carried between Parse calls; Open resets it so a fragment does not carry
        /// into the next file.
        /// </summary>
        string bridge = "";

        public WebrootFormat()
        {
        }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new WebrootSchema();
            bridge = "";
            return base.Open();
        }

        public override void Close()
        {
            base.Close();

            current = null;
        }

        protected override bool Parse(string line)
        {
            if (line.Length == 0)
                return false;

            // Header row
            if (RequiredFieldCount == 0 && !char.IsDigit(line[0]))
            {
                BuildIndex(LoaderSupport.ExtractQuotes(line, ","));
                return false;
            }

            string[] fields = LoaderSupport.ExtractQuotes(line, ",");
            // bridge keeps a partial line between calls, so a record split across two lines
            // is joined with the next line before it is parsed.
            long size = 0;

            // Only one continuation is tried, and the held text and this line are joined with no
            // separator, e.g. "...,Ne" and "ws,..." become "...,News,...". A line whose count is
            // already right is parsed directly and leaves any held fragment in bridge.
            if (fields.Length != RequiredFieldCount)
            {
                if (bridge == "")
                {
                    bridge = line;
                    return false;
                }
                line = bridge + line;
                fields = LoaderSupport.ExtractQuotes(line, ",");
                bridge = "";
            }

            // A joined line that still has the wrong count has already cleared bridge and is
            // reported with the expected and actual counts.
            if (fields.Length != RequiredFieldCount)
                return Issues.AddFieldCountIssue(RequiredFieldCount, fields.Length, line);

            DateTime date;
            // Date and Time columns are joined with a space for the MM/dd/yyyy HH:mm:ss layout,
            // e.g. "03/05/2018 16:25:50".
            if (!TryDateTime(Get(fields, "Date") + " " + Get(fields, "Time"), "MM/dd/yyyy HH:mm:ss", out date))
                return Issues.AddIssue("Timestamp", Get(fields, "Date") + " " + Get(fields, "Time"), line);
            
            current.DateTime = date;

            IPAddress address;
            // An invalid address becomes IPHelper.Blank and a missing size becomes 0; the row is
            // still accepted.
            if (!IPAddress.TryParse(Get(fields, "IP Address"), out address))
                address = IPHelper.Blank;
            current.IPAddress = address;            

            if (!long.TryParse(Get(fields, "Size"), out size))
                size = 0;
            current.Size = size;

            WebAddress webAddr;
            if (!WebAddress.TryParse(Get(fields, "URL"), out webAddr))
                webAddr = WebAddress.Parse("invalid:" + Get(fields, "URL"));
            current.Site = webAddr;

            current.GroupName = Get(fields, "Group Name");
            current.User = Get(fields, "User Name");
            // The category column is split on ", " into an array.
            current.Category = LoaderSupport.ExtractStrings(Get(fields, "Category"), ", ");
            current.SearchEngineString = Get(fields, "Search Engine String");
            current.FileType = Get(fields, "File Type");
            current.MimeType = Get(fields, "Mime Type");
            current.MalwareName = Get(fields, "Malware Name");
            current.MalwareType = Get(fields, "Malware Type");
            current.MalwareDirection = Get(fields, "Malware Direction");

            return true;
        }
    }
}
