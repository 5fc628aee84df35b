namespace SyviNia.Vantage.WebModule
{
    public partial class Profile
    {
        protected global::System.Web.UI.WebControls.Label nameLabel;
        protected global::System.Web.UI.WebControls.Label usernameLabel;
        protected global::System.Web.UI.WebControls.Label emailLabel;
        protected global::System.Web.UI.WebControls.Label groupLabel;
        protected global::System.Web.UI.WebControls.Label managerLabel;
        protected global::System.Web.UI.WebControls.Label subordinatesLabel;
    }
}
