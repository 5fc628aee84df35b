/*
 * Registers two Cisco WSA access-log formats, W3C and plain, that only add attributes to the
 * IronPort WSA formats they extend. Both inherit all parsing and use IronPortWSASchema, and the
 * W3C format's software and version attributes are "*".
 */
using System;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatInfo("Cisco Firewall", "WSA W3C Access Logs", "")]
    [W3Software("*")]
    [W3Version("*")]
    [FormatSchema(typeof(Formats.Schemas.IronPortWSASchema))]
    public class CiscoWSAW3CFormat : IronPortW3CWSAFormat
    {
        #region Constructors (1) 

        public CiscoWSAW3CFormat()
        {

        }
        #endregion Constructors 
    }



    [Serializable]
    [FormatInfo("Cisco Firewall", "WSA Access Logs", "")]
    [FormatSchema(typeof(Formats.Schemas.IronPortWSASchema))]
    public class CiscoWSAFormat : IronPortWSAFormat
    {
        #region Constructors (1) 

        public CiscoWSAFormat()
        {
        }
        #endregion Constructors 
    }
}
