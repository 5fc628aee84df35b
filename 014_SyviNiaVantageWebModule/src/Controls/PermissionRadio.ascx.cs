using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace SyviNia.Vantage.WebModule.Controls
{
    /// <summary>
    /// Provides a composite control for selecting permission levels.
    /// </summary>
    [DefaultProperty("Text"), ToolboxData("<{0}:PermissionRadio runat=server></{0}:PermissionRadio>")]
    public class PermissionRadio : RadioButton
    {
        #region Source
        /// <summary>
        /// The field starts at the enum's zero value. The DefaultValue attribute below only informs
        /// the designer and does not set it.
        /// </summary>
        private SyviNia.Common.PermissionMode mode = 0;

        /// <summary>
        /// Get or Set the displayed permission mode.
        /// </summary>
        [Category("Data"), DefaultValue(SyviNia.Common.PermissionMode.Allow)]
        public SyviNia.Common.PermissionMode Mode
        {
            get { return mode; }
            set { this.mode = value; }
        }
        #endregion

        /// <summary>
        /// Render the permission mode. We just write out our simple text.
        /// </summary>
        /// <param name="output">The output to write to.</param>
        protected override void RenderContents(HtmlTextWriter output)
        {
            // Only Text is written as the contents; Mode plays no part in the output here.
            output.Write(this.Text);
        }
    }
}
