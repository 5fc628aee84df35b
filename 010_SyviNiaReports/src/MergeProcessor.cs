/*
 * Merges the rows of one input table into a result node's data table, grouping rows by merge key.
 * For each input row it builds a key from the first KeyFieldCount merge columns, records where the
 * row came from when the result is a drilldown node, then finds or creates the output row for that
 * key. It then folds each remaining column into that row using the column's aggregate. MergeForSRN
 * calls ProcessInputTable once per input on the same processor, so rows from every input
 * accumulate into the single table owned by resultNode.
 */
using System;
using System.Data;

using SyviNia.Library;
using SyviNia.Common.Queries;

namespace SyviNia.Reports
{
	public class MergeProcessor
	{
		private SummaryReportTemplateTreeNode templateNode;
		private SummaryReportMergedNode resultNode;

		public SummaryReportTemplateTreeNode TemplateNode
		{
			get { return templateNode; }
		}

		public SummaryReportMergedNode ResultNode
		{
			get { return resultNode; }
		}

		public MergeProcessor(SummaryReportTemplateTreeNode templateNode, SummaryReportMergedNode resultNode)
		{
			this.templateNode = templateNode;
			this.resultNode = resultNode;
		}

		public void ProcessInputTable(MergeInput mergeInput)
		{
			QueryDataTable table = mergeInput.DataTable;
			// Key fields are the first keyFieldCount entries of MergeDef.Columns. ColumnsToMerge
			// is indexed in step with MergeDef.Columns, so index i names the input column for
			// merge column i.
			int keyFieldCount = templateNode.MergeDef.KeyFieldCount;
			int colCount = templateNode.MergeDef.Columns.Count;

			foreach(DataRow drIn in table.Rows)
			{
				// Compute merge key for row
				object[] keyValues = new object[keyFieldCount];
				// keyRowValues holds the raw input values and goes into the MatchItem. keyValues
				// holds the resolved values, which form the output row key and the MatchItemsTable
				// key.
				object[] keyRowValues = new object[keyFieldCount];
				// iKField is declared outside the loop so that it ends at keyFieldCount, which is
				// where the aggregate loop below starts: the first non-key column.
				int iKField = 0;
				for(; iKField<keyFieldCount; iKField++)
				{
					object val = drIn[mergeInput.TemplateElement.ColumnsToMerge[iKField]];
					keyRowValues[iKField] = val;
					keyValues[iKField] = templateNode.MergeDef.Columns[iKField].ResolveKeyValue(val);
				}
				FieldValues keyElements = new FieldValues(keyValues);
				FieldValues keyRowValuesElements = new FieldValues(keyRowValues);
				
				// Populate the DrillDown ResultNode elements if applicable
				if(resultNode.GetType() == typeof(SummaryReportDrilldownNode))
				{
					SummaryReportDrilldownNode thisResultNode = (SummaryReportDrilldownNode)resultNode;
					SummaryReportDrilldownNodeElement drilldownElement = (SummaryReportDrilldownNodeElement)thisResultNode.Element;
					MatchItem matchItem = new MatchItem(mergeInput.SourceAnalysis.ID, mergeInput.KeyToRNH, mergeInput.KeyToAN, keyRowValuesElements);
					// The Hashtable indexer returns null for a missing key, and the lookup depends
					// on FieldValues equality and hashing. Input rows that resolve to the same key
					// share one MatchItems list.
					MatchItems matchItems = (MatchItems)drilldownElement.MatchItemsTable[keyElements];
					if(matchItems == null)
					{
						matchItems = new MatchItems();
						drilldownElement.MatchItemsTable.Add(keyElements, matchItems);
					}
					matchItems.Add(matchItem);
				}

				// check for output QueryDataRow with key, create one if it doesn't exist
				QueryDataRow drOut = QueryDataRow.Find(resultNode.Element.DataTable, keyValues);
				bool newOutputRow = false;
				DataRow newRow = null;
				
				if(drOut==null)
				{
					// newRow is kept so the row can be added to the table after its columns are
					// filled. Key columns are written first, at indexes 0 to keyFieldCount-1.
					drOut = QueryDataRow.Create(newRow = resultNode.Element.DataTable.NewRow());
					newOutputRow = true;
					for(int iKeyField=0; iKeyField<keyFieldCount; iKeyField++)
						drOut[iKeyField] = keyValues[iKeyField];
				}

				// merge the remaining (simple) columns
				string col;
				Aggregate aggregate;
				Type   dataType;

				for(;iKField<colCount; iKField++)
				{
					col = mergeInput.TemplateElement.ColumnsToMerge[iKField];
					aggregate = templateNode.MergeDef.Columns[iKField].Aggregate;
					dataType = templateNode.MergeDef.Columns[iKField].DataType;
					// When the output row is new, the input value is copied as is. Otherwise it is
					// combined with the stored value. Unboxing a DBNull cell throws
					// InvalidCastException.
					if(dataType == typeof(int))
					{
						int baseValue;
						int value = 0;

						// init value
						if(newOutputRow)
							value 	= 	(int)drIn[col];
						else
						{
							baseValue =	(int)drOut[iKField];
							value = baseValue;
							// Count adds the input value just as Sum does, so the input column
							// must already hold counts. For example, a stored 3 plus an input 2
							// gives 5.
							switch(aggregate)
							{
								case Aggregate.Sum:
									value = baseValue + (int)drIn[col];
									break;
								case Aggregate.Min:
									// For example, a stored 7 and an input 4 give 4.
									value = Math.Min((int)drIn[col], baseValue);
									break;
								case Aggregate.Max:
									value = Math.Max((int)drIn[col], baseValue);
									break;
								case Aggregate.Count:
									value = baseValue + (int)drIn[col];
									break;
							}
						}

						drOut[iKField] = value;
					}
					else if(dataType == typeof(float))
					{
					}
					else if(dataType == typeof(long))
					{
						long value;

						// init value
						if(newOutputRow)
							value 	= 	(long)drIn[col];
						else
						{
							value =	(long)drOut[iKField];
							switch(aggregate)
							{
								case Aggregate.Sum:
									value += (long)drIn[col];
									break;
								case Aggregate.Min:
									value = Math.Min((long)drIn[col], value);
									break;
								case Aggregate.Max:
									value = Math.Max((long)drIn[col], value);
									break;
								case Aggregate.Count:
									value += (long)drIn[col];
									break;
							}
						}

						drOut[iKField] = value;
					}
					else if(dataType == typeof(TimeSpan))
					{
						TimeSpan value;

						// init value
						if(newOutputRow)
							value 	= 	(TimeSpan)drIn[col];
						else
						{
							value 		= 	(TimeSpan)drOut[iKField];
							// Only Sum and Count are handled for TimeSpan. Min and Max leave the
							// stored value unchanged.
							switch(aggregate)
							{
								case Aggregate.Sum:
									value 	+= 	(TimeSpan)drIn[col];
									break;
								case Aggregate.Count:
									value += (TimeSpan)drIn[col];
									break;
							}
						}

						drOut[iKField] = value;
					}
				}

				// if this was a new output row, add it to the datatable
				if(newOutputRow)
				{
					// The row is added only at the end of this iteration, so a later input row
					// with the same key finds it and aggregates into it instead of creating a
					// duplicate.
					resultNode.Element.DataTable.Rows.Add(newRow);
				}
			}
		}
	}
}
