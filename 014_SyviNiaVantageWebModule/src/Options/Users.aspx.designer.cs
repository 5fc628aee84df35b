namespace SyviNia.Vantage.WebModule.Options
{
    public partial class Users
    {
        protected global::System.Web.UI.WebControls.DropDownList treeModeCombo;
        protected global::System.Web.UI.WebControls.TreeView usersTree;
        protected global::System.Web.UI.WebControls.Panel permissionsPanel;
        protected global::System.Web.UI.WebControls.Image editImage;
        protected global::System.Web.UI.WebControls.Label editLabel;
        protected global::System.Web.UI.WebControls.Panel userPanel;
        protected global::System.Web.UI.WebControls.LinkButton managerLink;
        protected global::System.Web.UI.WebControls.Label managerLabel;
        protected global::System.Web.UI.WebControls.Button editManagerButton;
        protected global::System.Web.UI.WebControls.Panel subordinatesPanel;
        protected global::System.Web.UI.WebControls.TextBox associatedNamesBox;
        protected global::System.Web.UI.WebControls.Label distinguishedNameLabel;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio25;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio26;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio27;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio1;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio8;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio15;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio2;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio9;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio16;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio3;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio10;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio17;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio4;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio11;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio18;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio5;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio12;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio19;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio6;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio13;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio20;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio7;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio14;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio21;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio22;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio23;
        protected global::SyviNia.Vantage.WebModule.Controls.PermissionRadio PermissionRadio24;
        protected global::System.Web.UI.WebControls.CheckBox childInheritBox;
        protected global::System.Web.UI.WebControls.Button saveButton;
    }
}
