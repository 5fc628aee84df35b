namespace SyviNia.Vantage.WebModule.Options.Storages
{
    public partial class Default
    {
        protected global::SyviNia.Vantage.WebModule.Controls.OptionsList OptionsList;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::SyviNia.Vantage.WebModule.Controls.OrganizationFilter organizationFilter;

        protected global::SyviNia.Vantage.WebModule.Controls.WebView storageView;
    }
}
