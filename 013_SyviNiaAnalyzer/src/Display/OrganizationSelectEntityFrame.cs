using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common;
using static SyviNia.Common.Organization;
using SyviNia.Common.Display;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// One line naming the selected organisation entities (qualified paths), with a browse button
	/// that picks them in the organisation browser. Each change made through the browser raises
	/// EntitiesChanged.
	/// </summary>
	public class OrganizationSelectEntityFrame : Frame
	{
		private OrganizationBrowseFlags flags = OrganizationBrowseFlags.Normal;
		private string[] entities = new string[0];

		private TextBox entityBox;
		private Button browseButton;

		public event EventHandler EntitiesChanged;

		public OrganizationSelectEntityFrame()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The kind of items shown when browsing through the organization.
		/// </summary>
		[DefaultValue(OrganizationBrowseFlags.Normal)]
		public OrganizationBrowseFlags Flags
		{
			get { return flags; }
			set { flags = value; }
		}

		/// <summary>
		/// The qualified paths of the selected entities; null is taken as none.
		/// </summary>
		public string[] Entities
		{
			get { return entities; }
			set
			{
				entities = value ?? new string[0];
				UpdateEntityBox();
			}
		}

		/// <summary>
		/// The text shown for the selection: the entities' names, separated by "; ".
		/// </summary>
		public string EntityBoxText()
		{
			return entityBox.Text;
		}

		private void UpdateEntityBox()
		{
			List<string> names = new List<string>();
			foreach (string item in entities)
			{
				if (item == null || item == "")
					continue;
				// Entities the organisation no longer holds are shown by their path.
				Entity entity = Analyzer.Organization != null ? Analyzer.Organization.ByQualified(item) : null;
				names.Add(entity != null ? entity.Name : item);
			}
			entityBox.Text = string.Join("; ", names.ToArray());
		}

		private void BrowseButton_Click(object sender, EventArgs e)
		{
			using (OrganizationBrowseDialog dialog = new OrganizationBrowseDialog(flags))
			{
				dialog.SelectedEntities = entities;
				if (dialog.Execute(FindForm()))
				{
					Entities = dialog.SelectedEntities;
					if (EntitiesChanged != null)
						EntitiesChanged(this, EventArgs.Empty);
				}
			}
		}

		private void InitializeComponent()
		{
			this.entityBox = new TextBox();
			this.browseButton = new Button();
			this.SuspendLayout();
			//
			// entityBox
			//
			this.entityBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.entityBox.Location = new Point(0, 1);
			this.entityBox.Name = "entityBox";
			this.entityBox.ReadOnly = true;
			this.entityBox.Size = new Size(218, 20);
			//
			// browseButton
			//
			this.browseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.browseButton.Location = new Point(222, 0);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new Size(28, 22);
			this.browseButton.Text = "...";
			this.browseButton.Click += new EventHandler(this.BrowseButton_Click);
			//
			// OrganizationSelectEntityFrame
			//
			this.Controls.Add(this.entityBox);
			this.Controls.Add(this.browseButton);
			this.Name = "OrganizationSelectEntityFrame";
			this.Size = new Size(250, 23);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
