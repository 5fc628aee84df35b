/*
 * Holds one IronPort WSA access log entry in the Apache-style format, adding the WSA result fields
 * to the common log format columns. Each property just reads and writes its backing field with no
 * checks, so a parser fills it and the attributes set how each column is named and handled. The
 * columns match IronPortWSASquidSchema except that this type adds a time zone offset and has no
 * client IP, HTTP code, request line, hierarchy or MIME type. Unlike the Squid schema, Duration
 * and Category here are not marked Basic.
 */
using System;
using SyviNia.Common;
using SyviNia.Loader;

namespace SyviNia.Loader.Formats.Schemas
{
    [DisplayName("IronPort WSA Apache Format")]
    public class IronPortWSAApacheSchema : CommonLogFormatSchema
    {
        /// <summary>
        /// Kept as the raw text from the line; nothing here turns it into a TimeSpan or applies it
        /// to the entry's time.
        /// </summary>
        private string timeZoneOffset;
        private TimeSpan duration;
        private string cacheResultCode;
        private string timeoutCode;
        private string aCLDecisionTag;
        private string category;
        private string categoryAbb;
        /// <summary>
        /// A float; it reads 0 until the parser sets it.
        /// </summary>
        private float wbrs;
        private string dvsScanVerdict;
        /// <summary>
        /// An int, so it reads 0 both when the code is 0 and when the parser never set it.
        /// </summary>
        private int dvsScanCode;
        private string spyname;
        /// <summary>
        /// These three IDs are longs and also default to 0 when not set.
        /// </summary>
        private long tRR;
        private long spyID;
        private long traceID;
        private string msg;

        [DisplayName("Time Zone Offset")]
        [Normalised]
        public string TimeZoneOffset
        {
            get { return timeZoneOffset; }
            set { timeZoneOffset = value; }
        }

        /// <summary>
        /// The only TimeSpan column, and the only one marked Summable.
        /// </summary>
        [DisplayName("Duration")]
        [Summable]
        public TimeSpan Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        [DisplayName("Cache Result Code")]
        [Normalised]
        public string CacheResultCode
        {
            get { return cacheResultCode; }
            set { cacheResultCode = value; }
        }

        [DisplayName("Timeout Code")]
        [Normalised]
        public string TimeoutCode
        {
            get { return timeoutCode; }
            set { timeoutCode = value; }
        }

        [DisplayName("ACL Decision Tag")]
        [Normalised]
        public string ACLDecisionTag
        {
            get { return aCLDecisionTag; }
            set { aCLDecisionTag = value; }
        }

        [DisplayName("Category")]
        [Normalised]
        public string Category
        {
            get { return category; }
            set { category = value; }
        }

        [DisplayName("Category Abbreviation")]
        [Normalised]
        [Message]
        public string CategoryAbb
        {
            get { return categoryAbb; }
            set { categoryAbb = value; }
        }

        [DisplayName("Web Reputation Score")]
        public float Wbrs
        {
            get { return wbrs; }
            set { wbrs = value; }
        }

        [DisplayName("DVS Scan Verdict")]
        [Normalised]
        [Basic]
        public string DvsScanVerdict
        {
            get { return dvsScanVerdict; }
            set { dvsScanVerdict = value; }
        }

        [DisplayName("DVS Scan Code")]
        [Message]
        public int DvsScanCode
        {
            get { return dvsScanCode; }
            set { dvsScanCode = value; }
        }

        [DisplayName("Spyname")]
        [Normalised]
        public string Spyname
        {
            get { return spyname; }
            set { spyname = value; }
        }

        [DisplayName("TRR")]
        public long TRR
        {
            get { return tRR; }
            set { tRR = value; }
        }

        [DisplayName("Spy ID")]
        public long SpyID
        {
            get { return spyID; }
            set { spyID = value; }
        }

        [DisplayName("Trace ID")]
        public long TraceID
        {
            get { return traceID; }
            set { traceID = value; }
        }

        [DisplayName("Extra/Custom Logged Data")]
        [Normalised]
        public string Msg
        {
            get { return msg; }
            set { msg = value; }
        }
    }



}
