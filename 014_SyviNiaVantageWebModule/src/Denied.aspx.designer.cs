namespace SyviNia.Vantage.WebModule
{
    public partial class Denied
    {
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.Label deniedFromLabel;
        protected global::System.Web.UI.WebControls.Button okButton;
    }
}
