#pragma warning disable 1591

namespace SyviNia.Analyzer.Resources {
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class strings {
        
        internal static string ReportModuleForm_TrendReports {
            get {
                return ResourceManager.GetString("ReportModuleForm.TrendReports", resourceCulture);
            }
        }
        
        internal static string ReportTask_DatesIncluded {
            get {
                return ResourceManager.GetString("ReportTask.DatesIncluded", resourceCulture);
            }
        }
        
        internal static string ReportTask_InvalidReportFormat {
            get {
                return ResourceManager.GetString("ReportTask.InvalidReportFormat", resourceCulture);
            }
        }
        
        internal static string ReportTask_NoDataHere {
            get {
                return ResourceManager.GetString("ReportTask.NoDataHere", resourceCulture);
            }
        }
        
        internal static string ReportTask_NoStorageSpecified {
            get {
                return ResourceManager.GetString("ReportTask.NoStorageSpecified", resourceCulture);
            }
        }
        
        internal static string ReportTask_NoTemplateSpecified {
            get {
                return ResourceManager.GetString("ReportTask.NoTemplateSpecified", resourceCulture);
            }
        }
        
        internal static string ReportTask_PublishedOn {
            get {
                return ResourceManager.GetString("ReportTask.PublishedOn", resourceCulture);
            }
        }
        
        internal static string ReportTask_ReportEmailBody {
            get {
                return ResourceManager.GetString("ReportTask.ReportEmailBody", resourceCulture);
            }
        }
        
        internal static string ReportTask_StoragesUsed {
            get {
                return ResourceManager.GetString("ReportTask.StoragesUsed", resourceCulture);
            }
        }
        
        internal static string ReportTask_StoragesUsedPlural {
            get {
                return ResourceManager.GetString("ReportTask.StoragesUsedPlural", resourceCulture);
            }
        }

        internal static string ReportTask_TemplateReportTitle {
            get {
                return ResourceManager.GetString("ReportTask.TemplateReportTitle", resourceCulture);
            }
        }
        
        internal static string ResolveAddressBatchTask_InvalidAliasBinding {
            get {
                return ResourceManager.GetString("ResolveAddressBatchTask.InvalidAliasBinding", resourceCulture);
            }
        }
        
        internal static string ResolveAddressBatchTask_NumResolved {
            get {
                return ResourceManager.GetString("ResolveAddressBatchTask.NumResolved", resourceCulture);
            }
        }
        
        internal static string ResolveAddressesTask_Name {
            get {
                return ResourceManager.GetString("ResolveAddressesTask.Name", resourceCulture);
            }
        }
        
        internal static string ResolveAddressesTask_Resolving {
            get {
                return ResourceManager.GetString("ResolveAddressesTask.Resolving", resourceCulture);
            }
        }
        
        internal static string root_buttonCancel {
            get {
                return ResourceManager.GetString("root.buttonCancel", resourceCulture);
            }
        }
        
        internal static string root_buttonNo {
            get {
                return ResourceManager.GetString("root.buttonNo", resourceCulture);
            }
        }
        
        internal static string root_buttonOk {
            get {
                return ResourceManager.GetString("root.buttonOk", resourceCulture);
            }
        }
        
        internal static string root_buttonYes {
            get {
                return ResourceManager.GetString("root.buttonYes", resourceCulture);
            }
        }
        
        internal static string root_Error {
            get {
                return ResourceManager.GetString("root.Error", resourceCulture);
            }
        }
        
        internal static string root_Filters_WarnBooleanFunctionExpected {
            get {
                return ResourceManager.GetString("root.Filters.WarnBooleanFunctionExpected", resourceCulture);
            }
        }
        
        internal static string root_Filters_WarnFilterNotParsed {
            get {
                return ResourceManager.GetString("root.Filters.WarnFilterNotParsed", resourceCulture);
            }
        }
        
        internal static string root_Filters_WarnInvalidFilter {
            get {
                return ResourceManager.GetString("root.Filters.WarnInvalidFilter", resourceCulture);
            }
        }
        
        internal static string root_Information {
            get {
                return ResourceManager.GetString("root.Information", resourceCulture);
            }
        }
        
        internal static string root_Message {
            get {
                return ResourceManager.GetString("root.Message", resourceCulture);
            }
        }
        
        internal static string root_nextButton {
            get {
                return ResourceManager.GetString("root.nextButton", resourceCulture);
            }
        }
        
        internal static string root_None {
            get {
                return ResourceManager.GetString("root.None", resourceCulture);
            }
        }
        
        internal static string root_previousButton {
            get {
                return ResourceManager.GetString("root.previousButton", resourceCulture);
            }
        }
        
        internal static string root_Question {
            get {
                return ResourceManager.GetString("root.Question", resourceCulture);
            }
        }
        
        internal static string root_Warning {
            get {
                return ResourceManager.GetString("root.Warning", resourceCulture);
            }
        }
        
        internal static string SelectAliasDialog_ {
            get {
                return ResourceManager.GetString("SelectAliasDialog.", resourceCulture);
            }
        }
        
        internal static string SelectAliasDialog_labelAlias {
            get {
                return ResourceManager.GetString("SelectAliasDialog.labelAlias", resourceCulture);
            }
        }
        
        internal static string SelectStorageDialog_ {
            get {
                return ResourceManager.GetString("SelectStorageDialog.", resourceCulture);
            }
        }
        
        internal static string SelectStorageFrame_storageSpyBar_All {
            get {
                return ResourceManager.GetString("SelectStorageFrame.storageSpyBar.All", resourceCulture);
            }
        }
        
        internal static string SelectStorageFrame_storageSpyBar_Invert {
            get {
                return ResourceManager.GetString("SelectStorageFrame.storageSpyBar.Invert", resourceCulture);
            }
        }
        
        internal static string SelectStorageFrame_storageSpyBar_None {
            get {
                return ResourceManager.GetString("SelectStorageFrame.storageSpyBar.None", resourceCulture);
            }
        }
        
        internal static string SelectStorageFrame_storageView_Items {
            get {
                return ResourceManager.GetString("SelectStorageFrame.storageView.Items", resourceCulture);
            }
        }
        
        internal static string SelectStorageFrame_storageView_Size {
            get {
                return ResourceManager.GetString("SelectStorageFrame.storageView.Size", resourceCulture);
            }
        }
        
        internal static string SelectStorageFrame_storageView_Storages {
            get {
                return ResourceManager.GetString("SelectStorageFrame.storageView.Storages", resourceCulture);
            }
        }
        
        internal static string SelectTemplateDialog_ {
            get {
                return ResourceManager.GetString("SelectTemplateDialog.", resourceCulture);
            }
        }
        
        internal static string SelectTemplateDialog_AnalysisReports {
            get {
                return ResourceManager.GetString("SelectTemplateDialog.AnalysisReports", resourceCulture);
            }
        }
        
        internal static string SelectTemplateDialog_ComparisonReports {
            get {
                return ResourceManager.GetString("SelectTemplateDialog.ComparisonReports", resourceCulture);
            }
        }
        
        internal static string SelectTemplateDialog_RequireTemplate {
            get {
                return ResourceManager.GetString("SelectTemplateDialog.RequireTemplate", resourceCulture);
            }
        }
        
        internal static string SelectTemplateDialog_TrendReports {
            get {
                return ResourceManager.GetString("SelectTemplateDialog.TrendReports", resourceCulture);
            }
        }
        
        internal static string SortingFrame_labelSortColumn {
            get {
                return ResourceManager.GetString("SortingFrame.labelSortColumn", resourceCulture);
            }
        }
        
        internal static string SortingFrame_labelSortOrder {
            get {
                return ResourceManager.GetString("SortingFrame.labelSortOrder", resourceCulture);
            }
        }
        
        internal static string SortingFrame_radioAscending {
            get {
                return ResourceManager.GetString("SortingFrame.radioAscending", resourceCulture);
            }
        }
        
        internal static string SortingFrame_radioDescending {
            get {
                return ResourceManager.GetString("SortingFrame.radioDescending", resourceCulture);
            }
        }
        
        internal static string StorageCloseDialog_ {
            get {
                return ResourceManager.GetString("StorageCloseDialog.", resourceCulture);
            }
        }
        
        internal static string StorageCloseDialog_buttonCancel {
            get {
                return ResourceManager.GetString("StorageCloseDialog.buttonCancel", resourceCulture);
            }
        }
        
        internal static string StorageCloseDialog_buttonOk {
            get {
                return ResourceManager.GetString("StorageCloseDialog.buttonOk", resourceCulture);
            }
        }
        
        internal static string StorageCloseDialog_confirmLabel {
            get {
                return ResourceManager.GetString("StorageCloseDialog.confirmLabel", resourceCulture);
            }
        }
        
        internal static string StorageCloseDialog_deleteCheckBox {
            get {
                return ResourceManager.GetString("StorageCloseDialog.deleteCheckBox", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_inputsTreeView_Format {
            get {
                return ResourceManager.GetString("StorageModuleForm.inputsTreeView.Format", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_inputsTreeView_ImportedSize {
            get {
                return ResourceManager.GetString("StorageModuleForm.inputsTreeView.ImportedSize", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_inputsTreeView_Input {
            get {
                return ResourceManager.GetString("StorageModuleForm.inputsTreeView.Input", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_inputsTreeView_IssuesCount {
            get {
                return ResourceManager.GetString("StorageModuleForm.inputsTreeView.IssuesCount", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_inputsTreeView_Progress {
            get {
                return ResourceManager.GetString("StorageModuleForm.inputsTreeView.Progress", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_inputsTreeView_Records {
            get {
                return ResourceManager.GetString("StorageModuleForm.inputsTreeView.Records", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_inputsTreeView_SizeRows {
            get {
                return ResourceManager.GetString("StorageModuleForm.inputsTreeView.SizeRows", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesHeaderBar {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesHeaderBar", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesSpyBar_Copy {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesSpyBar.Copy", resourceCulture);
            }
        }

        internal static string StorageModuleForm_issuesSpyBar_Dismiss {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesSpyBar.Dismiss", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesSpyBar_DismissAll {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesSpyBar.DismissAll", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesSpyBar_Email {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesSpyBar.Email", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesSpyBar_Help {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesSpyBar.Help", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesSpyBar_IssueFilterButton {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesSpyBar.IssueFilterButton", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesSpyBar_IssueFilterButton_FilterFatal {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesSpyBar.IssueFilterButton.FilterFatal", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesSpyBar_IssueFilterButton_FilterGroup {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesSpyBar.IssueFilterButton.FilterGroup", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesSpyBar_IssueFilterButton_FilterHigh {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesSpyBar.IssueFilterButton.FilterHigh", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesSpyBar_IssueFilterButton_FilterInformation {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesSpyBar.IssueFilterButton.FilterInformation", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesSpyBar_IssueFilterButton_FilterLow {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesSpyBar.IssueFilterButton.FilterLow", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesSpyBar_IssueFilterButton_FilterMedium {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesSpyBar.IssueFilterButton.FilterMedium", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesSpyBar_Review {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesSpyBar.Review", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesTree_Issue {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesTree.Issue", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesTree_Line {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesTree.Line", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesView_Information {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesView.Information", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_issuesView_Issue {
            get {
                return ResourceManager.GetString("StorageModuleForm.issuesView.Issue", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_menu_Add {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.Add", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_menu_Clear {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.Clear", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_menu_Close {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.Close", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_menu_Copy {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.Copy", resourceCulture);
            }
        }

        internal static string StorageModuleForm_menu_Delete {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.Delete", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_menu_Dismiss {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.Dismiss", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_menu_Dismiss_All {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.Dismiss All", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_menu_Edit {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.Edit", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_menu_Email {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.Email", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_menu_Enable {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.Enable", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_menu_Import {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.Import", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_menu_Import_All {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.Import All", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_menu_New {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.New", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_menu_Open {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.Open", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_menu_Properties {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.Properties", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_menu_Re_Import {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.Re-Import", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_menu_Re_Import_All {
            get {
                return ResourceManager.GetString("StorageModuleForm.menu.Re-Import All", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_moduleSpyBar_Add {
            get {
                return ResourceManager.GetString("StorageModuleForm.moduleSpyBar.Add", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_moduleSpyBar_Delete {
            get {
                return ResourceManager.GetString("StorageModuleForm.moduleSpyBar.Delete", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_moduleSpyBar_Edit {
            get {
                return ResourceManager.GetString("StorageModuleForm.moduleSpyBar.Edit", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_moduleSpyBar_HideDisabledInputs {
            get {
                return ResourceManager.GetString("StorageModuleForm.moduleSpyBar.HideDisabledInputs", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_moduleSpyBar_Import {
            get {
                return ResourceManager.GetString("StorageModuleForm.moduleSpyBar.Import", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_moduleSpyBar_ImportAll {
            get {
                return ResourceManager.GetString("StorageModuleForm.moduleSpyBar.ImportAll", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_moduleSpyBar_Reload {
            get {
                return ResourceManager.GetString("StorageModuleForm.moduleSpyBar.Reload", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_moduleSpyBar_ReloadAll {
            get {
                return ResourceManager.GetString("StorageModuleForm.moduleSpyBar.ReloadAll", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_navSpyBar_Clear {
            get {
                return ResourceManager.GetString("StorageModuleForm.navSpyBar.Clear", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_navSpyBar_CloseStorage {
            get {
                return ResourceManager.GetString("StorageModuleForm.navSpyBar.CloseStorage", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_navSpyBar_New {
            get {
                return ResourceManager.GetString("StorageModuleForm.navSpyBar.New", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_navSpyBar_Open {
            get {
                return ResourceManager.GetString("StorageModuleForm.navSpyBar.Open", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_navSpyBar_Properties {
            get {
                return ResourceManager.GetString("StorageModuleForm.navSpyBar.Properties", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_storageView_Records {
            get {
                return ResourceManager.GetString("StorageModuleForm.storageView.Records", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_storageView_Size {
            get {
                return ResourceManager.GetString("StorageModuleForm.storageView.Size", resourceCulture);
            }
        }
        
        internal static string StorageModuleForm_storageView_Storage {
            get {
                return ResourceManager.GetString("StorageModuleForm.storageView.Storage", resourceCulture);
            }
        }
        
        internal static string StorageMutatorTask_Name {
            get {
                return ResourceManager.GetString("StorageMutatorTask.Name", resourceCulture);
            }
        }
        
        internal static string StoragePropertiesDialog_ {
            get {
                return ResourceManager.GetString("StoragePropertiesDialog.", resourceCulture);
            }
        }
        
        internal static string StoragePropertiesDialog_CountSchemas {
            get {
                return ResourceManager.GetString("StoragePropertiesDialog.CountSchemas", resourceCulture);
            }
        }

        internal static string StoragePropertiesDialog_StorageProperties {
            get {
                return ResourceManager.GetString("StoragePropertiesDialog.StorageProperties", resourceCulture);
            }
        }
        
        internal static string StoragePropertiesDialog_tableTree_Partitions {
            get {
                return ResourceManager.GetString("StoragePropertiesDialog.tableTree.Partitions", resourceCulture);
            }
        }
        
        internal static string StoragePropertiesDialog_tableTree_Records {
            get {
                return ResourceManager.GetString("StoragePropertiesDialog.tableTree.Records", resourceCulture);
            }
        }
        
        internal static string StoragePropertiesDialog_tableTree_Schema {
            get {
                return ResourceManager.GetString("StoragePropertiesDialog.tableTree.Schema", resourceCulture);
            }
        }
        
        internal static string StoragePropertiesDialog_tableTree_Size {
            get {
                return ResourceManager.GetString("StoragePropertiesDialog.tableTree.Size", resourceCulture);
            }
        }
        
        internal static string StoragePropertiesDialog_tableView_Partitions {
            get {
                return ResourceManager.GetString("StoragePropertiesDialog.tableView.Partitions", resourceCulture);
            }
        }
        
        internal static string StoragePropertiesDialog_tableView_Records {
            get {
                return ResourceManager.GetString("StoragePropertiesDialog.tableView.Records", resourceCulture);
            }
        }
        
        internal static string StoragePropertiesDialog_tableView_Schema {
            get {
                return ResourceManager.GetString("StoragePropertiesDialog.tableView.Schema", resourceCulture);
            }
        }
        
        internal static string StoragePropertiesDialog_tableView_Size {
            get {
                return ResourceManager.GetString("StoragePropertiesDialog.tableView.Size", resourceCulture);
            }
        }
        
        internal static string StoragePropertiesDialog_tabPage1 {
            get {
                return ResourceManager.GetString("StoragePropertiesDialog.tabPage1", resourceCulture);
            }
        }
        
        internal static string StoragePropertiesDialog_tabPage2 {
            get {
                return ResourceManager.GetString("StoragePropertiesDialog.tabPage2", resourceCulture);
            }
        }
        
        internal static string StoragePropertiesDialog_tabPage3 {
            get {
                return ResourceManager.GetString("StoragePropertiesDialog.tabPage3", resourceCulture);
            }
        }
        
        internal static string StorageTasks_HitsImported {
            get {
                return ResourceManager.GetString("StorageTasks.HitsImported", resourceCulture);
            }
        }
        
        internal static string StorageTasks_HitsImportedFromInputs {
            get {
                return ResourceManager.GetString("StorageTasks.HitsImportedFromInputs", resourceCulture);
            }
        }
        
        internal static string StorageTasks_Importing {
            get {
                return ResourceManager.GetString("StorageTasks.Importing", resourceCulture);
            }
        }
        
        internal static string StorageTasks_ImportingInput {
            get {
                return ResourceManager.GetString("StorageTasks.ImportingInput", resourceCulture);
            }
        }
        
        internal static string StorageTasks_NoInputsConfigured {
            get {
                return ResourceManager.GetString("StorageTasks.NoInputsConfigured", resourceCulture);
            }
        }
        
        internal static string StorageTasks_NoStorageSpecified {
            get {
                return ResourceManager.GetString("StorageTasks.NoStorageSpecified", resourceCulture);
            }
        }
        
        internal static string StorageTasks_ReImporting {
            get {
                return ResourceManager.GetString("StorageTasks.ReImporting", resourceCulture);
            }
        }
        
        internal static string StorageTasks_ReImportingInput {
            get {
                return ResourceManager.GetString("StorageTasks.ReImportingInput", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_analysisTree_Summary {
            get {
                return ResourceManager.GetString("SummaryModuleForm.analysisTree.Summary", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_graphHeader {
            get {
                return ResourceManager.GetString("SummaryModuleForm.graphHeader", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_addToaliasToolStripMenuItem {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.addToaliasToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_browseToolStripMenuItem {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.browseToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_copykeyValuesToolStripMenuItem {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.copykeyValuesToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_copyRowsToolStripMenuItem {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.copyRowsToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_drilldownseparatelyToolStripMenuItem {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.drilldownseparatelyToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_drilldownToolStripMenuItem {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.drilldownToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_excludeFromProfileToolStripMenuItem {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.excludeFromProfileToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_exportToolStripMenuItem {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.exportToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_exportToolStripMenuItem_ExportCsv {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.exportToolStripMenuItem.ExportCsv", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_exportToolStripMenuItem_ExportText {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.exportToolStripMenuItem.ExportText", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_exportToolStripMenuItem_ExportWeb {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.exportToolStripMenuItem.ExportWeb", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_exportToolStripMenuItem_ExportWebLoose {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.exportToolStripMenuItem.ExportWebLoose", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_exportToolStripMenuItem_ExportWord {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.exportToolStripMenuItem.ExportWord", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_hideToolStripMenuItem {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.hideToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_includeInProfileToolStripMenuItem {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.includeInProfileToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_removeToolStripMenuItem {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.removeToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_menu_showCachedSummariesToolStripMenuItem {
            get {
                return ResourceManager.GetString("SummaryModuleForm.menu.showCachedSummariesToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_moduleSpyBar_Aliases {
            get {
                return ResourceManager.GetString("SummaryModuleForm.moduleSpyBar.Aliases", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_moduleSpyBar_Back {
            get {
                return ResourceManager.GetString("SummaryModuleForm.moduleSpyBar.Back", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_moduleSpyBar_Clear {
            get {
                return ResourceManager.GetString("SummaryModuleForm.moduleSpyBar.Clear", resourceCulture);
            }
        }

        internal static string SummaryModuleForm_moduleSpyBar_ExportButton {
            get {
                return ResourceManager.GetString("SummaryModuleForm.moduleSpyBar.ExportButton", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_moduleSpyBar_Find {
            get {
                return ResourceManager.GetString("SummaryModuleForm.moduleSpyBar.Find", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_moduleSpyBar_Forward {
            get {
                return ResourceManager.GetString("SummaryModuleForm.moduleSpyBar.Forward", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_moduleSpyBar_QuickFindLabel {
            get {
                return ResourceManager.GetString("SummaryModuleForm.moduleSpyBar.QuickFindLabel", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_moduleSpyBar_Up {
            get {
                return ResourceManager.GetString("SummaryModuleForm.moduleSpyBar.Up", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_navSpyBar_ExportAllButton {
            get {
                return ResourceManager.GetString("SummaryModuleForm.navSpyBar.ExportAllButton", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_navSpyBar_ExportAllButton_ExportAllCsv {
            get {
                return ResourceManager.GetString("SummaryModuleForm.navSpyBar.ExportAllButton.ExportAllCsv", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_navSpyBar_ExportAllButton_ExportAllText {
            get {
                return ResourceManager.GetString("SummaryModuleForm.navSpyBar.ExportAllButton.ExportAllText", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_navSpyBar_ExportAllButton_ExportAllWeb {
            get {
                return ResourceManager.GetString("SummaryModuleForm.navSpyBar.ExportAllButton.ExportAllWeb", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_navSpyBar_ExportAllButton_ExportAllWebLoose {
            get {
                return ResourceManager.GetString("SummaryModuleForm.navSpyBar.ExportAllButton.ExportAllWebLoose", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_navSpyBar_ExportAllButton_ExportAllWord {
            get {
                return ResourceManager.GetString("SummaryModuleForm.navSpyBar.ExportAllButton.ExportAllWord", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_navSpyBar_NewAnalysisButton {
            get {
                return ResourceManager.GetString("SummaryModuleForm.navSpyBar.NewAnalysisButton", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_navSpyBar_Open {
            get {
                return ResourceManager.GetString("SummaryModuleForm.navSpyBar.Open", resourceCulture);
            }
        }
        
        internal static string SummaryModuleForm_navSpyBar_Save {
            get {
                return ResourceManager.GetString("SummaryModuleForm.navSpyBar.Save", resourceCulture);
            }
        }
        
        internal static string Task_CannotQueueRunningTask {
            get {
                return ResourceManager.GetString("Task.CannotQueueRunningTask", resourceCulture);
            }
        }
        
        internal static string TaskEngine_TaskStatusMessage_Failed {
            get {
                return ResourceManager.GetString("TaskEngine.TaskStatusMessage.Failed", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
