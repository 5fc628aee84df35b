/*
 * Recognises a comma-separated log by splitting its fifth line with quote-aware parsing and
 * requiring exactly eight fields; Parse returns false for every line it is given.
 */
using System;
using Gen = System.Collections.Generic;
using System.IO;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatSchema(typeof(Schemas.MailEnableBlock))]
    public class MailEnableBlock : TextFormat
    {
        Schemas.MailEnableBlock current;

        /// <summary>
        /// The first four lines are read and discarded, so only the fifth line decides detection;
        /// quoted commas do not count as separators.
        /// </summary>
        public override bool Detect()
        {
            using (StreamReader reader = new StreamReader(LoaderSupport.GetStream(ConnectionString)))
            {
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();

                string line = reader.ReadLine();
                string[] fields = LoaderSupport.ExtractQuotes(line,",");
                return fields.Length == 8;
            }
        }

        protected override bool Parse(string line)
        {
            return false;
        }

        public override object Current
        {
            get { return current; }
        }
    }
}
