namespace SyviNia.Analyzer.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up the program's images.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("SyviNia.Analyzer.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static global::System.Drawing.Bitmap ArrowUpGlyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ArrowUpGlyph", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap BangAmber {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("BangAmber", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap BangBlack {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("BangBlack", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap BangGreen {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("BangGreen", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap BangRed {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("BangRed", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap BlueArrowCurve {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("BlueArrowCurve", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap BlueArrowDown {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("BlueArrowDown", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap BlueArrowLeft {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("BlueArrowLeft", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap BlueArrowRight {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("BlueArrowRight", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap BlueArrowUp {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("BlueArrowUp", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ClearGlyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ClearGlyph", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap CloseStorage {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("CloseStorage", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Copy {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Copy", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Cross {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Cross", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap CsvDocument {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("CsvDocument", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Delete {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Delete", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Department {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Department", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Directory {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Directory", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap DirectoryDown {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("DirectoryDown", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap DirectoryDown32 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("DirectoryDown32", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Edit {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Edit", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Error {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Error", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Export {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Export", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap FilterGlyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("FilterGlyph", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap FindClear {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("FindClear", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Folder {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Folder", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap GreenArrowCurve {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("GreenArrowCurve", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap GreenPlus {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("GreenPlus", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap HelpBook {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("HelpBook", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap HtmlDocument {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("HtmlDocument", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ImpExpGlyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ImpExpGlyph", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Import {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Import", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ImportUser {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ImportUser", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap InfoBalloon {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("InfoBalloon", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Information {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Information", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Key {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Key", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Lightning {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Lightning", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap LightningSlash {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("LightningSlash", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap MagnifyingGlass {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("MagnifyingGlass", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap MagnifyingGlassGlyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("MagnifyingGlassGlyph", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Mail {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Mail", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Mail32 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Mail32", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Manager {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Manager", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ManagerGlyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ManagerGlyph", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ManagerGlyph24 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ManagerGlyph24", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap MhtDocument {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("MhtDocument", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ModuleAliases {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ModuleAliases", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ModuleAliases48 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ModuleAliases48", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ModuleOrganization {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ModuleOrganization", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ModuleOrganization24 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ModuleOrganization24", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ModuleOrganization48 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ModuleOrganization48", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ModuleProfiles48 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ModuleProfiles48", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ModuleReports {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ModuleReports", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ModuleReports48 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ModuleReports48", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ModuleStorages {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ModuleStorages", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ModuleStorages48 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ModuleStorages48", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ModuleSummaries48 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ModuleSummaries48", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ModuleTasks48 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ModuleTasks48", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ModuleWebModule {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ModuleWebModule", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ModuleWebModule48 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ModuleWebModule48", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap New {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("New", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap NewsGlyph24 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("NewsGlyph24", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Nuke {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Nuke", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Open {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Open", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap PadArrowDown {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PadArrowDown", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap PadArrowUp {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PadArrowUp", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Padlock {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Padlock", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Padlock32 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Padlock32", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap PadlockView {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PadlockView", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Page {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Page", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap PageKey {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PageKey", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap PageMinus {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PageMinus", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap PagePlus {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PagePlus", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap PageQuestion {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PageQuestion", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap PageRerun {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PageRerun", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap PageSearch {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PageSearch", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Paste {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Paste", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap PdfDocument {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PdfDocument", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap PurgeTime {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PurgeTime", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap RefreshGlyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("RefreshGlyph", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Reload {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Reload", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ReportAnalysis24 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ReportAnalysis24", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ReportAnalysis32 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ReportAnalysis32", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ReportCollation {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ReportCollation", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ReportCollationPublish {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ReportCollationPublish", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ReportComparison {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ReportComparison", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ReportComparison24 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ReportComparison24", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ReportComparison32 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ReportComparison32", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ReportPublish {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ReportPublish", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ReportTrend24 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ReportTrend24", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ReportTrend32 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ReportTrend32", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Resume {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Resume", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ResumeAll {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ResumeAll", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Run {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Run", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Save {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Save", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap SelectNone {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SelectNone", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap StopPageGreen {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StopPageGreen", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Storage {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Storage", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap StorageLocked {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StorageLocked", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap StoragePublish {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StoragePublish", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap StorageRepair32 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StorageRepair32", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Sync {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Sync", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Sync32 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Sync32", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap SyncUser {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SyncUser", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap TextDocument {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TextDocument", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Tick {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Tick", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap TinyArrow {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TinyArrow", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap ToolStripBGGel {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ToolStripBGGel", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Tree {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Tree", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap TroubleshootAliases {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TroubleshootAliases", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap TroubleshootAliases32 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TroubleshootAliases32", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap TroubleshootProfiles {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TroubleshootProfiles", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap TroubleshootProfiles32 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TroubleshootProfiles32", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap UserAddGlyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("UserAddGlyph", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap UserGlyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("UserGlyph", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap UserGlyph24 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("UserGlyph24", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap UserRemoveGlyph {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("UserRemoveGlyph", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Warning {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Warning", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap Wizard {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Wizard", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap WordDocument {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("WordDocument", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap World {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("World", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap XmlDocument {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("XmlDocument", resourceCulture))); }
        }
    }
}
