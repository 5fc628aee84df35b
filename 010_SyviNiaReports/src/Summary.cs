using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;
using System;
using System.Collections;
using System.Runtime.Remoting.Messaging;

namespace SyviNia.Reports
{
	/// <summary>
	/// A set of information which specifies all the parameters needed to point a digger
	/// the right way when it comes time for it to generate a report.
	/// </summary>
	public class SummaryReportTemplate : ReportTemplate
	{
		 /// <summary>
		 /// The first template added sets the compatibility baseline that every later template is
		 /// checked against.
		 /// </summary>
		 private AnalysisTemplates sourceTemplates;

		public AnalysisTemplates SourceTemplates
		{
			get { return sourceTemplates; }
		}

		public SummaryReportTemplateTreeNode Root
		{
			get
			{
 				// Only the declared node type is checked, so a mismatch surfaces here as a generic
 				// exception instead of an invalid cast.
 				if ( Tree.NodeType == typeof(SummaryReportTemplateTreeNode) )
					return (SummaryReportTemplateTreeNode) Tree.Root;

				throw new Exception( "The tree for this SummaryReportTemplate has a root node whose type does not match that specified by its 'NodeType' property" );
			}
		}

		public SummaryReportTemplate( string displayName, Tree tree ) : base( displayName, tree )
		{
			this.sourceTemplates = new AnalysisTemplates();
		}

		public bool AddAnalysisTemplate( AnalysisTemplate template )
		{
			// Returns false without adding when the template is not SR-compatible with the first
			// one, so callers must check the result.
			bool canAdd = false;

			if ( sourceTemplates.Count == 0 )
			{
				// only the first template needs to pass the base test, all others need to be able to use
				// the output of the first template as input.
				sourceTemplates.Add( template );
				canAdd = true;
			}
			else
			{
				// Compatibility is always tested against the first template, never against the
				// most recently added one.
				canAdd = sourceTemplates[0].SRCompatible( template );

				if ( canAdd )
				{
					sourceTemplates.Add( template );
				}
			}

			return canAdd;
		}
	}

	public class SummaryReportTemplates : System.Collections.CollectionBase
	{
		public SummaryReportTemplate this[int index]
		{
			get { return (SummaryReportTemplate) base.List[index]; }
		}

		public int Add( SummaryReportTemplate template )
		{
			return base.List.Add( template );
		}
	}

	public class SummaryReportTemplateTreeNode : ReportTemplateTreeNode
	{
		private MergeInputTemplateElements inputElements;
		private MergeDefinition mergeDef;
			

		public MergeInputTemplateElements InputElements
		{ 
			get { return inputElements; }
		}
		public MergeDefinition MergeDef
		{
			get { return mergeDef; }
		}

		public SummaryReportTemplateTreeNode( SyviNia.Library.TreeNode parent, string name,
			FilterDefinition hitFilter, MergeDefinition mergeDef, MergeInputTemplateElements inputElements )
			: base( parent, name, hitFilter, uint.MaxValue )
		{
			// Splitting the incoming data will be handled automatically by the columns.
			if ( mergeDef == null && inputElements != null )
			{
				// A node with no merge definition treats inputs as pass-through, so any input that
				// asks for columns to be merged is rejected.
				bool ok = true;
				for ( int i = 0; ok && i < inputElements.Count; ++i )
				{
					if ( inputElements[i].ColumnsToMerge != null )
						ok = false;
				}

				// This check runs only when the merge definition is null and input elements are
				// supplied; a null input collection is accepted.
				if ( !ok )
					throw new ArgumentException( 
						"Attempting to create a 'detail' SRTN with a null MergeDefinition, but not all the MITEs have non-null 'ColumnsToMerge'" );
			}
	
			this.inputElements = inputElements;
			this.mergeDef = mergeDef;
		}
	}
}
