/*
 * Shows a modal OK/Cancel dialog for picking one alias from a drop-down list. The constructor
 * fills the list with the string form of each entry in the given collection and preselects the
 * entry matching the current alias, falling back to the first entry. After the dialog closes, the
 * Alias property reads back the chosen string.
 */
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace SyviNia.Analyzer.Display
{
	public class SelectAliasDialog : SyviNia.Common.Display.OkCancelDialog
	{
		private Label labelAlias;
		private ComboBox comboAlias;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public SelectAliasDialog(ICollection aliases, string alias)
		{
			InitializeComponent();

			foreach(object o in aliases)
			{
				string s = o.ToString();
				comboAlias.Items.Add(s);
				// When several entries equal the alias, each match moves the selection, so the
				// last one stays selected.
				if(alias == s) comboAlias.SelectedIndex = comboAlias.Items.Count - 1;
			}
			// An empty collection leaves the index at -1, so Alias then returns null.
			if(comboAlias.SelectedIndex == -1 && comboAlias.Items.Count > 0) comboAlias.SelectedIndex = 0;
			Analyzer.Localize(this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelAlias = new System.Windows.Forms.Label();
			this.comboAlias = new System.Windows.Forms.ComboBox();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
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
			// panelLower
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 32);
			this.lowerPanel.Name = "lowerPanel";
			this.lowerPanel.Size = new System.Drawing.Size(346, 40);
			// 
			// panel
			// 
			this.clientPanel.Controls.Add(this.comboAlias);
			this.clientPanel.Controls.Add(this.labelAlias);
			this.clientPanel.Name = "clientPanel";
			this.clientPanel.Size = new System.Drawing.Size(346, 32);
			// 
			// panelButtons
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(170, 0);
			this.buttonsPanel.Name = "buttonsPanel";
			// 
			// labelAlias
			// 
			this.labelAlias.Location = new System.Drawing.Point(8, 8);
			this.labelAlias.Name = "labelAlias";
			this.labelAlias.TabIndex = 0;
			this.labelAlias.Text = "Alias";
			this.labelAlias.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboAlias
			// 
			this.comboAlias.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.comboAlias.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboAlias.Location = new System.Drawing.Point(112, 8);
			this.comboAlias.MaxDropDownItems = 20;
			this.comboAlias.Name = "comboAlias";
			this.comboAlias.Size = new System.Drawing.Size(224, 21);
			this.comboAlias.TabIndex = 1;
			// 
			// SelectAliasDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(346, 72);
			this.Name = "SelectAliasDialog";
			this.Text = "Select Alias";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public string Alias
		{
			get
			{
				// The cast holds because the constructor adds only strings.
				return (string) comboAlias.SelectedItem;
			}
		}
	}
}
