/*
 * Keeps an editable list of qualified organization paths, both groups and persons, and shows it in
 * a one-column view with Add, Remove and Clear toolbar buttons. The string list is the only state.
 * Every change to it is followed by RefreshView, which resizes the view, and then by
 * OnSelectionChanged, which tells the host. Rows are filled lazily by entitiesView_NeedData, which
 * resolves each path through Analyzer.Organization.ByQualified when the row is drawn. Adding goes
 * through BuildEntities, which turns the stored paths into entities for the browse dialog and may
 * first offer to drop paths that no longer resolve.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using SyviNia.Common;
using static SyviNia.Common.Organization;
using SyviNia.Common.Display;
using SyviNia.Library;
using SyviNia.Controls;
using SyviNia.Database;
using SyviNia.Analyzer.Properties;
using SyviNia.Loader;
using SyviNia.Reports;

using Group = SyviNia.Common.Organization.Group;
using ContextMenu=System.Windows.Forms.ContextMenu;

namespace SyviNia.Analyzer.Display
{
	public class OrganizationSelectEntityListFrame : Frame
	{
        /// <summary>
        /// Handed to the browse dialog opened by Add; nothing else in this class reads it.
        /// </summary>
        private OrganizationBrowseFlags flags = OrganizationBrowseFlags.Normal;

		private System.ComponentModel.IContainer components;
		private BorderPanel borderPanel2;
		private SyviNia.Controls.View entitiesView;
		private ViewColumn viewColumn4;
		private SpyBar spyBar1;
		private ToolStripButton addButton;
		private ToolStripButton removeButton;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton clearButton;

        /// <summary>
        /// The organizational entities
        /// </summary>
        private System.Collections.Generic.List<string> entities = new System.Collections.Generic.List<string>();

        /// <summary>
		/// Default constructor.
		/// </summary>
		public OrganizationSelectEntityListFrame()
		{
			InitializeComponent();

            // The shared toolbar icons can be absent, so the view only gets their image list when
            // they exist.
            if (SyviNia.Common.Icons.Toolbar != null)
                entitiesView.Images = SyviNia.Common.Icons.Toolbar.ImageList;
        }

        /// <summary>
        /// Obtain or set the type of subitems shown when browsing through the organization
        /// list.
        /// </summary>
        [DefaultValue(OrganizationBrowseFlags.Normal)]
        public OrganizationBrowseFlags Flags
        {
            get
            {
                return flags;
            }
            set
            {
                flags = value;
            }
        }

        /// <summary>
        /// The list of organizational entities (both groups and
        /// persons) that was selected.
        /// </summary>
        public System.Collections.Generic.List<string> Entities
        {
            get
            {
                // Returns the live list itself, so a caller that changes it must call RefreshView
                // for the row count to follow.
                return entities;
            }
        }

        /// <summary>
        /// Check whether all the organizational entities in the list still exist
        /// and give the user the chance to delete the ones that don't anymore.
        /// </summary>
        private System.Collections.Generic.List<Entity> BuildEntities()
        {
            // Resolved entities for the browse dialog, kept separate from the paths that no longer
            // resolve.
            System.Collections.Generic.List<Entity> entities = new System.Collections.Generic.List<Entity>();
            System.Collections.Generic.List<string> missing = new System.Collections.Generic.List<string>();

            foreach (string item in this.Entities)
            {
                Entity entity = Analyzer.Organization.ByQualified(item);
                if (entity != null)
                {
                    entities.Add(entity);
                }
                else
                {
                    missing.Add(item);
                }
            }

            if (missing.Count > 0)
            {
                // The question is keyed "RemoveNonExistingEntities" with Yes as the default
                // answer. Only on Yes are missing paths removed and the view and listeners
                // updated. On No they stay listed, and the returned list leaves them out either
                // way.
                if (DontShowAgainDialog.Show(this, "RemoveNonExistingEntities", "Some entities no longer exist in your organizational structure. Would you like them removed from your permissions list?", DialogResult.Yes, MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    foreach (string item in missing)
                    {
                        Entities.Remove(item);
                    }

                    RefreshView();
                    OnSelectionChanged();
                }
            }

            return entities;
        }

        /// <summary>
        /// Compares entity Qualified paths
        /// </summary>
        /// <param name="entities">displayed list of entrities</param>
        /// <returns>true if lists are different, otherwise 'false'</returns>
        private bool OrganizationListChanged(string[] entities)
        {
            // Compares as sets: a different count means changed, and so does any dialog path the
            // list lacks. For example, a list {A, B} against a dialog result {A, C} has equal
            // counts, but C is not found, so the result is true.
            if (Entities.Count != entities.Length)
            {
                return true;
            }

            foreach (string entity in entities)
            {   
                if (!Entities.Contains(entity))
                {
                    return true;
                }
            }
            
            return false;
        }

        private void addButton_Click(object sender, System.EventArgs e)
        {
            // BuildEntities runs before the dialog opens, so the prompt about missing paths, and
            // the list change it can cause, comes before browsing.
            OrganizationBrowseDialog2 dialog = new OrganizationBrowseDialog2(BuildEntities());
            dialog.Flags = Flags;

            // The list is replaced only when the dialog is confirmed and its selection differs.
            // Otherwise no refresh happens and no event is raised.
            if (dialog.Execute() && OrganizationListChanged(dialog.SelectedEntities))
            {
                // Added code to clear entity list before calling
                // to prevent duplicates in the list
                entities.Clear();

                foreach (string entity in dialog.SelectedEntities)
                {
                    entities.Add(entity);
                }

                RefreshView();
                OnSelectionChanged();
            }
        }

        private void removeButton_Click(object sender, System.EventArgs e)
        {
            // SelectedIndex starts at -1. A view index maps straight to the list because the row
            // count is entities.Count and NeedData reads Entities[e.Index].
            if (entitiesView.Valid(entitiesView.SelectedIndex))
            {
                entities.RemoveAt(entitiesView.SelectedIndex);
                RefreshView();
                OnSelectionChanged();
            }
        }

        private void clearButton_Click(object sender, System.EventArgs e)
        {
            entities.Clear();
            RefreshView();
            OnSelectionChanged();
        }

        /// <summary>
        /// Update the rows shown in the view.
        /// </summary>
        public void RefreshView()
        {
            // Only the row count is set here; the view fetches each row's text and icon through
            // entitiesView_NeedData.
            entitiesView.Count = entities.Count;
        }

        /// <summary>
        /// Handles the NeedData event of 'entitiesView'.
        /// </summary>
        private void entitiesView_NeedData(object sender, ViewNeedDataEventArgs e)
        {
            string path = Entities[e.Index];
            // Resolving at draw time means a path that has left the organization shows the
            // PageQuestion icon and its raw path instead of a display path.
            Common.Organization.Entity entity = Analyzer.Organization.ByQualified(path);

            if (entity != null)
            {
                // Groups get ModuleOrganization. Persons with at least one subordinate get
                // ManagerGlyph, and other persons get UserGlyph. Any other entity type gets
                // PageQuestion.
                e.Item.Image = entity is Common.Organization.Group ? SyviNia.Common.Icons.Toolbar["ModuleOrganization"] :
                    entity is Common.Organization.Person ? ((Person)entity).Subordinates.Count > 0 ? SyviNia.Common.Icons.Toolbar["ManagerGlyph"] : SyviNia.Common.Icons.Toolbar["UserGlyph"] :
                    SyviNia.Common.Icons.Toolbar["PageQuestion"];

                e.Item[0] = entity.DisplayPath;
            }
            else
            {
                e.Item.Image = SyviNia.Common.Icons.Toolbar["PageQuestion"];
                e.Item[0] = path;
            }
        }

        /// <summary>
        /// Raised after every change to the list, whether from Add, Remove, Clear or the removal
        /// offered by BuildEntities.
        /// </summary>
        protected virtual void OnSelectionChanged()
        {
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        public event EventHandler SelectionChanged;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            this.borderPanel2 = new SyviNia.Controls.BorderPanel();
            this.entitiesView = new SyviNia.Controls.View();
            this.viewColumn4 = new SyviNia.Controls.ViewColumn();
            this.spyBar1 = new SyviNia.Controls.SpyBar();
            this.addButton = new System.Windows.Forms.ToolStripButton();
            this.removeButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.clearButton = new System.Windows.Forms.ToolStripButton();
            this.borderPanel2.SuspendLayout();
            this.spyBar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // borderPanel2
            // 
            this.borderPanel2.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderPanel2.Controls.Add(this.entitiesView);
            this.borderPanel2.Controls.Add(this.spyBar1);
            this.borderPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderPanel2.Location = new System.Drawing.Point(0, 0);
            this.borderPanel2.Name = "borderPanel2";
            this.borderPanel2.Padding = new System.Windows.Forms.Padding(1);
            this.borderPanel2.Size = new System.Drawing.Size(411, 283);
            this.borderPanel2.TabIndex = 16;
            // 
            // entitiesView
            // 
            this.entitiesView.BackColor = System.Drawing.SystemColors.Window;
            this.entitiesView.Columns.Add(this.viewColumn4);
            this.entitiesView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.entitiesView.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.entitiesView.Location = new System.Drawing.Point(1, 26);
            this.entitiesView.Name = "entitiesView";
            this.entitiesView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.entitiesView.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.entitiesView.SelectedIndex = -1;
            this.entitiesView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.entitiesView.ShowBorder = false;
            this.entitiesView.ShowFooter = false;
            this.entitiesView.ShowHeader = false;
            this.entitiesView.Size = new System.Drawing.Size(409, 256);
            this.entitiesView.TabIndex = 1;
            this.entitiesView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.entitiesView_NeedData);
            // 
            // viewColumn4
            // 
            this.viewColumn4.FillWidth = true;
            this.viewColumn4.ID = "ViewColumn";
            this.viewColumn4.Text = "ViewColumn";
            stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn4.TextFormat = stringFormat2;
            this.viewColumn4.Width = 408;
            // 
            // spyBar1
            // 
            this.spyBar1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.spyBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addButton,
            this.removeButton,
            this.toolStripSeparator1,
            this.clearButton});
            this.spyBar1.Location = new System.Drawing.Point(1, 1);
            this.spyBar1.Name = "spyBar1";
            this.spyBar1.Size = new System.Drawing.Size(409, 25);
            this.spyBar1.TabIndex = 14;
            this.spyBar1.Text = "spyBar1";
            // 
            // addButton
            // 
            this.addButton.Image = global::SyviNia.Analyzer.Properties.Resources.PagePlus;
            this.addButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(49, 22);
            this.addButton.Text = "Add";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Image = global::SyviNia.Analyzer.Properties.Resources.PageMinus;
            this.removeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(70, 22);
            this.removeButton.Text = "Remove";
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // clearButton
            // 
            this.clearButton.Image = global::SyviNia.Analyzer.Properties.Resources.SelectNone;
            this.clearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(54, 22);
            this.clearButton.Text = "Clear";
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // OrganizationSelectEntityListFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.borderPanel2);
            this.Name = "OrganizationSelectEntityListFrame";
            this.borderPanel2.ResumeLayout(false);
            this.borderPanel2.PerformLayout();
            this.spyBar1.ResumeLayout(false);
            this.spyBar1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
