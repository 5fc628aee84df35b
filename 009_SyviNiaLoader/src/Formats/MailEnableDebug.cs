/*
 * Recognises a tab-separated log whose second line splits into exactly two fields; Parse returns
 * false for every line it is given.
 */
using System;
using Gen = System.Collections.Generic;
using System.IO;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatSchema(typeof(Schemas.MailEnableDebug))]
    public class MailEnableDebug : TextFormat
    {
        private static char[] Seperators = new char[1] { '\t' };
        Schemas.MailEnableDebug current;

        /// <summary>
        /// The first line is read and ignored, so a file matches only on the width of its second
        /// line.
        /// </summary>
        public override bool Detect()
        {
            using (StreamReader reader = new StreamReader(LoaderSupport.GetStream(ConnectionString)))
            {
                reader.ReadLine();
                string line = reader.ReadLine();
                string[] fields = line.Split(Seperators);
                return fields.Length == 2;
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
