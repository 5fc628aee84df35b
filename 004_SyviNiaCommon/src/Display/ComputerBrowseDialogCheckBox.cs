/*
 * Lets the user pick computers in two ways: by checking entries in a tree whose root "Network"
 * node holds every name from NetEnum.EnumComputerNames, and by keeping a hand-edited list of
 * Computer objects. Restore builds the tree and re-checks the names already in ComputerNames, and
 * Commit rewrites ComputerNames from the checked nodes. The Add, Edit and Delete buttons change
 * NonDomainComputers in place through ComputerBrowseAddDialog, and the list view reads it by index
 * through NeedData.
 */
using System.Collections.Generic;

using SyviNia.Library;
using SyviNia.Controls;

namespace SyviNia.Common.Display
{
	public class ComputerBrowseDialogCheckBox : OkCancelDialog
	{
		ImageListResourceManager images;
		CheckTreeViewNode networkNode;
		/// <summary>
		/// Checked node names, read by Restore and written by Commit, which clears and refills the
		/// caller's list if one was set.
		/// </summary>
		List<string> computerNames;
		/// <summary>
		/// Must be set before Restore runs, since Restore reads its Count without a null check.
		/// </summary>
		List<Computer> nonDomainComputers;
		
		public ComputerBrowseDialogCheckBox()
			: base()
		{
			InitializeComponent();
			
			images = new ImageListResourceManager("SyviNia.Common.Properties.Resources", typeof(ComputerBrowseDialog).Assembly, new System.Drawing.Size(16, 16));
			
			computerTreeView.Images = images.ImageList;
		}
		
		public List<string> ComputerNames
		{
			get { return computerNames; }
			set { computerNames = value; }
		}
		
		public List<Computer> NonDomainComputers
		{
			get { return nonDomainComputers; }
			set { nonDomainComputers = value; }
		}

		protected override void Restore() 
		{
			base.Restore();
			
			networkNode = (CheckTreeViewNode)computerTreeView.Nodes.Add("Network", images["Network"]);
			networkNode.Expanded = true;
			
			// Each enumerated name becomes a child of the Network node, and these children are
			// what OnValidate and Commit scan.
			foreach(string machineName in SyviNia.Library.NetEnum.EnumComputerNames())
			{
				 networkNode.Add(machineName, images["Computer"]);
			}

			if (computerNames != null)
			{
				foreach (string name in computerNames)
				{
					// A saved "Network" entry restores the root's own check; other names are
					// matched to children, stopping at the first child with that name.
					if (name == "Network")
					{
						networkNode.Checked = true;
					}
					
					foreach (CheckTreeViewNode childNode in networkNode)
					{
						if (name == childNode.Name)
						{
							childNode.Checked = true;
							break;
						}
					}
				}
			}
			
			editToolStripButton.Enabled = nonDomainComputers.Count > 0;
			deleteToolStripButton.Enabled = editToolStripButton.Enabled;
			
			otherView.Count = nonDomainComputers.Count;
		}
		
		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);
			
			int count = 0;
			
			// Only the children are counted, not the root, and a non-empty other list adds one: no
			// checked children and two other computers gives a count of 1, which passes.
			foreach (CheckTreeViewNode networkChildNode in networkNode)
			{
				if (networkChildNode.Checked == true)
				{
					count++;
				}
			}
			
			if (nonDomainComputers.Count > 0)
			{
				count++;
			}
			
			if (count == 0)
			{
				e.Append("No computers have been selected.");
				e.Valid = false;
			}
		}
		
		protected override void Commit()
		{
			base.Commit();
			
			if (computerNames == null)
			{
				computerNames = new List<string>();
			}
			
			computerNames.Clear();
			
			// "Network" goes first when the root is checked, followed by each checked child in
			// tree order.
			if (networkNode.Checked == true)
			{
				computerNames.Add(networkNode.Name);
			}
			
			foreach (CheckTreeViewNode networkChildNode in networkNode)
			{
				if (networkChildNode.Checked == true)
				{
					computerNames.Add(networkChildNode.Name);
				}
			}
		}
		
		private void computerTreeView_NodeCheckStateChanged(object sender, NodeCheckStateChangedEventArgs e)
		{
			// Only the Network node is handled; it re-applies its new state with Check(true) or
			// Uncheck(true).
			if (e.Node.Checked == true)
			{
				if (e.Node.Name == "Network")
				{
					e.Node.Check(true);
				}
			}
			else
			{
				if (e.Node.Name == "Network")
				{
					e.Node.Uncheck(true);
				}
			}
		}
		
		private void addToolStripButton_Click(object sender, System.EventArgs e)
		{
			ComputerBrowseAddDialog addDialog = new ComputerBrowseAddDialog();
			
			if (addDialog.Execute() == true)
			{    
				// The add dialog starts from a fresh Computer, so each Add appends a new object;
				// Count is reset to match the list length.
				nonDomainComputers.Add(addDialog.Computer);
				
				otherView.Count = nonDomainComputers.Count;
			}
			
			editToolStripButton.Enabled = otherView.SelectedIndex != -1;
			deleteToolStripButton.Enabled = editToolStripButton.Enabled;
		}
		
		private void editToolStripButton_Click(object sender, System.EventArgs e)
		{
			if (otherView.SelectedIndex == -1)
			{
				return;
			}
			
			// Passing the list entry lets the edit dialog change it in place; the assignment below
			// stores that same object back.
			ComputerBrowseAddDialog addDialog = new ComputerBrowseAddDialog(nonDomainComputers[otherView.SelectedIndex]);
			
			if (addDialog.Execute() == true)
			{
				nonDomainComputers[otherView.SelectedIndex] = addDialog.Computer;
			
				otherView.Count = nonDomainComputers.Count;
			}
			
			editToolStripButton.Enabled = otherView.SelectedIndex != -1;
			deleteToolStripButton.Enabled = editToolStripButton.Enabled;
		}
		
		private void deleteToolStripButton_Click(object sender, System.EventArgs e)
		{    
			// Removes the row at the selection, after which edit and delete stay enabled only if a
			// row is still selected.
			if (nonDomainComputers.Count > 0 && otherView.SelectedIndex != -1)
			{
				nonDomainComputers.RemoveAt(otherView.SelectedIndex);
				
				otherView.Count = nonDomainComputers.Count;
			}
			
			editToolStripButton.Enabled = otherView.SelectedIndex != -1;
			deleteToolStripButton.Enabled = editToolStripButton.Enabled;
		}
		
		private void otherView_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			// The view holds no data itself: for row e.Index it gets the Name of that list entry
			// in its single column.
			e.Item[0] = nonDomainComputers[e.Index].Name;
		}
		
		private void otherView_DoubleClick(object sender, System.EventArgs e)
		{
			// Reuses the Edit handler, which does nothing when no row is selected.
			editToolStripButton_Click(this, System.EventArgs.Empty);
		}
		
		private void otherView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
		{
			editToolStripButton.Enabled = otherView.SelectedIndex != -1;
			deleteToolStripButton.Enabled = editToolStripButton.Enabled;
		}

		#region Windows Forms Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;
		
		// NOTE: The following procedure is required by the Windows Forms Designer
		// It can be modified using the Windows Forms Designer.  
		// Do not modify it using the code editor.
		
		private SyviNia.Controls.CheckTreeView computerTreeView;
		
		private SyviNia.Controls.ViewColumn viewColumn;
		
		private System.Windows.Forms.Panel otherPanel;

		private SyviNia.Controls.View otherView;

		private System.Windows.Forms.GroupBox otherGroupBox;

		private SyviNia.Controls.SpyBar otherSpyBar;

		private System.Windows.Forms.ToolStripButton addToolStripButton;

		private System.Windows.Forms.ToolStripButton editToolStripButton;

		private System.Windows.Forms.ToolStripButton deleteToolStripButton;

		private System.Windows.Forms.GroupBox domainGroupBox;

		private SyviNia.Controls.ViewColumn column;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat headerStringFormat = new System.Drawing.StringFormat();
			System.Drawing.StringFormat itemStringFormat = new System.Drawing.StringFormat();
			this.computerTreeView = new SyviNia.Controls.CheckTreeView();
			this.viewColumn = new SyviNia.Controls.ViewColumn();
			this.otherPanel = new System.Windows.Forms.Panel();
			this.otherView = new SyviNia.Controls.View();
			this.column = new SyviNia.Controls.ViewColumn();
			this.otherSpyBar = new SyviNia.Controls.SpyBar();
			this.addToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.editToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.deleteToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.domainGroupBox = new System.Windows.Forms.GroupBox();
			this.otherGroupBox = new System.Windows.Forms.GroupBox();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.otherPanel.SuspendLayout();
			this.otherSpyBar.SuspendLayout();
			this.domainGroupBox.SuspendLayout();
			this.otherGroupBox.SuspendLayout();
			this.SuspendLayout();
			this.lowerPanel.Location = new System.Drawing.Point(0, 521);
			this.lowerPanel.Size = new System.Drawing.Size(347, 40);
			this.clientPanel.Controls.Add(this.otherGroupBox);
			this.clientPanel.Controls.Add(this.domainGroupBox);
			this.clientPanel.Size = new System.Drawing.Size(347, 521);
			this.buttonsPanel.Location = new System.Drawing.Point(171, 0);
			this.computerTreeView.BackColor = System.Drawing.SystemColors.Window;
			this.computerTreeView.Changing = false;
			this.computerTreeView.Columns.Add(this.viewColumn);
			this.computerTreeView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.computerTreeView.Location = new System.Drawing.Point(6, 19);
			this.computerTreeView.Name = "computerTreeView";
			this.computerTreeView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.computerTreeView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.computerTreeView.SelectedIndex = -1;
			this.computerTreeView.SelectedNode = null;
			this.computerTreeView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.computerTreeView.ShowHeader = false;
			this.computerTreeView.Size = new System.Drawing.Size(312, 312);
			this.computerTreeView.TabIndex = 0;
			this.computerTreeView.NodeCheckStateChanged += new SyviNia.Controls.NodeCheckStateChangedEventHandler(this.computerTreeView_NodeCheckStateChanged);
			this.viewColumn.FillWidth = true;
			this.viewColumn.ID = "ViewColumn";
			this.viewColumn.Text = "ViewColumn";
			headerStringFormat.Alignment = System.Drawing.StringAlignment.Near;
			headerStringFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			headerStringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			headerStringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
			headerStringFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn.TextFormat = headerStringFormat;
			this.viewColumn.Width = 309;
			this.otherPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.otherPanel.Controls.Add(this.otherView);
			this.otherPanel.Controls.Add(this.otherSpyBar);
			this.otherPanel.Location = new System.Drawing.Point(6, 19);
			this.otherPanel.Name = "otherPanel";
			this.otherPanel.Size = new System.Drawing.Size(312, 141);
			this.otherPanel.TabIndex = 1;
			this.otherView.BackColor = System.Drawing.SystemColors.Window;
			this.otherView.Columns.Add(this.column);
			this.otherView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.otherView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.otherView.Location = new System.Drawing.Point(0, 25);
			this.otherView.Name = "otherView";
			this.otherView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.otherView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.otherView.SelectedIndex = -1;
			this.otherView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.otherView.ShowFooter = false;
			this.otherView.ShowHeader = false;
			this.otherView.Size = new System.Drawing.Size(310, 114);
			this.otherView.TabIndex = 0;
			this.otherView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.otherView_SelectionChanged);
			this.otherView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.otherView_NeedData);
			this.otherView.DoubleClick += new System.EventHandler(this.otherView_DoubleClick);
			this.column.FillWidth = true;
			this.column.ID = "ViewColumn";
			this.column.Text = "ViewColumn";
			itemStringFormat.Alignment = System.Drawing.StringAlignment.Near;
			itemStringFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			itemStringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			itemStringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
			itemStringFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.column.TextFormat = itemStringFormat;
			this.column.Width = 307;
			this.otherSpyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.otherSpyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
			                                {
			                                	this.addToolStripButton, 
			                                	this.editToolStripButton, 
			                                	this.deleteToolStripButton
			                                });
			this.otherSpyBar.Location = new System.Drawing.Point(0, 0);
			this.otherSpyBar.Name = "otherSpyBar";
			this.otherSpyBar.Size = new System.Drawing.Size(310, 25);
			this.otherSpyBar.TabIndex = 0;
			this.addToolStripButton.Image = (System.Drawing.Image)Properties.Resources.GreenPlus;
			this.addToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addToolStripButton.Name = "addToolStripButton";
			this.addToolStripButton.Size = new System.Drawing.Size(49, 22);
			this.addToolStripButton.Text = "Add";
			this.addToolStripButton.Click += new System.EventHandler(this.addToolStripButton_Click);
			this.editToolStripButton.Image = (System.Drawing.Image)Properties.Resources.Edit;
			this.editToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.editToolStripButton.Name = "editToolStripButton";
			this.editToolStripButton.Size = new System.Drawing.Size(47, 22);
			this.editToolStripButton.Text = "Edit";
			this.editToolStripButton.Click += new System.EventHandler(this.editToolStripButton_Click);
			this.deleteToolStripButton.Image = (System.Drawing.Image)Properties.Resources.Delete;
			this.deleteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.deleteToolStripButton.Name = "deleteToolStripButton";
			this.deleteToolStripButton.Size = new System.Drawing.Size(60, 22);
			this.deleteToolStripButton.Text = "Delete";
			this.deleteToolStripButton.Click += new System.EventHandler(this.deleteToolStripButton_Click);
			this.domainGroupBox.Controls.Add(this.computerTreeView);
			this.domainGroupBox.Location = new System.Drawing.Point(12, 12);
			this.domainGroupBox.Name = "domainGroupBox";
			this.domainGroupBox.Size = new System.Drawing.Size(324, 338);
			this.domainGroupBox.TabIndex = 2;
			this.domainGroupBox.TabStop = false;
			this.domainGroupBox.Text = "Computers on Domain or Workgroup";
			this.otherGroupBox.Controls.Add(this.otherPanel);
			this.otherGroupBox.Location = new System.Drawing.Point(12, 356);
			this.otherGroupBox.Name = "otherGroupBox";
			this.otherGroupBox.Size = new System.Drawing.Size(324, 166);
			this.otherGroupBox.TabIndex = 3;
			this.otherGroupBox.TabStop = false;
			this.otherGroupBox.Text = "Other Computers";
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(347, 561);
			this.Name = "ComputerBrowseDialogCheckBox";
			this.Text = "Browse for Computers";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.otherPanel.ResumeLayout(false);
			this.otherPanel.PerformLayout();
			this.otherSpyBar.ResumeLayout(false);
			this.otherSpyBar.PerformLayout();
			this.domainGroupBox.ResumeLayout(false);
			this.otherGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
