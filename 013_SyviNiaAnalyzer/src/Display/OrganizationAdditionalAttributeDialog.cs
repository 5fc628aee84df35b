using System;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common.Display;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Edits one additional directory attribute of an organisation import: the attribute's name
	/// and the prefix and suffix put around its values. OK writes the fields into Attribute.
	/// </summary>
	public class OrganizationAdditionalAttributeDialog : OkCancelDialog
	{
		/// <summary>
		/// A default instance lets Restore work when no Attribute has been assigned.
		/// </summary>
		private ImportOrganizationTaskSettings.AdditionalAttribute attribute = new ImportOrganizationTaskSettings.AdditionalAttribute();
		private TextBox attributeBox;
		private TextBox prefixBox;
		private TextBox suffixBox;

		public OrganizationAdditionalAttributeDialog()
		{
			InitializeComponent();
			Analyzer.Localize(this);
		}

		public ImportOrganizationTaskSettings.AdditionalAttribute Attribute
		{
			get { return attribute; }
			// OK edits the assigned object in place, and Cancel leaves it untouched.
			set { attribute = value; }
		}

		protected override void Restore()
		{
			base.Restore();
			attributeBox.Text = attribute.Attribute;
			prefixBox.Text = attribute.Prefix;
			suffixBox.Text = attribute.Suffix;
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);
			if (attributeBox.Text.Trim() == "")
				e.Append("You must provide an attribute name");
		}

		protected override void Commit()
		{
			// The name is trimmed to match the validation; the prefix and suffix keep their
			// spaces, since they are placed around values.
			attribute.Attribute = attributeBox.Text.Trim();
			attribute.Prefix = prefixBox.Text;
			attribute.Suffix = suffixBox.Text;
			base.Commit();
		}

		private TextBox Box(string name, string label, int top)
		{
			Label caption = new Label();
			caption.Text = label;
			caption.AutoSize = true;
			caption.Location = new Point(8, top + 3);
			TextBox box = new TextBox();
			box.Name = name;
			box.Location = new Point(90, top);
			box.Size = new Size(240, 20);
			this.clientPanel.Controls.Add(caption);
			this.clientPanel.Controls.Add(box);
			return box;
		}

		private void InitializeComponent()
		{
			this.attributeBox = Box("attributeBox", "Attribute", 8);
			this.prefixBox = Box("prefixBox", "Prefix", 34);
			this.suffixBox = Box("suffixBox", "Suffix", 60);
			this.ClientSize = new Size(345, 140);
			this.Name = "OrganizationAdditionalAttributeDialog";
			this.Text = "Additional Attribute";
		}
	}
}
