/*
 * Fills the shared template tree with one group of trend report templates, each with a
 * schema-based icon, and preselects the template in the same family as the preset Template. The
 * base dialog handles expanding, validation and commit.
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
	/// Summary description for SelectTrendTemplateDialog.
	/// </summary>
	public class SelectTrendTemplateDialog : SelectTemplateDialog
	{
		#region Constructors

		public SelectTrendTemplateDialog() : base()
		{
		}

		#endregion  



		#region Event Handlers

		protected override void Restore ()
		{
			TreeViewNode selection = null ;
			TreeViewNode reports ;

			reports = templateTree.Nodes.Add (Strings.Localizer ["SelectTemplateDialog.TrendReports"], Analyzer.SummaryIcons["ReportTrend"]);
			foreach (SyviNia.Reports.TrendReportTemplate template in Analyzer.TrendReportTemplates)
			{
				TreeViewNode node = reports.Add (template.ID.DisplayName, Analyzer.SummaryIcons[SyviNia.Loader.Info.GetSchemaImage(template.Schema)], template);
				// A later match overwrites an earlier one, so the last matching template is the
				// one preselected.
				if (Template != null && Template.MatchesFamily (template.ID)) selection = node ;
			}
			reports.Sort ();

			base.Restore ();
			templateTree.SelectedNode = selection ;
		}
		#endregion  
	}
}
