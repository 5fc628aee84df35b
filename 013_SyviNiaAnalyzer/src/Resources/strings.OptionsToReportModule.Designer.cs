namespace SyviNia.Analyzer.Resources {
    using System;
    
    internal partial class strings {
        
        internal static string Modules_Task_SynchroniseWebModule {
            get {
                return ResourceManager.GetString("Modules.Task.SynchroniseWebModule", resourceCulture);
            }
        }
        
        internal static string Modules_Task_TaskDetails {
            get {
                return ResourceManager.GetString("Modules.Task.TaskDetails", resourceCulture);
            }
        }
        
        internal static string Modules_Task_TrendReport {
            get {
                return ResourceManager.GetString("Modules.Task.TrendReport", resourceCulture);
            }
        }
        
        internal static string Modules_Web_HelpTopic {
            get {
                return ResourceManager.GetString("Modules.Web.HelpTopic", resourceCulture);
            }
        }
        
        internal static string NewTemplateAnalysisTask_Name {
            get {
                return ResourceManager.GetString("NewTemplateAnalysisTask.Name", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_ {
            get {
                return ResourceManager.GetString("OptionsDialog.", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_buttonCover {
            get {
                return ResourceManager.GetString("OptionsDialog.buttonCover", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_checkAdvancedSummaries {
            get {
                return ResourceManager.GetString("OptionsDialog.checkAdvancedSummaries", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_checkAnalysisOnImport {
            get {
                return ResourceManager.GetString("OptionsDialog.checkAnalysisOnImport", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_checkHideSingleValueSummaries {
            get {
                return ResourceManager.GetString("OptionsDialog.checkHideSingleValueSummaries", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_checkShowSummaryPreview {
            get {
                return ResourceManager.GetString("OptionsDialog.checkShowSummaryPreview", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_checkSmtpLogin {
            get {
                return ResourceManager.GetString("OptionsDialog.checkSmtpLogin", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_colorTab {
            get {
                return ResourceManager.GetString("OptionsDialog.colorTab", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_consecIssuesLabel {
            get {
                return ResourceManager.GetString("OptionsDialog.consecIssuesLabel", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_emailSSL {
            get {
                return ResourceManager.GetString("OptionsDialog.emailSSL", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_emailTab {
            get {
                return ResourceManager.GetString("OptionsDialog.emailTab", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_EmailTraceLog {
            get {
                return ResourceManager.GetString("OptionsDialog.EmailTraceLog", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_EmailTraceLogExists {
            get {
                return ResourceManager.GetString("OptionsDialog.EmailTraceLogExists", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_EnableTraceLogCheckBox {
            get {
                return ResourceManager.GetString("OptionsDialog.EnableTraceLogCheckBox", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_generalTab {
            get {
                return ResourceManager.GetString("OptionsDialog.generalTab", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_hoursMinutesSecondsLabel {
            get {
                return ResourceManager.GetString("OptionsDialog.hoursMinutesSecondsLabel", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_ignoreCheckBox {
            get {
                return ResourceManager.GetString("OptionsDialog.ignoreCheckBox", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_importTab {
            get {
                return ResourceManager.GetString("OptionsDialog.importTab", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_label1 {
            get {
                return ResourceManager.GetString("OptionsDialog.label1", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_label10 {
            get {
                return ResourceManager.GetString("OptionsDialog.label10", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_label11 {
            get {
                return ResourceManager.GetString("OptionsDialog.label11", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_label12 {
            get {
                return ResourceManager.GetString("OptionsDialog.label12", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_label13 {
            get {
                return ResourceManager.GetString("OptionsDialog.label13", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_label14 {
            get {
                return ResourceManager.GetString("OptionsDialog.label14", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_label15 {
            get {
                return ResourceManager.GetString("OptionsDialog.label15", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_label2 {
            get {
                return ResourceManager.GetString("OptionsDialog.label2", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_label3 {
            get {
                return ResourceManager.GetString("OptionsDialog.label3", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_label4 {
            get {
                return ResourceManager.GetString("OptionsDialog.label4", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_label5 {
            get {
                return ResourceManager.GetString("OptionsDialog.label5", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_label6 {
            get {
                return ResourceManager.GetString("OptionsDialog.label6", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_label7 {
            get {
                return ResourceManager.GetString("OptionsDialog.label7", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_label8 {
            get {
                return ResourceManager.GetString("OptionsDialog.label8", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_label9 {
            get {
                return ResourceManager.GetString("OptionsDialog.label9", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_labelCompanyName {
            get {
                return ResourceManager.GetString("OptionsDialog.labelCompanyName", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_labelCover {
            get {
                return ResourceManager.GetString("OptionsDialog.labelCover", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_maxIssuesLabel {
            get {
                return ResourceManager.GetString("OptionsDialog.maxIssuesLabel", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_PathLocation {
            get {
                return ResourceManager.GetString("OptionsDialog.PathLocation", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_pathTab {
            get {
                return ResourceManager.GetString("OptionsDialog.pathTab", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_pathView_Name {
            get {
                return ResourceManager.GetString("OptionsDialog.pathView.Name", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_pathView_Path {
            get {
                return ResourceManager.GetString("OptionsDialog.pathView.Path", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_reportTab {
            get {
                return ResourceManager.GetString("OptionsDialog.reportTab", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_SelectCoverImageFilter {
            get {
                return ResourceManager.GetString("OptionsDialog.SelectCoverImageFilter", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_SelectCoverImageTitle {
            get {
                return ResourceManager.GetString("OptionsDialog.SelectCoverImageTitle", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_summariesTab {
            get {
                return ResourceManager.GetString("OptionsDialog.summariesTab", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_TraceLogGroupBox {
            get {
                return ResourceManager.GetString("OptionsDialog.TraceLogGroupBox", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_TraceWarning {
            get {
                return ResourceManager.GetString("OptionsDialog.TraceWarning", resourceCulture);
            }
        }
        
        internal static string OptionsDialog_WarnSMTPPasswordSave {
            get {
                return ResourceManager.GetString("OptionsDialog.WarnSMTPPasswordSave", resourceCulture);
            }
        }
        
        internal static string PartitioningFrame_partitionTree_Item {
            get {
                return ResourceManager.GetString("PartitioningFrame.partitionTree.Item", resourceCulture);
            }
        }
        
        internal static string PasswordPromptDialog_ {
            get {
                return ResourceManager.GetString("PasswordPromptDialog.", resourceCulture);
            }
        }
        
        internal static string PasswordPromptDialog_labelConfirmPassword {
            get {
                return ResourceManager.GetString("PasswordPromptDialog.labelConfirmPassword", resourceCulture);
            }
        }
        
        internal static string PasswordPromptDialog_labelPassword {
            get {
                return ResourceManager.GetString("PasswordPromptDialog.labelPassword", resourceCulture);
            }
        }
        
        internal static string PasswordPromptDialog_PasswordsDifferent {
            get {
                return ResourceManager.GetString("PasswordPromptDialog.PasswordsDifferent", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_excludesSpyBar_DeleteExclude {
            get {
                return ResourceManager.GetString("ProfileModuleForm.excludesSpyBar.DeleteExclude", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_excludesSpyBar_EditExclude {
            get {
                return ResourceManager.GetString("ProfileModuleForm.excludesSpyBar.EditExclude", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_excludesSpyBar_NewExclude {
            get {
                return ResourceManager.GetString("ProfileModuleForm.excludesSpyBar.NewExclude", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_excludesView_Excludes {
            get {
                return ResourceManager.GetString("ProfileModuleForm.excludesView.Excludes", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_includesSpyBar_DeleteInclude {
            get {
                return ResourceManager.GetString("ProfileModuleForm.includesSpyBar.DeleteInclude", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_includesSpyBar_EditInclude {
            get {
                return ResourceManager.GetString("ProfileModuleForm.includesSpyBar.EditInclude", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_includesSpyBar_NewInclude {
            get {
                return ResourceManager.GetString("ProfileModuleForm.includesSpyBar.NewInclude", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_includesView_Includes {
            get {
                return ResourceManager.GetString("ProfileModuleForm.includesView.Includes", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_menu_addKeywordToolStripMenuItem {
            get {
                return ResourceManager.GetString("ProfileModuleForm.menu.addKeywordToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_menu_deleteKeywordToolStripMenuItem {
            get {
                return ResourceManager.GetString("ProfileModuleForm.menu.deleteKeywordToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_menu_deleteProfileToolStripMenuItem {
            get {
                return ResourceManager.GetString("ProfileModuleForm.menu.deleteProfileToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_menu_editKeywordToolStripMenuItem {
            get {
                return ResourceManager.GetString("ProfileModuleForm.menu.editKeywordToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_menu_editProfileToolStripMenuItem {
            get {
                return ResourceManager.GetString("ProfileModuleForm.menu.editProfileToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_menu_newProfileToolStripMenuItem {
            get {
                return ResourceManager.GetString("ProfileModuleForm.menu.newProfileToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_menu_openProfileToolStripMenuItem {
            get {
                return ResourceManager.GetString("ProfileModuleForm.menu.openProfileToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_menu_saveAllProfilesToolStripMenuItem {
            get {
                return ResourceManager.GetString("ProfileModuleForm.menu.saveAllProfilesToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_menu_saveThisProfileToolStripMenuItem {
            get {
                return ResourceManager.GetString("ProfileModuleForm.menu.saveThisProfileToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_navSpyBar_DeleteProfile {
            get {
                return ResourceManager.GetString("ProfileModuleForm.navSpyBar.DeleteProfile", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_navSpyBar_EditProfile {
            get {
                return ResourceManager.GetString("ProfileModuleForm.navSpyBar.EditProfile", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_navSpyBar_ExportCSV {
            get {
                return ResourceManager.GetString("ProfileModuleForm.navSpyBar.ExportCSV", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_navSpyBar_NewProfile {
            get {
                return ResourceManager.GetString("ProfileModuleForm.navSpyBar.NewProfile", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_navSpyBar_Open {
            get {
                return ResourceManager.GetString("ProfileModuleForm.navSpyBar.Open", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_navSpyBar_Save {
            get {
                return ResourceManager.GetString("ProfileModuleForm.navSpyBar.Save", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_profileView_Excludes {
            get {
                return ResourceManager.GetString("ProfileModuleForm.profileView.Excludes", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_profileView_Includes {
            get {
                return ResourceManager.GetString("ProfileModuleForm.profileView.Includes", resourceCulture);
            }
        }
        
        internal static string ProfileModuleForm_profileView_Profile {
            get {
                return ResourceManager.GetString("ProfileModuleForm.profileView.Profile", resourceCulture);
            }
        }
        
        internal static string QueryAggregateDialog_ {
            get {
                return ResourceManager.GetString("QueryAggregateDialog.", resourceCulture);
            }
        }
        
        internal static string QueryAggregateDialog_RequireExpression {
            get {
                return ResourceManager.GetString("QueryAggregateDialog.RequireExpression", resourceCulture);
            }
        }
        
        internal static string QueryAggregateDialog_RequireName {
            get {
                return ResourceManager.GetString("QueryAggregateDialog.RequireName", resourceCulture);
            }
        }
        
        internal static string QueryAggregateDialogSeparateGraph_ {
            get {
                return ResourceManager.GetString("QueryAggregateDialogSeparateGraph.", resourceCulture);
            }
        }
        
        internal static string QueryAggregateDialogSeparateGraph_RequireExpression {
            get {
                return ResourceManager.GetString("QueryAggregateDialogSeparateGraph.RequireExpression", resourceCulture);
            }
        }
        
        internal static string QueryAggregateDialogSeparateGraph_RequireName {
            get {
                return ResourceManager.GetString("QueryAggregateDialogSeparateGraph.RequireName", resourceCulture);
            }
        }
        
        internal static string QueryAggregateDialogSeparateGraph_separateGraphCheckBox {
            get {
                return ResourceManager.GetString("QueryAggregateDialogSeparateGraph.separateGraphCheckBox", resourceCulture);
            }
        }
        
        internal static string QueryAggregateFrame_checkCalcSessionsFor {
            get {
                return ResourceManager.GetString("QueryAggregateFrame.checkCalcSessionsFor", resourceCulture);
            }
        }
        
        internal static string QueryAggregateFrame_checkSessions {
            get {
                return ResourceManager.GetString("QueryAggregateFrame.checkSessions", resourceCulture);
            }
        }
        
        internal static string QueryAggregateFrame_DefaultText {
            get {
                return ResourceManager.GetString("QueryAggregateFrame.DefaultText", resourceCulture);
            }
        }
        
        internal static string QueryAggregateFrame_DefaultTextSessions {
            get {
                return ResourceManager.GetString("QueryAggregateFrame.DefaultTextSessions", resourceCulture);
            }
        }
        
        internal static string QueryAggregateFrame_label1 {
            get {
                return ResourceManager.GetString("QueryAggregateFrame.label1", resourceCulture);
            }
        }
        
        internal static string QueryAggregateFrame_label2 {
            get {
                return ResourceManager.GetString("QueryAggregateFrame.label2", resourceCulture);
            }
        }
        
        internal static string QueryAggregateFrame_label3 {
            get {
                return ResourceManager.GetString("QueryAggregateFrame.label3", resourceCulture);
            }
        }
        
        internal static string QueryAggregateFrame_label4 {
            get {
                return ResourceManager.GetString("QueryAggregateFrame.label4", resourceCulture);
            }
        }
        
        internal static string QueryAggregateFrame_NoAlias {
            get {
                return ResourceManager.GetString("QueryAggregateFrame.NoAlias", resourceCulture);
            }
        }
        
        internal static string QueryKeyDialog_ {
            get {
                return ResourceManager.GetString("QueryKeyDialog.", resourceCulture);
            }
        }
        
        internal static string QueryKeyDialog_customExpressionRadio {
            get {
                return ResourceManager.GetString("QueryKeyDialog.customExpressionRadio", resourceCulture);
            }
        }
        
        internal static string QueryKeyDialog_label1 {
            get {
                return ResourceManager.GetString("QueryKeyDialog.label1", resourceCulture);
            }
        }
        
        internal static string QueryKeyDialog_label2 {
            get {
                return ResourceManager.GetString("QueryKeyDialog.label2", resourceCulture);
            }
        }
        
        internal static string QueryKeyDialog_labelName {
            get {
                return ResourceManager.GetString("QueryKeyDialog.labelName", resourceCulture);
            }
        }
        
        internal static string QueryKeyDialog_NoAlias {
            get {
                return ResourceManager.GetString("QueryKeyDialog.NoAlias", resourceCulture);
            }
        }
        
        internal static string QueryKeyDialog_RequireName {
            get {
                return ResourceManager.GetString("QueryKeyDialog.RequireName", resourceCulture);
            }
        }
        
        internal static string QueryKeyDialog_standardSummaryRadio {
            get {
                return ResourceManager.GetString("QueryKeyDialog.standardSummaryRadio", resourceCulture);
            }
        }
        
        internal static string RecallSuspendedAnalysisTask_GeneratingViews {
            get {
                return ResourceManager.GetString("RecallSuspendedAnalysisTask.GeneratingViews", resourceCulture);
            }
        }
        
        internal static string RecallSuspendedAnalysisTask_Loading {
            get {
                return ResourceManager.GetString("RecallSuspendedAnalysisTask.Loading", resourceCulture);
            }
        }
        
        internal static string RecallSuspendedAnalysisTask_Name {
            get {
                return ResourceManager.GetString("RecallSuspendedAnalysisTask.Name", resourceCulture);
            }
        }
        
        internal static string ReloadStorageTask_Name {
            get {
                return ResourceManager.GetString("ReloadStorageTask.Name", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_ConfirmDelete {
            get {
                return ResourceManager.GetString("ReportManagerFrame.ConfirmDelete", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_ConfirmDeleteSingle {
            get {
                return ResourceManager.GetString("ReportManagerFrame.ConfirmDeleteSingle", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_ErrorDeletingReport {
            get {
                return ResourceManager.GetString("ReportManagerFrame.ErrorDeletingReport", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_FileTypeName_csv {
            get {
                return ResourceManager.GetString("ReportManagerFrame.FileTypeName.csv", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_FileTypeName_doc {
            get {
                return ResourceManager.GetString("ReportManagerFrame.FileTypeName.doc", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_FileTypeName_html {
            get {
                return ResourceManager.GetString("ReportManagerFrame.FileTypeName.html", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_FileTypeName_mht {
            get {
                return ResourceManager.GetString("ReportManagerFrame.FileTypeName.mht", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_FileTypeName_pdf {
            get {
                return ResourceManager.GetString("ReportManagerFrame.FileTypeName.pdf", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_FileTypeName_txt {
            get {
                return ResourceManager.GetString("ReportManagerFrame.FileTypeName.txt", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_FileTypeName_Unknown {
            get {
                return ResourceManager.GetString("ReportManagerFrame.FileTypeName.Unknown", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_FileTypeName_xml {
            get {
                return ResourceManager.GetString("ReportManagerFrame.FileTypeName.xml", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_FileTypeName_zip {
            get {
                return ResourceManager.GetString("ReportManagerFrame.FileTypeName.zip", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_generatedHeaderBar {
            get {
                return ResourceManager.GetString("ReportManagerFrame.generatedHeaderBar", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_generatedReportsView_Modified {
            get {
                return ResourceManager.GetString("ReportManagerFrame.generatedReportsView.Modified", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_generatedReportsView_Name {
            get {
                return ResourceManager.GetString("ReportManagerFrame.generatedReportsView.Name", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_generatedReportsView_Size {
            get {
                return ResourceManager.GetString("ReportManagerFrame.generatedReportsView.Size", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_generatedReportsView_Type {
            get {
                return ResourceManager.GetString("ReportManagerFrame.generatedReportsView.Type", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_menu_Delete {
            get {
                return ResourceManager.GetString("ReportManagerFrame.menu.Delete", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_menu_Rename {
            get {
                return ResourceManager.GetString("ReportManagerFrame.menu.Rename", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_menu_View {
            get {
                return ResourceManager.GetString("ReportManagerFrame.menu.View", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_RenameReport {
            get {
                return ResourceManager.GetString("ReportManagerFrame.RenameReport", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_RenameReportPrompt {
            get {
                return ResourceManager.GetString("ReportManagerFrame.RenameReportPrompt", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_ReportCount {
            get {
                return ResourceManager.GetString("ReportManagerFrame.ReportCount", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_spyBar_Delete {
            get {
                return ResourceManager.GetString("ReportManagerFrame.spyBar.Delete", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_spyBar_Manage {
            get {
                return ResourceManager.GetString("ReportManagerFrame.spyBar.Manage", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_spyBar_Rename {
            get {
                return ResourceManager.GetString("ReportManagerFrame.spyBar.Rename", resourceCulture);
            }
        }
        
        internal static string ReportManagerFrame_spyBar_View {
            get {
                return ResourceManager.GetString("ReportManagerFrame.spyBar.View", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_AnalysisReports {
            get {
                return ResourceManager.GetString("ReportModuleForm.AnalysisReports", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_analysisTemplateView_Node {
            get {
                return ResourceManager.GetString("ReportModuleForm.analysisTemplateView.Node", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_ComparisonReports {
            get {
                return ResourceManager.GetString("ReportModuleForm.ComparisonReports", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_generatedHeaderBar {
            get {
                return ResourceManager.GetString("ReportModuleForm.generatedHeaderBar", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_level1CheckBox {
            get {
                return ResourceManager.GetString("ReportModuleForm.level1CheckBox", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_level1Filter {
            get {
                return ResourceManager.GetString("ReportModuleForm.level1Filter", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_level2CheckBox {
            get {
                return ResourceManager.GetString("ReportModuleForm.level2CheckBox", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_level2Filter {
            get {
                return ResourceManager.GetString("ReportModuleForm.level2Filter", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_level3CheckBox {
            get {
                return ResourceManager.GetString("ReportModuleForm.level3CheckBox", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_level3Filter {
            get {
                return ResourceManager.GetString("ReportModuleForm.level3Filter", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_level4CheckBox {
            get {
                return ResourceManager.GetString("ReportModuleForm.level4CheckBox", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_level4Filter {
            get {
                return ResourceManager.GetString("ReportModuleForm.level4Filter", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_menu_Delete {
            get {
                return ResourceManager.GetString("ReportModuleForm.menu.Delete", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_menu_Delete_node {
            get {
                return ResourceManager.GetString("ReportModuleForm.menu.Delete node", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_menu_Duplicate {
            get {
                return ResourceManager.GetString("ReportModuleForm.menu.Duplicate", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_menu_Edit {
            get {
                return ResourceManager.GetString("ReportModuleForm.menu.Edit", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_menu_Edit_node {
            get {
                return ResourceManager.GetString("ReportModuleForm.menu.Edit node", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_menu_New {
            get {
                return ResourceManager.GetString("ReportModuleForm.menu.New", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_menu_New_node {
            get {
                return ResourceManager.GetString("ReportModuleForm.menu.New node", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_menu_Open {
            get {
                return ResourceManager.GetString("ReportModuleForm.menu.Open", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_menu_Rename {
            get {
                return ResourceManager.GetString("ReportModuleForm.menu.Rename", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_menu_Save {
            get {
                return ResourceManager.GetString("ReportModuleForm.menu.Save", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_menu_View {
            get {
                return ResourceManager.GetString("ReportModuleForm.menu.View", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_moduleSpyBar_DeleteNode {
            get {
                return ResourceManager.GetString("ReportModuleForm.moduleSpyBar.DeleteNode", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_moduleSpyBar_EditNode {
            get {
                return ResourceManager.GetString("ReportModuleForm.moduleSpyBar.EditNode", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_moduleSpyBar_GenerateReport {
            get {
                return ResourceManager.GetString("ReportModuleForm.moduleSpyBar.GenerateReport", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_moduleSpyBar_NewNode {
            get {
                return ResourceManager.GetString("ReportModuleForm.moduleSpyBar.NewNode", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_moduleSpyBar_SaveAs {
            get {
                return ResourceManager.GetString("ReportModuleForm.moduleSpyBar.SaveAs", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_navSpyBar_DeleteTemplate {
            get {
                return ResourceManager.GetString("ReportModuleForm.navSpyBar.DeleteTemplate", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_navSpyBar_Duplicate {
            get {
                return ResourceManager.GetString("ReportModuleForm.navSpyBar.Duplicate", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_navSpyBar_EditTemplate {
            get {
                return ResourceManager.GetString("ReportModuleForm.navSpyBar.EditTemplate", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_navSpyBar_NewTemplate {
            get {
                return ResourceManager.GetString("ReportModuleForm.navSpyBar.NewTemplate", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_navSpyBar_OpenTemplate {
            get {
                return ResourceManager.GetString("ReportModuleForm.navSpyBar.OpenTemplate", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_navSpyBar_SaveTemplate {
            get {
                return ResourceManager.GetString("ReportModuleForm.navSpyBar.SaveTemplate", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_navTree_Template {
            get {
                return ResourceManager.GetString("ReportModuleForm.navTree.Template", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_statusBar1 {
            get {
                return ResourceManager.GetString("ReportModuleForm.statusBar1", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_summaryEditorView_Node {
            get {
                return ResourceManager.GetString("ReportModuleForm.summaryEditorView.Node", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_summaryEditorView_Query {
            get {
                return ResourceManager.GetString("ReportModuleForm.summaryEditorView.Query", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_trendEditorView_Description {
            get {
                return ResourceManager.GetString("ReportModuleForm.trendEditorView.Description", resourceCulture);
            }
        }
        
        internal static string ReportModuleForm_trendEditorView_Name {
            get {
                return ResourceManager.GetString("ReportModuleForm.trendEditorView.Name", resourceCulture);
            }
        }
    }
}
