namespace SyviNia.Vantage.WebModule.Options.Storages
{
    public partial class Delete
    {
        protected global::SyviNia.Vantage.WebModule.Controls.OptionsList OptionsList;

        protected global::System.Web.UI.WebControls.Image Image1;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.Label nameLabel;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.Label schemaLabel;

        protected global::System.Web.UI.WebControls.Label Label4;

        protected global::System.Web.UI.WebControls.Label attributionLabel;

        protected global::System.Web.UI.WebControls.Label Label5;

        protected global::System.Web.UI.WebControls.Label dateLabel;

        protected global::System.Web.UI.WebControls.Button deleteButton;

        protected global::System.Web.UI.WebControls.Button cancelButton;
    }
}
