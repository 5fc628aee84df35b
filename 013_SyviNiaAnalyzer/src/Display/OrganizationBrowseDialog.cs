/*
 * Lets the user pick organization entities from a tree, holding the picks as Entity objects and
 * exposing them as qualified names. Restore lays the dialog out by the flags, builds the tree and
 * selects the node of a single preselected entity. In single-select mode the tree selection
 * replaces the list; in multiselect mode only the arrow buttons change it, and the right-hand view
 * fetches its rows on demand through NeedData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using SyviNia.Analyzer.Classes.Modules;
using SyviNia.Common;
using SyviNia.Common.Display;
using static SyviNia.Common.Organization;
using SyviNia.Controls;
using Group = SyviNia.Common.Organization.Group;

namespace SyviNia.Analyzer.Display
{
	public partial class OrganizationBrowseDialog : OkCancelDialog
	{
		/// <summary>
		/// True while the tree is rebuilt, so SelectionChanged events raised by the rebuild cannot
		/// clear selectedEntities.
		/// </summary>
		private bool suppressChange = false;
		private OrganizationBrowseFlags flags;

		public OrganizationBrowseDialog()
            : this( OrganizationBrowseFlags.Normal )
        {
        }

		private List<Entity> selectedEntities = new List<Entity>();

		public OrganizationBrowseDialog( OrganizationBrowseFlags flags )
		{
			this.InitializeComponent();
			this.flags = flags;
            if ( Icons.Toolbar != null )
            {
                this.entityTree.Images = Icons.Toolbar.ImageList;
                this.selectedEntitiesView.Images = Icons.Toolbar.ImageList;
            }
		}

		protected override void Restore()
		{
			base.Restore();
			if ( ( this.flags & OrganizationBrowseFlags.Multiselect ) != 0 )
			{
				this.splitPanel.Panel2Collapsed = false;
				// Integer arithmetic widens the dialog to make room for the selected-entities
				// pane: a 300-pixel dialog gains 300/3*2 = 200 and becomes 500.
				this.Width += this.Width / 3 * 2;
			}
			else
			{
				this.splitPanel.Panel2Collapsed = true;
			}
			if ( ( this.flags & OrganizationBrowseFlags.UsersOnly ) != 0 )
				this.organizationBar.Visible = false;
			this.RefreshTree();
			this.AutoSelectNode();
		}

		public void RefreshTree()
		{
			this.suppressChange = true;
			// UsersOnly forces the hierarchy view whatever the menu says; Restore hides the bar
			// holding that menu in this mode.
			OrganizationTreeMode mode = ( ( this.flags & OrganizationBrowseFlags.UsersOnly ) != 0 ? OrganizationTreeMode.Hierarchy : ( this.treeByGroupingItem.Checked ? OrganizationTreeMode.Grouping : OrganizationTreeMode.Hierarchy ) );
            new OrganizationTreeAdapter( this.entityTree, Analyzer.Organization, mode, "" );
			this.suppressChange = false;
		}

		private void AutoSelectNode()
		{
            // Acts only when exactly one entity is preselected; with zero or several, the tree
            // selection is left alone. Recurse visits every node and keeps the last node whose
            // UserData matches.
            if ( this.selectedEntities.Count == 1 )
			{
				TreeViewNode targetNode = null;
				this.entityTree.Nodes.Recurse( delegate( TreeViewNode node )
				{
					if ( node.UserData == this.selectedEntities[ 0 ] )
					{
						targetNode = node;
					}
				} );
				if ( targetNode != null )
				{
					this.entityTree.SelectedNode = targetNode;
				}
			}
		}

		public string[] SelectedEntities
		{
			get
			{
				List<string> entities = new List<string>();
                foreach ( Entity entity in this.selectedEntities )
				{
					entities.Add( entity.Qualified );
				}
				return entities.ToArray();
			}
			// Names that ByQualified cannot resolve are dropped without notice. Setting this
			// before Restore finds no node because the tree is still empty, but Restore calls
			// AutoSelectNode again after building it.
			set
			{
                this.selectedEntities.Clear();
				foreach ( string item in value )
				{
                    Entity entity = Analyzer.Organization.ByQualified( item );
					if ( entity != null )
					{
                        selectedEntities.Add( entity );
					}
				}
				this.AutoSelectNode();
				this.UpdateSelected();
			}
		}

		private void UpdateSelected()
		{
            // The view draws rows through NeedData by indexing selectedEntities, so its Count is
            // reset after every change to the list.
            this.selectedEntitiesView.Count = this.selectedEntities.Count;
		}

		private string IconName( Entity entity )
		{
			// Groups get the Department icon, people with at least one subordinate get Manager,
			// and everyone else gets User; the name is a key into Icons.Toolbar.
			if ( entity is Group )
				return "Department";
			else if ( entity is Person && ( (Person)entity ).Subordinates.Count > 0 )
				return "Manager";
			else
				return "User";
		}

        private void selectedEntitiesView_NeedData( object sender, ViewNeedDataEventArgs e )
        {
            e.Item.Image = Icons.Toolbar[ this.IconName( this.selectedEntities[ e.Index ] ) ];
			e.Item[ 0 ] = this.selectedEntities[ e.Index ].DisplayPath;
        }

		private void selectClearButton_Click( object sender, EventArgs e )
		{
            this.selectedEntities.Clear();
			this.UpdateSelected();
		}

		private void selectButton_Click( object sender, EventArgs e )
		{
			// Nodes without an Entity are ignored, and no duplicate check is made, so the same
			// entity can be added twice.
			if ( this.entityTree.SelectedNode != null && this.entityTree.SelectedNode.UserData != null )
			{
                if ( this.entityTree.SelectedNode.UserData is Entity )
                {
                    this.selectedEntities.Add( (Entity)this.entityTree.SelectedNode.UserData );
                    this.UpdateSelected();
                }
			}
		}

		private void deselectButton_Click( object sender, EventArgs e )
		{
			// SelectedIndex is -1 when no row is selected, and the button then does nothing.
			if ( this.selectedEntitiesView.SelectedIndex != -1 )
			{
				this.selectedEntities.RemoveAt( this.selectedEntitiesView.SelectedIndex );
				this.UpdateSelected();
			}
		}

        private void entityTree_SelectionChanged( object sender, ViewSelectionChangedEventArgs e )
		{
			if ( this.suppressChange )
				return;
			// In multiselect mode, moving through the tree changes nothing. Otherwise the list is
			// replaced by the node's entity, or left empty for a node without one; the view is not
			// refreshed because its pane is collapsed in this mode.
			if ( ( this.flags & OrganizationBrowseFlags.Multiselect ) != OrganizationBrowseFlags.Multiselect )
			{
				this.selectedEntities.Clear();
				if ( this.entityTree.SelectedNode != null && this.entityTree.SelectedNode.UserData is Entity )
				{
					this.selectedEntities.Add( (Entity)this.entityTree.SelectedNode.UserData );
				}
			}
        }

		private void treeByGroupingItem_Click( object sender, EventArgs e )
		{
			// Unchecking every item before checking one makes the menu act like radio buttons, and
			// RefreshTree reads treeByGroupingItem.Checked to choose the mode.
			foreach ( ToolStripMenuItem item in this.viewMenu.DropDownItems )
				item.Checked = false;
			this.treeByGroupingItem.Checked = true;
			this.RefreshTree();
		}

		private void treeByHierarchyItem_Click( object sender, EventArgs e )
		{
			foreach ( ToolStripMenuItem item in this.viewMenu.DropDownItems )
				item.Checked = false;
			this.treeByHierarchyItem.Checked = true;
			this.RefreshTree();
		}
	}
}
