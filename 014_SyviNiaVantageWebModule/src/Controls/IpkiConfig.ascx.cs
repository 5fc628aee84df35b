/*
 * Lets a user pick which client-certificate value to use: a field from the certificate sent with
 * the request, a field name typed by hand, or an extension OID with an optional field inside it.
 * Each load rebuilds the dropdown from the request's certificate keys and keeps the earlier
 * choice. With no certificate, it switches to manual entry. The three string properties read and
 * write the radio, checkbox and text box state, and each getter returns an empty string for a mode
 * that is not chosen.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;

namespace SyviNia.Vantage.WebModule.Controls
{
    /// <summary>
    /// Provides UI for capturing / displaying certificated data.
    /// </summary>
    public partial class IpkiConfig : System.Web.UI.UserControl
    {
        /// <summary>
        /// Handle page setup.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Make the control visible
            ipkiFieldNoSelectPanel.Visible = !Request.ClientCertificate.IsPresent;
            ipkiFieldSelectPanel.Visible = Request.ClientCertificate.IsPresent;

            if (Request.ClientCertificate.IsPresent)
            {
                // Read the selection before Clear, because Clear throws away the items and their
                // selected state. It is applied again key by key below.
                string currentSelection = ipkiFieldSelectBox.SelectedValue;
                ipkiFieldSelectBox.Items.Clear();

                foreach (string key in Request.ClientCertificate.Keys)
                {
                    ListItem li = new ListItem();
                    // CleanValue shortens the shown value. For example, a 30-character value
                    // becomes its first 24 characters plus "...".
                    li.Text = String.Format("{0} ({1})", key, CleanValue(Request.ClientCertificate[key]));
                    li.Value = key;
                    li.Selected = (currentSelection == key);

                    ipkiFieldSelectBox.Items.Add(li);
                }
            }
            else
            {
                // No selection available, enter it manualy
                ipkiSpecifyRadio.Checked = true;
            }
        }

        /// <summary>
        /// Clean up field values for displaying.
        /// </summary>
        /// <param name="input">Input value.</param>
        /// <returns>Clean value.</returns>
        private string CleanValue(string input)
        {
            StringBuilder clean = new StringBuilder();

            // Control characters are dropped before the length check, so they do not count toward
            // the 24-character limit.
            for (int x = 0; x < input.Length; x++)
                if (!char.IsControl(input[x])) clean.Append(input[x]);

            if (clean.Length > 24)
            {
                clean.Length = 24;
                clean.Append("...");
            }

            return clean.ToString();
        }

        public string SelectedField
        {
            get
            {
                // The extension mode takes priority, so the field is empty whenever an extension
                // OID is chosen.
                if (ipkiExtensionRadio.Checked)
                    return "";
                else if (ipkiSelectRadio.Checked)
                    return ipkiFieldSelectBox.SelectedValue.Trim();
                else if (ipkiSpecifyRadio.Checked)
                    return ipkiFieldSpecifyBox.Text.Trim();

                return "";
            }
            set
            {
                ipkiFieldSpecifyBox.Text = value;

                // Only items already loaded by Page_Load can match. Before that, or with no
                // certificate, the value falls back to manual entry.
                ListItem li = ipkiFieldSelectBox.Items.FindByValue(value);
                if (li != null)
                {
                    ipkiFieldSelectBox.ClearSelection();
                    li.Selected = true;
                    ipkiSelectRadio.Checked = true;
                }
                else
                {
                    ipkiSpecifyRadio.Checked = true;
                }
            }
        }

        public string SelectedExtension
        {
            get
            {
                if (ipkiExtensionRadio.Checked)
                    return ipkiExtensionOidBox.Text.Trim();

                return "";
            }
            set
            {
                ipkiExtensionOidBox.Text = value;
                // An empty value unchecks the extension radio, and any other value checks it.
                ipkiExtensionRadio.Checked = value != "";
            }
        }

        public string SelectedExtensionField
        {
            get
            {
                if (ipkiExtensionFieldCheckbox.Checked)
                    return ipkiExtensionFieldBox.Text.Trim();

                return "";
            }
            set
            {
                ipkiExtensionFieldBox.Text = value;
                // As with the extension, an empty value clears the checkbox.
                ipkiExtensionFieldCheckbox.Checked = value != "";
            }
        }
    }
}
