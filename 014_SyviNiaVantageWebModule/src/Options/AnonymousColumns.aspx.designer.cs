namespace SyviNia.Vantage.WebModule.Options
{
    public partial class AnonymousColumns
    {
        protected global::SyviNia.Vantage.WebModule.Controls.OptionsList OptionsList;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox includesBox;
        protected global::System.Web.UI.WebControls.TextBox excludesBox;
        protected global::System.Web.UI.WebControls.Button saveButton;
        protected global::SyviNia.Vantage.WebModule.Controls.StatusLabel statusLabel;
    }
}
