namespace SyviNia.Vantage.WebModule.Reports
{
	public partial class Default1
	{
		protected global::System.Web.UI.WebControls.Label Label2;

		protected global::System.Web.UI.WebControls.Label Label1;

		protected global::SyviNia.Vantage.WebModule.Controls.OrganizationFilter organizationFilter;

		protected global::SyviNia.Vantage.WebModule.Controls.WebView reportsView;
	}
}
