/*
 * Dialog that edits one key column's expression and display text through a QueryColumnEditor with
 * its aggregate row hidden. Restore hands the editor a clone of QueryColumn, so edits touch only
 * the copy until Commit copies them into the caller's column object. QueryColumn must therefore be
 * set before the dialog restores.
 */
namespace SyviNia.Common.Queries.Design
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using SyviNia.Library;
	using SyviNia.Common.Display;

	public class QueryKeyDialog : OkCancelDialog
	{
		private System.ComponentModel.IContainer components = null;
		private Type schema;
		private Column queryColumn;
		private QueryColumnEditor columnEditor;

		public QueryKeyDialog()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.columnEditor = new SyviNia.Common.Queries.Design.QueryColumnEditor();
			this.clientPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 126);
			this.lowerPanel.Name = "lowerPanel";
			this.lowerPanel.Size = new System.Drawing.Size(298, 40);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.columnEditor);
			this.clientPanel.Name = "clientPanel";
			this.clientPanel.Size = new System.Drawing.Size(298, 126);
			// 
			// columnEditor
			// 
			this.columnEditor.Location = new System.Drawing.Point(16, 16);
			this.columnEditor.Name = "columnEditor";
			this.columnEditor.QueryColumn = null;
			this.columnEditor.Schema = null;
			this.columnEditor.ShowAggregateEditor = false;
			this.columnEditor.ShowDisplayEditor = true;
			this.columnEditor.ShowExpressionEditor = true;
			this.columnEditor.Size = new System.Drawing.Size(272, 104);
			this.columnEditor.TabIndex = 0;
			// 
			// QueryKeyDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(298, 166);
			this.Name = "QueryKeyDialog";
			this.Text = "Key";
			this.clientPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public Column QueryColumn {
			get {
				return queryColumn;
			}
			set {
				queryColumn = value;
			}
		}

		public Type Schema {
			get {
				return schema;
			}
			set {
				schema = value;
			}
		}

		protected override void Restore() {
			base.Restore();

			columnEditor.Schema = schema;
			columnEditor.QueryColumn = (Column)queryColumn.Clone();
		}

		protected override void Commit() {
			base.Commit();

			// Copies into the existing object rather than replacing it, so callers holding that
			// column see the changes.
			columnEditor.QueryColumn.CopyTo(queryColumn);
		}

	}
}
