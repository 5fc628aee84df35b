namespace SyviNia.Vantage.WebModule
{
    public partial class Logout
    {
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Button logoutButton;
        protected global::System.Web.UI.WebControls.Button cancelButton;
    }
}
