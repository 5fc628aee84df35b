namespace SyviNia.Analyzer.Resources {
    using System;
    
    internal partial class strings {
        
        /// <summary>
        ///   Looks up a localized string similar to Info.
        /// </summary>
        internal static string AnalyzerForm_InfoButton {
            get {
                return ResourceManager.GetString("AnalyzerForm.InfoButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;File.
        /// </summary>
        internal static string AnalyzerForm_menuStrip_fileMenu {
            get {
                return ResourceManager.GetString("AnalyzerForm.menuStrip.fileMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E&amp;xit.
        /// </summary>
        internal static string AnalyzerForm_menuStrip_fileMenu_exitMenu {
            get {
                return ResourceManager.GetString("AnalyzerForm.menuStrip.fileMenu.exitMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Help.
        /// </summary>
        internal static string AnalyzerForm_menuStrip_helpMenu {
            get {
                return ResourceManager.GetString("AnalyzerForm.menuStrip.helpMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;About SyviNia&amp;#8482; Vantage.
        /// </summary>
        internal static string AnalyzerForm_menuStrip_helpMenu_aboutMenu {
            get {
                return ResourceManager.GetString("AnalyzerForm.menuStrip.helpMenu.aboutMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Contents.
        /// </summary>
        internal static string AnalyzerForm_menuStrip_helpMenu_contentsMenu {
            get {
                return ResourceManager.GetString("AnalyzerForm.menuStrip.helpMenu.contentsMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Modules.
        /// </summary>
        internal static string AnalyzerForm_menuStrip_modulesMenu {
            get {
                return ResourceManager.GetString("AnalyzerForm.menuStrip.modulesMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Tools.
        /// </summary>
        internal static string AnalyzerForm_menuStrip_toolsMenu {
            get {
                return ResourceManager.GetString("AnalyzerForm.menuStrip.toolsMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Options.
        /// </summary>
        internal static string AnalyzerForm_menuStrip_toolsMenu_optionsMenu {
            get {
                return ResourceManager.GetString("AnalyzerForm.menuStrip.toolsMenu.optionsMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Manage Registrations.
        /// </summary>
        internal static string AnalyzerForm_menuStrip_toolsMenu_registrationMenu {
            get {
                return ResourceManager.GetString("AnalyzerForm.menuStrip.toolsMenu.registrationMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Check for Updates.
        /// </summary>
        internal static string AnalyzerForm_menuStrip_toolsMenu_updatesMenu {
            get {
                return ResourceManager.GetString("AnalyzerForm.menuStrip.toolsMenu.updatesMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wait for others to complete.
        /// </summary>
        internal static string AnalyzerForm_MultipleActionsRunning {
            get {
                return ResourceManager.GetString("AnalyzerForm.MultipleActionsRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ready.
        /// </summary>
        internal static string AnalyzerForm_Ready {
            get {
                return ResourceManager.GetString("AnalyzerForm.Ready", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop.
        /// </summary>
        internal static string AnalyzerForm_StopButton {
            get {
                return ResourceManager.GetString("AnalyzerForm.StopButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tools.
        /// </summary>
        internal static string AnalyzerForm_ToolsButton {
            get {
                return ResourceManager.GetString("AnalyzerForm.ToolsButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to detect file format..
        /// </summary>
        internal static string BaseImportTask_FailedToDetectFormat {
            get {
                return ResourceManager.GetString("BaseImportTask.FailedToDetectFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preparing to import..
        /// </summary>
        internal static string BaseImportTask_Preparing {
            get {
                return ResourceManager.GetString("BaseImportTask.Preparing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unassigned build.
        /// </summary>
        internal static string BuildUnassignedTask_Name {
            get {
                return ResourceManager.GetString("BuildUnassignedTask.Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing storage table on {0}.
        /// </summary>
        internal static string BuildUnassignedTask_ProcessingStorageTable {
            get {
                return ResourceManager.GetString("BuildUnassignedTask.ProcessingStorageTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggregate.
        /// </summary>
        internal static string ChartsFrame_checkViewChartCols_Aggregate {
            get {
                return ResourceManager.GetString("ChartsFrame.checkViewChartCols.Aggregate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart Type.
        /// </summary>
        internal static string ChartsFrame_checkViewChartCols_ChartType {
            get {
                return ResourceManager.GetString("ChartsFrame.checkViewChartCols.ChartType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Items to Chart.
        /// </summary>
        internal static string ChartsFrame_checkViewChartCols_ItemstoChart {
            get {
                return ResourceManager.GetString("ChartsFrame.checkViewChartCols.ItemstoChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        internal static string ChartsFrame_spyBar_Edit {
            get {
                return ResourceManager.GetString("ChartsFrame.spyBar.Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comparison Filter.
        /// </summary>
        internal static string ComparisonFilterDialog_ {
            get {
                return ResourceManager.GetString("ComparisonFilterDialog.", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Having Filter.
        /// </summary>
        internal static string ComparisonFilterDialog_havingPage {
            get {
                return ResourceManager.GetString("ComparisonFilterDialog.havingPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hit Filter.
        /// </summary>
        internal static string ComparisonFilterDialog_hitFilterPage {
            get {
                return ResourceManager.GetString("ComparisonFilterDialog.hitFilterPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analysis Relationship.
        /// </summary>
        internal static string ConfigureAliasForm_ {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a relationship.
        /// </summary>
        internal static string ConfigureAliasForm_AddAlias {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.AddAlias", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to aliasDescription.
        /// </summary>
        internal static string ConfigureAliasForm_aliasDescription {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.aliasDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description:.
        /// </summary>
        internal static string ConfigureAliasForm_aliasDescriptionLabel {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.aliasDescriptionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to aliasName.
        /// </summary>
        internal static string ConfigureAliasForm_aliasName {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.aliasName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        internal static string ConfigureAliasForm_aliasNameLabel {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.aliasNameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        internal static string ConfigureAliasForm_AllSchemas {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.AllSchemas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit a relationship.
        /// </summary>
        internal static string ConfigureAliasForm_EditAlias {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.EditAlias", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown Resolved Summaries.
        /// </summary>
        internal static string ConfigureAliasForm_groupUnresolved {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.groupUnresolved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to label2.
        /// </summary>
        internal static string ConfigureAliasForm_label2 {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.label2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to label4.
        /// </summary>
        internal static string ConfigureAliasForm_label4 {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.label4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to *primary analysis, *secondary analysis.
        /// </summary>
        internal static string ConfigureAliasForm_relationshipLabel {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.relationshipLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analysis relationship must have a name..
        /// </summary>
        internal static string ConfigureAliasForm_RequireAliasName {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.RequireAliasName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analysis relationship &apos;{0}&apos; already exists. Please use a unique name..
        /// </summary>
        internal static string ConfigureAliasForm_RequireUniqueAliasName {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.RequireUniqueAliasName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schema.
        /// </summary>
        internal static string ConfigureAliasForm_selectedView_Schema {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.selectedView.Schema", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary.
        /// </summary>
        internal static string ConfigureAliasForm_selectedView_Summary {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.selectedView.Summary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schema.
        /// </summary>
        internal static string ConfigureAliasForm_spyBar_Schema {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.spyBar.Schema", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Summary.
        /// </summary>
        internal static string ConfigureAliasForm_summariesView_ViewColumn {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.summariesView.ViewColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Relationship.
        /// </summary>
        internal static string ConfigureAliasForm_useRelationship {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.useRelationship", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Selected.
        /// </summary>
        internal static string ConfigureAliasForm_useSelected {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.useSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wildcard.
        /// </summary>
        internal static string ConfigureAliasForm_wildcard {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.wildcard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wildcard
        ///Name:.
        /// </summary>
        internal static string ConfigureAliasForm_wildcardLabel {
            get {
                return ResourceManager.GetString("ConfigureAliasForm.wildcardLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Session Profile.
        /// </summary>
        internal static string ConfigureProfileForm_ {
            get {
                return ResourceManager.GetString("ConfigureProfileForm.", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a profile.
        /// </summary>
        internal static string ConfigureProfileForm_AddProfile {
            get {
                return ResourceManager.GetString("ConfigureProfileForm.AddProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit a profile.
        /// </summary>
        internal static string ConfigureProfileForm_EditProfile {
            get {
                return ResourceManager.GetString("ConfigureProfileForm.EditProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description:.
        /// </summary>
        internal static string ConfigureProfileForm_profileDescriptionLabel {
            get {
                return ResourceManager.GetString("ConfigureProfileForm.profileDescriptionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        internal static string ConfigureProfileForm_profileNameLabel {
            get {
                return ResourceManager.GetString("ConfigureProfileForm.profileNameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Session profile must have a name..
        /// </summary>
        internal static string ConfigureProfileForm_RequireProfileName {
            get {
                return ResourceManager.GetString("ConfigureProfileForm.RequireProfileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Session profile &apos;{0}&apos; already exists. Please use a unique name..
        /// </summary>
        internal static string ConfigureProfileForm_RequireUniqueProfileName {
            get {
                return ResourceManager.GetString("ConfigureProfileForm.RequireUniqueProfileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Analysis Wizard.
        /// </summary>
        internal static string CreateAnalysisWizalog_ {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected Aggregates:.
        /// </summary>
        internal static string CreateAnalysisWizalog_aggregatesLabel {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.aggregatesLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggregate.
        /// </summary>
        internal static string CreateAnalysisWizalog_aggregatesView_Aggregate {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.aggregatesView.Aggregate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        internal static string CreateAnalysisWizalog_aggregatesView_Description {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.aggregatesView.Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analysis.
        /// </summary>
        internal static string CreateAnalysisWizalog_analysisPage {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.analysisPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use this page to add aggregates to your analysis..
        /// </summary>
        internal static string CreateAnalysisWizalog_analysisPage_Description {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.analysisPage.Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add field aggregates to your analysis.
        /// </summary>
        internal static string CreateAnalysisWizalog_analysisPage_Title {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.analysisPage.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update stored results for this analysis.
        /// </summary>
        internal static string CreateAnalysisWizalog_checkUpdatePrecalculated {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.checkUpdatePrecalculated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use stored results for this analysis.
        /// </summary>
        internal static string CreateAnalysisWizalog_checkUsePrecalculated {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.checkUsePrecalculated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to - {0} aggregate(s).
        /// </summary>
        internal static string CreateAnalysisWizalog_CountAggregates {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.CountAggregates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to - {0} summary(s).
        /// </summary>
        internal static string CreateAnalysisWizalog_CountSummaries {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.CountSummaries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use criteria building tools, similar to a Web browser..
        /// </summary>
        internal static string CreateAnalysisWizalog_criteriaRadio {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.criteriaRadio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        internal static string CreateAnalysisWizalog_criteriaSpyBar_Add {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.criteriaSpyBar.Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        internal static string CreateAnalysisWizalog_criteriaSpyBar_Delete {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.criteriaSpyBar.Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        internal static string CreateAnalysisWizalog_criteriaSpyBar_Edit {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.criteriaSpyBar.Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open.
        /// </summary>
        internal static string CreateAnalysisWizalog_criteriaSpyBar_Open {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.criteriaSpyBar.Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        internal static string CreateAnalysisWizalog_criteriaSpyBar_Save {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.criteriaSpyBar.Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Summary.
        /// </summary>
        internal static string CreateAnalysisWizalog_CustomSummary {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.CustomSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter Analysis Name.
        /// </summary>
        internal static string CreateAnalysisWizalog_EnterAnalysisName {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.EnterAnalysisName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter a name for this analysis:.
        /// </summary>
        internal static string CreateAnalysisWizalog_EnterAnalysisNamePrompt {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.EnterAnalysisNamePrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no analyses to edit..
        /// </summary>
        internal static string CreateAnalysisWizalog_ErrorNoAnalyses {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.ErrorNoAnalyses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select at least one aggregate..
        /// </summary>
        internal static string CreateAnalysisWizalog_ErrorSelectAnAggregate {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.ErrorSelectAnAggregate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select at least one summary..
        /// </summary>
        internal static string CreateAnalysisWizalog_ErrorSelectASummary {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.ErrorSelectASummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type in expressions that filter the results..
        /// </summary>
        internal static string CreateAnalysisWizalog_expressionRadio {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.expressionRadio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filters.
        /// </summary>
        internal static string CreateAnalysisWizalog_filtersPage {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.filtersPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use this page to add filters to your analysis..
        /// </summary>
        internal static string CreateAnalysisWizalog_filtersPage_Description {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.filtersPage.Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter data included in your analysis.
        /// </summary>
        internal static string CreateAnalysisWizalog_filtersPage_Title {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.filtersPage.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        internal static string CreateAnalysisWizalog_generalPage {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.generalPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use this page to define general settings for your analysis..
        /// </summary>
        internal static string CreateAnalysisWizalog_generalPage_Description {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.generalPage.Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Give your analysis a name and select a schema.
        /// </summary>
        internal static string CreateAnalysisWizalog_generalPage_Title {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.generalPage.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type in raw filter expressions that will be inserted into the SQL query..
        /// </summary>
        internal static string CreateAnalysisWizalog_manualRadio {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.manualRadio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Help.
        /// </summary>
        internal static string CreateAnalysisWizalog_menu_Help {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.menu.Help", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert field.
        /// </summary>
        internal static string CreateAnalysisWizalog_menu_Insert_field {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.menu.Insert field", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert operator.
        /// </summary>
        internal static string CreateAnalysisWizalog_menu_Insert_operator {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.menu.Insert operator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validate.
        /// </summary>
        internal static string CreateAnalysisWizalog_menu_Validate {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.menu.Validate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My Custom Analysis.
        /// </summary>
        internal static string CreateAnalysisWizalog_MyCustomAnalysis {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.MyCustomAnalysis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analysis Name.
        /// </summary>
        internal static string CreateAnalysisWizalog_nameBox {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.nameBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        internal static string CreateAnalysisWizalog_nameLabel {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.nameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click &quot;Next&quot; to open an existing analysis for editing.
        /// </summary>
        internal static string CreateAnalysisWizalog_NoCustomAnalyses {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.NoCustomAnalyses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Precalculated results will not be used until a filter is applied..
        /// </summary>
        internal static string CreateAnalysisWizalog_NoFilterOnUpdatePrecalc {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.NoFilterOnUpdatePrecalc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right click to insert field names (numbers correspond to summary)  -or- type them directly.
        /// </summary>
        internal static string CreateAnalysisWizalog_rightClickLabel {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.rightClickLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schema:.
        /// </summary>
        internal static string CreateAnalysisWizalog_schemaLabel {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.schemaLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Storage:.
        /// </summary>
        internal static string CreateAnalysisWizalog_storageLabel {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.storageLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summaries:.
        /// </summary>
        internal static string CreateAnalysisWizalog_summariesLabel {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.summariesLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summaries.
        /// </summary>
        internal static string CreateAnalysisWizalog_summariesPage {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.summariesPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use this page to add summaries to your analysis..
        /// </summary>
        internal static string CreateAnalysisWizalog_summariesPage_Description {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.summariesPage.Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add summaries to your analysis.
        /// </summary>
        internal static string CreateAnalysisWizalog_summariesPage_Title {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.summariesPage.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        internal static string CreateAnalysisWizalog_summariesSpyBar_AddSummaryButton {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.summariesSpyBar.AddSummaryButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        internal static string CreateAnalysisWizalog_summariesSpyBar_All {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.summariesSpyBar.All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Basic.
        /// </summary>
        internal static string CreateAnalysisWizalog_summariesSpyBar_Basic {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.summariesSpyBar.Basic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        internal static string CreateAnalysisWizalog_summariesSpyBar_Custom {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.summariesSpyBar.Custom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        internal static string CreateAnalysisWizalog_summariesSpyBar_Custom_DeleteButton {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.summariesSpyBar.Custom.DeleteButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        internal static string CreateAnalysisWizalog_summariesSpyBar_Custom_Save {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.summariesSpyBar.Custom.Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invert.
        /// </summary>
        internal static string CreateAnalysisWizalog_summariesSpyBar_Invert {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.summariesSpyBar.Invert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string CreateAnalysisWizalog_summariesSpyBar_None {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.summariesSpyBar.None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        internal static string CreateAnalysisWizalog_summariesView_Description {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.summariesView.Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary.
        /// </summary>
        internal static string CreateAnalysisWizalog_summariesView_Summary {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.summariesView.Summary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template:.
        /// </summary>
        internal static string CreateAnalysisWizalog_templateLabel {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.templateLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply a filter from a user-defined set of expressions..
        /// </summary>
        internal static string CreateAnalysisWizalog_templateRadio {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.templateRadio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analysis name is required..
        /// </summary>
        internal static string CreateAnalysisWizalog_WarnNeedName {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.WarnNeedName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analysis schema is required..
        /// </summary>
        internal static string CreateAnalysisWizalog_WarnNeedSchema {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.WarnNeedSchema", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analysis storage location is required..
        /// </summary>
        internal static string CreateAnalysisWizalog_WarnNeedStorage {
            get {
                return ResourceManager.GetString("CreateAnalysisWizalog.WarnNeedStorage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ğ Create Storage Location.
        /// </summary>
        internal static string CreateStorageLocation_ {
            get {
                return ResourceManager.GetString("CreateStorageLocation.", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link prefix with import date.
        /// </summary>
        internal static string CreateStorageLocation_checkDatePrefix {
            get {
                return ResourceManager.GetString("CreateStorageLocation.checkDatePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate ranges and import now.
        /// </summary>
        internal static string CreateStorageLocation_importNow {
            get {
                return ResourceManager.GetString("CreateStorageLocation.importNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to \/:*?&quot;&lt;&gt;|.
        /// </summary>
        internal static string CreateStorageLocation_InvalidChars {
            get {
                return ResourceManager.GetString("CreateStorageLocation.InvalidChars", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prefix for storage location:.
        /// </summary>
        internal static string CreateStorageLocation_label1 {
            get {
                return ResourceManager.GetString("CreateStorageLocation.label1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prefix date:.
        /// </summary>
        internal static string CreateStorageLocation_prefixDateLabel {
            get {
                return ResourceManager.GetString("CreateStorageLocation.prefixDateLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Storage location name is required..
        /// </summary>
        internal static string CreateStorageLocation_RequireName {
            get {
                return ResourceManager.GetString("CreateStorageLocation.RequireName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample Text.
        /// </summary>
        internal static string CreateStorageLocation_SampleText {
            get {
                return ResourceManager.GetString("CreateStorageLocation.SampleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to textName.
        /// </summary>
        internal static string CreateStorageLocation_textName {
            get {
                return ResourceManager.GetString("CreateStorageLocation.textName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Storage Task.
        /// </summary>
        internal static string CreateStorageTask_Name {
            get {
                return ResourceManager.GetString("CreateStorageTask.Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Summary Wizard.
        /// </summary>
        internal static string CustomSummaryDialog_ {
            get {
                return ResourceManager.GetString("CustomSummaryDialog.", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expression must be valid..
        /// </summary>
        internal static string CustomSummaryDialog_InvalidExpression {
            get {
                return ResourceManager.GetString("CustomSummaryDialog.InvalidExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expression:.
        /// </summary>
        internal static string CustomSummaryDialog_labelExpression {
            get {
                return ResourceManager.GetString("CustomSummaryDialog.labelExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        internal static string CustomSummaryDialog_labelName {
            get {
                return ResourceManager.GetString("CustomSummaryDialog.labelName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name and expression are required..
        /// </summary>
        internal static string CustomSummaryDialog_RequireNameAndExpression {
            get {
                return ResourceManager.GetString("CustomSummaryDialog.RequireNameAndExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Custom Summaries.
        /// </summary>
        internal static string DeleteCustomSummaryDialog_ {
            get {
                return ResourceManager.GetString("DeleteCustomSummaryDialog.", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary.
        /// </summary>
        internal static string DeleteCustomSummaryDialog_customSummaryView_Summary {
            get {
                return ResourceManager.GetString("DeleteCustomSummaryDialog.customSummaryView.Summary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Summaries:.
        /// </summary>
        internal static string DeleteCustomSummaryDialog_label1 {
            get {
                return ResourceManager.GetString("DeleteCustomSummaryDialog.label1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        internal static string DeleteCustomSummaryDialog_selectionSpyBar_All {
            get {
                return ResourceManager.GetString("DeleteCustomSummaryDialog.selectionSpyBar.All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invert.
        /// </summary>
        internal static string DeleteCustomSummaryDialog_selectionSpyBar_Invert {
            get {
                return ResourceManager.GetString("DeleteCustomSummaryDialog.selectionSpyBar.Invert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string DeleteCustomSummaryDialog_selectionSpyBar_None {
            get {
                return ResourceManager.GetString("DeleteCustomSummaryDialog.selectionSpyBar.None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart of {0} by {1} {2}{3} to {4}{5}.
        /// </summary>
        internal static string Documents_ChartOf {
            get {
                return ResourceManager.GetString("Documents.ChartOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overview.
        /// </summary>
        internal static string Documents_Overview {
            get {
                return ResourceManager.GetString("Documents.Overview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table of Contents.
        /// </summary>
        internal static string Documents_TableOfContents {
            get {
                return ResourceManager.GetString("Documents.TableOfContents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Day.
        /// </summary>
        internal static string Documents_TimeUnit_Day {
            get {
                return ResourceManager.GetString("Documents.TimeUnit.Day", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hour.
        /// </summary>
        internal static string Documents_TimeUnit_Hour {
            get {
                return ResourceManager.GetString("Documents.TimeUnit.Hour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minute.
        /// </summary>
        internal static string Documents_TimeUnit_Minute {
            get {
                return ResourceManager.GetString("Documents.TimeUnit.Minute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Month.
        /// </summary>
        internal static string Documents_TimeUnit_Month {
            get {
                return ResourceManager.GetString("Documents.TimeUnit.Month", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Year.
        /// </summary>
        internal static string Documents_TimeUnit_Year {
            get {
                return ResourceManager.GetString("Documents.TimeUnit.Year", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trend of {0} by {1} {2} to {3}{4}.
        /// </summary>
        internal static string Documents_TrendOf {
            get {
                return ResourceManager.GetString("Documents.TrendOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Don&apos;t show this message again.
        /// </summary>
        internal static string DontShowAgainDialog_dontCheckBox {
            get {
                return ResourceManager.GetString("DontShowAgainDialog.dontCheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template Filters.
        /// </summary>
        internal static string EditTemplateDialog_ {
            get {
                return ResourceManager.GetString("EditTemplateDialog.", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to labelFilter.
        /// </summary>
        internal static string EditTemplateDialog_labelFilter {
            get {
                return ResourceManager.GetString("EditTemplateDialog.labelFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to nameLabel.
        /// </summary>
        internal static string EditTemplateDialog_nameLabel {
            get {
                return ResourceManager.GetString("EditTemplateDialog.nameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to schemaLabel.
        /// </summary>
        internal static string EditTemplateDialog_schemaLabel {
            get {
                return ResourceManager.GetString("EditTemplateDialog.schemaLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to typeInfoLabel.
        /// </summary>
        internal static string EditTemplateDialog_typeInfoLabel {
            get {
                return ResourceManager.GetString("EditTemplateDialog.typeInfoLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to typeLabel.
        /// </summary>
        internal static string EditTemplateDialog_typeLabel {
            get {
                return ResourceManager.GetString("EditTemplateDialog.typeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///Please select at least one item..
        /// </summary>
        internal static string FieldSelectionFrame_CustomNoItemSelected {
            get {
                return ResourceManager.GetString("FieldSelectionFrame.CustomNoItemSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter Field Selection Name.
        /// </summary>
        internal static string FieldSelectionFrame_EnterFieldSelectionName {
            get {
                return ResourceManager.GetString("FieldSelectionFrame.EnterFieldSelectionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter a name for this field selection:.
        /// </summary>
        internal static string FieldSelectionFrame_EnterFieldSelectionNamePrompt {
            get {
                return ResourceManager.GetString("FieldSelectionFrame.EnterFieldSelectionNamePrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item.
        /// </summary>
        internal static string FieldSelectionFrame_fieldSelectionTree_Item {
            get {
                return ResourceManager.GetString("FieldSelectionFrame.fieldSelectionTree.Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Selection.
        /// </summary>
        internal static string FieldSelectionFrame_menu_saveSelectionToolStripMenuItem {
            get {
                return ResourceManager.GetString("FieldSelectionFrame.menu.saveSelectionToolStripMenuItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My Custom Selection.
        /// </summary>
        internal static string FieldSelectionFrame_MyCustomFieldSelection {
            get {
                return ResourceManager.GetString("FieldSelectionFrame.MyCustomFieldSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no custom selections to edit..
        /// </summary>
        internal static string FieldSelectionFrame_NoCustomFieldSelections {
            get {
                return ResourceManager.GetString("FieldSelectionFrame.NoCustomFieldSelections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Custom Field Selection.
        /// </summary>
        internal static string FieldSelectionFrame_SaveCustomFieldSelection {
            get {
                return ResourceManager.GetString("FieldSelectionFrame.SaveCustomFieldSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        internal static string FieldSelectionFrame_selectionSpyBar_All {
            get {
                return ResourceManager.GetString("FieldSelectionFrame.selectionSpyBar.All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Basic.
        /// </summary>
        internal static string FieldSelectionFrame_selectionSpyBar_Basic {
            get {
                return ResourceManager.GetString("FieldSelectionFrame.selectionSpyBar.Basic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invert.
        /// </summary>
        internal static string FieldSelectionFrame_selectionSpyBar_Invert {
            get {
                return ResourceManager.GetString("FieldSelectionFrame.selectionSpyBar.Invert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string FieldSelectionFrame_selectionSpyBar_None {
            get {
                return ResourceManager.GetString("FieldSelectionFrame.selectionSpyBar.None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View.
        /// </summary>
        internal static string FieldSelectionFrame_selectionSpyBar_View {
            get {
                return ResourceManager.GetString("FieldSelectionFrame.selectionSpyBar.View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to viewFieldsMenu.
        /// </summary>
        internal static string FieldSelectionFrame_selectionSpyBar_View_viewFieldsMenu {
            get {
                return ResourceManager.GetString("FieldSelectionFrame.selectionSpyBar.View.viewFieldsMenu", resourceCulture);
            }
        }
    }
}
