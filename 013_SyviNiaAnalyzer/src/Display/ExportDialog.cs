/*
 * Collects an export name and one or more report formats; the formats come from an embedded
 * DocumentFormatFrame.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Analyzer;
using SyviNia.Analyzer.Classes;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Common.Display;

namespace SyviNia.Analyzer.Display
{
	public class ExportDialog : OkCancelDialog
	{
		public ExportDialog()
		{
			InitializeComponent();
		}

		public string ExportName
		{
			get { return nameBox.Text; }
			set { nameBox.Text = value; }
		}

		/// <summary>
		/// Read fresh from the frame's check boxes on every access.
		/// </summary>
		public ReportFormat Format
		{
			get
			{
				return formatFrame.SelectedReportFormats;
			}
		}

		/// <summary>
		/// Fails when no format box is checked; the export name is not checked here.
		/// </summary>
		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);

			if (Format == ReportFormat.None)
				e.Append("You must select at least one document format");
		}

		/// <summary>
		/// The frame is given None, so the dialog opens with no format selected and cannot pass
		/// validation until one is checked.
		/// </summary>
		private void InitializeComponent()
		{
			this.formatFrame = new DocumentFormatFrame();
			this.label1 = new System.Windows.Forms.Label();
			this.nameBox = new System.Windows.Forms.TextBox();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 217);
			this.lowerPanel.Size = new System.Drawing.Size(342, 40);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.nameBox);
			this.clientPanel.Controls.Add(this.label1);
			this.clientPanel.Controls.Add(this.formatFrame);
			this.clientPanel.Size = new System.Drawing.Size(342, 217);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(166, 0);
			// 
			// formatFrame
			// 
			this.formatFrame.AutoSize = true;
			this.formatFrame.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.formatFrame.BackColor = System.Drawing.SystemColors.Control;
			this.formatFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.formatFrame.Location = new System.Drawing.Point(16, 64);
			this.formatFrame.Name = "formatFrame";
			this.formatFrame.SelectedReportFormats = SyviNia.Analyzer.Classes.Tasks.ReportFormat.None;
			this.formatFrame.Size = new System.Drawing.Size(235, 149);
			this.formatFrame.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(68, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Export name";
			// 
			// nameBox
			// 
			this.nameBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.nameBox.Location = new System.Drawing.Point(16, 32);
			this.nameBox.Name = "nameBox";
			this.nameBox.Size = new System.Drawing.Size(316, 20);
			this.nameBox.TabIndex = 0;
			// 
			// ExportDialog
			// 
			this.ClientSize = new System.Drawing.Size(342, 257);
			this.Name = "ExportDialog";
			this.Text = "Export";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Fields


		private IContainer components;
		private DocumentFormatFrame formatFrame;
		private Label label1;
		private TextBox nameBox;

		#endregion
	}
}
