namespace SyviNia.Vantage.WebModule.Options
{
    public partial class ImportLDAP
    {
        protected global::SyviNia.Vantage.WebModule.Controls.OptionsList OptionsList;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.TextBox serverBox;
        protected global::System.Web.UI.WebControls.TextBox usernameBox;
        protected global::System.Web.UI.WebControls.TextBox passwordBox;
        protected global::System.Web.UI.WebControls.TextBox rootDnBox;
        protected global::System.Web.UI.WebControls.TextBox ldapQueryBox;
        protected global::System.Web.UI.WebControls.TextBox userNameAttrBox;
        protected global::System.Web.UI.WebControls.TextBox assocAttrBox;
        protected global::System.Web.UI.WebControls.RadioButton groupingAttrNameRadio;
        protected global::System.Web.UI.WebControls.TextBox groupingAttrNameBox;
        protected global::System.Web.UI.WebControls.RadioButton groupingParentAttrNameRadio;
        protected global::System.Web.UI.WebControls.TextBox groupingParentAttrNameBox;
        protected global::System.Web.UI.WebControls.TextBox zeroGroupAttrBox;
        protected global::System.Web.UI.WebControls.TextBox managerAttrBox;
        protected global::System.Web.UI.WebControls.Button previewButton;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.TreeView importPreview;
        protected global::System.Web.UI.WebControls.Button importButton;
    }
}
