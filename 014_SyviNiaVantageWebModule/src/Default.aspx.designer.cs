namespace SyviNia.Vantage.WebModule
{
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel poweredPanel;
        protected global::System.Web.UI.WebControls.Panel credentialsPanel;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox usernameBox;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox passwordBox;
        protected global::System.Web.UI.WebControls.Button loginButton;
        protected global::System.Web.UI.WebControls.Label errorLabel;
    }
}
