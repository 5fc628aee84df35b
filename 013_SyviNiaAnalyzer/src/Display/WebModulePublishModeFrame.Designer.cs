namespace SyviNia.Analyzer.Display
{
	partial class WebModulePublishModeFrame
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.customRadio = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.organizationGroupingBox = new System.Windows.Forms.ComboBox();
            this.perGroupRadio = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.perUserRadio = new System.Windows.Forms.RadioButton();
            this.singleRadio = new System.Windows.Forms.RadioButton();
            this.singlePanel = new System.Windows.Forms.Panel();
            this.groupingPanel = new System.Windows.Forms.Panel();
            this.customPanel = new System.Windows.Forms.Panel();
            this.singleDescriptionLabel = new System.Windows.Forms.Label();
            this.perUserDescriptionLabel = new System.Windows.Forms.Label();
            this.perGroupDescriptionLabel = new System.Windows.Forms.Label();
            this.userExpressionBox = new System.Windows.Forms.TextBox();
            this.attributionFrame = new OrganizationSelectEntityFrame();
            this.singlePanel.SuspendLayout();
            this.groupingPanel.SuspendLayout();
            this.customPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // customRadio
            // 
            this.customRadio.AutoSize = true;
            this.customRadio.Location = new System.Drawing.Point(0, 168);
            this.customRadio.Name = "customRadio";
            this.customRadio.Size = new System.Drawing.Size(116, 17);
            this.customRadio.TabIndex = 39;
            this.customRadio.Text = "Custom expression";
            this.customRadio.UseVisualStyleBackColor = true;
            this.customRadio.CheckedChanged += new System.EventHandler(this.ModeChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(72, 21);
            this.label5.TabIndex = 38;
            this.label5.Text = "Attributed to";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(0, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 21);
            this.label4.TabIndex = 36;
            this.label4.Text = "Grouping";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // organizationGroupingBox
            // 
            this.organizationGroupingBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.organizationGroupingBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.organizationGroupingBox.FormattingEnabled = true;
            this.organizationGroupingBox.Location = new System.Drawing.Point(80, 0);
            this.organizationGroupingBox.Name = "organizationGroupingBox";
            this.organizationGroupingBox.Size = new System.Drawing.Size(279, 21);
            this.organizationGroupingBox.TabIndex = 35;
            // 
            // perGroupRadio
            // 
            this.perGroupRadio.AutoSize = true;
            this.perGroupRadio.Location = new System.Drawing.Point(0, 104);
            this.perGroupRadio.Name = "perGroupRadio";
            this.perGroupRadio.Size = new System.Drawing.Size(98, 17);
            this.perGroupRadio.TabIndex = 34;
            this.perGroupRadio.Text = "For each group";
            this.perGroupRadio.UseVisualStyleBackColor = true;
            this.perGroupRadio.CheckedChanged += new System.EventHandler(this.ModeChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 21);
            this.label2.TabIndex = 32;
            this.label2.Text = "Expression";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // perUserRadio
            // 
            this.perUserRadio.AutoSize = true;
            this.perUserRadio.Location = new System.Drawing.Point(0, 64);
            this.perUserRadio.Name = "perUserRadio";
            this.perUserRadio.Size = new System.Drawing.Size(91, 17);
            this.perUserRadio.TabIndex = 30;
            this.perUserRadio.Text = "For each user";
            this.perUserRadio.UseVisualStyleBackColor = true;
            this.perUserRadio.CheckedChanged += new System.EventHandler(this.ModeChanged);
            // 
            // singleRadio
            // 
            this.singleRadio.AutoSize = true;
            this.singleRadio.Checked = true;
            this.singleRadio.Location = new System.Drawing.Point(0, 0);
            this.singleRadio.Name = "singleRadio";
            this.singleRadio.Size = new System.Drawing.Size(53, 17);
            this.singleRadio.TabIndex = 29;
            this.singleRadio.TabStop = true;
            this.singleRadio.Text = "Single";
            this.singleRadio.UseVisualStyleBackColor = true;
            this.singleRadio.CheckedChanged += new System.EventHandler(this.ModeChanged);
            // 
            // singlePanel
            // 
            this.singlePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.singlePanel.Controls.Add(this.attributionFrame);
            this.singlePanel.Controls.Add(this.label5);
            this.singlePanel.Location = new System.Drawing.Point(16, 32);
            this.singlePanel.Name = "singlePanel";
            this.singlePanel.Size = new System.Drawing.Size(359, 24);
            this.singlePanel.TabIndex = 40;
            // 
            // groupingPanel
            // 
            this.groupingPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupingPanel.Controls.Add(this.label4);
            this.groupingPanel.Controls.Add(this.organizationGroupingBox);
            this.groupingPanel.Location = new System.Drawing.Point(16, 136);
            this.groupingPanel.Name = "groupingPanel";
            this.groupingPanel.Size = new System.Drawing.Size(359, 24);
            this.groupingPanel.TabIndex = 41;
            // 
            // customPanel
            // 
            this.customPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.customPanel.Controls.Add(this.userExpressionBox);
            this.customPanel.Controls.Add(this.label2);
            this.customPanel.Location = new System.Drawing.Point(16, 192);
            this.customPanel.Name = "customPanel";
            this.customPanel.Size = new System.Drawing.Size(360, 24);
            this.customPanel.TabIndex = 42;
            // 
            // singleDescriptionLabel
            // 
            this.singleDescriptionLabel.AutoSize = true;
            this.singleDescriptionLabel.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.singleDescriptionLabel.Location = new System.Drawing.Point(16, 16);
            this.singleDescriptionLabel.Name = "singleDescriptionLabel";
            this.singleDescriptionLabel.Size = new System.Drawing.Size(261, 12);
            this.singleDescriptionLabel.TabIndex = 43;
            this.singleDescriptionLabel.Text = "This will not restrict the content of the report in any way.";
            // 
            // perUserDescriptionLabel
            // 
            this.perUserDescriptionLabel.AutoSize = true;
            this.perUserDescriptionLabel.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.perUserDescriptionLabel.Location = new System.Drawing.Point(16, 80);
            this.perUserDescriptionLabel.Name = "perUserDescriptionLabel";
            this.perUserDescriptionLabel.Size = new System.Drawing.Size(318, 12);
            this.perUserDescriptionLabel.TabIndex = 44;
            this.perUserDescriptionLabel.Text = "The content of each report will be restricted to just that user\'s activity.";
            // 
            // perGroupDescriptionLabel
            // 
            this.perGroupDescriptionLabel.AutoSize = true;
            this.perGroupDescriptionLabel.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.perGroupDescriptionLabel.Location = new System.Drawing.Point(16, 120);
            this.perGroupDescriptionLabel.Name = "perGroupDescriptionLabel";
            this.perGroupDescriptionLabel.Size = new System.Drawing.Size(327, 12);
            this.perGroupDescriptionLabel.TabIndex = 45;
            this.perGroupDescriptionLabel.Text = "The content of each report will be restricted to just that group\'s activity.";
            // 
            // userExpressionBox
            // 
            this.userExpressionBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.userExpressionBox.Location = new System.Drawing.Point(80, 0);
            this.userExpressionBox.Name = "userExpressionBox";
            this.userExpressionBox.Size = new System.Drawing.Size(280, 21);
            this.userExpressionBox.TabIndex = 33;
            // 
            // attributionFrame
            // 
            this.attributionFrame.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.attributionFrame.BackColor = System.Drawing.Color.Transparent;
            this.attributionFrame.Entities = null;
            this.attributionFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.attributionFrame.Location = new System.Drawing.Point(80, 0);
            this.attributionFrame.Name = "attributionFrame";
            this.attributionFrame.Size = new System.Drawing.Size(279, 22);
            this.attributionFrame.TabIndex = 39;
            // 
            // WebModulePublishModeFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.perGroupDescriptionLabel);
            this.Controls.Add(this.perUserDescriptionLabel);
            this.Controls.Add(this.singleDescriptionLabel);
            this.Controls.Add(this.customPanel);
            this.Controls.Add(this.groupingPanel);
            this.Controls.Add(this.singlePanel);
            this.Controls.Add(this.customRadio);
            this.Controls.Add(this.perGroupRadio);
            this.Controls.Add(this.perUserRadio);
            this.Controls.Add(this.singleRadio);
            this.Name = "WebModulePublishModeFrame";
            this.Size = new System.Drawing.Size(378, 222);
            this.singlePanel.ResumeLayout(false);
            this.groupingPanel.ResumeLayout(false);
            this.customPanel.ResumeLayout(false);
            this.customPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.RadioButton customRadio;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox organizationGroupingBox;
		private System.Windows.Forms.RadioButton perGroupRadio;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton perUserRadio;
		private System.Windows.Forms.RadioButton singleRadio;
		private System.Windows.Forms.Panel singlePanel;
		private System.Windows.Forms.Panel groupingPanel;
		private System.Windows.Forms.Panel customPanel;
		private OrganizationSelectEntityFrame attributionFrame;
		private System.Windows.Forms.Label singleDescriptionLabel;
		private System.Windows.Forms.Label perUserDescriptionLabel;
		private System.Windows.Forms.Label perGroupDescriptionLabel;
		private System.Windows.Forms.TextBox userExpressionBox;
	}
}
