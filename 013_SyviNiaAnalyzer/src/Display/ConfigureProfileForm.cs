/*
 * Dialog that lets the user add or edit a profile's name and description. The constructor with
 * arguments stores the profile and the collection its name must be unique in, then styles and
 * localizes the form. Restore copies the profile into the text boxes, OnValidate rejects a blank
 * or already-used name, and Commit writes the boxes back into the profile.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Analyzer.Display {
  public class ConfigureProfileForm : OkCancelDialog {
    private ViewColumn viewColumn1;
    private Label profileNameLabel;
    private Label profileDescriptionLabel;
    private TextBox profileDescription;
    private ViewColumn viewColumn2;
    private ViewColumn viewColumn3;
    private TextBox profileName;
    private Localizer localizer;
    private Profile profile;
    private ProfileCollection profiles;

    #region Windows Form Designer generated code

    private void InitializeComponent() {
      StringFormat stringFormat1 = new StringFormat();
      StringFormat stringFormat2 = new StringFormat();
      StringFormat stringFormat3 = new StringFormat();
      this.viewColumn1 = new SyviNia.Controls.ViewColumn();
      this.profileNameLabel = new System.Windows.Forms.Label();
      this.profileDescriptionLabel = new System.Windows.Forms.Label();
      this.profileDescription = new System.Windows.Forms.TextBox();
      this.profileName = new System.Windows.Forms.TextBox();
      this.viewColumn2 = new SyviNia.Controls.ViewColumn();
      this.viewColumn3 = new SyviNia.Controls.ViewColumn();
      this.lowerPanel.SuspendLayout();
      this.clientPanel.SuspendLayout();
      this.buttonsPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // lowerPanel
      // 
      this.lowerPanel.Location = new System.Drawing.Point(0, 129);
      this.lowerPanel.Size = new System.Drawing.Size(472, 43);
      // 
      // clientPanel
      // 
      this.clientPanel.Controls.Add(this.profileDescription);
      this.clientPanel.Controls.Add(this.profileName);
      this.clientPanel.Controls.Add(this.profileNameLabel);
      this.clientPanel.Controls.Add(this.profileDescriptionLabel);
      this.clientPanel.Size = new System.Drawing.Size(472, 129);
      // 
      // buttonsPanel
      // 
      this.buttonsPanel.Location = new System.Drawing.Point(296, 0);
      this.buttonsPanel.Size = new System.Drawing.Size(176, 43);
      // 
      // viewColumn1
      // 
      this.viewColumn1.FillWidth = true;
      this.viewColumn1.ID = "ViewColumn";
      this.viewColumn1.Text = "ViewColumn";
      stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
      stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
      stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
      stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
      stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
      this.viewColumn1.TextFormat = stringFormat1;
      this.viewColumn1.Width = 207;
      // 
      // profileNameLabel
      // 
      this.profileNameLabel.Location = new System.Drawing.Point(16, 8);
      this.profileNameLabel.Name = "profileNameLabel";
      this.profileNameLabel.Size = new System.Drawing.Size(80, 23);
      this.profileNameLabel.TabIndex = 0;
      this.profileNameLabel.Text = "Name";
      this.profileNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // profileDescriptionLabel
      // 
      this.profileDescriptionLabel.Location = new System.Drawing.Point(16, 32);
      this.profileDescriptionLabel.Name = "profileDescriptionLabel";
      this.profileDescriptionLabel.Size = new System.Drawing.Size(80, 23);
      this.profileDescriptionLabel.TabIndex = 2;
      this.profileDescriptionLabel.Text = "Description";
      this.profileDescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // profileDescription
      // 
      this.profileDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.profileDescription.Location = new System.Drawing.Point(104, 32);
      this.profileDescription.Multiline = true;
      this.profileDescription.Name = "profileDescription";
      this.profileDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.profileDescription.Size = new System.Drawing.Size(352, 86);
      this.profileDescription.TabIndex = 3;
      this.profileDescription.Text = "profileDescription";
      // 
      // profileName
      // 
      this.profileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.profileName.Location = new System.Drawing.Point(104, 8);
      this.profileName.Name = "profileName";
      this.profileName.Size = new System.Drawing.Size(352, 21);
      this.profileName.TabIndex = 1;
      this.profileName.Text = "profileName";
      // 
      // viewColumn2
      // 
      this.viewColumn2.FillWidth = true;
      this.viewColumn2.ID = "ViewColumn";
      this.viewColumn2.Text = "ViewColumn";
      stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
      stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
      stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
      stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
      stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
      this.viewColumn2.TextFormat = stringFormat2;
      this.viewColumn2.Width = 205;
      // 
      // viewColumn3
      // 
      this.viewColumn3.FillWidth = true;
      this.viewColumn3.ID = "ViewColumn";
      this.viewColumn3.Text = "ViewColumn";
      stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
      stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
      stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
      stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
      stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
      this.viewColumn3.TextFormat = stringFormat3;
      this.viewColumn3.Width = 197;
      // 
      // ConfigureProfileForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
      this.ClientSize = new System.Drawing.Size(472, 172);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
      this.MaximumSize = new System.Drawing.Size(9999, 9999);
      this.MinimumSize = new System.Drawing.Size(480, 200);
      this.Name = "ConfigureProfileForm";
      this.Text = "ConfigureProfileForm";
      this.lowerPanel.ResumeLayout(false);
      this.clientPanel.ResumeLayout(false);
      this.clientPanel.PerformLayout();
      this.buttonsPanel.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
    public ConfigureProfileForm() {
      // Required for Windows Form Designer support
      InitializeComponent();
    }
    /// <summary>
    /// The parameterless constructor leaves profile, profiles and localizer null, and Restore and
    /// Commit then return early.
    /// </summary>
    public ConfigureProfileForm(Profile profile, ProfileCollection profiles) : this() {
      this.profile = profile;
      this.profiles = profiles;

      // Needed to properly style the dialog.
      EyeCandy.UpdateUI(this);

      Analyzer.Localize(this);
      this.localizer = Analyzer.GetLocalizer("ConfigureProfileForm");
    }
    public Profile Profile {
      get { return profile; }
    }
    protected override void OnValidate(ValidateEventArgs e) {
      if (profileName.Text.Trim() == "") {
        e.Valid = false;
        e.Message = localizer["RequireProfileName"];
        return;
      }
      // A new profile (empty Name) fails if any profile already has the typed name. An existing
      // profile fails only when the name was changed to one that Find locates, so editing "A" and
      // keeping "A" passes.
      if ((profile.Name == "" && profiles.Find(profileName.Text) != null) ||
        (profile.Name != "" && profile.Name != profileName.Text && profiles.Find(profileName.Text) != null)) {
        e.Valid = false;
        e.Message = localizer.GetFormat("RequireUniqueProfileName", profileName.Text);
        return;
      }
    }
    protected override void Restore() {
      if (Profile == null)
        return;
      // A new profile has no name yet (an empty one), so it gets the "add" title.
      Text = string.IsNullOrEmpty(Profile.Name) ? localizer["AddProfile"] : localizer.GetFormat("EditProfile", Profile.Name);
      profileName.Text = Profile.Name;
      profileDescription.Text = Profile.Description;
      base.Restore();
    }
    protected override void Commit() {
      if (Profile == null)
        return;
      // The name is stored as typed, without trimming.
      Profile.Name = profileName.Text;
      Profile.Description = profileDescription.Text;
      base.Commit();
    }
  }
}
