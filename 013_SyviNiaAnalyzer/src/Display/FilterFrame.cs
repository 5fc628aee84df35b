/*
 * Lets the user build a filter for a schema, either as a list of criteria edited through one
 * dialog per criterion type or as a typed expression. All editing happens on a clone held in
 * editFilter: Restore clones Filter and sets the radio buttons and expression text from its mode,
 * and Commit writes the chosen mode and expression back into the original through Copy. The
 * criteria view is virtual: Refresh sets its row count and criteriaView_NeedData fills row i from
 * editFilter.Criteria[i]. Until Schema is set, the toolbar and radio buttons are disabled and
 * BuildMenus does nothing. AllowedMembers narrows what the dialogs, the date menus, the expression
 * box and loaded files may use.
 */
namespace SyviNia.Analyzer.Display
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using SyviNia.Common;
	using SyviNia.Controls;
	using SyviNia.Library;
	using static SyviNia.Library.EyeCandy;
	using SyviNia.Common.Display;

	/// <summary>
	/// Provides the user interface for creating or editing a filter.
	/// </summary>
	public class FilterFrame : Frame
	{
		private ViewColumn viewColumn1;
		private ViewColumn viewColumn2;
		private SyviNia.Controls.View criteriaView;
		private RadioButton criteriaRadio;
		private RadioButton expressionRadio;
		private Label rightClickLabel;
		private BorderPanel criteriaPanel;
		private OpenFileDialog openDialog;
		private SaveFileDialog saveDialog;
		private FilterManualFrame expressionBox;
		private TableLayoutPanel tableLayoutPanel1;
		private SpyBar criteriaSpyBar;
		private ToolStripDropDownButton Add;
		private ToolStripButton Edit;
		private ToolStripButton Delete;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton Open;
		private ToolStripButton Save;
		private ToolStripMenuItem fieldValueFilterToolStripMenuItem;
		private ToolStripMenuItem dateFilterToolStripMenuItem;
		private ToolStripMenuItem relativeDateFilterToolStripMenuItem;
		private ToolStripMenuItem dayOfWeekFilterToolStripMenuItem;
		private ToolStripMenuItem timeOfDayFilterToolStripMenuItem;
		private ToolStripMenuItem manualFilterExpressionToolStripMenuItem;
		private Panel panel1;

		Type					schema;
		FilterDefinition		filter;
		/// <summary>
		/// Working copy of the filter; every add, edit, delete, open and save acts on it, and the
		/// caller's filter changes only in Commit.
		/// </summary>
		FilterDefinition		editFilter;
		/// <summary>
		/// When true, Refresh leaves the expression box text alone instead of regenerating it from
		/// the criteria.
		/// </summary>
		bool					changedManual;
		/// <summary>
		/// Null means no restriction: OpenFilter then keeps every criterion.
		/// </summary>
		string[]				allowedMembers;

		/// <summary>
		/// Supplies the delete confirmation and the schema mismatch message.
		/// </summary>
		Localizer localizer = SyviNia.Analyzer.Analyzer.GetLocalizer("FilterFrame");

		#region Component Designer generated code

		/// <summary>
		/// Lays out three rows: the criteria radio, the bordered toolbar and view, and a panel
		/// holding the expression radio and box. The toolbar items' Name values are the keys used
		/// by UpdateButtonState and spyBar_ItemClicked.
		/// </summary>
		private void InitializeComponent()
		{
			StringFormat stringFormat1 = new StringFormat();
			StringFormat stringFormat2 = new StringFormat();
			this.viewColumn1 = new ViewColumn();
			this.viewColumn2 = new ViewColumn();
			this.criteriaRadio = new RadioButton();
			this.expressionRadio = new RadioButton();
			this.criteriaView = new SyviNia.Controls.View();
			this.rightClickLabel = new Label();
			this.criteriaPanel = new BorderPanel();
			this.criteriaSpyBar = new SpyBar();
			this.Add = new ToolStripDropDownButton();
			this.fieldValueFilterToolStripMenuItem = new ToolStripMenuItem();
			this.dateFilterToolStripMenuItem = new ToolStripMenuItem();
			this.relativeDateFilterToolStripMenuItem = new ToolStripMenuItem();
			this.dayOfWeekFilterToolStripMenuItem = new ToolStripMenuItem();
			this.timeOfDayFilterToolStripMenuItem = new ToolStripMenuItem();
			this.manualFilterExpressionToolStripMenuItem = new ToolStripMenuItem();
			this.Edit = new ToolStripButton();
			this.Delete = new ToolStripButton();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.Open = new ToolStripButton();
			this.Save = new ToolStripButton();
			this.openDialog = new OpenFileDialog();
			this.saveDialog = new SaveFileDialog();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.panel1 = new Panel();
			this.expressionBox = new FilterManualFrame();
			this.criteriaPanel.SuspendLayout();
			this.criteriaSpyBar.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// viewColumn1
			// 
			this.viewColumn1.ID = "FilterSummary";
			this.viewColumn1.Text = "Filter Summary";
			stringFormat1.Alignment = StringAlignment.Near;
			stringFormat1.FormatFlags = StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = StringAlignment.Center;
			stringFormat1.Trimming = StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat1;
			this.viewColumn1.Width = 130;
			// 
			// viewColumn2
			// 
			this.viewColumn2.FillWidth = true;
			this.viewColumn2.ID = "Values";
			this.viewColumn2.Text = "Values";
			stringFormat2.Alignment = StringAlignment.Near;
			stringFormat2.FormatFlags = StringFormatFlags.NoWrap;
			stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat2.LineAlignment = StringAlignment.Center;
			stringFormat2.Trimming = StringTrimming.EllipsisCharacter;
			this.viewColumn2.TextFormat = stringFormat2;
			this.viewColumn2.Width = 165;
			// 
			// criteriaRadio
			// 
			this.criteriaRadio.Checked = true;
			this.criteriaRadio.FlatStyle = FlatStyle.System;
			this.criteriaRadio.Location = new Point(3, 3);
			this.criteriaRadio.Name = "criteriaRadio";
			this.criteriaRadio.Size = new Size(176, 14);
			this.criteriaRadio.TabIndex = 0;
			this.criteriaRadio.TabStop = true;
			this.criteriaRadio.Text = "Graphical Filter Editor";
			this.criteriaRadio.Click += new EventHandler(this.EditorModeChanged);
			// 
			// expressionRadio
			// 
			this.expressionRadio.FlatStyle = FlatStyle.System;
			this.expressionRadio.Location = new Point(0, 0);
			this.expressionRadio.Name = "expressionRadio";
			this.expressionRadio.Size = new Size(160, 24);
			this.expressionRadio.TabIndex = 2;
			this.expressionRadio.Text = "Manual Filter Expression";
			this.expressionRadio.Click += new EventHandler(this.EditorModeChanged);
			// 
			// criteriaView
			// 
			this.criteriaView.BackColor = SystemColors.Window;
			this.criteriaView.Columns.Add(this.viewColumn1);
			this.criteriaView.Columns.Add(this.viewColumn2);
			this.criteriaView.Dock = DockStyle.Fill;
			this.criteriaView.LinkColor = SystemColors.HotTrack;
			this.criteriaView.Location = new Point(1, 26);
			this.criteriaView.Name = "criteriaView";
			this.criteriaView.PreviewTextColor = SystemColors.ControlDarkDark;
			this.criteriaView.SelectedColor = SystemColors.Highlight;
			this.criteriaView.SelectedIndex = -1;
			this.criteriaView.SelectedTextColor = SystemColors.HighlightText;
			this.criteriaView.ShowBorder = false;
			this.criteriaView.ShowFooter = false;
			this.criteriaView.Size = new Size(296, 97);
			this.criteriaView.TabIndex = 1;
			this.criteriaView.NeedData += new ViewNeedDataEventHandler(this.criteriaView_NeedData);
			this.criteriaView.SelectionChanged += new ViewSelectionChangedEventHandler(this.criteriaView_SelectionChanged);
			this.criteriaView.DoubleClick += new EventHandler(this.criteriaView_DoubleClick);
			// 
			// rightClickLabel
			// 
			this.rightClickLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.rightClickLabel.Location = new Point(148, 0);
			this.rightClickLabel.Name = "rightClickLabel";
			this.rightClickLabel.Size = new Size(166, 24);
			this.rightClickLabel.TabIndex = 4;
			this.rightClickLabel.Text = " (right-click text box for options)";
			this.rightClickLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// criteriaPanel
			// 
			this.criteriaPanel.BorderColor = SystemColors.ControlDark;
			this.criteriaPanel.Controls.Add(this.criteriaView);
			this.criteriaPanel.Controls.Add(this.criteriaSpyBar);
			this.criteriaPanel.Dock = DockStyle.Fill;
			this.criteriaPanel.Location = new Point(19, 23);
			this.criteriaPanel.Margin = new Padding(19, 3, 3, 3);
			this.criteriaPanel.Name = "criteriaPanel";
			this.criteriaPanel.Padding = new Padding(1);
			this.criteriaPanel.ShowBorder = true;
			this.criteriaPanel.Size = new Size(298, 124);
			this.criteriaPanel.TabIndex = 5;
			// 
			// criteriaSpyBar
			// 
			this.criteriaSpyBar.GripStyle = ToolStripGripStyle.Hidden;
			this.criteriaSpyBar.Items.AddRange(new ToolStripItem[] {
				this.Add,
				this.Edit,
				this.Delete,
				this.toolStripSeparator1,
				this.Open,
				this.Save});
			this.criteriaSpyBar.Location = new Point(1, 1);
			this.criteriaSpyBar.Name = "criteriaSpyBar";
			this.criteriaSpyBar.Size = new Size(296, 25);
			this.criteriaSpyBar.TabIndex = 2;
			this.criteriaSpyBar.Text = "spyBar1";
			this.criteriaSpyBar.ItemClicked += new ToolStripItemClickedEventHandler(this.spyBar_ItemClicked);
			// 
			// Add
			// 
			this.Add.DropDownItems.AddRange(new ToolStripItem[] {
				this.fieldValueFilterToolStripMenuItem,
				this.dateFilterToolStripMenuItem,
				this.relativeDateFilterToolStripMenuItem,
				this.dayOfWeekFilterToolStripMenuItem,
				this.timeOfDayFilterToolStripMenuItem,
				this.manualFilterExpressionToolStripMenuItem});
			this.Add.Image = global::SyviNia.Analyzer.Properties.Resources.New;
			this.Add.ImageTransparentColor = Color.Magenta;
			this.Add.Name = "Add";
			this.Add.Size = new Size(58, 22);
			this.Add.Tag = "1";
			this.Add.Text = "Add";
			// 
			// fieldValueFilterToolStripMenuItem
			// 
			this.fieldValueFilterToolStripMenuItem.Name = "fieldValueFilterToolStripMenuItem";
			this.fieldValueFilterToolStripMenuItem.Size = new Size(199, 22);
			this.fieldValueFilterToolStripMenuItem.Text = "&Field value filter";
			this.fieldValueFilterToolStripMenuItem.Click += new EventHandler(this.recordFilter_Click);
			// 
			// dateFilterToolStripMenuItem
			// 
			this.dateFilterToolStripMenuItem.Name = "dateFilterToolStripMenuItem";
			this.dateFilterToolStripMenuItem.Size = new Size(199, 22);
			this.dateFilterToolStripMenuItem.Text = "&Date filter";
			this.dateFilterToolStripMenuItem.Click += new EventHandler(this.dateFilter_Click);
			// 
			// relativeDateFilterToolStripMenuItem
			// 
			this.relativeDateFilterToolStripMenuItem.Name = "relativeDateFilterToolStripMenuItem";
			this.relativeDateFilterToolStripMenuItem.Size = new Size(199, 22);
			this.relativeDateFilterToolStripMenuItem.Text = "&Relative date filter";
			this.relativeDateFilterToolStripMenuItem.Click += new EventHandler(this.relativeDateFilter_Click);
			// 
			// dayOfWeekFilterToolStripMenuItem
			// 
			this.dayOfWeekFilterToolStripMenuItem.Name = "dayOfWeekFilterToolStripMenuItem";
			this.dayOfWeekFilterToolStripMenuItem.Size = new Size(199, 22);
			this.dayOfWeekFilterToolStripMenuItem.Text = "Day of &week filter";
			this.dayOfWeekFilterToolStripMenuItem.Click += new EventHandler(this.dayOfWeekFilter_Click);
			// 
			// timeOfDayFilterToolStripMenuItem
			// 
			this.timeOfDayFilterToolStripMenuItem.Name = "timeOfDayFilterToolStripMenuItem";
			this.timeOfDayFilterToolStripMenuItem.Size = new Size(199, 22);
			this.timeOfDayFilterToolStripMenuItem.Text = "&Time of day filter";
			this.timeOfDayFilterToolStripMenuItem.Click += new EventHandler(this.timeFilter_Click);
			// 
			// manualFilterExpressionToolStripMenuItem
			// 
			this.manualFilterExpressionToolStripMenuItem.Name = "manualFilterExpressionToolStripMenuItem";
			this.manualFilterExpressionToolStripMenuItem.Size = new Size(199, 22);
			this.manualFilterExpressionToolStripMenuItem.Text = "&Manual filter expression";
			this.manualFilterExpressionToolStripMenuItem.Click += new EventHandler(this.manualFilter_Click);
			// 
			// Edit
			// 
			this.Edit.Image = global::SyviNia.Analyzer.Properties.Resources.Edit;
			this.Edit.ImageTransparentColor = Color.Magenta;
			this.Edit.Name = "Edit";
			this.Edit.Size = new Size(47, 22);
			this.Edit.Tag = "1";
			this.Edit.Text = "Edit";
			// 
			// Delete
			// 
			this.Delete.Image = global::SyviNia.Analyzer.Properties.Resources.Delete;
			this.Delete.ImageTransparentColor = Color.Magenta;
			this.Delete.Name = "Delete";
			this.Delete.Size = new Size(60, 22);
			this.Delete.Tag = "1";
			this.Delete.Text = "Delete";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new Size(6, 25);
			// 
			// Open
			// 
			this.Open.Image = global::SyviNia.Analyzer.Properties.Resources.Open;
			this.Open.ImageTransparentColor = Color.Magenta;
			this.Open.Name = "Open";
			this.Open.Size = new Size(56, 22);
			this.Open.Tag = "1";
			this.Open.Text = "Open";
			// 
			// Save
			// 
			this.Save.Image = global::SyviNia.Analyzer.Properties.Resources.Save;
			this.Save.ImageTransparentColor = Color.Magenta;
			this.Save.Name = "Save";
			this.Save.Size = new Size(51, 22);
			this.Save.Tag = "1";
			this.Save.Text = "Save";
			// 
			// openDialog
			// 
			this.openDialog.DefaultExt = "Filter";
			this.openDialog.Filter = "Filter files|*.Filter;*.XML|All files (*.*)|*.*";
			// 
			// saveDialog
			// 
			this.saveDialog.DefaultExt = "Filter";
			this.saveDialog.Filter = "Filter files|*.Filter;*.XML|All files (*.*)|*.*";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.criteriaPanel, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.criteriaRadio, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 2);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Location = new Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
			this.tableLayoutPanel1.Size = new Size(320, 280);
			this.tableLayoutPanel1.TabIndex = 7;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.expressionRadio);
			this.panel1.Controls.Add(this.rightClickLabel);
			this.panel1.Controls.Add(this.expressionBox);
			this.panel1.Dock = DockStyle.Fill;
			this.panel1.Location = new Point(3, 153);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(314, 124);
			this.panel1.TabIndex = 8;
			// 
			// expressionBox
			// 
			this.expressionBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.expressionBox.BackColor = SystemColors.Control;
			this.expressionBox.Expression = "";
			this.expressionBox.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.expressionBox.Location = new Point(16, 24);
			this.expressionBox.Name = "expressionBox";
			this.expressionBox.Size = new Size(298, 97);
			this.expressionBox.TabIndex = 6;
			// 
			// FilterFrame
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "FilterFrame";
			this.Size = new Size(320, 280);
			this.criteriaPanel.ResumeLayout(false);
			this.criteriaPanel.PerformLayout();
			this.criteriaSpyBar.ResumeLayout(false);
			this.criteriaSpyBar.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterFrame"/> class.
		/// </summary>
		public FilterFrame()
		{
			// Must run first, because the lines below look toolbar items up by name.
			InitializeComponent();

			// Without a toolbar icon set, the designer images stay, the file dialogs get no
			// initial folder and the view gets no image list.
			if (Icons.Toolbar != null)
			{
				criteriaSpyBar.Items["Add"].Image		= Icons.Toolbar.GetImage("New");
				criteriaSpyBar.Items["Edit"].Image		= Icons.Toolbar.GetImage("Edit");
				criteriaSpyBar.Items["Delete"].Image	= Icons.Toolbar.GetImage("Delete");
				criteriaSpyBar.Items["Open"].Image		= Icons.Toolbar.GetImage("Folder");
				criteriaSpyBar.Items["Save"].Image		= Icons.Toolbar.GetImage("Save");

				openDialog.InitialDirectory				= Analyzer.Paths["Filters"];
				saveDialog.InitialDirectory				= Analyzer.Paths["Filters"];
				criteriaView.Images						= Icons.Toolbar.ImageList;
			}

			// Schema is still null here, so this disables the toolbar and radios; UpdateMode
			// enables the criteria panel because criteriaRadio starts checked.
			UpdateButtonState();
			UpdateMode();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterFrame"/> class.
		/// </summary>
		/// <param name="schema">The schema.</param>
		/// <param name="filter">The filter.</param>
		public FilterFrame(Type schema, FilterDefinition filter) : this()
		{
			Schema			= schema;
			Filter			= filter;
			
			// Restore needs Filter set, since it clones it at once.
			Restore();
		}

		// ========================================================================
		// Properties
		// ========================================================================

		/// <summary>
		/// Gets or sets the schema.
		/// </summary>
		/// <value>The schema.</value>
		public Type Schema
		{
			get								{ return schema;	}
			// Re-evaluates the toolbar so setting a schema enables editing.
			set								{ schema = value; UpdateButtonState();	}
		}

		/// <summary>
		/// Gets or sets the filter.
		/// </summary>
		/// <value>The filter.</value>
		public FilterDefinition Filter
		{
			get								{ return filter;	}
			set								{ filter = value;	}
		}

		/// <summary>
		/// Gets or sets the allowed members.
		/// </summary>
		/// <value>The allowed members.</value>
		public string[] AllowedMembers
		{
			get								{ return allowedMembers;							}
			// Rebuilds the menus at once so the date items and expression box follow the new list.
			set								{ allowedMembers = value; BuildMenus();				}
		}

		// ========================================================================
		// Methods
		// ========================================================================

		/// <summary>
		/// Restores this instance.
		/// </summary>
		public void Restore()
		{
			// Cloning keeps the caller's object untouched until Commit, even if a file is opened
			// over the working copy.
			editFilter						= filter.Clone() as FilterDefinition;
			
			criteriaRadio.Checked			= (editFilter.Mode == FilterMode.Criteria);
			expressionRadio.Checked			= (editFilter.Mode == FilterMode.Expression);
			// In expression mode the stored text must survive Refresh, which would otherwise
			// replace it with text generated from the criteria.
			changedManual					= (editFilter.Mode == FilterMode.Expression);

			expressionBox.Expression		= (editFilter.Mode == FilterMode.Expression) ?
				editFilter.CustomFilter : "";

			UpdateMode();
			BuildMenus();
			
			Refresh();
		}

		/// <summary>
		/// Commits this instance.
		/// </summary>
		/// <returns></returns>
		public FilterDefinition Commit()
		{
			// The mode comes from the radio buttons, not from editFilter.Mode; in criteria mode
			// CustomFilter is cleared to null.
			editFilter.Mode					= IsManual() ? FilterMode.Expression : FilterMode.Criteria;
			editFilter.CustomFilter			= IsManual() ? expressionBox.Expression : null;
			
			// Copies into the original instance, so the returned object is the same one the caller
			// passed in.
			filter.Copy(editFilter);
			
			return filter;
		}
		
		/// <summary>
		/// Adds the filter.
		/// </summary>
		/// <param name="criterion">The criterion.</param>
		/// <param name="dialog">The dialog.</param>
		void AddFilter(Criterion criterion, FilterDialog dialog)
		{
			// The dialog is disposed whether or not it is accepted; a cancelled new criterion is
			// simply dropped.
			using (dialog)
			{
				dialog.Criterion		= criterion;
				dialog.Schema			= schema;
				dialog.AllowedMembers	= allowedMembers;

				if (dialog.Execute())
				{
					editFilter.Criteria.Add(criterion); 
					Refresh();
				}
			}
		}

		/// <summary>
		/// Edits the filter.
		/// </summary>
		void EditFilter()
		{
			// Relies on a selection: with SelectedIndex at -1 there is nothing to edit, so it returns.
			// Edit is disabled without a selection, but a double-click can still reach this.
			if (criteriaView.SelectedIndex < 0)
			{
				return;
			}

			// Row index equals list index because NeedData fills each row from the same position
			// in Criteria.
			Criterion criterion				= editFilter.Criteria[criteriaView.SelectedIndex];
			FilterDialog	dialog			= null;
	
			if (criterion is RecordCriterion)
			{
				dialog = new FilterValuesDialog();
			}
			else if (criterion is DateCriterion)
			{
				dialog = new FilterDatesDialog();
			}
			else if (criterion is RelativeDateCriterion)
			{
				dialog = new FilterRelativeDatesDialog();
			}
			else if (criterion is DayOfWeekCriterion)
			{
				dialog = new FilterDaysOfWeekDialog();
			}
			else if (criterion is TimeCriterion)
			{
				dialog = new FilterTimesDialog();
			}
			else if (criterion is ManualCriterion)
			{
				dialog = new FilterManualDialog();
			}

			// A criterion of any other type gets no dialog and nothing happens. The dialog edits
			// the criterion in place, so only a redraw follows.
			if (dialog != null)
			{
				using (dialog)
				{
					dialog.Criterion		= criterion;
					dialog.Schema			= schema;
					dialog.AllowedMembers	= allowedMembers;

					if (dialog.Execute())
					{
						Refresh();
					}
				}
			}
		}

		/// <summary>
		/// Deletes the filter.
		/// </summary>
		void DeleteFilter()
		{
			// Reached only from the Delete button, which UpdateButtonState enables only while the
			// view has a selection.
			if (MessageBox.Show(localizer["ConfirmDelete"], "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				editFilter.Criteria.RemoveAt(criteriaView.SelectedIndex); 
				Refresh();
			}
		}

		/// <summary>
		/// Opens the filter.
		/// </summary>
		void OpenFilter()
		{
			if (openDialog.ShowDialog(Analyzer.MainForm) == DialogResult.OK)
			{
				FilterDefinition opened	= null;

				try
				{
					// A read failure shows its message and leaves opened null, so the current
					// working copy stays.
					opened			= XmlSupport.Read(openDialog.FileName, typeof(FilterDefinition)) as FilterDefinition;
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}

				if (opened == null)
				{
					return;
				}

				// The loaded definition replaces the working copy as a whole.
				editFilter			= opened;
				
				// Remove any filters that don't match the allowed schema
				CriterionCollection toRemove
									= new CriterionCollection();

				// Matches are collected first and removed afterwards, because removing while
				// enumerating the same collection would break the loop. Only criteria tied to a
				// member are checked; for example, with allowed members A and B, a criterion on
				// member C is removed and the message reports 1.
				foreach (Criterion filter in editFilter.Criteria)
				{
					if (filter is CriterionWithMember &&
						allowedMembers != null)
					{
						bool found	= false;

						foreach (string allowed in allowedMembers)
						{
							if (((CriterionWithMember)filter).Member.Name == allowed)
							{
								found = true;
							}
						}

						if (!found)
						{
							toRemove.Add(filter);
						}
					}
				}

				if (toRemove.Count > 0)
				{
					MessageBox.Show(localizer.GetFormat("OpenFiltersNotMatchSchema", toRemove.Count, SyviNia.Common.DisplayNameAttribute.GetSchemaName(schema)));

					foreach (Criterion remove in toRemove)
					{
						editFilter.Criteria.Remove(remove);
					}
				}

				Refresh();
			}
		}

		/// <summary>
		/// Saves the filter.
		/// </summary>
		void SaveFilter()
		{
			if (saveDialog.ShowDialog(Analyzer.MainForm) == DialogResult.OK)
			{
				// Writes the working copy, including edits not yet committed.
				XmlSupport.Write(saveDialog.FileName, editFilter);
			}
		}

		/// <summary>
		/// In manual mode the expression box validates its own text; otherwise the expression
		/// generated from the criteria is parsed and verified against the schema, and an empty
		/// expression yields null.
		/// </summary>
		public Type ValidateExpression()
		{
			if (IsManual())
			{
				return expressionBox.ValidateExpression();
			}
			else if (editFilter.Criteria.GetExpression() != "")
			{
				return FunctionParser.Verify(FunctionParser.Parse(editFilter.Criteria.GetExpression()), schema);
			}
			
			return null;
		}

		/// <summary>
		/// Determines whether this instance is manual.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if this instance is manual; otherwise, <c>false</c>.
		/// </returns>
		bool IsManual()
		{
			// The mode is read from the radio button, so it reflects the screen rather than
			// editFilter.Mode.
			return expressionRadio.Checked;
		}

		/// <summary>
		/// Updates the mode.
		/// </summary>
		void UpdateMode()
		{
			bool manual					= IsManual();

			criteriaPanel.Enabled		= !manual;
			expressionBox.Enabled		= manual;
			rightClickLabel.Enabled		= manual;
		}

		/// <summary>
		/// Updates the state of the button.
		/// </summary>
		void UpdateButtonState()
		{
			// Everything needs a schema; Edit and Delete also need a selected row, and Save needs
			// at least one row, a count that Refresh sets.
			bool enabled				= schema != null;
			
			criteriaSpyBar.Items["Add"].Enabled		= enabled;
			criteriaSpyBar.Items["Edit"].Enabled	= enabled && criteriaView.Selected.Count > 0;
			criteriaSpyBar.Items["Delete"].Enabled	= enabled && criteriaView.Selected.Count > 0;
			criteriaSpyBar.Items["Open"].Enabled	= enabled;
			criteriaSpyBar.Items["Save"].Enabled	= enabled && criteriaView.Count > 0;
			criteriaRadio.Enabled					= enabled;
			expressionRadio.Enabled					= enabled;
			rightClickLabel.Enabled					= enabled;
		}

		/// <summary>
		/// Builds the menus.
		/// </summary>
		void BuildMenus()
		{
			// With no schema nothing changes, so the date items keep whatever enabled state they
			// had.
			if (schema != null)
			{
				SyviNia.Common.Queries.Summaries members	= SyviNia.Common.Queries.Summaries.Get(schema, allowedMembers, true, true);
				bool containsDates			= false;

				// Take a look if there are any dates
				foreach (Member member in members.Members)
				{
					// Only members of exact type DateTime count; a nullable DateTime does not
					// compare equal to typeof(DateTime).
					if (member.Type == typeof(DateTime)) 
					{
						containsDates		= true;
					}
				}
				
				// Enable or disable the date filter menus
				dateFilterToolStripMenuItem.Enabled			= containsDates;
				relativeDateFilterToolStripMenuItem.Enabled	= containsDates;
				dayOfWeekFilterToolStripMenuItem.Enabled	= containsDates;
				timeOfDayFilterToolStripMenuItem.Enabled	= containsDates;

				expressionBox.Schema						= schema;
				expressionBox.AllowedMembers				= allowedMembers;
			}
		}

		/// <summary>
		/// Refreshes this instance.
		/// </summary>
		public override void Refresh()
		{
			// Before Restore there is no working copy, so only the base redraw runs.
			if (editFilter != null)
			{
				// Setting the count makes the view ask for rows through criteriaView_NeedData.
				criteriaView.Count		= editFilter.Criteria.Count;
			
				if (!changedManual)
				{
					// In criteria mode the expression box mirrors the criteria; in manual mode
					// typed text is left as it is.
					if (!IsManual())
					{
						expressionBox.Expression		= editFilter.Criteria.GetExpression();
					}

					changedManual = false;
				}
			}
			
			base.Refresh();
		}

		// ========================================================================
		// View events
		// ========================================================================

		private void criteriaView_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			criteriaView.Stripe( e, Colors.Stripe);

			// e.Index is the row being drawn and maps straight to the criteria list.
			Criterion criterion		= editFilter.Criteria[e.Index];
			
			if (criterion is RecordCriterion)
			{			
				// Only field value criteria get an icon: a tick when Include is true, the delete
				// icon otherwise.
				e.Item.Image		= ((RecordCriterion)criterion).Include ? Icons.Toolbar["Tick"] : Icons.Toolbar["Delete"];
			}
			
			e.Item[0]				= criterion.GetName();
			e.Item[1]				= criterion.GetValuesDisplayString();
		}

		private void criteriaView_DoubleClick(object sender, System.EventArgs e)
		{
			EditFilter();
		}

		private void criteriaView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
		{
			// Selection changes can enable or disable Edit and Delete.
			UpdateButtonState();
		}
		
		// ========================================================================
		// Expression box events
		// ========================================================================

		private void expressionBox_TextChanged(object sender, System.EventArgs e)
		{
			editFilter.CustomFilter	= expressionBox.Expression;
			changedManual			= true;
		}

		// ========================================================================
		// Button events
		// ========================================================================

		private void EditorModeChanged(object sender, System.EventArgs e)
		{
			// The two radio buttons sit in different containers, so Windows Forms does not uncheck
			// one when the other is clicked; this handler does it.
			if (sender == criteriaRadio)
			{
				expressionRadio.Checked	= false;
			}

			if (sender == expressionRadio)
			{
				criteriaRadio.Checked	= false;
			}

			// Switching back to criteria mode regenerates the box text from the criteria,
			// replacing anything typed.
			if (!IsManual())
			{
				expressionBox.Expression		= editFilter.Criteria.GetExpression();
			}

			UpdateMode();
		}

		private void recordFilter_Click(object sender, System.EventArgs e)
		{
			// Each Add menu item pairs a new criterion with the dialog type that EditFilter also
			// uses for that criterion type.
			AddFilter(new RecordCriterion(), new FilterValuesDialog());
		}

		private void dateFilter_Click(object sender, System.EventArgs e)
		{
			AddFilter(new DateCriterion(), new FilterDatesDialog());
		}

		private void relativeDateFilter_Click(object sender, System.EventArgs e)
		{
			AddFilter(new RelativeDateCriterion(), new FilterRelativeDatesDialog());
		}

		private void dayOfWeekFilter_Click(object sender, System.EventArgs e)
		{
			AddFilter(new DayOfWeekCriterion(), new FilterDaysOfWeekDialog());
		}

		private void timeFilter_Click(object sender, System.EventArgs e)
		{
			AddFilter(new TimeCriterion(), new FilterTimesDialog());
		}

		private void manualFilter_Click(object sender, System.EventArgs e)
		{
			AddFilter(new ManualCriterion(), new FilterManualDialog());
		}

		private void spyBar_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			// Dispatches by item Name; Add has no case because its drop-down items carry their own
			// Click handlers.
			switch (e.ClickedItem.Name)
			{
				case "Edit":						
					EditFilter();
					break;

				case "Delete":						
					DeleteFilter();
					break;

				case "Open":						
					OpenFilter();
					break;

				case "Save":						
					SaveFilter();
					break;
			}
		}
	}
}
