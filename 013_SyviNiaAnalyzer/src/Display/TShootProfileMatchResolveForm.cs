/*
 * Dialog that lets the user undo one match found by TShootMatchProfileForm. OnLoad fills the label
 * and the three radio-button texts according to the match type. After a yes/no confirmation,
 * Commit adds the search value to one of the profile's lists, removes the matched keyword from the
 * other list, or does both. AddValue and RemoveValue change Analyzer.Profiles directly and then
 * drop one matching entry from the owning form's MatchList. Commit finally removes the resolved
 * entry itself.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Controls;
using SyviNia.Library;
using static SyviNia.Library.EyeCandy;
using SyviNia.Reports;
using SyviNia.Loader;
using SyviNia.Updater;
using SyviNia.Analyzer.Display;
using SyviNia.Analyzer.Properties;
using SyviNia.Analyzer.Classes;
using SyviNia.Analyzer.Classes.Tasks;

namespace SyviNia.Analyzer.Display
{
    /// <summary>
    /// Resolve a matched profile
    /// </summary>
	public class TShootProfileMatchResolveForm : OkCancelDialog
	{
	    #region private members

        /// <summary>
        /// Owning form whose MatchList is edited as changes are applied.
        /// </summary>
        private TShootMatchProfileForm profileForm;
	    /// <summary>
	    /// The match entry being resolved; its type picks both the option texts and the actions.
	    /// </summary>
	    private MatchProfile profile;
	    private int index;
		private System.ComponentModel.IContainer components;
		private Label descriptionLabel;
		private RadioButton radioButton3;
		private RadioButton radioButton2;
		private RadioButton radioButton1;
        

	    #endregion



        #region constructor


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="profileForm">The parent form</param>
		/// <param name="profile">The match to resolve</param>
		/// <param name="index">The index of the match</param>
        public TShootProfileMatchResolveForm(TShootMatchProfileForm profileForm, MatchProfile profile, int index)
            : base()
		{
			InitializeComponent();
            this.profileForm = profileForm;
            this.profile = profile;
            this.index = index;
		}

        #endregion

		#region event handlers

		/// <summary>
		/// Form loaded
		/// </summary>
		/// <param name="e"></param>
	    protected override void OnLoad(EventArgs e)
	    {
			descriptionLabel.Text = profile.Description;
			// Only the two include types and Matched_Exclude get option texts; for any other type
			// the radio buttons keep their designer text.
			switch (profile.MatchType)
			{    
				case ProfileMatchType.Matched_Include:
				case ProfileMatchType.Intrusive_Include:
					descriptionLabel.Text += "\n\n " + "Did you not want this Profile to match? \n Options:";
					radioButton1.Text = "Prevent matching by adding the search value to the excluded list of this profile? ";
					radioButton2.Text = "Prevent matching by deleting the matched Included key: '" + profile.Keyword + "' from " + profile.Profile1Name();
					radioButton3.Text = "Do both of the above options.";
				break;
				case ProfileMatchType.Matched_Exclude:
					descriptionLabel.Text += "\n\nThe search value will never be matched to this profile. \nOptions:";
					radioButton1.Text = "Add the search value to the Included list of this profile.";
					radioButton2.Text = "Allow matching to occur by deleting the matched Excluded key: '" + profile.Keyword + "' from " + profile.Profile1Name();
					radioButton3.Text = "Do both of the above options.";
				break;
			}	    
			base.OnLoad(e);   
	    }

	    #endregion

        #region private members

		/// <summary>
		/// When include is true this edits the profile's Includes, and when false its Excludes. The
		/// first MatchList entry with the same profile index and keyword is then removed.
		/// </summary>
		private void RemoveValue(int profileIndex, string keyword, bool include)
		{
			if(!include)
			{
				Analyzer.Profiles[profileIndex].Excludes.Remove(keyword);
			}
			else
			{
				Analyzer.Profiles[profileIndex].Includes.Remove(keyword);
			}
			foreach (MatchProfile item in profileForm.MatchList)
			{
				if (item.Profile1 == profileIndex)
				{
					if (item.Keyword == keyword)
					{
						// Returning straight after Remove matters, because continuing the foreach
						// over a changed List would throw InvalidOperationException.
						profileForm.MatchList.Remove(item);
						return;
					}
				}
			}
		}
	    
		/// <summary>
		/// The IsExcluded and IsIncluded checks keep a value from being added to a list twice. The
		/// MatchList cleanup is the same as in RemoveValue.
		/// </summary>
		private void AddValue(int profileIndex, string keyword, bool include)
		{
			if(!include)
			{
				if(!Analyzer.Profiles[profileIndex].IsExcluded(keyword))
				{
					Analyzer.Profiles[profileIndex].Excludes.Add(keyword);
				}
			}
			else
			{
				if(!Analyzer.Profiles[profileIndex].IsIncluded(keyword))
				{
					Analyzer.Profiles[profileIndex].Includes.Add(keyword);
				}
			}
			foreach (MatchProfile item in profileForm.MatchList)
			{
				if (item.Profile1 == profileIndex)
				{
					if (item.Keyword == keyword)
					{
						profileForm.MatchList.Remove(item);
						return;
					}
				}
			}
		}

		#endregion

		#region Protected members
	
		/// <summary>
		/// Apply the changes
		/// </summary>
		protected override void Commit()
		{
			// Answering No leaves the profiles and MatchList untouched, but base.Commit still runs
			// afterwards.
			if (MessageBox.Show("Are you sure you wish to continue with this change?", "Match Profile", MessageBoxButtons.YesNo,
				MessageBoxIcon.Asterisk) == DialogResult.Yes)
			{
				switch (profile.MatchType)
				{    
					case ProfileMatchType.Matched_Include:
					case ProfileMatchType.Intrusive_Include:
						// Option 1 adds the search value to Excludes, option 2 removes the matched
						// keyword from Includes, and anything else, including no option checked,
						// does both. For example, if profile 4 matched on keyword "abc" with
						// search value "abcd", option 1 adds "abcd" to profile 4's Excludes.
						if(radioButton1.Checked)
						{
							AddValue(profile.Profile1, profile.SearchString, false);
						}
						else if (radioButton2.Checked)
						{
							RemoveValue(profile.Profile1, profile.Keyword, true);
						}
						else 
						{
							AddValue(profile.Profile1, profile.SearchString, false);
							RemoveValue(profile.Profile1, profile.Keyword, true);
						}
						// ensure no longer matching
						if (profileForm.MatchList.Contains(profile))
							profileForm.MatchList.Remove(profile);
					break;
					case ProfileMatchType.Matched_Exclude:
						// Mirror of the include case: the search value goes into Includes and the
						// matched keyword comes out of Excludes. The entry is then dropped from
						// MatchList either way.
						if(radioButton1.Checked)
						{
							AddValue(profile.Profile1, profile.SearchString, true);
						}
						else if (radioButton2.Checked)
						{
							RemoveValue(profile.Profile1, profile.Keyword, false);
						}
						else 
						{
							AddValue(profile.Profile1, profile.SearchString, true);
							RemoveValue(profile.Profile1, profile.Keyword, false);
						}
						// ensure no longer matching
						if (profileForm.MatchList.Contains(profile))
							profileForm.MatchList.Remove(profile);
					break;
				}	
			}
			// Runs whichever answer was given to the confirmation.
			base.Commit();
		}

		#endregion

        #region Protected Overrides

		/// <summary>
		/// Dispose of our resources
		/// </summary>
		/// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container before the base dialog disposes.
            if (disposing && ( components != null ))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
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
