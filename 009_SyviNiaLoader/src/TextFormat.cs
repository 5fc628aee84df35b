/*
 * Turns the stream into lines for a subclass's Parse. Open wraps the stream in a StreamReader,
 * More reads the next line into logLine, and FoundHit passes that line to Parse, so More must run
 * before each FoundHit. MultiHits lets a subclass get several Parse calls from one line: while it
 * is set, More reads nothing, keeps returning true, and Parse receives null. Position is corrected
 * for the reader's buffer so it points at the next unread character rather than at the end of the
 * last block read.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;

using SyviNia.Library;

namespace SyviNia.Loader
{
    /// <summary>
    /// Format that handles a text-file.
    /// </summary>
    [Serializable]
    public abstract class TextFormat : StreamFormat
    {
        private StreamReader reader;

        /// <summary>
        /// Encoding used when no byte order mark is found; Close clears it, so it must be set again
        /// before each Open.
        /// </summary>
        private Encoding encode;

        private bool multiHits;

        /// <summary>
        /// logLine is the current line (null while MultiHits is on), previousLogLine is the one
        /// before it, and origLogLine is the last non-null line read.
        /// </summary>
        protected string logLine;
        protected string previousLogLine;
        protected string origLogLine;

        /// <summary>
        /// Holds the character count of the current line, not a byte count; FoundHit sets it.
        /// </summary>
        protected long bytesUsed;

        /// <summary>
        /// Receives the line read by More, or null when the call comes from MultiHits; exceptions
        /// are caught by FoundHit.
        /// </summary>
        protected abstract bool Parse(string line);

        protected TextFormat()
            : base()
        {
        }

        protected StreamReader Reader
        {
            get { return reader; }
        }

        public Encoding Encode
        {
            get { return encode; }
            set { encode = value; }
        }

        /// <summary>
        /// Set to true to indicate that several hits may be generated from one line.
        /// </summary>
        public bool MultiHits
        {
            get { return multiHits; }
            set { multiHits = value; }
        }

        /// <summary>
        /// Stream.Position is ahead by the characters still buffered (two bytes each for UTF-16), so
        /// the reader's private charPos/charLen fields are read to get the true offset. E.g. stream
        /// at 4096, charLen 4096, charPos 100 gives 100. The field names depend on the StreamReader
        /// implementation ("charPos" or "_charPos").
        /// </summary>
        public override long Position
        {
            get
            {
                // An unopened, closed or non-seekable source reports 0.
                if (Reader == null || Stream == null || !Stream.CanSeek)
                    return 0;
                else
                {
                    int width = reader.CurrentEncoding is UnicodeEncoding ? 2 : 1;
                    Type t = this.Reader.GetType();
                    string prefix = t.GetField("charPos", BindingFlags.NonPublic | BindingFlags.Instance) != null ? "" : "_";
                    int pos = (int)t.InvokeMember(prefix + "charPos", BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetField, null, this.Reader, null);
                    int len = (int)t.InvokeMember(prefix + "charLen", BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetField, null, this.Reader, null);
                    return Stream.Position - (long)(len - pos) * width;
                }
            }
            set
            {
                // E.g. 1001 becomes 1000 for UTF-16; StreamFormat's rule of rewinding past a known
                // size still applies afterwards.
                if (reader.CurrentEncoding is UnicodeEncoding)
                    value -= value % 2; // Must be even to avoid field swaping (so each char is complete)
                base.Position = value;
                // Drops characters the reader had already buffered from the old position, so the
                // next ReadLine starts at the new one. This requires an open reader.
                reader.DiscardBufferedData();
            }
        }

        public bool TryDateTime(string field, out DateTime date)
        {
            return LoaderSupport.TryDateTime(field, UserDateTimeFormat, out date);
        }

        public bool TryDateTime(string field, string dateFormat, out DateTime date)
        {
            return LoaderSupport.TryDateTime(field, UserDateTimeFormat, dateFormat, out date);
        }

        public override bool Open()
        {
            ThreadTrace.Write("TextFormat.Open: Opening loader for '{0}'", ConnectionString);

            // Success is judged from Stream below rather than from this call's return value.
            base.Open();

            // Each Open starts in single-hit mode.
            multiHits = false;

            if (Stream != null)
            {
                ThreadTrace.Write("TextFormat.Open: Opening stream reader for '{0}'", ConnectionString);
                // Without Encode, the reader detects the encoding from a byte order mark and
                // otherwise falls back to UTF-8.
                if (this.Encode == null)
                    reader = new StreamReader(Stream, true);
                else
                    reader = new StreamReader(Stream, Encode, true);
                ThreadTrace.Write("TextFormat.Open: Opened stream reader for '{0}'", ConnectionString);
                return true;
            }
            else
            {
                ThreadTrace.Write("TextFormat.Open: No stream for '{0}'", ConnectionString);
                return Issues.AddFatal(Resources.Strings.Localizer["Format.NoDataStream"]);
            }
        }

        public override void Close()
        {
            ThreadTrace.Write("TextFormat.Close: Closing stream reader for '{0}'", ConnectionString);

            if (reader != null)
                try
                {
                    // Closing a StreamReader also closes the stream under it; base.Close below
                    // then clears the Stream reference.
                    reader.Close();
                }
                catch
                {
                    ThreadTrace.Write("TextFormat.Close: stream reader close go boom! for '{0}'", ConnectionString);
                }
                finally
                {
                    // The reader is cleared even if Close threw, so later More calls report no
                    // data.
                    reader = null;
                }
            ThreadTrace.Write("TextFormat.Close: Closed stream reader for '{0}'", ConnectionString);

            encode = null;

            base.Close();
        }

        public string OriginalLogLine
        {
            get { return origLogLine; }
        }

        public override bool More()
        {
            try
            {
                if (reader != null)
                {
                    // previousLogLine advances on every call, including MultiHits calls where
                    // logLine stays null.
                    previousLogLine = logLine;
                    logLine = null;
                    if (!MultiHits)
                        logLine = reader.ReadLine();
                    if (logLine != null)
                        origLogLine = logLine;
                    // With MultiHits set, this returns true without reading, so a subclass must
                    // clear MultiHits to move on to the next line.
                    return logLine != null || MultiHits;
                }
                else
                {
                    logLine = null;
                    previousLogLine = null;
                    origLogLine = null;
                    return false;
                }
            }
            catch (ObjectDisposedException ode)
            {
                ThreadTrace.Write("TextFormat.More: Received ObjectDisposedException for '{0}': {1}", ConnectionString, ode);
                return false; // makes it stop parsing nothing we can do about it, after all if it's closed it's closed
            }
            catch (Exception ex)
            {
                ThreadTrace.Write("TextFormat.More: Error in '{0}': {1}", ConnectionString, ex);

                Issues.Add(new Issue(ex));
                return false;
            }
        }

        public override bool FoundHit()
        {
            // Counts the characters of the line; it stays 0 for null MultiHits calls.
            bytesUsed = 0;

            if (logLine != null || this.MultiHits)
            {
                if (logLine != null)
                    bytesUsed = logLine.Length;

                try
                {
                    return Parse(logLine);
                }
                catch (Exception ex)
                {
                    // Clear is inherited from the base type; the failing line is recorded as an
                    // issue and counts as no hit.
                    Clear();

                    Issues.Add(new Issue(ex, logLine));

                    ThreadTrace.Write("TextFormat.FoundHit: Error in '{2}'\nLine: {0}\nException {1}", logLine, ex, ConnectionString);

                    return false;
                }
            }
            else
                return false;
        }

        public override long BytesUsed
        {
            get { return bytesUsed; }
        }

    }
}
