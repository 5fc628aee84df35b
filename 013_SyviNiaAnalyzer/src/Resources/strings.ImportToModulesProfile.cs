/*
 * Serves localized text through static read-only string properties, each of which looks up one
 * named entry through the shared ResourceManager with the shared resourceCulture and returns what
 * GetString gives back. No getter stores its result, so every read repeats the lookup, and a
 * change to resourceCulture shows up on the next read. Each property name is its resource key with
 * every dot turned into an underscore, but the lookup uses only the quoted key. The keys here
 * cover the LDAP and Windows-user import wizards, the input wizard, jobs, member validation,
 * template merging and the alias, home, organization and profile modules.
 */
namespace SyviNia.Analyzer.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class strings {

        /// <summary>
        /// Looks up "ImportLdapWizalog.RequireAlias" on every read, because nothing is cached in a
        /// field. Whatever GetString returns comes back unchanged, so a caller that gets nothing
        /// for a missing entry gets no substitute text from this getter.
        /// </summary>
        internal static string ImportLdapWizalog_RequireAlias {
            get {
                // The quoted key, not the property name, decides which entry is found. Renaming
                // the property keeps this lookup working. Editing this literal without renaming
                // the entry in the resource data makes the getter miss its text.
                return ResourceManager.GetString("ImportLdapWizalog.RequireAlias", resourceCulture);
            }
        }

        /// <summary>
        /// Uses a key of its own, separate from RequireAlias even though the names nearly match.
        /// The two texts are edited and translated apart, and neither getter falls back to the
        /// other.
        /// </summary>
        internal static string ImportLdapWizalog_RequireAliasName {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.RequireAliasName", resourceCulture);
            }
        }

        /// <summary>
        /// The last key segment keeps its lower-case start. "ImportLdapWizalog.searchDepthGroup"
        /// becomes ImportLdapWizalog_searchDepthGroup by swapping the one dot for an underscore,
        /// with every letter's case carried over as it stands.
        /// </summary>
        internal static string ImportLdapWizalog_searchDepthGroup {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.searchDepthGroup", resourceCulture);
            }
        }

        /// <summary>
        /// This key is a sibling of searchDepthGroup under the same prefix but is looked up on its
        /// own. Changing one entry's text never affects the other.
        /// </summary>
        internal static string ImportLdapWizalog_searchRootGroup {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.searchRootGroup", resourceCulture);
            }
        }

        /// <summary>
        /// The getters are static and keep no state of their own. They read only ResourceManager
        /// and resourceCulture, so any call site can read them in any order with no setup step in
        /// this class.
        /// </summary>
        internal static string ImportLdapWizalog_serverLabel {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.serverLabel", resourceCulture);
            }
        }

        internal static string ImportLdapWizalog_treeStructureRadio {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.treeStructureRadio", resourceCulture);
            }
        }

        /// <summary>
        /// These LDAP wizard keys each end in one segment after the prefix, so each name has one
        /// underscore. For example, "ImportLdapWizalog.usernameLabel" maps to
        /// ImportLdapWizalog_usernameLabel.
        /// </summary>
        internal static string ImportLdapWizalog_usernameLabel {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.usernameLabel", resourceCulture);
            }
        }

        /// <summary>
        /// The prefix is ImportLdapWizalog even though the segment mentions Windows users. The full
        /// dotted key picks the entry, so moving this text under ImportWindowsUsersWizalog means
        /// changing this literal and the resource entry together.
        /// </summary>
        internal static string ImportLdapWizalog_windowsUsersRadio {
            get {
                return ResourceManager.GetString("ImportLdapWizalog.windowsUsersRadio", resourceCulture);
            }
        }

        /// <summary>
        /// The key has two segments, "ImportNewTask" and "Name", so the property name has one
        /// underscore. Any call site reading this gets the text for the current resourceCulture at
        /// the moment of the call.
        /// </summary>
        internal static string ImportNewTask_Name {
            get {
                return ResourceManager.GetString("ImportNewTask.Name", resourceCulture);
            }
        }

        /// <summary>
        /// Reads "ImportUsersTask.ErrorDomainController". Modules_Alias_ErrorDomainController
        /// further down uses a different key, so changing this entry's wording leaves that message
        /// as it was.
        /// </summary>
        internal static string ImportUsersTask_ErrorDomainController {
            get {
                return ResourceManager.GetString("ImportUsersTask.ErrorDomainController", resourceCulture);
            }
        }

        /// <summary>
        /// The key "ImportWindowsUsersWizalog." ends in a dot, and the dot-to-underscore rule turns
        /// it into a trailing underscore in the name. The lookup still uses the dotted literal, so
        /// trimming that final dot from the string would point at a different entry.
        /// </summary>
        internal static string ImportWindowsUsersWizalog_ {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.", resourceCulture);
            }
        }

        /// <summary>
        /// allGroups and allUsers are plain one-segment keys under the wizard prefix. They are
        /// separate from the groupsSpyBar.AllGroupsButton and usersSpyBar.AllUsersButton entries,
        /// which are looked up through their own getters.
        /// </summary>
        internal static string ImportWindowsUsersWizalog_allGroups {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.allGroups", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_allUsers {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.allUsers", resourceCulture);
            }
        }

        /// <summary>
        /// chooseController, defaultController and domainController are three independent entries.
        /// A caller that shows all three makes three separate lookups, each using the same
        /// resourceCulture read at that moment.
        /// </summary>
        internal static string ImportWindowsUsersWizalog_chooseController {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.chooseController", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_defaultController {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.defaultController", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_domainController {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.domainController", resourceCulture);
            }
        }

        /// <summary>
        /// generalPage, its Description and its Title are three separate entries, not one
        /// structured value. The nested key "ImportWindowsUsersWizalog.generalPage.Title" has two
        /// dots, so its property gets two underscores, as the next two getters show.
        /// </summary>
        internal static string ImportWindowsUsersWizalog_generalPage {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.generalPage", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_generalPage_Description {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.generalPage.Description", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_generalPage_Title {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.generalPage.Title", resourceCulture);
            }
        }

        /// <summary>
        /// Key segments such as groupBox1, label2, label3 and label4 carry their digits into the
        /// property name as they stand. Looking up a renamed control's text needs a changed key
        /// literal, because nothing here maps names to keys at run time.
        /// </summary>
        internal static string ImportWindowsUsersWizalog_groupBox1 {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.groupBox1", resourceCulture);
            }
        }

        /// <summary>
        /// The groups page follows the same three-entry pattern as generalPage: the bare page key,
        /// then ".Description" and ".Title". Each is fetched alone, so one can be missing from the
        /// resource data while the others still resolve.
        /// </summary>
        internal static string ImportWindowsUsersWizalog_groupsPage {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.groupsPage", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_groupsPage_Description {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.groupsPage.Description", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_groupsPage_Title {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.groupsPage.Title", resourceCulture);
            }
        }

        /// <summary>
        /// The groupsSpyBar keys sit three levels deep, for example
        /// "ImportWindowsUsersWizalog.groupsSpyBar.AllGroupsButton". Both inner dots become
        /// underscores, giving ImportWindowsUsersWizalog_groupsSpyBar_AllGroupsButton.
        /// </summary>
        internal static string ImportWindowsUsersWizalog_groupsSpyBar_AllGroupsButton {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.groupsSpyBar.AllGroupsButton", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_groupsSpyBar_InvertGroupsButton {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.groupsSpyBar.InvertGroupsButton", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_groupsSpyBar_NoGroupsButton {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.groupsSpyBar.NoGroupsButton", resourceCulture);
            }
        }

        /// <summary>
        /// The groups bar's label key ends in toolStripLabel1, while the users bar further down
        /// ends in toolStripLabel2. The two share no key, so changing one label's text cannot
        /// change the other.
        /// </summary>
        internal static string ImportWindowsUsersWizalog_groupsSpyBar_toolStripLabel1 {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.groupsSpyBar.toolStripLabel1", resourceCulture);
            }
        }

        /// <summary>
        /// groupsView.ViewColumn and usersView.ViewColumn have the same last segment under
        /// different middle segments. The whole key must match, so these getters return independent
        /// texts.
        /// </summary>
        internal static string ImportWindowsUsersWizalog_groupsView_ViewColumn {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.groupsView.ViewColumn", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_label2 {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.label2", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_label3 {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.label3", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_label4 {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.label4", resourceCulture);
            }
        }

        /// <summary>
        /// prefixDomainCheck is a single-segment entry under the Windows-users wizard prefix,
        /// looked up fresh on each read like every getter in this class.
        /// </summary>
        internal static string ImportWindowsUsersWizalog_prefixDomainCheck {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.prefixDomainCheck", resourceCulture);
            }
        }

        /// <summary>
        /// selectedGroups and selectedUsers are looked up separately. A change to one entry in the
        /// resource data leaves the other getter's result as it was.
        /// </summary>
        internal static string ImportWindowsUsersWizalog_selectedGroups {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.selectedGroups", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_selectedUsers {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.selectedUsers", resourceCulture);
            }
        }

        /// <summary>
        /// The users page repeats the page, Description and Title pattern of generalPage and
        /// groupsPage, with three keys and three lookups.
        /// </summary>
        internal static string ImportWindowsUsersWizalog_usersPage {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.usersPage", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_usersPage_Description {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.usersPage.Description", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_usersPage_Title {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.usersPage.Title", resourceCulture);
            }
        }

        /// <summary>
        /// The usersSpyBar entries mirror the groupsSpyBar set, with All, Invert and No buttons
        /// plus a label. They are still distinct keys, so both sets of texts must exist in the
        /// resource data for both bars to get text.
        /// </summary>
        internal static string ImportWindowsUsersWizalog_usersSpyBar_AllUsersButton {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.usersSpyBar.AllUsersButton", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_usersSpyBar_InvertUsersButton {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.usersSpyBar.InvertUsersButton", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_usersSpyBar_NoUsersButton {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.usersSpyBar.NoUsersButton", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_usersSpyBar_toolStripLabel2 {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.usersSpyBar.toolStripLabel2", resourceCulture);
            }
        }

        internal static string ImportWindowsUsersWizalog_usersView_ViewColumn {
            get {
                return ResourceManager.GetString("ImportWindowsUsersWizalog.usersView.ViewColumn", resourceCulture);
            }
        }

        /// <summary>
        /// The IndividualRecordsTask prefix groups three keys: GeneratingView, Name and Reading.
        /// Each getter returns one of them, and none builds on another.
        /// </summary>
        internal static string IndividualRecordsTask_GeneratingView {
            get {
                return ResourceManager.GetString("IndividualRecordsTask.GeneratingView", resourceCulture);
            }
        }

        internal static string IndividualRecordsTask_Name {
            get {
                return ResourceManager.GetString("IndividualRecordsTask.Name", resourceCulture);
            }
        }

        internal static string IndividualRecordsTask_Reading {
            get {
                return ResourceManager.GetString("IndividualRecordsTask.Reading", resourceCulture);
            }
        }

        /// <summary>
        /// Like ImportWindowsUsersWizalog_, this key ends in a dot ("InputWizalog."), which shows
        /// up as a trailing underscore. The dotted literal must stay as written for the lookup to
        /// find the entry.
        /// </summary>
        internal static string InputWizalog_ {
            get {
                return ResourceManager.GetString("InputWizalog.", resourceCulture);
            }
        }

        /// <summary>
        /// Each Add case in the input wizard has a Description key and a Title key, for example
        /// "InputWizalog.AddDatabaseDescription" and "InputWizalog.AddDatabaseTitle". Because the
        /// suffix is part of the last segment rather than a dotted level, the name keeps one
        /// underscore.
        /// </summary>
        internal static string InputWizalog_AddDatabaseDescription {
            get {
                return ResourceManager.GetString("InputWizalog.AddDatabaseDescription", resourceCulture);
            }
        }

        internal static string InputWizalog_AddDatabaseTitle {
            get {
                return ResourceManager.GetString("InputWizalog.AddDatabaseTitle", resourceCulture);
            }
        }

        /// <summary>
        /// EventLog, Folder and Site follow the same Description-then-Title pairing as Database. A
        /// caller showing a title and a description together makes two independent lookups.
        /// </summary>
        internal static string InputWizalog_AddEventLogDescription {
            get {
                return ResourceManager.GetString("InputWizalog.AddEventLogDescription", resourceCulture);
            }
        }

        internal static string InputWizalog_AddEventLogTitle {
            get {
                return ResourceManager.GetString("InputWizalog.AddEventLogTitle", resourceCulture);
            }
        }

        internal static string InputWizalog_AddFolderDescription {
            get {
                return ResourceManager.GetString("InputWizalog.AddFolderDescription", resourceCulture);
            }
        }

        internal static string InputWizalog_AddFolderTitle {
            get {
                return ResourceManager.GetString("InputWizalog.AddFolderTitle", resourceCulture);
            }
        }

        internal static string InputWizalog_AddSiteDescription {
            get {
                return ResourceManager.GetString("InputWizalog.AddSiteDescription", resourceCulture);
            }
        }

        internal static string InputWizalog_AddSiteTitle {
            get {
                return ResourceManager.GetString("InputWizalog.AddSiteTitle", resourceCulture);
            }
        }

        /// <summary>
        /// advancedWizalogPage uses the dotted page pattern: the bare key plus ".Description" and
        /// ".Title". This differs from the Add and Edit pairs above, where Description and Title
        /// are glued onto the last segment instead of nested.
        /// </summary>
        internal static string InputWizalog_advancedWizalogPage {
            get {
                return ResourceManager.GetString("InputWizalog.advancedWizalogPage", resourceCulture);
            }
        }

        internal static string InputWizalog_advancedWizalogPage_Description {
            get {
                return ResourceManager.GetString("InputWizalog.advancedWizalogPage.Description", resourceCulture);
            }
        }

        internal static string InputWizalog_advancedWizalogPage_Title {
            get {
                return ResourceManager.GetString("InputWizalog.advancedWizalogPage.Title", resourceCulture);
            }
        }

        /// <summary>
        /// The container page entries follow the same three-key dotted pattern as the advanced
        /// page, each fetched on its own.
        /// </summary>
        internal static string InputWizalog_containerWizalogPage {
            get {
                return ResourceManager.GetString("InputWizalog.containerWizalogPage", resourceCulture);
            }
        }

        internal static string InputWizalog_containerWizalogPage_Description {
            get {
                return ResourceManager.GetString("InputWizalog.containerWizalogPage.Description", resourceCulture);
            }
        }

        internal static string InputWizalog_containerWizalogPage_Title {
            get {
                return ResourceManager.GetString("InputWizalog.containerWizalogPage.Title", resourceCulture);
            }
        }

        /// <summary>
        /// Members are laid out by key order, compared without regard to case. That is why
        /// InputWizalog_DisableAdvancedPages falls between the containerWizalogPage entries and the
        /// Edit entries. The order has no effect at run time.
        /// </summary>
        internal static string InputWizalog_DisableAdvancedPages {
            get {
                return ResourceManager.GetString("InputWizalog.DisableAdvancedPages", resourceCulture);
            }
        }

        /// <summary>
        /// The Edit entries use the same glued Description and Title suffixes as the Add ones. For
        /// example, "InputWizalog.EditDatabaseTitle" maps to InputWizalog_EditDatabaseTitle with a
        /// single underscore.
        /// </summary>
        internal static string InputWizalog_EditDatabaseDescription {
            get {
                return ResourceManager.GetString("InputWizalog.EditDatabaseDescription", resourceCulture);
            }
        }

        internal static string InputWizalog_EditDatabaseTitle {
            get {
                return ResourceManager.GetString("InputWizalog.EditDatabaseTitle", resourceCulture);
            }
        }

        internal static string InputWizalog_EditEventLogDescription {
            get {
                return ResourceManager.GetString("InputWizalog.EditEventLogDescription", resourceCulture);
            }
        }

        internal static string InputWizalog_EditEventLogTitle {
            get {
                return ResourceManager.GetString("InputWizalog.EditEventLogTitle", resourceCulture);
            }
        }

        internal static string InputWizalog_EditFileDescription {
            get {
                return ResourceManager.GetString("InputWizalog.EditFileDescription", resourceCulture);
            }
        }

        internal static string InputWizalog_EditFileTitle {
            get {
                return ResourceManager.GetString("InputWizalog.EditFileTitle", resourceCulture);
            }
        }

        internal static string InputWizalog_EditFolderDescription {
            get {
                return ResourceManager.GetString("InputWizalog.EditFolderDescription", resourceCulture);
            }
        }

        internal static string InputWizalog_EditFolderTitle {
            get {
                return ResourceManager.GetString("InputWizalog.EditFolderTitle", resourceCulture);
            }
        }

        /// <summary>
        /// EditInputDescription and EditInputTitle are ordinary keys like the other Edit pairs. The
        /// lookup treats "Input" in the key as plain text with no special meaning.
        /// </summary>
        internal static string InputWizalog_EditInputDescription {
            get {
                return ResourceManager.GetString("InputWizalog.EditInputDescription", resourceCulture);
            }
        }

        internal static string InputWizalog_EditInputTitle {
            get {
                return ResourceManager.GetString("InputWizalog.EditInputTitle", resourceCulture);
            }
        }

        internal static string InputWizalog_EditServerDescription {
            get {
                return ResourceManager.GetString("InputWizalog.EditServerDescription", resourceCulture);
            }
        }

        internal static string InputWizalog_EditServerTitle {
            get {
                return ResourceManager.GetString("InputWizalog.EditServerTitle", resourceCulture);
            }
        }

        internal static string InputWizalog_EditSiteDescription {
            get {
                return ResourceManager.GetString("InputWizalog.EditSiteDescription", resourceCulture);
            }
        }

        internal static string InputWizalog_EditSiteTitle {
            get {
                return ResourceManager.GetString("InputWizalog.EditSiteTitle", resourceCulture);
            }
        }

        internal static string InputWizalog_EditTableDescription {
            get {
                return ResourceManager.GetString("InputWizalog.EditTableDescription", resourceCulture);
            }
        }

        internal static string InputWizalog_EditTableTitle {
            get {
                return ResourceManager.GetString("InputWizalog.EditTableTitle", resourceCulture);
            }
        }

        /// <summary>
        /// EditZipDescription and EditZipFileDescription are different keys even though one name
        /// extends the other. GetString matches the whole key, so each getter returns its own
        /// entry, never the other's.
        /// </summary>
        internal static string InputWizalog_EditZipDescription {
            get {
                return ResourceManager.GetString("InputWizalog.EditZipDescription", resourceCulture);
            }
        }

        internal static string InputWizalog_EditZipFileDescription {
            get {
                return ResourceManager.GetString("InputWizalog.EditZipFileDescription", resourceCulture);
            }
        }

        internal static string InputWizalog_EditZipFileTitle {
            get {
                return ResourceManager.GetString("InputWizalog.EditZipFileTitle", resourceCulture);
            }
        }

        internal static string InputWizalog_EditZipTitle {
            get {
                return ResourceManager.GetString("InputWizalog.EditZipTitle", resourceCulture);
            }
        }

        /// <summary>
        /// The Email entries add a middle level, for example "InputWizalog.Email.EmailSupport", so
        /// the property name gains a second underscore. The four keys under this level are looked
        /// up independently.
        /// </summary>
        internal static string InputWizalog_Email_EmailSupport {
            get {
                return ResourceManager.GetString("InputWizalog.Email.EmailSupport", resourceCulture);
            }
        }

        internal static string InputWizalog_Email_EmailSupportSubject {
            get {
                return ResourceManager.GetString("InputWizalog.Email.EmailSupportSubject", resourceCulture);
            }
        }

        /// <summary>
        /// RequestFormat and RequestFormatSubject are separate keys. A caller that needs both makes
        /// two lookups, and each can resolve or miss on its own.
        /// </summary>
        internal static string InputWizalog_Email_RequestFormat {
            get {
                return ResourceManager.GetString("InputWizalog.Email.RequestFormat", resourceCulture);
            }
        }

        internal static string InputWizalog_Email_RequestFormatSubject {
            get {
                return ResourceManager.GetString("InputWizalog.Email.RequestFormatSubject", resourceCulture);
            }
        }

        /// <summary>
        /// enableAdvancedButton and EnableAdvancedPages are different keys. They sit next to each
        /// other only because of case-blind ordering, and each getter reads its own entry.
        /// </summary>
        internal static string InputWizalog_enableAdvancedButton {
            get {
                return ResourceManager.GetString("InputWizalog.enableAdvancedButton", resourceCulture);
            }
        }

        internal static string InputWizalog_EnableAdvancedPages {
            get {
                return ResourceManager.GetString("InputWizalog.EnableAdvancedPages", resourceCulture);
            }
        }

        /// <summary>
        /// The field selection page uses the dotted three-key pattern, the same as the advanced and
        /// container pages.
        /// </summary>
        internal static string InputWizalog_fieldSelectionWizalogPage {
            get {
                return ResourceManager.GetString("InputWizalog.fieldSelectionWizalogPage", resourceCulture);
            }
        }

        internal static string InputWizalog_fieldSelectionWizalogPage_Description {
            get {
                return ResourceManager.GetString("InputWizalog.fieldSelectionWizalogPage.Description", resourceCulture);
            }
        }

        internal static string InputWizalog_fieldSelectionWizalogPage_Title {
            get {
                return ResourceManager.GetString("InputWizalog.fieldSelectionWizalogPage.Title", resourceCulture);
            }
        }

        /// <summary>
        /// The filters page entries follow that same pattern: the bare page key, then
        /// ".Description", then ".Title".
        /// </summary>
        internal static string InputWizalog_filtersWizalogPage {
            get {
                return ResourceManager.GetString("InputWizalog.filtersWizalogPage", resourceCulture);
            }
        }

        internal static string InputWizalog_filtersWizalogPage_Description {
            get {
                return ResourceManager.GetString("InputWizalog.filtersWizalogPage.Description", resourceCulture);
            }
        }

        internal static string InputWizalog_filtersWizalogPage_Title {
            get {
                return ResourceManager.GetString("InputWizalog.filtersWizalogPage.Title", resourceCulture);
            }
        }

        /// <summary>
        /// importCheckBox and InputsNotDefined are single-segment keys under the InputWizalog
        /// prefix. Their property names have one underscore each.
        /// </summary>
        internal static string InputWizalog_importCheckBox {
            get {
                return ResourceManager.GetString("InputWizalog.importCheckBox", resourceCulture);
            }
        }

        internal static string InputWizalog_InputsNotDefined {
            get {
                return ResourceManager.GetString("InputWizalog.InputsNotDefined", resourceCulture);
            }
        }

        /// <summary>
        /// The input type page has its own bare, Description and Title keys. Changing the page's
        /// title text means editing only the ".Title" entry.
        /// </summary>
        internal static string InputWizalog_inputTypeWizalogPage {
            get {
                return ResourceManager.GetString("InputWizalog.inputTypeWizalogPage", resourceCulture);
            }
        }

        internal static string InputWizalog_inputTypeWizalogPage_Description {
            get {
                return ResourceManager.GetString("InputWizalog.inputTypeWizalogPage.Description", resourceCulture);
            }
        }

        internal static string InputWizalog_inputTypeWizalogPage_Title {
            get {
                return ResourceManager.GetString("InputWizalog.inputTypeWizalogPage.Title", resourceCulture);
            }
        }

        /// <summary>
        /// localRadioButton, onlineRadioButton, packetLogicRadioButton and sqlRadioButton each map
        /// to their own key. The property names keep the lower-case start of the final segment.
        /// </summary>
        internal static string InputWizalog_localRadioButton {
            get {
                return ResourceManager.GetString("InputWizalog.localRadioButton", resourceCulture);
            }
        }

        internal static string InputWizalog_onlineRadioButton {
            get {
                return ResourceManager.GetString("InputWizalog.onlineRadioButton", resourceCulture);
            }
        }

        internal static string InputWizalog_packetLogicRadioButton {
            get {
                return ResourceManager.GetString("InputWizalog.packetLogicRadioButton", resourceCulture);
            }
        }

        /// <summary>
        /// The partitioning page follows the same dotted three-key pattern as the other wizard
        /// pages here.
        /// </summary>
        internal static string InputWizalog_partitioningWizalogPage {
            get {
                return ResourceManager.GetString("InputWizalog.partitioningWizalogPage", resourceCulture);
            }
        }

        internal static string InputWizalog_partitioningWizalogPage_Description {
            get {
                return ResourceManager.GetString("InputWizalog.partitioningWizalogPage.Description", resourceCulture);
            }
        }

        internal static string InputWizalog_partitioningWizalogPage_Title {
            get {
                return ResourceManager.GetString("InputWizalog.partitioningWizalogPage.Title", resourceCulture);
            }
        }

        /// <summary>
        /// radioWindowsEvent puts "radio" at the front, unlike the RadioButton keys around it. The
        /// key literal must be used exactly as written to find the entry.
        /// </summary>
        internal static string InputWizalog_radioWindowsEvent {
            get {
                return ResourceManager.GetString("InputWizalog.radioWindowsEvent", resourceCulture);
            }
        }

        /// <summary>
        /// SchemaFilterInvalid and SchemaFilterParseFail are two separate entries. A caller that
        /// needs a different message for each case reads each one through its own getter.
        /// </summary>
        internal static string InputWizalog_SchemaFilterInvalid {
            get {
                return ResourceManager.GetString("InputWizalog.SchemaFilterInvalid", resourceCulture);
            }
        }

        internal static string InputWizalog_SchemaFilterParseFail {
            get {
                return ResourceManager.GetString("InputWizalog.SchemaFilterParseFail", resourceCulture);
            }
        }

        /// <summary>
        /// This key has three levels, "InputWizalog.selectionCheckTreeView.Input", so the property
        /// name carries two underscores.
        /// </summary>
        internal static string InputWizalog_selectionCheckTreeView_Input {
            get {
                return ResourceManager.GetString("InputWizalog.selectionCheckTreeView.Input", resourceCulture);
            }
        }

        /// <summary>
        /// The selectionSpyBar entries SelectAll, SelectInvert and SelectNone are nested one level
        /// below the wizard prefix. They are distinct from the All, Invert and No keys of the
        /// import wizard's spy bars.
        /// </summary>
        internal static string InputWizalog_selectionSpyBar_SelectAll {
            get {
                return ResourceManager.GetString("InputWizalog.selectionSpyBar.SelectAll", resourceCulture);
            }
        }

        internal static string InputWizalog_selectionSpyBar_SelectInvert {
            get {
                return ResourceManager.GetString("InputWizalog.selectionSpyBar.SelectInvert", resourceCulture);
            }
        }

        internal static string InputWizalog_selectionSpyBar_SelectNone {
            get {
                return ResourceManager.GetString("InputWizalog.selectionSpyBar.SelectNone", resourceCulture);
            }
        }

        /// <summary>
        /// The selection page's bare, Description and Title keys follow the same dotted pattern as
        /// the other wizard pages.
        /// </summary>
        internal static string InputWizalog_selectionWizalogPage {
            get {
                return ResourceManager.GetString("InputWizalog.selectionWizalogPage", resourceCulture);
            }
        }

        internal static string InputWizalog_selectionWizalogPage_Description {
            get {
                return ResourceManager.GetString("InputWizalog.selectionWizalogPage.Description", resourceCulture);
            }
        }

        internal static string InputWizalog_selectionWizalogPage_Title {
            get {
                return ResourceManager.GetString("InputWizalog.selectionWizalogPage.Title", resourceCulture);
            }
        }

        internal static string InputWizalog_sqlRadioButton {
            get {
                return ResourceManager.GetString("InputWizalog.sqlRadioButton", resourceCulture);
            }
        }

        /// <summary>
        /// Job.ActionInfo and Job.ActionNotConfigured form a short two-key group. Each property is
        /// still a separate lookup with nothing shared between the two reads.
        /// </summary>
        internal static string Job_ActionInfo {
            get {
                return ResourceManager.GetString("Job.ActionInfo", resourceCulture);
            }
        }

        internal static string Job_ActionNotConfigured {
            get {
                return ResourceManager.GetString("Job.ActionNotConfigured", resourceCulture);
            }
        }

        /// <summary>
        /// LocalizerTag has no dot in its key, so the property name is the key itself. It is the
        /// one getter here where name and key are identical.
        /// </summary>
        internal static string LocalizerTag {
            get {
                return ResourceManager.GetString("LocalizerTag", resourceCulture);
            }
        }

        /// <summary>
        /// The MemberValidator keys FieldInTemplateNotInStorage and SchemaNotFound are read
        /// independently. A missing entry for one does not affect the other.
        /// </summary>
        internal static string MemberValidator_FieldInTemplateNotInStorage {
            get {
                return ResourceManager.GetString("MemberValidator.FieldInTemplateNotInStorage", resourceCulture);
            }
        }

        internal static string MemberValidator_SchemaNotFound {
            get {
                return ResourceManager.GetString("MemberValidator.SchemaNotFound", resourceCulture);
            }
        }

        /// <summary>
        /// This key ends with a dot, "MergeTemplatesDialog.", which is the third such key in this
        /// class. The trailing underscore in the name comes from that final dot, and the literal
        /// must keep it.
        /// </summary>
        internal static string MergeTemplatesDialog_ {
            get {
                return ResourceManager.GetString("MergeTemplatesDialog.", resourceCulture);
            }
        }

        /// <summary>
        /// buttonMerge and buttonOverwrite use their own keys. The labelOptionsMerge and
        /// labelOptionsOverwrite entries below are separate and can carry different text.
        /// </summary>
        internal static string MergeTemplatesDialog_buttonMerge {
            get {
                return ResourceManager.GetString("MergeTemplatesDialog.buttonMerge", resourceCulture);
            }
        }

        internal static string MergeTemplatesDialog_buttonOverwrite {
            get {
                return ResourceManager.GetString("MergeTemplatesDialog.buttonOverwrite", resourceCulture);
            }
        }

        internal static string MergeTemplatesDialog_labelFileInfo {
            get {
                return ResourceManager.GetString("MergeTemplatesDialog.labelFileInfo", resourceCulture);
            }
        }

        /// <summary>
        /// labelMatchAction and labelMatchActionInfo are different keys even though one name
        /// extends the other. The lookup needs a whole-key match, not a prefix match.
        /// </summary>
        internal static string MergeTemplatesDialog_labelMatchAction {
            get {
                return ResourceManager.GetString("MergeTemplatesDialog.labelMatchAction", resourceCulture);
            }
        }

        internal static string MergeTemplatesDialog_labelMatchActionInfo {
            get {
                return ResourceManager.GetString("MergeTemplatesDialog.labelMatchActionInfo", resourceCulture);
            }
        }

        /// <summary>
        /// labelOptions, labelOptionsMerge, labelOptionsOverwrite and labelOptionsTitle are four
        /// entries that share a stem. Each getter resolves exactly one of them.
        /// </summary>
        internal static string MergeTemplatesDialog_labelOptions {
            get {
                return ResourceManager.GetString("MergeTemplatesDialog.labelOptions", resourceCulture);
            }
        }

        internal static string MergeTemplatesDialog_labelOptionsMerge {
            get {
                return ResourceManager.GetString("MergeTemplatesDialog.labelOptionsMerge", resourceCulture);
            }
        }

        internal static string MergeTemplatesDialog_labelOptionsOverwrite {
            get {
                return ResourceManager.GetString("MergeTemplatesDialog.labelOptionsOverwrite", resourceCulture);
            }
        }

        internal static string MergeTemplatesDialog_labelOptionsTitle {
            get {
                return ResourceManager.GetString("MergeTemplatesDialog.labelOptionsTitle", resourceCulture);
            }
        }

        /// <summary>
        /// The three radio entries, KeepAndAddNew, KeepAndDiscard and ReplaceWithNew, are read one
        /// by one. Showing all three takes three lookups against the current resourceCulture.
        /// </summary>
        internal static string MergeTemplatesDialog_radioKeepAndAddNew {
            get {
                return ResourceManager.GetString("MergeTemplatesDialog.radioKeepAndAddNew", resourceCulture);
            }
        }

        internal static string MergeTemplatesDialog_radioKeepAndDiscard {
            get {
                return ResourceManager.GetString("MergeTemplatesDialog.radioKeepAndDiscard", resourceCulture);
            }
        }

        internal static string MergeTemplatesDialog_radioReplaceWithNew {
            get {
                return ResourceManager.GetString("MergeTemplatesDialog.radioReplaceWithNew", resourceCulture);
            }
        }

        /// <summary>
        /// Module keys carry two dotted levels, for example "Modules.Alias.ConfirmDeleteAlias",
        /// which maps to Modules_Alias_ConfirmDeleteAlias with two underscores.
        /// </summary>
        internal static string Modules_Alias_ConfirmDeleteAlias {
            get {
                return ResourceManager.GetString("Modules.Alias.ConfirmDeleteAlias", resourceCulture);
            }
        }

        internal static string Modules_Alias_ConfirmDeleteAll {
            get {
                return ResourceManager.GetString("Modules.Alias.ConfirmDeleteAll", resourceCulture);
            }
        }

        internal static string Modules_Alias_ConfirmDeleteGroup {
            get {
                return ResourceManager.GetString("Modules.Alias.ConfirmDeleteGroup", resourceCulture);
            }
        }

        /// <summary>
        /// Delete, DeleteAllGroups and DeleteGroup are separate Alias entries. Changing the wording
        /// of one does not change the others.
        /// </summary>
        internal static string Modules_Alias_Delete {
            get {
                return ResourceManager.GetString("Modules.Alias.Delete", resourceCulture);
            }
        }

        internal static string Modules_Alias_DeleteAllGroups {
            get {
                return ResourceManager.GetString("Modules.Alias.DeleteAllGroups", resourceCulture);
            }
        }

        internal static string Modules_Alias_DeleteGroup {
            get {
                return ResourceManager.GetString("Modules.Alias.DeleteGroup", resourceCulture);
            }
        }

        internal static string Modules_Alias_Description {
            get {
                return ResourceManager.GetString("Modules.Alias.Description", resourceCulture);
            }
        }

        /// <summary>
        /// This is the Alias module's domain-controller message, which is distinct from
        /// ImportUsersTask_ErrorDomainController above. The two entries can hold different text.
        /// </summary>
        internal static string Modules_Alias_ErrorDomainController {
            get {
                return ResourceManager.GetString("Modules.Alias.ErrorDomainController", resourceCulture);
            }
        }

        internal static string Modules_Alias_ErrorLoading {
            get {
                return ResourceManager.GetString("Modules.Alias.ErrorLoading", resourceCulture);
            }
        }

        internal static string Modules_Alias_Filter {
            get {
                return ResourceManager.GetString("Modules.Alias.Filter", resourceCulture);
            }
        }

        /// <summary>
        /// GroupCount is returned exactly as stored. The getter does no formatting, so any counts a
        /// caller wants to add are applied by that caller after the lookup.
        /// </summary>
        internal static string Modules_Alias_GroupCount {
            get {
                return ResourceManager.GetString("Modules.Alias.GroupCount", resourceCulture);
            }
        }

        /// <summary>
        /// HeaderAliasSelected and HeaderNothingSelected are two separate header entries under the
        /// Alias prefix. Each is fetched fresh on every read.
        /// </summary>
        internal static string Modules_Alias_HeaderAliasSelected {
            get {
                return ResourceManager.GetString("Modules.Alias.HeaderAliasSelected", resourceCulture);
            }
        }

        internal static string Modules_Alias_HeaderNothingSelected {
            get {
                return ResourceManager.GetString("Modules.Alias.HeaderNothingSelected", resourceCulture);
            }
        }

        internal static string Modules_Alias_HelpTopic {
            get {
                return ResourceManager.GetString("Modules.Alias.HelpTopic", resourceCulture);
            }
        }

        internal static string Modules_Alias_ImportWindowsUsers {
            get {
                return ResourceManager.GetString("Modules.Alias.ImportWindowsUsers", resourceCulture);
            }
        }

        /// <summary>
        /// MergeAlias, MergeAliases and MergeAliasTitle differ only at the end of the last segment.
        /// Each one needs an exact key match, so they never stand in for each other.
        /// </summary>
        internal static string Modules_Alias_MergeAlias {
            get {
                return ResourceManager.GetString("Modules.Alias.MergeAlias", resourceCulture);
            }
        }

        internal static string Modules_Alias_MergeAliases {
            get {
                return ResourceManager.GetString("Modules.Alias.MergeAliases", resourceCulture);
            }
        }

        internal static string Modules_Alias_MergeAliasTitle {
            get {
                return ResourceManager.GetString("Modules.Alias.MergeAliasTitle", resourceCulture);
            }
        }

        internal static string Modules_Alias_Name {
            get {
                return ResourceManager.GetString("Modules.Alias.Name", resourceCulture);
            }
        }

        internal static string Modules_Alias_NotValid {
            get {
                return ResourceManager.GetString("Modules.Alias.NotValid", resourceCulture);
            }
        }

        internal static string Modules_Alias_UnassignedItems {
            get {
                return ResourceManager.GetString("Modules.Alias.UnassignedItems", resourceCulture);
            }
        }

        /// <summary>
        /// The Home module has Description, HelpTopic and Name keys under "Modules.Home".
        /// Organization appears here only with its HelpTopic key.
        /// </summary>
        internal static string Modules_Home_Description {
            get {
                return ResourceManager.GetString("Modules.Home.Description", resourceCulture);
            }
        }

        internal static string Modules_Home_HelpTopic {
            get {
                return ResourceManager.GetString("Modules.Home.HelpTopic", resourceCulture);
            }
        }

        internal static string Modules_Home_Name {
            get {
                return ResourceManager.GetString("Modules.Home.Name", resourceCulture);
            }
        }

        internal static string Modules_Organization_HelpTopic {
            get {
                return ResourceManager.GetString("Modules.Organization.HelpTopic", resourceCulture);
            }
        }

        /// <summary>
        /// The Profile include and exclude entries come in Add, Edit and Delete forms, often with a
        /// matching Caption key. For example, "Modules.Profile.AddExclude" and
        /// "Modules.Profile.AddExcludeCaption" are two separate lookups.
        /// </summary>
        internal static string Modules_Profile_AddExclude {
            get {
                return ResourceManager.GetString("Modules.Profile.AddExclude", resourceCulture);
            }
        }

        internal static string Modules_Profile_AddExcludeCaption {
            get {
                return ResourceManager.GetString("Modules.Profile.AddExcludeCaption", resourceCulture);
            }
        }

        internal static string Modules_Profile_AddInclude {
            get {
                return ResourceManager.GetString("Modules.Profile.AddInclude", resourceCulture);
            }
        }

        internal static string Modules_Profile_AddIncludeCaption {
            get {
                return ResourceManager.GetString("Modules.Profile.AddIncludeCaption", resourceCulture);
            }
        }

        internal static string Modules_Profile_ConfirmDeleteProfile {
            get {
                return ResourceManager.GetString("Modules.Profile.ConfirmDeleteProfile", resourceCulture);
            }
        }

        internal static string Modules_Profile_Delete {
            get {
                return ResourceManager.GetString("Modules.Profile.Delete", resourceCulture);
            }
        }

        internal static string Modules_Profile_DeleteExcludeCaption {
            get {
                return ResourceManager.GetString("Modules.Profile.DeleteExcludeCaption", resourceCulture);
            }
        }

        internal static string Modules_Profile_DeleteExcludes {
            get {
                return ResourceManager.GetString("Modules.Profile.DeleteExcludes", resourceCulture);
            }
        }

        internal static string Modules_Profile_DeleteIncludeCaption {
            get {
                return ResourceManager.GetString("Modules.Profile.DeleteIncludeCaption", resourceCulture);
            }
        }

        internal static string Modules_Profile_DeleteIncludes {
            get {
                return ResourceManager.GetString("Modules.Profile.DeleteIncludes", resourceCulture);
            }
        }

        /// <summary>
        /// The key segment DeleteOneClude is used exactly as written. Renaming the property leaves
        /// the lookup alone, but the quoted key must keep matching the resource entry.
        /// </summary>
        internal static string Modules_Profile_DeleteOneClude {
            get {
                return ResourceManager.GetString("Modules.Profile.DeleteOneClude", resourceCulture);
            }
        }

        internal static string Modules_Profile_Description {
            get {
                return ResourceManager.GetString("Modules.Profile.Description", resourceCulture);
            }
        }

        internal static string Modules_Profile_EditExclude {
            get {
                return ResourceManager.GetString("Modules.Profile.EditExclude", resourceCulture);
            }
        }

        internal static string Modules_Profile_EditExcludeCaption {
            get {
                return ResourceManager.GetString("Modules.Profile.EditExcludeCaption", resourceCulture);
            }
        }

        internal static string Modules_Profile_EditInclude {
            get {
                return ResourceManager.GetString("Modules.Profile.EditInclude", resourceCulture);
            }
        }

        internal static string Modules_Profile_EditIncludeCaption {
            get {
                return ResourceManager.GetString("Modules.Profile.EditIncludeCaption", resourceCulture);
            }
        }

        /// <summary>
        /// ErrorLoading here reads "Modules.Profile.ErrorLoading", which is separate from
        /// Modules_Alias_ErrorLoading. Each module's loading error text is stored and changed on
        /// its own.
        /// </summary>
        internal static string Modules_Profile_ErrorLoading {
            get {
                return ResourceManager.GetString("Modules.Profile.ErrorLoading", resourceCulture);
            }
        }

        internal static string Modules_Profile_Filter {
            get {
                return ResourceManager.GetString("Modules.Profile.Filter", resourceCulture);
            }
        }

        /// <summary>
        /// Like every getter in this class, this one runs the lookup on each read with the current
        /// resourceCulture, stores nothing, and passes GetString's result back unchanged.
        /// </summary>
        internal static string Modules_Profile_HeaderNothingSelected {
            get {
                return ResourceManager.GetString("Modules.Profile.HeaderNothingSelected", resourceCulture);
            }
        }
    }
}
