/*
 * Shows a resizable OK/Cancel list of aliases labelled by their Name property. The caller fills it
 * through AliasList and reads the chosen entry from SelectedAlias.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Common;
using SyviNia.Common.Display;
using Localizer = SyviNia.Analyzer.Analyzer;

namespace SyviNia.Analyzer.Display
{
	public class AliasChooserDialog : OkCancelDialog
	{
		private ListBox aliasList;

		public AliasChooserDialog()
		{
			InitializeComponent();
			Localizer.Localize(this);
		}

		private void InitializeComponent()
		{
			this.aliasList = new System.Windows.Forms.ListBox();
			this.clientPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(8, 9);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 24);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(88, 9);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 24);
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 67);
			this.lowerPanel.Name = "lowerPanel";
			this.lowerPanel.Size = new System.Drawing.Size(282, 43);
			// 
			// aliasList
			// 
			this.aliasList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.aliasList.Location = new System.Drawing.Point(8, 8);
			this.aliasList.Name = "aliasList";
			this.aliasList.Size = new System.Drawing.Size(264, 56);
			this.aliasList.TabIndex = 3;
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.aliasList);
			this.clientPanel.Name = "clientPanel";
			this.clientPanel.Size = new System.Drawing.Size(282, 67);
			// 
			// AliasChooserDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(282, 110);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MinimumSize = new System.Drawing.Size(200, 105);
			this.Name = "AliasChooserDialog";
			this.Text = "Choose Alias ...";
			this.clientPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		public ICollection AliasList
		{
			get { return (ICollection)aliasList.DataSource; }
			set
			{
				aliasList.DisplayMember = "Name";
				aliasList.DataSource = value;
			}
		}

		public Alias SelectedAlias
		{
			get { return (Alias)aliasList.SelectedValue; }
		}
	}
}
