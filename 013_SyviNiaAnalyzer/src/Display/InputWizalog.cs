/*
 * Runs a multi-page import wizard that gathers a target storage, an input type, a loader group and
 * format, a list of inputs, filters and, when enabled, field-selection and partition settings.
 * Restore seeds the pages from the open storages and the current inputs. The page-changing handler
 * pushes the choices of the page being left into shared fields (storage, inputType,
 * potentialSchemas, availableFormats) before the next page reads them. ValidatePage gates each
 * page, OnValidate gathers messages for the whole dialog, and Commit stamps filters, loader group
 * and format onto every input, nested ones included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Controls;
using SyviNia.Database;
using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Inputs;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Pages are added in a fixed order that the constructor relies on: storages 0, input type 1,
	/// loader 2, format 3, inputs 4, filters 5, field selection 6, partitions 7.
	/// </summary>
	public class InputWizalog : SyviNia.Common.Display.Wizalog
	{
		private System.Windows.Forms.Label label2;
		private SyviNia.Controls.ViewColumn viewColumn1;
		internal System.Windows.Forms.RadioButton sqlRadioButton;
		internal System.Windows.Forms.RadioButton onlineRadioButton;
		internal System.Windows.Forms.RadioButton localRadioButton;
		internal SyviNia.Common.Display.WizalogPage loaderPage;
		private SyviNia.Common.Display.WizalogPage inputTypePage;
		private SyviNia.Controls.ViewColumn viewColumn2;
		private System.Windows.Forms.RadioButton radioWindowsEvent;
		internal System.Windows.Forms.RadioButton packetLogicRadioButton;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.FlowLayoutPanel inputTypeFlow;
		private SyviNia.Common.Display.WizalogPage storagesPage;
		private SyviNia.Controls.CheckView storagesView;
		private System.Windows.Forms.CheckBox prefixDateCheck;
		private System.Windows.Forms.TextBox newStorageBox;
		private System.Windows.Forms.RadioButton existingStorageRadio;
		private System.Windows.Forms.RadioButton createStorageRadio;
		private SyviNia.Controls.ViewColumn viewColumn3;
		private SyviNia.Controls.ViewColumn viewColumn4;
		private SyviNia.Library.Localizer localizer;
		private SyviNia.Common.Display.WizalogPage inputsPage;
		private SyviNia.Controls.BorderPanel borderPanel2;
		private System.Windows.Forms.ToolStrip toolStrip2;
		private SyviNia.Controls.TreeView inputsTree;
		private SyviNia.Controls.ViewColumn viewColumn5;
		private System.Windows.Forms.ToolStripButton clearInputsButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton addInputsButton;
		private System.Windows.Forms.ToolStripButton editInputButton;
		private System.Windows.Forms.ToolStripButton deleteInputButton;
		private SyviNia.Common.Display.WizalogPage filtersPage;
		private SyviNia.Common.Display.WizalogPage fieldSelectionPage;
		private SyviNia.Common.Display.WizalogPage partitionPage;
		private FieldSelectionFrame fieldSelectionFrame;
		private SyviNia.Common.Display.WizalogPage formatPage;
		private System.Windows.Forms.Panel specificFormatPanel;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Button formatOptionsButton;
		private System.Windows.Forms.RadioButton formatSelectRadio;
		private System.Windows.Forms.RadioButton formatDetectRadio;
		private SyviNia.Controls.CheckView formatView;
		private SyviNia.Controls.ViewColumn viewColumn6;
		private InputTreeBuilder treeBuilder;
		private SyviNia.Database.Storage storage;
		/// <summary>
		/// Backing value for ShowOpenAfterCreate; the checkbox's visibility is set alongside it.
		/// </summary>
		private bool showOpenAfterCreate;
		private InputType inputType;
		private Type[] potentialSchemas;
		/// <summary>
		/// When set by the caller, Commit may empty the child lists of top-level containers,
		/// depending on autoBlankInputContainer.
		/// </summary>
		private bool addBlankInputContainer;
		private bool isSFTP;
		/// <summary>
		/// The inputs being edited; callers read the same instance through Inputs, so edits here
		/// are visible to them without a copy step.
		/// </summary>
		private SyviNia.Loader.Inputs.InputCollection inputs = new SyviNia.Loader.Inputs.InputCollection();
		/// <summary>
		/// True while no top-level container holds explicitly listed children; adding a single-file
		/// container, editing a non-GetLatest container or deleting the last input updates it.
		/// </summary>
		private bool autoBlankInputContainer = true;

		public InputWizalog()
		{
			this.InitializeComponent();
			this.radioWindowsEvent.Visible = true;
			this.localizer = Analyzer.GetLocalizer("InputWizalog");
			Analyzer.Localize(this);
			// The support and format-request links are only offered when the loader list is not
			// restricted, that is when Restrict is null or empty.
			if ((SyviNia.Loader.Info.Restrict == null) || (SyviNia.Loader.Info.Restrict.Length == 0))
			{
				this.pageManager.AddLink(this.localizer["Email.EmailSupport"], new EventHandler(this.supportLinkLabel_LinkClicked));
				this.pageManager.AddLink(this.localizer["Email.RequestFormat"], new EventHandler(this.requestLinkLabel_LinkClicked));
			}
			// The format page is hidden by default and is only shown by Restore when exactly one
			// loader group is allowed.
			this.formatPage.Button.Visible = false;
			this.formatPage.Button.Enabled = false;
			// Indices 6 and 7 are the field-selection and partition pages in the order they were
			// added, so both stay hidden unless the ShowPartitionsAndFieldSelection option is
			// true.
			this.pageManager.PageVisible(6, Analyzer.Options.GetBoolean("ShowPartitionsAndFieldSelection", false));
			this.pageManager.PageVisible(7, Analyzer.Options.GetBoolean("ShowPartitionsAndFieldSelection", false));
			EyeCandy.UpdateUI(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat4 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat5 = new System.Drawing.StringFormat();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputWizalog));
			System.Drawing.StringFormat stringFormat6 = new System.Drawing.StringFormat();
			this.loaderPage = new SyviNia.Common.Display.WizalogPage();
			this.loaderFrame = new LoaderSelectionFrame();
			this.viewColumn4 = new SyviNia.Controls.ViewColumn();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.label2 = new System.Windows.Forms.Label();
			this.inputTypePage = new SyviNia.Common.Display.WizalogPage();
			this.inputTypeFlow = new System.Windows.Forms.FlowLayoutPanel();
			this.localRadioButton = new System.Windows.Forms.RadioButton();
			this.onlineRadioButton = new System.Windows.Forms.RadioButton();
			this.sqlRadioButton = new System.Windows.Forms.RadioButton();
			this.radioWindowsEvent = new System.Windows.Forms.RadioButton();
			this.packetLogicRadioButton = new System.Windows.Forms.RadioButton();
			this.viewColumn2 = new SyviNia.Controls.ViewColumn();
			this.storagesPage = new SyviNia.Common.Display.WizalogPage();
			this.clearExistingStorageBox = new System.Windows.Forms.CheckBox();
			this.openAfterCreateBox = new System.Windows.Forms.CheckBox();
			this.storagesView = new SyviNia.Controls.CheckView();
			this.viewColumn3 = new SyviNia.Controls.ViewColumn();
			this.prefixDateCheck = new System.Windows.Forms.CheckBox();
			this.newStorageBox = new System.Windows.Forms.TextBox();
			this.existingStorageRadio = new System.Windows.Forms.RadioButton();
			this.createStorageRadio = new System.Windows.Forms.RadioButton();
			this.inputsPage = new SyviNia.Common.Display.WizalogPage();
			this.borderPanel2 = new SyviNia.Controls.BorderPanel();
			this.inputsTree = new SyviNia.Controls.TreeView();
			this.viewColumn5 = new SyviNia.Controls.ViewColumn();
			this.toolStrip2 = new System.Windows.Forms.ToolStrip();
			this.clearInputsButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.addInputsButton = new System.Windows.Forms.ToolStripButton();
			this.splitAddInputsButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.editInputButton = new System.Windows.Forms.ToolStripButton();
			this.deleteInputButton = new System.Windows.Forms.ToolStripButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.importNowBox = new System.Windows.Forms.CheckBox();
			this.filtersPage = new SyviNia.Common.Display.WizalogPage();
			this.filtersFrame = new InputFiltersFrame();
			this.fieldSelectionPage = new SyviNia.Common.Display.WizalogPage();
			this.fieldSelectionFrame = new FieldSelectionFrame();
			this.partitionPage = new SyviNia.Common.Display.WizalogPage();
			this.partitioningFrame = new PartitioningFrame();
			this.fileInputDialog = new System.Windows.Forms.OpenFileDialog();
			this.formatPage = new SyviNia.Common.Display.WizalogPage();
			this.specificFormatPanel = new System.Windows.Forms.Panel();
			this.formatView = new SyviNia.Controls.CheckView();
			this.viewColumn6 = new SyviNia.Controls.ViewColumn();
			this.panel3 = new System.Windows.Forms.Panel();
			this.formatOptionsButton = new System.Windows.Forms.Button();
			this.formatSelectRadio = new System.Windows.Forms.RadioButton();
			this.formatDetectRadio = new System.Windows.Forms.RadioButton();

			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.loaderPage.SuspendLayout();
			this.inputTypePage.SuspendLayout();
			this.inputTypeFlow.SuspendLayout();
			this.storagesPage.SuspendLayout();
			this.inputsPage.SuspendLayout();
			this.borderPanel2.SuspendLayout();
			this.toolStrip2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.filtersPage.SuspendLayout();
			this.fieldSelectionPage.SuspendLayout();
			this.partitionPage.SuspendLayout();
			this.formatPage.SuspendLayout();
			this.specificFormatPanel.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();

			// 
			// pageManager
			// 
			this.pageManager.DisplayPage = 6;
			this.pageManager.Pages.Add(this.storagesPage);
			this.pageManager.Pages.Add(this.inputTypePage);
			this.pageManager.Pages.Add(this.loaderPage);
			this.pageManager.Pages.Add(this.formatPage);
			this.pageManager.Pages.Add(this.inputsPage);
			this.pageManager.Pages.Add(this.filtersPage);
			this.pageManager.Pages.Add(this.fieldSelectionPage);
			this.pageManager.Pages.Add(this.partitionPage);
			this.pageManager.DisplayPageChanged += new SyviNia.Common.Display.WizalogPageManagerDisplayPageChangedEventHandler(this.pageManager_DisplayPageChanged);
			this.pageManager.DisplayPageChanging += new SyviNia.Common.Display.WizalogPageManagerDisplayPageChangingEventHandler(this.pageManager_DisplayPageChanging);
			this.pageManager.Load += new System.EventHandler(this.pageManager_Load);
			
			

			//
			// loaderPage
			//
			this.loaderPage.AutoScroll = true;
			this.loaderPage.Controls.Add(this.loaderFrame);
			this.loaderPage.Description = "Select the format of your log files";
			this.loaderPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.loaderPage.HelpTopic = null;
			this.loaderPage.Indent = 0;
			this.loaderPage.Location = new System.Drawing.Point(0, 0);
			this.loaderPage.Manager = this.pageManager;
			this.loaderPage.Name = "loaderPage";
			this.loaderPage.Size = new System.Drawing.Size(392, 295);
			this.loaderPage.TabIndex = 0;
			this.loaderPage.Text = "Loader Selection";
			this.loaderPage.Title = "Loader Selection";
			
			// 
			// loaderFrame
			// 
			this.loaderFrame.BackColor = System.Drawing.Color.Transparent;
			this.loaderFrame.Dock = System.Windows.Forms.DockStyle.Fill;
			this.loaderFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.loaderFrame.Input = null;
			this.loaderFrame.LoaderFormat = null;
			this.loaderFrame.LoaderGroup = null;
			this.loaderFrame.LoaderType = null;
			this.loaderFrame.Location = new System.Drawing.Point(0, 0);
			this.loaderFrame.Name = "loaderFrame";
			this.loaderFrame.Size = new System.Drawing.Size(392, 295);
			this.loaderFrame.TabIndex = 0;
			this.loaderFrame.Changed += new System.EventHandler(this.loaderFrame_Changed);
			
			// 
			// viewColumn4
			// 
			this.viewColumn4.FillWidth = true;
			this.viewColumn4.ID = "ViewColumn";
			this.viewColumn4.Text = "Group";
			stringFormat.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn4.TextFormat = stringFormat;
			this.viewColumn4.Width = 389;
			// 
			// viewColumn1
			// 
			this.viewColumn1.FillWidth = true;
			this.viewColumn1.ID = "Input";
			this.viewColumn1.Text = "Input";
			stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat2;
			this.viewColumn1.Width = 369;
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 23);
			this.label2.TabIndex = 0;

			// 
			// inputTypePage
			// 
			this.inputTypePage.Controls.Add(this.inputTypeFlow);
			this.inputTypePage.Description = "Choose your input type";
			this.inputTypePage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.inputTypePage.HelpTopic = null;
			this.inputTypePage.Indent = 0;
			this.inputTypePage.Location = new System.Drawing.Point(0, 0);
			this.inputTypePage.Manager = this.pageManager;
			this.inputTypePage.Name = "inputTypePage";
			this.inputTypePage.Size = new System.Drawing.Size(392, 293);
			this.inputTypePage.TabIndex = 0;
			this.inputTypePage.Text = "Input Type";
			this.inputTypePage.Title = "Input Type";
			
			// 
			// inputTypeFlow
			// 
			this.inputTypeFlow.Controls.Add(this.localRadioButton);
			this.inputTypeFlow.Controls.Add(this.onlineRadioButton);
			this.inputTypeFlow.Controls.Add(this.sqlRadioButton);
			this.inputTypeFlow.Controls.Add(this.radioWindowsEvent);
			this.inputTypeFlow.Controls.Add(this.packetLogicRadioButton);
			this.inputTypeFlow.Dock = System.Windows.Forms.DockStyle.Fill;
			this.inputTypeFlow.Location = new System.Drawing.Point(0, 0);
			this.inputTypeFlow.Name = "inputTypeFlow";
			this.inputTypeFlow.Size = new System.Drawing.Size(392, 293);
			this.inputTypeFlow.TabIndex = 5;
			// 
			// localRadioButton
			// 
			this.localRadioButton.AutoSize = true;
			this.localRadioButton.Checked = true;
			this.localRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.inputTypeFlow.SetFlowBreak(this.localRadioButton, true);
			this.localRadioButton.Location = new System.Drawing.Point(3, 3);
			this.localRadioButton.Name = "localRadioButton";
			this.localRadioButton.Size = new System.Drawing.Size(198, 18);
			this.localRadioButton.TabIndex = 0;
			this.localRadioButton.TabStop = true;
			this.localRadioButton.Text = "Local or networked files and folders";
			// 
			// onlineRadioButton
			// 
			this.onlineRadioButton.AutoSize = true;
			this.onlineRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.inputTypeFlow.SetFlowBreak(this.onlineRadioButton, true);
			this.onlineRadioButton.Location = new System.Drawing.Point(3, 27);
			this.onlineRadioButton.Name = "onlineRadioButton";
			this.onlineRadioButton.Size = new System.Drawing.Size(158, 18);
			this.onlineRadioButton.TabIndex = 1;
			this.onlineRadioButton.Text = "Online files and folders (ftp)";
			// 
			// sqlRadioButton
			// 
			this.sqlRadioButton.AutoSize = true;
			this.sqlRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.inputTypeFlow.SetFlowBreak(this.sqlRadioButton, true);
			this.sqlRadioButton.Location = new System.Drawing.Point(3, 51);
			this.sqlRadioButton.Name = "sqlRadioButton";
			this.sqlRadioButton.Size = new System.Drawing.Size(133, 18);
			this.sqlRadioButton.TabIndex = 2;
			this.sqlRadioButton.Text = "Database connection";
			// 
			// radioWindowsEvent
			// 
			this.radioWindowsEvent.AutoSize = true;
			this.radioWindowsEvent.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.inputTypeFlow.SetFlowBreak(this.radioWindowsEvent, true);
			this.radioWindowsEvent.Location = new System.Drawing.Point(3, 75);
			this.radioWindowsEvent.Name = "radioWindowsEvent";
			this.radioWindowsEvent.Size = new System.Drawing.Size(127, 18);
			this.radioWindowsEvent.TabIndex = 3;
			this.radioWindowsEvent.Text = "Windows Event Log";
			// 
			// packetLogicRadioButton
			// 
			this.packetLogicRadioButton.AutoSize = true;
			this.packetLogicRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.inputTypeFlow.SetFlowBreak(this.packetLogicRadioButton, true);
			this.packetLogicRadioButton.Location = new System.Drawing.Point(3, 99);
			this.packetLogicRadioButton.Name = "packetLogicRadioButton";
			this.packetLogicRadioButton.Size = new System.Drawing.Size(157, 18);
			this.packetLogicRadioButton.TabIndex = 4;
			this.packetLogicRadioButton.Text = "Netintact PacketLogic box";
			this.packetLogicRadioButton.Visible = false;
			// 
			// viewColumn2
			// 
			this.viewColumn2.FillWidth = true;
			this.viewColumn2.ID = "Item";
			this.viewColumn2.Text = "Item";
			stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn2.TextFormat = stringFormat3;
			this.viewColumn2.Width = 269;
			// 
			// storagesPage
			// 
			this.storagesPage.Controls.Add(this.clearExistingStorageBox);
			this.storagesPage.Controls.Add(this.openAfterCreateBox);
			this.storagesPage.Controls.Add(this.storagesView);
			this.storagesPage.Controls.Add(this.prefixDateCheck);
			this.storagesPage.Controls.Add(this.newStorageBox);
			this.storagesPage.Controls.Add(this.existingStorageRadio);
			this.storagesPage.Controls.Add(this.createStorageRadio);
			this.storagesPage.Description = "Specify which storage to import data to";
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
			// clearExistingStorageBox
			// 
			this.clearExistingStorageBox.AutoSize = true;
			this.clearExistingStorageBox.Location = new System.Drawing.Point(16, 96);
			this.clearExistingStorageBox.Name = "clearExistingStorageBox";
			this.clearExistingStorageBox.Size = new System.Drawing.Size(170, 17);
			this.clearExistingStorageBox.TabIndex = 6;
			this.clearExistingStorageBox.Text = "Clear storage if it already exists";
			this.clearExistingStorageBox.UseVisualStyleBackColor = true;
			this.clearExistingStorageBox.Visible = false;
			// 
			// openAfterCreateBox
			// 
			this.openAfterCreateBox.AutoSize = true;
			this.openAfterCreateBox.Location = new System.Drawing.Point(16, 72);
			this.openAfterCreateBox.Name = "openAfterCreateBox";
			this.openAfterCreateBox.Size = new System.Drawing.Size(194, 17);
			this.openAfterCreateBox.TabIndex = 5;
			this.openAfterCreateBox.Text = "Open new storage after it is created";
			this.openAfterCreateBox.UseVisualStyleBackColor = true;
			this.openAfterCreateBox.Visible = false;
			// 
			// storagesView
			// 
			this.storagesView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
							| System.Windows.Forms.AnchorStyles.Left) 
							| System.Windows.Forms.AnchorStyles.Right)));
			this.storagesView.BackColor = System.Drawing.SystemColors.Window;
			this.storagesView.Columns.Add(this.viewColumn3);
			this.storagesView.IsRadio = true;
			this.storagesView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.storagesView.Location = new System.Drawing.Point(16, 96);
			this.storagesView.Name = "storagesView";
			this.storagesView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.storagesView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.storagesView.SelectedIndex = -1;
			this.storagesView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.storagesView.ShowFooter = false;
			this.storagesView.ShowHeader = false;
			this.storagesView.ShowSelectedItem = false;
			this.storagesView.Size = new System.Drawing.Size(368, 193);
			this.storagesView.TabIndex = 4;
			this.storagesView.NeedCheckState += new SyviNia.Controls.NeedCheckStateEventHandler(this.storagesView_NeedCheckState);
			this.storagesView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.storagesView_NeedData);
			this.storagesView.StateClicked += new SyviNia.Controls.ViewStateClickedEventHandler(this.storagesView_StateClicked);
			// 
			// viewColumn3
			// 
			this.viewColumn3.FillWidth = true;
			this.viewColumn3.ID = "ViewColumn";
			this.viewColumn3.Text = "ViewColumn";
			stringFormat4.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat4.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat4.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn3.TextFormat = stringFormat4;
			this.viewColumn3.Width = 365;
			// 
			// prefixDateCheck
			// 
			this.prefixDateCheck.AutoSize = true;
			this.prefixDateCheck.Location = new System.Drawing.Point(16, 48);
			this.prefixDateCheck.Name = "prefixDateCheck";
			this.prefixDateCheck.Size = new System.Drawing.Size(199, 17);
			this.prefixDateCheck.TabIndex = 3;
			this.prefixDateCheck.Text = "Prefix the name with the current date";
			this.prefixDateCheck.UseVisualStyleBackColor = true;
			// 
			// newStorageBox
			// 
			this.newStorageBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
							| System.Windows.Forms.AnchorStyles.Right)));
			this.newStorageBox.Location = new System.Drawing.Point(16, 24);
			this.newStorageBox.Name = "newStorageBox";
			this.newStorageBox.Size = new System.Drawing.Size(368, 20);
			this.newStorageBox.TabIndex = 2;
			this.newStorageBox.TextChanged += new System.EventHandler(this.newStorageBox_TextChanged);
			// 
			// existingStorageRadio
			// 
			this.existingStorageRadio.AutoSize = true;
			this.existingStorageRadio.Checked = true;
			this.existingStorageRadio.Location = new System.Drawing.Point(0, 72);
			this.existingStorageRadio.Name = "existingStorageRadio";
			this.existingStorageRadio.Size = new System.Drawing.Size(152, 17);
			this.existingStorageRadio.TabIndex = 1;
			this.existingStorageRadio.TabStop = true;
			this.existingStorageRadio.Text = "Import into existing Storage";
			this.existingStorageRadio.UseVisualStyleBackColor = true;
			// 
			// createStorageRadio
			// 
			this.createStorageRadio.AutoSize = true;
			this.createStorageRadio.Location = new System.Drawing.Point(0, 0);
			this.createStorageRadio.Name = "createStorageRadio";
			this.createStorageRadio.Size = new System.Drawing.Size(126, 17);
			this.createStorageRadio.TabIndex = 0;
			this.createStorageRadio.Text = "Create a new storage";
			this.createStorageRadio.UseVisualStyleBackColor = true;
			// 
			// inputsPage
			// 
			this.inputsPage.Controls.Add(this.borderPanel2);
			this.inputsPage.Controls.Add(this.panel1);
			this.inputsPage.Description = "Input selection";
			this.inputsPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.inputsPage.HelpTopic = null;
			this.inputsPage.Indent = 0;
			this.inputsPage.Location = new System.Drawing.Point(0, 0);
			this.inputsPage.Manager = this.pageManager;
			this.inputsPage.Name = "inputsPage";
			this.inputsPage.Size = new System.Drawing.Size(392, 295);
			this.inputsPage.TabIndex = 0;
			this.inputsPage.Text = "Input Selection";
			this.inputsPage.Title = "Input Selection";
			// 
			// borderPanel2
			// 
			this.borderPanel2.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.borderPanel2.Controls.Add(this.inputsTree);
			this.borderPanel2.Controls.Add(this.toolStrip2);
			this.borderPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.borderPanel2.Location = new System.Drawing.Point(0, 0);
			this.borderPanel2.Name = "borderPanel2";
			this.borderPanel2.Padding = new System.Windows.Forms.Padding(1);
			this.borderPanel2.ShowBorder = true;
			this.borderPanel2.Size = new System.Drawing.Size(392, 267);
			this.borderPanel2.TabIndex = 0;
			// 
			// inputsTree
			// 
			this.inputsTree.BackColor = System.Drawing.SystemColors.Window;
			this.inputsTree.Changing = false;
			this.inputsTree.Columns.Add(this.viewColumn5);
			this.inputsTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.inputsTree.DoubleClickExpand = false;
			this.inputsTree.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.inputsTree.Location = new System.Drawing.Point(1, 26);
			this.inputsTree.Name = "inputsTree";
			this.inputsTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.inputsTree.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.inputsTree.SelectedIndex = -1;
			this.inputsTree.SelectedNode = null;
			this.inputsTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.inputsTree.ShowBorder = false;
			this.inputsTree.ShowHeader = false;
			this.inputsTree.Size = new System.Drawing.Size(390, 240);
			this.inputsTree.TabIndex = 1;
			this.inputsTree.NeedData += new SyviNia.Controls.TreeViewNeedDataEventHandler(this.inputsTree_NeedData);
			this.inputsTree.Expanding += new SyviNia.Controls.ExpandingEventHandler(this.inputsTree_Expanding);
			this.inputsTree.Collapsing += new SyviNia.Controls.CollapsingEventHandler(this.inputsTree_Collapsing);
			this.inputsTree.DoubleClick += new EventHandler(this.inputsTree_DoubleClick);
			// 
			// viewColumn5
			// 
			this.viewColumn5.FillWidth = true;
			this.viewColumn5.ID = "ViewColumn";
			this.viewColumn5.Text = "ViewColumn";
			stringFormat5.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat5.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat5.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat5.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat5.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn5.TextFormat = stringFormat5;
			this.viewColumn5.Width = 389;
			// 
			// toolStrip2
			// 
			this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
						this.clearInputsButton,
						this.toolStripSeparator1,
						this.addInputsButton,
						this.splitAddInputsButton,
						this.editInputButton,
						this.deleteInputButton});
			this.toolStrip2.Location = new System.Drawing.Point(1, 1);
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.Size = new System.Drawing.Size(390, 25);
			this.toolStrip2.TabIndex = 0;
			this.toolStrip2.Text = "toolStrip2";
			// 
			// clearInputsButton
			// 
			this.clearInputsButton.Image = Properties.Resources.Page;
			this.clearInputsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.clearInputsButton.Name = "clearInputsButton";
			this.clearInputsButton.Size = new System.Drawing.Size(54, 22);
			this.clearInputsButton.Text = "&Clear";
			this.clearInputsButton.Click += new System.EventHandler(this.clearInputsButton_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// addInputsButton
			// 
			this.addInputsButton.Image = Properties.Resources.New;
			this.addInputsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addInputsButton.Name = "addInputsButton";
			this.addInputsButton.Size = new System.Drawing.Size(49, 22);
			this.addInputsButton.Text = "&Add";
			this.addInputsButton.Click += new System.EventHandler(this.addInputsButton_Click);
			// 
			// splitAddInputsButton
			// 
			this.splitAddInputsButton.Image = Properties.Resources.New;
			this.splitAddInputsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.splitAddInputsButton.Name = "splitAddInputsButton";
			this.splitAddInputsButton.Size = new System.Drawing.Size(58, 22);
			this.splitAddInputsButton.Text = "&Add";
			// 
			// editInputButton
			// 
			this.editInputButton.Image = Properties.Resources.Edit;
			this.editInputButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.editInputButton.Name = "editInputButton";
			this.editInputButton.Size = new System.Drawing.Size(47, 22);
			this.editInputButton.Text = "&Edit";
			this.editInputButton.Click += new System.EventHandler(this.editInputButton_Click);
			// 
			// deleteInputButton
			// 
			this.deleteInputButton.Image = Properties.Resources.Delete;
			this.deleteInputButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.deleteInputButton.Name = "deleteInputButton";
			this.deleteInputButton.Size = new System.Drawing.Size(60, 22);
			this.deleteInputButton.Text = "&Delete";
			this.deleteInputButton.Click += new System.EventHandler(this.deleteInputButton_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.importNowBox);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 267);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(392, 28);
			this.panel1.TabIndex = 2;
			// 
			// importNowBox
			// 
			this.importNowBox.AutoSize = true;
			this.importNowBox.Checked = true;
			this.importNowBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.importNowBox.Location = new System.Drawing.Point(0, 8);
			this.importNowBox.Name = "importNowBox";
			this.importNowBox.Size = new System.Drawing.Size(102, 17);
			this.importNowBox.TabIndex = 1;
			this.importNowBox.Text = "Import data now";
			this.importNowBox.UseVisualStyleBackColor = true;
			// 
			// filtersPage
			// 
			this.filtersPage.Controls.Add(this.filtersFrame);
			this.filtersPage.Description = "Define your filters";
			this.filtersPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filtersPage.HelpTopic = null;
			this.filtersPage.Indent = 0;
			this.filtersPage.Location = new System.Drawing.Point(0, 0);
			this.filtersPage.Manager = this.pageManager;
			this.filtersPage.Name = "filtersPage";
			this.filtersPage.Size = new System.Drawing.Size(392, 295);
			this.filtersPage.TabIndex = 0;
			this.filtersPage.Text = "Filters";
			this.filtersPage.Title = "Filters";
			// 
			// filtersFrame
			// 
			this.filtersFrame.BackColor = System.Drawing.Color.Transparent;
			this.filtersFrame.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filtersFrame.FilterSettings = ((System.Collections.Hashtable)(resources.GetObject("filtersFrame.FilterSettings")));
			this.filtersFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.filtersFrame.Location = new System.Drawing.Point(0, 0);
			this.filtersFrame.Name = "filtersFrame";
			this.filtersFrame.Schemas = null;
			this.filtersFrame.Size = new System.Drawing.Size(392, 295);
			this.filtersFrame.TabIndex = 0;
			// 
			// fieldSelectionPage
			// 
			this.fieldSelectionPage.Controls.Add(this.fieldSelectionFrame);
			this.fieldSelectionPage.Description = "Select fields to import";
			this.fieldSelectionPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fieldSelectionPage.HelpTopic = null;
			this.fieldSelectionPage.Indent = 0;
			this.fieldSelectionPage.Location = new System.Drawing.Point(0, 0);
			this.fieldSelectionPage.Manager = this.pageManager;
			this.fieldSelectionPage.Name = "fieldSelectionPage";
			this.fieldSelectionPage.Size = new System.Drawing.Size(392, 295);
			this.fieldSelectionPage.TabIndex = 0;
			this.fieldSelectionPage.Text = "Field Selection";
			this.fieldSelectionPage.Title = "Field Selection";
			// 
			// fieldSelectionFrame
			// 
			this.fieldSelectionFrame.BackColor = System.Drawing.Color.Transparent;
			this.fieldSelectionFrame.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fieldSelectionFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.fieldSelectionFrame.Location = new System.Drawing.Point(0, 0);
			this.fieldSelectionFrame.Name = "fieldSelectionFrame";
			this.fieldSelectionFrame.Settings = ((System.Collections.Hashtable)(resources.GetObject("fieldSelectionFrame.Settings")));
			this.fieldSelectionFrame.Size = new System.Drawing.Size(392, 295);
			this.fieldSelectionFrame.Storage = null;
			this.fieldSelectionFrame.TabIndex = 0;
			// 
			// partitionPage
			// 
			this.partitionPage.Controls.Add(this.partitioningFrame);
			this.partitionPage.Description = "Select how to partition your data";
			this.partitionPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.partitionPage.HelpTopic = null;
			this.partitionPage.Indent = 0;
			this.partitionPage.Location = new System.Drawing.Point(0, 0);
			this.partitionPage.Manager = this.pageManager;
			this.partitionPage.Name = "partitionPage";
			this.partitionPage.Size = new System.Drawing.Size(392, 295);
			this.partitionPage.TabIndex = 0;
			this.partitionPage.Text = "Partitions";
			this.partitionPage.Title = "Partitions";
			// 
			// partitioningFrame
			// 
			this.partitioningFrame.BackColor = System.Drawing.Color.Transparent;
			this.partitioningFrame.Dock = System.Windows.Forms.DockStyle.Fill;
			this.partitioningFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.partitioningFrame.Location = new System.Drawing.Point(0, 0);
			this.partitioningFrame.Name = "partitioningFrame";
			this.partitioningFrame.Settings = ((System.Collections.Hashtable)(resources.GetObject("partitioningFrame.Settings")));
			this.partitioningFrame.Size = new System.Drawing.Size(392, 295);
			this.partitioningFrame.Storage = null;
			this.partitioningFrame.TabIndex = 0;
			// 
			// fileInputDialog
			// 
			this.fileInputDialog.Filter = "All Files|*.*";
			this.fileInputDialog.Multiselect = true;
			// 
			// formatPage
			// 
			this.formatPage.Controls.Add(this.specificFormatPanel);
			this.formatPage.Controls.Add(this.formatSelectRadio);
			this.formatPage.Controls.Add(this.formatDetectRadio);
			this.formatPage.Description = "Select autodetection of the format, or select a specific log format";
			this.formatPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.formatPage.HelpTopic = null;
			this.formatPage.Indent = 0;
			this.formatPage.Location = new System.Drawing.Point(0, 0);
			this.formatPage.Manager = this.pageManager;
			this.formatPage.Name = "formatPage";
			this.formatPage.Size = new System.Drawing.Size(392, 295);
			this.formatPage.TabIndex = 0;
			this.formatPage.Text = "Format Selection";
			this.formatPage.Title = "Format Selection";
			// 
			// specificFormatPanel
			// 
			this.specificFormatPanel.Controls.Add(this.formatView);
			this.specificFormatPanel.Controls.Add(this.panel3);
			this.specificFormatPanel.Enabled = false;
			this.specificFormatPanel.Location = new System.Drawing.Point(16, 48);
			this.specificFormatPanel.Name = "specificFormatPanel";
			this.specificFormatPanel.Size = new System.Drawing.Size(368, 232);
			this.specificFormatPanel.TabIndex = 2;
			// 
			// formatView
			// 
			this.formatView.BackColor = System.Drawing.SystemColors.Window;
			this.formatView.Columns.Add(this.viewColumn6);
			this.formatView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.formatView.IsRadio = true;
			this.formatView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.formatView.Location = new System.Drawing.Point(0, 0);
			this.formatView.Name = "formatView";
			this.formatView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.formatView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.formatView.SelectedIndex = -1;
			this.formatView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.formatView.ShowFooter = false;
			this.formatView.ShowHeader = false;
			this.formatView.Size = new System.Drawing.Size(368, 200);
			this.formatView.TabIndex = 1;
			this.formatView.NeedCheckState += new SyviNia.Controls.NeedCheckStateEventHandler(this.formatView_NeedCheckState);
			this.formatView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.formatView_NeedData);
			this.formatView.StateClicked += new SyviNia.Controls.ViewStateClickedEventHandler(this.formatView_StateClicked);
			// 
			// viewColumn6
			// 
			this.viewColumn6.FillWidth = true;
			this.viewColumn6.ID = "ViewColumn";
			this.viewColumn6.Text = "ViewColumn";
			stringFormat6.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat6.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat6.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat6.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat6.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn6.TextFormat = stringFormat6;
			this.viewColumn6.Width = 365;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.formatOptionsButton);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(0, 200);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(368, 32);
			this.panel3.TabIndex = 0;
			this.panel3.Visible = false;
			// 
			// formatOptionsButton
			// 
			this.formatOptionsButton.Location = new System.Drawing.Point(288, 8);
			this.formatOptionsButton.Name = "formatOptionsButton";
			this.formatOptionsButton.Size = new System.Drawing.Size(75, 23);
			this.formatOptionsButton.TabIndex = 0;
			this.formatOptionsButton.Text = "Options...";
			this.formatOptionsButton.UseVisualStyleBackColor = true;
			this.formatOptionsButton.Click += new System.EventHandler(this.formatOptionsButton_Click);
			// 
			// formatSelectRadio
			// 
			this.formatSelectRadio.AutoSize = true;
			this.formatSelectRadio.Location = new System.Drawing.Point(0, 24);
			this.formatSelectRadio.Name = "formatSelectRadio";
			this.formatSelectRadio.Size = new System.Drawing.Size(98, 17);
			this.formatSelectRadio.TabIndex = 1;
			this.formatSelectRadio.TabStop = true;
			this.formatSelectRadio.Text = "Use this format:";
			this.formatSelectRadio.UseVisualStyleBackColor = true;
			this.formatSelectRadio.CheckedChanged += new System.EventHandler(this.FormatDetectChanged);
			// 
			// formatDetectRadio
			// 
			this.formatDetectRadio.AutoSize = true;
			this.formatDetectRadio.Location = new System.Drawing.Point(0, 0);
			this.formatDetectRadio.Name = "formatDetectRadio";
			this.formatDetectRadio.Size = new System.Drawing.Size(170, 17);
			this.formatDetectRadio.TabIndex = 0;
			this.formatDetectRadio.TabStop = true;
			this.formatDetectRadio.Text = "Automatically detect the format";
			this.formatDetectRadio.UseVisualStyleBackColor = true;
			this.formatDetectRadio.CheckedChanged += new System.EventHandler(this.FormatDetectChanged);
			// 
			// InputWizalog
			// 
			this.ClientSize = new System.Drawing.Size(554, 390);
			this.Name = "InputWizalog";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.loaderPage.ResumeLayout(false);
			this.inputTypePage.ResumeLayout(false);
			this.inputTypeFlow.ResumeLayout(false);
			this.inputTypeFlow.PerformLayout();
			this.storagesPage.ResumeLayout(false);
			this.storagesPage.PerformLayout();
			this.inputsPage.ResumeLayout(false);
			this.borderPanel2.ResumeLayout(false);
			this.borderPanel2.PerformLayout();
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.filtersPage.ResumeLayout(false);
			this.fieldSelectionPage.ResumeLayout(false);
			this.partitionPage.ResumeLayout(false);
			this.formatPage.ResumeLayout(false);
			this.formatPage.PerformLayout();
			this.specificFormatPanel.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void supportLinkLabel_LinkClicked(object sender, EventArgs e)
		{
			Analyzer.EmailSupport(this.localizer["Email.EmailSupportSubject"]);
		}

		private void requestLinkLabel_LinkClicked(object sender, EventArgs e)
		{
			// Opens the format-request link from the application strings with the shell's default
			// handler.
			System.Diagnostics.Process.Start(Analyzer.AppStrings["Links.Web.FormatRequest"]);
		}

		public SyviNia.Database.Storage Storage
		{
			get { return this.storage; }
			// A non-null storage selects the existing-storage radio; either way the same storage
			// is passed to the field-selection and partition frames so their settings match it.
			set
			{
				this.storage = value;
				this.existingStorageRadio.Checked = (value != null);
				this.fieldSelectionFrame.Storage = this.storage;
				this.partitioningFrame.Storage = this.storage;
			}
		}

		public bool ShowExistingStorages
		{
			get
			{
				return this.showExistingStorages;
			}
			// Turning this off first forces new-storage mode and then disables the create radio,
			// so the user is locked into creating a storage. Hiding existingStorageRadio also
			// makes OnValidate and ValidatePage skip the check for an existing storage of the same
			// name.
			set
			{
				this.showExistingStorages = value;
				if (!this.showExistingStorages)
				{
					this.NewStorage = true;
				}
				this.createStorageRadio.Enabled = this.showExistingStorages;
				this.existingStorageRadio.Visible = this.showExistingStorages;
				this.storagesView.Visible = this.showExistingStorages;
			}
		}

		public bool ShowPrefixDateCheck
		{
			get
			{
				return this.showPrefixDateCheck;
			}
			set
			{
				this.showPrefixDateCheck = value;
				this.prefixDateCheck.Visible = value;
			}
		}

		public bool ShowOpenAfterCreate
		{
			get
			{
				return this.showOpenAfterCreate;
			}
			set
			{
				this.showOpenAfterCreate = value;
				this.openAfterCreateBox.Visible = value;
			}
		}

		public bool ShowClearIfExists
		{
			set { this.clearExistingStorageBox.Visible = value; }
		}

		public bool ClearExistingStorage
		{
			get { return this.clearExistingStorageBox.Checked; }
			set { this.clearExistingStorageBox.Checked = value; }
		}

		public bool OpenAfterCreate
		{
			get { return this.openAfterCreateBox.Checked; }
			set { this.openAfterCreateBox.Checked = value; }
		}

		public bool NewStorage
		{
			get
			{
				return this.createStorageRadio.Checked;
			}
			// The two radios share storagesPage, so checking one unchecks the other; false
			// therefore means existing-storage mode.
			set
			{
				if (value)
				{
					this.createStorageRadio.Checked = true;
				}
				else
				{
					this.existingStorageRadio.Checked = true;
				}
			}
		}

		public string NewStorageName
		{
			get
			{
				return this.newStorageBox.Text.Trim();
			}
			// The value must not be null because Trim is called on it. Changing the text also
			// fires newStorageBox_TextChanged, which switches the page to create mode.
			set
			{
				this.newStorageBox.Text = value.Trim();
			}
		}

		public bool NewStoragePrefixDate
		{
			get
			{
				return this.prefixDateCheck.Checked;
			}
			set
			{
				this.prefixDateCheck.Checked = value;
			}
		}

		public bool ImportNow
		{
			get
			{
				return this.importNowBox.Checked;
			}
			set
			{
				this.importNowBox.Checked = value;
			}
		}

		public SyviNia.Loader.Inputs.InputCollection Inputs
		{
			get
			{
				return this.inputs;
			}
		}

		private List<string> availableLoaderGroups = new List<string>();
		/// <summary>
		/// Index into availableFormats of the checked format row, or -1 before any is chosen; -1 is
		/// turned into 0 before a format is created.
		/// </summary>
		private int selectedFormatIndex = -1;
		private List<FormatInfo> availableFormats = new List<FormatInfo>();
		private Dictionary<string, string> loaderGroupDescriptions = new Dictionary<string, string>();

		public Hashtable FieldSelectionSettings
		{
			get { return this.fieldSelectionFrame.Settings; }
			set { this.fieldSelectionFrame.Settings = value; }
		}

		public Hashtable PartitionSettings
		{
			get { return this.partitioningFrame.Settings; }
			set { this.partitioningFrame.Settings = value; }
		}

		/// <summary>
		/// Index into Analyzer.Storages of the checked storage row, or -1 when none is checked;
		/// both validators reject -1 in existing-storage mode.
		/// </summary>
		private int selectedStorageIndex = -1;
		private bool showExistingStorages = true;
		private bool showPrefixDateCheck = true;

		public InputType InputType
		{
			// Checks the radio matching the type so the input type page shows it, then recomputes
			// the loader type; a value with no case leaves the radios as they are.
			set
			{
				this.inputType = value;
				switch (this.inputType)
				{
					case InputType.File: this.localRadioButton.Checked = true; break;
					case InputType.Ftp: this.onlineRadioButton.Checked = true; break;
					case InputType.PacketLogic: this.packetLogicRadioButton.Checked = true; break;
					case InputType.WindowsEventLog: this.radioWindowsEvent.Checked = true; break;
					case InputType.Database: this.sqlRadioButton.Checked = true; break;
				}
				this.UpdateAvailableLoaders();
			}
			get
			{
				return this.inputType;
			}
		}

		public string LoaderGroup
		{
			get { return this.loaderFrame.LoaderGroup; }
			set { this.loaderFrame.LoaderGroup = value; }
		}

		public SyviNia.Loader.Format LoaderFormat
		{
			get { return this.loaderFrame.LoaderFormat; }
			set { this.loaderFrame.LoaderFormat = value; }
		}

		public Type[] PotentialSchemas
		{
			get { return this.potentialSchemas; }
		}

		public bool AddBlankInputContainer
		{
			get
			{
				return this.addBlankInputContainer;
			}
			set
			{
				this.addBlankInputContainer = value;
			}
		}

		private void UpdatePotentialSchemas()
		{
			// The schemas come from the current loader selection and are sorted in place by schema
			// name, so filters, field selection and partitions all list them in the same order.
			this.potentialSchemas = this.loaderFrame.Schemas;
			Array.Sort(this.potentialSchemas, delegate(Type a, Type b)
			{
				return string.Compare(SyviNia.Loader.Info.GetSchemaName(a), SyviNia.Loader.Info.GetSchemaName(b));
			});
			this.filtersFrame.Schemas = this.potentialSchemas;
			// Each frame is prepared with the new schema list before CullTo trims it to those
			// schemas.
			this.fieldSelectionFrame.Prepare(this.potentialSchemas);
			this.partitioningFrame.Prepare(this.potentialSchemas);
			this.fieldSelectionFrame.CullTo(this.potentialSchemas);
			this.partitioningFrame.CullTo(this.potentialSchemas);
		}

		public void UseSettings(SyviNia.Loader.Inputs.Input input)
		{
			// Group and format are set first; the InputType setter that follows then sets the
			// loader type from the input's class.
			this.LoaderGroup = input.Group;
			this.LoaderFormat = input.Format;
			this.InputType = InputTypeByInput(input);
			this.filtersFrame.Restore(input);
		}

		protected override void Restore()
		{
			// The view is virtual: setting Count makes it ask for rows through
			// storagesView_NeedData, and check marks come from selectedStorageIndex.
			this.selectedStorageIndex = Analyzer.Storages.IndexOf(this.Storage);
			this.storagesView.Images = Icons.Toolbar.ImageList;
			this.storagesView.Count = Analyzer.Storages.Count;
			// With no storages at all, only create mode is possible, so the existing option and
			// list are disabled and hidden.
			if (Analyzer.Storages.Count == 0)
			{
				this.existingStorageRadio.Enabled = false;
				this.createStorageRadio.Checked = true;
				this.storagesView.Visible = false;
			}
			// This runs after the empty-list case, so a non-null Storage still checks the existing
			// radio.
			if (this.Storage != null)
			{
				this.existingStorageRadio.Checked = true;
			}
			else
			{
				this.createStorageRadio.Checked = true;
			}
			this.treeBuilder = new InputTreeBuilder();
			this.inputsTree.Images = Icons.Toolbar.ImageList;
			// The file dialog opens in the remembered Logs folder when it still exists, otherwise
			// in the user's documents folder.
			if (Directory.Exists(Analyzer.Paths["Logs"]))
			{
				this.fileInputDialog.InitialDirectory = Analyzer.Paths["Logs"];
			}
			else
			{
				this.fileInputDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}
			this.autoBlankInputContainer = true;
			// Any top-level container that already holds children turns automatic blanking off, so
			// Commit will not clear inputs the caller supplied.
			foreach (SyviNia.Loader.Inputs.Input input in this.inputs)
			{
				if (input is InputContainer && ((InputContainer)input).Inputs.Count > 0)
				{
					this.autoBlankInputContainer = false;
				}
			}
			this.UpdateInputsTree();
			this.UpdateAvailableLoaders();
			this.UpdatePotentialSchemas();
			// With exactly one allowed loader group, the group is fixed, the type is forced to
			// File, and the input type and loader pages are hidden in favor of the format page.
			if (SyviNia.Loader.Info.Restrict != null && SyviNia.Loader.Info.Restrict.Length == 1)
			{
				this.loaderFrame.LoaderGroup = SyviNia.Loader.Info.Restrict[0];
				Analyzer.Options.SetString("LastLoaderGroup", SyviNia.Loader.Info.Restrict[0]);
				this.InputType = InputType.File;
				this.inputTypePage.Button.Enabled = false;
				this.inputTypePage.Button.Visible = false;
				this.loaderPage.Button.Enabled = false;
				this.loaderPage.Button.Visible = false;
				this.formatPage.Button.Visible = true;
				this.formatPage.Button.Enabled = true;
			}
		}

		protected override void Commit()
		{
			// The chosen group is saved first so the next run can preselect it.
			Analyzer.Options["LastLoaderGroup"] = LoaderGroup;
			foreach (SyviNia.Loader.Inputs.Input input in this.inputs)
			{
				this.filtersFrame.Commit(input);
				
				// Only top-level containers are emptied, and only when the caller asked for blank
				// containers and no children were added or kept by the user; the containers
				// themselves remain in inputs.
				if (this.AddBlankInputContainer && this.autoBlankInputContainer && input is InputContainer)
				{
					((InputContainer)input).Inputs.Clear();
				}
			}
			// Runs after filters are committed so that every nested input, at any depth, ends up
			// with the same group and format.
			this.RecurseSetLoader(this.inputs, LoaderGroup, LoaderFormat);
			this.fieldSelectionFrame.UpdateSettings();
			this.partitioningFrame.UpdateSettings();
		}

		/// <summary>
		/// Walks the tree depth first; only InputContainer entries are descended into, other inputs
		/// are just stamped.
		/// </summary>
		private void RecurseSetLoader(SyviNia.Loader.Inputs.InputCollection inputs, string group, SyviNia.Loader.Format format)
		{
			foreach (SyviNia.Loader.Inputs.Input input in inputs)
			{
				input.Group = group;
				input.Format = format;
				if (input is InputContainer)
				{
					this.RecurseSetLoader(((InputContainer)input).Inputs, group, format);
				}
			}
		}

		/// <summary>
		/// Unlike ValidatePage, this collects a readable message for each problem instead of
		/// stopping at the first one.
		/// </summary>
		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);
			if (this.existingStorageRadio.Checked)
			{
				if (this.selectedStorageIndex == -1)
				{
					e.Append("You must select a storage");
				}
				else if ((Analyzer.Storages.Valid(this.selectedStorageIndex)) && (Analyzer.Storages[this.selectedStorageIndex].ReadOnly))
				{
					e.Append("You can not select a read only storage");
				}
			}
			else if (this.createStorageRadio.Checked)
			{
				// Only the file-name part is checked for invalid characters: for "Archive/Weekly"
				// the check sees "Weekly".
				if (this.newStorageBox.Text.Trim().Length == 0)
				{
					e.Append("You must enter a storage name");
				}
				else if (!PathHelper.ValidFilename(System.IO.Path.GetFileName(this.newStorageBox.Text)))
				{
					e.Append("Storage name contains invalid characters");
				}
				else if (this.existingStorageRadio.Visible)
				{
					// A relative name is placed under the Storages path, so "Weekly" is looked up
					// as that folder combined with "Weekly"; a rooted path is used as typed.
					string fullpath = Path.IsPathRooted(this.newStorageBox.Text) ? this.newStorageBox.Text : Path.Combine(Analyzer.Paths["Storages"], this.newStorageBox.Text);
					if (Storage.IsStorage(fullpath))
					{
						e.Append("Specified storage already exists");
					}
				}
			}
			if (this.LoaderGroup == null)
			{
				e.Append("You must select a loader");
			}
			if (this.inputs.Count == 0)
			{
				e.Append("You must add at least one input");
			}
			this.filtersFrame.OnValidate(e);
		}

		/// <summary>
		/// Returns Invalid without a message; the same storage, loader, input and filter rules as
		/// OnValidate decide each page, and pages with no rule are Valid.
		/// </summary>
		protected override SyviNia.Common.Display.WizalogPageStatus ValidatePage(SyviNia.Common.Display.WizalogPage page)
		{
			if (page == this.storagesPage)
			{
				// NewStorage reads createStorageRadio, so this branch matches the create-storage
				// branch of OnValidate.
				if (this.NewStorage)
				{
					if (this.NewStorageName.Trim() == "" ||
						!PathHelper.ValidFilename(System.IO.Path.GetFileName(this.newStorageBox.Text)) ||
						(this.existingStorageRadio.Visible && Storage.IsStorage(Path.IsPathRooted(this.newStorageBox.Text) ? this.newStorageBox.Text : Path.Combine(Analyzer.Paths["Storages"], this.newStorageBox.Text))))
					{
						return WizalogPageStatus.Invalid;
					}
				}
				else
				{
					if (this.selectedStorageIndex == -1)
					{
						return WizalogPageStatus.Invalid;
					}
					if (Analyzer.Storages.Valid(this.selectedStorageIndex) && Analyzer.Storages[this.selectedStorageIndex].ReadOnly)
					{
						return WizalogPageStatus.Invalid;
					}
				}
			}
			else if (page == this.inputTypePage)
			{
				bool v = false;
				// The page is valid once any radio in the flow panel is checked, the hidden
				// PacketLogic radio included.
				foreach (Control c in this.inputTypeFlow.Controls)
				{
					if (c is RadioButton)
					{
						v = v || ((RadioButton)c).Checked;
					}
				}
				if (!v)
				{
					return WizalogPageStatus.Invalid;
				}
			}
			else if (page == this.loaderPage)
			{
				if (this.LoaderGroup == null)
				{
					return WizalogPageStatus.Invalid;
				}
			}
			else if (page == this.inputsPage)
			{
				if (this.inputs.Count == 0)
				{
					return WizalogPageStatus.Invalid;
				}
			}
			else if (page == this.filtersPage)
			{
				// A fresh argument object collects only the filter frame's own problems, so other
				// dialog errors cannot make this page invalid.
				ValidateEventArgs validator = new ValidateEventArgs();
				this.filtersFrame.OnValidate(validator);
				if (!validator.Valid)
				{
					return WizalogPageStatus.Invalid;
				}
			}
			return WizalogPageStatus.Valid;
		}

		private void pageManager_DisplayPageChanged(object sender, SyviNia.Common.Display.WizalogPageManagerDisplayPageChangedEventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		public static InputType InputTypeByInput(SyviNia.Loader.Inputs.Input input)
		{
			// Type tests run in this order; any input that is none of these classes counts as
			// File, so PacketLogic is never returned here.
			if (input is InputDatabaseContainer || input is InputServerContainer || input is InputTable)
			{
				return InputType.Database;
			}
			if (input is InputEventPCContainer)
			{
				return InputType.WindowsEventLog;
			}
			if (input is InputOnlineContainer)
			{
				return InputType.Ftp;
			}
			return InputType.File;
		}

		/// <summary>
		/// The returned string is used as the loader type of the loader frame and as the vendor key
		/// when the format page lists formats; File, Ftp and PacketLogic all share "STREAM".
		/// </summary>
		public static string LoaderTypeByInputType(InputType type)
		{
			switch (type)
			{
				case InputType.File:
				case InputType.Ftp:
				case InputType.PacketLogic:
					return "STREAM";
				case InputType.Database:
					return "SQL";
				case InputType.WindowsEventLog:
					return "NT";
				default:
					return null;
			}
		}

		/// <summary>
		/// The FromPage branches save what the page being left decided; the ToPage branches then
		/// prepare the page being entered from that saved state.
		/// </summary>
		private void pageManager_DisplayPageChanging(object sender, SyviNia.Common.Display.WizalogPageManagerDisplayPageChangingEventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (e.FromPage == this.storagesPage.Index)
				{
					// Leaving the storages page turns the checked row into the Storage object; in
					// create mode, or with no row checked, Storage becomes null.
					if (this.existingStorageRadio.Checked && this.selectedStorageIndex != -1)
					{
						Storage = Analyzer.Storages[this.selectedStorageIndex];
					}
					else
					{
						Storage = null;
					}
				}
				else if (e.FromPage == this.inputTypePage.Index)
				{
					// The radios are tested in a fixed order and the first checked one wins; with
					// none checked, inputType keeps its previous value.
					if (this.localRadioButton.Checked)
					{
						this.inputType = InputType.File;
					}
					else if (this.onlineRadioButton.Checked)
					{
						this.inputType = InputType.Ftp;
					}
					else if (this.packetLogicRadioButton.Checked)
					{
						this.inputType = InputType.PacketLogic;
					}
					else if (this.sqlRadioButton.Checked)
					{
						this.inputType = InputType.Database;
					}
					else if (this.radioWindowsEvent.Checked)
					{
						this.inputType = InputType.WindowsEventLog;
					}
					this.UpdateAvailableLoaders();
				}
				else if (e.FromPage == this.loaderPage.Index)
				{
					// Leaving the loader page refreshes the schema list that the filter, field and
					// partition pages use.
					this.UpdatePotentialSchemas();
				}
				else if (e.FromPage == this.fieldSelectionPage.Index)
				{
					this.fieldSelectionFrame.UpdateSettings();
				}
				else if (e.FromPage == this.partitionPage.Index)
				{
					this.partitioningFrame.UpdateSettings();
				}
				if (e.ToPage == this.filtersPage.Index)
				{
					this.filtersFrame.BuildFilterTabs();
				}
				else if (e.ToPage == this.inputsPage.Index)
				{
					// The add menu is rebuilt each time the inputs page is entered, so it always
					// matches the current input type.
					this.splitAddInputsButton.DropDownItems.Clear();
					switch (this.inputType)
					{
						case InputType.File:
							this.addInputsButton.Visible = false;
							this.splitAddInputsButton.Visible = true;
							this.splitAddInputsButton.DropDownItems.Add("Add &Folder", Icons.Toolbar.GetImage("Folder"), this.addInputsButton_Click);
							this.splitAddInputsButton.DropDownItems.Add("Add F&ile", Icons.Toolbar.GetImage("Page"), this.AddSingleFileInput);
							this.isSFTP = false;
							break;
						case InputType.Ftp:
							this.addInputsButton.Visible = false;
							this.splitAddInputsButton.Visible = true;
							this.splitAddInputsButton.DropDownItems.Add("Add &FTP", Icons.Toolbar.GetImage("Computer"), this.addFTPButton_Click);
							this.splitAddInputsButton.DropDownItems.Add("Add &SFTP", Icons.Toolbar.GetImage("Computer"), this.addSFTPButton_Click);
							break;
						default:
							this.isSFTP = false;
							this.addInputsButton.Visible = true;
							this.splitAddInputsButton.Visible = false;
							break;
					}
				}
				else if (e.ToPage == this.formatPage.Index)
				{
					this.availableFormats.Clear();

					// Formats are listed for the current loader type and group, then sorted by
					// product name.
					foreach (FormatInfo format in SyviNia.Loader.Info.GetFormatsByVendor(LoaderTypeByInputType(this.inputType), this.loaderFrame.LoaderGroup))
					{
						this.availableFormats.Add(format);
					}
					this.availableFormats.Sort(delegate(FormatInfo a, FormatInfo b)
					{
						return a.Product.CompareTo(b.Product);
					});
					this.selectedFormatIndex = -1;
					if (this.loaderFrame.LoaderFormat != null)
					{
						// The loop does not stop early, so when several formats share the current
						// format's type, the last one in sorted order is checked.
						for (int i = 0; i < availableFormats.Count; i++)
						{
							if (availableFormats[i].FormatType == this.loaderFrame.LoaderFormat.GetType())
							{
								this.selectedFormatIndex = i;
							}
						}
						// Checking a radio fires FormatDetectChanged when its state changes. If
						// the current format's type is not in the list, the index is still -1 at
						// that point, so the handler picks index 0 and replaces the format with a
						// new instance of the first listed format when the types differ.
						this.formatSelectRadio.Checked = true;
					}
					else
					{
						this.formatDetectRadio.Checked = true;
					}
					// The row index defaults to the first format so that switching to "Use this
					// format" later has a row to use.
					if (this.selectedFormatIndex == -1)
					{
						this.selectedFormatIndex = 0;
					}
					// Setting Count last makes the view request rows only after the list and index
					// are final.
					this.formatView.Count = this.availableFormats.Count;
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void AddSingleFileInput(object sender, EventArgs e)
		{
			DialogResult result = fileInputDialog.ShowDialog();
			if (result != DialogResult.OK || fileInputDialog.FileNames.Length == 0)
			{
				return;
			}
			// The folder of the first chosen file becomes the remembered Logs path and the
			// container's path; the container is neither recursive nor GetLatest, so it holds just
			// the chosen files.
			string dir = Path.GetDirectoryName(fileInputDialog.FileNames[0]);
			Analyzer.Paths["Logs"] = dir;
			InputContainer newInput = new InputContainer();
			newInput.Path = dir;
			newInput.GetLatest = false;
			newInput.Recursive = false;
			newInput.AddInputs(fileInputDialog.FileNames);
			this.inputs.Add(newInput);
			// The user listed these files explicitly, so Commit must not empty this container.
			this.autoBlankInputContainer = false;
			this.UpdateInputsTree();
		}

		private PartitioningFrame partitioningFrame;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox importNowBox;
		private LoaderSelectionFrame loaderFrame;
		private InputFiltersFrame filtersFrame;
		private System.Windows.Forms.OpenFileDialog fileInputDialog;
		private System.Windows.Forms.ToolStripDropDownButton splitAddInputsButton;
		private System.Windows.Forms.CheckBox openAfterCreateBox;
		private System.Windows.Forms.CheckBox clearExistingStorageBox;

		private void UpdateAvailableLoaders()
		{
			this.loaderFrame.LoaderType = LoaderTypeByInputType(inputType);
		}

		private void UpdateInputsTree()
		{
			// Changing is raised while the nodes are rebuilt and reset in finally even if the
			// builder throws.
			this.inputsTree.Changing = true;
			try
			{
				this.inputsTree.Nodes.Clear();
				this.treeBuilder.AddTreeViewNodes(this.inputsTree.Nodes, this.inputs, false);
			}
			finally
			{
				this.inputsTree.Changing = false;
			}
		}

		private void storagesView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
		{
			this.storagesView.Stripe(e, SyviNia.Library.EyeCandy.Colors.Stripe);
			e.Item[0] = Analyzer.Storages[e.Index].DisplayName;
			e.Item.Image = Icons.Toolbar["Storage"];
		}

		private void storagesView_NeedCheckState(object sender, SyviNia.Controls.NeedCheckStateEventArgs e)
		{
			// Only the row equal to selectedStorageIndex shows as checked, giving radio behaviour
			// over a virtual list.
			e.State = (e.Index == this.selectedStorageIndex);
		}

		private void storagesView_StateClicked(object sender, SyviNia.Controls.ViewStateClickedEventArgs e)
		{
			// Clicking a row also switches to existing-storage mode; Invalidate repaints so the
			// previous check mark clears.
			this.selectedStorageIndex = e.ItemIndex;
			this.existingStorageRadio.Checked = true;
			this.storagesView.Invalidate();
		}

		private void newStorageBox_TextChanged(object sender, EventArgs e)
		{
			// Typing a name implies creating a storage, so the create radio is checked.
			this.createStorageRadio.Checked = true;
		}

		private void addSFTPButton_Click(object sender, EventArgs e)
		{
			this.isSFTP = true;
			this.addInputsButton_Click(sender, e);
		}

		private void addFTPButton_Click(object sender, EventArgs e)
		{
			this.isSFTP = false;
			this.addInputsButton_Click(sender, e);
		}

		private void addInputsButton_Click(object sender, EventArgs e)
		{
			SyviNia.Loader.Inputs.InputContainer newInput;
			// The container class follows the checked input type radio; PacketLogic has no case
			// here, so nothing is added for it.
			if (this.localRadioButton.Checked)
			{
				newInput = new InputContainer();
			}
			else if (this.onlineRadioButton.Checked)
			{
				newInput = new InputOnlineContainer();
			}
			else if (this.sqlRadioButton.Checked)
			{
				newInput = new InputServerContainer();
			}
			else if (this.radioWindowsEvent.Checked)
			{
				newInput = new InputEventPCContainer();
			}
			else
			{
				newInput = null;
			}
			if (newInput != null)
			{
				newInput.Group = this.LoaderGroup;
				newInput.Format = this.LoaderFormat;
				newInput.Path = Analyzer.Paths["Logs"];
				if (this.onlineRadioButton.Checked)
				{
					if (isSFTP)
					{
						((InputOnlineContainer)newInput).ConnectionType = "sftp://";
					}
					else
					{
						((InputOnlineContainer)newInput).ConnectionType = "ftp://";
					}
				}
				// The mask last used is offered again, and an empty stored mask becomes "*".
				newInput.Mask = Analyzer.Options.GetString("LastLoaderFileMask");
				if(newInput.Mask == "")
				{
					newInput.Mask = "*";
				}
				InputEditDialog inputEdit = new InputEditDialog(newInput, InputEditDialog.Mode.GeneralOnly, false, false, true);
				// Event-log containers are not updated by the dialog itself; instead one clone is
				// added per server it returns.
				inputEdit.UpdateInput = !(newInput is InputEventPCContainer);
				if (inputEdit.Execute(this))
				{
					Analyzer.Options["LastLoaderFileMask"] = newInput.Mask;
					if (newInput is InputEventPCContainer)
					{
						foreach (string server in inputEdit.GetEventServers)
						{
							SyviNia.Loader.Inputs.InputEventPCContainer computerInput = ((SyviNia.Loader.Inputs.InputEventPCContainer)newInput.Clone());
							// Each clone takes the server as both its name and its path, so one
							// log source is added per computer.
							computerInput.InputName = server;
							computerInput.Path = server;
							this.inputs.Add(computerInput);
						}
					}
					else
					{
						this.inputs.Add(newInput);
					}
					this.UpdateInputsTree();
				}
				// The container's path is remembered as the Logs folder whether or not the dialog
				// was accepted.
				Analyzer.Paths["Logs"] = newInput.Path;
			}
		}

		private void editInputButton_Click(object sender, EventArgs e)
		{
			EditInput();
		}

		private void EditInput()
		{
			if (this.inputsTree.SelectedNode != null)
			{
				// The selected input is edited in place; the tree is rebuilt only if the dialog
				// was accepted.
				InputEditDialog inputEdit = new InputEditDialog((SyviNia.Loader.Inputs.Input)this.inputsTree.SelectedNode.UserData, InputEditDialog.Mode.GeneralOnly, false, true, false);
				inputEdit.UpdateInput = !(((SyviNia.Loader.Inputs.Input)this.inputsTree.SelectedNode.UserData) is SyviNia.Loader.Inputs.InputEventPCContainer);
				if (inputEdit.Execute())
				{
					SyviNia.Loader.Inputs.Input o = (SyviNia.Loader.Inputs.Input)this.inputsTree.SelectedNode.UserData;
					// A container that no longer takes the latest files now holds a fixed list, so
					// automatic blanking is turned off.
					if (o is SyviNia.Loader.Inputs.InputContainer && !((SyviNia.Loader.Inputs.InputContainer)o).GetLatest)
					{
						this.autoBlankInputContainer = false;
					}
					this.UpdateInputsTree();
				}
			}
		}

		private void deleteInputButton_Click(object sender, EventArgs e)
		{
			DeleteInput();
		}

		private void DeleteInput()
		{
			if (this.inputsTree.SelectedNode != null)
			{
				SyviNia.Loader.Inputs.Input t = (SyviNia.Loader.Inputs.Input)this.inputsTree.SelectedNode.UserData;
				// A child is removed from its parent, whose GetLatest is cleared, along with
				// Recursive when the removed item is itself a container; a top-level input is
				// removed from inputs directly.
				if (t.Parent != null)
				{
					if (t is SyviNia.Loader.Inputs.InputContainer)
					{
						t.Parent.Recursive = false;
					}
					t.Parent.GetLatest = false;
					t.Parent.Inputs.RemoveforReal(t);
				}
				else
				{
					this.inputs.RemoveforReal(t);
				}
				this.UpdateInputsTree();
				// Blanking is re-enabled only when no top-level input is left.
				this.autoBlankInputContainer = this.inputs.Count == 0;
			}
		}

		private void clearInputsButton_Click(object sender, EventArgs e)
		{
			// Clearing everything restores the default, so Commit may blank containers again.
			this.autoBlankInputContainer = true;
			this.inputs.Clear();
			this.UpdateInputsTree();
		}

		private void inputsTree_Collapsing(object sender, SyviNia.Controls.CollapsingEventArgs e)
		{
			// The expanded state is stored on the container object itself, which outlives the
			// nodes that UpdateInputsTree rebuilds.
			if (e.Node.UserData is InputContainer)
			{
				((InputContainer)e.Node.UserData).Expanded = false;
			}
		}

		private void inputsTree_Expanding(object sender, SyviNia.Controls.ExpandingEventArgs e)
		{
			if (e.Node.UserData is InputContainer)
			{
				((InputContainer)e.Node.UserData).Expanded = true;
			}
		}

		private void inputsTree_NeedData(object sender, SyviNia.Controls.TreeViewNeedDataEventArgs e)
		{
			if (e.Node.UserData is SyviNia.Loader.Inputs.Input)
			{
				// Disabled inputs stay listed but are drawn in the dimmed control color.
				if (!((SyviNia.Loader.Inputs.Input)e.Node.UserData).Enabled)
				{
					e.Item.ForeColor = SystemColors.ControlDark;
				}
			}
		}

		private void loaderFrame_Changed(object sender, EventArgs e)
		{
			// Any change of loader group or format refreshes the schema list straight away, not
			// only when leaving the loader page.
			this.UpdatePotentialSchemas();
		}

		private void inputsTree_DoubleClick(object sender, EventArgs e)
		{
			EditInput();
		}

		private void formatView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
		{
			e.Item[0] = this.availableFormats[e.Index].Product;
		}

		private void formatView_NeedCheckState(object sender, SyviNia.Controls.NeedCheckStateEventArgs e)
		{
			// Row check state mirrors selectedFormatIndex, as in the storage list.
			e.State = (this.selectedFormatIndex == e.Index);
		}

		private void formatView_StateClicked(object sender, SyviNia.Controls.ViewStateClickedEventArgs e)
		{
			this.selectedFormatIndex = e.ItemIndex;
			// Each click creates a new format instance, even when the clicked row is already
			// selected.
			this.loaderFrame.LoaderFormat = this.availableFormats[this.selectedFormatIndex].Create();
		}

		private void FormatDetectChanged(object sender, EventArgs e)
		{
			// Both radios call this handler, so a switch runs it twice; each run reads the radios'
			// current states, so the outcome does not depend on which one fires first.
			this.specificFormatPanel.Enabled = this.formatSelectRadio.Checked;
			// Auto-detect is represented by a null LoaderFormat. Selecting a specific format
			// creates a fresh format instance from the chosen FormatInfo, unless the current
			// format already has that type.
			if (this.formatDetectRadio.Checked)
			{
				this.loaderFrame.LoaderFormat = null;
			}
			else if (this.formatSelectRadio.Checked)
			{
				if (this.selectedFormatIndex == -1)
				{
					this.selectedFormatIndex = 0;
				}
				// This indexes availableFormats directly. With an empty format list, nothing is
				// created.
				if (this.selectedFormatIndex < this.availableFormats.Count && (this.loaderFrame.LoaderFormat == null || this.loaderFrame.LoaderFormat.GetType() != this.availableFormats[this.selectedFormatIndex].FormatType))
				{
					this.loaderFrame.LoaderFormat = this.availableFormats[this.selectedFormatIndex].Create();
				}
			}
		}

		private void formatOptionsButton_Click(object sender, EventArgs e)
		{
			// The dialog works on the frame's current group, format and type, and CanChangeFormat
			// keeps the format type fixed.
			LoaderPropertiesDialog dlg = new LoaderPropertiesDialog();
			dlg.LoaderGroup = this.loaderFrame.LoaderGroup;
			dlg.LoaderFormat = this.loaderFrame.LoaderFormat;
			dlg.LoaderType = this.loaderFrame.LoaderType;
			dlg.CanChangeFormat = false;
			dlg.Execute();
		}

		private void pageManager_Load(object sender, EventArgs e)
		{

		}
	}
}
