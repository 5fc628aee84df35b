/*
 * Maps the publish mode, group level, attribution and custom expression of a
 * WebModulePublishSettings object to and from radio buttons, a grouping combo, an entity frame and
 * a text box. Publish must be assigned before Restore or Commit is called, since both read it.
 * Restore loads the object into the controls, and Commit writes the controls back into the same
 * object. UpdateState enables only the panel of the checked mode; it runs at the end of Restore
 * and whenever a mode radio changes.
 */
using System;
using System.Windows.Forms;
using SyviNia.Common.Display;
using SyviNia.Analyzer.Classes.Tasks;
using System.ComponentModel;

namespace SyviNia.Analyzer.Display
{
	public partial class WebModulePublishModeFrame : Frame
	{
		string itemName = "";

		public WebModulePublishModeFrame()
		{
			InitializeComponent();

            // Items are the organization's group aliases in order, so a combo index is also the
            // ModeGroupLevel value.
            organizationGroupingBox.Items.Clear();
			foreach (string alias in Analyzer.Organization.GroupAliases)
				organizationGroupingBox.Items.Add(alias);
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string ItemName
		{
			get
			{
				return this.itemName;
			}

			set
			{
				this.itemName = value;
				ReformatLabels();
			}
		}

		void ReformatLabels()
		{
			// With ItemName "Report", singleRadio reads "Single report" and perUserRadio reads
			// "Report for each user".
			this.singleRadio.Text = string.Format("Single {0}", this.itemName.ToLower());
			this.singleDescriptionLabel.Text = string.Format("This will not restrict the content of the {0} in any way", this.itemName.ToLower());
			
			this.perUserRadio.Text = string.Format("{0} for each user", this.itemName);
			this.perUserDescriptionLabel.Text = string.Format("The content of each {0} will be restricted to just that user's activity", this.itemName.ToLower());
			
			this.perGroupRadio.Text = string.Format("{0} for each group", this.itemName);
			this.perGroupDescriptionLabel.Text = string.Format("The content of each {0} will be restricted to just that group's activity", this.itemName.ToLower());
		}

		private WebModulePublishSettings publish;
		public WebModulePublishSettings Publish
		{
			get
			{
				return this.publish;
			}

			set
			{
				this.publish = value;
			}
		}

		public void Restore()
		{
			switch (this.publish.Mode)
			{
				case PublishMode.Single:
					this.singleRadio.Checked = true;
					break;
				case PublishMode.PerUser:
					this.perUserRadio.Checked = true;
					break;
				case PublishMode.PerGroup:
					this.perGroupRadio.Checked = true;
					break;
				case PublishMode.Custom:
					this.customRadio.Checked = true;
					break;
				// Unknown modes fall back to Single.
				default:
					this.singleRadio.Checked = true;
					break;
			}

			// A level past the alias list, such as 3 with two aliases, is skipped and the current
			// selection is kept.
			if (this.publish.ModeGroupLevel < this.organizationGroupingBox.Items.Count)
				this.organizationGroupingBox.SelectedIndex = this.publish.ModeGroupLevel;
            
            attributionFrame.Entities = new string[] { this.publish.Attributed };

			if (this.publish.CustomExpression != null)
                this.userExpressionBox.Text = this.publish.CustomExpression;
            else
                this.userExpressionBox.Text = "";

            // With no aliases, per-group mode cannot pick a grouping, so it is disabled and a
            // restored PerGroup falls back to Single.
            if (this.organizationGroupingBox.Items.Count == 0)
            {
                this.perGroupRadio.Enabled = false;
                this.perGroupDescriptionLabel.Enabled = false;

                if (this.perGroupRadio.Checked)
                {
                    this.perGroupRadio.Checked = false;
                    this.singleRadio.Checked = true;
                }
            }

			UpdateState();
		}
	
		public void Commit()
		{
			// The throw is reached only if no mode radio is checked.
			if (this.singleRadio.Checked)
				publish.Mode = PublishMode.Single;
			else if (this.perUserRadio.Checked)
				publish.Mode = PublishMode.PerUser;
			else if (this.perGroupRadio.Checked)
				publish.Mode = PublishMode.PerGroup;
            else if (this.customRadio.Checked)
                publish.Mode = PublishMode.Custom;
			else
				throw new InvalidOperationException("Invalid publish mode selected");

			// If nothing is selected, -1 is stored.
			this.publish.ModeGroupLevel = organizationGroupingBox.SelectedIndex;
			// Empty text is stored as null, and Restore shows null as empty.
			this.publish.CustomExpression = this.userExpressionBox.Text != "" ? this.userExpressionBox.Text : null;
			// Only exactly one entity is kept; none or several store "".
			this.publish.Attributed = attributionFrame.Entities != null && attributionFrame.Entities.Length == 1 ? attributionFrame.Entities[0] : "";
		}

		private void ModeChanged(object sender, EventArgs e)
		{
			UpdateState();
		}

		void UpdateState()
		{
			// Each panel's inputs are editable only while its own mode is checked.
			singlePanel.Enabled = singleRadio.Checked;
			groupingPanel.Enabled = perGroupRadio.Checked;
			customPanel.Enabled = customRadio.Checked;
		}

		private void testAttributionButton_Click(object sender, EventArgs e)
		{

		}
	}
}
