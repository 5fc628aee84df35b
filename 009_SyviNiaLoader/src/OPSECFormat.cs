/*
 * Registers a loader for the OPSEC scheme that yields no data: it never opens, detects or finds a
 * record, Size and BytesUsed stay 0, and Current is null.
 */
using System;

namespace SyviNia.Loader
{
    [Serializable]
    [FormatUriScheme("OPSEC")]
    public class OPSECFormat : Format
    {
        /// <summary>
        /// Position is the only value this format keeps; the setter stores it unchanged, whatever
        /// its range.
        /// </summary>
        private long position = 0;

        public OPSECFormat() : base()
        {
        }

        public override object Current
        {
            get 
            {
                return null;
            }
        }

        public override bool More()
        {
            return false;
        }

        public override bool FoundHit()
        {
            return false;
        }

        public override void Reset()
        {
        }

        public override long Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        public override long Size
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public override long BytesUsed
        {
            get { return 0; }
        }

        /// <summary>
        /// Open always returns false, so a caller sees this source as one that cannot be opened.
        /// </summary>
        public override bool Open()
        {
            return false;
        }

        public override void Close()
        {
        }

        public override bool Detect()
        {
            return false;
        }
    }
}
