namespace SyviNia.Analyzer.Resources {
    internal partial class strings {
        
        internal static string Modules_Profile_HeaderProfileSelected {
            get {
                return ResourceManager.GetString("Modules.Profile.HeaderProfileSelected", resourceCulture);
            }
        }
        
        internal static string Modules_Profile_HelpTopic {
            get {
                return ResourceManager.GetString("Modules.Profile.HelpTopic", resourceCulture);
            }
        }
        
        internal static string Modules_Profile_KeywordCount {
            get {
                return ResourceManager.GetString("Modules.Profile.KeywordCount", resourceCulture);
            }
        }
        
        internal static string Modules_Profile_Merge {
            get {
                return ResourceManager.GetString("Modules.Profile.Merge", resourceCulture);
            }
        }
        
        internal static string Modules_Profile_MergeAnalyzer4 {
            get {
                return ResourceManager.GetString("Modules.Profile.MergeAnalyzer4", resourceCulture);
            }
        }
        
        internal static string Modules_Profile_MergeProfile {
            get {
                return ResourceManager.GetString("Modules.Profile.MergeProfile", resourceCulture);
            }
        }
        
        internal static string Modules_Profile_MergeProfiles {
            get {
                return ResourceManager.GetString("Modules.Profile.MergeProfiles", resourceCulture);
            }
        }
        
        internal static string Modules_Profile_MergeProfileTitle {
            get {
                return ResourceManager.GetString("Modules.Profile.MergeProfileTitle", resourceCulture);
            }
        }
        
        internal static string Modules_Profile_Name {
            get {
                return ResourceManager.GetString("Modules.Profile.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Profile_NotValid {
            get {
                return ResourceManager.GetString("Modules.Profile.NotValid", resourceCulture);
            }
        }
        
        internal static string Modules_Profile_NotValids {
            get {
                return ResourceManager.GetString("Modules.Profile.NotValids", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_DeleteNode_Description {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.DeleteNode.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_DeleteNode_Name {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.DeleteNode.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_DeleteTemplate_Description {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.DeleteTemplate.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_DeleteTemplate_Name {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.DeleteTemplate.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_EditNode_Description {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.EditNode.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_EditNode_Name {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.EditNode.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_GenerateReport_Description {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.GenerateReport.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_GenerateReport_Name {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.GenerateReport.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_NewNode_Description {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.NewNode.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_NewNode_Name {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.NewNode.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_NewTemplate_Description {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.NewTemplate.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_NewTemplate_Name {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.NewTemplate.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_OpenTemplate_Description {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.OpenTemplate.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_OpenTemplate_Name {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.OpenTemplate.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_PopulateNode_Description {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.PopulateNode.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_PopulateNode_Name {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.PopulateNode.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_SaveAs_Description {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.SaveAs.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_SaveAs_Name {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.SaveAs.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_SaveTemplate_Description {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.SaveTemplate.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Actions_SaveTemplate_Name {
            get {
                return ResourceManager.GetString("Modules.Report.Actions.SaveTemplate.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Report_AnalysisReports {
            get {
                return ResourceManager.GetString("Modules.Report.AnalysisReports", resourceCulture);
            }
        }
        
        internal static string Modules_Report_ApplyFilter {
            get {
                return ResourceManager.GetString("Modules.Report.ApplyFilter", resourceCulture);
            }
        }
        
        internal static string Modules_Report_ComparisonHeader_Alias {
            get {
                return ResourceManager.GetString("Modules.Report.ComparisonHeader.Alias", resourceCulture);
            }
        }
        
        internal static string Modules_Report_ComparisonHeader_Filter {
            get {
                return ResourceManager.GetString("Modules.Report.ComparisonHeader.Filter", resourceCulture);
            }
        }
        
        internal static string Modules_Report_ComparisonHeader_Level {
            get {
                return ResourceManager.GetString("Modules.Report.ComparisonHeader.Level", resourceCulture);
            }
        }
        
        internal static string Modules_Report_ComparisonHeader_OrderBy {
            get {
                return ResourceManager.GetString("Modules.Report.ComparisonHeader.OrderBy", resourceCulture);
            }
        }
        
        internal static string Modules_Report_ComparisonHeader_Summary {
            get {
                return ResourceManager.GetString("Modules.Report.ComparisonHeader.Summary", resourceCulture);
            }
        }
        
        internal static string Modules_Report_ComparisonReports {
            get {
                return ResourceManager.GetString("Modules.Report.ComparisonReports", resourceCulture);
            }
        }
        
        internal static string Modules_Report_ConfirmDelete {
            get {
                return ResourceManager.GetString("Modules.Report.ConfirmDelete", resourceCulture);
            }
        }
        
        internal static string Modules_Report_ConfirmDeleteAnalysisNode {
            get {
                return ResourceManager.GetString("Modules.Report.ConfirmDeleteAnalysisNode", resourceCulture);
            }
        }
        
        internal static string Modules_Report_ConfirmDeleteTemplate {
            get {
                return ResourceManager.GetString("Modules.Report.ConfirmDeleteTemplate", resourceCulture);
            }
        }
        
        internal static string Modules_Report_ConfirmDeleteTrendElement {
            get {
                return ResourceManager.GetString("Modules.Report.ConfirmDeleteTrendElement", resourceCulture);
            }
        }
        
        internal static string Modules_Report_DeleteElement {
            get {
                return ResourceManager.GetString("Modules.Report.DeleteElement", resourceCulture);
            }
        }
        
        internal static string Modules_Report_DeleteNode {
            get {
                return ResourceManager.GetString("Modules.Report.DeleteNode", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Description {
            get {
                return ResourceManager.GetString("Modules.Report.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Report_EditElement {
            get {
                return ResourceManager.GetString("Modules.Report.EditElement", resourceCulture);
            }
        }
        
        internal static string Modules_Report_EditFilter {
            get {
                return ResourceManager.GetString("Modules.Report.EditFilter", resourceCulture);
            }
        }
        
        internal static string Modules_Report_EditNode {
            get {
                return ResourceManager.GetString("Modules.Report.EditNode", resourceCulture);
            }
        }
        
        internal static string Modules_Report_ErrorMissingAlias {
            get {
                return ResourceManager.GetString("Modules.Report.ErrorMissingAlias", resourceCulture);
            }
        }
        
        internal static string Modules_Report_ErrorNoStorages {
            get {
                return ResourceManager.GetString("Modules.Report.ErrorNoStorages", resourceCulture);
            }
        }
        
        internal static string Modules_Report_FilterOpen {
            get {
                return ResourceManager.GetString("Modules.Report.FilterOpen", resourceCulture);
            }
        }
        
        internal static string Modules_Report_FilterSave {
            get {
                return ResourceManager.GetString("Modules.Report.FilterSave", resourceCulture);
            }
        }
        
        internal static string Modules_Report_GenerateReport {
            get {
                return ResourceManager.GetString("Modules.Report.GenerateReport", resourceCulture);
            }
        }
        
        internal static string Modules_Report_HeaderNoSelection {
            get {
                return ResourceManager.GetString("Modules.Report.HeaderNoSelection", resourceCulture);
            }
        }
        
        internal static string Modules_Report_HeaderReportSelected {
            get {
                return ResourceManager.GetString("Modules.Report.HeaderReportSelected", resourceCulture);
            }
        }
        
        internal static string Modules_Report_HelpTopic {
            get {
                return ResourceManager.GetString("Modules.Report.HelpTopic", resourceCulture);
            }
        }
        
        internal static string Modules_Report_InvalidAlias {
            get {
                return ResourceManager.GetString("Modules.Report.InvalidAlias", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Name {
            get {
                return ResourceManager.GetString("Modules.Report.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Report_NewElement {
            get {
                return ResourceManager.GetString("Modules.Report.NewElement", resourceCulture);
            }
        }
        
        internal static string Modules_Report_NewNode {
            get {
                return ResourceManager.GetString("Modules.Report.NewNode", resourceCulture);
            }
        }
        
        internal static string Modules_Report_None {
            get {
                return ResourceManager.GetString("Modules.Report.None", resourceCulture);
            }
        }
        
        internal static string Modules_Report_NoTemplates {
            get {
                return ResourceManager.GetString("Modules.Report.NoTemplates", resourceCulture);
            }
        }
        
        internal static string Modules_Report_NotValid {
            get {
                return ResourceManager.GetString("Modules.Report.NotValid", resourceCulture);
            }
        }
        
        internal static string Modules_Report_TrendReports {
            get {
                return ResourceManager.GetString("Modules.Report.TrendReports", resourceCulture);
            }
        }
        
        internal static string Modules_Report_Views_Nav_Columns_Item {
            get {
                return ResourceManager.GetString("Modules.Report.Views.Nav.Columns.Item", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_ConfirmClear {
            get {
                return ResourceManager.GetString("Modules.Storage.ConfirmClear", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_ConfirmNoClear {
            get {
                return ResourceManager.GetString("Modules.Storage.ConfirmNoClear", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_ConfirmOverwrite {
            get {
                return ResourceManager.GetString("Modules.Storage.ConfirmOverwrite", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_Description {
            get {
                return ResourceManager.GetString("Modules.Storage.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_ErrorAlreadyOpen {
            get {
                return ResourceManager.GetString("Modules.Storage.ErrorAlreadyOpen", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_ErrorCantWrite {
            get {
                return ResourceManager.GetString("Modules.Storage.ErrorCantWrite", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_ErrorFailedOpen {
            get {
                return ResourceManager.GetString("Modules.Storage.ErrorFailedOpen", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_HelpTopic {
            get {
                return ResourceManager.GetString("Modules.Storage.HelpTopic", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_InputsCount {
            get {
                return ResourceManager.GetString("Modules.Storage.InputsCount", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_InvalidOperation {
            get {
                return ResourceManager.GetString("Modules.Storage.InvalidOperation", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_IssueLogFilter {
            get {
                return ResourceManager.GetString("Modules.Storage.IssueLogFilter", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_IssuesCount {
            get {
                return ResourceManager.GetString("Modules.Storage.IssuesCount", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_IssuesHeader {
            get {
                return ResourceManager.GetString("Modules.Storage.IssuesHeader", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_IssuesHeader2 {
            get {
                return ResourceManager.GetString("Modules.Storage.IssuesHeader2", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_Name {
            get {
                return ResourceManager.GetString("Modules.Storage.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_NoData {
            get {
                return ResourceManager.GetString("Modules.Storage.NoData", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_NoInputSelected {
            get {
                return ResourceManager.GetString("Modules.Storage.NoInputSelected", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_NoIssues {
            get {
                return ResourceManager.GetString("Modules.Storage.NoIssues", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_NoStorageHeader {
            get {
                return ResourceManager.GetString("Modules.Storage.NoStorageHeader", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_PleaseAttachIslog {
            get {
                return ResourceManager.GetString("Modules.Storage.PleaseAttachIslog", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_PleaseSelectInput {
            get {
                return ResourceManager.GetString("Modules.Storage.PleaseSelectInput", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_PleaseSelectStorage {
            get {
                return ResourceManager.GetString("Modules.Storage.PleaseSelectStorage", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_SelectLocation {
            get {
                return ResourceManager.GetString("Modules.Storage.SelectLocation", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_StorageCount {
            get {
                return ResourceManager.GetString("Modules.Storage.StorageCount", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_StorageDetails {
            get {
                return ResourceManager.GetString("Modules.Storage.StorageDetails", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_StorageHeader {
            get {
                return ResourceManager.GetString("Modules.Storage.StorageHeader", resourceCulture);
            }
        }
        
        internal static string Modules_Storage_WarnNoClear {
            get {
                return ResourceManager.GetString("Modules.Storage.WarnNoClear", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Actions_ApplyAlias_Description {
            get {
                return ResourceManager.GetString("Modules.Summary.Actions.ApplyAlias.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Actions_ApplyAlias_Name {
            get {
                return ResourceManager.GetString("Modules.Summary.Actions.ApplyAlias.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Actions_CreateAnalysis_Description {
            get {
                return ResourceManager.GetString("Modules.Summary.Actions.CreateAnalysis.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Actions_CreateAnalysis_Name {
            get {
                return ResourceManager.GetString("Modules.Summary.Actions.CreateAnalysis.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Actions_UpOneLevel_Description {
            get {
                return ResourceManager.GetString("Modules.Summary.Actions.UpOneLevel.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Actions_UpOneLevel_Name {
            get {
                return ResourceManager.GetString("Modules.Summary.Actions.UpOneLevel.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Actions_WasteTime_Description {
            get {
                return ResourceManager.GetString("Modules.Summary.Actions.WasteTime.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Actions_WasteTime_Name {
            get {
                return ResourceManager.GetString("Modules.Summary.Actions.WasteTime.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_AliasedAs {
            get {
                return ResourceManager.GetString("Modules.Summary.AliasedAs", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_AliasesButton {
            get {
                return ResourceManager.GetString("Modules.Summary.AliasesButton", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_AllRemainingData {
            get {
                return ResourceManager.GetString("Modules.Summary.AllRemainingData", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Bar {
            get {
                return ResourceManager.GetString("Modules.Summary.Bar", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ConfirmOpenExportedDocument {
            get {
                return ResourceManager.GetString("Modules.Summary.ConfirmOpenExportedDocument", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_CsvFilter {
            get {
                return ResourceManager.GetString("Modules.Summary.CsvFilter", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Description {
            get {
                return ResourceManager.GetString("Modules.Summary.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ErrorAlreadyAnalyzing {
            get {
                return ResourceManager.GetString("Modules.Summary.ErrorAlreadyAnalyzing", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ErrorApplyingAlias {
            get {
                return ResourceManager.GetString("Modules.Summary.ErrorApplyingAlias", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ErrorDrilldownExists {
            get {
                return ResourceManager.GetString("Modules.Summary.ErrorDrilldownExists", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ErrorLaunching {
            get {
                return ResourceManager.GetString("Modules.Summary.ErrorLaunching", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ErrorNoAnalysis {
            get {
                return ResourceManager.GetString("Modules.Summary.ErrorNoAnalysis", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ErrorNoNode {
            get {
                return ResourceManager.GetString("Modules.Summary.ErrorNoNode", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ErrorNoStorages {
            get {
                return ResourceManager.GetString("Modules.Summary.ErrorNoStorages", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ErrorNoSummary {
            get {
                return ResourceManager.GetString("Modules.Summary.ErrorNoSummary", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ErrorNoTarget {
            get {
                return ResourceManager.GetString("Modules.Summary.ErrorNoTarget", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ErrorNotValidIP {
            get {
                return ResourceManager.GetString("Modules.Summary.ErrorNotValidIP", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ErrorStorageClosed {
            get {
                return ResourceManager.GetString("Modules.Summary.ErrorStorageClosed", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ExportFilters_csv {
            get {
                return ResourceManager.GetString("Modules.Summary.ExportFilters.csv", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ExportFilters_doc {
            get {
                return ResourceManager.GetString("Modules.Summary.ExportFilters.doc", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ExportFilters_html {
            get {
                return ResourceManager.GetString("Modules.Summary.ExportFilters.html", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ExportFilters_mht {
            get {
                return ResourceManager.GetString("Modules.Summary.ExportFilters.mht", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ExportFilters_txt {
            get {
                return ResourceManager.GetString("Modules.Summary.ExportFilters.txt", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_ExportOf {
            get {
                return ResourceManager.GetString("Modules.Summary.ExportOf", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_HBar {
            get {
                return ResourceManager.GetString("Modules.Summary.HBar", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_HelpTopic {
            get {
                return ResourceManager.GetString("Modules.Summary.HelpTopic", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Hits {
            get {
                return ResourceManager.GetString("Modules.Summary.Hits", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_IndividualRecords {
            get {
                return ResourceManager.GetString("Modules.Summary.IndividualRecords", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_IndividualRecordsDescription {
            get {
                return ResourceManager.GetString("Modules.Summary.IndividualRecordsDescription", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Menus_ExportView {
            get {
                return ResourceManager.GetString("Modules.Summary.Menus.ExportView", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Menus_ReleaseLevel {
            get {
                return ResourceManager.GetString("Modules.Summary.Menus.ReleaseLevel", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Menus_SaveTable {
            get {
                return ResourceManager.GetString("Modules.Summary.Menus.SaveTable", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Multiple {
            get {
                return ResourceManager.GetString("Modules.Summary.Multiple", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_MultipleTargetPathsUnsupportedInCreation {
            get {
                return ResourceManager.GetString("Modules.Summary.MultipleTargetPathsUnsupportedInCreation", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_MultipleValues {
            get {
                return ResourceManager.GetString("Modules.Summary.MultipleValues", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Name {
            get {
                return ResourceManager.GetString("Modules.Summary.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_NoActiveAnalysis {
            get {
                return ResourceManager.GetString("Modules.Summary.NoActiveAnalysis", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_NoAlias {
            get {
                return ResourceManager.GetString("Modules.Summary.NoAlias", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Pie {
            get {
                return ResourceManager.GetString("Modules.Summary.Pie", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_SimultaneousDrilldown {
            get {
                return ResourceManager.GetString("Modules.Summary.SimultaneousDrilldown", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_SummaryViewCountMismatch {
            get {
                return ResourceManager.GetString("Modules.Summary.SummaryViewCountMismatch", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_TaskOutputNotAnalysis {
            get {
                return ResourceManager.GetString("Modules.Summary.TaskOutputNotAnalysis", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_UnableToDetermineLevelByNode {
            get {
                return ResourceManager.GetString("Modules.Summary.UnableToDetermineLevelByNode", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_UnableToDetermineRootByNode {
            get {
                return ResourceManager.GetString("Modules.Summary.UnableToDetermineRootByNode", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_UnableToFindRootByNode {
            get {
                return ResourceManager.GetString("Modules.Summary.UnableToFindRootByNode", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_UnknownNodeType {
            get {
                return ResourceManager.GetString("Modules.Summary.UnknownNodeType", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_UnknownType {
            get {
                return ResourceManager.GetString("Modules.Summary.UnknownType", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Views_Nav_Columns_Count {
            get {
                return ResourceManager.GetString("Modules.Summary.Views.Nav.Columns.Count", resourceCulture);
            }
        }
        
        internal static string Modules_Summary_Views_Nav_Columns_Item {
            get {
                return ResourceManager.GetString("Modules.Summary.Views.Nav.Columns.Item", resourceCulture);
            }
        }
        
        internal static string Modules_Task_AnalysisReport {
            get {
                return ResourceManager.GetString("Modules.Task.AnalysisReport", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ConfigureFilters {
            get {
                return ResourceManager.GetString("Modules.Task.ConfigureFilters", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ConfigureInput {
            get {
                return ResourceManager.GetString("Modules.Task.ConfigureInput", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ConfigureLdap {
            get {
                return ResourceManager.GetString("Modules.Task.ConfigureLdap", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ConfigureOutput {
            get {
                return ResourceManager.GetString("Modules.Task.ConfigureOutput", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ConfigureReport {
            get {
                return ResourceManager.GetString("Modules.Task.ConfigureReport", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ConfigureWindows {
            get {
                return ResourceManager.GetString("Modules.Task.ConfigureWindows", resourceCulture);
            }
        }
        
        internal static string Modules_Task_CreateStorage {
            get {
                return ResourceManager.GetString("Modules.Task.CreateStorage", resourceCulture);
            }
        }
        
        internal static string Modules_Task_Description {
            get {
                return ResourceManager.GetString("Modules.Task.Description", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ErrorNotConfigured {
            get {
                return ResourceManager.GetString("Modules.Task.ErrorNotConfigured", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ErrorNotFound {
            get {
                return ResourceManager.GetString("Modules.Task.ErrorNotFound", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ErrorUnknownType {
            get {
                return ResourceManager.GetString("Modules.Task.ErrorUnknownType", resourceCulture);
            }
        }
        
        internal static string Modules_Task_HelpTopic {
            get {
                return ResourceManager.GetString("Modules.Task.HelpTopic", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ImportAliasCsv {
            get {
                return ResourceManager.GetString("Modules.Task.ImportAliasCsv", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ImportLdap {
            get {
                return ResourceManager.GetString("Modules.Task.ImportLdap", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ImportNew {
            get {
                return ResourceManager.GetString("Modules.Task.ImportNew", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ImportOrganization {
            get {
                return ResourceManager.GetString("Modules.Task.ImportOrganization", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ImportOrganizationCSV {
            get {
                return ResourceManager.GetString("Modules.Task.ImportOrganizationCSV", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ImportWindows {
            get {
                return ResourceManager.GetString("Modules.Task.ImportWindows", resourceCulture);
            }
        }
        
        internal static string Modules_Task_LastRun {
            get {
                return ResourceManager.GetString("Modules.Task.LastRun", resourceCulture);
            }
        }
        
        internal static string Modules_Task_Name {
            get {
                return ResourceManager.GetString("Modules.Task.Name", resourceCulture);
            }
        }
        
        internal static string Modules_Task_NextRun {
            get {
                return ResourceManager.GetString("Modules.Task.NextRun", resourceCulture);
            }
        }
        
        internal static string Modules_Task_NoSynopsis {
            get {
                return ResourceManager.GetString("Modules.Task.NoSynopsis", resourceCulture);
            }
        }
        
        internal static string Modules_Task_PublishReportWebModule {
            get {
                return ResourceManager.GetString("Modules.Task.PublishReportWebModule", resourceCulture);
            }
        }
        
        internal static string Modules_Task_PublishStorageWebModule {
            get {
                return ResourceManager.GetString("Modules.Task.PublishStorageWebModule", resourceCulture);
            }
        }
        
        internal static string Modules_Task_PurgeDataWebModule {
            get {
                return ResourceManager.GetString("Modules.Task.PurgeDataWebModule", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ReloadStorage {
            get {
                return ResourceManager.GetString("Modules.Task.ReloadStorage", resourceCulture);
            }
        }
        
        internal static string Modules_Task_ResolveAddressBatch {
            get {
                return ResourceManager.GetString("Modules.Task.ResolveAddressBatch", resourceCulture);
            }
        }
        
        internal static string Modules_Task_RetrieveOrganizationWebModule {
            get {
                return ResourceManager.GetString("Modules.Task.RetrieveOrganizationWebModule", resourceCulture);
            }
        }
        
        internal static string Modules_Task_SelectAlias {
            get {
                return ResourceManager.GetString("Modules.Task.SelectAlias", resourceCulture);
            }
        }
        
        internal static string Modules_Task_SelectLocation {
            get {
                return ResourceManager.GetString("Modules.Task.SelectLocation", resourceCulture);
            }
        }
        
        internal static string Modules_Task_SelectSourceStorages {
            get {
                return ResourceManager.GetString("Modules.Task.SelectSourceStorages", resourceCulture);
            }
        }
        
        internal static string Modules_Task_SelectStorages {
            get {
                return ResourceManager.GetString("Modules.Task.SelectStorages", resourceCulture);
            }
        }
        
        internal static string Modules_Task_SelectTemplate {
            get {
                return ResourceManager.GetString("Modules.Task.SelectTemplate", resourceCulture);
            }
        }
        
        internal static string Modules_Task_StorageMutator {
            get {
                return ResourceManager.GetString("Modules.Task.StorageMutator", resourceCulture);
            }
        }
    }
}
