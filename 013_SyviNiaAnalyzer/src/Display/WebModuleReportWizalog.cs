/*
 * Collects the settings for publishing a report to a web module across wizard pages (storages,
 * template, publish target, split and permit, filters, notification) and stores them in a
 * WebModulePublishReportSettings object. Restore loads taskSettings and the storage list into the
 * page controls, and Commit writes the controls back. TaskSettings, Storages and IsTask must
 * therefore be set before the wizard runs. ValidatePage gates each page move, while OnValidate
 * checks the whole form and gathers every message. The selected template decides a schema, which
 * UpdateSchema pushes into the filter and split frames. Storage changes flow to the template frame
 * on validation or when leaving the storages page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Reports;
using SyviNia.Analyzer.Classes;
using SyviNia.Database;
using static SyviNia.Common.Organization;

namespace SyviNia.Analyzer.Display
{
    public partial class WebModuleReportWizalog : Wizalog
    {
        public WebModuleReportWizalog()
        {
            InitializeComponent();

            // Listens for "ReportSelectionUpdated" on the dispatcher so the title follows the
            // template selection.
            Analyzer.Dispatcher.Listen("ReportSelectionUpdated", new DispatcherDelegate((object sender, object data) => { UpdateDocumentTitle(); }));
        }

        /// <summary>
        /// Overwrites any typed title with the selected template's display name, or with an empty
        /// string when no template is selected.
        /// </summary>
        void UpdateDocumentTitle()
        {
            // Autogenerate document title
            if (titleBox != null)
                titleBox.Text = (selectTemplateFrame.SelectedTemplate != null) ? selectTemplateFrame.SelectedTemplate.DisplayName : "";
        }

        /// <summary>
        /// Locations offered in the storage frame. RestoreStorages fills it only while it is empty,
        /// and Restore throws if it is null.
        /// </summary>
        TaskStorages storages = new TaskStorages();

        public TaskStorages Storages
        {
            get { return storages; }
            set { storages = value; }
        }

        /// <summary>
        /// Read by Restore and the filters-page handler and written by Commit, none of which check
        /// it for null.
        /// </summary>
        WebModulePublishReportSettings taskSettings;

        public WebModulePublishReportSettings TaskSettings
        {
            get { return taskSettings; }
            set { taskSettings = value; }
        }

        /// <summary>
        /// The schema last pushed to the frames; UpdateSchema compares against it so the filter is
        /// only reset when the schema really changes.
        /// </summary>
        Type schema;

        protected override WizalogPageStatus ValidatePage(WizalogPage page)
        {
            if (page == templatePage)
            {
                if (selectTemplateFrame.SelectedTemplate == null)
                    return WizalogPageStatus.Invalid;

                // Recomputes the schema each time the template page passes, so the filter and
                // split frames match the chosen template.
                UpdateSchema();
            }
            else if (page == storagesPage)
            {
                if (selectStorageFrame.SelectedLocations.Length == 0)
                    return WizalogPageStatus.Invalid;

                // Compares by reference; the template frame is re-fed only when the storage frame
                // returns a different array object.
                if (selectTemplateFrame.TStorages != selectStorageFrame.SelectedStorages)
                {
                    selectTemplateFrame.TStorages = selectStorageFrame.SelectedStorages;

                    // An empty but non-null selection clears the template, while a null selection
                    // leaves it as it is.
                    if (selectStorageFrame.SelectedStorages != null
                        && selectStorageFrame.SelectedStorages.Length == 0)
                        selectTemplateFrame.SelectedTemplate = null;

                    UpdateSchema();
                }
            }
            else if (page == publishPage)
            {
                if (titleBox.Text == "")
                    return WizalogPageStatus.Invalid;
         
                if (selectWebModuleFrame.SelectedWebModules.Length == 0)
                    return WizalogPageStatus.Invalid;

                // Trimming makes a tag of only spaces count as missing.
                if(collationBox.Checked && collationTagBox.Text.Trim() == "")
                    return WizalogPageStatus.Invalid;
            }
            else if (page == splitPermitPage)
            {
                if (newPublishSpecificsFrame.WhatsTheSelectedMode() == PublishMode.Custom && !newPublishSpecificsFrame.IsCustomExpressionValid())
                {
                    return WizalogPageStatus.Invalid;
                }

                // A level of -1 means no group has been picked in per-group mode.
                if (newPublishSpecificsFrame.WhatsTheSelectedMode() == PublishMode.PerGroup && newPublishSpecificsFrame.WhatLevel() == -1)
                {
                    return WizalogPageStatus.Invalid;
                }
            }

            return base.ValidatePage(page);
        }

        /// <summary>
        /// Appends a message for each problem found instead of stopping at the first one.
        /// </summary>
        protected override void OnValidate(ValidateEventArgs e)
        {
            base.OnValidate(e);

            if (titleBox.Text == "")
            {
                // A blank title with a template selected is filled from the template's DisplayName
                // and raises no error. A blank title without a template adds both the title
                // message and the template message below.
                if (selectTemplateFrame.SelectedTemplate == null)
                    e.Append("You must provide a report title");
                else
                    titleBox.Text = selectTemplateFrame.SelectedTemplate.DisplayName;
            }

            if (selectTemplateFrame.SelectedTemplate == null)
                e.Append("You must select a template");

            if (selectStorageFrame.SelectedLocations.Length == 0)
                e.Append("You must select a storage");

            if (selectWebModuleFrame.SelectedWebModules.Length == 0)
                e.Append("You must select a web module to publish to");

            if(collationBox.Checked && collationTagBox.Text.Trim() == "")
                e.Append("You must provide a collation tag for your report");

            if (newPublishSpecificsFrame.WhatsTheSelectedMode() == PublishMode.PerGroup)
            {
                if (newPublishSpecificsFrame.WhatLevel() == -1)
                {
                    e.Append("You must select a group on the Split and Permit page");
                }

                if (!newPublishSpecificsFrame.ValidateGroup())
                {
                    e.Append(string.Format("The selected Organizational Grouping, {0}, on the Split and Permit page does not have any associated alias group information.", newPublishSpecificsFrame.SelectedGroup()));
                }
            }

            if (newPublishSpecificsFrame.WhatsTheSelectedMode() == PublishMode.PerManager)
            {
                bool foundManager = false;
                // Scans every user without breaking early; one user with subordinates is enough to
                // allow per-manager separation.
                foreach (Person eachPerson in Analyzer.Organization.Users)
                {
                    if (eachPerson.HasSubordinates())
                        foundManager = true;
                }
                if (!foundManager)
                    e.Append("No Managers were found in your Organizational structure; please select a new separation type on the Split and Permit page.");
            }

            if(newPublishSpecificsFrame.WhatsTheSelectedMode() == PublishMode.Custom && !newPublishSpecificsFrame.IsCustomExpressionValid() )
            {
                e.Append("The custom expression set on Split and Permit page is invalid.");
            }
        }
		
        /// <summary>
        /// Runs only when the list is empty, so an existing list is never extended. Without a
        /// schema, each storage holding at least one item is added. With a schema, a storage is
        /// added once as soon as any of its tables for that schema has records. The parameter hides
        /// the schema field.
        /// </summary>
        public void RestoreStorages(Type schema)
        {
            if (storages.Count == 0)
            {
                if (schema == null)
                {
                    foreach (Storage storage in Analyzer.Storages)
                    {
                        if (storage.GetItemCount() > 0)
                            storages.Add(storage.Location);
                    }
                }
                else
                {
                    foreach (Storage storage in Analyzer.Storages)
                    {
						Table[] tables = storage.GetTables(schema);
						if (tables.Length > 0)
						{
							for (int i = 0; i < tables.Length; i++)
							{
								if (tables[i].Records > 0)
								{
									storages.Add(storage.Location);
									break;
								}
							}
						}
                    }
                }
            }
        }
		
        /// <summary>
        /// Set through the write-only IsTask property. It decides whether the storage spy bar shows
        /// and whether saved storages are merged into the list.
        /// </summary>
        bool isTask;

        protected override void Restore()
        {
            base.Restore();

            titleBox.Text = taskSettings.Title;

            selectWebModuleFrame.SelectedWebModules = taskSettings.Servers;

            if (storages == null)
                throw new InvalidOperationException("Storages have not been assigned");

            storageSpyBar.Visible = isTask;

            if (!storageSpyBar.Visible)
            {
                selectStorageFrame.Dock = DockStyle.Fill;
            }

            // In task mode, saved locations missing from the list are appended so they can be
            // shown as selected.
            if (isTask && taskSettings.Storages.Count > 0)
            {
                foreach (string eachStorage in taskSettings.Storages)
                {
                    if (!(storages.Contains(eachStorage)))
                        storages.Add(eachStorage);
                }
            }

            selectStorageFrame.IsTask = isTask;
            selectStorageFrame.Storages = storages;
            // The storage list is set before the selection so that the saved locations can be
            // matched against it.
            selectStorageFrame.SelectedLocations = taskSettings.Storages.ToArray();

			// When not run as a task, a saved template with no saved storages falls back to the
			// first storage, when there is one.
			if (!isTask && selectStorageFrame.SelectedLocations.Length == 0 && taskSettings.Template != null && storages.Count > 0)
                selectStorageFrame.SelectedLocations = new String[] { storages[0] };

            // The template frame gets its storages before its template, so the saved template is
            // chosen from the right set.
            selectTemplateFrame.TStorages = selectStorageFrame.SelectedStorages;
            selectTemplateFrame.SelectedTemplate = taskSettings.Template;

            // UpdateSchema may reset the filter to an empty definition, so the saved filter is
            // applied after it.
            UpdateSchema();

            filterFrame.Filter = taskSettings.Filter;
            filterFrame.Restore();

            newPublishSpecificsFrame.Publish = taskSettings.Publish;
            newPublishSpecificsFrame.Access = taskSettings.Access;
            newPublishSpecificsFrame.Restore();

            publishStorageCheckBox.Checked = taskSettings.AlsoPublishStorage;

            // notification settings
            notifyBox.Checked = taskSettings.Notify;
            notifySubjectBox.Text = taskSettings.NotifySubject;
            notifyBodyBox.Text = taskSettings.NotifyBody;
           
            // collation settings
            if (Analyzer.Badge.Permits.Allow("Report.Collation"))
            {
                collationBox.Checked = taskSettings.MakeCollatable;
                collationTagBox.Sorted = true;
                collationTagBox.Items.Clear();
                collationTagBox.Items.AddRange(Analyzer.Collation.GetTags()); //add tags to combo box
                collationTagBox.Text = taskSettings.CollationTag;
            }
            else
            {
                collationBox.Visible = false;
                collationPanel.Visible = false;                
            }
			
            // ensure we dont leave any traces of a selected template having been restored
            // in white starting with an empty selection
            if (selectTemplateFrame.SelectedTemplate == null)
            {
                titleBox.Text = "";
            }
        }

        protected override void Commit()
        {
            base.Commit();

            taskSettings.Title = titleBox.Text;
            taskSettings.Template = selectTemplateFrame.SelectedTemplate;
            // Cleared first so that deselected storages do not remain in the settings.
            taskSettings.Storages.Clear();
            taskSettings.Storages.AddRange(selectStorageFrame.SelectedLocations);

            // The frame commits its edits before its Filter is read.
            filterFrame.Commit();
            taskSettings.Filter = filterFrame.Filter;
            filterFrame.Filter = taskSettings.Filter;

            taskSettings.Servers = selectWebModuleFrame.SelectedWebModules;

            newPublishSpecificsFrame.Commit();

            taskSettings.AlsoPublishStorage = publishStorageCheckBox.Checked;

            taskSettings.Notify = notifyBox.Checked;
            taskSettings.NotifySubject = notifySubjectBox.Text;
            taskSettings.NotifyBody = notifyBodyBox.Text;

            //set collation settings (if allowed)
            if (Analyzer.Badge.Permits.Allow("Report.Collation"))
            {
                taskSettings.MakeCollatable = collationBox.Checked;
                taskSettings.CollationTag = collationTagBox.Text;
            }
            else
            {
                taskSettings.MakeCollatable = false;
                taskSettings.CollationTag = "";
            }
        }

        /// <summary>
        /// Because the second test is an else-if, a move straight from the storages page to the
        /// filters page runs only the storage branch.
        /// </summary>
        private void pageManager_DisplayPageChanging(object sender, WizalogPageManagerDisplayPageChangingEventArgs e)
        {
            if (e.ToPage == splitPermitPage.Index)
            {
                // Refreshes the split frame's state each time that page is entered.
                newPublishSpecificsFrame.UpdateFlowState();
            }

            if ((e.FromPage == storagesPage.Index))
            {
                if (selectTemplateFrame.TStorages != selectStorageFrame.SelectedStorages)
                {
                    selectTemplateFrame.TStorages = selectStorageFrame.SelectedStorages;

                    if (selectStorageFrame.SelectedStorages != null && selectStorageFrame.SelectedStorages.Length == 0)
                    {
                        // Unlike ValidatePage, this path also blanks the title when the template
                        // is cleared.
                        selectTemplateFrame.SelectedTemplate = null;

                        // ensure we dont leave any traces of a selected template having been restored
                        // in white starting with an empty selection
                        titleBox.Text = "";
                    }

                    UpdateSchema();
                }
            }
            else if (e.ToPage == filtersPage.Index)
            {
                // Shows the filter from taskSettings each time the filters page is entered.
                filterFrame.Filter = taskSettings.Filter;
            }
        }

        /// <summary>
        /// The schema comes from the selected template; with no template, or a template object that
        /// is not an SyviNia.Common.Template, it is null.
        /// </summary>
        void UpdateSchema()
        {
            // For example, a selected template whose lookup gives a Template with schema S yields
            // S. No template, or a lookup of another type, yields null.
            Type newSchema = (selectTemplateFrame.SelectedTemplate == null) ? null :
                ((GlobalObject.GetTemplate(selectTemplateFrame.SelectedTemplate) is SyviNia.Common.Template _template) ? _template.Schema : null);
           
            if (schema != newSchema)
            {
                schema = newSchema;

                // On a schema change, the filter frame gets the new schema and an empty
                // FilterDefinition, so switching templates discards unsaved filter edits. The
                // split frame is also told the new schema.
                filterFrame.Schema = schema;
                filterFrame.Filter = new FilterDefinition();
                filterFrame.Restore();
                newPublishSpecificsFrame.PublishReports(schema);

            }
        }

        void emailOptionsButton_Click(object sender, EventArgs e)
        {
            // Opens the options dialog on its "emailTab" page.
            OptionsDialog optionsForm = new OptionsDialog("emailTab");
            optionsForm.Execute();
        }

        void notifyBox_CheckedChanged(object sender, EventArgs e)
        {
            // The notify panel starts disabled in the designer and follows this box from then on.
            notifyPanel.Enabled = notifyBox.Checked;
        }

        /// <summary>
        /// Write-only; it must be set before Restore, which reads the field.
        /// </summary>
        public bool IsTask
        {
            set { isTask = value; }
        }

        private void collationBox_CheckedChanged(object sender, EventArgs e)
        {
            // The collation panel starts disabled and follows the checkbox, just as the notify
            // panel does.
            collationPanel.Enabled = collationBox.Checked;                 
        }
    }
}
