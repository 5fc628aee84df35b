/*
 * Extends the IronPort WSA Squid schema with three more result codes, each a plain string marked
 * Normalised like the parent's text columns. All other fields come from the base type.
 */
using SyviNia.Common;
using SyviNia.Loader;

namespace SyviNia.Loader.Formats.Schemas
{
    [DisplayName("IronPort WSA Squid Details Format")]
    public class IronPortWSASquidDetailSchema : IronPortWSASquidSchema
    {
        private string cmfCode;
        private string dcfCode;
        private string errCode;

        [DisplayName("CMF Code")]
        [Normalised]
        public string CMFCode
        {
            get { return cmfCode; }
            set { cmfCode = value; }
        }

        [DisplayName("DCF Code")]
        [Normalised]
        public string DCFCode
        {
            get { return dcfCode; }
            set { dcfCode = value; }
        }

        [DisplayName("ERR Code")]
        [Normalised]
        public string ERRCode
        {
            get { return errCode; }
            set { errCode = value; }
        }

    }



}
