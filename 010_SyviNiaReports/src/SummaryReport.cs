using System;
using System.Data;
using System.Collections;

using SyviNia.Common;
using SyviNia.Common.Queries;

// Library namespace already has a CollectionBase
using SyviNiaLibrary = SyviNia.Library;

namespace SyviNia.Reports
{
	// Depth first ordering, where parent nodes precede children as you move through the array
	public class SummaryReportMergedNodeElement : ResultNodeElement
	{
		public MergedDataTable DataTable			// Downcast for convenience
		{
			get { return (MergedDataTable)dataTable; }
		}
		
		public SummaryReportMergedNodeElement(MergedDataTable dataTable) : base(dataTable) {}
	}

	/// <summary>
	/// A merged element that also records, for each merged key, which source rows contributed to
	/// it. Child levels use this to drill down.
	/// </summary>
	public class SummaryReportDrilldownNodeElement : SummaryReportMergedNodeElement
	{
		/*	MatchItemsTable is a hash of FieldValues objects to MatchItems objects
		 *  first level key: FieldValues KeyToMergedRow - the merged table keys, i.e. FieldValues object},
		 *	second level key: FieldValues KeyToRNH - the hash key to AN ResultNodeHash table
		 *	second level value: MatchItem which contains AN Guid, MKey used to access ANRNH table, and AN key which can be used as an index into the AN table
		 */
		private Hashtable			matchItemsTable;

		// For conveneince
		public Hashtable				 MatchItemsTable
		{
			get	{ return matchItemsTable;	}
		}

		public SummaryReportDrilldownNodeElement(MergedDataTable dataTable): base (dataTable)
		{
			matchItemsTable = new Hashtable();
		}
	}

	/// <summary>
	/// A report node holding one or more result elements. Leaf nodes without a merge definition
	/// collect the source elements unchanged.
	/// </summary>
	public class SummaryReportNode : ResultNode
	{
		public SummaryReportNode(ResultNodeElements elements) : base(elements)
		{
		}

		protected SummaryReportNode(ResultNodeElement element) : base(element)
		{
		}

		public int AddElement(ResultNodeElement element)
		{
			return elements.Add(element);
		}
	}

    public class SummaryReportMergedNode : SummaryReportNode
    {
        public SummaryReportMergedNodeElement Element
        {
            // Merged nodes always hold exactly one element, the one passed in the constructor.
            get { return (SummaryReportMergedNodeElement)Elements[0]; }
        }

        public SummaryReportMergedNode(SummaryReportMergedNodeElement element) : base(element)
        {
        }
    }

    public class SummaryReportDrilldownNode : SummaryReportMergedNode
    {
        public SummaryReportDrilldownNode(SummaryReportMergedNodeElement element) : base(element)
        {
        }
    }

	/// <summary>
	/// Maps result keys to report nodes for one template node. Plain Hashtable equality applies
	/// here, not KeyComparer.
	/// </summary>
	public class SummaryReportNodeHashedCollection
	{
		private Hashtable table;
		
		public Hashtable Table
		{
			get	{ return table;	}
		}

		public SummaryReportNodeHashedCollection()
		{
			table = new Hashtable();
		}

		public void Add(FieldValues keyElements, SummaryReportNode node)
		{
			// This throws on a duplicate result key.
			table.Add(keyElements, node);
		}
	}

	public class SummaryReport : ScheduledTemplateOutput
	{
		// This one doesn't need to be persistent. If it were ever to be subclassed for file persistence, 
		// this hashtable would need to be saved as an index for loading back the SummaryReport.
		private Hashtable table; // [key:ATN | value:SummaryReportNodeHashedCollection] - A collection of rows for each associated template node
		
		public Hashtable Table
		{
			get	{ return table; }
		}

		/// <summary>
		/// Constructs a new summary report and binds it to the specified template
		/// </summary>
		/// <param name="templateID"></param>
		public SummaryReport(TemplateID templateID, DateTime scheduledTime) : base(templateID, scheduledTime)
		{
			table = new Hashtable();
		}
	}

	/// <summary>
	/// Holds a collection of summary reports.
	/// </summary>
	public class SummaryReports : CollectionBase
	{
		public SummaryReport this[int index]
		{
			get { return (SummaryReport)List[index]; }
		}

		public int Add(SummaryReport report)
		{
			return List.Add(report);
		}
	}

	public class SummaryReportProcessor : ReportTemplateProcessor
	{
		SummaryReport				report;

		public SummaryReport		Report
		{
			get { return report; }
		}

		public SummaryReportProcessor()
		{
			report					= null;
		}

		/// <summary>
		/// Builds a new report and visits template nodes depth first, so a parent's entry in
		/// report.Table exists before its children look it up.
		/// </summary>
		override public void Run(TemplateSchedule schedule)
		{
			base.Run(schedule);

			// Construct the report
			report					= new SummaryReport(schedule.TemplateID, schedule.GetNextExecutionTime());

			// Process each template node, parents before children
			GlobalObject.GetSummaryReportTemplate(schedule.TemplateID).Root.DepthFirst(new SyviNiaLibrary.TreeNodeCallback(ProcessTemplateNode));
		}

        protected override bool ProcessTemplateNode(SyviNiaLibrary.TreeNode node)
		{
            bool doNext = true;
            int parentTraceCount;

			SummaryReportTemplateTreeNode srtn	= (SummaryReportTemplateTreeNode)node;
			SummaryReportTemplateTreeNode parent = (SummaryReportTemplateTreeNode)node.Parent;				// Parent SRTN for resultNodeHashes
			Analyses inputs						= ((SummaryReportSchedule)schedule).Inputs;				// By reference, but we don't modify the original
			SummaryReportNodeHashedCollection resultSRNH = new SummaryReportNodeHashedCollection();		// [key Fkeys | value SRN]
			// Depth from the root. 0 is the root, which is skipped. 1 means merging directly from
			// the analyses. Deeper nodes use the parent's drilldown.
			parentTraceCount			=	srtn.GetParentTrace().Count;	// Usees number of parents as a proxy for node context

			// Don't process AT roots
			if(parentTraceCount != 0)
			{
				// If one parent, past the ATN root, go with a "special" case
				if(parentTraceCount == 1)
				{
					MergeInputs mergeInputs = new MergeInputs();

                    string r = "special_case";

                    // A fixed one-field sentinel key marks top-level results. Deeper levels
                    // compare against an equal sentinel to avoid prefixing it onto their keys.
                    FieldValues baseKeyValues = new FieldValues(new object[] { r });
                    FieldValues baseResultKey = new FieldValues(new object[] { baseKeyValues });

					// reference each AN via each SRTN
					foreach(MergeInputTemplateElement inputElement in srtn.InputElements)
					{
                        Analysis anAnalysis = inputs.GetAnalysisForThisAT(inputElement.SourceTemplate);
						MergeInput mergeInput = new MergeInput(inputElement, anAnalysis, baseResultKey);
						mergeInputs.Add(mergeInput);
					}

					// merge the ANSs into the final summary report hashtable (table of ANs) that corresponds to the processed SRTN
					MergeANs(srtn, mergeInputs, resultSRNH, baseResultKey);
					// Hashtable.Add throws if the same template node is processed twice.
					report.Table.Add(srtn, resultSRNH);
				}

				// With two or more parents, we use an rather complicated case based on keynodes
				else
				{
                    string r = "special_case";

                    FieldValues baseKeyValues = new FieldValues(new object[] { r });
                    FieldValues baseResultKey = new FieldValues(new object[] { baseKeyValues });

					// Cycle through each drilldown node of the parent
					foreach(DictionaryEntry tableEntry in ((SummaryReportNodeHashedCollection)report.Table[parent]).Table)
					{
						// for each unique instance set init stuff
						FieldValues key = (FieldValues)tableEntry.Key;
						// This cast requires every parent entry to be a drilldown node. Parents
						// are non-leaves, so MergeANs stored drilldowns for them.
						SummaryReportDrilldownNode anDrilldown = (SummaryReportDrilldownNode)tableEntry.Value;

						// run through each row in the drilldown and get the match data to retrieve the contributing rows
						foreach(DataRow inputRow in ((SummaryReportDrilldownNodeElement)anDrilldown.Element).DataTable.Rows)
						{
							// Cycle through each row in the SRN
							FieldValues  mergedKeyElements = MergedDataTable.KeyFieldValues(inputRow, parent.MergeDef.KeyFieldCount);

							// One thing you notice about this is the way the matched data is looked up in the ResultNodeHash, where we get a lot of repeated lookups.
							// If we are looking for effeciency gains, this would be one place to look!
							MatchItems matchItems = (MatchItems)((SummaryReportDrilldownNodeElement)anDrilldown.Element).MatchItemsTable[mergedKeyElements];

							// Cycle through each match item of source data
							MergeInputs mergeInputs = new MergeInputs();
							foreach(MatchItem matchItem in matchItems)
							{
								Analysis anAnalysis = GlobalObject.GetAnalysis(matchItem.AnalysisID);
								AnalysisTemplate anTemplate = GlobalObject.GetAnalysisTemplate(anAnalysis.TemplateID);
								FieldValues kValues = matchItem.KeysToAN;
								FieldValues rowContribution;
                                // At the first drilldown level the row key stands alone. Deeper
                                // down it is appended to the key path that leads to the source
                                // analysis node.
                                if (kValues.Equals(baseResultKey))
                                {
                                    rowContribution = new FieldValues(new object[] { matchItem.RowKeyCausingMatch });
                                }
                                else
                                {
                                    rowContribution = kValues.GetCopyOfValuesAppended(matchItem.RowKeyCausingMatch);
                                }

								MergeInput mergeInput = new MergeInput(srtn.InputElements.GetMITEForThisAT(anTemplate), anAnalysis, rowContribution);
						
								// for each of the series of input ANs do a merge
								mergeInputs.Add(mergeInput);
							}

                            FieldValues resultKey;
                            // The result key is the parent's key path plus this merged row's keys.
                            // For example, the parent key (a) and row key (b) give (a, b). Under
                            // the sentinel, it gives just (b).
                            if (key.Equals(baseResultKey))
                            {
                                resultKey = new FieldValues(new object[] { mergedKeyElements });
                            }
                            else
                            {
                                resultKey = key.GetCopyOfValuesAppended(mergedKeyElements);
                            }

							MergeANs(srtn, mergeInputs, resultSRNH, resultKey);
						} // quantity (row) foreach
					}
					report.Table.Add(srtn, resultSRNH);
				}
			}
			return doNext;
		}

		private void MergeANs(SummaryReportTemplateTreeNode templateNode, MergeInputs mergeInputs, SummaryReportNodeHashedCollection resultSRNH, FieldValues resultKey)
		{
			// Merge all leaf node ANs into a the SRNH here
			if(templateNode.IsLeaf())
			{
				SummaryReportNode srn;
				// A leaf without a merge definition copies the matching source analysis elements
				// as is, one per input.
				if(templateNode.MergeDef == null)
				{
					srn = new SummaryReportNode(new ResultNodeElements());

					foreach(MergeInput mergeInput in mergeInputs)
					{
						Analysis	  sourceAnalysis	= mergeInput.SourceAnalysis;
						AnalysisTemplateTreeNode sourceATN	= mergeInput.TemplateElement.SourceATN;
						AnalysisNode resultAnalysisNode = (AnalysisNode) ((ResultNodeHash)sourceAnalysis.Table[sourceATN]).Table[mergeInput.KeyToAN];
						srn.Elements.Add(resultAnalysisNode.Element);
					}
				}
				else
				{
					// LEAF and MATCH NODES
					srn			 = MergeForSRN(mergeInputs, templateNode);
				}
				resultSRNH.Add(resultKey, srn);
			}
			// Otherwise a parent node, merged into a drilldown node
			else
			{
				// Non-leaf nodes always get a drilldown node, because MergeForSRN picks the type
				// from IsLeaf.
				SummaryReportDrilldownNode anDrilldown	 = (SummaryReportDrilldownNode)MergeForSRN(mergeInputs, templateNode);
				resultSRNH.Add(resultKey, anDrilldown);
			}
		}

		/// <summary>
		/// Core merger fucntion for one or more result nodes and their corresponding golobal analysis nodes.
		/// </summary>
		/// <param name="mergeInputs"></param>
		/// <param name="sourceSRTN"></param>
		/// <returns></returns>
		public static SummaryReportMergedNode MergeForSRN(MergeInputs mergeInputs, SummaryReportTemplateTreeNode sourceSRTN)
		{
			SummaryReportMergedNode  srn;
			SummaryReportNodeType	nodeType		= sourceSRTN.IsLeaf() ? SummaryReportNodeType.Detail : SummaryReportNodeType.Drilldown;

			// Main summary merge objects
			MergedDataTable			mdt				 = new MergedDataTable();
			MergeProcessor			processor;

			// Setup merging data tables
			foreach(MergeColumn mc in sourceSRTN.MergeDef.Columns)
				mdt.Columns.Add(mc.Name, mc.DataType);

			// Add the new SRN to our hashed list
			if(nodeType == SummaryReportNodeType.Detail)
			{
				srn	  = new SummaryReportMergedNode (new SummaryReportMergedNodeElement (mdt));
			}
			else	// Drilldown node
			{
				srn	  = new SummaryReportDrilldownNode (new SummaryReportDrilldownNodeElement (mdt));
			}

			// A new processor
			processor = new MergeProcessor(sourceSRTN, srn);

			// Add the main data table to the one-to-many analysis node references (inputs)
			foreach(MergeInput input in mergeInputs)
				processor.ProcessInputTable(input);

			return srn;
		}
	}
}
