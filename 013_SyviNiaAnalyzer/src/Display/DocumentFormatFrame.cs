/*
 * Shows seven check boxes, one per report format, and converts between their checked states and a
 * combined ReportFormat flag value. The getter starts from ReportFormat.None and ORs in the flag
 * of each checked box. The setter works the other way and checks a box only when all bits of its
 * flag are present in the value. The XML box is built hidden, so users cannot toggle it, but the
 * property still reads and writes it.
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
	public class DocumentFormatFrame : Frame
	{
		public DocumentFormatFrame()
		{
			InitializeComponent();
		}

		public override string Title { get { return "Document Formats"; } }
		
		/// <summary>
		/// For example, if only the MHT and PDF boxes are checked, this returns MHT | PDF; if no
		/// box is checked, it returns None.
		/// </summary>
		public ReportFormat SelectedReportFormats
		{
			get
			{
				ReportFormat formats = ReportFormat.None;

				if (formatMhtCheck.Checked)
					formats |= ReportFormat.MHT;
				if (formatHtmlLooseCheck.Checked)
					formats |= ReportFormat.LooseHtml;
				if (formatDocCheck.Checked)
					formats |= ReportFormat.Word;
				if (formatTextCheck.Checked)
					formats |= ReportFormat.Text;
				if (formatCsvCheck.Checked)
					formats |= ReportFormat.CSV;
				if (formatPdfCheck.Checked)
					formats |= ReportFormat.PDF;
				if (formatXmlCheck.Checked)
					formats |= ReportFormat.XML;

				return formats;
			}

			// Each box is assigned, so boxes whose flag is absent are cleared; setting None
			// unchecks all of them.
			set
			{
				formatMhtCheck.Checked = (value & ReportFormat.MHT) == ReportFormat.MHT;
				formatHtmlLooseCheck.Checked = (value & ReportFormat.LooseHtml) == ReportFormat.LooseHtml;
				formatDocCheck.Checked = (value & ReportFormat.Word) == ReportFormat.Word;
				formatTextCheck.Checked = (value & ReportFormat.Text) == ReportFormat.Text;
				formatCsvCheck.Checked = (value & ReportFormat.CSV) == ReportFormat.CSV;
				formatPdfCheck.Checked = (value & ReportFormat.PDF) == ReportFormat.PDF;
				formatXmlCheck.Checked = (value & ReportFormat.XML) == ReportFormat.XML;
			}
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

		/// <summary>
		/// The boxes are spaced 24 pixels apart but are 26 pixels tall, so each one overlaps the
		/// next by 2 pixels.
		/// </summary>
		private void InitializeComponent()
		{
			this.formatXmlCheck = new System.Windows.Forms.CheckBox();
			this.formatPdfCheck = new System.Windows.Forms.CheckBox();
			this.formatCsvCheck = new System.Windows.Forms.CheckBox();
			this.formatTextCheck = new System.Windows.Forms.CheckBox();
			this.formatDocCheck = new System.Windows.Forms.CheckBox();
			this.formatHtmlLooseCheck = new System.Windows.Forms.CheckBox();
			this.formatMhtCheck = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// formatXmlCheck
			// 
			this.formatXmlCheck.Image = global::SyviNia.Analyzer.Properties.Resources.XmlDocument;
			this.formatXmlCheck.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.formatXmlCheck.Location = new System.Drawing.Point(0, 144);
			this.formatXmlCheck.Name = "formatXmlCheck";
			this.formatXmlCheck.Size = new System.Drawing.Size(232, 26);
			this.formatXmlCheck.TabIndex = 27;
			this.formatXmlCheck.Text = "Extensible Markup Language (XML)";
			this.formatXmlCheck.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.formatXmlCheck.UseVisualStyleBackColor = true;
			this.formatXmlCheck.Visible = false;
			// 
			// formatPdfCheck
			// 
			this.formatPdfCheck.Image = global::SyviNia.Analyzer.Properties.Resources.PdfDocument;
			this.formatPdfCheck.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.formatPdfCheck.Location = new System.Drawing.Point(0, 120);
			this.formatPdfCheck.Name = "formatPdfCheck";
			this.formatPdfCheck.Size = new System.Drawing.Size(232, 26);
			this.formatPdfCheck.TabIndex = 26;
			this.formatPdfCheck.Text = "Portable Document Format (PDF)";
			this.formatPdfCheck.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.formatPdfCheck.UseVisualStyleBackColor = true;
			// 
			// formatCsvCheck
			// 
			this.formatCsvCheck.Image = global::SyviNia.Analyzer.Properties.Resources.CsvDocument;
			this.formatCsvCheck.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.formatCsvCheck.Location = new System.Drawing.Point(0, 96);
			this.formatCsvCheck.Name = "formatCsvCheck";
			this.formatCsvCheck.Size = new System.Drawing.Size(232, 26);
			this.formatCsvCheck.TabIndex = 25;
			this.formatCsvCheck.Text = "Comma Separated File (CSV)";
			this.formatCsvCheck.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.formatCsvCheck.UseVisualStyleBackColor = true;
			// 
			// formatTextCheck
			// 
			this.formatTextCheck.Image = global::SyviNia.Analyzer.Properties.Resources.TextDocument;
			this.formatTextCheck.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.formatTextCheck.Location = new System.Drawing.Point(0, 72);
			this.formatTextCheck.Name = "formatTextCheck";
			this.formatTextCheck.Size = new System.Drawing.Size(232, 26);
			this.formatTextCheck.TabIndex = 24;
			this.formatTextCheck.Text = "Text Document (TXT)";
			this.formatTextCheck.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.formatTextCheck.UseVisualStyleBackColor = true;
			// 
			// formatDocCheck
			// 
			this.formatDocCheck.Image = global::SyviNia.Analyzer.Properties.Resources.WordDocument;
			this.formatDocCheck.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.formatDocCheck.Location = new System.Drawing.Point(0, 48);
			this.formatDocCheck.Name = "formatDocCheck";
			this.formatDocCheck.Size = new System.Drawing.Size(232, 26);
			this.formatDocCheck.TabIndex = 23;
			this.formatDocCheck.Text = "Microsoft® Word Document (DOC)";
			this.formatDocCheck.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.formatDocCheck.UseVisualStyleBackColor = true;
			// 
			// formatHtmlLooseCheck
			// 
			this.formatHtmlLooseCheck.Image = global::SyviNia.Analyzer.Properties.Resources.HtmlDocument;
			this.formatHtmlLooseCheck.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.formatHtmlLooseCheck.Location = new System.Drawing.Point(0, 24);
			this.formatHtmlLooseCheck.Name = "formatHtmlLooseCheck";
			this.formatHtmlLooseCheck.Size = new System.Drawing.Size(232, 26);
			this.formatHtmlLooseCheck.TabIndex = 22;
			this.formatHtmlLooseCheck.Text = "Web Document (HTML, loose files)";
			this.formatHtmlLooseCheck.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.formatHtmlLooseCheck.UseVisualStyleBackColor = true;
			// 
			// formatMhtCheck
			// 
			this.formatMhtCheck.Image = global::SyviNia.Analyzer.Properties.Resources.MhtDocument;
			this.formatMhtCheck.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.formatMhtCheck.Location = new System.Drawing.Point(0, 0);
			this.formatMhtCheck.Name = "formatMhtCheck";
			this.formatMhtCheck.Size = new System.Drawing.Size(232, 26);
			this.formatMhtCheck.TabIndex = 21;
			this.formatMhtCheck.Text = "Web Document (MHT)";
			this.formatMhtCheck.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.formatMhtCheck.UseVisualStyleBackColor = true;
			// 
			// DocumentFormatFrame
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.formatXmlCheck);
			this.Controls.Add(this.formatPdfCheck);
			this.Controls.Add(this.formatCsvCheck);
			this.Controls.Add(this.formatTextCheck);
			this.Controls.Add(this.formatDocCheck);
			this.Controls.Add(this.formatHtmlLooseCheck);
			this.Controls.Add(this.formatMhtCheck);
			this.Name = "DocumentFormatFrame";
			this.Size = new System.Drawing.Size(235, 173);
			this.ResumeLayout(false);

		}

		private IContainer components;
		private CheckBox formatXmlCheck;
		private CheckBox formatPdfCheck;
		private CheckBox formatCsvCheck;
		private CheckBox formatTextCheck;
		private CheckBox formatDocCheck;
		private CheckBox formatHtmlLooseCheck;
		private CheckBox formatMhtCheck;
	}
}
