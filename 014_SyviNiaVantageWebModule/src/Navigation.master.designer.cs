namespace SyviNia.Vantage.WebModule
{
    public partial class Navigation
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Panel poweredPanel;
        protected global::System.Web.UI.WebControls.Label headerSubLabel;
        protected global::System.Web.UI.WebControls.Label pageTitleLabel;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
    }
}
