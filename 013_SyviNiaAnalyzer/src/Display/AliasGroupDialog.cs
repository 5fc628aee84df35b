/*
 * An OK/Cancel dialog with a name box and a multi-line description box, exposed as two string
 * properties that read and write the text boxes directly. The constructor builds the controls
 * first, then applies colors and localization, then loads its own localizer. The Obsolete
 * attribute has its error flag set, so code that uses the class does not compile.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Library;

namespace SyviNia.Analyzer.Display
{
	[Obsolete("Unused class", true)]
	public class AliasGroupDialog : OkCancelDialog
	{
		private System.Windows.Forms.Label aliasNameLabel;
		private System.Windows.Forms.Label aliasDescriptionLabel;
		private System.Windows.Forms.TextBox aliasDescription;
		private System.Windows.Forms.TextBox aliasName;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Localizer localizer;

		public AliasGroupDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Both calls act on controls that InitializeComponent has just created, so they must
			// run after it.
			ColorApplicator.Apply(this);
			Analyzer.Localize(this);
			
			//load the custom localized strings
			this.localizer = Analyzer.GetLocalizer("AliasGroupDialog");	
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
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
		private void InitializeComponent()
		{
			this.aliasNameLabel = new System.Windows.Forms.Label();
			this.aliasDescriptionLabel = new System.Windows.Forms.Label();
			this.aliasDescription = new System.Windows.Forms.TextBox();
			this.aliasName = new System.Windows.Forms.TextBox();
			this.clientPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Name = "buttonOk";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Name = "buttonCancel";
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 166);
			this.lowerPanel.Name = "lowerPanel";
			this.lowerPanel.Size = new System.Drawing.Size(418, 40);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.aliasNameLabel);
			this.clientPanel.Controls.Add(this.aliasDescriptionLabel);
			this.clientPanel.Controls.Add(this.aliasDescription);
			this.clientPanel.Controls.Add(this.aliasName);
			this.clientPanel.Name = "clientPanel";
			this.clientPanel.Size = new System.Drawing.Size(418, 166);
			// 
			// aliasNameLabel
			// 
			this.aliasNameLabel.Location = new System.Drawing.Point(16, 16);
			this.aliasNameLabel.Name = "aliasNameLabel";
			this.aliasNameLabel.Size = new System.Drawing.Size(64, 23);
			this.aliasNameLabel.TabIndex = 4;
			this.aliasNameLabel.Text = "Name";
			this.aliasNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// aliasDescriptionLabel
			// 
			this.aliasDescriptionLabel.Location = new System.Drawing.Point(16, 40);
			this.aliasDescriptionLabel.Name = "aliasDescriptionLabel";
			this.aliasDescriptionLabel.Size = new System.Drawing.Size(64, 23);
			this.aliasDescriptionLabel.TabIndex = 5;
			this.aliasDescriptionLabel.Text = "Description";
			this.aliasDescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// aliasDescription
			// 
			this.aliasDescription.Location = new System.Drawing.Point(88, 40);
			this.aliasDescription.Multiline = true;
			this.aliasDescription.Name = "aliasDescription";
			this.aliasDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.aliasDescription.Size = new System.Drawing.Size(312, 120);
			this.aliasDescription.TabIndex = 7;
			this.aliasDescription.Text = "aliasDescription";
			// 
			// aliasName
			// 
			this.aliasName.Location = new System.Drawing.Point(88, 16);
			this.aliasName.Name = "aliasName";
			this.aliasName.Size = new System.Drawing.Size(312, 21);
			this.aliasName.TabIndex = 6;
			this.aliasName.Text = "aliasName";
			// 
			// AliasGroupDialog
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(418, 206);
			this.Name = "AliasGroupDialog";
			this.Text = "Alias";
			this.clientPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties

		/// <summary>
		/// No trimming or validation is applied: the getter returns the text exactly as typed.
		/// </summary>
		public string AliasName
		{
			get
			{
				return this.aliasName.Text;
			}
			set
			{
				this.aliasName.Text = value;
			}
		}
		public string AliasDescription
		{
			get
			{
				return this.aliasDescription.Text;
			}
			set
			{
				this.aliasDescription.Text = value;
			}
		}

		#endregion
	}
}
