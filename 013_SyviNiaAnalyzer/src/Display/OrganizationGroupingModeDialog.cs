/*
 * Edits one grouping level of an organization import: a name, an attribute, and where the group
 * node sits, either some levels above the user node or below the root. Restore copies the held
 * grouping into the controls and Commit copies the controls back, with RelativeToRoot choosing
 * which of two panels of radios and number boxes applies. The two outer radios switch which panel
 * is enabled, and Commit decides the mode from that enabled state. OnValidate rejects a name
 * reserved for usernames.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common.Display;
using SyviNia.Analyzer.Classes.Tasks;

namespace SyviNia.Analyzer.Display
{
	public class OrganizationGroupingModeDialog : OkCancelDialog
	{
		/// <summary>
		/// Settings that Restore shows and Commit writes back to.
		/// </summary>
		ImportOrganizationTaskSettings.GroupingLevel grouping;
		
		private System.ComponentModel.IContainer components = null;
		private TextBox attributeBox;
		private TextBox nameBox;
		private Label label2;
		private Label label1;
		private RadioButton userRadioButton;
		private GroupBox userGroupBox;
		private Label label4;
		private NumericUpDown relativeNodeHeightBox;
		private RadioButton relativeNodeHeightRadio;
		private RadioButton parentNodeRadio;
		private RadioButton thisNodeRadio;
		private GroupBox rootGroupBox;
		private Label label5;
		private NumericUpDown relativeRootNodeHeightBox;
		private RadioButton relativeRootNodeHeightRadio;
		private RadioButton childNodeRadio;
		private RadioButton thisRootNodeRradioButton;
		private RadioButton rootRadioButton;
		/// <summary>
		/// The rdn text appears in brackets on the root option's label.
		/// </summary>
		public OrganizationGroupingModeDialog(ImportOrganizationTaskSettings.GroupingLevel grouping, string rdn)
		{
			InitializeComponent();

			this.grouping = grouping;
			this.rootRadioButton.Text = "Relative to Root ("+rdn+")";
		}

		protected override void Restore()
		{
			base.Restore();

			this.nameBox.Text = grouping.Name;
			this.attributeBox.Text = grouping.Attribute;

			// Enabled is set along with Checked because Commit picks the mode from
			// userGroupBox.Enabled, not from the radio.
			this.userRadioButton.Checked = !grouping.RelativeToRoot;
			this.userGroupBox.Enabled = this.userRadioButton.Checked;

			this.rootRadioButton.Checked = grouping.RelativeToRoot;
			this.rootGroupBox.Enabled = this.rootRadioButton.Checked;


			if (grouping.RelativeToRoot == false)
			{
				switch (grouping.RelativeNodeHeight)
				{
					case 0:
						this.thisNodeRadio.Checked = true;
						break;

					case 1:
						this.parentNodeRadio.Checked = true;
						break;

					default:
						this.relativeNodeHeightRadio.Checked = true;
						break;
				}
			}
			else
			{
				switch (grouping.RelativeNodeHeight)
				{
					case 0:
						this.thisRootNodeRradioButton.Checked = true;
						break;

					case 1:
						this.childNodeRadio.Checked = true;
						break;

					default:
						this.relativeRootNodeHeightRadio.Checked = true;
						break;
				}
			}

			// Both boxes get the height whichever mode is active; it has to fit the NumericUpDown
			// range, which the designer leaves at the default of 0 to 100.
			this.relativeNodeHeightBox.Value = grouping.RelativeNodeHeight;
			this.relativeRootNodeHeightBox.Value = grouping.RelativeNodeHeight;
		}

		protected override void Commit()
		{
			base.Commit();

			grouping.Name = this.nameBox.Text;
			grouping.Attribute = this.attributeBox.Text;
			if (this.userGroupBox.Enabled)
			{
				grouping.RelativeToRoot = false;

				// If none of the three radios is checked, RelativeNodeHeight keeps its earlier
				// value.
				if (this.thisNodeRadio.Checked)
				{
					grouping.RelativeNodeHeight = 0;
				}
                else if (this.parentNodeRadio.Checked)
				{
					grouping.RelativeNodeHeight = 1;
				}
                else if (this.relativeNodeHeightRadio.Checked)
				{
					grouping.RelativeNodeHeight = (int)relativeNodeHeightBox.Value;
				}
			}
			else
			{
				grouping.RelativeToRoot = true;

				if (this.thisRootNodeRradioButton.Checked)
				{
					grouping.RelativeNodeHeight = 0;
				}
                else if (this.childNodeRadio.Checked)
				{
					grouping.RelativeNodeHeight = 1;
				}
                else if (this.relativeRootNodeHeightRadio.Checked)
				{
					grouping.RelativeNodeHeight = (int)relativeRootNodeHeightBox.Value;
				}
			}
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);
			// The comparison ignores case, so "UserNames" is rejected too.
			if (this.nameBox.Text.ToLower() == "usernames")
			{
				e.Append("'" + nameBox.Text + "' cannot be used as a Group Name as it is used for usernames.");
			}
		}

		/// <summary>
		/// Enables only the root panel; the user handler below does the reverse.
		/// </summary>
		private void rootRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			this.rootGroupBox.Enabled = true;
			this.userGroupBox.Enabled = false;
		}

		private void userRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			this.rootGroupBox.Enabled = false;
			this.userGroupBox.Enabled = true;
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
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
		/// The designer defaults to the user mode with the numeric option checked, and the root
		/// panel starts disabled to match.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.nameBox = new System.Windows.Forms.TextBox();
			this.attributeBox = new System.Windows.Forms.TextBox();
			this.userGroupBox = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.relativeNodeHeightBox = new System.Windows.Forms.NumericUpDown();
			this.relativeNodeHeightRadio = new System.Windows.Forms.RadioButton();
			this.parentNodeRadio = new System.Windows.Forms.RadioButton();
			this.thisNodeRadio = new System.Windows.Forms.RadioButton();
			this.userRadioButton = new System.Windows.Forms.RadioButton();
			this.rootRadioButton = new System.Windows.Forms.RadioButton();
			this.rootGroupBox = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.relativeRootNodeHeightBox = new System.Windows.Forms.NumericUpDown();
			this.relativeRootNodeHeightRadio = new System.Windows.Forms.RadioButton();
			this.childNodeRadio = new System.Windows.Forms.RadioButton();
			this.thisRootNodeRradioButton = new System.Windows.Forms.RadioButton();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.userGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.relativeNodeHeightBox)).BeginInit();
			this.rootGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.relativeRootNodeHeightBox)).BeginInit();
			this.SuspendLayout();
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 341);
			this.lowerPanel.Size = new System.Drawing.Size(363, 40);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.rootGroupBox);
			this.clientPanel.Controls.Add(this.rootRadioButton);
			this.clientPanel.Controls.Add(this.userRadioButton);
			this.clientPanel.Controls.Add(this.userGroupBox);
			this.clientPanel.Controls.Add(this.attributeBox);
			this.clientPanel.Controls.Add(this.nameBox);
			this.clientPanel.Controls.Add(this.label2);
			this.clientPanel.Controls.Add(this.label1);
			this.clientPanel.Size = new System.Drawing.Size(363, 341);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(187, 0);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 21);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 21);
			this.label2.TabIndex = 1;
			this.label2.Text = "Attribute";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nameBox
			// 
			this.nameBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.nameBox.Location = new System.Drawing.Point(104, 16);
			this.nameBox.Name = "nameBox";
			this.nameBox.Size = new System.Drawing.Size(240, 20);
			this.nameBox.TabIndex = 3;
			// 
			// attributeBox
			// 
			this.attributeBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.attributeBox.Location = new System.Drawing.Point(104, 48);
			this.attributeBox.Name = "attributeBox";
			this.attributeBox.Size = new System.Drawing.Size(240, 20);
			this.attributeBox.TabIndex = 4;
			// 
			// userGroupBox
			// 
			this.userGroupBox.Controls.Add(this.label4);
			this.userGroupBox.Controls.Add(this.relativeNodeHeightBox);
			this.userGroupBox.Controls.Add(this.relativeNodeHeightRadio);
			this.userGroupBox.Controls.Add(this.parentNodeRadio);
			this.userGroupBox.Controls.Add(this.thisNodeRadio);
			this.userGroupBox.Location = new System.Drawing.Point(35, 106);
			this.userGroupBox.Name = "userGroupBox";
			this.userGroupBox.Size = new System.Drawing.Size(309, 95);
			this.userGroupBox.TabIndex = 11;
			this.userGroupBox.TabStop = false;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(133, 64);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(100, 17);
			this.label4.TabIndex = 15;
			this.label4.Text = "levels above User";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// relativeNodeHeightBox
			// 
			this.relativeNodeHeightBox.Location = new System.Drawing.Point(77, 64);
			this.relativeNodeHeightBox.Name = "relativeNodeHeightBox";
			this.relativeNodeHeightBox.Size = new System.Drawing.Size(48, 20);
			this.relativeNodeHeightBox.TabIndex = 14;
			// 
			// relativeNodeHeightRadio
			// 
			this.relativeNodeHeightRadio.AutoSize = true;
			this.relativeNodeHeightRadio.Checked = true;
			this.relativeNodeHeightRadio.Location = new System.Drawing.Point(13, 64);
			this.relativeNodeHeightRadio.Name = "relativeNodeHeightRadio";
			this.relativeNodeHeightRadio.Size = new System.Drawing.Size(63, 17);
			this.relativeNodeHeightRadio.TabIndex = 13;
			this.relativeNodeHeightRadio.TabStop = true;
			this.relativeNodeHeightRadio.Text = "Node at";
			this.relativeNodeHeightRadio.UseVisualStyleBackColor = true;
			// 
			// parentNodeRadio
			// 
			this.parentNodeRadio.AutoSize = true;
			this.parentNodeRadio.Location = new System.Drawing.Point(13, 40);
			this.parentNodeRadio.Name = "parentNodeRadio";
			this.parentNodeRadio.Size = new System.Drawing.Size(140, 17);
			this.parentNodeRadio.TabIndex = 12;
			this.parentNodeRadio.TabStop = true;
			this.parentNodeRadio.Text = "Parent of the user node";
			this.parentNodeRadio.UseVisualStyleBackColor = true;
			// 
			// thisNodeRadio
			// 
			this.thisNodeRadio.AutoSize = true;
			this.thisNodeRadio.Location = new System.Drawing.Point(13, 16);
			this.thisNodeRadio.Name = "thisNodeRadio";
			this.thisNodeRadio.Size = new System.Drawing.Size(74, 17);
			this.thisNodeRadio.TabIndex = 11;
			this.thisNodeRadio.TabStop = true;
			this.thisNodeRadio.Text = "User node";
			this.thisNodeRadio.UseVisualStyleBackColor = true;
			// 
			// userRadioButton
			// 
			this.userRadioButton.AutoSize = true;
			this.userRadioButton.Checked = true;
			this.userRadioButton.Location = new System.Drawing.Point(19, 83);
			this.userRadioButton.Name = "userRadioButton";
			this.userRadioButton.Size = new System.Drawing.Size(102, 17);
			this.userRadioButton.TabIndex = 12;
			this.userRadioButton.TabStop = true;
			this.userRadioButton.Text = "Relative to User";
			this.userRadioButton.UseVisualStyleBackColor = true;
			this.userRadioButton.CheckedChanged += new System.EventHandler(this.userRadioButton_CheckedChanged);
			// 
			// rootRadioButton
			// 
			this.rootRadioButton.AutoSize = true;
			this.rootRadioButton.Location = new System.Drawing.Point(19, 207);
			this.rootRadioButton.Name = "rootRadioButton";
			this.rootRadioButton.Size = new System.Drawing.Size(103, 17);
			this.rootRadioButton.TabIndex = 15;
			this.rootRadioButton.Text = "Relative to Root";
			this.rootRadioButton.UseVisualStyleBackColor = true;
			this.rootRadioButton.CheckedChanged += new System.EventHandler(this.rootRadioButton_CheckedChanged);
			// 
			// rootGroupBox
			// 
			this.rootGroupBox.Controls.Add(this.label5);
			this.rootGroupBox.Controls.Add(this.relativeRootNodeHeightBox);
			this.rootGroupBox.Controls.Add(this.relativeRootNodeHeightRadio);
			this.rootGroupBox.Controls.Add(this.childNodeRadio);
			this.rootGroupBox.Controls.Add(this.thisRootNodeRradioButton);
			this.rootGroupBox.Enabled = false;
			this.rootGroupBox.Location = new System.Drawing.Point(35, 230);
			this.rootGroupBox.Name = "rootGroupBox";
			this.rootGroupBox.Size = new System.Drawing.Size(309, 95);
			this.rootGroupBox.TabIndex = 16;
			this.rootGroupBox.TabStop = false;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(139, 64);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(100, 17);
			this.label5.TabIndex = 15;
			this.label5.Text = "levels below Root";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// relativeRootNodeHeightBox
			// 
			this.relativeRootNodeHeightBox.Location = new System.Drawing.Point(83, 64);
			this.relativeRootNodeHeightBox.Name = "relativeRootNodeHeightBox";
			this.relativeRootNodeHeightBox.Size = new System.Drawing.Size(48, 20);
			this.relativeRootNodeHeightBox.TabIndex = 14;
			// 
			// relativeRootNodeHeightRadio
			// 
			this.relativeRootNodeHeightRadio.AutoSize = true;
			this.relativeRootNodeHeightRadio.Location = new System.Drawing.Point(13, 64);
			this.relativeRootNodeHeightRadio.Name = "relativeRootNodeHeightRadio";
			this.relativeRootNodeHeightRadio.Size = new System.Drawing.Size(64, 17);
			this.relativeRootNodeHeightRadio.TabIndex = 13;
			this.relativeRootNodeHeightRadio.TabStop = true;
			this.relativeRootNodeHeightRadio.Text = "Children";
			this.relativeRootNodeHeightRadio.UseVisualStyleBackColor = true;
			// 
			// childNodeRadio
			// 
			this.childNodeRadio.AutoSize = true;
			this.childNodeRadio.Location = new System.Drawing.Point(13, 40);
			this.childNodeRadio.Name = "childNodeRadio";
			this.childNodeRadio.Size = new System.Drawing.Size(154, 17);
			this.childNodeRadio.TabIndex = 12;
			this.childNodeRadio.TabStop = true;
			this.childNodeRadio.Text = "Immediate children of Root";
			this.childNodeRadio.UseVisualStyleBackColor = true;
			// 
			// thisRootNodeRradioButton
			// 
			this.thisRootNodeRradioButton.AutoSize = true;
			this.thisRootNodeRradioButton.Checked = true;
			this.thisRootNodeRradioButton.Location = new System.Drawing.Point(13, 16);
			this.thisRootNodeRradioButton.Name = "thisRootNodeRradioButton";
			this.thisRootNodeRradioButton.Size = new System.Drawing.Size(162, 17);
			this.thisRootNodeRradioButton.TabIndex = 11;
			this.thisRootNodeRradioButton.TabStop = true;
			this.thisRootNodeRradioButton.Text = "Single group from Root node";
			this.thisRootNodeRradioButton.UseVisualStyleBackColor = true;
			// 
			// OrganizationGroupingModeDialog
			// 
			this.ClientSize = new System.Drawing.Size(363, 381);
			this.Name = "OrganizationGroupingModeDialog";
			this.Text = "Grouping";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.userGroupBox.ResumeLayout(false);
			this.userGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.relativeNodeHeightBox)).EndInit();
			this.rootGroupBox.ResumeLayout(false);
			this.rootGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.relativeRootNodeHeightBox)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
