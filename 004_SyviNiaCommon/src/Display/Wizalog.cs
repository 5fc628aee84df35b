/*
 * Wizard-style dialog built on OkCancelDialog, in which a WizalogPageManager hosts WizalogPage
 * panels. Each page owns a WizalogPageButton, drawn with an indent, an active marker and a status
 * icon, and a WizalogPageHeader. Back and Next move to the nearest page whose button is enabled,
 * and the manager's DisplayPageChanged event drives UpdateButtonState. Page checks go from the
 * manager's ValidatePage event to the overridable ValidatePage. OnValidate then lists the invalid
 * visible pages and jumps to the first one, and UpdateValidLabel reuses OnValidate behind a flag
 * that turns that step off. WizalogDesigner, the two page-level designers and WizalogPageConverter
 * let pages be added, removed and code-serialized in the forms designer.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Reflection;

using SyviNia.Library;

using static SyviNia.Common.Resources.Strings;

namespace SyviNia.Common.Display
{
	/// <summary>
	/// Displays a Wizalog allowing the user to specify settings or action step-by-step.
	/// </summary>
	[Serializable]
	[Designer(typeof(WizalogDesigner))]
	public class Wizalog : OkCancelDialog
	{
		#region Member Variables

		/// <summary>
		/// Previous button.
		/// </summary>
		private System.Windows.Forms.Button previousButton;

		/// <summary>
		/// Next button.
		/// </summary>
		private System.Windows.Forms.Button nextButton;

        /// <summary>
        /// Shows, in red in the lower panel, the message that UpdateValidLabel gets from
        /// OnValidate; it is cleared when validation passes.
        /// </summary>
        private System.Windows.Forms.Label validateLabel;
        private System.Windows.Forms.Panel bevelPanel;

		/// <summary>
		/// Wizalog page manager
		/// </summary>
		protected internal WizalogPageManager pageManager;

		#endregion
		#region Constructor

		/// <summary>
		/// Create the page manager with a left hand panel.
		/// </summary>
		public Wizalog()
		{
			// Besides laying out the buttons, this creates the page manager and subscribes to its
			// DisplayPageChanged and ValidatePage events, which the navigation and validation code
			// below depend on.
			InitializeComponent();
		}

        /// <summary>
        /// The page manager starts with DisplayPage -1, meaning no page is shown yet, and it fills
        /// the client panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.previousButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.pageManager = new SyviNia.Common.Display.WizalogPageManager();
            this.validateLabel = new System.Windows.Forms.Label();
            this.bevelPanel = new System.Windows.Forms.Panel();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(168, 7);
            this.buttonOk.Size = new System.Drawing.Size(75, 22);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(248, 7);
            this.buttonCancel.Size = new System.Drawing.Size(75, 22);
            // 
            // lowerPanel
            // 
            this.lowerPanel.BackColor = System.Drawing.SystemColors.Control;
            this.lowerPanel.Controls.Add(this.validateLabel);
            this.lowerPanel.Controls.Add(this.bevelPanel);
            this.lowerPanel.Location = new System.Drawing.Point(0, 353);
            this.lowerPanel.Size = new System.Drawing.Size(554, 37);
            this.lowerPanel.Controls.SetChildIndex(this.bevelPanel, 0);
            this.lowerPanel.Controls.SetChildIndex(this.buttonsPanel, 0);
            this.lowerPanel.Controls.SetChildIndex(this.validateLabel, 0);
            // 
            // clientPanel
            // 
            this.clientPanel.BackColor = System.Drawing.SystemColors.Window;
            this.clientPanel.Controls.Add(this.pageManager);
            this.clientPanel.Size = new System.Drawing.Size(554, 353);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Controls.Add(this.previousButton);
            this.buttonsPanel.Controls.Add(this.nextButton);
            this.buttonsPanel.Location = new System.Drawing.Point(224, 1);
            this.buttonsPanel.Size = new System.Drawing.Size(330, 36);
            this.buttonsPanel.Controls.SetChildIndex(this.nextButton, 0);
            this.buttonsPanel.Controls.SetChildIndex(this.previousButton, 0);
            this.buttonsPanel.Controls.SetChildIndex(this.buttonOk, 0);
            this.buttonsPanel.Controls.SetChildIndex(this.buttonCancel, 0);
            // 
            // previousButton
            // 
            this.previousButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.previousButton.Location = new System.Drawing.Point(8, 7);
            this.previousButton.Name = "previousButton";
            this.previousButton.Size = new System.Drawing.Size(75, 22);
            this.previousButton.TabIndex = 1;
            this.previousButton.Text = "&Back";
            this.previousButton.Click += new System.EventHandler(this.previousButton_Click);
            // 
            // nextButton
            // 
            this.nextButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.nextButton.Location = new System.Drawing.Point(88, 7);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(75, 22);
            this.nextButton.TabIndex = 2;
            this.nextButton.Text = "&Next";
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // pageManager
            // 
            this.pageManager.BackColor = System.Drawing.SystemColors.Window;
            this.pageManager.ButtonWidth = 140;
            this.pageManager.DisplayPage = -1;
            this.pageManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageManager.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pageManager.Location = new System.Drawing.Point(0, 0);
            this.pageManager.Name = "pageManager";
            this.pageManager.Padding = new System.Windows.Forms.Padding(4);
            this.pageManager.Size = new System.Drawing.Size(554, 353);
            this.pageManager.TabIndex = 0;
            this.pageManager.DisplayPageChanged += new SyviNia.Common.Display.WizalogPageManagerDisplayPageChangedEventHandler(this.pageManager_DisplayPageChanged);
            this.pageManager.ValidatePage += new SyviNia.Common.Display.WizalogPageManagerValidatePageEventHandler(this.pageManager_ValidatePage);
            // 
            // validateLabel
            // 
            this.validateLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.validateLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.validateLabel.Location = new System.Drawing.Point(0, 1);
            this.validateLabel.Name = "validateLabel";
            this.validateLabel.Size = new System.Drawing.Size(224, 36);
            this.validateLabel.TabIndex = 1;
            this.validateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bevelPanel
            // 
            this.bevelPanel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.bevelPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.bevelPanel.Location = new System.Drawing.Point(0, 0);
            this.bevelPanel.Name = "bevelPanel";
            this.bevelPanel.Size = new System.Drawing.Size(554, 1);
            this.bevelPanel.TabIndex = 6;
            // 
            // Wizalog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(554, 390);
            this.Name = "Wizalog";
            this.Load += new System.EventHandler(this.Wizalog_Load);
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion

		private void previousButton_Click(object sender, System.EventArgs e)
		{
			//Move to the previous page
			Previous();
		}

		private void nextButton_Click(object sender, System.EventArgs e)
		{
			//Move to the next page
			Next();
		}

		#region Wizalog Navigation

		/// <summary>
		/// Switch to the previous page.
		/// </summary>
		protected void Previous()
		{
			//Move back until a valid page is found
			int index = pageManager.DisplayPage - 1;
			// Skips pages whose button is disabled. For example, from page 3 with page 2 disabled
			// and page 1 enabled, the index ends at 1; if no earlier page is enabled, the loop
			// stops once Valid rejects the index and the current page stays.
			while (pageManager.Pages.Valid(index) && !pageManager.Pages[index].Button.Enabled)
			{
				index--;
			}

			//Check the index was valid
			if (pageManager.Pages.Valid(index))
			{
				//Switch to the page
				pageManager.DisplayPage = index;
			}
		}

		/// <summary>
		/// Switch to the next page.
		/// </summary>
		protected void Next()
		{
			//Move forward until a valid page is found
			int index = pageManager.DisplayPage + 1;
			// Same walk as Previous but forward, so disabled pages are jumped over, and the
			// current page stays if there is no enabled page after it.
			while (pageManager.Pages.Valid(index) && !pageManager.Pages[index].Button.Enabled)
			{
				index++;
			}

			//Check the index was valid
			if (pageManager.Pages.Valid(index))
			{
				//Switch to the page
				pageManager.DisplayPage = index;
			}
		}

		/// <summary>
		/// Enable or disable the next button.
		/// </summary>
		protected bool NextEnable
		{
			// Write-only; the next call to UpdateButtonState, such as on a page change, overwrites
			// whatever value is set here.
			set
			{
				nextButton.Enabled = value;
			}
		}

		#endregion
		#region WizalogPageController Event Handlers

		/// <summary>
		/// e.Displayed is the index of the page now shown, so the buttons reflect the new position.
		/// </summary>
		private void pageManager_DisplayPageChanged(object sender, WizalogPageManagerDisplayPageChangedEventArgs e)
		{
			//Update the buttons
			UpdateButtonState(e.Displayed);
		}

		#endregion


        /// <summary>
        /// Update the Next and Back buttons on the Wizalog button panel.
        /// </summary>
        public void UpdateButtonState()
        {
            // Uses the current page, which is -1 before any page has been displayed.
            UpdateButtonState(this.pageManager.DisplayPage);
        }
        /// <summary>
        /// Update the Next and Back buttons an the Wizalog button panel
        /// for the specified page.
        /// </summary>
        /// <param name="pageIndex">the page to update the buttons for</param>
        public void UpdateButtonState(int pageIndex)
        {
            bool backward = false;
            // Back is enabled only if some earlier page has an enabled button. With buttons [on,
            // off, off, on] and pageIndex 0, nothing precedes page 0, so Back is disabled.
            for (int i = pageIndex - 1; i >= 0; i--)
            {
                if (this.pageManager.Pages[i].Button.Enabled)
                {
                    backward = true;
                    break;
                }
            }

            this.previousButton.Enabled = backward;

            bool forward = false;
            // Next is enabled only if some later page has an enabled button. In the same example
            // page 3 qualifies, so Next is enabled; with pageIndex -1 every page is checked.
            for (int i = pageIndex + 1; i <= this.pageManager.Pages.Count - 1; i++)
            {
                if (this.pageManager.Pages[i].Button.Enabled)
                {
                    forward = true;
                    break;
                }
            }

            this.nextButton.Enabled = forward;
        }

        /// <summary>
        /// True only while UpdateValidLabel is running, which tells OnValidate to skip the page
        /// check and any page switch.
        /// </summary>
        private bool updatingValidLabel = false;

        /// <summary>
        /// Update the label which displays information on controls that are not enabled
        /// </summary>
        public void UpdateValidLabel()
        {
            // Setting the flag before OnValidate keeps a label refresh from changing the displayed
            // page. The finally block resets it even if validation throws.
            updatingValidLabel = true;
            try
            {
                ValidateEventArgs e = new ValidateEventArgs();
                OnValidate(e);
                if (e.Valid)
                {
                    validateLabel.Text = "";
                }
                else
                {
                    validateLabel.Text = e.Message;
                }
            }
            finally
            {
                updatingValidLabel = false;
            }
        }


        /// <summary>
        /// Override to judge a single page; the default reports every page as valid. It is reached
        /// through the manager's ValidatePage event.
        /// </summary>
        protected virtual WizalogPageStatus ValidatePage(WizalogPage page)
        {
            //Do nothing
            return WizalogPageStatus.Valid;
        }


        /// <summary>
        /// Validate a page and store its status.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pageManager_ValidatePage(object sender, WizalogPageManagerValidatePageEventArgs e)
        {
            // The status goes back to the manager through the event args.
            e.Status = ValidatePage(e.Page);
        }


        protected override void OnValidate(ValidateEventArgs e)
        {
            // The base checks run first, so the page list is appended after any message they add.
            base.OnValidate(e);

            // ValidateAll runs only when the flag is clear, because of short-circuit evaluation,
            // so label refreshes never trigger page validation.
            if ((!updatingValidLabel) && (!pageManager.ValidateAll()))
            {
                //Build an error
                StringBuilder error = new StringBuilder("These pages have not been configured\n    ");
                foreach (WizalogPage page in pageManager.Pages)
                {
                    // Hidden pages are left out even when invalid.
                    if (page.Visible && page.Status == WizalogPageStatus.Invalid)
                    {
                        error.Append("'");
                        error.Append(page.Text);
                        error.Append("', ");
                    }
                }
                //Remove the trailing comma
                error.Remove(error.Length - 2, 2);
                error.Append("\n");

                e.Append(error.ToString());

                //Find the first visible page that is invalid
                for (int i = 0; i < pageManager.Pages.Count; i++)
                {
                    // Only the first visible invalid page counts: if it is already shown, nothing
                    // changes; otherwise it becomes the displayed page. Both branches end the
                    // loop.
                    if (pageManager.Pages[i].Visible && pageManager.Pages[i].Status == WizalogPageStatus.Invalid)
                    {
                        //Check if this page is already displayed
                        if (pageManager.DisplayPage == i)
                        {
                            //Stop processing
                            break;
                        }
                        else
                        {
                            //Display this page now!
                            pageManager.DisplayPage = i;
                            return;
                        }
                    }
                }
            }
        }

        private void Wizalog_Load(object sender, EventArgs e)
        {
            //For the eye candy
            EyeCandy.UpdateUI(this);
        }

        protected override bool ShowHelp()
        {
            // Uses the page currently displayed, so each page can point to its own help topic.
            WizalogPage page = pageManager.Pages[pageManager.DisplayPage];
            if (page.HelpTopic != null && page.HelpTopic != "")
            {
                // Returning true reports that help was shown; a page with a null or empty topic
                // falls back to the base behaviour.
                GlobalHelp.ShowTopic(page.HelpTopic);
                return true;
            }
            else
            {
                return base.ShowHelp();
            }
        }


    }

    /// <summary>
    /// A Wizalog designer that allows the page manager to create children using the integrated
    /// development studio.
    /// </summary>
    /// <seealso cref="WizalogPageManager" />
    class WizalogDesigner : System.Windows.Forms.Design.ParentControlDesigner
    {
        /// <summary>
        /// Set in Initialize, since the designer is only ever attached to a Wizalog through the
        /// Designer attribute.
        /// </summary>
        private Wizalog wizalog;

        /// <summary>
        /// Built on first access and then reused, so the same two verbs are returned every time.
        /// </summary>
        private DesignerVerbCollection verbs;

        /// <summary>
        /// Initialize the designer with the component.
        /// </summary>
        /// <param name="component"></param>
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            //Call the base version
            base.Initialize(component);

            //Store a strongly typed reference to the Wizalog
            this.wizalog = (Wizalog)component;
        }

        /// <summary>
        /// Reports the manager's pages as the components that belong to the wizalog in the
        /// designer.
        /// </summary>
        public override System.Collections.ICollection AssociatedComponents
        {
            get
            {
                //Get all the controller's children
                return this.wizalog.pageManager.Pages;
            }
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                //Build the verb collection
                if (this.verbs == null)
                {
                    this.verbs = new DesignerVerbCollection();
                    this.verbs.Add(new DesignerVerb("Add Page", new EventHandler(this.OnVerbAddPage)));
                    this.verbs.Add(new DesignerVerb("Remove Page", new EventHandler(this.OnVerbRemovePage)));
                }
                return this.verbs;
            }
        }

        /// <summary>
        /// The transaction groups the changes into one undoable designer action, and the Changing
        /// and Changed notifications around them let the designer record the edit.
        /// </summary>
        private void OnVerbAddPage(object sender, EventArgs e)
        {
            //Get a reference to the desinger host
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
            DesignerTransaction transaction = host.CreateTransaction("Add Page");
            using (transaction)
            {
                //Notify other components changes are going to happen to the Wizalog
                IComponentChangeService componentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                componentChangeService.OnComponentChanging(this.wizalog, null);

                //Create a WizalogPage component and register it
                WizalogPage page = (WizalogPage)host.CreateComponent(typeof(WizalogPage));
                // Numbers the caption from the current count, so with two pages the new one is
                // captioned "page 3".
                page.Text = "page " + (((Wizalog)this.Control).pageManager.Pages.Count + 1);
                this.wizalog.pageManager.Pages.Add(page);
                this.wizalog.pageManager.SetupPage(page);

                //And notify others the page manager has changed
                componentChangeService.OnComponentChanged(this.wizalog, null, null, null);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Removes the currently displayed page; if DisplayPage is not a valid index, only the
        /// notifications and the commit happen.
        /// </summary>
        private void OnVerbRemovePage(object sender, EventArgs e)
        {
            //Get a reference to the desinger host
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
            DesignerTransaction transaction = host.CreateTransaction("Remove Page");
            using (transaction)
            {
                //Notify components changes are going to happen
                IComponentChangeService componentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                componentChangeService.OnComponentChanging(this.wizalog, null);

                //Remove the panel from the page manager and the designer
                if (this.wizalog.pageManager.Pages.Valid(this.wizalog.pageManager.DisplayPage))
                {
                    WizalogPage page = this.wizalog.pageManager.Pages[this.wizalog.pageManager.DisplayPage];
                    this.wizalog.pageManager.Pages.Remove(page);
                    // DestroyComponent also removes the page from the designer host, so it is no
                    // longer serialized.
                    host.DestroyComponent(page);
                }

                //And notify others the page manager has changed
                componentChangeService.OnComponentChanged(this.wizalog, null, null, null);
                transaction.Commit();
            }
        }
    }


    public class WizalogPageDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        private WizalogPage page;

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            //Store a strongly typed reference to the WizalogPage
            this.page = (WizalogPage)component;
        }

        /// <summary>
        /// Returning true sends design-time mouse input to the control itself instead of treating
        /// it as selection.
        /// </summary>
        protected override bool GetHitTest(Point point)
        {
            //Force the designer to return true for a hit test to this control
            return true;
        }
    }


    /// <summary>
    /// A panel whose Text, Indent and Status are stored on its button. The button and header are
    /// created here but not added to this panel's Controls.
    /// </summary>
    [Serializable]
    [ToolboxItem(false)]
    [Designer(typeof(WizalogPageDesigner))]
    [TypeConverter(typeof(WizalogPageConverter))]
    public class WizalogPage : System.Windows.Forms.Panel
    {
        private WizalogPageButton button;
        private WizalogPageHeader header;
        /// <summary>
        /// Initial values match the DefaultValue attributes, so the designer does not serialize
        /// untouched titles and descriptions.
        /// </summary>
        private string title = "<title>";
        private string description = "<description>";
        private System.ComponentModel.Container components = null;
        private string helpTopic;

        private WizalogPageManager manager;

        public WizalogPage()
        {
            InitializeComponent();

            // Repaints the whole page when it is resized.
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            this.header = new WizalogPageHeader();
        }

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

        /// <summary>
        /// The button docks to the top and keeps the height set by its own constructor. Clicking it
        /// asks the manager to show this page.
        /// </summary>
        private void InitializeComponent()
        {
            this.button = new WizalogPageButton();
            this.button.Dock = DockStyle.Top;
            this.button.Location = new System.Drawing.Point(0, 0);
            this.button.Name = "button";
            this.button.Size = new System.Drawing.Size(150, this.button.Height);
            this.button.TabIndex = 1;
            this.button.Click += new EventHandler(button_Click);
            // 
            // WizalogPage
            // 

            this.Name = "WizalogPage";
        }


        [Category("Appearance")]
        [Description("Button in the panel at left of wizalog.")]
        public WizalogPageButton Button
        {
            get
            {
                return this.button;
            }
        }

        [Category("Appearance")]
        [Description("Header to be shown above the page")]
        public WizalogPageHeader Header
        {
            get
            {
                return this.header;
            }
        }

        /// <summary>
        /// Stored on the page only; setting it does not change Header.Title.
        /// </summary>
        [Category("Appearance")]
        [Description("The title text")]
        [DefaultValue("<title>")]
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
                this.Invalidate();
            }
        }

        [Category("Appearance")]
        [DefaultValue("<description>")]
        [Description("The description text")]
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
                this.Invalidate();
            }
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Description("Caption for this page's button.")]
        public override string Text
        {
            // Delegated to the button, so the caption shown beside the wizard is the page's Text.
            get
            {
                return this.button.Text;
            }
            set
            {
                this.button.Text = value;
            }
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Description("Indent for this page's button.")]
        public int Indent
        {
            get
            {
                return this.button.Indent;
            }
            set
            {
                this.button.Indent = value;
            }
        }

        /// <summary>
        /// Hidden from serialization because it is set at run time by validation. Storing it on the
        /// button makes its status icon repaint.
        /// </summary>
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Description("Page status")]
        public WizalogPageStatus Status
        {
            get
            {
                return this.button.Status;
            }
            set
            {
                this.button.Status = value;
            }
        }

        [Category("Behaviour")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public string HelpTopic
        {
            get
            {
                return this.helpTopic;
            }
            set
            {
                this.helpTopic = value;
            }
        }

        /// <summary>
        /// Returns -1 when the page has no manager; otherwise it returns the page's position in the
        /// manager's Pages list.
        /// </summary>
        public int Index
        {
            get
            {
                if (this.manager == null)
                {
                    return -1;
                }
                return this.manager.Pages.IndexOf(this);
            }
        }

        [Browsable(false)]
        public WizalogPageManager Manager
        {
            get
            {
                return this.manager;
            }
            set
            {
                this.manager = value;
            }
        }

        /// <summary>
        /// Repaints the page's button whenever the page is moved to a new parent.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            UpdateColors();
        }

        public void UpdateColors()
        {
            this.button.Invalidate();
        }

        /// <summary>
        /// Also refreshes every child control after the panel itself.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();

            foreach (Control c in this.Controls)
            {
                c.Refresh();
            }
        }

        private void button_Click(object sender, EventArgs e)
        {
            // Requires Manager to be set; switching DisplayPage there fires the manager's
            // page-change handling.
            this.manager.DisplayPage = Index;
        }
    }

    public class WizalogPageButtonDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        private WizalogPageButton button;

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            //Store a strongly typed reference to the WizalogPageButton
            this.button = (WizalogPageButton)component;
        }

        protected override bool GetHitTest(Point point)
        {
            //Force the designer to return true for a hit test to this control
            return true;
        }
    }


    /// <summary>
    /// Page button.
    /// </summary>
    [Designer(typeof(WizalogPageButtonDesigner))]
    public class WizalogPageButton : UserControl
    {
        private int indent;

        private bool active;

        private WizalogPageStatus status;

        public WizalogPageButton()
        {
            // Double buffering with full repaint on resize keeps the custom OnPaint drawing free
            // of flicker.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            
            this.Cursor = Cursors.Hand;
            // 14 pixels fits one line of text and the 8-pixel icons drawn at y = 3.
            this.Height = 14;
        }

        public int Indent
        {
            get
            {
                return this.indent;
            }
            set
            {
                this.indent = value;
                this.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                this.Invalidate();
            }
        }

        public bool Active
        {
            get
            {
                return this.active;
            }
            set
            {
                this.active = value;
                this.Invalidate();
            }
        }

        public WizalogPageStatus Status
        {
            get
            {
                return this.status;
            }
            set
            {
                this.status = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// The Valid and Invalid statuses get their own images, and any other status gets the
        /// unvisited image.
        /// </summary>
        private System.Drawing.Image StatusImage
        {
            get
            {
                switch (this.status)
                {
                    case WizalogPageStatus.Valid:
                        return Properties.Resources.WizalogValid;
                    case WizalogPageStatus.Invalid:
                        return Properties.Resources.WizalogInvalid;
                    default:
                        return Properties.Resources.WizalogUnvisited;
                }
            }
        }

        /// <summary>
        /// Layout is driven by Indent: x = indent * 12, the active marker goes at x, the status
        /// icon at x + 12 and the text at x + 22. For indent 2 these are 24, 36 and 46.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            //Call the base first
            base.OnPaint(e);

            //Calculate the X start position
            int x = this.indent * 12;

            //Indicator graphic shows the current page
            if (this.Active)
            {
                // Only the active button gets the current-page marker; other buttons leave that
                // space blank, so the icons stay aligned.
                e.Graphics.DrawImage(Properties.Resources.WizalogCurrent, x, 3, 8, 8);
            }

            //Status graphic
            e.Graphics.DrawImage(this.StatusImage, x + 12, 3, 8, 8);

            //Write the text
            e.Graphics.DrawString(this.Text, (this.Active ? new Font(this.Font, FontStyle.Bold) : this.Font),
                (this.Enabled ? SystemBrushes.WindowText : SystemBrushes.Control), x + 22, 1);
        }
    }



    public class WizalogPageHeader : System.Windows.Forms.UserControl
    {
        private string title = "<title>";
        private string description = "<description>";

        public WizalogPageHeader()
        {
            this.SetStyle(ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer,
                true);

            // Fixed 60-pixel height, which holds the title at y = 12 and the description from y =
            // 27.
            this.Height = 60;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            //Get the client rectangle
            Rectangle clientRect = this.ClientRectangle;

            //Draw the background
            e.Graphics.FillRectangle(SystemBrushes.Window, clientRect);

            //Draw the title
            Font titleFont = new Font(this.Font, FontStyle.Bold);
            // Measuring "Wg", which has both tall letters and descenders, gives one line's height,
            // so the title rectangle holds a single line.
            SizeF titleSize = e.Graphics.MeasureString("Wg", titleFont, clientRect.Width - 23);
            e.Graphics.DrawString(title, titleFont, SystemBrushes.WindowText,
                new Rectangle(new Point(23, 12), new Size(clientRect.Width - 23, (int)titleSize.Height)));

            //Draw the description
            e.Graphics.DrawString(description, this.Font, SystemBrushes.WindowText,
                new Rectangle(new Point(45, 27), new Size(clientRect.Width - 64, clientRect.Height - 27)));

            //Draw the under line
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, clientRect.Height - 1, clientRect.Width, clientRect.Height - 1);
            // Two lines, one dark and one light, form a bevelled underline across the bottom of
            // the header.
            e.Graphics.DrawLine(SystemPens.ControlLight, 0, clientRect.Height, clientRect.Width, clientRect.Height);
        }

        [Category("Appearance")]
        [Description("The title text")]
        [DefaultValue("<title>")]
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
                this.Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("The description text")]
        [DefaultValue("<description>")]
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
                this.Invalidate();
            }
        }
    }


    /// <summary>
    /// Lets designer code serialization recreate pages with the parameterless constructor. The
    /// false isComplete flag makes the serializer then write the remaining properties as separate
    /// assignments.
    /// </summary>
    internal class WizalogPageConverter : TypeConverter
    {

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                return new System.ComponentModel.Design.Serialization.InstanceDescriptor(typeof(WizalogPage).GetConstructor(Type.EmptyTypes), null, false);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

    }

}
