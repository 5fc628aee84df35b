/*
 * Page code-behind whose load and timer-tick handlers have empty bodies, so no server-side work
 * runs when the page loads or when the timer ticks.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SyviNia.Loader;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Analysis
{
    public partial class ProtoUI : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void Timer1_Tick(object sender, EventArgs e)
        {
            
        }
    }
}
