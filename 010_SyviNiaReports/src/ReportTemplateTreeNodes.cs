/*
 * Typed list of ReportTemplateTreeNode over CollectionBase. Add returns the new index, and the
 * indexer casts each item on read.
 */
using System;
using System.Collections;

using SyviNia.Library;

namespace SyviNia.Reports
{
	[Serializable]
	public class ReportTemplateTreeNodes : System.Collections.CollectionBase
	{
		public int Add(ReportTemplateTreeNode node)
		{
			return List.Add(node);
		}

		public ReportTemplateTreeNode this[int index]
		{
			get
			{
				return (ReportTemplateTreeNode)List[index];
			}
		}
	}
}
