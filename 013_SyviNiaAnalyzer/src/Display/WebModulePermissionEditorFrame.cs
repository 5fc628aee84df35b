using System;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Common.Display;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Edits the mode (inherit, allow, deny) of each web module permission in a Permissions
	/// object. With no object the grid is empty; each change made by the user is written to the
	/// object at once and raises PermissionsChanged.
	/// </summary>
	public class WebModulePermissionEditorFrame : Frame
	{
		/// <summary>
		/// The permissions a web module checks, in the order shown.
		/// </summary>
		private static readonly string[] names = new string[] {
			"Web Module", "Identify Users",
			"Report", "Report.Delete", "Report.Export", "Report.Permissions Column",
			"Dynamic Report", "Dynamic Report.Export",
			"Analysis", "Analysis.Further Analysis",
			"Organization Filter" };

		private Permissions permissions;
		private bool filling;
		private DataGridView grid;
		private DataGridViewTextBoxColumn nameColumn;
		private DataGridViewComboBoxColumn modeColumn;

		public event EventHandler PermissionsChanged;

		public WebModulePermissionEditorFrame()
		{
			InitializeComponent();
		}

		public Permissions Permissions
		{
			get { return permissions; }
			set
			{
				permissions = value;
				Fill();
			}
		}

		private void Fill()
		{
			// While rows are loaded, CellValueChanged must neither write back into the permissions
			// nor raise PermissionsChanged. The finally block clears the flag on the early null
			// return too.
			filling = true;
			try
			{
				grid.Rows.Clear();
				if (permissions == null)
					return;
				foreach (string name in names)
					grid.Rows.Add(name, permissions[name].ToString());
			}
			finally
			{
				filling = false;
			}
		}

		private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			// A negative row index is the header. Changes in the read-only name column are
			// ignored.
			if (filling || permissions == null || e.RowIndex < 0 || e.ColumnIndex != modeColumn.Index)
				return;

			string name = (string)grid.Rows[e.RowIndex].Cells[nameColumn.Index].Value;
			// The cell text is always one of the PermissionMode names, so the parse round-trips
			// the value shown.
			permissions[name] = (PermissionMode)Enum.Parse(typeof(PermissionMode), (string)grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
			if (PermissionsChanged != null)
				PermissionsChanged(this, EventArgs.Empty);
		}

		private void Grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// A combo box change is committed at once so that CellValueChanged follows it.
			if (grid.IsCurrentCellDirty)
				grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		private void InitializeComponent()
		{
			this.grid = new DataGridView();
			this.nameColumn = new DataGridViewTextBoxColumn();
			this.modeColumn = new DataGridViewComboBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			//
			// nameColumn
			//
			this.nameColumn.HeaderText = "Permission";
			this.nameColumn.Name = "nameColumn";
			this.nameColumn.ReadOnly = true;
			this.nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			//
			// modeColumn
			//
			this.modeColumn.HeaderText = "Mode";
			this.modeColumn.Name = "modeColumn";
			this.modeColumn.Items.AddRange(Enum.GetNames(typeof(PermissionMode)));
			this.modeColumn.Width = 100;
			//
			// grid
			//
			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			this.grid.AllowUserToResizeRows = false;
			this.grid.BackgroundColor = SystemColors.Window;
			this.grid.Columns.AddRange(new DataGridViewColumn[] { this.nameColumn, this.modeColumn });
			this.grid.Dock = DockStyle.Fill;
			this.grid.Name = "grid";
			this.grid.RowHeadersVisible = false;
			this.grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.grid.CellValueChanged += new DataGridViewCellEventHandler(this.Grid_CellValueChanged);
			this.grid.CurrentCellDirtyStateChanged += new EventHandler(this.Grid_CurrentCellDirtyStateChanged);
			//
			// WebModulePermissionEditorFrame
			//
			this.Controls.Add(this.grid);
			this.Name = "WebModulePermissionEditorFrame";
			this.Size = new Size(300, 260);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
