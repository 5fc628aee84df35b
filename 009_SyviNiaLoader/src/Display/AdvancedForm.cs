/*
 * Provides a child panel for editing an Input's date format, time offset and enabled flag. The
 * parameterless constructor builds and localizes the controls. The Input constructor then fills
 * the format list with an automatic entry plus the invariant culture's date/time patterns, lists
 * whole-hour offsets from -13 to +13, and selects the Input's stored values, appending any that
 * are not listed. Commit writes the selections back to the Input only after Check accepts the
 * offset text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common.Display;
using SyviNia.Library;
using SyviNia.Loader.Inputs;
using SyviNia.Loader.Resources;

namespace SyviNia.Loader.Display {
	public class AdvancedForm : Frame, ILocalizable {

		protected System.Windows.Forms.ComboBox timeOffsetComboBox;
		protected System.Windows.Forms.ComboBox dateTimeComboBox;
		protected System.Windows.Forms.Label timeOffsetLabel;
		protected System.Windows.Forms.Label dateTimeLabel;
		protected System.Windows.Forms.Label infoLabel;
		protected System.Windows.Forms.CheckBox enabledCheckBox;
		private System.ComponentModel.Container components = null;

		protected Input input;
		/// <summary>
		/// The constructor replaces this with localized text. Commit stores an empty format
		/// whenever the chosen text equals it, so the value must never equal a real pattern.
		/// </summary>
		private string defaultAutoString = "(Automatic)";
		/// <summary>
		/// There are 27 entries, matching MaxDropDownItems, so the whole list shows without
		/// scrolling. Each entry is in a form that TimeSpan.Parse accepts.
		/// </summary>
		private string[] offset = {
									  "-13:00:00",
									  "-12:00:00",
									  "-11:00:00",
									  "-10:00:00",
									  "-09:00:00",
									  "-08:00:00",
									  "-07:00:00",
									  "-06:00:00",
									  "-05:00:00",
									  "-04:00:00",
									  "-03:00:00",
									  "-02:00:00",
									  "-01:00:00",
									  "00:00:00",
									  "01:00:00",
									  "02:00:00",
									  "03:00:00",
									  "04:00:00",
									  "05:00:00",
									  "06:00:00",
									  "07:00:00",
									  "08:00:00",
									  "09:00:00",
									  "10:00:00",
									  "11:00:00",
									  "12:00:00",
									  "13:00:00"
								  };

		public AdvancedForm(){

			// This should be a child item - no need to set position etc
			this.SetTopLevel(false);

			// The controls must exist before Localize(this) runs. The automatic label is read
			// afterwards, so the Input constructor adds the localized text.
			InitializeComponent();
			Strings.Localizer.Localize(this);
			this.defaultAutoString = Strings.Localizer[ "AdvancedForm.Automatic" ];
		}

		public AdvancedForm(Input element, bool showLabel) : this() {

			// Save the inputs details
			this.input = element;

			// The format list is Sorted, so items are placed alphabetically rather than in
			// insertion order. That is why later code takes indexes from Add or from a search
			// instead of assuming them.
			this.dateTimeComboBox.Items.Add(defaultAutoString);
			this.dateTimeComboBox.SelectedIndex = 0;

			// Invariant patterns keep the list the same whatever the user's culture is.
			System.Globalization.DateTimeFormatInfo dateTimeFormat = System.Globalization.DateTimeFormatInfo.InvariantInfo;

			this.dateTimeComboBox.Items.AddRange(dateTimeFormat.GetAllDateTimePatterns());

			foreach(string offsetString in offset) {
				timeOffsetComboBox.Items.Add(offsetString);
			}

			// FindString is a case-insensitive prefix match. Here it selects the zero entry, which
			// is index 13 in the unsorted offset list.
			timeOffsetComboBox.SelectedIndex = timeOffsetComboBox.FindString("00:00:00");

			infoLabel.Visible = showLabel;

			if (input != null) {

				int location = -1;

				// Check for positions - if they don't already exist
				// add them to the dropdown lists
				if (input.DateTime != null) {
					// The stored format must match an entry exactly, including case; an empty
					// value selects the automatic entry. Unmatched values are appended so
					// they are kept.
					location = FindExactOrdinal(dateTimeComboBox, input.DateTime.ToString().Length == 0 ? defaultAutoString : input.DateTime.ToString());
					if (location > -1) {
						dateTimeComboBox.SelectedIndex = location;
					} else {
						// Items.Add returns the sorted position of the new item, so the appended
						// format ends up selected.
						dateTimeComboBox.SelectedIndex = dateTimeComboBox.Items.Add(input.DateTime.ToString());
					}
				}

				// For example, an offset of -5 hours gives "-05:00:00", which matches a listed
				// entry. An offset of 5:30 gives "05:30:00", which is not found and is appended.
				location = timeOffsetComboBox.FindString(input.Offset.ToString());
				if (location > -1) {
					timeOffsetComboBox.SelectedIndex = location;
				}	else {
					timeOffsetComboBox.SelectedIndex = timeOffsetComboBox.Items.Add(input.Offset.ToString());
				}

				enabledCheckBox.Checked = input.Enabled;
				// An input marked deleted shows its enabled state, but the user cannot toggle it.
				enabledCheckBox.Enabled = !input.Deleted;
			}
		}

		/// <summary>
		/// Unlike FindString, this requires an exact, case-sensitive match and returns the first
		/// index found, or -1 if there is none. This keeps patterns that differ only by case, such
		/// as "MM" and "mm", distinct.
		/// </summary>
		private int FindExactOrdinal(ComboBox box, string text) {
			for (int i = 0; i < box.Items.Count; i++) {
				if (string.Equals(box.Items[i].ToString(), text, StringComparison.Ordinal)) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ){
			if( disposing ){
				if(components != null){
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
		private void InitializeComponent(){
            this.timeOffsetComboBox = new System.Windows.Forms.ComboBox();
            this.dateTimeComboBox = new System.Windows.Forms.ComboBox();
            this.timeOffsetLabel = new System.Windows.Forms.Label();
            this.dateTimeLabel = new System.Windows.Forms.Label();
            this.infoLabel = new System.Windows.Forms.Label();
            this.enabledCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // timeOffsetComboBox
            // 
            this.timeOffsetComboBox.Location = new System.Drawing.Point(87, 54);
            this.timeOffsetComboBox.MaxDropDownItems = 27;
            this.timeOffsetComboBox.MaxLength = 8;
            this.timeOffsetComboBox.Name = "timeOffsetComboBox";
            this.timeOffsetComboBox.Size = new System.Drawing.Size(176, 21);
            this.timeOffsetComboBox.TabIndex = 2;
            // 
            // dateTimeComboBox
            // 
            this.dateTimeComboBox.Location = new System.Drawing.Point(88, 30);
            this.dateTimeComboBox.MaxDropDownItems = 20;
            this.dateTimeComboBox.Name = "dateTimeComboBox";
            this.dateTimeComboBox.Size = new System.Drawing.Size(176, 21);
            this.dateTimeComboBox.Sorted = true;
            this.dateTimeComboBox.TabIndex = 1;
            // 
            // timeOffsetLabel
            // 
            this.timeOffsetLabel.Location = new System.Drawing.Point(8, 54);
            this.timeOffsetLabel.Name = "timeOffsetLabel";
            this.timeOffsetLabel.Size = new System.Drawing.Size(80, 20);
            this.timeOffsetLabel.TabIndex = 5;
            this.timeOffsetLabel.Text = "Time Offset";
            this.timeOffsetLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dateTimeLabel
            // 
            this.dateTimeLabel.Location = new System.Drawing.Point(8, 30);
            this.dateTimeLabel.Name = "dateTimeLabel";
            this.dateTimeLabel.Size = new System.Drawing.Size(80, 20);
            this.dateTimeLabel.TabIndex = 4;
            this.dateTimeLabel.Text = "Date Format";
            this.dateTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // infoLabel
            // 
            this.infoLabel.Location = new System.Drawing.Point(8, 82);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(256, 21);
            this.infoLabel.TabIndex = 3;
            this.infoLabel.Text = "Format specific advanced features:";
            // 
            // enabledCheckBox
            // 
            this.enabledCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.enabledCheckBox.Location = new System.Drawing.Point(8, 8);
            this.enabledCheckBox.Name = "enabledCheckBox";
            this.enabledCheckBox.Size = new System.Drawing.Size(128, 20);
            this.enabledCheckBox.TabIndex = 0;
            this.enabledCheckBox.Text = "Enable Importing";
            // 
            // AdvancedForm
            // 
            this.ClientSize = new System.Drawing.Size(272, 104);
            this.Controls.Add(this.enabledCheckBox);
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.timeOffsetComboBox);
            this.Controls.Add(this.dateTimeComboBox);
            this.Controls.Add(this.timeOffsetLabel);
            this.Controls.Add(this.dateTimeLabel);
            this.Name = "AdvancedForm";
            this.Text = "Advanced";
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Check the input data from this form
		/// </summary>
		/// <returns>True if the data is okay, false if the data is not</returns>
		public virtual bool Check(){
			// Check the timezone value
			try {
				TimeSpan.Parse(timeOffsetComboBox.Text.ToString());
				// TimeSpan.Parse accepts a bare number such as "5" as five days. Requiring a colon
				// rejects that input.
				if (!timeOffsetComboBox.Text.Contains(":"))
					throw new FormatException();
				return true;
			} 
			catch {
				// On any failure the offset is reset to zero before the error is shown, and false
				// is returned.
				timeOffsetComboBox.SelectedIndex = timeOffsetComboBox.FindString("00:00:00");
				MessageBox.Show(Strings.Localizer["AdvancedForm.InvalidOffset"],"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
		}

		/// <summary>
		/// Commit the input data from the form
		/// </summary>
		/// <returns>True if all committed fine, false if error</returns>
		public virtual bool Commit(){
			// Check the values first
			if (Check()) {
				// SelectedItem is null when the user typed free text, so the typed text is used
				// instead.
				string date = (dateTimeComboBox.SelectedItem == null) ? dateTimeComboBox.Text : dateTimeComboBox.SelectedItem.ToString();
				if (date == defaultAutoString) {
					// Save empty string to signify use automatic parsing
					input.DateTime = "";
				} else {
					input.DateTime = date;
				}

				// This parse cannot fail here, because Check has just parsed the same text.
				input.Offset = TimeSpan.Parse(timeOffsetComboBox.Text.ToString());
				input.Enabled = enabledCheckBox.Checked;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Localize the specified form and its controls.
		/// </summary>
		/// <param name="localizer">The localizer to use to localize the form.</param>
		/// <param name="form">The form.</param>
		/// <param name="name">The name of the form.</param>
		public void Localize(Localizer localizer, ContainerControl form, string name) {
			// The parameters are ignored, and this panel is always localized with the shared
			// localizer.
			Strings.Localizer.Localize(this);
		}

		public void ListTexts(ContainerControl form, string name) {}
	}
}
