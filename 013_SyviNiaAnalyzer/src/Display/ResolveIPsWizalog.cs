/*
 * A wizard dialog that collects the storages, schemas, target alias and per-schema filters for
 * resolving IPs. Storage checks drive the schema list through RebuildSchemas, and schema checks
 * drive the filter tabs through RebuildFilters, so each change cascades downward. Check state is
 * kept in bool arrays that run parallel to the sorted storage list and the schema array, and the
 * CheckView controls pull text and check state from them through their NeedData and NeedCheckState
 * handlers. Restore copies the Filters dictionary into the filter frame and Commit writes back
 * only the entries for checked schemas, so Filters must be assigned before Restore runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Common.Display;

using SyviNia.Controls;
using SyviNia.Library;
using SyviNia.Loader;

using SyviNia.Analyzer.Properties;

namespace SyviNia.Analyzer.Display
{
	public class ResolveIPsWizalog : Wizalog
	{
        private TaskStorages taskStorages;
        /// <summary>
        /// One flag per entry of taskStorages, at the same index; it is replaced whenever
        /// TaskStorages is assigned or a storage is added.
        /// </summary>
        private bool[] selectedStorages;

        private Type[] schemas;
        /// <summary>
        /// One flag per entry of schemas, at the same index; RebuildSchemas replaces both arrays
        /// together.
        /// </summary>
        private bool[] selectedSchemas;

        public Alias[] aliases;
		/// <summary>
		/// Index into aliases, or -1 when no alias is chosen.
		/// </summary>
		private int selectedAlias = -1;

        private const string _DefaultName = "Resolved IPs";
        private const string _DefaultDesc = "A default alias for containing Resolved IPs.";

        /// <summary>
        /// Keyed by schema type; Restore reads it and Commit writes into it.
        /// </summary>
        private Dictionary<Type, FilterDefinition> filters;

        private System.ComponentModel.IContainer components;
        private WizalogPage storagesPage;
        private WizalogPage aliasPage;
        private CheckView schemaView;
        private ViewColumn viewColumn1;
        private WizalogPage filtersPage;
        private FiltersFrame filtersFrame;
        private CheckView storagesView;
        private ViewColumn viewColumn2;
        private CheckView aliasView;
        private ViewColumn viewColumn3;
        private System.Windows.Forms.Panel storagePanel;
        private SyviNia.Controls.SpyBar storageSpyBar;
        private System.Windows.Forms.ToolStripButton addToolStripButton;
	
		public ResolveIPsWizalog()
		{
			InitializeComponent();
			
			if (Icons.Toolbar != null)
			{
				storagesView.Images = Icons.Toolbar.ImageList;
				aliasView.Images = Icons.Toolbar.ImageList;
			}
        
			schemaView.Images = Analyzer.SummaryIcons.ImageList;

			// Build list :-

			AllAliases();
            // The setter sorts the list, clears all storage checks and rebuilds schemas and
            // filters, so it must run after InitializeComponent has created the views and the
            // filter frame.
            TaskStorages = new TaskStorages(Analyzer.Storages.ToArray());
		}

        public TaskStorages TaskStorages
        {
            get
            {
                return this.taskStorages;
            }
            set
            {
                this.taskStorages = value;
                // Sorting happens before the flag array is sized, so flag indices follow sorted
                // order; the caller's collection itself is sorted, since the same reference is
                // kept.
                this.taskStorages.Sort();
                this.selectedStorages = new bool[this.taskStorages.Count];

                this.storagesView.Count = this.taskStorages.Count;

                this.RebuildSchemas();
            }
        }

        public string GetDefaultName()
		{
			return _DefaultName;
		}

        public string TargetAlias
        {
            get
            {
                // Yields an empty string when nothing is selected.
                return (this.selectedAlias > -1) ? this.aliases[this.selectedAlias].Name : "";
            }
            set
            {
                int newSelection = -1;

                // Matches names case-insensitively and takes the first hit; a name that isn't
                // found sets the selection to -1, clearing any earlier choice.
                for (int i = 0; i < this.aliases.Length; i++)
                {
                    if (string.Compare(this.aliases[i].Name, value, true) == 0)
                    {
                        newSelection = i;
                        break;
                    }
                }

                this.selectedAlias = newSelection;

                // Valid guards MakeVisible against the -1 case.
                if (this.aliasView.Valid(this.selectedAlias))
                    this.aliasView.MakeVisible(this.selectedAlias);
            }
        }

        public Dictionary<Type, FilterDefinition> Filters
        {
            get
            {
                return this.filters;
            }
            set
            {
                // The caller's dictionary is kept by reference, so Commit writes its results
                // straight into it.
                this.filters = value;
                this.RebuildFilters();
            }
        }

        private void AllAliases()
		{
            List<Alias> newAliases = new List<Alias>();
            
            // Copies the global alias collection and sorts it case-insensitively by name, so view
            // row i is aliases[i].
            for (int i = 0; i < Analyzer.Aliases.Count; i++)
                newAliases.Add(Analyzer.Aliases[i]);
            
            this.aliases = newAliases.ToArray();
            
            Array.Sort(aliases, delegate(Alias a, Alias b) 
            { 
                return string.Compare(a.Name, b.Name, true); 
            });

            aliasView.Count = aliases.Length;
        }

        /// <summary>
        /// Finds or creates the alias named _DefaultName, adds the binding to it, then narrows the
        /// list to that one alias and selects it.
        /// </summary>
        public void DefaultAlias(AliasBinding binding)
        {
            // Locate default alias.

            Alias alias = Analyzer.Aliases.Find(_DefaultName);

            // If it doesn't exist, create it with the default name.
            
            if (alias == null)
            {
                StringAlias newAlias = new StringAlias(_DefaultName);
                
                newAlias.Description = _DefaultDesc;

                // Add any bindings to the alias.

                newAlias.Bindings.Add(binding);

                // Add the alias to the alias set.

                Analyzer.Aliases.Add(newAlias);

                // Set the alias and alias set.

                SetAliases(new Alias[] { newAlias });
                // Runs after SetAliases, so the search covers the one-element array and selects
                // index 0.
                TargetAlias = newAlias.Name;
            }
            else
            {
                alias.Bindings.Add(binding);

                // Set the alias and alias set.

                SetAliases(new Alias[] { alias });
                TargetAlias = alias.Name;
            }
        }

        /// <summary>
        /// Replaces the alias list and then removes whatever page is currently first; pages are
        /// added as storages, alias, filters, so the first call drops the storages page and each
        /// later call removes one more page.
        /// </summary>
        public void SetAliases(Alias[] newAliases)
        {
            aliases = newAliases;

            // Sort aliases by name.
            
            if (aliases.Length > 1)
            {
                Array.Sort(aliases, delegate(Alias a, Alias b)
                {
                    return String.Compare(a.Name, b.Name, true);
                });
            }
            
            // Update listview.
            
            aliasView.Count = aliases.Length;

            // Remove first page because we don't need it
            
            pageManager.RemovePage(0);
        }

        public string[] SelectedLocations
        {
            get
            {
                // Results come out in sorted storage order.
                List<string> selectedLocations = new List<string>();

                if (this.taskStorages != null)
                {
                    for (int i = 0; i < this.taskStorages.Count; i++)
                    {
                        if (this.selectedStorages[i])
                            selectedLocations.Add(this.taskStorages[i]);
                    }
                }

                return selectedLocations.ToArray();
            }
            set
            {
                // Clears every check first, so a null value unchecks all storages; paths not found
                // in the list are ignored.
                Array.Clear(this.selectedStorages, 0, this.selectedStorages.Length);

                if (value != null)
                {
                    for (int seLoop = 0; seLoop < value.Length; seLoop++)
                    {
                        int index = this.TaskStorages.IndexOf(value[seLoop]);
                        if (index != -1)
                        {
                            this.selectedStorages[index] = true;
                        }
                    }
                }
                this.RebuildSchemas();
            }
        }

        public Type[] SelectedSchemas
        {
            get
            {
                List<Type> selectedInfo = new List<Type>();

                if (this.schemas != null)
                {
                    for (int i = 0; i < this.schemas.Length; i++)
                    {
                        if (this.selectedSchemas[i])
                            selectedInfo.Add(this.schemas[i]);
                    }
                }

                return selectedInfo.ToArray();
            }
            set
            {
                // Only schemas in the current schemas array can be checked, so SelectedLocations
                // should be set first to fill that array.
                Array.Clear(this.selectedSchemas, 0, this.selectedSchemas.Length);

                if (value != null)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        int index = Array.IndexOf(this.schemas, value[i]);
                        if (index != -1)
                            this.selectedSchemas[index] = true;
                    }
                }

                this.RebuildFilters();
            }
        }

        /// <summary>
        /// The frame's settings are replaced wholesale by every entry of filters before the tabs
        /// are rebuilt.
        /// </summary>
        protected override void Restore()
        {
            base.Restore();

            filtersFrame.FilterSettings.Clear();

            foreach (Type schema in this.filters.Keys)
                filtersFrame.FilterSettings[schema] = this.filters[schema];

            filtersFrame.BuildFilterTabs();
        }

        protected override void Commit()
        {
            // The checked schemas are read before the frames commit, and only their settings are
            // copied back; entries for unchecked schemas already in filters are left untouched.
            Type[] selectedSchemas = this.SelectedSchemas;

            filtersFrame.CommitFilterFrames();

            foreach (Type schema in filtersFrame.FilterSettings.Keys)
            {
                if (Array.Exists(selectedSchemas, delegate(Type x) { return x.Equals(schema); }))
                    this.filters[schema] = (FilterDefinition)filtersFrame.FilterSettings[schema];
            }

            base.Commit();
        }
        
        /// <summary>
        /// Checks only the page being left: the storages page needs at least one storage and one
        /// schema, the alias page an index within range, and the filters page the frame's own
        /// verdict.
        /// </summary>
        protected override WizalogPageStatus ValidatePage(WizalogPage page)
        {
            if (page == storagesPage)
            {
                // Ensure sane results are selected.

                if (this.SelectedLocations.Length == 0)
                    return WizalogPageStatus.Invalid;

                if (this.SelectedSchemas.Length == 0)
                    return WizalogPageStatus.Invalid;

            }
            else if (page == aliasPage)
            {
                if (this.selectedAlias < 0 || this.selectedAlias >= this.aliases.Length)
                    return WizalogPageStatus.Invalid;
            }
            else if (page == filtersPage)
            {
                ValidateEventArgs e = new ValidateEventArgs();
                filtersFrame.OnValidate(e);

                if (!e.Valid)
                    return WizalogPageStatus.Invalid;
            }

            // All is well.

            return WizalogPageStatus.Valid;
        }

        /// <summary>
        /// Appends a message for every failing rule instead of stopping at the first, then lets the
        /// filter frame add its own.
        /// </summary>
        protected override void OnValidate(ValidateEventArgs e)
        {
            base.OnValidate(e);

            if (this.SelectedLocations.Length == 0)
                e.Append("You must select at least one storage");

            if (this.SelectedSchemas.Length == 0)
                e.Append("You must select at least one schema");

            if (this.selectedAlias < 0 || this.selectedAlias >= this.aliases.Length)
                e.Append("You must select an alias");

            filtersFrame.OnValidate(e);
        }

        /// <summary>
        /// Checks carry over by schema type. Example: old schemas [A, B, C] with B checked and new
        /// schemas [B, D] give flags [true, false]; checked schemas that are no longer offered are
        /// dropped.
        /// </summary>
        private void RebuildSchemas()
        {
            Type[] newSchemas = Analyzer.SchemasByStorages(SelectedLocations);
            bool[] newSelectedSchemas = new bool[newSchemas.Length];

            // Locate previously selected items.

            if (this.selectedSchemas != null)
            {
                for (int i = 0; i < this.selectedSchemas.Length; i++)
                {
                    if (this.selectedSchemas[i])
                    {
                        int newIndex = Array.IndexOf(newSchemas, this.schemas[i]);

                        if (newIndex != -1)
                            newSelectedSchemas[newIndex] = true;
                    }
                }
            }

            // Update our data.

            this.schemas = newSchemas;
            this.selectedSchemas = newSelectedSchemas;

            // Update view.

            this.schemaView.Count = this.schemas.Length;


            this.RebuildFilters();
        }

        /// <summary>
        /// The filter frame gets tabs only for checked schemas.
        /// </summary>
        private void RebuildFilters()
        {
            filtersFrame.Schemas = this.SelectedSchemas;
            filtersFrame.BuildFilterTabs();
        }

        #region Storages tab

        private void storagesView_NeedData(object sender, ViewNeedDataEventArgs e)
        {
            // Shows just the file name of the full storage path.
            e.Item[0] = Path.GetFileName(this.taskStorages[e.Index]);
            e.Item.Image = Icons.Toolbar["Storage"];
        }

        private void storagesView_NeedCheckState(object sender, NeedCheckStateEventArgs e)
        {
            e.State = this.selectedStorages[e.Index];
        }

        private void storagesView_StateClicked(object sender, Controls.ViewStateClickedEventArgs e)
        {
            // Toggling a storage can remove schemas, which also drops their checks and filter
            // tabs.
            this.selectedStorages[e.ItemIndex] = !this.selectedStorages[e.ItemIndex];
            this.RebuildSchemas();
        }

        private void schemaView_NeedData(object sender, ViewNeedDataEventArgs e)
        {
            e.Item[0] = Info.GetSchemaName(this.schemas[e.Index]);
            e.Item.Image = Analyzer.SummaryIcons[Info.GetSchemaImage(this.schemas[e.Index])];
        }

        private void schemaView_NeedCheckState(object sender, NeedCheckStateEventArgs e)
        {
            e.State = this.selectedSchemas[e.Index];
        }

        private void schemaView_StateClicked(object sender, Controls.ViewStateClickedEventArgs e)
        {
            this.selectedSchemas[e.ItemIndex] = !this.selectedSchemas[e.ItemIndex];

            // Update corresponding filters.

            this.RebuildFilters();
        }

        #endregion

        #region Aliases tab

        private void aliasView_NeedData(object sender, ViewNeedDataEventArgs e)
        {
            e.Item.Image = Icons.Toolbar["ModuleAliases"];
            e.Item[0] = this.aliases[e.Index].Name;
            e.Item.Preview = this.aliases[e.Index].Description;
        }

        private void aliasView_NeedCheckState(object sender, NeedCheckStateEventArgs e)
        {
            // Radio behaviour: only the selected index reports as checked.
            e.State = e.Index == this.selectedAlias;
        }

        private void aliasView_StateClicked(object sender, Controls.ViewStateClickedEventArgs e)
        {
            // A click always selects the clicked row; clicking it again keeps it selected.
            this.selectedAlias = e.ItemIndex;
        }

		#endregion
	
		/// <summary>
		/// Asks for a new storage location, builds its path under the Storages folder with "?d "
		/// prepended when DatePrefix is set, adds it to the sorted list unless already present, and
		/// checks it.
		/// </summary>
		private void addToolStripButton_Click(object sender, EventArgs e)
		{
			CreateStorageLocation statLoc = new CreateStorageLocation(true);
			
			if (statLoc.Execute())
			{
                string destPath = statLoc.DatePrefix ? "?d " + statLoc.StorageName : statLoc.StorageName;
                
                destPath = Path.Combine(Analyzer.Paths["Storages"], destPath);
				
				if (!string.IsNullOrEmpty(destPath))
				{
				    if (!this.taskStorages.Contains(destPath))
				    {
				        this.taskStorages.Add(destPath);
				        this.taskStorages.Sort();
				    }
				    
				    // If the list grew, a false flag is inserted at the new index so existing
				    // flags keep matching their storages. Example: storages [a, c] with flags [T,
				    // F]; adding b gives [a, b, c], inserting gives [T, F, F], and checking index
				    // 1 gives [T, T, F].
				    List<bool> newList = new List<bool>(this.selectedStorages);
				    int destIndex = this.taskStorages.IndexOf(destPath);
				    
				    if (newList.Count < this.taskStorages.Count)
				        newList.Insert(destIndex, false);
				    
				    newList[destIndex] = true;
				    
				    this.selectedStorages = newList.ToArray();

                    this.storagesView.Count = this.taskStorages.Count;

                    // Update storage list.
                    
				    List<string> newSel = new List<string>();
				
				    // Assigning SelectedLocations clears and re-marks the same flags and then
				    // rebuilds the schemas and filters for the new selection.
				    for (int i = 0; i < this.selectedStorages.Length; i++)
				    {
				        if (this.selectedStorages[i])
				            newSel.Add(this.taskStorages[i]);
				    }
				
				    this.SelectedLocations = newSel.ToArray();
				}
			}
		}
		
        /// <summary>
        /// Write-only; true shows the toolbar holding the Add button and sets a border, while false
        /// hides the toolbar but leaves the border as it was.
        /// </summary>
        public bool IsTask
        {
            set
            {
                this.storageSpyBar.Visible = value;

                if (value)
                    this.storagePanel.BorderStyle = BorderStyle.FixedSingle;
            }
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components holds the designer-created parts and is disposed only when disposing
                // managed resources.
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Drawing.StringFormat columnStringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat columnStringFormat2 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat columnStringFormat3 = new System.Drawing.StringFormat();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResolveIPsWizalog));
            this.storagesPage = new SyviNia.Common.Display.WizalogPage();
            this.storagePanel = new System.Windows.Forms.Panel();
            this.storagesView = new SyviNia.Controls.CheckView();
            this.viewColumn2 = new SyviNia.Controls.ViewColumn();
            this.storageSpyBar = new SyviNia.Controls.SpyBar();
            this.addToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.schemaView = new SyviNia.Controls.CheckView();
            this.viewColumn1 = new SyviNia.Controls.ViewColumn();
            this.aliasPage = new SyviNia.Common.Display.WizalogPage();
            this.aliasView = new SyviNia.Controls.CheckView();
            this.viewColumn3 = new SyviNia.Controls.ViewColumn();
            this.filtersPage = new SyviNia.Common.Display.WizalogPage();
            this.filtersFrame = new SyviNia.Analyzer.Display.FiltersFrame();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.storagesPage.SuspendLayout();
            this.storagePanel.SuspendLayout();
            this.storageSpyBar.SuspendLayout();
            this.aliasPage.SuspendLayout();
            this.filtersPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageManager
            // 
            this.pageManager.DisplayPage = 1;
            this.pageManager.Pages.Add(this.storagesPage);
            this.pageManager.Pages.Add(this.aliasPage);
            this.pageManager.Pages.Add(this.filtersPage);
            // 
            // storagesPage
            // 
            this.storagesPage.Controls.Add(this.storagePanel);
            this.storagesPage.Controls.Add(this.schemaView);
            this.storagesPage.Description = "Select the storages and schemas to resolve addresses for";
            this.storagesPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.storagesPage.HelpTopic = null;
            this.storagesPage.Indent = 0;
            this.storagesPage.Location = new System.Drawing.Point(0, 0);
            this.storagesPage.Manager = this.pageManager;
            this.storagesPage.Name = "storagesPage";
            this.storagesPage.Size = new System.Drawing.Size(392, 293);
            this.storagesPage.TabIndex = 0;
            this.storagesPage.Text = "Storages";
            this.storagesPage.Title = "Storages";
            // 
            // storagePanel
            // 
            this.storagePanel.Controls.Add(this.storagesView);
            this.storagePanel.Controls.Add(this.storageSpyBar);
            this.storagePanel.Location = new System.Drawing.Point(8, 8);
            this.storagePanel.Name = "storagePanel";
            this.storagePanel.Size = new System.Drawing.Size(376, 163);
            this.storagePanel.TabIndex = 3;
            // 
            // storagesView
            // 
            this.storagesView.BackColor = System.Drawing.SystemColors.Window;
            this.storagesView.Columns.Add(this.viewColumn2);
            this.storagesView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.storagesView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.storagesView.Location = new System.Drawing.Point(0, 0);
            this.storagesView.Name = "storagesView";
            this.storagesView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.storagesView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.storagesView.SelectedIndex = -1;
            this.storagesView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.storagesView.ShowFooter = false;
            this.storagesView.Size = new System.Drawing.Size(376, 163);
            this.storagesView.TabIndex = 2;
            this.storagesView.StateClicked += new SyviNia.Controls.ViewStateClickedEventHandler(this.storagesView_StateClicked);
            this.storagesView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.storagesView_NeedData);
            this.storagesView.NeedCheckState += new SyviNia.Controls.NeedCheckStateEventHandler(this.storagesView_NeedCheckState);
            // 
            // viewColumn2
            // 
            this.viewColumn2.FillWidth = true;
            this.viewColumn2.ID = "Storage";
            this.viewColumn2.Text = "Storage";
            columnStringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            columnStringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            columnStringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            columnStringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            columnStringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn2.TextFormat = columnStringFormat1;
            this.viewColumn2.Width = 373;
            // 
            // storageSpyBar
            // 
            this.storageSpyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.storageSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripButton});
            this.storageSpyBar.Location = new System.Drawing.Point(0, 0);
            this.storageSpyBar.Name = "storageSpyBar";
            this.storageSpyBar.Size = new System.Drawing.Size(374, 25);
            this.storageSpyBar.TabIndex = 3;
            this.storageSpyBar.Text = "spyBar1";
            this.storageSpyBar.Visible = false;
            // 
            // addToolStripButton
            // 
            this.addToolStripButton.Image = global::SyviNia.Analyzer.Properties.Resources.Storage;
            this.addToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addToolStripButton.Name = "addToolStripButton";
            this.addToolStripButton.Size = new System.Drawing.Size(49, 22);
            this.addToolStripButton.Text = "Add";
            this.addToolStripButton.Click += new System.EventHandler(this.addToolStripButton_Click);
            // 
            // schemaView
            // 
            this.schemaView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.schemaView.BackColor = System.Drawing.SystemColors.Window;
            this.schemaView.Columns.Add(this.viewColumn1);
            this.schemaView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.schemaView.Location = new System.Drawing.Point(8, 179);
            this.schemaView.Name = "schemaView";
            this.schemaView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.schemaView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.schemaView.SelectedIndex = -1;
            this.schemaView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.schemaView.ShowFooter = false;
            this.schemaView.ShowHeader = false;
            this.schemaView.Size = new System.Drawing.Size(376, 104);
            this.schemaView.TabIndex = 1;
            this.schemaView.StateClicked += new SyviNia.Controls.ViewStateClickedEventHandler(this.schemaView_StateClicked);
            this.schemaView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.schemaView_NeedData);
            this.schemaView.NeedCheckState += new SyviNia.Controls.NeedCheckStateEventHandler(this.schemaView_NeedCheckState);
            // 
            // viewColumn1
            // 
            this.viewColumn1.FillWidth = true;
            this.viewColumn1.ID = "Schema";
            this.viewColumn1.Text = "Schema";
            columnStringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            columnStringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            columnStringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            columnStringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            columnStringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn1.TextFormat = columnStringFormat2;
            this.viewColumn1.Width = 373;
            // 
            // aliasPage
            // 
            this.aliasPage.Controls.Add(this.aliasView);
            this.aliasPage.Description = "Select the alias to resolve addresses to";
            this.aliasPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aliasPage.HelpTopic = null;
            this.aliasPage.Indent = 0;
            this.aliasPage.Location = new System.Drawing.Point(0, 0);
            this.aliasPage.Manager = this.pageManager;
            this.aliasPage.Name = "aliasPage";
            this.aliasPage.Size = new System.Drawing.Size(392, 293);
            this.aliasPage.TabIndex = 0;
            this.aliasPage.Text = "Alias";
            this.aliasPage.Title = "Alias";
            // 
            // aliasView
            // 
            this.aliasView.AllowSelection = false;
            this.aliasView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.aliasView.BackColor = System.Drawing.SystemColors.Window;
            this.aliasView.Columns.Add(this.viewColumn3);
            this.aliasView.IsRadio = true;
            this.aliasView.ItemHeight = 34;
            this.aliasView.ItemHeightMax = 34;
            this.aliasView.ItemHeightMin = 34;
            this.aliasView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.aliasView.Location = new System.Drawing.Point(8, 8);
            this.aliasView.Name = "aliasView";
            this.aliasView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.aliasView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.aliasView.SelectedIndex = -1;
            this.aliasView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.aliasView.ShowFocusedItem = false;
            this.aliasView.ShowFooter = false;
            this.aliasView.ShowHeader = false;
            this.aliasView.ShowPreview = true;
            this.aliasView.Size = new System.Drawing.Size(376, 275);
            this.aliasView.TabIndex = 4;
            this.aliasView.StateClicked += new SyviNia.Controls.ViewStateClickedEventHandler(this.aliasView_StateClicked);
            this.aliasView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.aliasView_NeedData);
            this.aliasView.NeedCheckState += new SyviNia.Controls.NeedCheckStateEventHandler(this.aliasView_NeedCheckState);
            // 
            // viewColumn3
            // 
            this.viewColumn3.FillWidth = true;
            this.viewColumn3.ID = "Alias";
            this.viewColumn3.Text = "Alias";
            columnStringFormat3.Alignment = System.Drawing.StringAlignment.Near;
            columnStringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            columnStringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            columnStringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
            columnStringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn3.TextFormat = columnStringFormat3;
            this.viewColumn3.Width = 373;
            // 
            // filtersPage
            // 
            this.filtersPage.Controls.Add(this.filtersFrame);
            this.filtersPage.Description = "Specify how to filter data before resolving addresses";
            this.filtersPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filtersPage.HelpTopic = null;
            this.filtersPage.Indent = 0;
            this.filtersPage.Location = new System.Drawing.Point(0, 0);
            this.filtersPage.Manager = this.pageManager;
            this.filtersPage.Name = "filtersPage";
            this.filtersPage.Size = new System.Drawing.Size(392, 290);
            this.filtersPage.TabIndex = 0;
            this.filtersPage.Text = "Filters";
            this.filtersPage.Title = "Filters";
            // 
            // filtersFrame
            // 
            this.filtersFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.filtersFrame.BackColor = System.Drawing.Color.Transparent;
            this.filtersFrame.FilterSettings = ((System.Collections.Hashtable)(resources.GetObject("filtersFrame.FilterSettings")));
            this.filtersFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.filtersFrame.Location = new System.Drawing.Point(8, 8);
            this.filtersFrame.Name = "filtersFrame";
            this.filtersFrame.Schemas = null;
            this.filtersFrame.Size = new System.Drawing.Size(376, 272);
            this.filtersFrame.TabIndex = 0;
            // 
            // ResolveIPsWizalog
            // 
            this.ClientSize = new System.Drawing.Size(554, 390);
            this.Name = "ResolveIPsWizalog";
            this.Text = "Resolve IPs";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.storagesPage.ResumeLayout(false);
            this.storagePanel.ResumeLayout(false);
            this.storagePanel.PerformLayout();
            this.storageSpyBar.ResumeLayout(false);
            this.storageSpyBar.PerformLayout();
            this.aliasPage.ResumeLayout(false);
            this.filtersPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
	}
}
