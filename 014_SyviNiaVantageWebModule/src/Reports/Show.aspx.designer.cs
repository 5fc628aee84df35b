namespace SyviNia.Vantage.WebModule.Reports {
	public partial class Default {
		protected global::System.Web.UI.WebControls.Panel reportPanel;
		protected global::System.Web.UI.WebControls.TreeView templateTree;
		protected global::System.Web.UI.WebControls.Panel reportCoverPanel;
		protected global::System.Web.UI.WebControls.Image Image2;
		protected global::System.Web.UI.WebControls.Label reportTitleLabel;
		protected global::System.Web.UI.WebControls.Label reportDescriptionLabel;
		protected global::System.Web.UI.WebControls.Label reportDatesIncludedTitleLabel;
		protected global::System.Web.UI.WebControls.Label reportDatesIncludedLabel;
		protected global::System.Web.UI.WebControls.Label reportAttributedTitleLabel;
		protected global::System.Web.UI.WebControls.Label reportAttributedLabel;
		protected global::System.Web.UI.WebControls.Label reportGeneratedApp;
		protected global::System.Web.UI.WebControls.Label reportPublishLabel;
		protected global::System.Web.UI.WebControls.Panel reportTablePanel;
		protected global::System.Web.UI.WebControls.Label tableTitleLabel;
		protected global::SyviNia.Vantage.WebModule.Controls.WebChart dataChart;
		protected global::SyviNia.Vantage.WebModule.Controls.WebTrendGraph trendGraph;
		protected global::SyviNia.Vantage.WebModule.Controls.WebView dataView;
		protected global::System.Web.UI.WebControls.Panel reportDescriptionPanel;
		protected global::System.Web.UI.WebControls.Label descriptionTitleLabel;
		protected global::System.Web.UI.WebControls.Label descriptionLabel;
		protected global::System.Web.UI.WebControls.Panel errorPanel;
		protected global::System.Web.UI.WebControls.Image Image1;
		protected global::System.Web.UI.WebControls.Label errorLabel;
		protected global::System.Web.UI.WebControls.Button errorOkButton;
	}
}
