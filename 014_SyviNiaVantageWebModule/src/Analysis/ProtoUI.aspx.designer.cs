namespace SyviNia.Vantage.WebModule.Analysis
{
    public partial class ProtoUI
    {
        protected global::System.Web.UI.HtmlControls.HtmlImage Img1;
    }
}
