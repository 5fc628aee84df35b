/*
 * Lets the user view a loader group and pick the format used to read an input, from the formats
 * registered for the loader type and group, or "(Automatic detection)" for no format. Restore
 * fills the combo and selects the current format's product while the restoring flag keeps the
 * selection handler from replacing that format. Picking another product builds a new format
 * through CreateFormat. UpdateFormatForm then gives the format a connection string, embeds its
 * settings form and resizes the dialog. Commit pushes the embedded form's edits before the base
 * commit.
 */
using System;
using System.Windows.Forms;
using SyviNia.Loader;
using SyviNia.Loader.Formats.Display;
using SyviNia.Loader.Inputs;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Displays a dialog for editing loader group information.
	/// The selected format receives the input's connection string.
	/// </summary>
	public class LoaderPropertiesDialog : SyviNia.Common.Display.OkCancelDialog
	{
#region Properties

		private Input input;
		public Input Input
		{
			get { return input; }
			set { input = value; }
		}

		private string loaderGroup;
		public string LoaderGroup
		{
			get { return loaderGroup; }
			set { loaderGroup = value; }
		}

		private Format loaderFormat;
		public Format LoaderFormat
		{
			get { return loaderFormat; }
			set { loaderFormat = value; }
		}

		private string loaderType;
		public string LoaderType
		{
			get { return loaderType; }
			set { loaderType = value; }
		}

		public bool CanChangeFormat
		{
			get { return formatCombo.Enabled; }
			set { formatCombo.Enabled = value; }
		}

		/// <summary>
		/// Dialog height with no format settings shown; UpdateFormatForm adds the embedded form's
		/// height to it, so a 150-pixel base and a 120-pixel settings form give 270.
		/// </summary>
		private int baseHeight;

		/// <summary>
		/// True only while Restore fills and selects the combo, so formatCombo_SelectedIndexChanged
		/// returns early and keeps the format passed in through LoaderFormat instead of creating a
		/// fresh one.
		/// </summary>
		private bool restoring;

		#endregion

		#region Construction

		/// <summary>
		/// Creates a new loader group properties dialog
		/// </summary>
		public LoaderPropertiesDialog()
		{
			InitializeComponent();
		}

		#endregion

		#region Display

		/// <summary>
		/// Restores the form's contents
		/// </summary>
		protected override void Restore()
		{
			base.Restore();

			restoring = true;

			groupLabel.Text = loaderGroup;
			FormatInfo info = (loaderFormat != null) ? SyviNia.Loader.Info.GetInfo(loaderFormat.GetType()) : null;
			// Taken before any format form is embedded, so it measures the dialog without format
			// settings.
			baseHeight = Height;

			formatCombo.Items.Add("(Automatic detection)");
			foreach (SyviNia.Loader.FormatInfo formatInfo in SyviNia.Loader.Info.GetFormatsByVendor(loaderType, loaderGroup))
			{
				formatCombo.Items.Add(formatInfo.Product);
			}
			// With no current format the index is 0; if the format's product is not among the
			// listed ones, IndexOf gives -1 and the next line falls back to index 0.
			int index = (info != null) ? formatCombo.Items.IndexOf(info.Product) : 0;
			formatCombo.SelectedIndex = (index != -1) ? index : 0;
			UpdateFormatForm();

			restoring = false;

		}

		/// <summary>
		/// Commits the form's contents
		/// </summary>
		protected override void Commit()
		{
			// The embedded form writes its edits into the format before the base dialog commits.
			if (formatForm != null)
				formatForm.Commit();
			base.Commit();
		}

		/// <summary>
		/// Create a new instance of the format
		/// </summary>
		/// <param name="formatName"></param>
		/// <returns></returns>
		private Format CreateFormat(string formatName)
		{
			foreach (FormatInfo formatInfo in SyviNia.Loader.Info.GetFormatsByVendor(loaderType, loaderGroup))
			{
				// Only the first entry whose product matches is created; if none matches the
				// method returns null.
				if (formatInfo.Product != null && formatInfo.Product == formatName)
				{
					Format format = formatInfo.Create();

					if (this.Input == null)
					{
						format.ConnectionString = "";
					}
					else
					{
						format.ConnectionString = this.Input.GetConnectionString();
					}

					// The input may supply a null connection string, which is stored as an empty
					// one.
					if (format.ConnectionString == null) format.ConnectionString = "";
					return format;
				}
			}
			return null;
		}

		/// <summary>
		/// Responds to a user request to change the selected format
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void formatCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (restoring)
				return;

			// Index 0 is read as automatic detection and leaves no format, so no settings form is
			// shown.
			loaderFormat = (formatCombo.SelectedIndex < 1) ? null : CreateFormat((string)formatCombo.SelectedItem);
			UpdateFormatForm();
		}

		/// <summary>
		/// Updates the format form to match the new format selected
		/// </summary>
		private void UpdateFormatForm()
		{
			if (loaderFormat != null)
			{
				// No input, or an InputContainer, gives the format an empty connection string.
				if ((Input == null) || (Input is InputContainer))
				{
					loaderFormat.ConnectionString = "";
				}
				else
				{
					loaderFormat.ConnectionString = Input.GetConnectionString();
				}
			}

			formatForm = (loaderFormat != null) ? loaderFormat.Edit() : null;

			// Resize the dialog to fit the settings of the selected format
			formatSettingsPanel.Controls.Clear();
			if (formatForm != null)
			{
				// Grows the dialog by exactly the settings form's height so the form fits the
				// fill-docked settings panel.
				this.Height = baseHeight + formatForm.Height;
				formatForm.Dock = DockStyle.Fill;
				formatForm.Parent = formatSettingsPanel;
				formatForm.Show();
			}
			else
				this.Height = baseHeight;
		}

		/// <summary>
		/// Cleans up any open resources
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Dynamic fields

		/// <summary>
		/// The currently selected loader Format form
		/// </summary>
		private BlankForm formatForm;

		#endregion

		#region Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ComboBox formatCombo;
		private System.Windows.Forms.Label groupLabel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel formatSettingsPanel;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.formatCombo = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupLabel = new System.Windows.Forms.Label();
			this.formatSettingsPanel = new System.Windows.Forms.Panel();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 68);
			this.lowerPanel.Size = new System.Drawing.Size(360, 40);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.formatSettingsPanel);
			this.clientPanel.Controls.Add(this.panel1);
			this.clientPanel.Padding = new System.Windows.Forms.Padding(8);
			this.clientPanel.Size = new System.Drawing.Size(360, 68);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(184, 0);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 21);
			this.label1.TabIndex = 0;
			this.label1.Text = "Format";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.groupLabel);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.formatCombo);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(8, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(344, 48);
			this.panel1.TabIndex = 1;
			// 
			// formatCombo
			// 
			this.formatCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.formatCombo.DisplayMember = "Product";
			this.formatCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.formatCombo.FormattingEnabled = true;
			this.formatCombo.Location = new System.Drawing.Point(88, 24);
			this.formatCombo.Name = "formatCombo";
			this.formatCombo.Size = new System.Drawing.Size(256, 21);
			this.formatCombo.Sorted = true;
			this.formatCombo.TabIndex = 1;
			this.formatCombo.SelectedIndexChanged += new System.EventHandler(this.formatCombo_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 21);
			this.label2.TabIndex = 2;
			this.label2.Text = "Loader group";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupLabel
			// 
			this.groupLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupLabel.Location = new System.Drawing.Point(88, 0);
			this.groupLabel.Name = "groupLabel";
			this.groupLabel.Size = new System.Drawing.Size(256, 21);
			this.groupLabel.TabIndex = 3;
			this.groupLabel.Text = "??";
			this.groupLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// formatSettingsPanel
			// 
			this.formatSettingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.formatSettingsPanel.Location = new System.Drawing.Point(8, 56);
			this.formatSettingsPanel.Name = "formatSettingsPanel";
			this.formatSettingsPanel.Size = new System.Drawing.Size(344, 4);
			this.formatSettingsPanel.TabIndex = 2;
			// 
			// LoaderPropertiesDialog
			// 
			this.ClientSize = new System.Drawing.Size(360, 108);
			this.Name = "LoaderPropertiesDialog";
			this.Text = "Properties";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
