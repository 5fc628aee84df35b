namespace SyviNia.Analyzer.Resources {
    using System;
    
    
    internal partial class strings {
        
        internal static string FieldSelectionFrame_selectionSpyBar_View_viewSummariesMenu {
            get {
                return ResourceManager.GetString("FieldSelectionFrame.selectionSpyBar.View.viewSummariesMenu", resourceCulture);
            }
        }
        
        internal static string FilterDatesDialog_ {
            get {
                return ResourceManager.GetString("FilterDatesDialog.", resourceCulture);
            }
        }
        
        internal static string FilterDatesDialog_label1 {
            get {
                return ResourceManager.GetString("FilterDatesDialog.label1", resourceCulture);
            }
        }
        
        internal static string FilterDatesDialog_label2 {
            get {
                return ResourceManager.GetString("FilterDatesDialog.label2", resourceCulture);
            }
        }
        
        internal static string FilterDatesDialog_label3 {
            get {
                return ResourceManager.GetString("FilterDatesDialog.label3", resourceCulture);
            }
        }
        
        internal static string FilterDaysOfWeekDialog_ {
            get {
                return ResourceManager.GetString("FilterDaysOfWeekDialog.", resourceCulture);
            }
        }
        
        internal static string FilterDaysOfWeekDialog_friday {
            get {
                return ResourceManager.GetString("FilterDaysOfWeekDialog.friday", resourceCulture);
            }
        }
        
        internal static string FilterDaysOfWeekDialog_label1 {
            get {
                return ResourceManager.GetString("FilterDaysOfWeekDialog.label1", resourceCulture);
            }
        }
        
        internal static string FilterDaysOfWeekDialog_monday {
            get {
                return ResourceManager.GetString("FilterDaysOfWeekDialog.monday", resourceCulture);
            }
        }
        
        internal static string FilterDaysOfWeekDialog_saturday {
            get {
                return ResourceManager.GetString("FilterDaysOfWeekDialog.saturday", resourceCulture);
            }
        }
        
        internal static string FilterDaysOfWeekDialog_sunday {
            get {
                return ResourceManager.GetString("FilterDaysOfWeekDialog.sunday", resourceCulture);
            }
        }
        
        internal static string FilterDaysOfWeekDialog_thursday {
            get {
                return ResourceManager.GetString("FilterDaysOfWeekDialog.thursday", resourceCulture);
            }
        }
        
        internal static string FilterDaysOfWeekDialog_tuesday {
            get {
                return ResourceManager.GetString("FilterDaysOfWeekDialog.tuesday", resourceCulture);
            }
        }
        
        internal static string FilterDaysOfWeekDialog_wednesday {
            get {
                return ResourceManager.GetString("FilterDaysOfWeekDialog.wednesday", resourceCulture);
            }
        }
        
        internal static string FilterDaysOfWeekDialog_weekdays {
            get {
                return ResourceManager.GetString("FilterDaysOfWeekDialog.weekdays", resourceCulture);
            }
        }
        
        internal static string FilterDaysOfWeekDialog_weekend {
            get {
                return ResourceManager.GetString("FilterDaysOfWeekDialog.weekend", resourceCulture);
            }
        }
        
        internal static string FilterFrame_ConfirmDelete {
            get {
                return ResourceManager.GetString("FilterFrame.ConfirmDelete", resourceCulture);
            }
        }
        
        internal static string FilterFrame_criteriaRadio {
            get {
                return ResourceManager.GetString("FilterFrame.criteriaRadio", resourceCulture);
            }
        }
        
        internal static string FilterFrame_criteriaSpyBar_Add {
            get {
                return ResourceManager.GetString("FilterFrame.criteriaSpyBar.Add", resourceCulture);
            }
        }
        
        internal static string FilterFrame_criteriaSpyBar_Add_dateFilterToolStripMenuItem {
            get {
                return ResourceManager.GetString("FilterFrame.criteriaSpyBar.Add.dateFilterToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string FilterFrame_criteriaSpyBar_Add_dayOfWeekFilterToolStripMenuItem {
            get {
                return ResourceManager.GetString("FilterFrame.criteriaSpyBar.Add.dayOfWeekFilterToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string FilterFrame_criteriaSpyBar_Add_fieldValueFilterToolStripMenuItem {
            get {
                return ResourceManager.GetString("FilterFrame.criteriaSpyBar.Add.fieldValueFilterToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string FilterFrame_criteriaSpyBar_Add_manualFilterExpressionToolStripMenuItem {
            get {
                return ResourceManager.GetString("FilterFrame.criteriaSpyBar.Add.manualFilterExpressionToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string FilterFrame_criteriaSpyBar_Add_relativeDateFilterToolStripMenuItem {
            get {
                return ResourceManager.GetString("FilterFrame.criteriaSpyBar.Add.relativeDateFilterToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string FilterFrame_criteriaSpyBar_Add_timeOfDayFilterToolStripMenuItem {
            get {
                return ResourceManager.GetString("FilterFrame.criteriaSpyBar.Add.timeOfDayFilterToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string FilterFrame_criteriaSpyBar_Delete {
            get {
                return ResourceManager.GetString("FilterFrame.criteriaSpyBar.Delete", resourceCulture);
            }
        }
        
        internal static string FilterFrame_criteriaSpyBar_Edit {
            get {
                return ResourceManager.GetString("FilterFrame.criteriaSpyBar.Edit", resourceCulture);
            }
        }
        
        internal static string FilterFrame_criteriaSpyBar_Open {
            get {
                return ResourceManager.GetString("FilterFrame.criteriaSpyBar.Open", resourceCulture);
            }
        }
        
        internal static string FilterFrame_criteriaSpyBar_Save {
            get {
                return ResourceManager.GetString("FilterFrame.criteriaSpyBar.Save", resourceCulture);
            }
        }
        
        internal static string FilterFrame_criteriaView_FilterSummary {
            get {
                return ResourceManager.GetString("FilterFrame.criteriaView.FilterSummary", resourceCulture);
            }
        }
        
        internal static string FilterFrame_criteriaView_Values {
            get {
                return ResourceManager.GetString("FilterFrame.criteriaView.Values", resourceCulture);
            }
        }
        
        internal static string FilterFrame_expressionRadio {
            get {
                return ResourceManager.GetString("FilterFrame.expressionRadio", resourceCulture);
            }
        }
        
        internal static string FilterFrame_OpenFiltersNotMatchSchema {
            get {
                return ResourceManager.GetString("FilterFrame.OpenFiltersNotMatchSchema", resourceCulture);
            }
        }
        
        internal static string FilterFrame_rightClickLabel {
            get {
                return ResourceManager.GetString("FilterFrame.rightClickLabel", resourceCulture);
            }
        }
        
        internal static string FilterManualDialog_label1 {
            get {
                return ResourceManager.GetString("FilterManualDialog.label1", resourceCulture);
            }
        }
        
        internal static string FilterManualFrame_ExpressionOk {
            get {
                return ResourceManager.GetString("FilterManualFrame.ExpressionOk", resourceCulture);
            }
        }
        
        internal static string FilterManualFrame_ExpressionParseFailed {
            get {
                return ResourceManager.GetString("FilterManualFrame.ExpressionParseFailed", resourceCulture);
            }
        }
        
        internal static string FilterManualFrame_InvalidExpression {
            get {
                return ResourceManager.GetString("FilterManualFrame.InvalidExpression", resourceCulture);
            }
        }
        
        internal static string FilterManualFrame_menu__ {
            get {
                return ResourceManager.GetString("FilterManualFrame.menu.-", resourceCulture);
            }
        }
        
        internal static string FilterManualFrame_menu_Help {
            get {
                return ResourceManager.GetString("FilterManualFrame.menu.Help", resourceCulture);
            }
        }
        
        internal static string FilterManualFrame_menu_Insert_field {
            get {
                return ResourceManager.GetString("FilterManualFrame.menu.Insert field", resourceCulture);
            }
        }
        
        internal static string FilterManualFrame_menu_Insert_operator {
            get {
                return ResourceManager.GetString("FilterManualFrame.menu.Insert operator", resourceCulture);
            }
        }
        
        internal static string FilterManualFrame_menu_Validate {
            get {
                return ResourceManager.GetString("FilterManualFrame.menu.Validate", resourceCulture);
            }
        }
        
        internal static string FilterRelativeDatesDialog_ {
            get {
                return ResourceManager.GetString("FilterRelativeDatesDialog.", resourceCulture);
            }
        }
        
        internal static string FilterRelativeDatesDialog_includeCurrent {
            get {
                return ResourceManager.GetString("FilterRelativeDatesDialog.includeCurrent", resourceCulture);
            }
        }
        
        internal static string FilterRelativeDatesDialog_showPastLabel {
            get {
                return ResourceManager.GetString("FilterRelativeDatesDialog.showPastLabel", resourceCulture);
            }
        }
        
        internal static string FilterRelativeDatesDialog_summaryLabel {
            get {
                return ResourceManager.GetString("FilterRelativeDatesDialog.summaryLabel", resourceCulture);
            }
        }
        
        internal static string FilterTimeDialog_ {
            get {
                return ResourceManager.GetString("FilterTimeDialog.", resourceCulture);
            }
        }
        
        internal static string FilterTimeDialog_fromLabel {
            get {
                return ResourceManager.GetString("FilterTimeDialog.fromLabel", resourceCulture);
            }
        }
        
        internal static string FilterTimeDialog_toLabel {
            get {
                return ResourceManager.GetString("FilterTimeDialog.toLabel", resourceCulture);
            }
        }
        
        internal static string FilterTimesDialog_ {
            get {
                return ResourceManager.GetString("FilterTimesDialog.", resourceCulture);
            }
        }
        
        internal static string FilterTimesDialog_label1 {
            get {
                return ResourceManager.GetString("FilterTimesDialog.label1", resourceCulture);
            }
        }
        
        internal static string FilterTimesDialog_valuesSpyBar_Add {
            get {
                return ResourceManager.GetString("FilterTimesDialog.valuesSpyBar.Add", resourceCulture);
            }
        }
        
        internal static string FilterTimesDialog_valuesSpyBar_ClearAll {
            get {
                return ResourceManager.GetString("FilterTimesDialog.valuesSpyBar.ClearAll", resourceCulture);
            }
        }
        
        internal static string FilterTimesDialog_valuesSpyBar_Delete {
            get {
                return ResourceManager.GetString("FilterTimesDialog.valuesSpyBar.Delete", resourceCulture);
            }
        }
        
        internal static string FilterTimesDialog_valuesSpyBar_Edit {
            get {
                return ResourceManager.GetString("FilterTimesDialog.valuesSpyBar.Edit", resourceCulture);
            }
        }
        
        internal static string FilterTimesDialog_valuesView_Item {
            get {
                return ResourceManager.GetString("FilterTimesDialog.valuesView.Item", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_ {
            get {
                return ResourceManager.GetString("FilterValuesDialog.", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_AddValue {
            get {
                return ResourceManager.GetString("FilterValuesDialog.AddValue", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_AddValuePrompt {
            get {
                return ResourceManager.GetString("FilterValuesDialog.AddValuePrompt", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_ConfirmRemove {
            get {
                return ResourceManager.GetString("FilterValuesDialog.ConfirmRemove", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_EditValue {
            get {
                return ResourceManager.GetString("FilterValuesDialog.EditValue", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_EditValuePrompt {
            get {
                return ResourceManager.GetString("FilterValuesDialog.EditValuePrompt", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_excludeRadio {
            get {
                return ResourceManager.GetString("FilterValuesDialog.excludeRadio", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_includeRadio {
            get {
                return ResourceManager.GetString("FilterValuesDialog.includeRadio", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_label1 {
            get {
                return ResourceManager.GetString("FilterValuesDialog.label1", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_label2 {
            get {
                return ResourceManager.GetString("FilterValuesDialog.label2", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_NoAlias {
            get {
                return ResourceManager.GetString("FilterValuesDialog.NoAlias", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_RequireOne {
            get {
                return ResourceManager.GetString("FilterValuesDialog.RequireOne", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_selectionSpyBar_All {
            get {
                return ResourceManager.GetString("FilterValuesDialog.selectionSpyBar.All", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_selectionSpyBar_Invert {
            get {
                return ResourceManager.GetString("FilterValuesDialog.selectionSpyBar.Invert", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_selectionSpyBar_None {
            get {
                return ResourceManager.GetString("FilterValuesDialog.selectionSpyBar.None", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_selectionSpyBar_toolStripLabel1 {
            get {
                return ResourceManager.GetString("FilterValuesDialog.selectionSpyBar.toolStripLabel1", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_valuesSpyBar_Add {
            get {
                return ResourceManager.GetString("FilterValuesDialog.valuesSpyBar.Add", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_valuesSpyBar_DisplayKnown {
            get {
                return ResourceManager.GetString("FilterValuesDialog.valuesSpyBar.DisplayKnown", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_valuesSpyBar_Edit {
            get {
                return ResourceManager.GetString("FilterValuesDialog.valuesSpyBar.Edit", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_valuesSpyBar_Remove {
            get {
                return ResourceManager.GetString("FilterValuesDialog.valuesSpyBar.Remove", resourceCulture);
            }
        }
        
        internal static string FilterValuesDialog_valuesView_Item {
            get {
                return ResourceManager.GetString("FilterValuesDialog.valuesView.Item", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_ {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_buttonMail {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.buttonMail", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_checkRemember {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.checkRemember", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_displayReportCheck {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.displayReportCheck", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_documentNameBox {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.documentNameBox", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_emailCheckBox {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.emailCheckBox", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_formatCsvCheck {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.formatCsvCheck", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_formatDocCheck {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.formatDocCheck", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_formatHtmlLooseCheck {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.formatHtmlLooseCheck", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_formatMhtCheck {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.formatMhtCheck", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_formatPdfCheck {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.formatPdfCheck", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_formatTextCheck {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.formatTextCheck", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_formatXmlCheck {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.formatXmlCheck", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_label10 {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.label10", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_label11 {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.label11", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_label7 {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.label7", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_label8 {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.label8", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_label9 {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.label9", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_NoStorages {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.NoStorages", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pageDocuments {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pageDocuments", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pageDocuments_Description {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pageDocuments.Description", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pageDocuments_Title {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pageDocuments.Title", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pageEmail {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pageEmail", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pageEmail_Description {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pageEmail.Description", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pageEmail_Title {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pageEmail.Title", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pageFilters {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pageFilters", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pageFilters_Description {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pageFilters.Description", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pageFilters_Title {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pageFilters.Title", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pageFormat {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pageFormat", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pageFormat_Description {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pageFormat.Description", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pageFormat_Title {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pageFormat.Title", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pagePublish {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pagePublish", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pagePublish_Description {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pagePublish.Description", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pagePublish_Title {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pagePublish.Title", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pageStorages {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pageStorages", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pageStorages_Description {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pageStorages.Description", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_pageStorages_Title {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.pageStorages.Title", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_paramsAliasLabel {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.paramsAliasLabel", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_paramsCheckbox {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.paramsCheckbox", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_paramsHavingInfoLabel {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.paramsHavingInfoLabel", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_paramsHavingTitleLabel {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.paramsHavingTitleLabel", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_paramsSummaryLablel {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.paramsSummaryLablel", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_prefixDateCheck {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.prefixDateCheck", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_publishCheck {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.publishCheck", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_publishLocationBrowseButton {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.publishLocationBrowseButton", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_RequireReportFormat {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.RequireReportFormat", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_RequireStorage {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.RequireStorage", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_SelectPublishLocation {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.SelectPublishLocation", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_storageView_Items {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.storageView.Items", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_storageView_Size {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.storageView.Size", resourceCulture);
            }
        }
        
        internal static string GenerateReportWizalog_storageView_Storages {
            get {
                return ResourceManager.GetString("GenerateReportWizalog.storageView.Storages", resourceCulture);
            }
        }
        
        internal static string HavingFrame_bottomNRadio {
            get {
                return ResourceManager.GetString("HavingFrame.bottomNRadio", resourceCulture);
            }
        }
        
        internal static string HavingFrame_label1 {
            get {
                return ResourceManager.GetString("HavingFrame.label1", resourceCulture);
            }
        }
        
        internal static string HavingFrame_topNRadio {
            get {
                return ResourceManager.GetString("HavingFrame.topNRadio", resourceCulture);
            }
        }
        
        internal static string HavingFrame_valueOpRadio {
            get {
                return ResourceManager.GetString("HavingFrame.valueOpRadio", resourceCulture);
            }
        }
        
        internal static string ImportLdapTask_Name {
            get {
                return ResourceManager.GetString("ImportLdapTask.Name", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_ {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_AddLDAPAttrDescription {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.AddLDAPAttrDescription", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_AddLDAPAttrTitle {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.AddLDAPAttrTitle", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_advancedPage {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.advancedPage", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_advancedPage_Description {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.advancedPage.Description", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_advancedPage_Title {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.advancedPage.Title", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_aliasPage {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.aliasPage", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_aliasPage_Description {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.aliasPage.Description", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_aliasPage_Title {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.aliasPage.Title", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_clearAliasCheck {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.clearAliasCheck", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_containerNameRadio {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.containerNameRadio", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_containerPropertyRadio {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.containerPropertyRadio", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_createAliasLabel {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.createAliasLabel", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_createAliasRadio {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.createAliasRadio", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_customLdapRadio {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.customLdapRadio", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_depthAllRadio {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.depthAllRadio", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_depthOneRadio {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.depthOneRadio", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_existingAliasRadio {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.existingAliasRadio", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_globalScopeRadio {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.globalScopeRadio", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_groupNoteLabel {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.groupNoteLabel", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_groupPage {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.groupPage", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_groupPage_Description {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.groupPage.Description", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_groupPage_Title {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.groupPage.Title", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_importSamCheck {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.importSamCheck", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_itemsPage {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.itemsPage", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_itemsPage_Description {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.itemsPage.Description", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_itemsPage_Title {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.itemsPage.Title", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_itemSpyBar_Add {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.itemSpyBar.Add", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_itemSpyBar_AttributesLabel {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.itemSpyBar.AttributesLabel", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_itemSpyBar_Delete {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.itemSpyBar.Delete", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_itemView_Attribute {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.itemView.Attribute", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_netwareUsersRadio {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.netwareUsersRadio", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_objectNameRadio {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.objectNameRadio", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_objectPage {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.objectPage", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_objectPage_Description {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.objectPage.Description", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_objectPage_Title {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.objectPage.Title", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_objectPropertyRadio {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.objectPropertyRadio", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_passwordLabel {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.passwordLabel", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_prefixDomainCheck {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.prefixDomainCheck", resourceCulture);
            }
        }
        
        internal static string ImportLdapWizalog_queryScopeRadio {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.queryScopeRadio", resourceCulture);
            }
        }
    }
}
