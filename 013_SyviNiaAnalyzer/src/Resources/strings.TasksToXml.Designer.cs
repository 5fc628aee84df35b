namespace SyviNia.Analyzer.Resources {
    internal partial class strings {
        
        internal static string TaskEngine_TaskStatusMessage_Interrupted {
            get {
                return ResourceManager.GetString("TaskEngine.TaskStatusMessage.Interrupted", resourceCulture);
            }
        }
        
        internal static string TaskEngine_TaskStatusMessage_Success {
            get {
                return ResourceManager.GetString("TaskEngine.TaskStatusMessage.Success", resourceCulture);
            }
        }
        
        internal static string TaskEngine_TaskStatusMessage_Unknown {
            get {
                return ResourceManager.GetString("TaskEngine.TaskStatusMessage.Unknown", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_ClearActions {
            get {
                return ResourceManager.GetString("TaskModuleForm.ClearActions", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_ClearActionsCaption {
            get {
                return ResourceManager.GetString("TaskModuleForm.ClearActionsCaption", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_ClearTasks {
            get {
                return ResourceManager.GetString("TaskModuleForm.ClearTasks", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_ClearTasksCaption {
            get {
                return ResourceManager.GetString("TaskModuleForm.ClearTasksCaption", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_navSpyBar_Clear {
            get {
                return ResourceManager.GetString("TaskModuleForm.navSpyBar.Clear", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_navSpyBar_Delete {
            get {
                return ResourceManager.GetString("TaskModuleForm.navSpyBar.Delete", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_navSpyBar_Edit {
            get {
                return ResourceManager.GetString("TaskModuleForm.navSpyBar.Edit", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_navSpyBar_New {
            get {
                return ResourceManager.GetString("TaskModuleForm.navSpyBar.New", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_taskDescription {
            get {
                return ResourceManager.GetString("TaskModuleForm.taskDescription", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_taskSpyBar_AddAction {
            get {
                return ResourceManager.GetString("TaskModuleForm.taskSpyBar.AddAction", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_taskSpyBar_AddAction_importFromLDAPToolStripMenuItem {
            get {
                return ResourceManager.GetString("TaskModuleForm.taskSpyBar.AddAction.importFromLDAPToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_taskSpyBar_AddAction_importLogsIntoNewStorageToolStripMenuItem {
            get {
                return ResourceManager.GetString("TaskModuleForm.taskSpyBar.AddAction.importLogsIntoNewStorageToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_taskSpyBar_AddAction_importNewHitsToExistingStorageToolStripMenuItem {
            get {
                return ResourceManager.GetString("TaskModuleForm.taskSpyBar.AddAction.importNewHitsToExistingStorageToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_taskSpyBar_AddAction_importWindowsUsersToolStripMenuItem {
            get {
                return ResourceManager.GetString("TaskModuleForm.taskSpyBar.AddAction.importWindowsUsersToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_taskSpyBar_AddAction_reloadAllHitsInAStorageToolStripMenuItem {
            get {
                return ResourceManager.GetString("TaskModuleForm.taskSpyBar.AddAction.reloadAllHitsInAStorageToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_taskSpyBar_AddAction_resolveIPsToolStripMenuItem {
            get {
                return ResourceManager.GetString("TaskModuleForm.taskSpyBar.AddAction.resolveIPsToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_taskSpyBar_AddAction_runAComparisonOrAnalysisReportToolStripMenuItem {
            get {
                return ResourceManager.GetString("TaskModuleForm.taskSpyBar.AddAction.runAComparisonOrAnalysisReportToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_taskSpyBar_AddAction_runATrendReportToolStripMenuItem {
            get {
                return ResourceManager.GetString("TaskModuleForm.taskSpyBar.AddAction.runATrendReportToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_taskSpyBar_AddAction_splitStorageToolStripMenuItem {
            get {
                return ResourceManager.GetString("TaskModuleForm.taskSpyBar.AddAction.splitStorageToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_taskSpyBar_ClearActions {
            get {
                return ResourceManager.GetString("TaskModuleForm.taskSpyBar.ClearActions", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_taskSpyBar_DeleteAction {
            get {
                return ResourceManager.GetString("TaskModuleForm.taskSpyBar.DeleteAction", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_taskSpyBar_EditAction {
            get {
                return ResourceManager.GetString("TaskModuleForm.taskSpyBar.EditAction", resourceCulture);
            }
        }
        
        internal static string TaskModuleForm_taskSpyBar_RunTask {
            get {
                return ResourceManager.GetString("TaskModuleForm.taskSpyBar.RunTask", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_ {
            get {
                return ResourceManager.GetString("TaskWizalog.", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_AccountNotExist {
            get {
                return ResourceManager.GetString("TaskWizalog.AccountNotExist", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_buttonPassword {
            get {
                return ResourceManager.GetString("TaskWizalog.buttonPassword", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_checkEmailResults {
            get {
                return ResourceManager.GetString("TaskWizalog.checkEmailResults", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_EditTask {
            get {
                return ResourceManager.GetString("TaskWizalog.EditTask", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_enableScheduleCheck {
            get {
                return ResourceManager.GetString("TaskWizalog.enableScheduleCheck", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_label1 {
            get {
                return ResourceManager.GetString("TaskWizalog.label1", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_label2 {
            get {
                return ResourceManager.GetString("TaskWizalog.label2", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_labelNoEdit {
            get {
                return ResourceManager.GetString("TaskWizalog.labelNoEdit", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_NewTask {
            get {
                return ResourceManager.GetString("TaskWizalog.NewTask", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_pageGeneral {
            get {
                return ResourceManager.GetString("TaskWizalog.pageGeneral", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_pageGeneral_Description {
            get {
                return ResourceManager.GetString("TaskWizalog.pageGeneral.Description", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_pageGeneral_Title {
            get {
                return ResourceManager.GetString("TaskWizalog.pageGeneral.Title", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_pageSchedule {
            get {
                return ResourceManager.GetString("TaskWizalog.pageSchedule", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_pageSchedule_Description {
            get {
                return ResourceManager.GetString("TaskWizalog.pageSchedule.Description", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_pageSchedule_Title {
            get {
                return ResourceManager.GetString("TaskWizalog.pageSchedule.Title", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_PasswordIncorrect {
            get {
                return ResourceManager.GetString("TaskWizalog.PasswordIncorrect", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_RequireName {
            get {
                return ResourceManager.GetString("TaskWizalog.RequireName", resourceCulture);
            }
        }
        
        internal static string TaskWizalog_runAsLabel {
            get {
                return ResourceManager.GetString("TaskWizalog.runAsLabel", resourceCulture);
            }
        }
        
        internal static string TemplateAnalysisTask_Name {
            get {
                return ResourceManager.GetString("TemplateAnalysisTask.Name", resourceCulture);
            }
        }
        
        internal static string TemplateAnalysisTask_Running {
            get {
                return ResourceManager.GetString("TemplateAnalysisTask.Running", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_ {
            get {
                return ResourceManager.GetString("TrendElementWizalog.", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_aggExplanationLabel {
            get {
                return ResourceManager.GetString("TrendElementWizalog.aggExplanationLabel", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_agregatesPage {
            get {
                return ResourceManager.GetString("TrendElementWizalog.agregatesPage", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_agregatesPage_Description {
            get {
                return ResourceManager.GetString("TrendElementWizalog.agregatesPage.Description", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_agregatesPage_Title {
            get {
                return ResourceManager.GetString("TrendElementWizalog.agregatesPage.Title", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_backwardUnit {
            get {
                return ResourceManager.GetString("TrendElementWizalog.backwardUnit", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_descLabel {
            get {
                return ResourceManager.GetString("TrendElementWizalog.descLabel", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_filterPage {
            get {
                return ResourceManager.GetString("TrendElementWizalog.filterPage", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_filterPage_Description {
            get {
                return ResourceManager.GetString("TrendElementWizalog.filterPage.Description", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_filterPage_Title {
            get {
                return ResourceManager.GetString("TrendElementWizalog.filterPage.Title", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_forecastGroupBox {
            get {
                return ResourceManager.GetString("TrendElementWizalog.forecastGroupBox", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_forwardUnit {
            get {
                return ResourceManager.GetString("TrendElementWizalog.forwardUnit", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_generalLabel {
            get {
                return ResourceManager.GetString("TrendElementWizalog.generalLabel", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_generalPage {
            get {
                return ResourceManager.GetString("TrendElementWizalog.generalPage", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_generalPage_Description {
            get {
                return ResourceManager.GetString("TrendElementWizalog.generalPage.Description", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_generalPage_Title {
            get {
                return ResourceManager.GetString("TrendElementWizalog.generalPage.Title", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_havingPage {
            get {
                return ResourceManager.GetString("TrendElementWizalog.havingPage", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_havingPage_Description {
            get {
                return ResourceManager.GetString("TrendElementWizalog.havingPage.Description", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_havingPage_Title {
            get {
                return ResourceManager.GetString("TrendElementWizalog.havingPage.Title", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_label1 {
            get {
                return ResourceManager.GetString("TrendElementWizalog.label1", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_label2 {
            get {
                return ResourceManager.GetString("TrendElementWizalog.label2", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_label4 {
            get {
                return ResourceManager.GetString("TrendElementWizalog.label4", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_limitChartLength {
            get {
                return ResourceManager.GetString("TrendElementWizalog.limitChartLength", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_mergeWrap {
            get {
                return ResourceManager.GetString("TrendElementWizalog.mergeWrap", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_nameLabel {
            get {
                return ResourceManager.GetString("TrendElementWizalog.nameLabel", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_noTrendLabel {
            get {
                return ResourceManager.GetString("TrendElementWizalog.noTrendLabel", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_overlayWrap {
            get {
                return ResourceManager.GetString("TrendElementWizalog.overlayWrap", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_RequireName {
            get {
                return ResourceManager.GetString("TrendElementWizalog.RequireName", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_seriesIDAliasLabel {
            get {
                return ResourceManager.GetString("TrendElementWizalog.seriesIDAliasLabel", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_seriesIDExprLabel {
            get {
                return ResourceManager.GetString("TrendElementWizalog.seriesIDExprLabel", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_timeExplanationLabel {
            get {
                return ResourceManager.GetString("TrendElementWizalog.timeExplanationLabel", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_timeFieldLabel {
            get {
                return ResourceManager.GetString("TrendElementWizalog.timeFieldLabel", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_timePage {
            get {
                return ResourceManager.GetString("TrendElementWizalog.timePage", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_timePage_Description {
            get {
                return ResourceManager.GetString("TrendElementWizalog.timePage.Description", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_timePage_Title {
            get {
                return ResourceManager.GetString("TrendElementWizalog.timePage.Title", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_timeUnitLabel {
            get {
                return ResourceManager.GetString("TrendElementWizalog.timeUnitLabel", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_trendAverage {
            get {
                return ResourceManager.GetString("TrendElementWizalog.trendAverage", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_trendingLabel {
            get {
                return ResourceManager.GetString("TrendElementWizalog.trendingLabel", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_trendingPage {
            get {
                return ResourceManager.GetString("TrendElementWizalog.trendingPage", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_trendingPage_Description {
            get {
                return ResourceManager.GetString("TrendElementWizalog.trendingPage.Description", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_trendingPage_Title {
            get {
                return ResourceManager.GetString("TrendElementWizalog.trendingPage.Title", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_trendLinear {
            get {
                return ResourceManager.GetString("TrendElementWizalog.trendLinear", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_trendNone {
            get {
                return ResourceManager.GetString("TrendElementWizalog.trendNone", resourceCulture);
            }
        }
        
        internal static string TrendElementWizalog_trendTypeGroupbox {
            get {
                return ResourceManager.GetString("TrendElementWizalog.trendTypeGroupbox", resourceCulture);
            }
        }
        
        internal static string TrendReportTask_AllSeriesValues {
            get {
                return ResourceManager.GetString("TrendReportTask.AllSeriesValues", resourceCulture);
            }
        }
        
        internal static string TrendReportTask_CreatingReport {
            get {
                return ResourceManager.GetString("TrendReportTask.CreatingReport", resourceCulture);
            }
        }
        
        internal static string TrendReportTask_ElementProducedNoHits {
            get {
                return ResourceManager.GetString("TrendReportTask.ElementProducedNoHits", resourceCulture);
            }
        }
        
        internal static string TrendReportTask_ForAllValuesOf {
            get {
                return ResourceManager.GetString("TrendReportTask.ForAllValuesOf", resourceCulture);
            }
        }
        
        internal static string TrendReportTask_ForValuesHaving_HavingTopN {
            get {
                return ResourceManager.GetString("TrendReportTask.ForValuesHaving.HavingTopN", resourceCulture);
            }
        }
        
        internal static string TrendReportTask_ForValuesHaving_HavingValueOp {
            get {
                return ResourceManager.GetString("TrendReportTask.ForValuesHaving.HavingValueOp", resourceCulture);
            }
        }
        
        internal static string TrendReportTask_Name {
            get {
                return ResourceManager.GetString("TrendReportTask.Name", resourceCulture);
            }
        }
        
        internal static string TrendReportTask_Organization {
            get {
                return ResourceManager.GetString("TrendReportTask.Organization", resourceCulture);
            }
        }
        
        internal static string TrendReportTask_PageText {
            get {
                return ResourceManager.GetString("TrendReportTask.PageText", resourceCulture);
            }
        }
        
        internal static string TrendReportTask_TheOrganization {
            get {
                return ResourceManager.GetString("TrendReportTask.TheOrganization", resourceCulture);
            }
        }
        
        internal static string TrendReportTask_TrendDescription {
            get {
                return ResourceManager.GetString("TrendReportTask.TrendDescription", resourceCulture);
            }
        }
        
        internal static string Vantage_AppStart {
            get {
                return ResourceManager.GetString("Vantage.AppStart", resourceCulture);
            }
        }
        
        internal static string Vantage_DefaultEmailFromName {
            get {
                return ResourceManager.GetString("Vantage.DefaultEmailFromName", resourceCulture);
            }
        }
        
        internal static string Vantage_DefaultReportCoverPageText {
            get {
                return ResourceManager.GetString("Vantage.DefaultReportCoverPageText", resourceCulture);
            }
        }
        
        internal static string Vantage_HelpNotFound {
            get {
                return ResourceManager.GetString("Vantage.HelpNotFound", resourceCulture);
            }
        }
        
        internal static string Vantage_LoadAliasesFailed {
            get {
                return ResourceManager.GetString("Vantage.LoadAliasesFailed", resourceCulture);
            }
        }
        
        internal static string Vantage_LoadCollationFailed {
            get {
                return ResourceManager.GetString("Vantage.LoadCollationFailed", resourceCulture);
            }
        }
        
        internal static string Vantage_LoadCustomAnalysesFailed {
            get {
                return ResourceManager.GetString("Vantage.LoadCustomAnalysesFailed", resourceCulture);
            }
        }
        
        internal static string Vantage_LoadCustomFieldSelectionsFailed {
            get {
                return ResourceManager.GetString("Vantage.LoadCustomFieldSelectionsFailed", resourceCulture);
            }
        }
        
        internal static string Vantage_LoadOrganizationFailed {
            get {
                return ResourceManager.GetString("Vantage.LoadOrganizationFailed", resourceCulture);
            }
        }
        
        internal static string Vantage_LoadProfilesFailed {
            get {
                return ResourceManager.GetString("Vantage.LoadProfilesFailed", resourceCulture);
            }
        }
        
        internal static string Vantage_LoadRolesFailed {
            get {
                return ResourceManager.GetString("Vantage.LoadRolesFailed", resourceCulture);
            }
        }
        
        internal static string Vantage_LoadSettingsFailed {
            get {
                return ResourceManager.GetString("Vantage.LoadSettingsFailed", resourceCulture);
            }
        }
        
        internal static string Vantage_LoadTasksFailed {
            get {
                return ResourceManager.GetString("Vantage.LoadTasksFailed", resourceCulture);
            }
        }
        
        internal static string Vantage_LoadTemplatesFailed {
            get {
                return ResourceManager.GetString("Vantage.LoadTemplatesFailed", resourceCulture);
            }
        }
        
        internal static string Vantage_LoadWebModulesFailed {
            get {
                return ResourceManager.GetString("Vantage.LoadWebModulesFailed", resourceCulture);
            }
        }
        
        internal static string Vantage_OpenStorageFailed {
            get {
                return ResourceManager.GetString("Vantage.OpenStorageFailed", resourceCulture);
            }
        }
        
        internal static string Vantage_RegistrationProblem {
            get {
                return ResourceManager.GetString("Vantage.RegistrationProblem", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_AliasModule {
            get {
                return ResourceManager.GetString("Vantage.Splash.AliasModule", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_BuildExpired {
            get {
                return ResourceManager.GetString("Vantage.Splash.BuildExpired", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_CheckingPath {
            get {
                return ResourceManager.GetString("Vantage.Splash.CheckingPath", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_CheckingUpdates {
            get {
                return ResourceManager.GetString("Vantage.Splash.CheckingUpdates", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_Counters {
            get {
                return ResourceManager.GetString("Vantage.Splash.Counters", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_HomeModule {
            get {
                return ResourceManager.GetString("Vantage.Splash.HomeModule", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_LoadingGraphics {
            get {
                return ResourceManager.GetString("Vantage.Splash.LoadingGraphics", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_LoadingResources {
            get {
                return ResourceManager.GetString("Vantage.Splash.LoadingResources", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_OpeningStorages {
            get {
                return ResourceManager.GetString("Vantage.Splash.OpeningStorages", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_OrganizationModule {
            get {
                return ResourceManager.GetString("Vantage.Splash.OrganizationModule", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_PreparingLoaders {
            get {
                return ResourceManager.GetString("Vantage.Splash.PreparingLoaders", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_PreparingUserInterface {
            get {
                return ResourceManager.GetString("Vantage.Splash.PreparingUserInterface", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_ProfileModule {
            get {
                return ResourceManager.GetString("Vantage.Splash.ProfileModule", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_ReportModule {
            get {
                return ResourceManager.GetString("Vantage.Splash.ReportModule", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_RestoringAliases {
            get {
                return ResourceManager.GetString("Vantage.Splash.RestoringAliases", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_RestoringCollation {
            get {
                return ResourceManager.GetString("Vantage.Splash.RestoringCollation", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_RestoringCustomAnalyses {
            get {
                return ResourceManager.GetString("Vantage.Splash.RestoringCustomAnalyses", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_RestoringCustomFieldSelections {
            get {
                return ResourceManager.GetString("Vantage.Splash.RestoringCustomFieldSelections", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_RestoringOrganization {
            get {
                return ResourceManager.GetString("Vantage.Splash.RestoringOrganization", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_RestoringProfiles {
            get {
                return ResourceManager.GetString("Vantage.Splash.RestoringProfiles", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_RestoringRoles {
            get {
                return ResourceManager.GetString("Vantage.Splash.RestoringRoles", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_RestoringSettings {
            get {
                return ResourceManager.GetString("Vantage.Splash.RestoringSettings", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_RestoringTasks {
            get {
                return ResourceManager.GetString("Vantage.Splash.RestoringTasks", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_RestoringTemplates {
            get {
                return ResourceManager.GetString("Vantage.Splash.RestoringTemplates", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_RestoringWebModuleServers {
            get {
                return ResourceManager.GetString("Vantage.Splash.RestoringWebModuleServers", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_StorageModule {
            get {
                return ResourceManager.GetString("Vantage.Splash.StorageModule", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_SummaryModule {
            get {
                return ResourceManager.GetString("Vantage.Splash.SummaryModule", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_TaskEngine {
            get {
                return ResourceManager.GetString("Vantage.Splash.TaskEngine", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_TaskModule {
            get {
                return ResourceManager.GetString("Vantage.Splash.TaskModule", resourceCulture);
            }
        }
        
        internal static string Vantage_Splash_WebModule {
            get {
                return ResourceManager.GetString("Vantage.Splash.WebModule", resourceCulture);
            }
        }
        
        internal static string Vantage_UnableToLoadResources {
            get {
                return ResourceManager.GetString("Vantage.UnableToLoadResources", resourceCulture);
            }
        }
        
        internal static string WebModulePublishTask_ServerDoesNotExist {
            get {
                return ResourceManager.GetString("WebModulePublishTask.ServerDoesNotExist", resourceCulture);
            }
        }
        
        internal static string Xml_UnknownNodeFoundBeneath {
            get {
                return ResourceManager.GetString("Xml.UnknownNodeFoundBeneath", resourceCulture);
            }
        }
    }
}
