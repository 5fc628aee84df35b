/*
 * Abstract processor base. Subclasses supply ProcessTemplateNode, the per-node callback used
 * during a template tree walk.
 */
using System;

using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Common.Queries;

namespace SyviNia.Reports
{
	[Serializable]
	public abstract class ReportTemplateProcessor : TemplateProcessor
	{
		protected abstract bool ProcessTemplateNode(TreeNode node);

		public ReportTemplateProcessor() {}
	}
}
