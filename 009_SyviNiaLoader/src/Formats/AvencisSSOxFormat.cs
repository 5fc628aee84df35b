/*
 * Parses semicolon-separated single sign-on audit lines, decoded as UTF-16 text. Lines with fewer
 * than nine fields are skipped, and extra fields are ignored. An unparsable date or client address
 * falls back to a default instead of rejecting the line.
 */
using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Avencis", "SSOx", "")]
    [FormatSchema(typeof(AvencisSSOxSchema))]
    public class AvencisSSOxFormat : TextFormat
    {
        private AvencisSSOxSchema current;

        public override object Current
        {
            get { return current; }
        }

        public override bool Open()
        {
            current = new AvencisSSOxSchema();
            // The encoding is set before base.Open, so the stream is decoded as UTF-16
            // little-endian.
            Encode = System.Text.Encoding.Unicode;
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            current = null;
        }

        public override bool Detect()
        {
            return true;
        }

        protected override bool Parse(string line)
        {
            if (line.Length == 0)
            {
                return false;
            }

            string[] parts = line.Split(';');

            if (parts.Length < 9)
            {
                return false;
            }

            DateTime datetime;
            // The time ends with a colon and up to three fraction digits (FFF allows fewer); if it
            // cannot be parsed, DateTime.MinValue is stored.
            if (!TryDateTime(parts[0].ToString(), "dd/MM/yyyy HH:mm:ss:FFF", out datetime))
            {
                datetime = DateTime.MinValue;
            }
            current.DateTime = datetime;

            IPAddress clientIP;
            // An unparsable client address is stored as IPHelper.Blank.
            if (!IPAddress.TryParse(parts[1], out clientIP))
            {
                clientIP = IPHelper.Blank;
            }
            current.ClientIP = clientIP;

            current.HostName = parts[4];
            current.User = parts[5];
            current.Type = parts[6];
            current.Application = parts[7];
            // Fields 5 to 8 map to user, type, application and message, so a message that contains
            // ';' is cut at its first semicolon.
            current.Message = parts[8];

            return true;
        }

    }
}
