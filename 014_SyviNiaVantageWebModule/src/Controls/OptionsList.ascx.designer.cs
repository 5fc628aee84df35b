namespace SyviNia.Vantage.WebModule.Controls
{
    public partial class OptionsList
    {
        protected global::System.Web.UI.HtmlControls.HtmlImage Img1;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.HtmlControls.HtmlImage Img3;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.HtmlControls.HtmlImage Img13;

        protected global::System.Web.UI.WebControls.Label Label13;

        protected global::System.Web.UI.HtmlControls.HtmlImage Img2;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.HtmlControls.HtmlImage Img15;

        protected global::System.Web.UI.WebControls.Label Label5;
    }
}
