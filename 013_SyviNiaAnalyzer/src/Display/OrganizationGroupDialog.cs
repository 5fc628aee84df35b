/*
 * Lets the user edit one organization group in a dialog. Restore copies the group's name,
 * attributes, managers and manual-manager flag into the controls and into a separate managers
 * list. Add, Delete, Clear and the checkbox change only that list and the controls. Commit writes
 * the values back to the group, but only when CheckIfModified finds a difference. The managers
 * view is virtual: Refresh sets its row count, and the view calls NeedData to get each row's icon
 * and text. Restore reads group without a null check, so Group must be set before it runs.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using static SyviNia.Common.Organization;
using SyviNia.Controls;
using Group = SyviNia.Common.Organization.Group;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace SyviNia.Analyzer.Display
{
  public class OrganizationGroupDialog : SyviNia.Common.Display.OkCancelDialog
  {
    #region Constructors, etc

    public OrganizationGroupDialog()
    {
      InitializeComponent();
      if (SyviNia.Common.Icons.Toolbar != null)
      {
        ManagersView.Images = SyviNia.Common.Icons.Toolbar.ImageList;
        ManagersView.OverlayImages = SyviNia.Common.Icons.Toolbar.ImageList;
      }
      ManagersView.StateImages = null;
    }

    #endregion

    public Group Group
    {
      get
      {
        return group;
      }
      set
      {
        group = value;
      }
    }

    #region Alert Dialog Members

    protected override void Restore()
    {
      restoring = true;
      displayNameBox.Text = group.Name;
      attributesBox.Lines = group.Attributes.ToArray();

      managers.AddRange((IEnumerable<GroupManagers>)group.Managers);
      // The checkbox is the inverse of OverrideManagers: checked means managers are chosen
      // manually. For example, OverrideManagers true leaves the box unchecked and the panel
      // disabled.
      managersOverirdeCheckBox.Checked = !group.OverrideManagers;
      // Set here directly because the CheckedChanged handler does nothing while restoring is true.
      borderPanel1.Enabled = managersOverirdeCheckBox.Checked;

      switch (group.Source)
      {
        case Origin.CSV:
          // The label text is a template with a {0} placeholder, which is filled here with the
          // source kind.
          directoryWarningLabel.Text = string.Format(directoryWarningLabel.Text, "CSV file");
          break;
        case Origin.Directory:
          directoryWarningLabel.Text = string.Format(directoryWarningLabel.Text, "directory");
          break;
        default:
          break;
      }

      // Groups from any source other than Custom show the warning that an import may overwrite
      // edits.
      directoryWarningPanel.Visible = group.Source != Origin.Custom;

      Refresh();

      // Cleared only after the controls are filled, so the programmatic Checked change above
      // raises no confirmation prompt.
      restoring = false;
    }

    /// <summary>
    /// The display name is never written back; its box is read-only.
    /// </summary>
    protected override void Commit()
    {
      CheckIfModified();
      if (Modified)
      {
        group.Attributes.Clear();
        // Every line of the text box becomes an attribute, blank lines included.
        group.Attributes.AddRange((IEnumerable<string>)attributesBox.Lines);
        group.OverrideManagers = !managersOverirdeCheckBox.Checked;
        group.Managers.Clear();
        group.Managers.AddRange((IEnumerable<GroupManagers>)managers);
      }
    }

    /// <summary>
    /// Compares counts and then membership, so reordering counts as unchanged. With duplicates,
    /// group {a,a,b} and box {a,b,b} have equal counts and every group item is present, so Modified
    /// stays false. Manager membership depends on GroupManagers' Equals through List.Contains.
    /// </summary>
    private void CheckIfModified()
    {
      Modified = false;

      List<string> attributesBoxAttributes = new List<string>();
      attributesBoxAttributes.AddRange((IEnumerable<string>)attributesBox.Lines);

      #region Comparing Organization tab

      if (group.Attributes.Count != attributesBoxAttributes.Count)
      {
        Modified = true;
        return;
      }
      else
      {
        foreach (string attribute in group.Attributes)
        {
          if (!attributesBoxAttributes.Contains(attribute))
          {
            Modified = true;
            return;
          }
        }
      }
      #endregion

      if (group.OverrideManagers != !managersOverirdeCheckBox.Checked)
      {
        Modified = true;
        return;
      }

      if (group.Managers.Count != managers.Count)
      {
        Modified = true;
        return;
      }
      else
      {
        foreach (GroupManagers groupManager in group.Managers)
        {
          if (!managers.Contains(groupManager))
          {
            Modified = true;
            return;
          }
        }
      }
    }

    /// <summary>
    /// Also resyncs the virtual view's row count and the toolbar buttons after any change to
    /// managers.
    /// </summary>
    public override void Refresh()
    {
      base.Refresh();
      UpdateManagers();
      RefreshIconState();
    }

    #endregion

    private void RefreshIconState()
    {
      AddButton.Enabled = true;
      // Delete needs a selected row and Clear needs at least one row; Add is always available.
      DeleteButton.Enabled = ManagersView.Selected.Count > 0;
      ClearButton.Enabled = ManagersView.Count > 0;
    }

    private void UpdateManagers()
    {
      // The count alone drives how many rows NeedData is asked to fill.
      ManagersView.Count = managers.Count;
    }

    private void AddButton_Click(object sender, EventArgs e)
    {
      // Passing in the list of current managers as the preselected items
      OrganizationBrowseDialog2 dialog = new OrganizationBrowseDialog2(managers);
      if (dialog.Execute())
      {
        // The browse result replaces the whole list. Each chosen entity is stored only by its
        // qualified name.
        managers.Clear();
        foreach (Entity entity in dialog.selectedEntities)
        {
          managers.Add(new GroupManagers(entity.Qualified));
        }
        Refresh();
      }
    }

    private void DeleteButton_Click(object sender, EventArgs e)
    {
      // SelectedIndex is -1 when nothing is selected. Only the row at the selected index is
      // removed.
      if (ManagersView.SelectedIndex > -1)
      {
        managers.RemoveAt(ManagersView.SelectedIndex);
        Refresh();
      }
    }

    private void ClearButton_Click(object sender, EventArgs e)
    {
      managers.Clear();
      Refresh();
    }

    private void ManagersView_SelectionChanged(object sender, SyviNia.Controls.ViewSelectionChangedEventArgs e)
    {
      RefreshIconState();
    }

    private void ManagersView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
    {
      // Skips rows beyond the list, which can happen if the view asks before its count is updated.
      if (e.Index < this.managers.Count)
      {
        // Names that no longer resolve leave the row with no image or text.
        Entity manager = Analyzer.Organization.ByQualified(managers[e.Index].Manager);
        if (manager != null)
        {
          // A person gets the manager glyph plus an overlay: the auto-manager mark, or otherwise
          // one that shows the source. Any other entity gets the organization glyph.
          if (manager is Person)
          {
            e.Item.Image = SyviNia.Common.Icons.Toolbar["ManagerGlyph"];
            if (managers[e.Index].Icon == GroupManagers.IconType.AUTO)
                e.Item.OverlayImage = SyviNia.Common.Icons.Toolbar["OverlayAutoManager"];
            else
            {
            // Custom-source managers get no overlay.
            switch (manager.Source)
            {
              case Origin.CSV:
                  e.Item.OverlayImage = SyviNia.Common.Icons.Toolbar["OverlayExcel"];
                break;
              case Origin.Directory:
                 e.Item.OverlayImage = SyviNia.Common.Icons.Toolbar["OverlayDirectory"];
                break;
              default:
                break;
            }
          }
        }
          else
          e.Item.Image = SyviNia.Common.Icons.Toolbar["ModuleOrganization"];

          e.Item[0] = manager.DisplayPath;
        }
      }
    }

    /// <summary>
    /// Each real toggle asks for confirmation. On Cancel, the box is flipped back, and that flip
    /// raises this handler again. cancelCheck makes the second call return without prompting.
    /// </summary>
    private void managersOverirdeCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      if (!restoring)
      {
        if (cancelCheck)
        {
          cancelCheck = false;
          return;
        }

        if (managersOverirdeCheckBox.Checked)
        {
          if (MessageBox.Show(this, "To avoid overwriting manually specified managers on the next import, ensure the \'Merge\' option is selected when you next use the \"Import Organization\" function.", "Information", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK) 
          {
            // The panel follows the box only when the user confirms.
            borderPanel1.Enabled = managersOverirdeCheckBox.Checked;
            return;
          }
        }
        else
        {
          if (MessageBox.Show (this, "Managers will be automatically assigned to this group when you next use the Import Organization function. Anyone in the group that is specified as a manager of other people in your directory will be assigned. ", "Information", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
          {
            borderPanel1.Enabled = managersOverirdeCheckBox.Checked;
            return;
          }
        }

        // Trace: the user checks the box and presses Cancel. cancelCheck becomes true and Checked
        // is set to false. The handler runs again, clears cancelCheck and returns, so the box is
        // back where it was.
        cancelCheck = true;
        managersOverirdeCheckBox.Checked = !managersOverirdeCheckBox.Checked;
      }
    }

    #region VARIABLES
    private Group group;
    /// <summary>
    /// Set by CheckIfModified, which Commit calls.
    /// </summary>
    public bool Modified = false;
    private bool cancelCheck = false;
    /// <summary>
    /// The working copy of managers, edited by the buttons and indexed by the view's rows.
    /// </summary>
    List<GroupManagers> managers = new List<GroupManagers>();
    /// <summary>
    /// Starts true, so the checkbox handler stays silent until Restore finishes.
    /// </summary>
    bool restoring = true;
    #endregion VARIABLES

    #region auto-generated code
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.TabControl tabControl1;
    private System.Windows.Forms.TabPage generalPage;
    private System.Windows.Forms.Panel personDetailsPanel;
    private System.Windows.Forms.TextBox displayNameBox;
    private System.Windows.Forms.PictureBox entityIcon;
    private System.Windows.Forms.TextBox attributesBox;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Panel groupDetailsPanel;
    private System.Windows.Forms.Panel groupMembersPanel;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Panel directoryWarningPanel;
    private System.Windows.Forms.Label directoryWarningLabel;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Label ManagerLabel;
    private SyviNia.Controls.BorderPanel borderPanel1;
    private SyviNia.Controls.CheckView ManagersView;
    private SyviNia.Controls.ViewColumn ManagersColumn1;
    private SyviNia.Controls.SpyBar spyBar;
    private System.Windows.Forms.ToolStripButton AddButton;
    private System.Windows.Forms.ToolStripButton DeleteButton;
    private System.Windows.Forms.ToolStripButton ClearButton;
    private System.Windows.Forms.CheckBox managersOverirdeCheckBox;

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

    #region Windows Form Designer generated code

    /// <summary>
    /// Layout is generated by the designer. borderPanel1 starts disabled until Restore enables it
    /// from the checkbox.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
      this.panel2 = new System.Windows.Forms.Panel();
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.generalPage = new System.Windows.Forms.TabPage();
      this.personDetailsPanel = new System.Windows.Forms.Panel();
      this.managersOverirdeCheckBox = new System.Windows.Forms.CheckBox();
      this.ManagerLabel = new System.Windows.Forms.Label();
      this.borderPanel1 = new SyviNia.Controls.BorderPanel();
      this.ManagersView = new SyviNia.Controls.CheckView();
      this.ManagersColumn1 = new SyviNia.Controls.ViewColumn();
      this.spyBar = new SyviNia.Controls.SpyBar();
      this.AddButton = new System.Windows.Forms.ToolStripButton();
      this.DeleteButton = new System.Windows.Forms.ToolStripButton();
      this.ClearButton = new System.Windows.Forms.ToolStripButton();
      this.displayNameBox = new System.Windows.Forms.TextBox();
      this.entityIcon = new System.Windows.Forms.PictureBox();
      this.attributesBox = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.groupDetailsPanel = new System.Windows.Forms.Panel();
      this.groupMembersPanel = new System.Windows.Forms.Panel();
      this.label7 = new System.Windows.Forms.Label();
      this.directoryWarningPanel = new System.Windows.Forms.Panel();
      this.directoryWarningLabel = new System.Windows.Forms.Label();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.lowerPanel.SuspendLayout();
      this.clientPanel.SuspendLayout();
      this.buttonsPanel.SuspendLayout();
      this.panel2.SuspendLayout();
      this.tabControl1.SuspendLayout();
      this.generalPage.SuspendLayout();
      this.personDetailsPanel.SuspendLayout();
      this.borderPanel1.SuspendLayout();
      this.spyBar.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.entityIcon)).BeginInit();
      this.groupDetailsPanel.SuspendLayout();
      this.directoryWarningPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // lowerPanel
      // 
      // 
      // lowerPanel.Panels
      // 
      this.lowerPanel.Location = new System.Drawing.Point(0, 474);
      this.lowerPanel.Size = new System.Drawing.Size(393, 40);
      // 
      // clientPanel
      // 
      this.clientPanel.Controls.Add(this.panel2);
      this.clientPanel.Size = new System.Drawing.Size(393, 474);
      // 
      // buttonsPanel
      // 
      this.buttonsPanel.Location = new System.Drawing.Point(217, 0);
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.tabControl1);
      this.panel2.Controls.Add(this.directoryWarningPanel);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel2.Location = new System.Drawing.Point(0, 0);
      this.panel2.Name = "panel2";
      this.panel2.Padding = new System.Windows.Forms.Padding(8);
      this.panel2.Size = new System.Drawing.Size(393, 474);
      this.panel2.TabIndex = 6;
      // 
      // tabControl1
      // 
      this.tabControl1.Controls.Add(this.generalPage);
      this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControl1.Location = new System.Drawing.Point(8, 48);
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.Size = new System.Drawing.Size(377, 418);
      this.tabControl1.TabIndex = 9;
      // 
      // generalPage
      // 
      this.generalPage.AutoScroll = true;
      this.generalPage.Controls.Add(this.personDetailsPanel);
      this.generalPage.Controls.Add(this.groupDetailsPanel);
      this.generalPage.Location = new System.Drawing.Point(4, 22);
      this.generalPage.Name = "generalPage";
      this.generalPage.Size = new System.Drawing.Size(369, 392);
      this.generalPage.TabIndex = 0;
      this.generalPage.Text = "General";
      this.generalPage.UseVisualStyleBackColor = true;
      // 
      // personDetailsPanel
      // 
      this.personDetailsPanel.AutoScroll = true;
      this.personDetailsPanel.Controls.Add(this.managersOverirdeCheckBox);
      this.personDetailsPanel.Controls.Add(this.ManagerLabel);
      this.personDetailsPanel.Controls.Add(this.borderPanel1);
      this.personDetailsPanel.Controls.Add(this.displayNameBox);
      this.personDetailsPanel.Controls.Add(this.entityIcon);
      this.personDetailsPanel.Controls.Add(this.attributesBox);
      this.personDetailsPanel.Controls.Add(this.label5);
      this.personDetailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.personDetailsPanel.Location = new System.Drawing.Point(0, 0);
      this.personDetailsPanel.Name = "personDetailsPanel";
      this.personDetailsPanel.Size = new System.Drawing.Size(369, 392);
      this.personDetailsPanel.TabIndex = 8;
      // 
      // managersOverirdeCheckBox
      // 
      this.managersOverirdeCheckBox.AutoSize = true;
      this.managersOverirdeCheckBox.Location = new System.Drawing.Point(25, 70);
      this.managersOverirdeCheckBox.Name = "managersOverirdeCheckBox";
      this.managersOverirdeCheckBox.Size = new System.Drawing.Size(218, 17);
      this.managersOverirdeCheckBox.TabIndex = 7;
      this.managersOverirdeCheckBox.Text = "Select managers for this group manually";
      this.managersOverirdeCheckBox.UseVisualStyleBackColor = true;
      this.managersOverirdeCheckBox.CheckedChanged += new System.EventHandler(this.managersOverirdeCheckBox_CheckedChanged);
      // 
      // ManagerLabel
      // 
      this.ManagerLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ManagerLabel.Location = new System.Drawing.Point(8, 47);
      this.ManagerLabel.Name = "ManagerLabel";
      this.ManagerLabel.Size = new System.Drawing.Size(75, 21);
      this.ManagerLabel.TabIndex = 6;
      this.ManagerLabel.Text = "Managers";
      this.ManagerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // borderPanel1
      // 
      this.borderPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
      this.borderPanel1.Controls.Add(this.ManagersView);
      this.borderPanel1.Controls.Add(this.spyBar);
      this.borderPanel1.Enabled = false;
      this.borderPanel1.Location = new System.Drawing.Point(24, 93);
      this.borderPanel1.Name = "borderPanel1";
      this.borderPanel1.Padding = new System.Windows.Forms.Padding(1);
      this.borderPanel1.ShowBorder = true;
      this.borderPanel1.Size = new System.Drawing.Size(323, 160);
      this.borderPanel1.TabIndex = 5;
      // 
      // ManagersView
      // 
      this.ManagersView.BackColor = System.Drawing.SystemColors.Window;
      this.ManagersView.Columns.Add(this.ManagersColumn1);
      this.ManagersView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ManagersView.FooterHeight = 0;
      this.ManagersView.LinkColor = System.Drawing.SystemColors.HotTrack;
      this.ManagersView.Location = new System.Drawing.Point(1, 26);
      this.ManagersView.Name = "ManagersView";
      this.ManagersView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
      this.ManagersView.SelectedColor = System.Drawing.SystemColors.Highlight;
      this.ManagersView.SelectedIndex = -1;
      this.ManagersView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
      this.ManagersView.ShowBorder = false;
      this.ManagersView.Size = new System.Drawing.Size(321, 133);
      this.ManagersView.TabIndex = 1;
      this.ManagersView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.ManagersView_NeedData);
      this.ManagersView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.ManagersView_SelectionChanged);
      // 
      // ManagersColumn1
      // 
      this.ManagersColumn1.FillWidth = true;
      this.ManagersColumn1.ID = "Managers";
      this.ManagersColumn1.Text = "Managers";
      stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
      stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
      stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
      stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
      stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
      this.ManagersColumn1.TextFormat = stringFormat1;
      this.ManagersColumn1.Width = 320;
      // 
      // spyBar
      // 
      this.spyBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.spyBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddButton,
            this.DeleteButton,
            this.ClearButton});
      this.spyBar.Location = new System.Drawing.Point(1, 1);
      this.spyBar.Name = "spyBar";
      this.spyBar.Size = new System.Drawing.Size(321, 25);
      this.spyBar.TabIndex = 2;
      this.spyBar.Text = "spyBar1";
      // 
      // AddButton
      // 
      this.AddButton.Image = global::SyviNia.Analyzer.Properties.Resources.GreenPlus;
      this.AddButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.AddButton.Name = "AddButton";
      this.AddButton.Size = new System.Drawing.Size(49, 22);
      this.AddButton.Text = "Add";
      this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
      // 
      // DeleteButton
      // 
      this.DeleteButton.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
      this.DeleteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.DeleteButton.Name = "DeleteButton";
      this.DeleteButton.Size = new System.Drawing.Size(60, 22);
      this.DeleteButton.Text = "Delete";
      this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
      // 
      // ClearButton
      // 
      this.ClearButton.Image = global::SyviNia.Analyzer.Properties.Resources.Nuke;
      this.ClearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.ClearButton.Name = "ClearButton";
      this.ClearButton.Size = new System.Drawing.Size(54, 22);
      this.ClearButton.Text = "Clear";
      this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
      // 
      // displayNameBox
      // 
      this.displayNameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.displayNameBox.Location = new System.Drawing.Point(40, 16);
      this.displayNameBox.Name = "displayNameBox";
      this.displayNameBox.ReadOnly = true;
      this.displayNameBox.Size = new System.Drawing.Size(307, 20);
      this.displayNameBox.TabIndex = 0;
      // 
      // entityIcon
      // 
      this.entityIcon.Image = global::SyviNia.Analyzer.Properties.Resources.ModuleOrganization24;
      this.entityIcon.Location = new System.Drawing.Point(8, 10);
      this.entityIcon.Name = "entityIcon";
      this.entityIcon.Size = new System.Drawing.Size(24, 24);
      this.entityIcon.TabIndex = 0;
      this.entityIcon.TabStop = false;
      // 
      // attributesBox
      // 
      this.attributesBox.AcceptsReturn = true;
      this.attributesBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.attributesBox.BackColor = System.Drawing.SystemColors.Window;
      this.attributesBox.Location = new System.Drawing.Point(24, 280);
      this.attributesBox.Multiline = true;
      this.attributesBox.Name = "attributesBox";
      this.attributesBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.attributesBox.Size = new System.Drawing.Size(324, 94);
      this.attributesBox.TabIndex = 4;
      // 
      // label5
      // 
      this.label5.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label5.Location = new System.Drawing.Point(8, 256);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(75, 21);
      this.label5.TabIndex = 0;
      this.label5.Text = "Attributes";
      this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // groupDetailsPanel
      // 
      this.groupDetailsPanel.Controls.Add(this.groupMembersPanel);
      this.groupDetailsPanel.Controls.Add(this.label7);
      this.groupDetailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupDetailsPanel.Location = new System.Drawing.Point(0, 0);
      this.groupDetailsPanel.Name = "groupDetailsPanel";
      this.groupDetailsPanel.Size = new System.Drawing.Size(369, 392);
      this.groupDetailsPanel.TabIndex = 9;
      // 
      // groupMembersPanel
      // 
      this.groupMembersPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.groupMembersPanel.AutoSize = true;
      this.groupMembersPanel.Location = new System.Drawing.Point(24, 24);
      this.groupMembersPanel.Name = "groupMembersPanel";
      this.groupMembersPanel.Size = new System.Drawing.Size(333, 16);
      this.groupMembersPanel.TabIndex = 4;
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label7.Location = new System.Drawing.Point(8, 8);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(60, 13);
      this.label7.TabIndex = 0;
      this.label7.Text = "Members";
      // 
      // directoryWarningPanel
      // 
      this.directoryWarningPanel.Controls.Add(this.directoryWarningLabel);
      this.directoryWarningPanel.Controls.Add(this.pictureBox1);
      this.directoryWarningPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.directoryWarningPanel.Location = new System.Drawing.Point(8, 8);
      this.directoryWarningPanel.Name = "directoryWarningPanel";
      this.directoryWarningPanel.Size = new System.Drawing.Size(377, 40);
      this.directoryWarningPanel.TabIndex = 10;
      // 
      // directoryWarningLabel
      // 
      this.directoryWarningLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.directoryWarningLabel.Location = new System.Drawing.Point(24, 0);
      this.directoryWarningLabel.Name = "directoryWarningLabel";
      this.directoryWarningLabel.Size = new System.Drawing.Size(351, 40);
      this.directoryWarningLabel.TabIndex = 1;
      this.directoryWarningLabel.Text = "This group was imported from a {0}. Changes made here may not be retained during" +
          " the next import.";
      // 
      // pictureBox1
      // 
      this.pictureBox1.Image = global::SyviNia.Analyzer.Properties.Resources.Warning;
      this.pictureBox1.Location = new System.Drawing.Point(0, 0);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(16, 16);
      this.pictureBox1.TabIndex = 0;
      this.pictureBox1.TabStop = false;
      // 
      // OrganizationGroupDialog
      // 
      this.ClientSize = new System.Drawing.Size(393, 514);
      this.Name = "OrganizationGroupDialog";
      this.Text = "Edit Group";
      this.lowerPanel.ResumeLayout(false);
      this.clientPanel.ResumeLayout(false);
      this.buttonsPanel.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.tabControl1.ResumeLayout(false);
      this.generalPage.ResumeLayout(false);
      this.personDetailsPanel.ResumeLayout(false);
      this.personDetailsPanel.PerformLayout();
      this.borderPanel1.ResumeLayout(false);
      this.borderPanel1.PerformLayout();
      this.spyBar.ResumeLayout(false);
      this.spyBar.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.entityIcon)).EndInit();
      this.groupDetailsPanel.ResumeLayout(false);
      this.groupDetailsPanel.PerformLayout();
      this.directoryWarningPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
    #endregion
  }
}
