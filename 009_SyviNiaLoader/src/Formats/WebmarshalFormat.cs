/*
 * Reads web gateway log lines made of space-separated key=value pairs into a single
 * WebmarshalSchema record. The record is created in Open, overwritten on each Parse and exposed
 * through Current. Detect accepts a file whose second line contains "WebMarshal".
 */
using System;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using System.Linq;
using System.Net;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Webmarshal", "Web Gateway")]
    [FormatSchema(typeof(WebmarshalSchema))]
    public class WebmarshalFormat : KeyValueFormat
    {
        WebmarshalSchema current;

        public WebmarshalFormat()
        {
        }

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new WebmarshalSchema();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();

            current = null;
        }

        public override bool Detect()
        {
            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(GetStream()))
                {
                    // A file with fewer than two lines makes ReadLine return null; the resulting
                    // exception is recorded as an issue and the file is rejected.
                    sr.ReadLine();   // skip first line
                    return sr.ReadLine().Contains("WebMarshal");
                }
            }

            catch (Exception e)
            {
                Issues.Add(new Issue(e));
                return false;
            }
        }

        protected override bool Parse(string line)
        {
            Extract(line, " ", "=", '\0', '"', false, false);

            DateTime dtm;
            // M and d accept one or two digits, so both "2018-3-5 16:25:50" and "2018-03-05
            // 16:25:50" match; a bad time is reported as an issue with the raw line.
            if (!TryDateTime(Field("time"), "yyyy-M-d HH:mm:ss", out dtm))
                return Issues.AddIssue("Timestamp", Field("time"), line);

            current.DateTime = dtm;
            current.FW = Field("fw");
            current.Pri = Field("pri");

            IPEndPoint ipe;
            // The port comes from the proto field. The parse result is ignored, so on failure
            // SourceIPPort takes whatever value the out parameter holds.
            LoaderSupport.TryParseIPEndPoint(Field("src") + ":" + Field("proto"), out ipe);
            current.SourceIPPort = ipe;

            WebAddress web;
            // The site is dstname followed by arg; on failure, the stored invalid address holds
            // only dstname.
            if (!WebAddress.TryParse (Field("dstname") + Field("arg"), out web))
                web = WebAddress.Parse ("invalid:" + Field("dstname"));
            current.Site = web;
            
            long size;
            // Size counts only the rcvd field, 0 when it is missing or non-numeric.
            if (!long.TryParse(Field("rcvd"), out size))
                size = 0;
            current.Size = size;
            current.SourceName = Field("srcname");
            current.Cat_action = Field("cat_action");
            current.User = Field("user");
            current.Agent = Field("agent");
            current.Op = Field("op");
            current.Filetype = Field("filetype");
            current.Contenttype = Field("contenttype");
            current.Scheme = Field("scheme");
            current.Scode = Field("scode");
            current.DClass = Field("dclass");
            current.Rule = Field("rule");
            current.CatSite = Field("cat_site");
            current.CategoryLevelSite = Field("catlevel_site");

            // Referrer stays WebAddress.None without a ref key; a ref that does not parse is kept
            // with an "invalid:" prefix.
            web = WebAddress.None;
            if (Contains("ref") && !WebAddress.TryParse(Field("ref"), out web))
                web = WebAddress.Parse("invalid:" + Field("ref"));
            current.Referrer = web;

            return true;
        }
    }
}
