/*
 * Asks for a display name and an expression for a custom summary and lets the user pick an icon.
 * The constructor fills the icon list from Analyzer.SummaryIcons in sorted order and preselects
 * "Default" when it exists. OnValidate requires both text fields, then parses the expression and
 * verifies it against Schema, keeping the resulting type for the Type property. Callers set Schema
 * before showing the dialog and read DisplayName, Expression and ImageName afterwards.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Common.Queries;
using SyviNia.Controls;
using SyviNia.Library;


namespace SyviNia.Analyzer.Display
{
	public class CustomSummaryDialog : OkCancelDialog
	{
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textName;
		private System.Windows.Forms.TextBox textExpression;
		private System.Windows.Forms.Label labelExpression;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView imagesView;
		private System.ComponentModel.IContainer components = null;

		public CustomSummaryDialog()
		{
			InitializeComponent();

			this.imagesView.SmallImageList = Analyzer.SummaryIcons.ImageList;
			List<string> names = new List<string>();
			foreach (string name in Analyzer.SummaryIcons)
				names.Add(name);
			// String.Compare here is culture-sensitive, so the order follows the rules of the
			// current culture.
			names.Sort(delegate (string a, string b) { return String.Compare(a, b); });

			int defaultIndex = -1;
			foreach (string name in names)
			{
				ListViewItem item = this.imagesView.Items.Add(name, Analyzer.SummaryIcons[name]);
				if (name == "Default")
					defaultIndex = item.Index;
			}

			// When no icon is named "Default" nothing is preselected, and ImageName returns null
			// until the user picks one.
			if (defaultIndex != -1)
			{
				this.imagesView.SelectedIndices.Add(defaultIndex);
				this.imagesView.EnsureVisible(defaultIndex);
			}

			Analyzer.Localize(this);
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelName = new System.Windows.Forms.Label();
			this.textName = new System.Windows.Forms.TextBox();
			this.textExpression = new System.Windows.Forms.TextBox();
			this.labelExpression = new System.Windows.Forms.Label();
			this.imagesView = new System.Windows.Forms.ListView();
			this.label1 = new System.Windows.Forms.Label();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 164);
			this.lowerPanel.Size = new System.Drawing.Size(354, 40);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.label1);
			this.clientPanel.Controls.Add(this.imagesView);
			this.clientPanel.Controls.Add(this.textExpression);
			this.clientPanel.Controls.Add(this.labelExpression);
			this.clientPanel.Controls.Add(this.textName);
			this.clientPanel.Controls.Add(this.labelName);
			this.clientPanel.Size = new System.Drawing.Size(354, 164);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(178, 0);
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(8, 8);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(100, 23);
			this.labelName.TabIndex = 0;
			this.labelName.Text = "Name";
			this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textName
			// 
			this.textName.Location = new System.Drawing.Point(112, 8);
			this.textName.Name = "textName";
			this.textName.Size = new System.Drawing.Size(232, 21);
			this.textName.TabIndex = 1;
			// 
			// textExpression
			// 
			this.textExpression.Location = new System.Drawing.Point(112, 32);
			this.textExpression.Name = "textExpression";
			this.textExpression.Size = new System.Drawing.Size(232, 21);
			this.textExpression.TabIndex = 3;
			// 
			// labelExpression
			// 
			this.labelExpression.Location = new System.Drawing.Point(8, 32);
			this.labelExpression.Name = "labelExpression";
			this.labelExpression.Size = new System.Drawing.Size(100, 23);
			this.labelExpression.TabIndex = 2;
			this.labelExpression.Text = "Expression";
			this.labelExpression.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// imagesView
			// 
			this.imagesView.FullRowSelect = true;
			this.imagesView.HideSelection = false;
			this.imagesView.Location = new System.Drawing.Point(112, 56);
			this.imagesView.Name = "imagesView";
			this.imagesView.Size = new System.Drawing.Size(232, 104);
			this.imagesView.TabIndex = 4;
			this.imagesView.TileSize = new System.Drawing.Size(24, 24);
			this.imagesView.UseCompatibleStateImageBehavior = false;
			this.imagesView.View = System.Windows.Forms.View.List;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 23);
			this.label1.TabIndex = 5;
			this.label1.Text = "Image";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CustomSummaryDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(354, 204);
			this.Name = "CustomSummaryDialog";
			this.Text = "Custom Summary";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void OnValidate(ValidateEventArgs e)
		{
			// Whitespace-only text counts as empty, but DisplayName and Expression still return
			// the untrimmed text.
			if (textName.Text.Trim() == "" ||
				textExpression.Text.Trim() == "")
			{
				e.Valid = false;
				e.Message = SyviNia.Analyzer.Resources.Strings.Localizer["CustomSummaryDialog.RequireNameAndExpression"];
				return;
			}

			try
			{
				// Parse runs before Verify, and both kinds of error are reported under the same
				// message key with the exception text filled in. type is assigned only on success,
				// so after a failed attempt it keeps its earlier value.
				type = FunctionParser.Verify(FunctionParser.Parse(Expression), schema);
				e.Valid = true;
			}
			catch (ParseException ex)
			{
				e.Valid = false;
				e.Message = SyviNia.Analyzer.Resources.Strings.Localizer.GetFormat("CustomSummaryDialog.InvalidExpression", ex.Message);
			}
			catch (SemanticException ex)
			{
				e.Valid = false;
				e.Message = SyviNia.Analyzer.Resources.Strings.Localizer.GetFormat("CustomSummaryDialog.InvalidExpression", ex.Message);
			}
		}

		/// <summary>
		/// Stays null unless a caller assigns it, and is passed as it is to Verify.
		/// </summary>
		Type schema;

		public Type Schema
		{
			get { return this.schema; }
			set { this.schema = value; }
		}

		public string DisplayName
		{
			get { return textName.Text; }
			set { textName.Text = value; }
		}

		public string Expression
		{
			get { return textExpression.Text; }
			set { textExpression.Text = value; }
		}

		public string ImageName
		{
			get
			{
				// Returns null unless exactly one item is selected, so several selected items also
				// give null.
				if (imagesView.SelectedIndices.Count != 1)
					return null;
				else
					return imagesView.Items[imagesView.SelectedIndices[0]].Text;
			}
		}

		Type type;

		/// <summary>
		/// Set only by a successful OnValidate; null before then.
		/// </summary>
		public Type Type
		{
			get { return this.type; }
		}
	}
}
