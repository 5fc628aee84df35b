/*
 * Offers up to three remedies for one profile problem and applies the chosen one when the dialog
 * commits. OnLoad fills the description and the three radio button labels according to the problem
 * type. radioButton1 acts on the first side (Profile1, Keyword1), radioButton2 acts on the second
 * side, and radioButton3 only marks the problem as ignored. Applying a remedy edits the shared
 * Analyzer.Profiles include or exclude lists and then prunes the owning form's ProblemList, which
 * that form redisplays after Execute returns true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Common.Display;

namespace SyviNia.Analyzer.Display {
	public class TShootProfileResolveForm : OkCancelDialog {
		private TShootProfileForm profileForm;
		private ProblemProfile profile;
		/// <summary>
		/// Position of profile in profileForm.ProblemList when the dialog was opened; only the
		/// Ignore path uses it.
		/// </summary>
		private int index;

		private IContainer components;
		private Label descriptionLabel;
		private RadioButton radioButton3;
		private RadioButton radioButton2;
		private RadioButton radioButton1;

		public TShootProfileResolveForm(TShootProfileForm profileForm, ProblemProfile profile, int index) {
			InitializeComponent();

			this.profileForm = profileForm;
			this.profile = profile;
			this.index = index;
		}

		protected override void OnLoad(EventArgs e) {
			descriptionLabel.Text = profile.Description;

			switch (profile.ProblemType) {
			case ProfileProblemType.Exact:
				descriptionLabel.Text += "\n\nOnly one profile can be matched.";
				radioButton1.Text = "Delete Include '" + profile.Keyword1 + "' from " + profile.Profile1Name();
				radioButton2.Text = "Delete Include '" + profile.Keyword2 + "' from " + profile.Profile2Name();
				radioButton3.Text = "Ignore, rely on excludes";
				break;
			case ProfileProblemType.Partial:
				descriptionLabel.Text += "\n\nInclude '" + profile.Keyword1 + "' will never be matched.";
				radioButton1.Text = "Delete Include '" + profile.Keyword1 + "' from " + profile.Profile1Name();
				radioButton2.Text = "Add Exclude '" + profile.Keyword1 + "' to " + profile.Profile2Name();
				radioButton3.Text = "Ignore";
				break;
			case ProfileProblemType.OverridingExclude:
				descriptionLabel.Text += "\n\nInclude '" + profile.Keyword1 + "' will never be matched.";
				radioButton1.Text = "Delete Include '" + profile.Keyword1 + "' from " + profile.Profile1Name();
				radioButton2.Text = "Delete Exclude '" + profile.Keyword2 + "' from " + profile.Profile2Name();
				radioButton3.Text = "Ignore";
				break;
			case ProfileProblemType.SuperfluousInclude:
				descriptionLabel.Text += "\n\nInclude '" + profile.Keyword1 + "' is superfluous.";
				radioButton1.Text = "Delete Include '" + profile.Keyword1 + "' from " + profile.Profile1Name();
				radioButton2.Text = "Delete Include '" + profile.Keyword2 + "' from " + profile.Profile2Name();
				radioButton3.Text = "Ignore";
				break;
			case ProfileProblemType.SuperfluousExclude:
				descriptionLabel.Text += "\n\nExclude '" + profile.Keyword1 + "' is superfluous.";
				radioButton1.Text = "Delete Exclude '" + profile.Keyword1 + "' from " + profile.Profile1Name();
				radioButton2.Text = "Delete Exclude '" + profile.Keyword2 + "' from " + profile.Profile2Name();
				radioButton3.Text = "Ignore";
				break;
			}

			base.OnLoad(e);
		}

		/// <summary>
		/// Deletes the keyword from the chosen profile's include or exclude list. It then drops at
		/// most one other problem from the owning list: the first one whose first or second side is
		/// an exclude of that same keyword in that profile. The break is needed because removing
		/// from a List during foreach would make the next iteration throw.
		/// </summary>
		private void RemoveIE(int profileIndex, IncludeExclude ie, string keyword) {
			if (ie == IncludeExclude.Include) Analyzer.Profiles[profileIndex].Includes.Remove(keyword);
			else Analyzer.Profiles[profileIndex].Excludes.Remove(keyword);

			foreach (ProblemProfile problem in profileForm.ProblemList) {
				if ((problem.Profile1 == profileIndex && problem.IncludeExclude1 == IncludeExclude.Exclude && problem.Keyword1 == keyword)
					|| (problem.Profile2 == profileIndex && problem.IncludeExclude2 == IncludeExclude.Exclude && problem.Keyword2 == keyword)) {
					profileForm.ProblemList.Remove(problem);
					break;
				}
			}
		}

		protected override void Commit() {
			if (radioButton3.Checked) {
				// Ignore asks for no confirmation and changes no profile; the problem stays listed
				// but disabled.
				profileForm.ProblemList[index].Enabled = false;
			} else {
				// Answering No leaves both the profiles and the list untouched, but base.Commit
				// still runs below.
				if (System.Windows.Forms.MessageBox.Show("Are you sure you wish to resolve this profile?", "Resolve Profile", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes) {
					switch (profile.ProblemType) {
					case ProfileProblemType.Exact:
						if (radioButton1.Checked) RemoveIE(profile.Profile1, IncludeExclude.Include, profile.Keyword1);
						else RemoveIE(profile.Profile2, IncludeExclude.Include, profile.Keyword2);
						// RemoveIE may already have removed this very problem, hence the Contains
						// check before removing it here.
						if (profileForm.ProblemList.Contains(profile)) profileForm.ProblemList.Remove(profile);
						break;
					case ProfileProblemType.Partial:
						// For a partial overlap, option 1 deletes the include through RemoveIE.
						// The other option adds Keyword1 to Profile2's excludes directly, so no
						// other problem is pruned on that path.
						if (radioButton1.Checked) RemoveIE(profile.Profile1, IncludeExclude.Include, profile.Keyword1);
						else Analyzer.Profiles[profile.Profile2].Excludes.Add(profile.Keyword1);
						if (profileForm.ProblemList.Contains(profile)) profileForm.ProblemList.Remove(profile);
						break;
					case ProfileProblemType.OverridingExclude:
						if (radioButton1.Checked) RemoveIE(profile.Profile1, IncludeExclude.Include, profile.Keyword1);
						else RemoveIE(profile.Profile2, IncludeExclude.Exclude, profile.Keyword2);
						if (profileForm.ProblemList.Contains(profile)) profileForm.ProblemList.Remove(profile);
						break;
					case ProfileProblemType.SuperfluousInclude:
						if (radioButton1.Checked) RemoveIE(profile.Profile1, IncludeExclude.Include, profile.Keyword1);
						else RemoveIE(profile.Profile2, IncludeExclude.Include, profile.Keyword2);
						if (profileForm.ProblemList.Contains(profile)) profileForm.ProblemList.Remove(profile);
						break;
					case ProfileProblemType.SuperfluousExclude:
						if (radioButton1.Checked) RemoveIE(profile.Profile1, IncludeExclude.Exclude, profile.Keyword1);
						else RemoveIE(profile.Profile2, IncludeExclude.Exclude, profile.Keyword2);
						if (profileForm.ProblemList.Contains(profile)) profileForm.ProblemList.Remove(profile);
						break;
					}
				}
			}

			base.Commit();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The radio button texts set here are placeholders that OnLoad overwrites for the specific
		/// problem.
		/// </summary>
		private void InitializeComponent() {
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
			this.descriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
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
			// TShootProfileResolveForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(503, 182);
			this.Name = "TShootProfileResolveForm";
			this.Text = "Resolve Profile";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

        }
        #endregion

    }

}
