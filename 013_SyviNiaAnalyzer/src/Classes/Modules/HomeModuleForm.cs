/*
 * Builds the analyzer's home screen: a form that shows the other visible modules as clickable
 * tiles, up to 15 news articles and task links for importing logs, help, the website and support
 * mail. HomeModuleForm keeps a HomeModule reference, set through Module, and rebuilds its panels
 * from that module's data in ReloadModules, DisplayNews and NewsError. ThreadGetNews runs the
 * module's news download on a BackgroundWorker. NewsArticle builds itself from an RSS item element
 * read from an XmlReader, and HomeDockControl and NewsErrorControl draw the tile and error views.
 * Module must be set before DisplayNews or ThreadGetNews runs, because both dereference it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Diagnostics;
using System.Web;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;

using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Loader;

using SyviNia.Analyzer.Display;

namespace SyviNia.Analyzer.Classes.Modules
{
    public class HomeModuleForm : ModuleForm
    {
        #region Form Code

        private SyviNia.Controls.ViewColumn viewColumn1;
        private System.Windows.Forms.PictureBox logoBox;
        private AnalyzerTaskPadGroup gettingStartedGroup;
        private SyviNia.Controls.TaskPadLink importLogsLink;
        private AnalyzerTaskPadGroup informationGroup;
        private SyviNia.Controls.TaskPadLink supportLink;
        private SyviNia.Controls.TaskPadLink websiteLink;
        private SyviNia.Controls.TaskPadLink helpLink;
        private SyviNia.Controls.BorderPanel borderPanel1;
        private Panel panel1;
        private Panel panel2;
        internal System.Windows.Forms.SplitContainer homeSplit;
        private Panel panel3;
        private Label label1;
        private PictureBox pictureBox1;
        private Panel newsEdgePanel;
        private Label newsStatusLabel;
        private System.Windows.Forms.Panel newsArticlesPanel;
        private System.Windows.Forms.Panel dockListPanel;
        private System.Windows.Forms.Panel newsPanel;
        private System.Windows.Forms.Button RefreshNewsFeedButton;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set only through the write-only Module property; ReloadModules also uses it to leave the
        /// home module out of the tile list.
        /// </summary>
        HomeModule module;
        /// <summary>
        /// Replaced by each ThreadGetNews call, so Dispose releases only the most recent worker.
        /// </summary>
        BackgroundWorker bw;

        public HomeModuleForm()
        {
            InitializeComponent();

            // Replaces the image the designer code assigns to logoBox.
            logoBox.Image = Icons.Graphics["Banner"];

            RefreshNewsFeedButton.Visible = false;

            Analyzer.Localize(this);
        }

        internal HomeModule Module
        {
            set
            {
                module = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            
            // Disposed whatever the disposing flag is, and nulled so that a second Dispose call
            // skips it.
            if (bw != null)
            {
                bw.Dispose();
                bw = null;
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            this.viewColumn1 = new SyviNia.Controls.ViewColumn();
            this.gettingStartedGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
            this.importLogsLink = new SyviNia.Controls.TaskPadLink();
            this.informationGroup = new SyviNia.Analyzer.Display.AnalyzerTaskPadGroup();
            this.supportLink = new SyviNia.Controls.TaskPadLink();
            this.websiteLink = new SyviNia.Controls.TaskPadLink();
            this.helpLink = new SyviNia.Controls.TaskPadLink();
            this.logoBox = new System.Windows.Forms.PictureBox();
            this.borderPanel1 = new SyviNia.Controls.BorderPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.homeSplit = new System.Windows.Forms.SplitContainer();
            this.dockListPanel = new System.Windows.Forms.Panel();
            this.newsPanel = new System.Windows.Forms.Panel();
            this.newsArticlesPanel = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.RefreshNewsFeedButton = new System.Windows.Forms.Button();
            this.newsEdgePanel = new System.Windows.Forms.Panel();
            this.newsStatusLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.moduleControls.SuspendLayout();
            this.dockTaskPad.SuspendLayout();
            this.gettingStartedGroup.SuspendLayout();
            this.informationGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoBox)).BeginInit();
            this.borderPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.homeSplit)).BeginInit();
            this.homeSplit.Panel1.SuspendLayout();
            this.homeSplit.Panel2.SuspendLayout();
            this.homeSplit.SuspendLayout();
            this.newsPanel.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // moduleControls
            // 
            this.moduleControls.Controls.Add(this.borderPanel1);
            this.moduleControls.Size = new System.Drawing.Size(616, 417);
            // 
            // dockTaskPad
            // 
            this.dockTaskPad.Controls.Add(this.informationGroup);
            this.dockTaskPad.Controls.Add(this.gettingStartedGroup);
            this.dockTaskPad.Size = new System.Drawing.Size(200, 417);
            // 
            // viewColumn1
            // 
            this.viewColumn1.ID = "ViewColumn";
            this.viewColumn1.Text = "ViewColumn";
            stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.viewColumn1.TextFormat = stringFormat1;
            this.viewColumn1.Width = 200;
            // 
            // gettingStartedGroup
            // 
            this.gettingStartedGroup.AutoSize = true;
            this.gettingStartedGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.gettingStartedGroup.Controls.Add(this.importLogsLink);
            this.gettingStartedGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.gettingStartedGroup.Expanded = true;
            this.gettingStartedGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.gettingStartedGroup.Location = new System.Drawing.Point(8, 8);
            this.gettingStartedGroup.Name = "gettingStartedGroup";
            this.gettingStartedGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
            this.gettingStartedGroup.Size = new System.Drawing.Size(184, 63);
            this.gettingStartedGroup.TabIndex = 0;
            this.gettingStartedGroup.Text = "Getting Started";
            // 
            // importLogsLink
            // 
            this.importLogsLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.importLogsLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.importLogsLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.importLogsLink.ID = null;
            this.importLogsLink.Image = SyviNia.Analyzer.Properties.Resources.New;
            this.importLogsLink.Location = new System.Drawing.Point(12, 30);
            this.importLogsLink.Name = "importLogsLink";
            this.importLogsLink.Size = new System.Drawing.Size(160, 21);
            this.importLogsLink.TabIndex = 0;
            this.importLogsLink.Text = "Import log files";
            this.importLogsLink.TaskClicked += new System.EventHandler(this.importLogsLink_TaskClicked);
            // 
            // informationGroup
            // 
            this.informationGroup.AutoSize = true;
            this.informationGroup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.informationGroup.Controls.Add(this.supportLink);
            this.informationGroup.Controls.Add(this.websiteLink);
            this.informationGroup.Controls.Add(this.helpLink);
            this.informationGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.informationGroup.Expanded = true;
            this.informationGroup.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.informationGroup.Location = new System.Drawing.Point(8, 71);
            this.informationGroup.Name = "informationGroup";
            this.informationGroup.Padding = new System.Windows.Forms.Padding(12, 30, 12, 12);
            this.informationGroup.Size = new System.Drawing.Size(184, 105);
            this.informationGroup.TabIndex = 1;
            this.informationGroup.Text = "Information";
            // 
            // supportLink
            // 
            this.supportLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.supportLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.supportLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.supportLink.ID = null;
            this.supportLink.Image = SyviNia.Analyzer.Properties.Resources.Mail;
            this.supportLink.Location = new System.Drawing.Point(12, 72);
            this.supportLink.Name = "supportLink";
            this.supportLink.Size = new System.Drawing.Size(160, 21);
            this.supportLink.TabIndex = 2;
            this.supportLink.Text = "Contact support";
            this.supportLink.TaskClicked += new System.EventHandler(this.supportLink_TaskClicked);
            // 
            // websiteLink
            // 
            this.websiteLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.websiteLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.websiteLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.websiteLink.ID = null;
            this.websiteLink.Image = SyviNia.Analyzer.Properties.Resources.World;
            this.websiteLink.Location = new System.Drawing.Point(12, 51);
            this.websiteLink.Name = "websiteLink";
            this.websiteLink.Size = new System.Drawing.Size(160, 21);
            this.websiteLink.TabIndex = 1;
            this.websiteLink.Text = "Visit our website";
            this.websiteLink.TaskClicked += new System.EventHandler(this.websiteLink_TaskClicked);
            // 
            // helpLink
            // 
            this.helpLink.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.helpLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.helpLink.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.helpLink.ID = null;
            this.helpLink.Image = SyviNia.Analyzer.Properties.Resources.HelpBook;
            this.helpLink.Location = new System.Drawing.Point(12, 30);
            this.helpLink.Name = "helpLink";
            this.helpLink.Size = new System.Drawing.Size(160, 21);
            this.helpLink.TabIndex = 0;
            this.helpLink.Text = "Help";
            this.helpLink.TaskClicked += new System.EventHandler(this.helpLink_TaskClicked);
            // 
            // logoBox
            // 
            this.logoBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.logoBox.Image = SyviNia.Analyzer.Properties.Resources.Delete;
            this.logoBox.Location = new System.Drawing.Point(0, 0);
            this.logoBox.Name = "logoBox";
            this.logoBox.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.logoBox.Size = new System.Drawing.Size(26, 95);
            this.logoBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.logoBox.TabIndex = 6;
            this.logoBox.TabStop = false;
            // 
            // borderPanel1
            // 
            this.borderPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderPanel1.Controls.Add(this.panel2);
            this.borderPanel1.Controls.Add(this.panel1);
            this.borderPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.borderPanel1.Location = new System.Drawing.Point(0, 0);
            this.borderPanel1.Name = "borderPanel1";
            this.borderPanel1.Padding = new System.Windows.Forms.Padding(1);
            this.borderPanel1.ShowBorder = true;
            this.borderPanel1.Size = new System.Drawing.Size(616, 417);
            this.borderPanel1.TabIndex = 7;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Window;
            this.panel2.Controls.Add(this.homeSplit);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(1, 96);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(8);
            this.panel2.Size = new System.Drawing.Size(614, 320);
            this.panel2.TabIndex = 8;
            // 
            // homeSplit
            // 
            this.homeSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.homeSplit.Location = new System.Drawing.Point(8, 8);
            this.homeSplit.Name = "homeSplit";
            // 
            // homeSplit.Panel1
            // 
            this.homeSplit.Panel1.Controls.Add(this.dockListPanel);
            // 
            // homeSplit.Panel2
            // 
            this.homeSplit.Panel2.Controls.Add(this.newsPanel);
            this.homeSplit.Size = new System.Drawing.Size(598, 304);
            this.homeSplit.SplitterDistance = 347;
            this.homeSplit.TabIndex = 0;
            // 
            // dockListPanel
            // 
            this.dockListPanel.AutoScroll = true;
            this.dockListPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockListPanel.Location = new System.Drawing.Point(0, 0);
            this.dockListPanel.Name = "dockListPanel";
            this.dockListPanel.Size = new System.Drawing.Size(347, 304);
            this.dockListPanel.TabIndex = 0;
            // 
            // newsPanel
            // 
            this.newsPanel.Controls.Add(this.newsArticlesPanel);
            this.newsPanel.Controls.Add(this.panel3);
            this.newsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.newsPanel.Location = new System.Drawing.Point(0, 0);
            this.newsPanel.Name = "newsPanel";
            this.newsPanel.Size = new System.Drawing.Size(247, 304);
            this.newsPanel.TabIndex = 1;
            // 
            // newsArticlesPanel
            // 
            this.newsArticlesPanel.AutoScroll = true;
            this.newsArticlesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.newsArticlesPanel.Location = new System.Drawing.Point(0, 48);
            this.newsArticlesPanel.Name = "newsArticlesPanel";
            this.newsArticlesPanel.Padding = new System.Windows.Forms.Padding(8);
            this.newsArticlesPanel.Size = new System.Drawing.Size(247, 256);
            this.newsArticlesPanel.TabIndex = 2;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.RefreshNewsFeedButton);
            this.panel3.Controls.Add(this.newsEdgePanel);
            this.panel3.Controls.Add(this.newsStatusLabel);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.pictureBox1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(247, 48);
            this.panel3.TabIndex = 1;
            // 
            // RefreshNewsFeedButton
            // 
            this.RefreshNewsFeedButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.RefreshNewsFeedButton.Location = new System.Drawing.Point(174, 0);
            this.RefreshNewsFeedButton.Name = "RefreshNewsFeedButton";
            this.RefreshNewsFeedButton.Size = new System.Drawing.Size(73, 48);
            this.RefreshNewsFeedButton.TabIndex = 7;
            this.RefreshNewsFeedButton.Text = "Download News Feed";
            this.RefreshNewsFeedButton.UseVisualStyleBackColor = true;
            this.RefreshNewsFeedButton.Visible = false;
            this.RefreshNewsFeedButton.Click += new System.EventHandler(this.RefreshNewsFeedButton_Click);
            // 
            // newsEdgePanel
            // 
            this.newsEdgePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.newsEdgePanel.BackColor = System.Drawing.Color.Black;
            this.newsEdgePanel.Location = new System.Drawing.Point(8, 40);
            this.newsEdgePanel.Name = "newsEdgePanel";
            this.newsEdgePanel.Size = new System.Drawing.Size(231, 1);
            this.newsEdgePanel.TabIndex = 3;
            // 
            // newsStatusLabel
            // 
            this.newsStatusLabel.AutoSize = true;
            this.newsStatusLabel.Location = new System.Drawing.Point(40, 22);
            this.newsStatusLabel.Name = "newsStatusLabel";
            this.newsStatusLabel.Size = new System.Drawing.Size(0, 13);
            this.newsStatusLabel.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(40, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Latest News";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::SyviNia.Analyzer.Properties.Resources.NewsGlyph24;
            this.pictureBox1.Location = new System.Drawing.Point(8, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(24, 24);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.logoBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(1, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(614, 95);
            this.panel1.TabIndex = 7;
            // 
            // HomeModuleForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(816, 417);
            this.Name = "HomeModuleForm";
            this.Load += new System.EventHandler(this.HomeModuleForm_Load);
            this.moduleControls.ResumeLayout(false);
            this.dockTaskPad.ResumeLayout(false);
            this.dockTaskPad.PerformLayout();
            this.gettingStartedGroup.ResumeLayout(false);
            this.informationGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.logoBox)).EndInit();
            this.borderPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.homeSplit.Panel1.ResumeLayout(false);
            this.homeSplit.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.homeSplit)).EndInit();
            this.homeSplit.ResumeLayout(false);
            this.newsPanel.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public override void UpdateUI()
        {
            base.UpdateUI();

            // The separator under the news header follows the current theme's edge colour on every
            // UI update, overriding the designer's black.
            newsEdgePanel.BackColor = Library.EyeCandy.Colors.Edge;
        }

        private void importLogsLink_TaskClicked(object sender, EventArgs e)
        {
            Analyzer.MainForm.ActiveModule = Analyzer.storageModule;
            // Pumps pending window messages so the switch to the storage module is processed
            // before Add starts.
            Application.DoEvents();
            Analyzer.storageModule.Add();
        }

        private void helpLink_TaskClicked(object sender, EventArgs e)
        {
            Analyzer.ShowHelp();
        }

        private void websiteLink_TaskClicked(object sender, EventArgs e)
        {
            Process.Start(Analyzer.AppStrings["Links.Web"]);
        }

        private void supportLink_TaskClicked(object sender, EventArgs e)
        {
            // The mailto: prefix makes the shell open the default mail client addressed to the
            // support address.
            Process.Start("mailto:" + Analyzer.AppStrings["Links.Email.Support"]);
        }

        public string NewsStatus
        {
            get
            {
                return newsStatusLabel.Text;
            }
            set
            {
                newsStatusLabel.Text = value;
            }
        }

        public void DisplayNews()
        {
            ClearNews();

            // Caps the list at 15: with 20 articles only the first 15 are shown, with 4 all 4 are
            // shown, and with none the panel stays empty.
            int num = 15;
            if (module.NewsArticles.Count < 15)
            {
                num = module.NewsArticles.Count;
            }

            for (int i = 0; i < num; i++)
            {
                NewsArticleControl articleControl = new NewsArticleControl();

                NewsArticle article = module.NewsArticles[i];
                articleControl.Title = article.Title;
                articleControl.Links = article.Links;
                articleControl.Body = article.Body;
                articleControl.Date = article.Date;

                newsArticlesPanel.Controls.Add(articleControl);
                // Each new control moves to the front of the z-order, so it is laid out after the
                // controls added before it.
                articleControl.BringToFront();
            }
        }

        public void ClearNews()
        {
            // Also removes a NewsErrorControl left by NewsError, because both share this panel.
            newsArticlesPanel.Controls.Clear();
        }

        void HomeModuleForm_Load(object sender, EventArgs e)
        {
            ReloadModules();
        }

        public void ReloadModules()
        {
            dockListPanel.Controls.Clear();

            // Each tile docks to the top and is brought to the front, so tiles stack from top to
            // bottom in the order of Analyzer.Modules.
            foreach (Module m in Analyzer.Modules)
            {
                // Hidden modules and the home module itself get no tile.
                if (m.Visibility && (m != module))
                {
                    HomeDockControl ctrl = new HomeDockControl(m);
                    dockListPanel.Controls.Add(ctrl);
                    ctrl.BringToFront();

                    // The tiles are new on each reload, and the handlers go with the old tiles
                    // when the panel is cleared.
                    ctrl.Click += new EventHandler(dockBarClick);
                }
            }
        }

        void dockBarClick(object sender, EventArgs e)
        {
            // Only tiles created in ReloadModules get this handler, so the sender is always a
            // HomeDockControl.
            Analyzer.MainForm.ActiveModule = ((HomeDockControl)sender).Module;
        }

        internal void NewsError(string error)
        {
            ClearNews();

            NewsStatus = "Error";

            // The error text is HTML-encoded because NewsErrorControl renders HTML, so characters
            // such as < appear as text instead of markup.
            newsArticlesPanel.Controls.Add(new NewsErrorControl("<b>An error occurred while loading the latest news.</b><br><br>" + HttpUtility.HtmlEncode(error)));
        }

        public void ThreadGetNews()
        {
            bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;
            // DoWork runs on a thread-pool thread, so DownloadNewsThread runs off the UI thread.
            // An exception thrown there is passed to RunWorkerCompleted in args.Error and is not
            // rethrown.
            bw.DoWork += delegate(object o, DoWorkEventArgs args)
            {
                module.DownloadNewsThread();
            };
            bw.ProgressChanged += delegate(object o, ProgressChangedEventArgs args)
            {
            };
            bw.RunWorkerCompleted += delegate(object o, RunWorkerCompletedEventArgs args)
            {
            };
            bw.RunWorkerAsync();
        }

        private void RefreshNewsFeedButton_Click(object sender, EventArgs e)
        {
            ClearNews();
            // The panel is cleared and the status is set before the module is asked to refresh, so
            // the old articles are gone while the refresh runs.
            NewsStatus = "Loading...";

            module.RefreshDownloadedNews();
        }
    }

    /// <summary>
    /// Draws one module as a 72-pixel tile with its large image, bold name and trimmed description,
    /// plus a highlight while the mouse is over it.
    /// </summary>
    public class HomeDockControl : UserControl
    {
        Module module;

        string name;
        string description;
        Image largeImage;

        bool hover;

        public HomeDockControl(Module module)
        {
            this.module = module;

            // Name, description and image are read once here, so later changes to the module do
            // not show until the tile is rebuilt.
            this.name = module.GetName();
            this.description = module.GetDescription();
            this.largeImage = module.GetLargeImage();

            this.DoubleBuffered = true;
            // ResizeRedraw repaints the whole tile on resize so the trimmed description is laid
            // out again for the new width.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);

            this.Height = 72;
            this.Dock = DockStyle.Top;
            this.Cursor = Cursors.Hand;
        }

        public Module Module
        {
            get
            {
                return module;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            // The flag only takes effect in OnPaint, so Invalidate is needed to redraw the tile
            // with or without the highlight.
            hover = true;
            this.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            hover = false;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (hover)
            {
                EyeCandy.DrawSpecular(e.Graphics, this.ClientRectangle, EyeCandy.Style.Bevelled);
                EyeCandy.DrawSpecular(e.Graphics, new Rectangle(0, 0, 6, this.Height), EyeCandy.Style.Bright);
                // Fades the right 32 pixels toward BackColor: with a width of 300 the gradient
                // runs from opaque at x=300 to fully transparent at x=267, over the strip from 268
                // to 300.
                e.Graphics.FillRectangle(new LinearGradientBrush(new Point(this.Width, 0), new Point(this.Width - 33, 0), this.BackColor, Color.FromArgb(0, this.BackColor)), new Rectangle(this.Width - 32, 0, 32, this.Height));
            }

            Font regularFont = new Font(this.Font.FontFamily, 10.0f, FontStyle.Bold);
            Font descFont = new Font(this.Font.FontFamily, 8.0f, FontStyle.Regular);
            // The description starts just below the name: the name is drawn at y=8, so with a name
            // 16 pixels high the description box starts at y=24 and is 72-24=48 high and Width-60
            // wide.
            int nameHeight = (int)e.Graphics.MeasureString(name, regularFont).Height;
            // LineLimit draws only lines that fit completely, and EllipsisCharacter marks text
            // that was cut.
            StringFormat format = new StringFormat(StringFormatFlags.LineLimit);
            format.Trimming = StringTrimming.EllipsisCharacter;

            e.Graphics.DrawImage(largeImage, 12, 8, 32, 32);
            e.Graphics.DrawString(name, regularFont, new SolidBrush(EyeCandy.Illuminate(EyeCandy.UserColor, 0.25)), 52, 8);
            e.Graphics.DrawString(description, descFont, SystemBrushes.ControlDarkDark, new RectangleF(52, nameHeight + 8, ClientRectangle.Width - 60, ClientRectangle.Height - (nameHeight + 8)), format);
        }
    }

    public class NewsArticleLink
    {
        string text;

        string url;

        public NewsArticleLink(string text, string url)
        {
            this.text = text;
            this.url = url;
        }

        public string Text
        {
            get
            {
                return text;
            }
        }

        public string Url
        {
            get
            {
                return url;
            }
        }

        public string htmlfriendlyLink()
        {
            // Starts with a space so it can be appended straight after body text.
            return " <a href=\"" + url + "\">" + text + "</a>";
        }
    }

    public class NewsArticle
    {
        DateTime date;
        string title;
        string body;
        string category;

        List<NewsArticleLink> links = new List<NewsArticleLink>();

        public NewsArticle(string title, string body)
        {
            this.title = title;
            this.body = body;
            // Only this constructor sets a category; the XML constructor leaves it null.
            this.category = "News";
        }

        public NewsArticle(XmlReader xml)
        {
            // Expects the reader to be on an item element; on any other node that node is skipped
            // and every field keeps its default.
            if (xml.Name == "item")
            {
                xml.ReadStartElement("item");
                // Each case consumes its whole element, so the reader moves forward until it
                // reaches the item's end tag.
                while (xml.NodeType != XmlNodeType.EndElement)
                {
                    switch (xml.Name)
                    {
                        case "title":
                            this.title = xml.ReadElementString();
                            break;
                        case "description":
                            this.body = xml.ReadElementString();
                            break;
                        case "link":
                            // Each link element adds one more link, always with the same text.
                            this.links.Add(new NewsArticleLink("...find out more", xml.ReadElementString()));
                            break;
                        case "pubDate":
                            string pubDate = xml.ReadElementString();
                            int index;
                            // RSS pubDate carries a zone suffix ("+0000" or "-0500") that the
                            // exact format below cannot match, so it is cut off first. The offset
                            // is dropped, not applied, so the parsed time is the feed's local
                            // wall-clock time. Named zones such as "GMT" are cut off the same way.
                            if ((index = pubDate.IndexOf(" +", StringComparison.Ordinal)) > -1)
                            {
                                pubDate = pubDate.Remove(index);
                            }
                            if ((index = pubDate.IndexOf(" -", StringComparison.Ordinal)) > -1)
                            {
                                pubDate = pubDate.Remove(index);
                            }
                            // Cuts a trailing named zone: "Mon, 5 Jan 2009 10:00:00 GMT" ends in
                            // the letter T, so it is cut at the last space to "Mon, 5 Jan 2009
                            // 10:00:00".
                            if ((index = pubDate.LastIndexOf(' ')) > -1 && pubDate.Length > 0 && char.IsLetter(pubDate[pubDate.Length - 1]))
                            {
                                pubDate = pubDate.Remove(index);
                            }
                            // A value that still does not match the format throws FormatException,
                            // which leaves the constructor. The single d accepts both "5" and
                            // "05".
                            this.date = DateTime.ParseExact(pubDate, "ddd, d MMM yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                            break;
                        default:
                            xml.Skip();
                            break;
                    }
                }
                // Consumes the item's end tag so the reader is left just after the item.
                xml.ReadEndElement();
            }
            else
            {
                xml.Skip();
            }
        }

        public DateTime Date
        {
            get
            {
                return date;
            }
            set
            {
                date = value;
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        public string Body
        {
            get
            {
                return body;
            }
            set
            {
                body = value;
            }
        }

        public string Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
            }
        }

        /// <summary>
        /// Returns the live list, so links added by callers become part of the article.
        /// </summary>
        public List<NewsArticleLink> Links
        {
            get
            {
                return links;
            }
        }
    }

    public class NewsErrorControl : UserControl
    {
        HtmlRenderControl htmlControl;

        public NewsErrorControl(string text)
        {
            this.DoubleBuffered = true;

            // The text is rendered as HTML, so the caller must encode any plain text it embeds.
            this.Controls.Add(htmlControl = new HtmlRenderControl());
            htmlControl.Html = text;

            this.Dock = DockStyle.Fill;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Leaves a 32-pixel strip on the left for the icon drawn at (8, 8) and 8-pixel margins
            // on the other sides: a width of 247 gives an HTML area 207 pixels wide starting at
            // x=32.
            htmlControl.SetBounds(32, 8, Width - 40, Height - 16);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            e.Graphics.DrawImage(Properties.Resources.Error, 8, 8);
        }
    }
}
