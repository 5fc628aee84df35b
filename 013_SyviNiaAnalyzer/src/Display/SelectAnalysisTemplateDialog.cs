/*
 * Fills the shared template tree with two groups, comparison reports and then analysis reports,
 * giving each template an icon picked from its schema. While filling, it remembers the node whose
 * ID is in the same family as the preset Template, so the dialog reopens on it. The base class
 * does the expanding, validation and commit.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using SyviNia.Common.Display;
using SyviNia.Analyzer;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Analyzer.Resources;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Summary description for SelectAnalysisTemplateDialog.
	/// </summary>
	public class SelectAnalysisTemplateDialog : SelectTemplateDialog
	{
		#region Constructors

		public SelectAnalysisTemplateDialog() : base()
		{
		}

		#endregion  



		#region Event Handlers

		protected override void Restore ()
		{
			TreeViewNode selection = null ;
			TreeViewNode reports ;

			reports = templateTree.Nodes.Add (Strings.Localizer ["SelectTemplateDialog.ComparisonReports"], Analyzer.SummaryIcons["ReportComparison"]);
			foreach (SyviNia.Reports.ComparisonReportTemplate template in Analyzer.ComparisonReportTemplates)
			{
				TreeViewNode node = reports.Add (template.ID.DisplayName, Analyzer.SummaryIcons[SyviNia.Loader.Info.GetSchemaImage(template.Schema)], template);
				// When several templates match, the last one added wins, since selection is simply
				// overwritten.
				if (Template != null && Template.MatchesFamily (template.ID)) selection = node ;
			}
			reports.Sort ();

			reports = templateTree.Nodes.Add (Strings.Localizer ["SelectTemplateDialog.AnalysisReports"], Analyzer.SummaryIcons["ReportAnalysis"]);
			foreach (SyviNia.Reports.AnalysisTemplate template in Analyzer.AnalysisTemplates)
			{
				TreeViewNode node = reports.Add (template.ID.DisplayName, Analyzer.SummaryIcons[SyviNia.Loader.Info.GetSchemaImage(template.Schema)], template);
				if (Template != null && Template.MatchesFamily (template.ID)) selection = node ;
			}
			reports.Sort ();

			// Base Restore expands the tree. The selection is set only once the nodes exist, and
			// it stays null when nothing matched.
			base.Restore ();
			templateTree.SelectedNode = selection ;
		}
		#endregion  
	}
}
