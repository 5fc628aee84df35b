/*
 * Captures an analysis's results together with its template so they can be saved and reloaded as
 * XML. The constructors resolve the template, by ID through GlobalObject if needed, and pass ID,
 * title and date range to StoredReport. They then walk the tree below the root and store each
 * node's result set under the node's ID string. A non-empty base key narrows each set to the keys
 * that match it and shortens those keys by the base key's length. Serialisation appends the
 * template and a report element of key/result pairs to the base elements.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;

namespace SyviNia.Reports
{
	/// <summary>
	/// Represents a completed analysis.
	/// </summary>
	public class StoredAnalysisReport : StoredReport
	{
		AnalysisTemplate template;
		Dictionary<string, ResultNodeHash> report;

        public StoredAnalysisReport()
        {
            // xml serialisation
        }

        public StoredAnalysisReport(XmlReader reader) : this()
        {
            Read(reader);
        }

		/// <summary>
		/// Passes an empty base key, which turns off the filtering in Store.
		/// </summary>
		public StoredAnalysisReport(string title, TemplateID id, Analysis analysis, DateTime dateMin, DateTime dateMax) 
            : this(title, id, analysis, new FieldValues(new object[0]), dateMin, dateMax)
		{
		}

        /// <summary>
		/// Initialises a new instance.
		/// </summary>
		/// <param name="title">Title of the analysis</param>
		/// <param name="template">Template to use.</param>
		/// <param name="analysis">Analysis to store.</param>
        public StoredAnalysisReport(string title, AnalysisTemplate template, Analysis analysis, DateTime dateMin, DateTime dateMax)
            : this(title, template, analysis, new FieldValues(new object[0]), dateMin, dateMax)
        {
        }

        /// <summary>
        /// The template found by ID is cast to AnalysisTemplate, so an ID for another kind of
        /// template throws InvalidCastException.
        /// </summary>
        public StoredAnalysisReport(string title, TemplateID id, Analysis analysis, FieldValues baseKey, 
            DateTime dateMin, DateTime dateMax)
            : this(title, (AnalysisTemplate)GlobalObject.GetTemplate(id), analysis, baseKey, dateMin, dateMax)
        {
        }

		/// <summary>
		/// Initialises a new instance.
		/// </summary>
		/// <param name="title">Title of the analysis</param>
		/// <param name="template">Template to use.</param>
		/// <param name="analysis">Analysis to store.</param>
        public StoredAnalysisReport(string title, AnalysisTemplate template, Analysis analysis, FieldValues baseKey, 
            DateTime dateMin, DateTime dateMax)
            : base(template.ID, title, dateMin, dateMax)
		{
			Store(template, analysis, baseKey);
		}

		/// <summary>
		/// Checks both arguments, keeps the template and starts an empty result map before walking
		/// the tree.
		/// </summary>
		private void Store(AnalysisTemplate template, Analysis analysis, FieldValues baseKey)
		{
			if (template == null)
				throw new ArgumentNullException("template");

			if (analysis == null)
				throw new ArgumentNullException("analysis");

			this.template = template;
			report = new Dictionary<string, ResultNodeHash>();
			// Walking starts from the root's children, so the root node itself never gets an
			// entry.
			Store(template.Root, analysis, baseKey);
		}

		/// <summary>
		/// Gets hold of the template.
		/// </summary>
		public AnalysisTemplate Template
		{
			get
			{
				return template;
			}
		}

		/// <summary>
		/// Gets hold of the report.
		/// </summary>
		public Dictionary<string, ResultNodeHash> Report
		{
			get
			{
				return report;
			}
		}

		/// <summary>
		/// Builds store of results.
		/// </summary>
		/// <param name="node">Node to store.</param>
		/// <param name="analysis">Analysis to store.</param>
		private void Store(AnalysisTemplateTreeNode node, Analysis analysis, FieldValues baseKey)
		{
			// sets up results

			foreach (AnalysisTemplateTreeNode child in node.Children)
			{
				// Results are looked up by tree node; a child with no entry in the analysis is
				// stored as null.
				ResultNodeHash results = (ResultNodeHash)analysis.Table[child];

                // if we have a base key, then filter this set
                if (results != null && baseKey.Values.Length > 0)
                {
                    ResultNodeHash filteredResults = new ResultNodeHash();

                    foreach (object key in results.Table.Keys)
                    {
                        // Every key in the result table must be a FieldValues, or this cast
                        // throws.
                        object[] keyValues = ((FieldValues)key).Values;

                        // if the base key matches then add the continuation, else discard
                        if (baseKey.Values.Length <= keyValues.Length &&
                            ArraySupport.KeyMatch(baseKey.Values, keyValues))
                        {
                            // if this is the key itself, retain it so the display retains the one-level structure
                            object[] newValues = new object[Math.Max(0, keyValues.Length - baseKey.Values.Length)];

                            // Example: base key (A) and a matched key (A, B, C) copy indexes 1 and
                            // 2, giving (B, C). A matched key of exactly (A) leaves no values, so
                            // it becomes a single value that is itself a FieldValues holding
                            // "special_case".
                            if (newValues.Length != 0)
                            {
                                for (int i = baseKey.Values.Length; i < keyValues.Length; i++)
                                    newValues[i - baseKey.Values.Length] = keyValues[i];
                            }
                            else
                            {
                                newValues = new object[] { new FieldValues(new object[] { "special_case" }) };
                            }

                            FieldValues newFields = new FieldValues(newValues);
                            filteredResults.Add(newFields, (ResultNode)results.Table[key]);
                        }
                    }

                    // The narrowed set replaces the original for this child only; the analysis
                    // itself is left as it was.
                    results = filteredResults;
                }

				// Assigning by indexer overwrites any earlier entry with the same ID string. The
				// recursion then goes depth-first with the same base key at every level.
				report[child.ID.ToString()] = results;
				Store(child, analysis, baseKey);
			}
		}

		#region ISyviNiaXml Members

		public override string XmlElement
		{
			get{ return "StoredAnalysisReport"; }	
		}

		/// <summary>
		/// Resets the map before the structured read, so the report elements that ReadElement
		/// handles add to an empty dictionary.
		/// </summary>
		public override void XmlPreRead()
		{
			base.XmlPreRead();

			report = new Dictionary<string, ResultNodeHash>();
		}

		public override void ReadElement(XmlReader reader)
		{
			switch (reader.Name)
			{
                case "analysisTemplate":
                    // The template is rebuilt from its own nested analysisTemplate element, not
                    // fetched by ID.
                    template = new AnalysisTemplate(reader);
					break;

				case "report":
					if (reader.IsEmptyElement)
						reader.ReadStartElement("report");
					else
					{
						reader.ReadStartElement("report");

						// Reads until the closing report tag, and skips any child other than node.
						while (reader.NodeType != XmlNodeType.EndElement)
						{
							switch (reader.Name)
							{
								case "node":
									reader.ReadStartElement("node");
									string key = null;
									ResultNodeHash resultNodeHash = null;

									while (reader.NodeType != XmlNodeType.EndElement)
									{
										switch (reader.Name)
										{
											case "key":
												key = reader.ReadElementString("key");
												break;
											case "ResultNodeHash":
												resultNodeHash = new ResultNodeHash(reader);
												break;
											default:
												reader.Skip();
												break;
										}
									}
									reader.ReadEndElement();

									// A node without a key is dropped, and one without a
									// ResultNodeHash is stored as null. A repeated key makes
									// Dictionary.Add throw ArgumentException.
									if (key != null)
										report.Add(key, resultNodeHash);

									break;
								default:
									reader.Skip();
									break;
							}
						}
						reader.ReadEndElement();
					}
					break;

                default:
                    base.ReadElement(reader);
                    break;
            }
		}

		/// <summary>
		/// Writes the base elements, then the template, then the report, each as its own element
		/// that ReadElement recognises by name.
		/// </summary>
		public override void WriteElements(XmlWriter writer)
		{
			// super
			base.WriteElements(writer);

			// my

			template.Write(writer);
			
			writer.WriteStartElement("report");

			foreach (string key in report.Keys)
			{
				ResultNodeHash results = report.ContainsKey(key) ? report[key] : null;

				writer.WriteStartElement("node");
				writer.WriteElementString("key", key);
				// A null result set writes a node with only a key, which reading turns back into a
				// null entry.
				if (results != null)
					results.Write(writer);
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		#endregion
	}
}
