/*
 * Code-behind for a control that edits upload transfer settings: three radio buttons for the
 * mechanism, plus a data port box and a file share box. The properties read and write these child
 * controls directly, so they work only once the controls exist.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Controls
{
    public class UploadConfig : System.Web.UI.UserControl
    {
        protected Panel Panel1;
        protected RadioButton webServiceRadio;
        protected Panel Panel2;
        protected Label Label1;
        protected Panel Panel3;
        protected RadioButton dataPortRadio;
        protected Panel Panel4;
        protected Label Label2;
        protected Label Label3;
        protected TextBox dataPortBox;
        protected Panel Panel5;
        protected RadioButton fileShareRadio;
        protected Panel Panel6;
        protected Label Label4;
        protected Label Label5;
        protected TextBox fileShareLocationBox;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public TransferMechanism UploadMode
        {
            get
            {
                // DataPort is checked first, then FileShare. WebService is returned when neither
                // of those radios is checked.
                if (dataPortRadio.Checked) return TransferMechanism.DataPort;
                if (fileShareRadio.Checked) return TransferMechanism.FileShare;
                return TransferMechanism.WebService;
            }
            set
            {
                // Only the matching radio is set. An enum value not listed here leaves every radio
                // as it was.
                switch (value)
                {
                    case TransferMechanism.WebService:
                        webServiceRadio.Checked = true;
                        break;

                    case TransferMechanism.DataPort:
                        dataPortRadio.Checked = true;
                        break;

                    case TransferMechanism.FileShare:
                        fileShareRadio.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Empty, non-numeric or out-of-range text returns 0. For example, "8080" gives 8080 and
        /// "abc" gives 0.
        /// </summary>
        public int UploadDataPort
        {
            get
            {
                int val = 0;
                if (int.TryParse(dataPortBox.Text, out val)) return val;
                return 0;
            }
            set
            {
                dataPortBox.Text = value.ToString();
            }
        }

        public string UploadShareLocation
        {
            get
            {
                // Returns the box text unchanged, with no trimming or validation.
                return fileShareLocationBox.Text;
            }
            set
            {
                fileShareLocationBox.Text = value;
            }
        }
    }
}
