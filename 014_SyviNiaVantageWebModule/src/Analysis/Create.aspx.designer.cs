namespace SyviNia.Vantage.WebModule.Analysis
{
    public partial class Create
    {
        protected global::System.Web.UI.WebControls.Panel DatePanel;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.Calendar startCalendar;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.Calendar endCalendar;
        protected global::System.Web.UI.WebControls.Label schemaLabel;
        protected global::System.Web.UI.WebControls.DropDownList schemaBox;
        protected global::System.Web.UI.WebControls.Button createAnalysisButton;
        protected global::System.Web.UI.WebControls.Panel MessagePanel;
        protected global::System.Web.UI.WebControls.Label Label3;
    }
}
