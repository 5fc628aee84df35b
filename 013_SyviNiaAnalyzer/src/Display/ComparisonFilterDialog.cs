/*
 * Edits a hit filter expression and a having clause in two tabs of an OK/Cancel dialog. The public
 * properties pass values straight through to the embedded filter and having frames, so nothing is
 * cached here. Validation asks the filter frame to check its expression and turns a non-boolean
 * result type, a parse failure or a semantic error into warning text. Restore and Commit pair the
 * base dialog's handling with the filter frame's.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Analyzer.Display
{
	public class ComparisonFilterDialog : SyviNia.Common.Display.OkCancelDialog
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage hitFilterPage;
		private SyviNia.Analyzer.Display.FilterFrame filterFrame;
		private System.Windows.Forms.TabPage havingPage;
		private System.Windows.Forms.Panel havingPanel;
		private SyviNia.Analyzer.Display.HavingFrame havingFrame;
		private System.Windows.Forms.HelpProvider helpProvider;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private SyviNia.Library.Localizer localizer;


		#region Public Properties

		public FilterDefinition HitFilter
		{
			get
			{
				return filterFrame.Filter;
			}
			set
			{
				filterFrame.Filter = value;
			}
		}

		public Type Schema
		{
			get
			{
				return filterFrame.Schema;
			}
			set
			{
				filterFrame.Schema = value;
			}
		}

		/// <summary>
		/// Read from and written to the having frame on each access; unlike the hit filter, the
		/// having frame takes no part in Commit or Restore.
		/// </summary>
		public SyviNia.Common.Queries.Having Having
		{
			get
			{
				return havingFrame.GetHavingClause();
			}
			set
			{
				havingFrame.SetHavingClause(value);
			}
		}

		public HavingFrame HavingFrame
		{
			get
			{
				return havingFrame;
			}
		}

		#endregion


		public ComparisonFilterDialog()
		{
			InitializeComponent();
			// Help pages resolve under the filter expression language section of the application
			// help path.
			helpProvider.HelpNamespace = Analyzer.PathAppHelp + "Filtering/Filter_Expression_Language/";

			Analyzer.Localize(this);

			localizer = Analyzer.GetLocalizer("ComparisonFilterDialog");
		}

		protected override void OnValidate(SyviNia.Common.Display.ValidateEventArgs e)
		{
			try
			{
				Type type = filterFrame.ValidateExpression();
				// A null type passes silently; only a known result type other than bool, such as
				// int, draws the warning.
				if (type != null && type != typeof(bool))
					e.Append(localizer.GetString("Filters.WarnBooleanFunctionExpected"));
			}
			catch (SyviNia.Common.ParseException)
			{
				e.Append(localizer.GetString("Filters.WarnFilterNotParsed"));
			}
			catch (SyviNia.Common.SemanticException exception)
			{
				e.Append(localizer.GetFormat("Filters.WarnInvalidFilter", exception.Message));
			}
		}

		/// <summary>
		/// The base restores first and the filter frame second, while Commit runs in the reverse
		/// order.
		/// </summary>
		protected override void Restore()
		{
			base.Restore();
			filterFrame.Restore();
		}

		protected override void Commit()
		{
			filterFrame.Commit();
			base.Commit();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.filterFrame = new SyviNia.Analyzer.Display.FilterFrame();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.hitFilterPage = new System.Windows.Forms.TabPage();
			this.havingPage = new System.Windows.Forms.TabPage();
			this.havingPanel = new System.Windows.Forms.Panel();
			this.havingFrame = new SyviNia.Analyzer.Display.HavingFrame();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.hitFilterPage.SuspendLayout();
			this.havingPage.SuspendLayout();
			this.havingPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Name = "buttonOk";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Name = "buttonCancel";
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 312);
			this.lowerPanel.Name = "lowerPanel";
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.tabControl1);
			this.clientPanel.Name = "clientPanel";
			this.clientPanel.Size = new System.Drawing.Size(450, 312);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Name = "buttonsPanel";
			// 
			// filterFrame
			// 
			this.filterFrame.AllowedMembers = null;
			this.filterFrame.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filterFrame.Filter = null;
			this.filterFrame.Location = new System.Drawing.Point(8, 8);
			this.filterFrame.Name = "filterFrame";
			this.filterFrame.Schema = null;
			this.filterFrame.Size = new System.Drawing.Size(426, 270);
			this.filterFrame.TabIndex = 0;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.hitFilterPage);
			this.tabControl1.Controls.Add(this.havingPage);
			this.tabControl1.Dock = DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(450, 312);
			this.tabControl1.TabIndex = 0;
			// 
			// hitFilterPage
			// 
			this.hitFilterPage.Controls.Add(this.filterFrame);
			this.hitFilterPage.DockPadding.All = 8;
			this.hitFilterPage.Location = new System.Drawing.Point(4, 22);
			this.hitFilterPage.Name = "hitFilterPage";
			this.hitFilterPage.Size = new System.Drawing.Size(442, 286);
			this.hitFilterPage.TabIndex = 0;
			this.hitFilterPage.Text = "Hit Filter";
			// 
			// havingPage
			// 
			this.havingPage.Controls.Add(this.havingPanel);
			this.havingPage.Location = new System.Drawing.Point(4, 22);
			this.havingPage.Name = "havingPage";
			this.havingPage.Size = new System.Drawing.Size(442, 286);
			this.havingPage.TabIndex = 1;
			this.havingPage.Text = "Having";
			// 
			// havingPanel
			// 
			this.havingPanel.Controls.Add(this.havingFrame);
			this.havingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.havingPanel.DockPadding.All = 8;
			this.havingPanel.Location = new System.Drawing.Point(0, 0);
			this.havingPanel.Name = "havingPanel";
			this.havingPanel.Size = new System.Drawing.Size(442, 286);
			this.havingPanel.TabIndex = 0;
			// 
			// havingFrame
			// 
			this.havingFrame.Dock = System.Windows.Forms.DockStyle.Top;
			this.havingFrame.Location = new System.Drawing.Point(8, 8);
			this.havingFrame.Name = "havingFrame";
			this.havingFrame.Size = new System.Drawing.Size(426, 128);
			this.havingFrame.TabIndex = 0;
			// 
			// ComparisonFilterDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(450, 352);
			this.helpProvider.SetHelpKeyword(this, "filtering");
			this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this.Name = "ComparisonFilterDialog";
			this.helpProvider.SetShowHelp(this, true);
			this.Text = "Filter Dialog";
			this.Load += new System.EventHandler(this.ComparisonFilterDialog_Load);
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.hitFilterPage.ResumeLayout(false);
			this.havingPage.ResumeLayout(false);
			this.havingPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void ComparisonFilterDialog_Load(object sender, System.EventArgs e)
		{
		}
	}
}
