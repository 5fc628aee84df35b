namespace SyviNia.Vantage.WebModule.Reports
{
    public partial class Delete
    {
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Label titleLabel;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.Label typeLabel;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.Label attributionLabel;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.Label dateLabel;
        protected global::System.Web.UI.WebControls.Button deleteButton;
        protected global::System.Web.UI.WebControls.Button cancelButton;
    }
}
