using System.ComponentModel;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Library;
using SyviNia.Reports;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Merges templates from a file with the existing ones
	/// </summary>
	public class MergeTemplatesDialog : MergeFromFileDialog
	{
		#region Construction/destruction

		/// <summary>
		/// Creates a new merge templates dialog
		/// </summary>
		public MergeTemplatesDialog()
		{
			InitializeComponent();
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

		#region Display

		/// <summary>
		/// Restores the form's contents
		/// </summary>
		public override void Restore()
		{
			Analyzer.Localize(this);
			base.Restore();
		}

		/// <summary>
		/// Merges templates from the loaded file to the existing ones
		/// </summary>
		public override void Merge()
		{
			// Load the templates from the file
			TemplateCollection templateCollection = (TemplateCollection)XmlSupport.Read(this.fileNameAndPath,
				typeof(TemplateCollection));
			
			// Merge the templates
			MergeTemplates(templateCollection.analysisTemplates, Analyzer.AnalysisTemplates);
			// Each template kind merges independently; a kind missing from the file is skipped by
			// the null checks in the merge methods.
			MergeTemplates(templateCollection.comparisonReportTemplates, Analyzer.ComparisonReportTemplates);
			MergeTemplates(templateCollection.trendReportTemplates, Analyzer.TrendReportTemplates);
		}

		private void MergeTemplates(Templates newTemplates, Templates existingTemplates)
		{
			// An unrecognised merge action leaves the existing templates unchanged.
			switch (this.mergeMatchAction)
			{
				case MergeMatchAction.KeepExistingDiscardNew:
					this.KeepExistingDiscardNew(newTemplates, existingTemplates);
					break;
				case MergeMatchAction.KeepExistingAddNew:
					this.KeepExistingAddNew(newTemplates, existingTemplates);
					break;
				case MergeMatchAction.ReplaceExistingWithNew:
					this.ReplaceExistingWithNew(newTemplates, existingTemplates);
					break;
			}
		}

		/// <summary>
		/// Overwrites the existing templates with the ones from the loaded file
		/// </summary>
		public override void Overwrite()
		{
			// Only kinds present in the file replace the global sets; absent kinds keep their
			// current templates rather than being cleared.
			TemplateCollection templateCollection = (TemplateCollection)XmlSupport.Read(this.fileNameAndPath, 
				typeof(TemplateCollection));
			
			if (templateCollection.analysisTemplates != null)
				GlobalObject.AnalysisTemplates = templateCollection.analysisTemplates;

			if (templateCollection.comparisonReportTemplates != null)
				GlobalObject.ComparisonReportTemplates = templateCollection.comparisonReportTemplates;

			if (templateCollection.trendReportTemplates != null)
				GlobalObject.TrendReportTemplates = templateCollection.trendReportTemplates;
		}

		/// <summary>
		/// Iterates through the specified new templates and adds those that do not exist already to the
		/// specified set of existing templates
		/// </summary>
		/// <param name="newTemplates"></param>
		/// <param name="existingTemplates"></param>
		private void KeepExistingDiscardNew(Common.Templates newTemplates, Common.Templates existingTemplates)
		{
			// The file may omit this template kind; nothing is merged then.
			if (newTemplates == null)
				return;

			foreach (Common.Template newTemplate in newTemplates)
			{
				// Matching relies on the collection's IndexOf, so whatever equality it uses
				// decides which templates count as existing; matches are left untouched.
				if (existingTemplates.IndexOf(newTemplate) == -1)
					existingTemplates.Add(newTemplate);
			}
		}

		/// <summary>
		/// Iterates through the specified new templates and adds them to the specified set of existing
		/// templates, ensuring that they have unique names
		/// </summary>
		/// <param name="newTemplates"></param>
		/// <param name="existingTemplates"></param>
		private void KeepExistingAddNew(Common.Templates newTemplates, Common.Templates existingTemplates)
		{
			if (newTemplates != null)
			{
				foreach (Common.Template newTemplate in newTemplates)
				{
					// Every new template is added, including those matching an existing one, which
					// AddAsUnique keeps distinct by name.
					TemplateUtils.AddAsUnique(newTemplate, existingTemplates);
				}
			}
		}

		private void ReplaceExistingWithNew(Templates newTemplates, Templates existingTemplates)
		{
			if (newTemplates != null)
			{
				foreach (Template newTemplate in newTemplates)
				{
					// A match is replaced in place, keeping its position; unmatched templates are
					// appended at the end.
					int diskGroupIndex = existingTemplates.IndexOf(newTemplate);
					if (diskGroupIndex == -1)
					{
						existingTemplates.Add(newTemplate);
					}
					else
					{
						existingTemplates.Replace(diskGroupIndex, newTemplate);
					}
				}
			}
		}

		#endregion

		#region Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

	}
}
