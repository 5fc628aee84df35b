/*
 * Hosts a set of wizard pages in a two-pane control, with one button per page on the left, a
 * header, a description and the active page on the right, and an optional links area. Pages live
 * in a WizalogPageCollection. Adding a page attaches it to the manager through SetupPage, and the
 * Paint handler rebuilds the button column whenever the button count and the page count differ.
 * DisplayPage swaps the visible page, raising DisplayPageChanging, then ValidatePage for the page
 * being left, then DisplayPageChanged. A designer class keeps the page list in step with pages
 * added, removed or destroyed on the design surface.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

using SyviNia.Library;
using SyviNia.Controls;

namespace SyviNia.Common.Display
{
	[Serializable]
	public class WizalogPageCollection : System.Collections.CollectionBase
	{
		WizalogPageManager owner;

		/// <summary>
		/// The cast throws if owner is a control of any other type, while a null owner is accepted
		/// and makes Add skip setup.
		/// </summary>
		internal WizalogPageCollection(System.Windows.Forms.Control owner):base() {
			this.owner = (WizalogPageManager)owner;
		}

		/// <summary>
		/// Setup runs only for pages with no Manager yet, so adding an already attached page does
		/// not resize or re-own it.
		/// </summary>
		public int Add(WizalogPage item) {
			int index = base.List.Add(item);
			if (item.Manager == null && this.owner != null)
				this.owner.SetupPage(item);
			return index;
		}

		public WizalogPage this[int index] {
			get {
				return (WizalogPage)base.List[index];
			}
			set {
				base.List[index] = value;
			}
		}

		public bool Contains(WizalogPage item) {
			return base.InnerList.Contains(item);
		}

		public int IndexOf(WizalogPage value) {
			return base.InnerList.IndexOf(value);
		}

		/// <summary>
		/// Works on InnerList directly, so no setup runs here; InsertPage calls SetupPage itself
		/// after inserting.
		/// </summary>
		public void Insert(int index, WizalogPage value) {
			base.InnerList.Insert(index, value);
		}

		public void Remove(WizalogPage obj) {
			base.InnerList.Remove(obj);
		}

		/// <summary>
		/// Range check used before indexing. With three pages, 0 to 2 pass, while -1 and 3 fail.
		/// </summary>
		public bool Valid(int index) {
			return ((index >= 0) && (index < base.InnerList.Count));
		}
	}

	[Serializable]
	[ToolboxItem(false)]
	[Designer(typeof(WizalogPageManagerDesigner))]
	public class WizalogPageManager : System.Windows.Forms.UserControl, ILocalizable, IColorable
	{
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Panel contentPanel;
		private System.Windows.Forms.Panel pagePanel;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private BorderHeaderPanel pagesPanel;
		private BorderHeaderPanel activePageHeader;
		private System.Windows.Forms.Label pageDescriptionLabel;
		private BorderPanel linksPanel;
		private System.Windows.Forms.Panel linksSpacer;
		private Panel linksSubPanel;
		private System.ComponentModel.Container components = null;
		private WizalogPageCollection pages;
		/// <summary>
		/// Index of the shown page, or -1 when none is shown; RemovePage keeps it pointing at the
		/// same page.
		/// </summary>
		private int displayPage = -1;

		public WizalogPageManager()
		{
			InitializeComponent();

			// Created after InitializeComponent because SetupPage reads pagePanel and buttonPanel
			// sizes through this collection's owner.
			this.pages = new WizalogPageCollection(this);

			this.SetStyle(ControlStyles.ResizeRedraw, true);
		}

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

		// This method is required for Windows Forms designer support.
		// Do not change the method contents inside the source code
		// editor. The Forms designer might not be able to load this
		// method if it was changed manually.
		private void InitializeComponent() 
		{
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.pagesPanel = new SyviNia.Controls.BorderHeaderPanel();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.linksSpacer = new System.Windows.Forms.Panel();
			this.linksPanel = new SyviNia.Controls.BorderPanel();
			this.linksSubPanel = new System.Windows.Forms.Panel();
			this.contentPanel = new System.Windows.Forms.Panel();
			this.pagePanel = new System.Windows.Forms.Panel();
			this.pageDescriptionLabel = new System.Windows.Forms.Label();
			this.activePageHeader = new SyviNia.Controls.BorderHeaderPanel();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.pagesPanel.SuspendLayout();
			this.linksPanel.SuspendLayout();
			this.contentPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.IsSplitterFixed = true;
			this.splitContainer1.Location = new System.Drawing.Point(4, 4);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.pagesPanel);
			this.splitContainer1.Panel1.Controls.Add(this.linksSpacer);
			this.splitContainer1.Panel1.Controls.Add(this.linksPanel);
			this.splitContainer1.Panel1.Padding = new System.Windows.Forms.Padding(2);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.contentPanel);
			this.splitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(2);
			this.splitContainer1.Size = new System.Drawing.Size(556, 364);
			this.splitContainer1.SplitterDistance = 146;
			this.splitContainer1.TabIndex = 2;
			// 
			// pagesPanel
			// 
			this.pagesPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
			this.pagesPanel.Controls.Add(this.buttonPanel);
			this.pagesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pagesPanel.Location = new System.Drawing.Point(2, 2);
			this.pagesPanel.Name = "pagesPanel";
			this.pagesPanel.Padding = new System.Windows.Forms.Padding(0, 19, 0, 0);
			this.pagesPanel.ShowBorder = false;
			this.pagesPanel.Size = new System.Drawing.Size(142, 356);
			this.pagesPanel.TabIndex = 1;
			this.pagesPanel.Text = "Pages";
			// 
			// buttonPanel
			// 
			this.buttonPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.buttonPanel.Location = new System.Drawing.Point(0, 19);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Padding = new System.Windows.Forms.Padding(8);
			this.buttonPanel.Size = new System.Drawing.Size(142, 337);
			this.buttonPanel.TabIndex = 0;
			// 
			// linksSpacer
			// 
			this.linksSpacer.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.linksSpacer.Location = new System.Drawing.Point(2, 358);
			this.linksSpacer.Name = "linksSpacer";
			this.linksSpacer.Size = new System.Drawing.Size(142, 4);
			this.linksSpacer.TabIndex = 3;
			this.linksSpacer.Visible = false;
			// 
			// linksPanel
			// 
			this.linksPanel.AutoSize = true;
			this.linksPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.linksPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
			this.linksPanel.Controls.Add(this.linksSubPanel);
			this.linksPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.linksPanel.Location = new System.Drawing.Point(2, 362);
			this.linksPanel.Name = "linksPanel";
			this.linksPanel.ShowBorder = false;
			this.linksPanel.Size = new System.Drawing.Size(142, 0);
			this.linksPanel.TabIndex = 2;
			this.linksPanel.Visible = false;
			// 
			// linksSubPanel
			// 
			this.linksSubPanel.AutoSize = true;
			this.linksSubPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.linksSubPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.linksSubPanel.Location = new System.Drawing.Point(0, 0);
			this.linksSubPanel.Name = "linksSubPanel";
			this.linksSubPanel.Size = new System.Drawing.Size(142, 0);
			this.linksSubPanel.TabIndex = 0;
			// 
			// contentPanel
			// 
			this.contentPanel.Controls.Add(this.pagePanel);
			this.contentPanel.Controls.Add(this.pageDescriptionLabel);
			this.contentPanel.Controls.Add(this.activePageHeader);
			this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentPanel.Location = new System.Drawing.Point(2, 2);
			this.contentPanel.Name = "contentPanel";
			this.contentPanel.Size = new System.Drawing.Size(402, 360);
			this.contentPanel.TabIndex = 1;
			// 
			// pagePanel
			// 
			this.pagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pagePanel.Location = new System.Drawing.Point(0, 46);
			this.pagePanel.Name = "pagePanel";
			this.pagePanel.Size = new System.Drawing.Size(402, 314);
			this.pagePanel.TabIndex = 4;
			// 
			// pageDescriptionLabel
			// 
			this.pageDescriptionLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.pageDescriptionLabel.Location = new System.Drawing.Point(0, 19);
			this.pageDescriptionLabel.Name = "pageDescriptionLabel";
			this.pageDescriptionLabel.Padding = new System.Windows.Forms.Padding(6);
			this.pageDescriptionLabel.Size = new System.Drawing.Size(402, 27);
			this.pageDescriptionLabel.TabIndex = 7;
			this.pageDescriptionLabel.Text = "...";
			// 
			// activePageHeader
			// 
			this.activePageHeader.AutoSize = true;
			this.activePageHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.activePageHeader.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
			this.activePageHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.activePageHeader.Location = new System.Drawing.Point(0, 0);
			this.activePageHeader.Name = "activePageHeader";
			this.activePageHeader.Padding = new System.Windows.Forms.Padding(0, 19, 0, 0);
			this.activePageHeader.ShowBorder = false;
			this.activePageHeader.Size = new System.Drawing.Size(402, 19);
			this.activePageHeader.TabIndex = 6;
			this.activePageHeader.Text = "...";
			// 
			// WizalogPageManager
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.splitContainer1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "WizalogPageManager";
			this.Padding = new System.Windows.Forms.Padding(4);
			this.Size = new System.Drawing.Size(564, 372);
			this.Load += new System.EventHandler(this.WizalogPageManager_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.WizalogPageManager_Paint);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.pagesPanel.ResumeLayout(false);
			this.linksPanel.ResumeLayout(false);
			this.linksPanel.PerformLayout();
			this.contentPanel.ResumeLayout(false);
			this.contentPanel.PerformLayout();
			this.ResumeLayout(false);

		}

		#region Properties

		[Browsable(true), 
		 Category("Appearance"), 
		 Description("List of pages to be displayed in the WizalogPageManager."), 
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WizalogPageCollection Pages {
			get {
				return this.pages;
			}
		}

		[Category("Appearance"), 
		 Description("Which page to display.")]
		public int DisplayPage {
			get {
				return this.displayPage;
			}
			// An out-of-range value is ignored without error. Setting the current index again
			// still runs the full sequence, including revalidating that page.
			set {
				if (this.pages.Valid(value)) {
					WizalogPageManagerDisplayPageChangingEventArgs changingEventArgs = new WizalogPageManagerDisplayPageChangingEventArgs(this.displayPage, value);
					if (this.DisplayPageChanging != null)
						this.DisplayPageChanging(this, changingEventArgs);
					// A handler can veto the move. If it does, the old page keeps its status and
					// stays displayed.
					if (changingEventArgs.Cancel == false) {
						// The page being left gets its status recorded before the switch. For
						// example, moving from 0 to 2 stores page 0's validation result.
						if (this.pages.Valid(this.displayPage)) {
							this.pages[this.displayPage].Status = this.OnValidatePage(this.pages[this.displayPage]);
						}
						this.displayPage = value;
						this.pagePanel.Controls.Clear();
						this.pagePanel.Controls.Add(this.pages[value]);
						this.activePageHeader.Text = pages[value].Title;
						this.pageDescriptionLabel.Text = pages[value].Description;
						this.pages[value].Parent = this.pagePanel;
						this.pages[value].Dock = DockStyle.Fill;
						// Marks only the new page's button as active; every other button is
						// cleared.
						foreach(WizalogPage page in pages) {
							page.Button.Active = (page == pages[value]);
						}
						Invalidate();
						this.pages[value].Refresh();

						if (this.DisplayPageChanged != null)
							this.DisplayPageChanged(this, new WizalogPageManagerDisplayPageChangedEventArgs(value));
					}
				}
			}
		}

		/// <summary>
		/// With no ValidatePage subscribers every page reports None, which ValidateAll counts as
		/// not valid.
		/// </summary>
		virtual protected WizalogPageStatus OnValidatePage(WizalogPage page) {
			if (ValidatePage != null) {
				WizalogPageManagerValidatePageEventArgs eventArgs = new WizalogPageManagerValidatePageEventArgs(page);
				ValidatePage(this, eventArgs);
				return eventArgs.Status;
			}
			return WizalogPageStatus.None;
		}

		public event WizalogPageManagerValidatePageEventHandler ValidatePage;

		[Category("Appearance"), 
		 Description("Width of the button panel.")]
		public int ButtonWidth {
			get {
				return buttonPanel.Width;
			}
			set {
				buttonPanel.Width = value;
			}
		}

		[Category("Property Changed")]
		public event WizalogPageManagerDisplayPageChangedEventHandler DisplayPageChanged;
		[Category("Property Changing")]
		public event WizalogPageManagerDisplayPageChangingEventHandler DisplayPageChanging;
		#endregion

		public void UpdateColors() {

			EyeCandy.GetColors(EyeCandy.Style.Office2003);
			EyeCandy.GetColors(EyeCandy.Style.Office2003, 0.0, 0.0, 0.1);
			EyeCandy.GetColors(EyeCandy.Style.Office2007);
			foreach(WizalogPage page in this.pages) {
				EyeCandy.UpdateUI(page);
			}
			Invalidate();
		}

		#region Private
		/// <summary>
		/// Sizes the page to the content area, makes this control its Manager and stacks its button
		/// at the top. InvokePaint runs the Paint handler at once, so the button column is rebuilt
		/// without waiting for a repaint.
		/// </summary>
		internal void SetupPage(WizalogPage page) {

			page.Width = this.pagePanel.Width;
			page.Height = this.pagePanel.Height;
			page.Manager = this;
			page.Button.Width = this.buttonPanel.Width;
			page.Button.Dock = DockStyle.Top;
			this.InvokePaint(this, null);
		}

		/// <summary>
		/// Hides and disables the page's button; the page itself, if displayed, stays shown. An
		/// index outside the list throws from the list indexer.
		/// </summary>
		public void PageVisible(int pageIndex, bool show) {
			pages[pageIndex].Button.Visible = show;
			pages[pageIndex].Button.Enabled = show;
		}

		/// <summary>
		/// The handler gets the LinkLabel as sender and EventArgs.Empty, not the link event data.
		/// </summary>
		public void AddLink(string text, EventHandler proc) {
			System.Windows.Forms.LinkLabel linkLabel = new System.Windows.Forms.LinkLabel();
			linkLabel.Text = text;
			
			linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(delegate(object sender, LinkLabelLinkClickedEventArgs e){
				proc.Invoke(sender, EventArgs.Empty);
			});
			linkLabel.Height = 16;
			linkLabel.Dock = DockStyle.Top;

			linksSubPanel.Controls.Add(linkLabel);
			// BringToFront puts the new link first in z-order, so it docks last and links appear
			// top to bottom in the order added.
			linkLabel.BringToFront();

			// Spacer and links panel start hidden and are shown on the first link or control
			// added.
			linksSpacer.Visible = true;
			this.linksPanel.Visible = true;
		}

		public void AddControl(Control control) {
			control.Dock = DockStyle.Top;

			linksSubPanel.Controls.Add(control);
			control.BringToFront();

			linksSpacer.Visible = true;
			this.linksPanel.Visible = true;
		}

		/// <summary>
		/// imageIndex is accepted but not read here.
		/// </summary>
		public WizalogPage InsertPage(int index, string text, int imageIndex) {
			WizalogPage page = new WizalogPage();
			this.pages.Insert(index, page);
			page.Text = text;
			this.SetupPage(page);
			Invalidate();
			return page;
		}

		/// <summary>
		/// Returns the count before insertion, which is the new page's index; with two pages it
		/// returns 2.
		/// </summary>
		public int AddPage(string text, int imageIndex) {
			int index = pages.Count;
			InsertPage(index, text, imageIndex);
			return index;
		}

		public int AddPage(string text) {
			return AddPage(text, 0);
		}

		/// <summary>
		/// Keeps displayPage on the same page. With page 2 shown, removing page 0 makes it 1, and
		/// removing page 2 clears the content area and sets -1.
		/// </summary>
		public void RemovePage(int index) {
			WizalogPage page = this.pages[index];
			this.Pages.RemoveAt(index);
			if (index == this.displayPage) {
				this.pagePanel.Controls.Remove(page);
				this.displayPage = -1;
			} else if (index < this.displayPage) {
				this.displayPage--;
			}
			Invalidate();
		}

		private void WizalogPageManager_Paint(object sender, PaintEventArgs e) {
			// Compares only counts, so replacing a page without changing the count leaves the old
			// buttons in place.
			if (this.buttonPanel.Controls.Count != this.pages.Count)
			{
				this.buttonPanel.SuspendLayout();
				this.buttonPanel.Controls.Clear();
				// Adds buttons in reverse because docked controls later in the collection are laid
				// out first, which leaves page 0's button on top.
				for(int i = this.pages.Count - 1; i >= 0; i--) {
					this.buttonPanel.Controls.Add(this.pages[i].Button);
					this.pages[i].UpdateColors();
				}
				this.buttonPanel.ResumeLayout();
			}
		}

		private void WizalogPageManager_Load(object sender, EventArgs e) {
			// Shows the first page on load; with no pages nothing is displayed and displayPage
			// stays -1.
			if (pages.Count > 0)
				DisplayPage = 0;
		}
		#endregion

		#region ILocalizable Members

		void ILocalizable.Localize(SyviNia.Library.Localizer localizer, ContainerControl form, string name)
		{
			foreach(WizalogPage page in Pages)
			{
				// Keys are the page name plus ".Title" or ".Description". A null lookup leaves the
				// current text unchanged.
				string text = SyviNia.Library.Localizer.AutoLocalizer.GetLocalisedText(localizer, form, page.Name + ".Title");
				if (text != null)
					page.Title = text;

				text = SyviNia.Library.Localizer.AutoLocalizer.GetLocalisedText(localizer, form, page.Name + ".Description");
				if (text != null)
					page.Description = text;

				SyviNia.Library.Localizer.AutoLocalizer.LocaliseObject(localizer, form, page.Button, page.Name);
				SyviNia.Library.Localizer.AutoLocalizer.LocalizeChildren(localizer, form, page);
			}
		}

		/// <summary>
		/// Lists the same keys that Localize looks up, with the button text under the bare page
		/// name.
		/// </summary>
		void ILocalizable.ListTexts(ContainerControl form, string name)
		{
			foreach(WizalogPage page in Pages)
			{
				SyviNia.Library.Localizer.AutoLocalizer.ListText(form, page.Name + ".Title", page.Title);
				SyviNia.Library.Localizer.AutoLocalizer.ListText(form, page.Name + ".Description", page.Description);
				SyviNia.Library.Localizer.AutoLocalizer.ListText(form, page.Name, page.Button.Text);

				SyviNia.Library.Localizer.AutoLocalizer.ListTexts(form, page);
			}
		}

		#endregion

		public bool ValidateAll()
		{
			bool valid = true;

			foreach (WizalogPage page in pages)
			{
				// Uses &= rather than a short-circuit, so every page is validated and gets its
				// Status stored even after one fails. Only Valid counts as passing.
				valid &= ((page.Status = OnValidatePage(page)) == WizalogPageStatus.Valid);
			}

			return valid;
		}
	}

	#region PageChanging/PageChanged EventArgs
	public class WizalogPageManagerValidatePageEventArgs
	{
		private WizalogPage page;
		private WizalogPageStatus status;

		public WizalogPageManagerValidatePageEventArgs(WizalogPage page)
		{
			this.page = page;
			// Status starts as None, so a handler that sets nothing leaves the page not valid.
			this.status = WizalogPageStatus.None;
		}

		public WizalogPage Page {
			get { return page; }
		}

		public WizalogPageStatus Status {
			get { return status; }
			set { status = value; }
		}
	}

	public class WizalogPageManagerDisplayPageChangedEventArgs
	{
		private int displayed;

		public int Displayed
		{
			get { return displayed; }
			set { displayed = value; }
		}

		public WizalogPageManagerDisplayPageChangedEventArgs(int displayed)
		{
			this.displayed = displayed;
		}
	}

	public class WizalogPageManagerDisplayPageChangingEventArgs
	{
		private int fromPage;
		private int toPage;
		/// <summary>
		/// Starts false; any DisplayPageChanging handler may set it to stop the switch.
		/// </summary>
		private bool cancel;

		public int FromPage
		{
			get { return fromPage; }
		}

		public int ToPage
		{
			get { return toPage; }
		}

		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}

		public WizalogPageManagerDisplayPageChangingEventArgs(int fromPage, int toPage)
		{
			this.fromPage = fromPage;
			this.toPage = toPage;
		}
	}

	#endregion

	#region Designer

	internal class WizalogPageManagerDesigner : ParentControlDesigner
	{
		private WizalogPageManager wizalogPageManager;

		private DesignerVerbCollection verbs = null;

		/// <summary>
		/// Subscribes to designer services so that page deletions on the design surface also update
		/// the manager's page list.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			this.wizalogPageManager = ((WizalogPageManager)component);

			ISelectionService selSvc = (ISelectionService)GetService(typeof(ISelectionService));
			IComponentChangeService compChgSvc = (IComponentChangeService)GetService(typeof(IComponentChangeService));

			selSvc.SelectionChanged += new EventHandler(SelectionChanged);
			compChgSvc.ComponentRemoving += new ComponentEventHandler(ComponentRemoving);
		}

		protected override void Dispose(bool disposing)
		{
			ISelectionService selSvc = (ISelectionService)GetService(typeof(ISelectionService));
			IComponentChangeService compChgSvc = (IComponentChangeService)GetService(typeof(IComponentChangeService));

			selSvc.SelectionChanged -= new EventHandler(SelectionChanged);
			compChgSvc.ComponentRemoving -= new ComponentEventHandler(ComponentRemoving);

			base.Dispose (disposing);
		}

		private void SelectionChanged(Object Sender, EventArgs e)
		{
		}

		/// <summary>
		/// Deleting a page removes it from the collection between changing and changed
		/// notifications. Deleting the manager destroys its pages from last to first, so removals
		/// do not shift the indices still to be visited.
		/// </summary>
		private void ComponentRemoving(Object Sender, ComponentEventArgs e)
		{
			IComponentChangeService compChgSvc = (IComponentChangeService)GetService(typeof(IComponentChangeService));

			if ((e.Component is WizalogPage))
			{
				WizalogPage page = ((WizalogPage)e.Component);
				if (wizalogPageManager.Pages.Contains(page))
				{
					compChgSvc.OnComponentChanging(wizalogPageManager, null);
					wizalogPageManager.Pages.Remove(page);
					compChgSvc.OnComponentChanged(wizalogPageManager, null, null, null);
				}
			}
			else if (e.Component == wizalogPageManager)
			{
				IDesignerHost dh = (IDesignerHost)GetService(typeof(IDesignerHost));
				compChgSvc.OnComponentChanging(wizalogPageManager, null);
				for(int i = wizalogPageManager.Pages.Count - 1; i >= 0; i--)
				{
					WizalogPage page = wizalogPageManager.Pages[i];
					wizalogPageManager.Pages.Remove(page);
					dh.DestroyComponent(page);
				}
				compChgSvc.OnComponentChanged(wizalogPageManager, null, null, null);
			}
		}

		/// <summary>
		/// Exposes the pages as the manager's associated components, so designer operations on the
		/// manager also take in its pages.
		/// </summary>
		public override System.Collections.ICollection AssociatedComponents
		{
			get
			{
				return this.wizalogPageManager.Pages;
			}
		}

		public override DesignerVerbCollection Verbs
		{
			get
			{
				// The verb list is built once on first access and reused.
				if (verbs == null)
				{
					verbs = new DesignerVerbCollection();
					
					verbs.Add(new DesignerVerb("Add Page", new EventHandler(this.OnVerbAddPage)));
					verbs.Add(new DesignerVerb("Remove Page", new EventHandler(this.OnVerbRemovePage)));
				}

				return verbs;
			}
		}

		private void OnVerbAddPage(object sender, EventArgs e)
		{
			IDesignerHost dh = (IDesignerHost)GetService(typeof(IDesignerHost));

			// Wrap in a DesignerTransaction to enable UNDO support
			DesignerTransaction t = dh.CreateTransaction("Add Page");
			using (t)
			{
				// Tell others we will change this component
				IComponentChangeService compChgSvc = (IComponentChangeService)GetService(typeof(IComponentChangeService));
				compChgSvc.OnComponentChanging(wizalogPageManager, null);

				WizalogPage pg = (WizalogPage)dh.CreateComponent(typeof(WizalogPage));
				// Names the page from the current count, so with two pages the new one is "page
				// 3".
				pg.Text = "page " + (((WizalogPageManager)Control).Pages.Count + 1).ToString();

				wizalogPageManager.Pages.Add(pg);
				// Add already ran SetupPage because the page had no Manager. This second call
				// repeats the sizing, ownership and paint with the same values.
				wizalogPageManager.SetupPage(pg);

				// since we changed we MUST raise OnComponentChanged
				compChgSvc.OnComponentChanged(wizalogPageManager, null, null, null);

				t.Commit();
			}
		}

		private void OnVerbRemovePage(object sender, EventArgs e)
		{
			IDesignerHost dh = (IDesignerHost)GetService(typeof(IDesignerHost));

			// Wrap in a DesignerTransaction to enable UNDO support
			DesignerTransaction t = dh.CreateTransaction("Remove Page");
			using (t)
			{
				// Tell others we will change this component
				IComponentChangeService compChgSvc = (IComponentChangeService)GetService(typeof(IComponentChangeService));
				compChgSvc.OnComponentChanging(wizalogPageManager, null);

				// Removes only the displayed page; when none is displayed the transaction still
				// raises the change notifications and commits with no removal.
				if (wizalogPageManager.Pages.Valid(wizalogPageManager.DisplayPage))
				{
					WizalogPage pg = wizalogPageManager.Pages[wizalogPageManager.DisplayPage];
					wizalogPageManager.Pages.Remove(pg);
					dh.DestroyComponent(pg);
				}

				// since we changed we MUST raise OnComponentChanged
				compChgSvc.OnComponentChanged(wizalogPageManager, null, null, null);

				t.Commit();
			}
		}

		/// <summary>
		/// Returning true sends every mouse action inside the control to the control at design
		/// time, so page buttons can be clicked in the designer.
		/// </summary>
		protected override bool GetHitTest( Point point )
		{
			return true;
		}
	}

	#endregion
}
