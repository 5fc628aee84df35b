/*
 * Fills the web-gateway record from the named columns of a W3C extended log written by a
 * Clearswift web appliance. Verify accepts lines that match the declared header, and also lines
 * that carry one extra true/false value when the header lacks x-remoteuser. Convert then reads
 * columns by name, turning failed numeric or IP parses into zero or blank values. Only a bad
 * timestamp rejects a line.
 */
#region

using System;
using System.Net;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using JetBrains.Annotations;

#endregion

namespace SyviNia.Loader.Formats {
    [PublicAPI]
    [Serializable]
    [FormatInfo("Clearswift", "Secure Web Gateway W3C", "")]
    [FormatSchema(typeof(ClearswiftMIMESweeperWebApplianceSchema))]
    [W3Software("Clearswift SECURE Web Gateway", "Clearswift Web Appliance")]
    public class ClearswiftSecureWebGatewayW3CFormat : W3Format {
        #region Variables

        private ClearswiftMIMESweeperWebApplianceSchema current;

        #endregion

        #region Constructors and destructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ClearswiftSecureWebGatewayW3CFormat() {
        }

        #endregion

        #region Properties

        public override object Current {
            get {
                return current;
            }
        }

        #endregion

        #region Methods

        public override bool Open() {
            current = new ClearswiftMIMESweeperWebApplianceSchema();

            return base.Open();
        }

        public override void Close() {
            base.Close();

            current = null;
        }

        /// <summary>
        /// If the line does not fit the declared header and the header has no x-remoteuser column,
        /// a last value of "true" or "false" (case-insensitive) is taken as that column: it is
        /// added and the check repeated. If the check still fails, the added column is removed
        /// again so the header is left unchanged.
        /// </summary>
        protected override bool Verify(string[] values) {
            //Do the values match the header fields as they are?
            if(base.Verify(values)) {
                return true;
            }

            //Does the file have the 'x-remoteuser' field?
            if(!Has("x-remoteuser")) {
                if(values[values.Length - 1].ToLower() == "true" || values[values.Length - 1].ToLower() == "false") {
                    AddHeaderField("x-remoteuser");

                    if(base.Verify(values)) {
                        return true;
                    }

                    RemoveLastHeaderField();
                }
            }

            return false;
        }

        /// <summary>
        /// Date and time must together match "yyyy-MM-dd HH:mm:ss" exactly; a mismatch is the only
        /// case that records an Issue and rejects the line.
        /// </summary>
        protected override bool Convert(string line) {
            var dt = DateTime.MinValue;
            int status;
            long sz;
            IPAddress ip;
            WebAddress site;

            var t = this["date"] + " " + this["time"];
            if(!TryDateTime(t, "yyyy-MM-dd HH:mm:ss", out dt)) {
                return Issues.AddIssue("Timestamp", t, line);
            }
            current.DateTime = dt;

            // Unparseable status, sizes and IPs fall back to 0 or IPHelper.Blank instead of
            // rejecting the line.
            if(!int.TryParse(this["sc-status"], out status)) {
                status = 0;
            }
            current.StatusCode = status;

            if(!long.TryParse(this["x-req-size"], out sz)) {
                sz = 0;
            }
            current.RequestSize = sz;

            if(!long.TryParse(this["bytes"], out sz)) {
                sz = 0;
            }
            current.Size = sz;

            if(!IPAddress.TryParse(this["c-ip"], out ip)) {
                ip = IPHelper.Blank;
            }
            current.ClientIp = ip;
            current.ClientDns = this["c-dns"];

            if(!IPAddress.TryParse(this["s-ip"], out ip)) {
                ip = IPHelper.Blank;
            }
            current.ServerIp = ip;
            // A category list such as "'News', 'Sport'" is split on commas and each part trimmed
            // of single quotes and spaces.
            current.Category = LoaderSupport.Trim(this["x-category"].Split(','), '\'', ' ');
            current.User = this["x-user"];

            // A URI that does not parse is still kept, prefixed with "invalid:", so the raw text
            // is preserved.
            if(!WebAddress.TryParse(this["cs-uri"], out site)) {
                site = WebAddress.Parse("invalid:" + this["cs-uri"]);
            }

            current.Site = site;
            // Only the text "true", in any case, counts as a remote user; any other value gives
            // false.
            current.RemoteUser = this["x-remoteuser"].ToLower() == "true";

            return true;
        }

        #endregion
    }
}
