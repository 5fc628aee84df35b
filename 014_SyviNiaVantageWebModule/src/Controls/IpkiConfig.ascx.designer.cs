namespace SyviNia.Vantage.WebModule.Controls
{
    public partial class IpkiConfig
    {
        protected global::System.Web.UI.WebControls.Panel ipkiFieldSelectPanel;

        protected global::System.Web.UI.WebControls.RadioButton ipkiSelectRadio;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.DropDownList ipkiFieldSelectBox;

        protected global::System.Web.UI.WebControls.Panel ipkiFieldNoSelectPanel;

        protected global::System.Web.UI.WebControls.RadioButton RadioButton2;

        protected global::System.Web.UI.WebControls.Panel Panel3;

        protected global::System.Web.UI.WebControls.Image Image3;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.Panel Panel2;

        protected global::System.Web.UI.WebControls.RadioButton ipkiSpecifyRadio;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.TextBox ipkiFieldSpecifyBox;

        protected global::System.Web.UI.WebControls.Panel ipkiExtensionPanel;

        protected global::System.Web.UI.WebControls.RadioButton ipkiExtensionRadio;

        protected global::System.Web.UI.WebControls.Panel Panel1;

        protected global::System.Web.UI.WebControls.Label Label4;

        protected global::System.Web.UI.WebControls.TextBox ipkiExtensionOidBox;

        protected global::System.Web.UI.WebControls.CheckBox ipkiExtensionFieldCheckbox;

        protected global::System.Web.UI.WebControls.TextBox ipkiExtensionFieldBox;
    }
}
