/*
 * A panel that lists the loader groups (vendors) for the current loader type, one radio-checked
 * row per group, with a description made from that vendor's products. Setting LoaderType rebuilds
 * the list from Info.GetFormatsList. The selection is kept by name across the rebuild; otherwise
 * it falls back to the saved "LastLoaderGroup" option, or to the only entry when there is just
 * one. Picking another group by click or by view selection clears the chosen format and raises
 * Changed. The Properties button hands type, group, format and input to a dialog and keeps the
 * format it returns. Schemas reads the selected format if there is one, else the group and type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SyviNia.Common.Display;
using SyviNia.Loader;

namespace SyviNia.Analyzer.Display {
	public class LoaderSelectionFrame : Frame {
	  private System.Windows.Forms.ToolStrip toolStrip1;
	  private System.Windows.Forms.ToolStripButton loaderPropertiesButton;
	  private List<String> availableLoaderGroups = new List<string>();
	  private Dictionary<string, string> loaderGroupDescriptions = new Dictionary<string, string>();
	  private SyviNia.Loader.Inputs.Input input;
	  private Format formatInstance;
	  /// <summary>
	  /// Index into availableLoaderGroups, with -1 meaning nothing is selected; it must be
	  /// re-derived whenever that list is rebuilt or sorted.
	  /// </summary>
	  private int selectedLoaderGroup = -1;
	  private ToolStripButton scrollButton;
	  private System.ComponentModel.IContainer components;
	  private SyviNia.Controls.BorderPanel loaderBorder;
	  private SyviNia.Controls.CheckView loaderGroupView;
	  private SyviNia.Controls.ViewColumn viewColumn4;
	  private SyviNia.Controls.ViewColumn viewColumn1;
	  private String loaderType;

	  public LoaderSelectionFrame() {      
      InitializeComponent();
    }
    
	  public string LoaderGroup {
	    get {
	      if (selectedLoaderGroup == -1)
	        return null;

	      return availableLoaderGroups[selectedLoaderGroup];
	    }
	    set {
	      // An unknown or null name gives -1, which clears the selection; Changed is not raised
	      // here.
	      selectedLoaderGroup = availableLoaderGroups.IndexOf(value);
	      ScrollToSelected();
	    }
	  }

    public SyviNia.Loader.Inputs.Input Input {
      get {
        return input;
      }
      set {
        input = value;
      }
    }

	  public Format LoaderFormat {
	    get {
	      return formatInstance;
	    }
	    set {
	      formatInstance = value;
	    }
	  }

	  private void loaderGroupView_NeedCheckState(object sender, SyviNia.Controls.NeedCheckStateEventArgs e) {
	    // Only the selected row reports checked, so at most one row is checked at a time.
	    e.State = e.Index == selectedLoaderGroup;
	  }

      private void loaderGroupView_StateClicked(object sender, SyviNia.Controls.ViewStateClickedEventArgs e) {
	    if (selectedLoaderGroup != e.ItemIndex) {
	      selectedLoaderGroup = e.ItemIndex;
	      // The format belonged to the old group; with it cleared, Schemas falls back to the
	      // group-level lookup.
	      formatInstance = null;
	      OnChanged();
	    }
	  }

      private void loaderGroupView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e) {
		  e.Item[0] = availableLoaderGroups[e.Index];
		  e.Item[1] = loaderGroupDescriptions[availableLoaderGroups[e.Index]];
	  }

    private void loaderPropertiesButton_Click(object sender, EventArgs e) {
      LoaderPropertiesDialog dialog = new LoaderPropertiesDialog();

      dialog.LoaderType = loaderType;
      dialog.LoaderGroup = LoaderGroup;
      dialog.LoaderFormat = LoaderFormat;
      dialog.Input = Input;

      if (dialog.Execute()) {
        LoaderFormat = dialog.LoaderFormat;
        OnChanged();
      }
    }

    public string LoaderType {
      get {
        return loaderType;
      }
      set {
        loaderType = value;
        UpdateAvailableLoaders();
      }
    }

	  private void UpdateAvailableLoaders() {
	    System.Collections.ICollection formatsList = Info.GetFormatsList(loaderType);
	    // Read before Clear, because LoaderGroup indexes the list that is about to be emptied.
	    string previousGroup = LoaderGroup;

	    availableLoaderGroups.Clear();
	    loaderGroupDescriptions.Clear();

	    foreach (FormatInfo formatInfo in formatsList) {
	      if (!availableLoaderGroups.Contains(formatInfo.Vendor))
	        availableLoaderGroups.Add(formatInfo.Vendor);

	      if (!loaderGroupDescriptions.ContainsKey(formatInfo.Vendor))
	        loaderGroupDescriptions.Add(formatInfo.Vendor, "");

	      // Products are appended with a trailing separator; vendor "A" with products "X" and "Y"
	      // builds "X, Y, ", which the next loop trims to "X, Y".
	      loaderGroupDescriptions[formatInfo.Vendor] += formatInfo.Product + ", ";
	    }

	    foreach (string name in availableLoaderGroups)
	      loaderGroupDescriptions[name] = loaderGroupDescriptions[name].Trim(new char[] { ' ', ',' });

	    // Sorting happens after the descriptions are filled; that is harmless because the
	    // dictionary is keyed by name, but the index must then be looked up again.
	    availableLoaderGroups.Sort();
	    selectedLoaderGroup = availableLoaderGroups.IndexOf(previousGroup);

	    // The view asks for each row's text through NeedData, so the count must match the list
	    // before any row is drawn.
	    loaderGroupView.Count = availableLoaderGroups.Count;

	    // An existing selection is kept by name and re-derived after the reload; the saved option
	    // is consulted only when nothing is selected.
	    if ((selectedLoaderGroup == -1) && (Analyzer.Options.Contains("LastLoaderGroup"))) {
	      selectedLoaderGroup = availableLoaderGroups.IndexOf(Analyzer.Options.GetString("LastLoaderGroup"));

	      if (selectedLoaderGroup != -1)
          loaderGroupView.MakeVisible(selectedLoaderGroup);
	    }

	    if ((selectedLoaderGroup == -1) && (availableLoaderGroups.Count == 1))
	      selectedLoaderGroup = 0;

        // Raised after every rebuild, even when the selection did not change.
        OnChanged();
	  }

	  public event EventHandler Changed;

      protected void OnChanged() {
        if (Changed != null)
          Changed(this, EventArgs.Empty);
      }

      public Type[] Schemas {
        get {
          try {
            if (LoaderGroup == null)
              return Type.EmptyTypes;

            if (LoaderFormat == null)
              return Info.GetSchemas(LoaderGroup, loaderType);

            return Info.GetInfo(LoaderFormat.GetType()).Schemas;
          }
          catch {
            return Type.EmptyTypes;
          }
        }
      }

      public void ScrollToSelected() {
        // Valid rejects -1, so with nothing selected no scrolling happens.
        if (loaderGroupView.Valid(selectedLoaderGroup))
          loaderGroupView.MakeVisible(selectedLoaderGroup);
      }

      private void scrollButton_Click(object sender, EventArgs e) {
        ScrollToSelected();
      }

      private void loaderGroupView_SelectionChanged(object sender, SyviNia.Controls.ViewSelectionChangedEventArgs e) {
        // The guard means repeated notifications for the same index do not clear the format or
        // raise Changed again.
        if (selectedLoaderGroup != loaderGroupView.SelectedIndex) {
          selectedLoaderGroup = loaderGroupView.SelectedIndex;
          ScrollToSelected();
          formatInstance = null;
          OnChanged();	    
        }
      }

      protected override void Dispose( bool disposing ){
        if( disposing ){
          if(components != null){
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
		private void InitializeComponent() {
          this.components = new System.ComponentModel.Container();
          System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
          System.Drawing.StringFormat stringFormat4 = new System.Drawing.StringFormat();
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoaderSelectionFrame));
          this.loaderBorder = new SyviNia.Controls.BorderPanel();
          this.loaderGroupView = new SyviNia.Controls.CheckView();
          this.viewColumn4 = new SyviNia.Controls.ViewColumn();
          this.viewColumn1 = new SyviNia.Controls.ViewColumn();
          this.toolStrip1 = new System.Windows.Forms.ToolStrip();
          this.loaderPropertiesButton = new System.Windows.Forms.ToolStripButton();
          this.scrollButton = new System.Windows.Forms.ToolStripButton();
          this.loaderBorder.SuspendLayout();
          this.toolStrip1.SuspendLayout();
          this.SuspendLayout();
          // 
          // loaderBorder
          // 
          this.loaderBorder.BorderColor = System.Drawing.SystemColors.ControlDark;
          this.loaderBorder.Controls.Add(this.loaderGroupView);
          this.loaderBorder.Controls.Add(this.toolStrip1);
          this.loaderBorder.Dock = System.Windows.Forms.DockStyle.Fill;
          this.loaderBorder.Location = new System.Drawing.Point(0, 0);
          this.loaderBorder.Name = "loaderBorder";
          this.loaderBorder.Padding = new System.Windows.Forms.Padding(1);
          this.loaderBorder.ShowBorder = true;
          this.loaderBorder.Size = new System.Drawing.Size(330, 277);
          this.loaderBorder.TabIndex = 2;
          // 
          // loaderGroupView
          // 
          this.loaderGroupView.AllowColumnClick = false;
          this.loaderGroupView.BackColor = System.Drawing.SystemColors.Window;
          this.loaderGroupView.Columns.Add(this.viewColumn4);
          this.loaderGroupView.Columns.Add(this.viewColumn1);
          this.loaderGroupView.Dock = System.Windows.Forms.DockStyle.Fill;
          this.loaderGroupView.IsRadio = true;
          this.loaderGroupView.LinkColor = System.Drawing.SystemColors.HotTrack;
          this.loaderGroupView.Location = new System.Drawing.Point(1, 26);
          this.loaderGroupView.Name = "loaderGroupView";
          this.loaderGroupView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
          this.loaderGroupView.SelectedColor = System.Drawing.SystemColors.Highlight;
          this.loaderGroupView.SelectedIndex = -1;
          this.loaderGroupView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
          this.loaderGroupView.ShowBorder = false;
          this.loaderGroupView.ShowFooter = false;
          this.loaderGroupView.ShowSelectedItem = false;
          this.loaderGroupView.Size = new System.Drawing.Size(328, 250);
          this.loaderGroupView.TabIndex = 0;
          this.loaderGroupView.NeedCheckState += new SyviNia.Controls.NeedCheckStateEventHandler(this.loaderGroupView_NeedCheckState);
          this.loaderGroupView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.loaderGroupView_NeedData);
          this.loaderGroupView.StateClicked += new SyviNia.Controls.ViewStateClickedEventHandler(this.loaderGroupView_StateClicked);
          this.loaderGroupView.SelectionChanged += new SyviNia.Controls.ViewSelectionChangedEventHandler(this.loaderGroupView_SelectionChanged);
          // 
          // viewColumn4
          // 
          this.viewColumn4.ID = "Loader";
          this.viewColumn4.Text = "Loader Group";
          stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
          stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
          stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
          stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
          stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
          this.viewColumn4.TextFormat = stringFormat2;
          this.viewColumn4.Width = 150;
          // 
          // viewColumn1
          // 
          this.viewColumn1.FillWidth = true;
          this.viewColumn1.ID = "Description";
          this.viewColumn1.Text = "Description";
          stringFormat4.Alignment = System.Drawing.StringAlignment.Near;
          stringFormat4.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
          stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
          stringFormat4.LineAlignment = System.Drawing.StringAlignment.Center;
          stringFormat4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
          this.viewColumn1.TextFormat = stringFormat4;
          this.viewColumn1.Width = 177;
          // 
          // toolStrip1
          // 
          this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
          this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loaderPropertiesButton,
            this.scrollButton});
          this.toolStrip1.Location = new System.Drawing.Point(1, 1);
          this.toolStrip1.Name = "toolStrip1";
          this.toolStrip1.Size = new System.Drawing.Size(328, 25);
          this.toolStrip1.TabIndex = 1;
          this.toolStrip1.Text = "toolStrip1";
          // 
          // loaderPropertiesButton
          // 
          this.loaderPropertiesButton.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
          this.loaderPropertiesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.loaderPropertiesButton.Name = "loaderPropertiesButton";
          this.loaderPropertiesButton.Size = new System.Drawing.Size(80, 22);
          this.loaderPropertiesButton.Text = "&Properties";
          this.loaderPropertiesButton.Click += new System.EventHandler(this.loaderPropertiesButton_Click);
          // 
          // scrollButton
          // 
          this.scrollButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.scrollButton.Image = ((System.Drawing.Image)(resources.GetObject("scrollButton.Image")));
          this.scrollButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.scrollButton.Name = "scrollButton";
          this.scrollButton.Size = new System.Drawing.Size(23, 22);
          this.scrollButton.Text = "toolStripButton1";
          this.scrollButton.Visible = false;
          this.scrollButton.Click += new System.EventHandler(this.scrollButton_Click);
          // 
          // LoaderSelectionFrame
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.Controls.Add(this.loaderBorder);
          this.Name = "LoaderSelectionFrame";
          this.Size = new System.Drawing.Size(330, 277);
          this.loaderBorder.ResumeLayout(false);
          this.loaderBorder.PerformLayout();
          this.toolStrip1.ResumeLayout(false);
          this.toolStrip1.PerformLayout();
          this.ResumeLayout(false);

		}
		#endregion
	}
}
