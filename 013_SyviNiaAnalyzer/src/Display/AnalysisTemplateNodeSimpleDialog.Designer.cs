using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Analyzer.Display
{
	partial class AnalysisTemplateNodeSimpleDialog
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
            this.aliasCombo = new System.Windows.Forms.ComboBox();
            this.summaryCombo = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.nameBox = new SyviNia.Controls.DefaultTextBox();
            this.sortCombo = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.advancedButton = new System.Windows.Forms.Button();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lowerPanel
            // 
            this.lowerPanel.Controls.Add(this.advancedButton);
            this.lowerPanel.Location = new System.Drawing.Point(0, 145);
            this.lowerPanel.Size = new System.Drawing.Size(424, 40);
            this.lowerPanel.Controls.SetChildIndex(this.advancedButton, 0);
            this.lowerPanel.Controls.SetChildIndex(this.buttonsPanel, 0);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.sortCombo);
            this.clientPanel.Controls.Add(this.label3);
            this.clientPanel.Controls.Add(this.aliasCombo);
            this.clientPanel.Controls.Add(this.summaryCombo);
            this.clientPanel.Controls.Add(this.label2);
            this.clientPanel.Controls.Add(this.label1);
            this.clientPanel.Controls.Add(this.labelName);
            this.clientPanel.Controls.Add(this.nameBox);
            this.clientPanel.Size = new System.Drawing.Size(424, 145);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(248, 0);
            // 
            // aliasCombo
            // 
            this.aliasCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.aliasCombo.FormattingEnabled = true;
            this.aliasCombo.Location = new System.Drawing.Point(96, 80);
            this.aliasCombo.Name = "aliasCombo";
            this.aliasCombo.Size = new System.Drawing.Size(312, 21);
            this.aliasCombo.TabIndex = 49;
            this.aliasCombo.SelectedIndexChanged += new System.EventHandler(this.aliasCombo_SelectedIndexChanged);
            // 
            // summaryCombo
            // 
            this.summaryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.summaryCombo.FormattingEnabled = true;
            this.summaryCombo.Location = new System.Drawing.Point(96, 48);
            this.summaryCombo.Name = "summaryCombo";
            this.summaryCombo.Size = new System.Drawing.Size(312, 21);
            this.summaryCombo.TabIndex = 48;
            this.summaryCombo.SelectedIndexChanged += new System.EventHandler(this.summaryCombo_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 80);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 21);
            this.label2.TabIndex = 47;
            this.label2.Text = "Alias";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 21);
            this.label1.TabIndex = 46;
            this.label1.Text = "Summary";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(16, 16);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(64, 21);
            this.labelName.TabIndex = 44;
            this.labelName.Text = "Name";
            this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nameBox
            // 
            this.nameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nameBox.Location = new System.Drawing.Point(96, 16);
            this.nameBox.Name = "nameBox";
            this.nameBox.Size = new System.Drawing.Size(312, 21);
            this.nameBox.TabIndex = 45;
            this.nameBox.NeedSetDefault += new SyviNia.Controls.NeedSetDefaultEventHandler(this.nameBox_NeedSetDefault);
            // 
            // sortCombo
            // 
            this.sortCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sortCombo.FormattingEnabled = true;
            this.sortCombo.Location = new System.Drawing.Point(96, 112);
            this.sortCombo.Name = "sortCombo";
            this.sortCombo.Size = new System.Drawing.Size(312, 21);
            this.sortCombo.TabIndex = 51;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 112);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 21);
            this.label3.TabIndex = 50;
            this.label3.Text = "Sort by";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // advancedButton
            // 
            this.advancedButton.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.advancedButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.advancedButton.Location = new System.Drawing.Point(8, 8);
            this.advancedButton.Name = "advancedButton";
            this.advancedButton.Size = new System.Drawing.Size(75, 23);
            this.advancedButton.TabIndex = 1;
            this.advancedButton.Text = "&Advanced";
            this.advancedButton.UseVisualStyleBackColor = true;
            this.advancedButton.Click += new System.EventHandler(this.advancedButton_Click);
            // 
            // AnalysisTemplateNodeSimpleDialog
            // 
            this.ClientSize = new System.Drawing.Size(424, 185);
            this.Name = "AnalysisTemplateNodeSimpleDialog";
            this.Text = "Template Node";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.clientPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components = null;
		private ComboBox aliasCombo;
		private ComboBox summaryCombo;
		private Label label2;
		private Label label1;
		private Label labelName;
		private SyviNia.Controls.DefaultTextBox nameBox;
		private ComboBox sortCombo;
		private Label label3;
		private Button advancedButton;
	}
}
