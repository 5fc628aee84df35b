namespace SyviNia.Vantage.WebModule.Options
{
    public partial class Maintenance
    {
        protected global::SyviNia.Vantage.WebModule.Controls.OptionsList OptionsList;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label maintenanceLogLabel;
        protected global::System.Web.UI.HtmlControls.HtmlImage ImgDataLocation;
        protected global::System.Web.UI.WebControls.Label dataLocationLabel;
        protected global::System.Web.UI.WebControls.Label maintenanceDataLocationLabel;
        protected global::System.Web.UI.HtmlControls.HtmlImage Img1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::SyviNia.Vantage.WebModule.Controls.TogglePanel TogglePanel1;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.CheckBox purgeAnalysesBox;
        protected global::System.Web.UI.WebControls.CheckBox purgeReportsBox;
        protected global::System.Web.UI.WebControls.CheckBox purgeStoragesBox;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.Button purgeButton;
        protected global::SyviNia.Vantage.WebModule.Controls.TogglePanel TogglePanel2;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.CheckBox eraseAnalysesBox;
        protected global::System.Web.UI.WebControls.CheckBox eraseReportsBox;
        protected global::System.Web.UI.WebControls.CheckBox eraseStoragesBox;
        protected global::System.Web.UI.WebControls.Button eraseButton;
        protected global::System.Web.UI.HtmlControls.HtmlImage Img2;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.HtmlControls.HtmlImage Img3;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::SyviNia.Vantage.WebModule.Controls.TogglePanel TogglePanel3;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A2;
        protected global::System.Web.UI.HtmlControls.HtmlImage Img4;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A3;
        protected global::System.Web.UI.HtmlControls.HtmlImage Img5;
        protected global::System.Web.UI.WebControls.Label Label11;
    }
}
