namespace SyviNia.Vantage.WebModule.Analysis {
    
    
    public partial class View {
        
        /// <summary>
        /// analysisPanel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel analysisPanel;
        
        /// <summary>
        /// analysisTree control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TreeView analysisTree;
        
        /// <summary>
        /// aliasButtonPanel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel aliasButtonPanel;
        
        /// <summary>
        /// Img1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlImage Img1;
        
        /// <summary>
        /// Label2 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label2;
        
        /// <summary>
        /// aliasesList control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButtonList aliasesList;
        
        /// <summary>
        /// analysisViewTitleLabel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label analysisViewTitleLabel;
        
        /// <summary>
        /// analysisViewSubTitleLabel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label analysisViewSubTitleLabel;
        
        /// <summary>
        /// dataChart control.
        /// </summary>
        protected global::SyviNia.Vantage.WebModule.Controls.WebChart dataChart;
        
        /// <summary>
        /// dataView control.
        /// </summary>
        protected global::SyviNia.Vantage.WebModule.Controls.WebView dataView;
        
        /// <summary>
        /// errorPanel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel errorPanel;
        
        /// <summary>
        /// Image1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Image Image1;
        
        /// <summary>
        /// errorLabel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label errorLabel;
        
        /// <summary>
        /// errorOkButton control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button errorOkButton;
    }
}
