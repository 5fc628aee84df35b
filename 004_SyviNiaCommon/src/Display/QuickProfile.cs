using System;
using System.Drawing;
using System.Windows.Forms;
using static SyviNia.Common.Resources.Strings;

namespace SyviNia.Common.Display
{
	/// <summary>
	/// Adds items to a profile as include or exclude keywords. The profile is picked from the
	/// names given or typed as a new name (the caller creates a profile it cannot find). A single
	/// item may be edited before it is added (to shorten it to a keyword); several items are
	/// added as they are.
	/// </summary>
	public class QuickProfile : OkCancelDialog
	{
		private bool include;
		private string[] items;
		private string[] profileNames;
		private string selectedProfile = "";

		public QuickProfile(bool include, string[] items, string[] profileNames) : base()
		{
			this.include = include;
			// Null arrays become empty ones, so Restore, OnValidate and Commit can read Length
			// without checking.
			this.items = items ?? new string[0];
			this.profileNames = profileNames ?? new string[0];
			InitializeComponent();
			Localizer.Localize(this);
			inclusionButton.Text = Localizer.GetString("QuickProfile.Inclusion");
			exclusionButton.Text = Localizer.GetString("QuickProfile.Exclusion");
		}

		#region Properties

		/// <summary>
		/// True to add the items as include keywords, false for exclude keywords.
		/// </summary>
		public bool Include
		{
			get
			{
				return include;
			}
		}

		/// <summary>
		/// The items to add.
		/// </summary>
		public string[] Items
		{
			get
			{
				return items;
			}
		}

		/// <summary>
		/// The name of the profile to add the items to.
		/// </summary>
		public string SelectedProfile
		{
			get
			{
				return selectedProfile;
			}
		}

		#endregion

		protected override void Restore()
		{
			base.Restore();
			profileBox.Items.Clear();
			profileBox.Items.AddRange(profileNames);
			// With no names given the box stays blank, and the user must type a profile name,
			// which OnValidate requires.
			if (profileBox.Items.Count > 0)
				profileBox.SelectedIndex = 0;

			// Only a single item is editable. With none or several, a read-only placeholder is
			// shown and Items is kept as given.
			if (items.Length == 1)
			{
				itemBox.Text = items[0];
			}
			else
			{
				itemBox.Text = Localizer.GetString("QuickProfile.MultipleItems");
				itemBox.ReadOnly = true;
			}

			inclusionButton.Checked = include;
			exclusionButton.Checked = !include;
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);
			if (profileBox.Text.Trim() == "")
				e.Append(Localizer.GetString("QuickProfile.RequireProfile"));
			// The read-only placeholder is never checked. Only an empty list or a single item
			// edited down to blanks fails.
			if (items.Length == 0 || (items.Length == 1 && itemBox.Text.Trim() == ""))
				e.Append(Localizer.GetString("QuickProfile.RequireItem"));
		}

		protected override void Commit()
		{
			base.Commit();
			// The trimmed text may name a profile not in the list; the caller creates it.
			selectedProfile = profileBox.Text.Trim();
			if (items.Length == 1)
				items = new string[] { itemBox.Text.Trim() };
			include = inclusionButton.Checked;
		}

		#region Windows Form Designer generated code

		private Label label1;
		private ComboBox profileBox;
		private Label label2;
		private TextBox itemBox;
		private RadioButton inclusionButton;
		private RadioButton exclusionButton;

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.profileBox = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.itemBox = new System.Windows.Forms.TextBox();
			this.inclusionButton = new System.Windows.Forms.RadioButton();
			this.exclusionButton = new System.Windows.Forms.RadioButton();
			this.clientPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.exclusionButton);
			this.clientPanel.Controls.Add(this.inclusionButton);
			this.clientPanel.Controls.Add(this.itemBox);
			this.clientPanel.Controls.Add(this.label2);
			this.clientPanel.Controls.Add(this.profileBox);
			this.clientPanel.Controls.Add(this.label1);
			this.clientPanel.Size = new System.Drawing.Size(328, 104);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Profile:";
			// 
			// profileBox
			// 
			this.profileBox.Location = new System.Drawing.Point(88, 8);
			this.profileBox.Name = "profileBox";
			this.profileBox.Size = new System.Drawing.Size(232, 21);
			this.profileBox.Sorted = true;
			this.profileBox.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 43);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Keyword:";
			// 
			// itemBox
			// 
			this.itemBox.Location = new System.Drawing.Point(88, 40);
			this.itemBox.Name = "itemBox";
			this.itemBox.Size = new System.Drawing.Size(232, 20);
			this.itemBox.TabIndex = 3;
			// 
			// inclusionButton
			// 
			this.inclusionButton.Location = new System.Drawing.Point(88, 72);
			this.inclusionButton.Name = "inclusionButton";
			this.inclusionButton.Size = new System.Drawing.Size(112, 20);
			this.inclusionButton.TabIndex = 4;
			this.inclusionButton.Text = "Include";
			// 
			// exclusionButton
			// 
			this.exclusionButton.Location = new System.Drawing.Point(208, 72);
			this.exclusionButton.Name = "exclusionButton";
			this.exclusionButton.Size = new System.Drawing.Size(112, 20);
			this.exclusionButton.TabIndex = 5;
			this.exclusionButton.Text = "Exclude";
			// 
			// QuickProfile
			// 
			this.ClientSize = new System.Drawing.Size(328, 144);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QuickProfile";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add to Profile";
			this.clientPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
