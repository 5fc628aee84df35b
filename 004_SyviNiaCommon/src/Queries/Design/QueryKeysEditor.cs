/*
 * Manages a collection of key columns for a schema and lists each key's display text and
 * expression in a two-column view. Add, Edit and double-click open a QueryKeyDialog. Add keeps its
 * new column only when the dialog returns true, while Edit passes the stored column itself, so
 * committed changes land in it directly. Schema must be set before Add, because the new key is
 * built from the schema's first member.
 */
namespace SyviNia.Common.Queries.Design
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using SyviNia.Library;
	using SyviNia.Controls;

	/**
	 *	Columns editor.
	**/
	public class QueryKeysEditor : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button deleteSummaryButton;
		private System.Windows.Forms.Button editSummaryButton;
		private System.Windows.Forms.Button addSummaryButton;
		private SyviNia.Controls.ViewColumn viewColumn1;
		private SyviNia.Controls.ViewColumn viewColumn2;
		private SyviNia.Controls.View keysView;
		private System.ComponentModel.Container components = null;
		private Member[] schemaFields;
		/// <summary>
		/// Exposed through Keys; after changing it from outside, call UpdateView so the view's row
		/// count follows.
		/// </summary>
		private ColumnCollection keys = new ColumnCollection();
		private Type schema;

		public QueryKeysEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.deleteSummaryButton = new System.Windows.Forms.Button();
			this.editSummaryButton = new System.Windows.Forms.Button();
			this.addSummaryButton = new System.Windows.Forms.Button();
			this.keysView = new SyviNia.Controls.View();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.viewColumn2 = new SyviNia.Controls.ViewColumn();
			this.SuspendLayout();
			// 
			// deleteSummaryButton
			// 
			this.deleteSummaryButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.deleteSummaryButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.deleteSummaryButton.Location = new System.Drawing.Point(160, 224);
			this.deleteSummaryButton.Name = "deleteSummaryButton";
			this.deleteSummaryButton.TabIndex = 8;
			this.deleteSummaryButton.Text = "&Delete";
			this.deleteSummaryButton.Click += new System.EventHandler(this.deleteSummaryButton_Click);
			// 
			// editSummaryButton
			// 
			this.editSummaryButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.editSummaryButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.editSummaryButton.Location = new System.Drawing.Point(80, 224);
			this.editSummaryButton.Name = "editSummaryButton";
			this.editSummaryButton.TabIndex = 7;
			this.editSummaryButton.Text = "&Edit";
			this.editSummaryButton.Click += new System.EventHandler(this.editSummaryButton_Click);
			// 
			// addSummaryButton
			// 
			this.addSummaryButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.addSummaryButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.addSummaryButton.Location = new System.Drawing.Point(0, 224);
			this.addSummaryButton.Name = "addSummaryButton";
			this.addSummaryButton.TabIndex = 6;
			this.addSummaryButton.Text = "&Add";
			this.addSummaryButton.Click += new System.EventHandler(this.addSummaryButton_Click);
			// 
			// keysView
			// 
			this.keysView.AllowColumnClick = false;
			this.keysView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.keysView.BackColor = System.Drawing.SystemColors.Window;
			this.keysView.Columns.Add(this.viewColumn1);
			this.keysView.Columns.Add(this.viewColumn2);
			this.keysView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.keysView.Location = new System.Drawing.Point(0, 0);
			this.keysView.Name = "keysView";
			this.keysView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.keysView.SelectedIndex = -1;
			this.keysView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.keysView.ShowFooter = false;
			this.keysView.Size = new System.Drawing.Size(448, 216);
			this.keysView.TabIndex = 5;
			this.keysView.DoubleClick += new System.EventHandler(this.keysView_DoubleClick);
			this.keysView.NeedData += new ViewNeedDataEventHandler(this.keysView_NeedData);
			// 
			// viewColumn1
			// 
			this.viewColumn1.FontStyle = System.Drawing.FontStyle.Regular;
			this.viewColumn1.Footer = "";
			this.viewColumn1.HyperLinks = false;
			this.viewColumn1.MinWidth = 16;
			this.viewColumn1.Text = "Key";
			this.viewColumn1.Visible = true;
			this.viewColumn1.Width = 140;
			// 
			// viewColumn2
			// 
			this.viewColumn2.FontStyle = System.Drawing.FontStyle.Regular;
			this.viewColumn2.Footer = "";
			this.viewColumn2.HyperLinks = false;
			this.viewColumn2.MinWidth = 16;
			this.viewColumn2.Text = "Expression";
			this.viewColumn2.Visible = true;
			this.viewColumn2.Width = 220;
			// 
			// QueryKeysEditor
			// 
			this.Controls.Add(this.deleteSummaryButton);
			this.Controls.Add(this.editSummaryButton);
			this.Controls.Add(this.addSummaryButton);
			this.Controls.Add(this.keysView);
			this.Name = "QueryKeysEditor";
			this.Size = new System.Drawing.Size(448, 248);
			this.ResumeLayout(false);

		}
		#endregion

		public ColumnCollection Keys {
			get {
				return keys;
			}
		}

		public Type Schema {
			get {
				return schema;
			}
			set {
				schema = value;
				schemaFields = Member.GetMembers(schema);
			}
		}

		public void UpdateView() {
			// The view pulls row text through NeedData, so setting the count and invalidating is
			// enough to show changes.
			keysView.Count = keys.Count;
			keysView.Invalidate();
		}

		private void keysView_NeedData(object sender, ViewNeedDataEventArgs e) {
			e.Item[0] = keys[e.Index].Display;
			e.Item[1] = keys[e.Index].Expression;
		}

		private void addSummaryButton_Click(object sender, System.EventArgs e) {
			// A schema member named Price gives the expression "[Price]", with that member's
			// display name and no aggregate.
			Column column = new Column("["+schemaFields[0].Name+"]", schemaFields[0].DisplayName, Aggregate.None);

			QueryKeyDialog dialog = new QueryKeyDialog();
			dialog.QueryColumn = column;
			dialog.Schema = schema;

			if(dialog.Execute()) {
				keys.Add(column);
				UpdateView();
			}
		}

		private void editSummaryButton_Click(object sender, System.EventArgs e) {
			if(keysView.SelectedIndex != -1) {
				QueryKeyDialog dialog = new QueryKeyDialog();
				dialog.QueryColumn = keys[keysView.SelectedIndex];
				dialog.Schema = schema;

				if(dialog.Execute()) {
					UpdateView();
				}
			}
		}

		private void deleteSummaryButton_Click(object sender, System.EventArgs e) {
			if(keysView.SelectedIndex != -1) {
				keys.RemoveAt(keysView.SelectedIndex);
				UpdateView();
			}
		}

		private void keysView_DoubleClick(object sender, System.EventArgs e) {
			// Double-clicking a row behaves exactly like the Edit button.
			editSummaryButton_Click(editSummaryButton, e);
		}

	}
}
