#region

using System;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using SyviNia.Library;

#endregion

namespace SyviNia.Loader
{
    /// <summary>
    /// A Format reader for Event Log Files.  
    /// </summary>
    [Serializable]
    public abstract class EVTXFormat : StreamFormat
    {
        /// <summary>
        /// Holds the record last returned by ReadEvent; it is null once the log is exhausted.
        /// The reader (an EventLogReader) and the record (an EventRecord) are held as IDisposable
        /// so that the format loads where the event log reader types are missing (not Windows).
        /// </summary>
        private IDisposable _reader;
        private IDisposable _hit;
        private long _bytesUsed;
        private long _position;
        protected string OriginalLogLine;
        protected string NewPath;
        protected bool Compressed;


        #region StreamFormat Members

        /// <summary>
        /// Advances to the next item in the format.
        /// </summary>
        /// <returns>
        /// True if successfully positioned to next item, false on failure or if no more items are available.
        /// </returns>
        /// <remarks>
        /// <para>
        /// An item is defined as the next logical unit from the perspective of the format.
        /// <para>For instance the next line or the next database timestamp.</para>
        /// </para>
        /// </remarks>
        public override bool More()
        {
            try
            {
                if (_reader != null)
                {
                    _hit = ((EventLogReader)_reader).ReadEvent();

                    // Position counts the records read, so the final call that returns null does
                    // not advance it.
                    if (_hit != null)
                    {
                        _position++;
                        // RecordId is nullable; reading .Value on a record without one throws,
                        // which the general catch below turns into an Issue and a false return.
                        OriginalLogLine = "Log line at record: " + ((EventRecord)_hit).RecordId.Value;
                    }


                    return (_hit != null);
                }
                // No reader means Open did not succeed or Close has already run.
                OriginalLogLine = null;
                return false;
            }
            catch (ObjectDisposedException exception)
            {
                // A reader disposed by Close mid-read ends the run quietly: it is logged, but no
                // Issue is added.
                ThreadTrace.Write("WindowsEventLogsFormat.More: " +
                                  "Received ObjectDisposedException for '{0}': {1}",
                                  ConnectionString, exception);
                return false;
            }
            catch (Exception exception)
            {
                ThreadTrace.Write("WindowsEventLogsFormat.More: Error in '{0}': {1}",
                                  ConnectionString, exception);
                Issues.Add(new Issue(exception));
                return false;
            }
        }

        /// <summary>
        /// Returns the format to its initial state.
        /// </summary>
        public override void Clear()
        {
            _position = 0;
            _bytesUsed = 0;
            base.Clear();
        }

        /// <summary>
        /// Gets the size of the format in items.
        /// </summary>
        /// <value>
        /// The size of the format in items.
        /// </value>
        public override long Size
        {
            get
            {
                // Every get queries a new session against NewPath, so Size is only meaningful
                // after Open has set it; an unknown record count gives 0.
                EventLogSession session = new EventLogSession();
                EventLogInformation info = session.GetLogInformation(NewPath, PathType.FilePath);

                if (info != null)
                {
                    if (info.RecordCount != null)
                    {
                        return (long)info.RecordCount;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Returns the current position in the format.
        /// </summary>
        /// <value>
        /// The current position in the format.
        /// </value>
        public override long Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        /// <summary>
        /// Returns the number of bytes used by the format (output).
        /// </summary>
        /// <value>
        /// The number of bytes used by the format (output).
        /// </value>
        public override long BytesUsed
        {
            get
            {
                return _bytesUsed;
            }
        }

        /// <summary>
        /// Returns the format back to its initial state.
        /// </summary>
        public override void Reset()
        {
            _position = 0;
            _bytesUsed = 0;
            if (_reader != null)
            {
                SeekReaderToStart();
            }
        }

        /// <summary>
        /// Moves the open reader back to the first record. Kept apart from Reset, as OpenReader is
        /// from Open, so that Reset still runs where the event log reader types are missing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SeekReaderToStart()
        {
            ((EventLogReader)_reader).Seek(SeekOrigin.Begin, 0);
        }

        /// <summary>
        /// Initializes the format reader.
        /// </summary>
        /// <returns>True if successful; False on failure.</returns>
        /// <remarks>
        /// Any initialization logic needed.
        /// (That is not done in the constructor).
        /// </remarks>
        public override bool Open()
        {
            if (!base.Open())
            {
                return false;
            }
            // Drops the first 8 characters of the connection string. A string of exactly 8 gives
            // an empty path, and a shorter one throws.
            NewPath = ConnectionString.Substring(8);
            Compressed = false;
            // A '?' marks an entry inside an archive. EventLogReader needs a real file path, so
            // the entry's data in Stream is copied to a temp file named after the text following
            // '?'.
            if (ConnectionString.Contains("?"))
            {
                string[] items = Path.GetFileName(ConnectionString).Split('?');
                NewPath = Path.GetTempPath() + Path.GetFileName(items[1]);
                // Set before the copy so that Close deletes the temp file even if the copy fails
                // partway.
                Compressed = true;
                try
                {

                    // FileMode.Create overwrites any temp file already at that name.
                    using (FileStream fs = new FileStream(NewPath, FileMode.Create))
                    {

                        Stream.CopyTo(fs);
                    }
                }
                catch (Exception e)
                {
                    ThreadTrace.Write("EVTXFormat.OPEN(): Problem creating temp file for " + NewPath + ":" + e.ToString());
                    return Issues.AddFatal(e.Message);
                }
            }

            ThreadTrace.Write("EVTXFormat.OPEN(): Starting session for " + NewPath);
            try
            {
                return OpenReader();
            }
            catch (Exception e)
            {
                ThreadTrace.Write("EVTXFormat.OPEN(): E: opening Log Reader error: " + e.ToString());
                return Issues.AddFatal("Error opening reader to log. : " + e.Message);
            }
        }

        /// <summary>
        /// Opens the reader on NewPath. Kept apart from Open so that where the event log reader
        /// types are missing (not Windows) only this call fails, and Open records that as the
        /// format's issue.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool OpenReader()
        {
            try
            {
                _reader = new EventLogReader(new EventLogQuery(NewPath, PathType.FilePath, "*"));
                // Resumes at a saved Position; the offset is a record count from the start of the
                // log.
                if (Position > 0)
                {
                    ((EventLogReader)_reader).Seek(SeekOrigin.Begin, Position);
                }
         
            }

            catch (EventLogNotFoundException e)
            {
                ThreadTrace.Write("EVTXFormat.OPEN(): EV: " + e.ToString());
                return Issues.AddFatal(e.Message);
            }
            catch (EventLogException e)
            {
                ThreadTrace.Write("EVTXFormat.OPEN(): EL: " + e.ToString());
                return Issues.AddFatal(e.Message);
            }
            
            return true;
        }

        /// <summary>
        /// Closes the format reader.
        /// </summary>
        public override void Close()
        {
            base.Close();
            ThreadTrace.Write("EVTXFormat.Close: Closing '{0}'", NewPath);
            try
            {
                // The record is disposed before the reader, and pending reads are cancelled before
                // the reader is disposed.
                if (_hit != null)
                {
                    _hit.Dispose();
                }
                if (_reader != null)
                {
                    CancelReading();
                    _reader.Dispose();
                }
                _hit = null;
                _reader = null;
                ThreadTrace.Write("EVTXFormat.Close: Closed " + NewPath);
            }
            catch (Exception e)
            {
                ThreadTrace.Write("EVTXFormat.Close: Error while closing " + NewPath + ": " + e.ToString());
                Issues.AddFatal(e.Message);
                // Fields are cleared on failure too, so a later Close does not touch the same
                // objects again.
                _hit = null;
                _reader = null;
            }
            try
            {
                // Only the temp copy is deleted; an uncompressed log is read in place and never
                // removed.
                if (Compressed)
                {
                    if (File.Exists(NewPath))
                    {
                        File.Delete(NewPath);
                    }
                }
            }
            catch (Exception e)
            {
                ThreadTrace.Write("EVTXFormat.Close: Deleting temp file error: " + NewPath + ": " + e.ToString());
                Issues.AddFatal(e.Message);
            }
        }

        /// <summary>
        /// Cancels a read still pending on the reader; kept apart from Close like OpenReader.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CancelReading()
        {
            ((EventLogReader)_reader).CancelReading();
        }

        /// <summary>
        /// Parse the current hit.
        /// </summary>
        /// <returns>True on success.</returns>
        /// <remarks>
        /// Any parsing needed.
        /// (That is not done in the More() method).
        /// </remarks>
        public override bool FoundHit()
        {
            if (_hit != null)
            {
                bool worked = Parse(_hit);
                // BytesUsed counts successfully parsed records, not bytes.
                if (worked) _bytesUsed++ ;
                return worked;
            }
            return false;
        }

        /// <summary>
        /// Abstract Parse method child classes will implement.
        /// </summary>
        /// <param name="line">The EventRecord to parse.</param>
        /// <returns></returns>
        protected abstract bool Parse(object line);

        #endregion
    }
}
