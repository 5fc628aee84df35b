/*
 * Offers the ways to settle one alias problem and applies the chosen one when the dialog commits.
 * OnLoad builds the message and the radio-button labels from the problem's type. Commit either
 * marks the problem ignored in the owning TShootAliasForm's list or, after a confirmation, deletes
 * an entry from a group of the analyzer's alias using string or subnet removal. Each deletion then
 * purges from the owner's shared list every problem naming the same group and entry, so the owner
 * has to refresh its view afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SyviNia.Library;
using SyviNia.Common.Display;

namespace SyviNia.Analyzer.Display
{
    public class TShootAliasResolveForm : SyviNia.Common.Display.OkCancelDialog
    {
        private System.ComponentModel.IContainer components;

        private TShootAliasForm aliasForm;
        private ProblemAlias alias;
        private Label descriptionLabel;
        private RadioButton radioButton3;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        /// <summary>
        /// Position of alias in aliasForm.ProblemList when the dialog opened. The ignore path marks
        /// that slot rather than looking the object up.
        /// </summary>
        private int index;

        public TShootAliasResolveForm(TShootAliasForm aliasForm, ProblemAlias alias, int index)
            :base()
        {
            InitializeComponent();

            this.aliasForm = aliasForm;
            this.alias = alias;
            this.index = index;
        }

        protected override void OnLoad(EventArgs e)
        {
            descriptionLabel.Text = alias.Description;

            // Exact offers deleting either entry, or ignoring. Partial and Superfluous concern
            // only Entry2, so the third button is hidden and the second becomes Ignore.
            switch(alias.ProblemType)
            {
                case AliasProblemType.Exact:
                    descriptionLabel.Text += "\n\nOnly one group can be matched.";

                    radioButton1.Text = "Delete '" + alias.Entry1 + "' from " + alias.Group1Name();
                    radioButton2.Text = "Delete '" + alias.Entry2 + "' from " + alias.Group2Name();
                    radioButton3.Text = "Ignore";
                    break;
                case AliasProblemType.Partial:
                    descriptionLabel.Text += "\n\n'" + alias.Entry2 + "' will never be matched.";

                    radioButton1.Text = "Delete '" + alias.Entry2 + "' from " + alias.Group2Name();
                    radioButton2.Text = "Ignore";
                    radioButton3.Visible = false;
                    break;
                case AliasProblemType.Superfluous:
                    descriptionLabel.Text += "\n\n'" + alias.Entry2 + "' is superfluous.";

                    radioButton1.Text = "Delete '" + alias.Entry2 + "' from " + alias.Group2Name();
                    radioButton2.Text = "Ignore";
                    radioButton3.Visible = false;
                    break;
            }

            base.OnLoad(e);
        }

        protected override void Commit()
        {
            // Ignore is radioButton3 for Exact and radioButton2 for the other two types. It leaves
            // the alias data untouched and only disables the problem.
            if(radioButton3.Checked || ((alias.ProblemType == AliasProblemType.Partial || alias.ProblemType == AliasProblemType.Superfluous) && radioButton2.Checked))
            {
                aliasForm.ProblemList[index].Enabled = false;
            }
            else if(MessageBox.Show("Are you sure you wish to resolve this alias?", "Resolve Alias", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
            {
                // Answering No skips every removal. For Exact, nothing is removed either when
                // neither delete option is checked. base.Commit runs in all cases.
                switch(alias.ProblemType)
                {
                    case AliasProblemType.Exact:
                        // radioButton1 deletes Entry1 from Group1 and radioButton2 deletes Entry2
                        // from Group2. AliasType decides whether the entry is removed as a string
                        // or matched by subnet text.
                        if(radioButton1.Checked)
                        {
                            //get rid of Entry1
                            if(alias.AliasType == AliasType.String)
                                RemoveStringAlias(alias.Group1, alias.Entry1);
                            else
                                RemoveSubnetAlias(alias.Group1, alias.Entry1);
                        }
                        else if(radioButton2.Checked)
                        {
                            ///get rid of Entry2
                            if(alias.AliasType == AliasType.String)
                                RemoveStringAlias(alias.Group2, alias.Entry2);
                            else
                                RemoveSubnetAlias(alias.Group2, alias.Entry2);
                        }

                        break;
                    case AliasProblemType.Partial:
                        // Partial and Superfluous always delete Entry2 from Group2.
                        if(alias.AliasType == AliasType.String)
                            RemoveStringAlias(alias.Group2, alias.Entry2);
                        else
                            RemoveSubnetAlias(alias.Group2, alias.Entry2);
                        break;
                    case AliasProblemType.Superfluous:
                        if(alias.AliasType == AliasType.String)
                            RemoveStringAlias(alias.Group2, alias.Entry2);
                        else
                            RemoveSubnetAlias(alias.Group2, alias.Entry2);
                        break;
                }
            }

            base.Commit();
        }

        private void RemoveStringAlias(int group, string entry)
        {
            try
            {
                // RemoveMultipleKeys runs only after Remove returns. An exception from either call
                // is shown in a message box and is not passed on to Commit.
                Analyzer.Aliases[alias.Alias].Entries[group].Values.Remove(entry);
                RemoveMultipleKeys(group, entry);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void RemoveMultipleKeys(int groupIndex, string entryString)
        {
            //the entry has been removed from the group, so ensure that the problems
            //that refer to it are removed as well.
            //If we don't do this, then when the user has finished resolving this alias they will
            //still be told about an entry that no longer exists
            for(int i = 0; i < aliasForm.ProblemList.Count; i++)
            {
                ProblemAlias problem = aliasForm.ProblemList[i];
                // A problem whose Group1 matches is judged only on Entry1; Group2 and Entry2 are
                // checked only when Group1 differs. Alias is never compared, only the group index
                // and the entry text.
                if(problem.Group1 == groupIndex)
                {
                    if(problem.Entry1 == entryString) //remove it emmediately
                    {
                        aliasForm.ProblemList.Remove(problem);
                        // Remove shifts later items down one place, so i steps back to visit the
                        // item that moved into this slot. For example, removing group 2 entry "x"
                        // from [A(Group1 2, Entry1 "x"), B(Group1 3, Group2 2, Entry2 "x"), C]: A
                        // goes at i 0, i returns to 0, B is now first and is removed too, and C is
                        // left.
                        i--;
                    }
                }
                else if(problem.Group2 == groupIndex && problem.Entry2 == entryString)
                {
                    aliasForm.ProblemList.Remove(problem);
                    i--;
                }
            }
        }

        private void RemoveSubnetAlias(int group, string entry)
        {
			try
			{
				// Subnet entries are found by comparing the entry text with each subnet's
				// ToString, so the stored Subnet object is what gets removed. When no subnet
				// matches, nothing is removed or purged.
				foreach(Subnet subnet in Analyzer.Aliases[alias.Alias].Entries[group].Values)
				{
					if(entry == subnet.ToString())
					{
						Analyzer.Aliases[alias.Alias].Entries[group].Values.Remove(subnet);
                        RemoveMultipleKeys(group, subnet.ToString());
						// Leaving right after the removal stops the loop from advancing over the
						// changed collection.
						break;
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        private void InitializeComponent()
        {
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lowerPanel
            // 
            this.lowerPanel.Location = new System.Drawing.Point(0, 142);
            this.lowerPanel.Size = new System.Drawing.Size(503, 40);
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.radioButton3);
            this.clientPanel.Controls.Add(this.radioButton2);
            this.clientPanel.Controls.Add(this.radioButton1);
            this.clientPanel.Controls.Add(this.descriptionLabel);
            this.clientPanel.Size = new System.Drawing.Size(503, 142);
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Location = new System.Drawing.Point(327, 0);
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.descriptionLabel.Location = new System.Drawing.Point(12, 9);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(479, 61);
            this.descriptionLabel.TabIndex = 0;
            this.descriptionLabel.Text = "label1";
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(36, 73);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(87, 17);
            this.radioButton1.TabIndex = 1;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "radioButton1";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(36, 96);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(87, 17);
            this.radioButton2.TabIndex = 2;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "radioButton2";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // radioButton3
            // 
            this.radioButton3.AutoSize = true;
            this.radioButton3.Location = new System.Drawing.Point(36, 119);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(87, 17);
            this.radioButton3.TabIndex = 3;
            this.radioButton3.TabStop = true;
            this.radioButton3.Text = "radioButton3";
            this.radioButton3.UseVisualStyleBackColor = true;
            // 
            // TShootAliasResolveForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(503, 182);
            this.Name = "TShootAliasResolveForm";
            this.Text = "Resolve Alias";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.clientPanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
