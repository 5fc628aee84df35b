/*
 * Lets the user view and edit the analyzer's shared profile list and each profile's include and
 * exclude entries. The constructor wires the form's views to handlers. A selection change in the
 * profile view sets `selected`, and Refresh then re-sorts the list, toggles buttons and menus, and
 * sizes the include and exclude views from it. Most edits change Analyzer.Profiles or the selected
 * profile's lists, then call CommitProfiles, dispatch "ProfilesChanged" and call Refresh, in that
 * order. Load reads XML with three root layouts, or the quoted four-line text layout that
 * ExportCsv writes, and merges the result after asking the user.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using SyviNia.Analyzer.Display;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;
using static SyviNia.Library.EyeCandy;
using SyviNia.Loader;

namespace SyviNia.Analyzer.Classes.Modules
{
    /// <summary>
    /// The module keeps one form for its whole life, and GetModuleForm returns that same instance
    /// on every call.
    /// </summary>
    public class ProfileModule : Module
    {
        #region Private fields

        /// <summary>
        /// Created once in the constructor and used by every handler to reach the views, toolbars,
        /// menus and button group.
        /// </summary>
        private ProfileModuleForm profileForm;
        /// <summary>
        /// The profile at the profile view's SelectedIndex, or null when the index is -1. Only
        /// profileView_SelectionChanged assigns it, and every include and exclude method acts on
        /// it.
        /// </summary>
        private Profile selected;
        #endregion

        #region Public properties

        /// <summary>
        /// Read-only access to the current selection; other code cannot change it through this
        /// property.
        /// </summary>
        public Profile Selected
        {
            get { return selected; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The localizer is fetched before the form is built and localized. The toolbar items are
        /// looked up by their key names, so renaming an item in the form breaks these lookups.
        /// </summary>
        public ProfileModule()
        {
            localizer = Analyzer.GetLocalizer("Modules.Profile");
            profileForm = new ProfileModuleForm(this);

            Analyzer.Localize(profileForm);
            profileForm.includesSpyBar.Items["NewInclude"].Image = Icons.Toolbar.GetImage("GreenPlus");
            profileForm.includesSpyBar.Items["EditInclude"].Image = Icons.Toolbar.GetImage("Edit");
            profileForm.includesSpyBar.Items["DeleteInclude"].Image = Icons.Toolbar.GetImage("Delete");
            profileForm.includesSpyBar.Items["CopyInclude"].Image = Icons.Toolbar.GetImage("Copy");
            profileForm.includesSpyBar.Items["PasteInclude"].Image = Icons.Toolbar.GetImage("Paste");
            profileForm.excludesSpyBar.Items["NewExclude"].Image = Icons.Toolbar.GetImage("GreenPlus");
            profileForm.excludesSpyBar.Items["EditExclude"].Image = Icons.Toolbar.GetImage("Edit");
            profileForm.excludesSpyBar.Items["DeleteExclude"].Image = Icons.Toolbar.GetImage("Delete");
            profileForm.excludesSpyBar.Items["CopyExclude"].Image = Icons.Toolbar.GetImage("Copy");
            profileForm.excludesSpyBar.Items["PasteExclude"].Image = Icons.Toolbar.GetImage("Paste");

            // The profile view is virtual: NeedData asks for each visible row, and
            // SelectionChanged keeps `selected` in step with the view.
            profileForm.profileView.NeedData += profileView_NeedData;
            profileForm.profileView.DoubleClick += profileView_DoubleClick;
            profileForm.profileView.ColumnClicked += profileView_ColumnClicked;
            profileForm.profileView.SelectionChanged += profileView_SelectionChanged;

            profileForm.includesView.NeedData += includesView_NeedData;
            profileForm.excludesView.NeedData += excludesView_NeedData;

            profileForm.includesView.ColumnClicked += includesView_ColumnClicked;
            profileForm.excludesView.ColumnClicked += excludesView_ColumnClicked;

            // Both lists share one handler, because a selection change in either only needs
            // Refresh to re-evaluate the button and menu states.
            profileForm.includesView.SelectionChanged += cludesView_SelectionChanged;
            profileForm.excludesView.SelectionChanged += cludesView_SelectionChanged;
        }

        #endregion

        #region Module Members

        /// <summary>
        /// The same toolbar image index is given to every row in profileView_NeedData.
        /// </summary>
        public override int GetImageIndex()
        {
            return Icons.Toolbar["ModuleProfiles"];
        }

        public override Image GetLargeImage()
        {
            return Properties.Resources.ModuleProfiles48;
        }

        public override ModuleForm GetModuleForm()
        {
            return profileForm;
        }

        /// <summary>
        /// The localized file filter is shared by the base file dialogs and by the single-profile
        /// save dialog.
        /// </summary>
        protected override string Filter()
        {
            return localizer["Filter"];
        }

        /// <summary>
        /// "Profiles" is the extension for files that hold the whole collection; the single-profile
        /// save uses "Profile" instead.
        /// </summary>
        protected override string DefaultExt()
        {
            return "Profiles";
        }

        protected override string DefaultFolder()
        {
            return Analyzer.Paths["Profiles"];
        }

        /// <summary>
        /// Writes the entire Analyzer.Profiles collection as XML to the given path.
        /// </summary>
        protected override void Save(string fileName)
        {
            XmlSupport.Write(fileName, Analyzer.Profiles);
        }

        /// <summary>
        /// Profiles are committed before the dialog opens. The suggested name comes from the
        /// selected profile, so "Work" becomes "Work.Profile", and the selected profile is what
        /// gets written.
        /// </summary>
        internal void Save(Profile profile)
        {
            Analyzer.CommitProfiles();

            var sf = new SaveFileDialog();
            sf.Filter = Filter();
            sf.DefaultExt = "Profile";
            sf.InitialDirectory = DefaultFolder();
            sf.FileName = selected.Name + ".Profile";
            if (sf.ShowDialog(Analyzer.MainForm) == DialogResult.OK)
            {
                XmlSupport.Write(sf.FileName, selected);
            }
        }

        /// <summary>
        /// Reads one file and merges its profiles into Analyzer.Profiles. The first character picks
        /// the format: '&lt;' means XML, '"' means the quoted text layout, and anything else gets a
        /// "not valid" message. `prompt` holds the answer to the analyzer-layout question, and None
        /// means no question was asked. Any exception is shown as an error. The selection is
        /// clamped and reprocessed afterwards, whether or not the load succeeded.
        /// </summary>
        protected override void Load(string fileName)
        {
            DialogResult prompt = DialogResult.None;
            var loaded = new ProfileCollection();
            try
            {
                using (StreamReader sr = new StreamReader(fileName))
                {
                    // Peek reads the next character without consuming it, so the XML reader still
                    // starts at the beginning of the file. An empty file peeks -1 and falls to the
                    // "not valid" message.
                    if (sr.Peek() == '<')
                    {
                        var xml = new XmlTextReader(sr);
                        // A null resolver stops the reader from fetching external resources that
                        // the XML refers to.
                        xml.XmlResolver = null;
                        xml.WhitespaceHandling = WhitespaceHandling.Significant;
                        // This moves to the root element. Its name decides which XML layout the file
                        // is read as.
                        xml.MoveToContent();
                        // An "object" root is read again by file name through LoadFromAnalyzerXml.
                        // With no existing profiles the answer is taken as Yes without asking. Yes
                        // means merge and No means replace, with the clearing done later. Cancel
                        // leaves `loaded` empty, so the code further down adds nothing.
                        if (xml.Name == "object")
                        {
                            prompt = Analyzer.Profiles.Count == 0 ? DialogResult.Yes : MessageBox.Show(profileForm, localizer.GetString("MergeAnalyzer4"), localizer["Merge"], MessageBoxButtons.YesNoCancel);
                            if (prompt == DialogResult.Yes)
                            {

                                loaded.LoadFromAnalyzerXml(fileName);
                                foreach (Profile profile in loaded)
                                {
                                    if (loaded.Find(profile.Name) == null)
                                        loaded.Add(profile);
                                }
                            }
                            else if (prompt == DialogResult.No)
                            {
                                loaded.LoadFromAnalyzerXml(fileName);
                            }

                        }
                        else if (xml.Name == "profile")
                            loaded.Add(new Profile(xml));
                        else if (xml.Name == "profiles")
                        {
                            // A "profile" root yields one Profile read from the reader, and a
                            // "profiles" root yields a collection whose items are copied into
                            // `loaded`. In both cases `prompt` stays None, so the merge question
                            // is asked after reading.
                            var collection = new ProfileCollection(xml);
                            foreach (Profile profile in collection)
                            {
                                loaded.Add(profile);
                            }
                        }
                        else
                            MessageBox.Show(profileForm, localizer.GetFormat("NotValids", fileName));
                    }
                    else if (sr.Peek()=='"')
                    {
                        // Each profile takes four lines: the quoted name, the quoted description,
                        // the include line and the exclude line. ExportCsv writes this same
                        // layout.
                        string line1 = "";
                        string line2 = "";
                        // Each pass consumes four lines. If the file ends right after a name line,
                        // the description's ReadLine returns null, Trim throws, and the catch
                        // turns that into the error message.
                        while ((line1 = sr.ReadLine()) != null)
                        {
                            // Trim('"') strips quote characters only from the two ends, so quotes
                            // inside a name stay.
                            var temp = new Profile(line1.Trim('"'));
                            temp.Description = sr.ReadLine().Trim('"');
                            line2 = sr.ReadLine();
                            // A non-empty list line goes to LoaderSupport.ExtractQuotes with a
                            // comma separator, and the result is added; an empty line leaves the
                            // list empty.
                            if (line2 != "")
                                temp.Includes.Add(LoaderSupport.ExtractQuotes(line2, ","));
                            line2 = sr.ReadLine();
                            if (line2 != "")
                                temp.Excludes.Add(LoaderSupport.ExtractQuotes(line2, ","));
                            loaded.Add(temp);
                        }
                    }
                    else
                        MessageBox.Show(profileForm, localizer.GetFormat("NotValid", fileName));

                }
                // Single-profile branch: a new name is added directly, and a clashing name asks
                // the user what to do.
                if ((object)loaded is Profile)
                {
                    string name = ((Profile)(object)loaded).Name;
                    Profile temp = Analyzer.Profiles.Find(name);
                    if (temp == null)
                        Analyzer.Profiles.Add((Profile)(object)loaded);
                    else
                    {
                        // Yes merges into the existing profile of that name, No keeps both under a
                        // numbered name, and Cancel discards the loaded profile.
                        var clobber = MessageBox.Show(profileForm, localizer.GetFormat("MergeProfile", name), localizer.GetString("MergeProfileTitle"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (clobber == DialogResult.Yes)
                            temp.Merge((Profile)(object)loaded);
                        else if (clobber == DialogResult.No)
                        {
                            // The counter is pre-incremented, so numbering starts at 2. With
                            // "Work" taken, the name tried first is "Work (2)", then "Work (3)" if
                            // that one exists too.
                            int i = 1;
                            string newName;
                            do
                            {
                                newName = ((Profile)(object)loaded).Name + " (" + ++i + ")";
                            } while (Analyzer.Profiles.Find(newName) != null);
                            ((Profile)(object)loaded).Name = newName;
                            Analyzer.Profiles.Add((Profile)(object)loaded);
                        }
                    }
                }
                else
                {
                    // The merge question is asked only when no earlier prompt was shown and
                    // something was actually loaded. An empty existing list counts as Yes without
                    // asking.
                    DialogResult clobber2 = DialogResult.None;
                    if (prompt == DialogResult.None && loaded.Count > 0)
                        clobber2 = Analyzer.Profiles.Count == 0 ? DialogResult.Yes : MessageBox.Show(profileForm, localizer.GetString("MergeProfiles"), localizer.GetString("MergeProfileTitle"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);


                    // A No from either prompt means replace, so the existing list is cleared
                    // before the loaded profiles are added.
                    if (clobber2 == DialogResult.No || prompt == DialogResult.No)
                        Analyzer.Profiles.Clear();
                    // Any Yes or No adds each loaded profile whose name is new and merges it into
                    // the same-named existing one otherwise; Cancel or None adds nothing. For
                    // example, existing {A, B} plus loaded {B, C} with Yes gives A, B (merged) and
                    // C.
                    if (clobber2 == DialogResult.Yes || clobber2 == DialogResult.No || prompt == DialogResult.Yes || prompt == DialogResult.No)
                        foreach (Profile p in loaded)
                        {
                            if (Analyzer.Profiles.Find(p.Name) == null)
                                Analyzer.Profiles.Add(p);
                            else
                            {
                                // The position of the same-named profile is looked up again, and
                                // the i > -1 check guards the indexer.
                                int i = Analyzer.Profiles.IndexOf(Analyzer.Profiles.Find(p.Name));
                                if (i > -1)
                                    Analyzer.Profiles[i].Merge(p);
                            }
                        }
                }

                // Reached only when reading and merging finished without throwing, so a failed
                // load dispatches no change.
                Analyzer.Dispatcher.Dispatch("ProfilesChanged", this);
            }
            catch (Exception e)
            {
                MessageBox.Show(profileForm, localizer.GetFormat("ErrorLoading", e.Message), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The list may now be shorter than the view's index. With index 5 and 3 profiles it
            // becomes 2, and with no profiles it becomes -1, which means no selection. The
            // selection handler is then called directly, with null arguments that it does not use,
            // to recompute `selected` and refresh.
            if (profileForm.profileView.SelectedIndex >= Analyzer.Profiles.Count)
                profileForm.profileView.SelectedIndex = Analyzer.Profiles.Count - 1;
            profileView_SelectionChanged(null, null);

        }

        /// <summary>
        /// A blank profile is configured in a dialog that also receives the existing collection,
        /// and it is added only when Execute returns true. The first Refresh sorts the list and
        /// resizes the view, so the IndexOf that follows gives the profile's sorted position. The
        /// second Refresh redraws with that index.
        /// </summary>
        protected internal void NewProfile()
        {
            Profile profile = new Profile();
            using (ConfigureProfileForm cpf = new ConfigureProfileForm(profile, Analyzer.Profiles))
            {
                if (cpf.Execute(profileForm))
                {
                    Analyzer.Profiles.Add(profile);
                    Analyzer.CommitProfiles();
                    Analyzer.Dispatcher.Dispatch("ProfilesChanged", this);
                    Refresh();
                    profileForm.profileView.SelectedIndex = Analyzer.Profiles.IndexOf(profile);
                    Refresh();
                }
            }
        }

        /// <summary>
        /// The dialog edits the selected profile object in place, so nothing is re-added. Refresh
        /// re-sorts the list by name afterwards.
        /// </summary>
        protected internal void EditProfile()
        {
            var cpf = new ConfigureProfileForm(selected, Analyzer.Profiles);
            if (cpf.Execute())
            {
                Analyzer.CommitProfiles();
                Analyzer.Dispatcher.Dispatch("ProfilesChanged", this);
                Refresh();
            }
        }

        /// <summary>
        /// The profile removed is selected, found by its position in the collection.
        /// </summary>
        protected internal void DeleteProfile()
        {
            // Nothing happens unless a profile is selected and the user answers Yes. After removal
            // the view index is clamped, so deleting the last of four profiles at index 3 moves
            // the selection to 2.
            if (selected != null && MessageBox.Show(profileForm, localizer.GetFormat("ConfirmDeleteProfile", selected.Name), localizer["Delete"], MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Analyzer.Profiles.RemoveAt(Analyzer.Profiles.IndexOf(selected));
                Analyzer.CommitProfiles();
                Analyzer.Dispatcher.Dispatch("ProfilesChanged", this);
                if (profileForm.profileView.SelectedIndex >= Analyzer.Profiles.Count)
                    profileForm.profileView.SelectedIndex = Analyzer.Profiles.Count - 1;
                profileView_SelectionChanged(null, null);
            }
        }

        /// <summary>
        /// Each chosen file goes through Load, so each may show its own merge question, and XML
        /// files are accepted despite the CSV filter. Profiles are committed once, after all the
        /// files.
        /// </summary>
        internal void ImportCsv()
        {
            var of = new OpenFileDialog();
            of.Filter = "CSV files|*.csv";
            of.DefaultExt = "csv";
            of.InitialDirectory = DefaultFolder();
            of.Multiselect = true;
            if (of.ShowDialog(Analyzer.MainForm) == DialogResult.OK)
            {
                foreach (string location in of.FileNames)
                    Load(location);
                Analyzer.CommitProfiles();
            }
        }

        /// <summary>
        /// Writes four lines per profile in the layout that Load's quoted-text branch reads: the
        /// quoted name, the quoted description, then the includes and then the excludes, each
        /// joined by ToString(","). Whatever file type is chosen, the content is this text layout.
        /// </summary>
        protected internal void ExportCsv()
        {
            Analyzer.CommitProfiles();
            var sf = new SaveFileDialog();
            sf.Filter = Filter();
            sf.AddExtension = true;
            sf.Filter = "Comma Separated Values (*.csv)|*.csv|Profile (*.Profile)|*.Profile|All Files (*.*)|";
            sf.InitialDirectory = DefaultFolder();
            sf.FileName = "Profiles";
            if (sf.ShowDialog() == DialogResult.OK)
            {
                using (StreamWriter sw = new StreamWriter(sf.FileName))
                {
                    foreach (Profile profile in Analyzer.Profiles)
                    {
                        sw.WriteLine("\"" + profile.Name + "\"");
                        sw.WriteLine("\"" + profile.Description + "\"");
                        sw.WriteLine(profile.Includes.ToString(","));
                        sw.WriteLine(profile.Excludes.ToString(","));

                    }
                }
            }
        }

        /// <summary>
        /// Must run after any change to the profile list or to `selected`. The parameterless
        /// comparer uses column 0 and direction 1, so each call re-sorts by name in ascending
        /// order.
        /// </summary>
        public override void Refresh()
        {
            Analyzer.Profiles.Sort(new ProfileComparer());

            // Update profile count
            profileForm.profileView.Count = Analyzer.Profiles.Count;

            // Update editing buttons
            profileForm.profilesGroup["EditProfile"].Visible = (selected != null);
            profileForm.profilesGroup["DeleteProfile"].Visible = (selected != null);
            // Edit and Delete depend on having a selection, Save and TShootProfile only on the
            // list being non-empty, and SaveThis also needs a valid view index.
            profileForm.profilesGroup["Save"].Visible = (Analyzer.Profiles.Count > 0);
            profileForm.profilesGroup["TShootProfile"].Visible = (Analyzer.Profiles.Count > 0);
            profileForm.profilesGroup["SaveThis"].Visible = (selected != null && profileForm.profileView.SelectedIndex != -1);

            // Update profile editing buttons
            profileForm.includesSpyBar.Items["NewInclude"].Enabled = (selected != null);
            // Edit needs exactly one selected entry, Delete and Copy need at least one, and New
            // and Paste need only a selected profile.
            profileForm.includesSpyBar.Items["EditInclude"].Enabled = (selected != null && profileForm.includesView.Selected.Count == 1);
            profileForm.includesSpyBar.Items["DeleteInclude"].Enabled = (selected != null && profileForm.includesView.Selected.Count > 0);
            profileForm.includesSpyBar.Items["CopyInclude"].Enabled = (selected != null && profileForm.includesView.Selected.Count > 0);
            profileForm.includesSpyBar.Items["PasteInclude"].Enabled = (selected != null);
            profileForm.excludesSpyBar.Items["NewExclude"].Enabled = (selected != null);
            profileForm.excludesSpyBar.Items["EditExclude"].Enabled = (selected != null && profileForm.excludesView.Selected.Count == 1);
            profileForm.excludesSpyBar.Items["DeleteExclude"].Enabled = (selected != null && profileForm.excludesView.Selected.Count > 0);
            profileForm.excludesSpyBar.Items["CopyExclude"].Enabled = (selected != null && profileForm.excludesView.Selected.Count > 0);
            profileForm.excludesSpyBar.Items["PasteExclude"].Enabled = (selected != null);

            // These counts set how many rows the virtual include and exclude views will request
            // through NeedData.
            if (selected != null)
            {
                profileForm.includesView.Count = selected.Includes.Count;
                profileForm.excludesView.Count = selected.Excludes.Count;
            }
            else
            {
                profileForm.includesView.Count = 0;
                profileForm.excludesView.Count = 0;
            }

            // The heading shows the selected profile's name, or a "nothing selected" text when
            // there is none.
            Heading = selected == null ? localizer["HeaderNothingSelected"] : localizer.GetFormat("HeaderProfileSelected", selected.Name);
            // Runs after the button states are set, because the menus copy those states.
            MenuRefresh();
            base.Refresh();

            
        }

        /// <summary>
        /// NavRefresh reads the button group's visibility and keywordMenuRefresh reads the toolbar
        /// Enabled states, so both rely on Refresh having set them first.
        /// </summary>
        private void MenuRefresh()
        {
            NavRefresh();
            keywordMenuRefresh();
        }

        private void NavRefresh()
        {
            // Each navigation item is enabled exactly when its matching button in the profiles
            // group is visible.
            profileForm.navMenu.Items["editProfileToolStripMenuItem"].Enabled = profileForm.profilesGroup["EditProfile"].Visible;
            profileForm.navMenu.Items["deleteProfileToolStripMenuItem"].Enabled = profileForm.profilesGroup["DeleteProfile"].Visible;
            profileForm.navMenu.Items["saveAllProfilesToolStripMenuItem"].Enabled = profileForm.profilesGroup["Save"].Visible;
            profileForm.navMenu.Items["saveThisProfileToolStripMenuItem"].Enabled = profileForm.profileView.SelectedIndex != -1;
        }

        private void keywordMenuRefresh()
        {
            profileForm.keywordMenu.Items["addKeywordToolStripMenuItem"].Enabled = (selected != null);
            profileForm.keywordMenu.Items["pasteKeywordToolStripMenuItem"].Enabled = (selected != null);
            // The keyword context menu acts on the includes list when that list has focus, and on
            // the excludes list otherwise.
            if (profileForm.includesView.Focused)
            {
                profileForm.keywordMenu.Items["editKeywordToolStripMenuItem"].Enabled = profileForm.includesSpyBar.Items["EditInclude"].Enabled && profileForm.includesView.SelectedIndex > -1;
                profileForm.keywordMenu.Items["deleteKeywordToolStripMenuItem"].Enabled = profileForm.includesSpyBar.Items["DeleteInclude"].Enabled && profileForm.includesView.SelectedIndex > -1;
                // Copy is enabled under the same condition as Delete, since both need at least one
                // selected entry.
                profileForm.keywordMenu.Items["copyKeywordToolStripMenuItem"].Enabled = profileForm.keywordMenu.Items["deleteKeywordToolStripMenuItem"].Enabled;
            }
            else
            {
                profileForm.keywordMenu.Items["editKeywordToolStripMenuItem"].Enabled = profileForm.excludesSpyBar.Items["EditExclude"].Enabled && profileForm.excludesView.SelectedIndex > -1;
                profileForm.keywordMenu.Items["deleteKeywordToolStripMenuItem"].Enabled = profileForm.excludesSpyBar.Items["DeleteExclude"].Enabled && profileForm.excludesView.SelectedIndex > -1;
                profileForm.keywordMenu.Items["copyKeywordToolStripMenuItem"].Enabled = profileForm.keywordMenu.Items["deleteKeywordToolStripMenuItem"].Enabled;
            }
        }

        #endregion

        #region Menu Handlers

        private void menuNew_Click(object sender, EventArgs e)
        {
            NewProfile();
        }

        private void menuEdit_Click(object sender, EventArgs e)
        {
            EditProfile();
        }

        private void menuDelete_Click(object sender, EventArgs e)
        {
            DeleteProfile();
        }

        private void menuOpen_Click(object sender, EventArgs e)
        {
            Load();
        }

        private void menuSave_Click(object sender, EventArgs e)
        {
            Save();
        }
        
        #endregion

        #region Event Handlers

        /// <summary>
        /// Fills one virtual row by its index, and leaves the row untouched if the list is null or
        /// the index is out of range.
        /// </summary>
        private void profileView_NeedData(object sender, ButtonViewNeedDataEventArgs e)
        {
            if (Analyzer.Profiles != null && Analyzer.Profiles.Valid(e.ItemIndex))
            {
                e.Item.Image = Icons.Toolbar["ModuleProfiles"];
                e.Item.Name = Analyzer.Profiles[e.ItemIndex].Name;
            }
        }

        private void profileView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
        {
            // A view index of -1 clears the selection; any other index picks the profile at that
            // position in the currently sorted list.
            selected = (profileForm.profileView.SelectedIndex == -1) ? null : Analyzer.Profiles[profileForm.profileView.SelectedIndex];
            Refresh();
        }

        private void profileView_DoubleClick(object sender, EventArgs e)
        {
            EditProfile();
        }

        private void profileView_ColumnClicked(object sender, ViewColumnClickedEventArgs e)
        {
            // Column 0 sorts by name, column 1 by include count and column 2 by exclude count. The
            // view's sort direction multiplies each result.
            Analyzer.Profiles.Sort(new ProfileComparer(e.ColumnIndex, e.SortDirection));
        }

        #endregion

        #region Include and exclude methods

        /// <summary>
        /// An empty answer, or a value the profile already includes, is ignored, and in that case
        /// nothing is committed or dispatched.
        /// </summary>
        internal void NewInclude()
        {
            if (selected != null)
            {
                string response = "";
                if (InputDialog.StringInput(localizer["AddIncludeCaption"], localizer.GetString("AddInclude"), ref response))
                {
                    if (!selected.IsIncluded(response) && response != "")
                    {
                        selected.Includes.Add(response);
                        Analyzer.CommitProfiles();
                        Analyzer.Dispatcher.Dispatch("ProfilesChanged", this);
                        Refresh();
                    }
                }
            }

        }

        internal void NewExclude()
        {
            if (selected != null)
            {
                string response = "";
                if (InputDialog.StringInput(localizer["AddExcludeCaption"], localizer.GetString("AddExclude"), ref response))
                {
                    if (!selected.IsExcluded(response) && response != "")
                    {
                        selected.Excludes.Add(response);
                        Analyzer.CommitProfiles();
                        Analyzer.Dispatcher.Dispatch("ProfilesChanged", this);
                        Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the entry at the view's SelectedIndex. If the answer is unchanged, it already
        /// counts as included, so confirming without a change does nothing.
        /// </summary>
        internal void EditInclude()
        {
            if (selected != null && profileForm.includesView.Selected.Count == 1)
            {
                string response = (selected.Includes[profileForm.includesView.SelectedIndex]);
                if (InputDialog.StringInput(localizer["EditIncludeCaption"], localizer.GetString("EditInclude"), ref response))
                {
                    if (!selected.IsIncluded(response) && response != "")
                    {
                        selected.Includes[profileForm.includesView.SelectedIndex] = response;
                        Analyzer.CommitProfiles();
                        Analyzer.Dispatcher.Dispatch("ProfilesChanged", this);
                        Refresh();
                    }
                }
            }
        }

        internal void EditExclude()
        {
            if (selected != null && profileForm.excludesView.Selected.Count == 1)
            {
                string response = (selected.Excludes[profileForm.excludesView.SelectedIndex]);
                if (InputDialog.StringInput(localizer["EditExcludeCaption"], localizer.GetString("EditExclude"), ref response))
                {
                    if (!selected.IsExcluded(response) && response != "")
                    {
                        selected.Excludes[profileForm.excludesView.SelectedIndex] = response;
                        Analyzer.CommitProfiles();
                        Analyzer.Dispatcher.Dispatch("ProfilesChanged", this);
                        Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// The confirmation text names the entry when one is selected, and shows the count when
        /// several are selected.
        /// </summary>
        internal void DeleteInclude()
        {
            if (selected != null && profileForm.includesView.Selected.Count > 0)
            {
                if (MessageBox.Show(profileForm, (profileForm.includesView.Selected.Count == 1) ? localizer.GetFormat("DeleteOneClude", selected.Includes[profileForm.includesView.SelectedIndex]) : localizer.GetFormat("DeleteIncludes", profileForm.includesView.Selected.Count.ToString()), localizer["DeleteIncludeCaption"], MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // RemoveSelected takes the selected entries out of Includes, and its return
                    // value becomes the new selected index.
                    profileForm.includesView.SelectedIndex = profileForm.includesView.Selected.RemoveSelected(selected.Includes);
                    Analyzer.CommitProfiles();
                    Analyzer.Dispatcher.Dispatch("ProfilesChanged", this);
                    Refresh();
                }
            }
        }

        internal void DeleteExclude()
        {
            if (selected != null && profileForm.excludesView.Selected.Count > 0)
            {
                // Same flow as DeleteInclude, applied to the exclude list.
                if (MessageBox.Show(profileForm, (profileForm.excludesView.Selected.Count == 1) ? localizer.GetFormat("DeleteOneClude", selected.Excludes[profileForm.excludesView.SelectedIndex]) : localizer.GetFormat("DeleteExcludes", profileForm.excludesView.Selected.Count.ToString()), localizer["DeleteExcludeCaption"], MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    profileForm.excludesView.SelectedIndex = profileForm.excludesView.Selected.RemoveSelected(selected.Excludes);
                    Analyzer.CommitProfiles();
                    Analyzer.Dispatcher.Dispatch("ProfilesChanged", this);
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Clipboard text is split on CRLF, and each piece is added unless it is already included.
        /// The piece after the last CRLF is added only if it is not blank. For example,
        /// "a\r\nb\r\n" adds a and b, then skips the empty remainder. Lines separated by LF alone
        /// stay one entry. The profiles are committed even if nothing was added.
        /// </summary>
        internal void PasteInclude()
        {
            if (selected != null)
            {
                IDataObject iData = Clipboard.GetDataObject();
                if (iData.GetDataPresent(DataFormats.Text))
                {
                    var inputs = (string) iData.GetData(DataFormats.Text);
                    int position = inputs.IndexOf("\r\n", StringComparison.Ordinal);
                    while (position > -1)
                    {
                        if (!selected.IsIncluded(inputs.Substring(0, position)))
                            selected.Includes.Add(inputs.Substring(0, position));
                        // Removing position + 2 characters drops the piece just handled together
                        // with its CRLF.
                        inputs = inputs.Remove(0, position + 2);
                        position = inputs.IndexOf("\r\n", StringComparison.Ordinal);
                    }
                    if (inputs.Trim() != "" && !selected.IsIncluded(inputs))
                        selected.Includes.Add(inputs);
                    Analyzer.CommitProfiles();
                    Analyzer.Dispatcher.Dispatch("ProfilesChanged", this);
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Same splitting as PasteInclude, applied to the exclude list; the checks on the final
        /// piece are simply written in the other order.
        /// </summary>
        internal void PasteExclude()
        {
            if (selected != null)
            {
                IDataObject iData = Clipboard.GetDataObject();
                if (iData.GetDataPresent(DataFormats.Text))
                {
                    var inputs = (string) iData.GetData(DataFormats.Text);
                    int position = inputs.IndexOf("\r\n", StringComparison.Ordinal);
                    while (position > -1)
                    {
                        if (!selected.IsExcluded(inputs.Substring(0, position)))
                            selected.Excludes.Add(inputs.Substring(0, position));
                        inputs = inputs.Remove(0, position + 2);
                        position = inputs.IndexOf("\r\n", StringComparison.Ordinal);
                    }
                    if (!selected.IsExcluded(inputs) && inputs.Trim() != "")
                        selected.Excludes.Add(inputs);
                    Analyzer.CommitProfiles();
                    Analyzer.Dispatcher.Dispatch("ProfilesChanged", this);
                    Refresh();
                }
            }
        }

        internal void CopyInclude()
        {

            if (profileForm.includesView.Selected.Count > 0)
            {
                string content = "";
                // Entries are joined in the order GetIndexes returns them, one per line with
                // Environment.NewLine, which PasteInclude splits again when that is CRLF.
                ArrayList selection = new ArrayList(profileForm.includesView.Selected.GetIndexes());
                for (int i = 0; i < selection.Count; i++)
                {
                    content
                        += selected.Includes[(int) selection[i]] + Environment.NewLine;
                }
                Clipboard.SetText(content);
                MessageBox.Show(profileForm, "Items have been copied to clipboard.", "Copied", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        internal void CopyExclude()
        {
            if (profileForm.excludesView.Selected.Count > 0)
            {
                string content = "";
                // Same as CopyInclude, applied to the exclude list.
                ArrayList selection = new ArrayList(profileForm.excludesView.Selected.GetIndexes());
                for (int i = 0; i < selection.Count; i++)
                {
                    content
                        += selected.Excludes[(int) selection[i]] + Environment.NewLine;
                }
                Clipboard.SetText(content);
                MessageBox.Show(profileForm, "Items have been copied to clipboard.", "Copied", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #endregion

        #region Clude view events

        private void includesView_NeedData(object sender, ViewNeedDataEventArgs e)
        {
            ((SyviNia.Controls.View) sender).Stripe(e, Colors.Stripe);
            // The row is striped first; its text is set only when a profile is selected and the
            // index is valid for its include list.
            if (selected != null && selected.Includes.Valid(e.Index))
                e.Item[0] = selected.Includes[e.Index];
        }

        private void excludesView_NeedData(object sender, ViewNeedDataEventArgs e)
        {
            ((SyviNia.Controls.View) sender).Stripe(e, Colors.Stripe);
            // Same as includesView_NeedData, applied to the exclude list.
            if (selected != null && selected.Excludes.Valid(e.Index))
                e.Item[0] = selected.Excludes[e.Index];
        }

        private void includesView_ColumnClicked(object sender, ViewColumnClickedEventArgs e)
        {
            if (selected == null) return;
            // A direction of 1 calls Sort(), and any other direction calls Sort(true). Nothing
            // refreshes or commits here.
            if (e.SortDirection == 1)
                selected.Includes.Sort();
            else
                selected.Includes.Sort(true);
        }

        private void excludesView_ColumnClicked(object sender, ViewColumnClickedEventArgs e)
        {
            if (selected == null) return;
            // Same rule as the include column, applied to the exclude list.
            if (e.SortDirection == 1)
                selected.Excludes.Sort();
            else
                selected.Excludes.Sort(true);
        }

        private void cludesView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
        {
            Refresh();
        }

        #endregion

        #region Comparer

        /// <summary>
        /// Orders profiles for Analyzer.Profiles.Sort by one column, with the sign of each result
        /// set by the direction.
        /// </summary>
        private class ProfileComparer : IComparer
        {
            /// <summary>
            /// The defaults, column 0 and direction 1, make the parameterless comparer sort by name
            /// in ascending order.
            /// </summary>
            private int direction = 1;
            private int column;

            public ProfileComparer()
            {
            }

            public ProfileComparer(int column, int direction)
            {
                this.column = column;
                this.direction = direction;
            }

            #region IComparer Members

            /// <summary>
            /// Non-Profile arguments and unknown columns compare as equal. Comparer.Default
            /// compares the names using the current culture. With names "A" and "B", the result is
            /// negative; a direction of -1 flips it to positive, so B sorts first.
            /// </summary>
            public int Compare(object x, object y)
            {
                if (!(x is Profile) || !(y is Profile))
                    return 0;

                switch (column)
                {
                    case 0:
                        return Comparer.Default.Compare(((Profile) x).Name, ((Profile) y).Name)*direction;
                    case 1:
                        return Comparer.Default.Compare(((Profile) x).Includes.Count, ((Profile) y).Includes.Count)*direction;
                    case 2:
                        return Comparer.Default.Compare(((Profile) x).Excludes.Count, ((Profile) y).Excludes.Count)*direction;
                    default:
                        return 0;
                }
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Entering the module selects the first profile when there are profiles but none is
        /// selected.
        /// </summary>
        public override void Enter(Control host)
        {
            base.Enter(host);
            Trace.WriteLine("Profiles dock entered.");
            if (profileForm.profileView.SelectedIndex == -1 && profileForm.profileView.Count > 0)
                profileForm.profileView.SelectedIndex = 0;
        }
    }
}
