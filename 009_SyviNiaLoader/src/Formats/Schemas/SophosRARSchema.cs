/*
 * Models one Sophos UTM remote access report record as a NetworkSchema subclass. It holds a user,
 * a service, a duration and byte counts in and out, each behind a pass-through property. The
 * FallbackSummary attribute names User and SourceIPPort.Address by string, so renaming User means
 * updating those strings too.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("Sophos UTM - Remote Access Report")]
    [FallbackSummary("User", "A combination of Username and Source IP)", new string[] {"[User]", "[SourceIPPort.Address.ToString]"}, typeof(string), "User")]
    public class SophosRARSchema : NetworkSchema
    {
        string user = "";
        string service = "";
        // Duration starts at TimeSpan.Zero and both byte counters start at 0. These three are the
        // properties tagged Summable.
        TimeSpan duration = TimeSpan.Zero;
        long bytesIn = 0;
        long bytesOut = 0;
       

        public SophosRARSchema()
        {

        }

        #region Mapped Fields

        [Basic, Normalised, DisplayName("Username"), ImageName("User"), Description("The username as recorded in the log file")]
        public string User { get { return user; } set { user = value; } }

        [Normalised, DisplayName("Service"), ImageName("ProtocolApplication"), Description("The service used by the device that generated the traffic message.")]
        public string Service { get { return service; } set { service = value; } }

        [Basic, Summable]
        public TimeSpan Duration { get { return duration; } set { duration = value; } }

        [Basic, ByteSize, Summable, DisplayName("Bytes In")]
        public long BytesIn { get { return bytesIn; } set { bytesIn = value; } }

        [Basic, ByteSize, Summable, DisplayName("Bytes Out")]
        public long BytesOut { get { return bytesOut; } set { bytesOut = value; } }

        #endregion
    }
}
