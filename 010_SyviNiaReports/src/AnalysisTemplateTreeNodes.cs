using System;
using System.Collections;

namespace SyviNia.Reports
{
	/// <summary>
	/// A collection of analysis template tree nodes.
	/// </summary>
	[Serializable]
	public class AnalysisTemplateTreeNodes : CollectionBase
	{
		/// <summary>
		/// Adds the specified node to this collection of nodes
		/// </summary>
		public int Add(AnalysisTemplateTreeNode node)
		{
			// Returns the index at which the node was stored.
			return List.Add(node);
		}

		/// <summary>
		/// Gets a node at a specified index
		/// </summary>
		public AnalysisTemplateTreeNode this[int index]
		{
			get
			{
				// Throws InvalidCastException if an element of another type was placed in the
				// list.
				return (AnalysisTemplateTreeNode)List[index];
			}
		}
	}
}
