/*
 * Lets the user choose, for each schema type, which member references a storage partitions its
 * records by. Settings maps each schema Type to a string array of references such as
 * "[DateTime.Date]". Prepare(schemas) and CullTo adjust those keys, then Prepare() rebuilds the
 * check tree from them, and UpdateSettings copies the ticked items back. A schema whose storage
 * table already holds records is shown with its items disabled.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Common.Queries;
using SyviNia.Controls;
using SyviNia.Database;
using static SyviNia.Library.EyeCandy;
using SyviNia.Loader;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// A <see cref="Frame"/> that allow the user to select the partitioning that is performed in a storage.
	/// </summary>
	public class PartitioningFrame : Frame
	{
		private SyviNia.Controls.ViewColumn viewColumn1;
		private CheckTreeView partitionTree;

		private System.ComponentModel.Container components;
		private Storage storage;
		/// <summary>
		/// Keys are schema Types and values are string[] references; Prepare casts each value to
		/// string[].
		/// </summary>
		private Hashtable settings = new Hashtable();

		public PartitioningFrame()
			: base()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.partitionTree = new SyviNia.Controls.CheckTreeView();
            this.viewColumn1 = new SyviNia.Controls.ViewColumn();
            this.SuspendLayout();
            // 
            // partitionTree
            // 
            this.partitionTree.BackColor = System.Drawing.SystemColors.Window;
            this.partitionTree.Changing = false;
            this.partitionTree.Columns.Add(this.viewColumn1);
            this.partitionTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.partitionTree.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.partitionTree.Location = new System.Drawing.Point(0, 0);
            this.partitionTree.Name = "partitionTree";
            this.partitionTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
            this.partitionTree.SelectedColor = System.Drawing.SystemColors.Highlight;
            this.partitionTree.SelectedIndex = -1;
            this.partitionTree.SelectedNode = null;
            this.partitionTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.partitionTree.ShowFooter = false;
            this.partitionTree.ShowHeader = false;
            this.partitionTree.Size = new System.Drawing.Size(328, 288);
            this.partitionTree.TabIndex = 0;
            this.partitionTree.NeedData += new SyviNia.Controls.TreeViewNeedDataEventHandler(this.partitionTree_NeedData);
            // 
            // viewColumn1
            // 
            this.viewColumn1.FillWidth = true;
            this.viewColumn1.FontStyle = System.Drawing.FontStyle.Regular;
            this.viewColumn1.Footer = "";
            this.viewColumn1.HyperLinks = false;
            this.viewColumn1.MinWidth = 16;
            this.viewColumn1.Text = "Item";
            this.viewColumn1.Visible = true;
            this.viewColumn1.Width = 325;
            // 
            // PartitioningFrame
            // 
            this.Controls.Add(this.partitionTree);
            this.Name = "PartitioningFrame";
            this.Size = new System.Drawing.Size(328, 288);
            this.ResumeLayout(false);
        }

        public Storage Storage
        {
            get 
            { 
                return storage; 
            }

            set 
            { 
                storage = value; 
            }
        }

        public Hashtable Settings
        {
            get
            {
                return settings;
            }

            set
            {
                // Null is refused because Prepare and UpdateSettings index this table without
                // checking it.
                if (value == null)
                    throw new ArgumentException("Settings must not be set to null", "value");

                settings = value;
            }
        }

        public void CullTo(Type[] schemas)
        {
            // A new table is built because entries cannot be removed from settings while its keys
            // are being enumerated. Listed schemas that have no entry are not added here.
            Hashtable culled = new Hashtable();
            
            foreach (Type schema in settings.Keys)
                if (Array.IndexOf(schemas, schema) != -1)
                    culled.Add(schema, settings[schema]);

            settings = culled;

            Prepare();
        }

        public void Prepare(Type[] schemas)
        {
            // The Hashtable indexer gives null for an absent key, so only schemas without an entry
            // get the "[DateTime.Date]" default, and existing choices are kept.
            foreach (Type schema in schemas)
                if (settings[schema] == null)
                    settings[schema] = new string[] {"[DateTime.Date]"};

            Prepare();
        }

		public void Prepare()
		{
			// The finally block resets Changing and the cursor and redraws, even if building the
			// tree throws.
			partitionTree.Changing = true;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				partitionTree.Nodes.Clear();

                foreach (System.Type schema in settings.Keys)
                {
					// Each schema node's UserData holds its Type, which UpdateSettings reads back.
					CheckTreeViewNode schemaNode = (CheckTreeViewNode) partitionTree.Nodes.Add(Info.GetSchemaName(schema), schema);
					schemaNode.Checked = true;
					schemaNode.Enabled = false;
					schemaNode.ShowCheckbox = false;

					// Schema has been loaded and contains data, disable modification of partitioning
					Table table = storage == null ? null : storage.GetTable(schema);
					bool schemaLoaded = storage != null && table != null && storage.GetTable(schema).Records > 0;

					// Create partitioning list
					Hashtable current = null;
					string[] partition = schemaLoaded ? table.Partition : (string[])null;
					if (partition != null)
					{
						current = new Hashtable();
						foreach (string item in partition)
						{
							current.Add(item, null);
						}
					}

					Hashtable pending = new Hashtable();
					foreach (string item in (string[])settings[schema])
					{
						pending.Add(item, null);
					}

					// Create member list
					Hashtable members = new Hashtable();
					foreach (Member member in Member.GetMembers(schema))
					{
					    // Don't include hidden, non-stored or summable members
						if (!member.IsHidden && member.IsStored && !member.IsSummable)
						{
						    // Built as "[Name]", the same form as the "[DateTime.Date]" default,
						    // so it matches entries in pending.
						    string reference = "[" + member.Name + "]";
							members[reference] = member.DisplayName;
						}
					}

					foreach (SummaryInfo si in Summaries.Get(schema, null, false, true).Keys)
					{
                        // Summaries share the members table, so an expression equal to a member
                        // reference replaces that member's display name.
                        members[si.Expression] = si.Name;
					}

                    foreach (string reference in members.Keys)
					{
						CheckTreeViewNode item = ( CheckTreeViewNode) schemaNode.Add((string) members[reference], reference);
						// An item is ticked when it is pending and, for a loaded table with a
						// partition, also in that partition. For example, pending
						// {"[DateTime.Date]"} with partition {"[DateTime.Date]", "[X]"} ticks only
						// "[DateTime.Date]".
						item.Checked = (current == null || current.ContainsKey(reference)) && pending.ContainsKey(reference);
						item.Enabled = !schemaLoaded;
					}

					schemaNode.Expanded = true;
					schemaNode.Sort();
				}
			
				partitionTree.Nodes.Sort();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				partitionTree.Changing = false;
				partitionTree.UpdateView();
			}
		}

		public void UpdateSettings()
		{
            foreach (CheckTreeViewNode schemaNode in partitionTree.Nodes)
			{
				Type schema = (Type) schemaNode.UserData;
            
				// Only proceed if storage DOESN'T exist, or IS empty
				if (schemaNode.Checked)
				{
					// Settings are rewritten only when the table is missing or empty. A loaded
					// schema keeps its existing entry, matching the disabled items shown by
					// Prepare.
					if (storage == null || storage.GetTable(schema) == null || storage.GetTable(schema).Records == 0)
					{
						ArrayList tempArr = new ArrayList();

						foreach (CheckTreeViewNode itemNode in schemaNode)
						{
							if (itemNode.Checked)
							{
								tempArr.Add((string) itemNode.UserData);
							}
						}

						settings[schema] = tempArr.ToArray(typeof(string));
					}
				}
				else
				{
					if (settings.ContainsKey(schema))
						settings.Remove(schema);
				}
			}
		}
		
        private void partitionTree_NeedData(object sender, SyviNia.Controls.TreeViewNeedDataEventArgs e)
        {
            // Only nodes with children, such as schema nodes, get the stripe background.
            if (e.Node.Count > 0)
            {
                e.Item.BackColor = Colors.Stripe;
            }
        }
    }
}
