using System;
using System.Net;
using System.Xml.Serialization;

using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Schema definition for a Infoblox NIOS log line.
    /// </summary>
    [Serializable()]
    [IPv6FormatAttribute()]
    [DisplayName("Infoblox NIOS")]
    [FallbackSummary("User", "Combination of User and Source IP",
        new string[] { "[User]", "[SourceIPPort.Address.ToString]" },
        typeof(string), "User")]
    public class InfobloxNIOSSchema : WebSchema
    {
        /// <summary>
        /// Base constructor.
        /// </summary>
        public InfobloxNIOSSchema() : base()
        {
        }

        /// <summary>
        /// Clones the schema, including all settings.
        /// </summary>
        /// <returns>A clone of this schema.</returns>
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region data

        /// <summary>
        /// The source ip and port address.
        /// </summary>
        private IPEndPoint sourceIPPort = new IPEndPoint(IPHelper.Blank, 0);

        /// <summary>
        /// The ip and port address that originated the log item.
        /// </summary>
        [BasicAttribute()]
        [DisplayName("Source")]
        [ImageName("Computer")]
        public IPEndPoint SourceIPPort
        {
            get
            {
                // The class FallbackSummary reads "[SourceIPPort.Address.ToString]", so this name
                // and the Address member must stay as they are. The default is IPHelper.Blank with
                // port 0.
                return sourceIPPort;
            }
            set
            {
                // Null is accepted here and would leave the fallback path nothing to read Address
                // from.
                sourceIPPort = value;
            }
        }

        #endregion
    }
}
