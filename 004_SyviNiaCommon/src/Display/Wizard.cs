using System;
using System.Windows.Forms;
using System.Drawing;
using SyviNia.Controls;

namespace SyviNia.Common.Display {
	[Serializable]
	public class Wizard : Dialog  {
		protected Button previousButton;
		protected Button nextButton;
		private Label validateLabel;
		private Panel lowerPanel;
		protected Button cancelButton;
		private Panel buttonPanel;
		private Bevel bevel1;

		protected WizardOuterPage firstPage;
		protected WizardOuterPage lastPage;

		private WizardPage[] sequence;
		private WizardPage activePage;

		public Wizard() {
			InitializeComponent();
			this.ActivePage = firstPage;
		}

		private void InitializeComponent() {
			this.validateLabel = new System.Windows.Forms.Label();
			this.previousButton = new System.Windows.Forms.Button();
			this.nextButton = new System.Windows.Forms.Button();
			this.lowerPanel = new System.Windows.Forms.Panel();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.cancelButton = new System.Windows.Forms.Button();
			this.bevel1 = new SyviNia.Controls.Bevel();
			this.firstPage = new WizardOuterPage();
			this.lastPage = new WizardOuterPage();
			this.lowerPanel.SuspendLayout();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// validateLabel
			// 
			this.validateLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.validateLabel.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.validateLabel.Location = new System.Drawing.Point(0, 2);
			this.validateLabel.Name = "validateLabel";
			this.validateLabel.Size = new System.Drawing.Size(248, 36);
			this.validateLabel.TabIndex = 1;
			this.validateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// previousButton
			// 
			this.previousButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.previousButton.Location = new System.Drawing.Point(8, 8);
			this.previousButton.Name = "previousButton";
			this.previousButton.Size = new System.Drawing.Size(75, 21);
			this.previousButton.TabIndex = 3;
			this.previousButton.Text = "&Back";
			this.previousButton.Click += new System.EventHandler(this.previousButton_Click);
			// 
			// nextButton
			// 
			this.nextButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.nextButton.Location = new System.Drawing.Point(88, 8);
			this.nextButton.Name = "nextButton";
			this.nextButton.Size = new System.Drawing.Size(75, 21);
			this.nextButton.TabIndex = 4;
			this.nextButton.Text = "&Next";
			this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
			// 
			// lowerPanel
			// 
			this.lowerPanel.Controls.Add(this.validateLabel);
			this.lowerPanel.Controls.Add(this.buttonPanel);
			this.lowerPanel.Controls.Add(this.bevel1);
			this.lowerPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lowerPanel.Location = new System.Drawing.Point(0, 312);
			this.lowerPanel.Name = "lowerPanel";
			this.lowerPanel.Size = new System.Drawing.Size(512, 38);
			this.lowerPanel.TabIndex = 5;
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.previousButton);
			this.buttonPanel.Controls.Add(this.cancelButton);
			this.buttonPanel.Controls.Add(this.nextButton);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonPanel.Location = new System.Drawing.Point(248, 2);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(264, 36);
			this.buttonPanel.TabIndex = 6;
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(176, 8);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 21);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "&Cancel";
			// 
			// bevel1
			// 
			this.bevel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.bevel1.Location = new System.Drawing.Point(0, 0);
			this.bevel1.MaximumSize = new System.Drawing.Size(0, 2);
			this.bevel1.MinimumSize = new System.Drawing.Size(0, 2);
			this.bevel1.Name = "bevel1";
			this.bevel1.Size = new System.Drawing.Size(512, 2);
			this.bevel1.TabIndex = 7;
			// 
			// firstPage
			// 
			this.firstPage.BackColor = System.Drawing.SystemColors.Window;
			this.firstPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.firstPage.Image = null;
			this.firstPage.Instruction = "Click Next to continue.";
			this.firstPage.Location = new System.Drawing.Point(0, 0);
			this.firstPage.Name = "firstPage";
			this.firstPage.PageNext = this.lastPage;
			this.firstPage.Size = new System.Drawing.Size(512, 312);
			this.firstPage.TabIndex = 6;
			this.firstPage.Text = "This wizard will guide you through the steps of a process.";
			this.firstPage.Title = "Welcome to the wizard";
			// 
			// lastPage
			// 
			this.lastPage.BackColor = System.Drawing.SystemColors.Window;
			this.lastPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lastPage.Image = null;
			this.lastPage.Instruction = "Click Finish to close the wizard.";
			this.lastPage.Location = new System.Drawing.Point(0, 0);
			this.lastPage.Name = "lastPage";
			this.lastPage.PagePrevious = this.firstPage;
			this.lastPage.Size = new System.Drawing.Size(512, 312);
			this.lastPage.TabIndex = 7;
			this.lastPage.Text = "You have completed this wizard.";
			this.lastPage.Title = "Completing the Wizard";
			// 
			// Wizard
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(512, 350);
			this.Controls.Add(this.firstPage);
			this.Controls.Add(this.lastPage);
			this.Controls.Add(this.lowerPanel);
			this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Wizard";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Wizard";
			this.lowerPanel.ResumeLayout(false);
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#region Sequence
		/// <summary>
		/// Links the pages into a chain in both directions: firstPage, then the sequence in order,
		/// then lastPage. For pages A, B, C this gives first↔A↔B↔C↔last. With one page, both ifs
		/// and the loop are skipped, and A is linked to first and last only. An empty array throws
		/// at sequence[0].
		/// </summary>
		public WizardPage[] Sequence {
			set {
				sequence = value;
				firstPage.PageNext = sequence[0];
				sequence[0].PagePrevious = firstPage;

				if(sequence.Length > 1) {
					sequence[0].PageNext = sequence[1];
				}

				for(int i = 1; i < sequence.Length - 1; i++) {
					sequence[i].PagePrevious = sequence[i - 1];
					sequence[i].PageNext = sequence[i + 1];
				}

				if(sequence.Length > 1) {
					sequence[sequence.Length - 1].PagePrevious = sequence[sequence.Length - 2];
				}
				sequence[sequence.Length - 1].PageNext = lastPage;
				lastPage.PagePrevious = sequence[sequence.Length - 1];
			}
		}
		#endregion

		#region Execute
		/// <summary>
		/// Execute the Wizard modally with no owner.
		/// </summary>
		/// <returns>true if the user committed the wizard, false if they cancelled it.</returns>
		public bool Execute() {
			// Clearing activePage first makes each Execute() restart on the welcome page.
			// Execute(owner) called directly keeps whichever page was active last.
			activePage = null;
			ActivePage = firstPage;
			return Execute(null);
		}
		/// <summary>
		/// Execute the Wizard modally with the specified owner.
		/// </summary>
		/// <returns>true if the user committed the wizard, false if they cancelled it.</returns>
		public bool Execute(IWin32Window owner) {
			// Restore runs before the sequence check, so it still runs when the call then throws.
			Restore();

			if(sequence == null) {
				throw new InvalidOperationException("No sequence has been set for this wizard");
			}

			// Commit runs only after an OK result, which Finish sets from the last page. The
			// cancel button returns Cancel and skips Commit.
			if(ShowDialog(owner) == DialogResult.OK) {
				Commit();
				return true;
			} else {
				return false;
			}
		}
		#endregion

		#region ActivePage
		/// <summary>
		/// The active (visible) page in the wizard.
		/// </summary>
		public WizardPage ActivePage {
			get { return activePage; }
			set {
				activePage = value;
				// A null page throws here. All pages are docked Fill, so bringing one to the front
				// is what makes it the visible page.
				activePage.BringToFront();
				UpdateButtons();
			}
		}
		#endregion

		#region Event Handlers
		private void previousButton_Click(object sender, System.EventArgs e) {
			Previous();
		}

		private void nextButton_Click(object sender, System.EventArgs e) {
			// On the completion page this button is labelled Finish and finishes instead of moving
			// on.
			if(activePage == lastPage) {
				Finish();
			} else {
				Next();
			}
		}
		#endregion

		#region UpdateButtons
		protected void UpdateButtons() {
			previousButton.Enabled = AllowPrevious;

			if(activePage == lastPage) {
				nextButton.Text = "&Finish";
				nextButton.Enabled = AllowFinish;
			} else {
				nextButton.Text = "&Next";
				nextButton.Enabled = AllowNext;
			}

			cancelButton.Enabled = AllowCancel;
		}
		#endregion

		#region Virtual methods
		/// <summary>
		/// Restore fields etc before modal execution. Default does nothing.
		/// </summary>
		protected virtual void Restore() {
		}
		/// <summary>
		/// Commit data after dialog completion. Default does nothing.
		/// </summary>
		protected virtual void Commit() {
		}
		/// <summary>
		/// Go to the previous page in the wizard.
		/// </summary>
		protected internal virtual void Previous() {
			if(activePage.PagePrevious != null) {
				WizardPage oldPage = activePage;
				WizardPage page = activePage.PagePrevious;
				bool allow = true;

				// The override may redirect to another page through the ref argument, or set allow
				// to false to stay put. In that case nothing changes.
				OnPrevious(oldPage, ref page, ref allow);

				if(!allow) return;

				ActivePage = page;

				// Runs after the new page is active and the buttons are updated.
				OnPageChanged(oldPage, page);
			}
		}
		/// <summary>
		/// Go to the next page in the wizard.
		/// </summary>
		protected internal virtual void Next() {
			if(activePage.PageNext != null) {
				WizardPage oldPage = activePage;
				WizardPage page = activePage.PageNext;
				bool allow = true;

				// Same contract as OnPrevious: redirect through the ref argument or veto with
				// allow.
				OnNext(oldPage, ref page, ref allow);

				if(!allow) return;

				ActivePage = page;

				OnPageChanged(oldPage, page);
			}
		}
		/// <summary>
		/// Confirm the wizard after the user indicates completion.
		/// </summary>
		protected virtual void Finish() {
			if(activePage == lastPage) {
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Whether to allow the user to finish the wizard from the current page or not.
		/// This property should be overriden by implementing classes to return false at all times if validation is required
		/// before the user can click finish.
		/// </summary>
		protected virtual bool AllowFinish {
			get { return ActivePage != null && (ActivePage == lastPage); }
		}
		/// <summary>
		/// Whether to allow the user to cancel the wizard from the current page or not. Default return true.
		/// </summary>
		protected virtual bool AllowCancel {
			get { return true; }
		}
		/// <summary>
		/// Whether to allow the user to proceed to the next page in the wizard from the current page or not.
		/// This property should be overriden by implementing classes to return false at all times if validation is required
		/// before the user can click next.
		/// </summary>
		protected virtual bool AllowNext {
			get { return (ActivePage != null && ActivePage.PageNext != null); }
		}
		/// <summary>
		/// Whether to allow the user to return to the previous page in the wizard from the current page or not.
		/// This property should be overriden by implementing classes to return false at all times if validation is required
		/// before the user can click previous.
		/// </summary>
		protected virtual bool AllowPrevious {
			get { return (ActivePage != null && ActivePage.PagePrevious != null); }
		}
		#endregion

		#region Event Hooks
		/// <summary>
		/// Event hook for when the Back button is clicked.
		/// </summary>
		/// <param name="oldPage">The current page.</param>
		/// <param name="newPage">The new page to display (as set by sequence).</param>
		/// <param name="allow">Whether the change is allowed.</param>
		protected virtual void OnPrevious(WizardPage oldPage, ref WizardPage newPage, ref bool allow) { }
		/// <summary>
		/// Event hook for when the Next button is clicked. (Finish is not included in this event)
		/// </summary>
		/// <param name="oldPage">The current page.</param>
		/// <param name="newPage">The new page to display (as set by sequence).</param>
		/// <param name="allow">Whether the change is allowed.</param>
		protected virtual void OnNext(WizardPage oldPage, ref WizardPage newPage, ref bool allow) { }
		/// <summary>
		/// Event hook for when the page is changed.
		/// </summary>
		/// <param name="oldPage">The old page.</param>
		/// <param name="newPage">The new page.</param>
		protected virtual void OnPageChanged(WizardPage oldPage, WizardPage newPage) { }

		#region Help Handler
		/// <summary>
		/// Implements help for this dialog.
		/// </summary>
		protected override bool ShowHelp() {
			WizardPage page = ActivePage;
			// A null or empty topic falls back to the base help.
			if(page.HelpTopic != null && page.HelpTopic != "") {
				GlobalHelp.ShowTopic(page.HelpTopic);
				return true;
			} else {
				return base.ShowHelp();
			}
		}
		#endregion
		#endregion
	}
}
