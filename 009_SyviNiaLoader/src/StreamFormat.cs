/*
 * Base for formats that read one stream obtained from the connection string through
 * LoaderSupport.GetStream. Open stores the stream, and Close closes it and drops the reference.
 * When the stream can seek, Position and Size map onto it. When it cannot, Position reads as 0 and
 * Size falls back to a value a caller sets, -1 until then, so positioning still works against a
 * source whose length is unknown.
 */
using System;
using System.IO;
using SyviNia.Library;
using SyviNia.Loader.Resources;


namespace SyviNia.Loader
{
	/// <summary>
	/// Format that has direct access on the underlying stream.
	/// </summary>
	[Serializable]
	[FormatUriScheme("file:///", "sftp:///", "ftp:///", "http:///", "https:///")]
	public abstract class StreamFormat : Format
	{
		private Stream stream;

        private long size = -1; // this is in case we open a sftp and don't get the length, this keeps our position value intact during playback instead of looping over the source

		protected StreamFormat() : base()
		{
		}

		public override void Reset()
		{
			// Requires an open stream; calling Reset before Open or after Close throws.
			stream.Position = 0;
		}

		protected Stream Stream
		{
			get { return stream; }
		}

		public override long Position
		{
			get 
			{ 
                if (stream != null)
                {
                    if (stream.CanSeek)
                    {
                        return stream.Position;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                    return 0;
            }
			// A target past a known size rewinds to 0 instead, e.g. Size 1000 and value 1500 give
			// position 0. With Size -1 the value is applied directly; a stream that cannot seek
			// then throws, and the exception is caught and logged as a fatal issue.
			set
			{
                ThreadTrace.Write("StreamFormat.Position/set: Setting position to {1} for '{0}'", ConnectionString, value);
                try
				{
					if (stream != null)
                        if (this.Size >= 0 && value > this.Size)
                        {
                            stream.Position = 0;
                        }
                        else
                            stream.Position = value;
					else
					{
                        ThreadTrace.Write("StreamFormat.Position/set: Unable to set position for '{0}': No stream", ConnectionString);
						Issues.AddFatal(Strings.Localizer["StreamFormat.NoStream"]);
					}
				}
				catch (Exception ex)
				{
                    ThreadTrace.Write("StreamFormat.Position/set: Unable to set position for '{0}': {1}", ConnectionString, ex.ToString());
					Issues.AddFatal(Strings.Localizer["StreamFormat.PositioningError"] + " (" + ex.Message + ")");
				}
			}
		}

        public override long Size
        {
            get
            {
                if (stream != null)
                {
                    if (stream.CanSeek)
                    {
                        // Falls back to the stored size when the stream reports a length of -1.
                        if (stream.Length != -1)
                        {
                            return stream.Length;
                        }
                        else
                            return this.size;
                    }
                    else
                    {
                        return this.size;
                    }
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                this.size = value;
            }
        }
        
		/// <summary>
		/// Asks LoaderSupport for a stream on each call; Open keeps the result, while
		/// W3Format.Detect disposes its own.
		/// </summary>
		public System.IO.Stream GetStream()
		{
            return LoaderSupport.GetStream(this.ConnectionString, this.SftpOption);
		}

		public override bool Open()
		{
            ThreadTrace.Write("StreamFormat.Open: Opening loader for '{0}'", ConnectionString);
			try
			{
				stream = GetStream();
                ThreadTrace.Write("StreamFormat.Open: Opened loader for '{0}'", ConnectionString);
                return true;
			}
			catch (Exception ex)
			{
                ThreadTrace.Write("StreamFormat.Open: Error opening loader for '{0}': {1}", ConnectionString, ex.ToString());
				// On failure, Open returns whatever Issues.AddFatal returns.
				return Issues.AddFatal(Strings.Localizer.GetFormat("StreamFormat.ConnectionStreamFailed", ex.Message));
			}
		}

		public override void Close()
		{
            ThreadTrace.Write("StreamFormat.Close: Closing loader for '{0}'", ConnectionString);
			// Leaves the stream alone when none is open, so Close may follow a failed Open.
			if (stream != null)
			{
                ThreadTrace.Write("StreamFormat.Close: Closing stream for '{0}'", ConnectionString);
				stream.Close();
				stream = null;
			}
            ThreadTrace.Write("StreamFormat.Close: Closed loader for '{0}'", ConnectionString);
		}

		public override bool Detect()
		{
			return false;
		}
	}
}
