/*
 * Computes an analysis tree by walking a template tree and storing, for each template node,
 * grouped query results in analysis.Table keyed by that node. Run merges the parameter and
 * execution filters into a cloned template, resets the progress counters and then takes one of two
 * paths: PolynodeProcess, which runs all children of a node in one query pass and spreads result
 * handling over Parallel.Run, or a depth-first walk with ProcessTemplateNode, which runs one pass
 * per node or per parent result. Below the top level, a child's query is limited to the key values
 * found in its ancestors' results by the "in [...]" filters built in ConstructSuperQuery or
 * ConstructHyperQuery. Those methods also put the ancestors' key columns first in the query, so
 * DivideByKey can split the single result back into one table per parent key. A parent's results
 * must be stored before its children run, because each level reads analysis.Table for the level
 * above.
 */
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Database;
using SyviNia.Library;
using SyviNia.Reports.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;

#pragma warning disable 1591

namespace SyviNia.Reports
{
    /// <summary>
    /// Performs analysis by executing a sequence of queries with superkeys.
    /// </summary>
    public class DefaultAnalysisProcessor : AnalysisProcessor
    {
        /// <summary>
        /// Count of template nodes with a non-empty parent trace that ProcessTemplateNode has
        /// finished; reset to zero in Run and shown one-based by GetAction. Only
        /// ProcessTemplateNode advances it.
        /// </summary>
        protected int nodePosition;
        /// <summary>
        /// Total shown beside nodePosition in GetAction; Run sets it to the root's SubtreeCount
        /// minus one.
        /// </summary>
        protected int nodeCount;
        /// <summary>
        /// PolynodeProcess and ProcessTemplateNode write into analysis.Table, so analysis must be
        /// set to an object before either of them runs.
        /// </summary>
        public DefaultAnalysisProcessor(TemplateSchedule schedule) : base(schedule)
        {
            analysis = null;
        }

        /// <summary>
        /// The combined filter is put into a clone of Template, and passCount, nodeCount and
        /// nodePosition are reset before any node runs, so progress reporting starts from zero on
        /// each run.
        /// </summary>
        public override void Run(TemplateSchedule schedule)
        {
            base.Run(schedule);
            // paramFilter and executionFilter are joined with And into one expression that applies
            // to the whole template.
            string expression = FunctionParser.AddFiltersStrings(paramFilter, executionFilter, JoinOperator.And);

            // The walk below uses the clone's root, which carries the merged filter.
            AnalysisTemplate template = GlobalObject.CloneAndAddFilter(Template, expression);
            // passCount counts every node except the root; see CountPasses.
            passCount = CountPasses(template.Root);
            nodeCount = template.Root.SubtreeCount - 1;
            nodePosition = 0;

            // With threading, PolynodeProcess handles all children of a node in one storage pass;
            // otherwise DepthFirst calls ProcessTemplateNode for each node, one node at a time.
            if (PerformanceSettings.UseThreading)
            {
                PolynodeProcess(template.Root);
            }
            else
            {
                template.Root.DepthFirst(ProcessTemplateNode);
            }
        }

        /// <summary>
        /// Counts the nodes in the subtree that have a parent, so the root adds nothing. Example: a
        /// root with two children, one of which has three children, gives 0 + (1 + 3) + 1 = 5.
        /// </summary>
        private long CountPasses(AnalysisTemplateTreeNode node)
        {
            long result = 0;
            if (node.Parent != null)
                result++;
            foreach (AnalysisTemplateTreeNode child in node.Children)
                result += CountPasses(child);
            return result;
        }

        /// <summary>
        /// Processes all children of parentNode together and then recurses into each child, so
        /// every level is complete in analysis.Table before the next level reads it. One
        /// QueryEngine receives one query per child, the storages are read once through a reader
        /// filtered by parentNode's own and inherited filters, and the result tables are matched
        /// back to children by index in Parallel.Run. A stopped run or a leaf returns at once, and
        /// a parent with no stored results stores nothing for its children but still recurses.
        /// </summary>
        private void PolynodeProcess(AnalysisTemplateTreeNode parentNode)
        {
            if (stopped)
                return;

            // A node without children has nothing to query; this also ends the recursion.
            if (parentNode.Children.Count == 0)
                return;
            Trace.WriteLine(string.Format("PolynodeProcess depth {0}: {1}: Begin: {2}", parentNode.Depth, parentNode.Name, parentNode.QueryDef ?? new QueryDefinition()));

            // The schedule must be an AnalysisSchedule, since the cast throws otherwise.
            Storage[] inputStorages = ((AnalysisSchedule)schedule).InputStorages;

            int depth = parentNode.Depth;
            // At depth 1 the children have no parent results, so their queries are not limited by
            // parent keys.
            if (depth == 1)
            {
                // Top level
                FieldValues specialKey = new FieldValues("special_case"); // This node has only one string value key that never occurs in keys

                // Each child query gets a null ResultKeyComponent and a filter made of its
                // ancestors' filters AND its own.
                queryEngine = new QueryEngine(Template.Schema);
                foreach (AnalysisTemplateTreeNode childNode in parentNode.Children)
                {
                    QueryDefinition queryDef = childNode.QueryDef;
                    queryDef.ResultKeyComponent = null;
                    string childFilterExpression = childNode.GetFilterExpression();
                    queryDef.Filter = FunctionParser.AddFiltersStrings(GetImplicitFilters(childNode), childFilterExpression, JoinOperator.And);
                    queryEngine.Queries.Add(queryDef);
                }

                // The reader's filter is parentNode's inherited filters AND its own, so each
                // record is read once for all children.
                reader = new MultiStorageMultiTableReader(inputStorages, Template.Schema, FunctionParser.AddFiltersStrings(GetImplicitFilters(parentNode), parentNode.GetFilterExpression(), JoinOperator.And));
                // recordCount is taken only from the first top-level reader; later passes keep
                // that value and add it to basePosition.
                if (recordCount == 0)
                {
                    recordCount = reader.Size;
                }
                // When dateRangeCalc is set it wraps the reader as its base enumeration and the
                // engine runs over it instead of the reader; the same choice is made in every pass
                // below.
                if (dateRangeCalc != null)
                {
                    dateRangeCalc.BaseEnum = reader;
                    queryEngine.Execute(dateRangeCalc);
                }
                else
                {
                    queryEngine.Execute(reader);
                }

                // The results are taken before the engine and reader are closed, and both are
                // closed before the results are handed to Parallel.Run.
                QueryDataTableCollection tables = queryEngine.GetResults();
                queryEngine.Close();
                Trace.WriteLine(string.Format("PolynodeProcess depth {0}: {1}: {2} results", parentNode.Depth, parentNode.Name, tables.Count));
                basePosition += recordCount;
                reader.Close();
                // Table index i belongs to child i, because the queries were added in child order.
                // Each child gets a hash with one entry under the special key, which marks the
                // result as not split by any parent key; the next level tests for that key.
                Parallel.Run(tables, (index, resultQDT) =>
                {
                    ResultNodeHash resultNodeHash = new ResultNodeHash();
                    AnalysisNode resultNode = new AnalysisNode(new AnalysisNodeElement(resultQDT));
                    FieldValues resultKey = new FieldValues(specialKey);
                    resultNodeHash.Add(resultKey, resultNode);
                    // analysis is locked because Parallel.Run may call this delegate on several
                    // threads at once.
                    lock (analysis)
                    {
                        analysis.Table.Add(parentNode.Children[index], resultNodeHash);
                    }
                }
                );
            }
            else
            {
                // Below the top level, the parent's stored results decide how the children are
                // queried; with no stored results the query step is skipped.
                ResultNodeHash parentATNResults = analysis.GetNodeCollection(parentNode);
                if (parentATNResults != null)
                {
                    // The special key is built the same way as at the top level so that
                    // ContainsKey can find it.
                    FieldValues specialKey = new FieldValues("special_case"); // This node has only one string value key that never occurs in keys
                    FieldValues specialResultKey = new FieldValues(specialKey);
                    // Branch A: the parent is a top-level node with one unsplit result table, so
                    // the rows of that table alone supply the key values that limit each child.
                    if (parentATNResults.Table.ContainsKey(specialResultKey))
                    {
                        Trace.WriteLine(string.Format("PolynodeProcess depth {0}: {1}: Branch A, parentATNResults count {2}", parentNode.Depth, parentNode.Name, parentATNResults.Table.Count));
                        AnalysisNode parentAN = (AnalysisNode)parentATNResults.Table[specialResultKey];
                        queryEngine = new QueryEngine(Template.Schema);
                        List<Having> havingList = new List<Having>();
                        List<QueryOrder> orderList = new List<QueryOrder>();
                        List<int[]> superKeyList = new List<int[]>();
                        queryEngine = new QueryEngine(Template.Schema);
                        for (int i = 0; i < parentNode.Children.Count; i++)
                        {
                            AnalysisTemplateTreeNode childNode = (AnalysisTemplateTreeNode)parentNode.Children[i];
                            int[] superKeyIndexes;
                            string superQueryFilter;
                            // ConstructSuperQuery adds to queryEngine a query that starts with the
                            // parent's key columns and carries an "in" filter on their values; the
                            // filter it returns, made of the child's own and inherited filters, is
                            // AND-ed into that query. superKeyIndexes holds the positions of the
                            // prepended key columns.
                            QueryDefinition superQuery = ConstructSuperQuery(childNode, parentAN, specialResultKey, queryEngine, analysis, out superQueryFilter, out superKeyIndexes);
                            if (superQuery != null)
                                superQuery.Filter = FunctionParser.AddFiltersStrings(superQuery.Filter, superQueryFilter, JoinOperator.And);
                            // Having and Order are kept per child because ConstructSuperQuery
                            // clears Having on the query; they are applied to each parent-key
                            // group after the split.
                            havingList.Add(childNode.QueryDef.Having);
                            orderList.Add(childNode.QueryDef.Order);
                            superKeyList.Add(superKeyIndexes);
                        }
                        string mainFilter = parentNode.GetFilterExpression();
                        mainFilter = FunctionParser.AddFiltersStrings(GetImplicitFilters(parentNode), mainFilter, JoinOperator.And);

                        // With no queries there is nothing to run, and the method returns here
                        // without recursing into the children.
                        if (queryEngine.Queries.Count == 0)
                            return;

                        // One read through the storages feeds the queries of all children.
                        reader = new MultiStorageMultiTableReader(inputStorages, Template.Schema, mainFilter);
                        if (dateRangeCalc != null)
                        {
                            dateRangeCalc.BaseEnum = reader;
                            queryEngine.Execute(dateRangeCalc);
                        }
                        else
                        {
                            queryEngine.Execute(reader);
                        }

                        QueryDataTableCollection tables = queryEngine.GetResults();
                        queryEngine.Close();
                        basePosition += recordCount;
                        reader.Close();
                        Trace.WriteLine(string.Format("PolynodeProcess depth {0}: {1}: Branch A, {2} results", parentNode.Depth, parentNode.Name, tables.Count));
                        // Each result table is split on its leading parent key columns, so each
                        // child ends up with one table per parent key value.
                        Parallel.Run(tables, (index, resultQDT) =>
                        {
                            AnalysisTemplateTreeNode childNode = (AnalysisTemplateTreeNode)parentNode.Children[index];
                            ResultNodeHash resultNodeHash = new ResultNodeHash();
                            // An empty index list, which ConstructSuperQuery returns when a key
                            // column has no values, leaves this child's hash empty.
                            if (superKeyList[index].Length > 0)
                            {
                                var dict = QuerySupport.DivideByKey(resultQDT, superKeyList[index]);
                                foreach (object parentKeyObj in dict.Keys)
                                {
                                    FieldValues parentKey;
                                    // A DivideByKey key may be FieldValues or a single value; a
                                    // single value is wrapped so every result key has the same
                                    // type.
                                    if (parentKeyObj is FieldValues)
                                        parentKey = (FieldValues)parentKeyObj;
                                    else
                                        parentKey = new FieldValues(parentKeyObj);
                                    QueryDataTable qdt = dict[parentKeyObj];
                                    // Having is applied per group together with the order; the
                                    // order alone is applied only when there is no Having.
                                    if (havingList[index] != null)
                                        qdt = QuerySupport.ApplyHaving(qdt, havingList[index], orderList[index]);
                                    else if (orderList[index] != null)
                                        qdt = QuerySupport.Order(qdt, orderList[index]);
                                    // Groups that Having leaves empty are dropped, so only parent
                                    // keys with rows appear in the hash.
                                    if (qdt.Rows.Count > 0)
                                    {
                                        AnalysisNode resultNode = new AnalysisNode(new AnalysisNodeElement(qdt));
                                        FieldValues resultKey = new FieldValues(parentKey);
                                        resultNodeHash.Add(resultKey, resultNode);
                                    }
                                }
                            }
                            // Locked because the delegate may run on several threads at once.
                            lock (analysis.Table)
                            {
                                analysis.Table.Add(childNode, resultNodeHash);
                            }
                        }
                        );
                        Trace.WriteLine(string.Format("PolynodeProcess depth {0}: {1}: Branch A end", parentNode.Depth, parentNode.Name));
                    }
                    else
                    {
                        // Branch B: the parent's results are already split by key, so each child
                        // must be limited by the key values of every ancestor below the root.
                        // ConstructHyperQuery builds such a query and a path that records where
                        // each ancestor's key columns sit in the result row.
                        Trace.WriteLine(string.Format("PolynodeProcess depth {0}: {1}: Branch B, parentATNResults count {2}", parentNode.Depth, parentNode.Name, parentATNResults.Table.Count));
                        List<Having> havingList = new List<Having>();
                        List<QueryOrder> orderList = new List<QueryOrder>();
                        List<HyperqueryPath> hyperPaths = new List<HyperqueryPath>();
                        queryEngine = new QueryEngine(Template.Schema);
                        for (int i = 0; i < parentNode.Children.Count; i++)
                        {
                            AnalysisTemplateTreeNode childNode = (AnalysisTemplateTreeNode)parentNode.Children[i];
                            string superQueryFilter;
                            HyperqueryPath hyperPath;
                            QueryDefinition superQuery = ConstructHyperQuery(childNode, queryEngine, analysis, out superQueryFilter, out hyperPath);
                            // hyperPaths is kept in child order so the delegate can find a child's
                            // path by table index.
                            hyperPaths.Add(hyperPath);
                            if (superQuery != null)
                                superQuery.Filter = FunctionParser.AddFiltersStrings(superQuery.Filter, superQueryFilter, JoinOperator.And);
                            havingList.Add(childNode.QueryDef.Having);
                            orderList.Add(childNode.QueryDef.Order);
                        }
                        string mainFilter = parentNode.GetFilterExpression();
                        mainFilter = FunctionParser.AddFiltersStrings(GetImplicitFilters(parentNode), mainFilter, JoinOperator.And);

                        if (queryEngine.Queries.Count == 0)
                            return;

                        reader = new MultiStorageMultiTableReader(inputStorages, Template.Schema, mainFilter);
                        if (dateRangeCalc != null)
                        {
                            dateRangeCalc.BaseEnum = reader;
                            queryEngine.Execute(dateRangeCalc);
                        }
                        else
                        {
                            queryEngine.Execute(reader);
                        }

                        QueryDataTableCollection tables = queryEngine.GetResults();
                        queryEngine.Close();
                        basePosition += recordCount;
                        reader.Close();
                        Trace.WriteLine(string.Format("PolynodeProcess depth {0}: {1}: Branch B, {2} results", parentNode.Depth, parentNode.Name, tables.Count));
                        Parallel.Run(tables, (index, resultQDT) =>
                        {
                            ResultNodeHash resultNodeHash = new ResultNodeHash();
                            Trace.WriteLine(string.Format("PolynodeProcess depth {0}: {1}: Branch B, working on node {2}", parentNode.Depth, parentNode.Name, ((AnalysisTemplateTreeNode)parentNode.Children[index]).Name));
                            HyperqueryPath hyperPath = hyperPaths[index];
                            // Build superkeys out of all keys
                            int[] superKeyIndexes = Enumerable.Range(0, hyperPath.Sum(hpn => hpn.KeyHyperIndexes.Length)).ToArray();
                            var dict = QuerySupport.DivideByKey(resultQDT, superKeyIndexes);
                            foreach (object parentKeyObj in dict.Keys)
                            {
                                // The key is cast directly here, which requires DivideByKey to
                                // return FieldValues for these multi-column keys.
                                FieldValues parentKey = (FieldValues)parentKeyObj;
                                var parentResultKeys = new List<FieldValues>();
                                // The combined key is cut back into one FieldValues per ancestor
                                // through KeyHyperIndexes. Example: path keys [a, b] then [c] sit
                                // as columns b, a, c, so the indexes [1, 0] and [2] give the parts
                                // (a, b) and (c).
                                for (int i = 0; i < hyperPath.Count; i++)
                                {
                                    var parentResultKeyValues = new object[hyperPath[i].KeyHyperIndexes.Length];
                                    for (int j = 0; j < hyperPath[i].KeyHyperIndexes.Length; j++)
                                    {
                                        parentResultKeyValues[j] = ((object[])parentKey.Values)[hyperPath[i].KeyHyperIndexes[j]];
                                    }
                                    parentResultKeys.Add(new FieldValues(parentResultKeyValues));
                                }
                                QueryDataTable qdt = dict[parentKeyObj];
                                if (havingList[index] != null)
                                    qdt = QuerySupport.ApplyHaving(qdt, havingList[index], orderList[index]);
                                else if (orderList[index] != null)
                                    qdt = QuerySupport.Order(qdt, orderList[index]);
                                // The result key is built from the array of per-ancestor keys, one
                                // part per path node, so it names the full chain of parent keys.
                                var parentResultKeyValuesNN = parentResultKeys.ToArray();
                                FieldValues resultKey = new FieldValues(parentResultKeyValuesNN);
                                // Unlike Branch A, a group is stored even when Having leaves it
                                // with no rows.
                                AnalysisNode resultNode = new AnalysisNode(new AnalysisNodeElement(qdt));
                                lock (resultNodeHash)
                                {
                                    resultNodeHash.Add(resultKey, resultNode);
                                }

                            }

                            lock (analysis.Table)
                            {
                                analysis.Table.Add(parentNode.Children[index], resultNodeHash);
                            }
                        }
                        );
                        Trace.WriteLine(string.Format("PolynodeProcess depth {0}: {1}: Branch B end", parentNode.Depth, parentNode.Name));
                    }
                }
            }

            // The stop flag is checked again after the query step so that a stopped run does not
            // go a level deeper.
            if (stopped)
                return;
            Trace.WriteLine(string.Format("PolynodeProcess depth {0}: {1}: Recursing", parentNode.Depth, parentNode.Name));
            // Children are recursed into only after all of them have stored results, because their
            // own children read those results.
            foreach (AnalysisTemplateTreeNode child in parentNode.Children)
            {
                Trace.WriteLine(string.Format("PolynodeProcess depth {0}: {1}: Recursing into {2}", parentNode.Depth, parentNode.Name, child.Name));
                PolynodeProcess(child);
            }
            Trace.WriteLine(string.Format("PolynodeProcess depth {0}: {1}: End", parentNode.Depth, parentNode.Name));
        }

        /// <summary>
        /// Callback for DepthFirst that computes the results of a single template node and stores
        /// them in analysis.Table; it returns false once stopped and true otherwise. A top-level
        /// node runs one query. A deeper node is limited by its parent's results: either by the
        /// parent's single unsplit table, or by each keyed parent result in turn, with one storage
        /// pass for each of them.
        /// </summary>
        protected bool ProcessTemplateNode(TreeNode node)
        {
            if (stopped)
                return false;
            bool result = true;

            AnalysisTemplateTreeNode templateATN = (AnalysisTemplateTreeNode)node;
            AnalysisTemplateTreeNode parentTemplateATN = (AnalysisTemplateTreeNode)node.Parent;
            Storage[] inputStorages = ((AnalysisSchedule)schedule).InputStorages;

            ResultNodeHash currentResultHash = new ResultNodeHash();

            // The length of the parent trace selects the case: zero does nothing and still returns
            // true, one is the top level, and more uses the parent's stored results.
            TreeNodes parentTrace = templateATN.GetParentTrace();
            int ancestors = parentTrace.Count;
            if (ancestors != 0)
            {
                if (ancestors == 1)
                {
                    // Top level
                    QueryDefinition queryDef = templateATN.QueryDef;
                    // A top-level query has no key component, and its filter is the node's own
                    // filter AND its ancestors' filters; the reader uses that same filter.
                    queryDef.ResultKeyComponent = null;
                    FieldValues specialKey = new FieldValues("special_case"); // This node has only one string value key that never occurs in keys

                    queryEngine = new QueryEngine(queryDef.Schema);
                    string filter = templateATN.GetFilterExpression();
                    queryDef.Filter = FunctionParser.AddFiltersStrings(GetImplicitFilters(templateATN), filter, JoinOperator.And);
                    queryEngine.Queries.Add(queryDef);
                    reader = new MultiStorageMultiTableReader(inputStorages, queryDef.Schema, queryDef.Filter);
                    if (dateRangeCalc != null)
                    {
                        dateRangeCalc.BaseEnum = reader;
                        queryEngine.Execute(dateRangeCalc);
                    }
                    else
                    {
                        queryEngine.Execute(reader);
                    }
                    QueryDataTableCollection tables = queryEngine.GetResults();
                    queryEngine.Close();
                    reader.Close();
                    // Only the first result table is used, since the engine holds a single query.
                    AnalysisNode resultNode = new AnalysisNode(new AnalysisNodeElement(tables[0]));
                    FieldValues resultKey = new FieldValues(specialKey);
                    currentResultHash.Add(resultKey, resultNode);
                    // Stored under the special key, which tells this node's children that the
                    // result is not split by key.
                    analysis.Table.Add(templateATN, currentResultHash);
                }
                else
                {
                    // If the parent has no stored results, nothing is stored for this node, yet
                    // the node is still counted in nodePosition.
                    ResultNodeHash parentATNResults = analysis.GetNodeCollection(parentTemplateATN);
                    if (parentATNResults != null)
                    {
                        var specialKey = new FieldValues("special_case"); // This node has only one string value key that never occurs in keys
                        var specialResultKey = new FieldValues(specialKey);
                        if (parentATNResults.Table.ContainsKey(specialResultKey))
                        {
                            // The parent is top level, so its single table supplies the key values
                            // for one super query.
                            AnalysisNode parentAN = (AnalysisNode)parentATNResults.Table[specialResultKey];
                            queryEngine = new QueryEngine(templateATN.QueryDef.Schema);
                            int[] superKeyIndexes;
                            string filter;
                            ConstructSuperQuery(templateATN, parentAN, specialResultKey, queryEngine, analysis, out filter, out superKeyIndexes);
                            // ConstructSuperQuery returns before adding a query when a key column
                            // has no values; the node then ends here without storing a result or
                            // advancing nodePosition.
                            if (filter == null && queryEngine.Queries.Count == 0)
                            { 
                                return true;
                            }
                            Having having = templateATN.QueryDef.Having;
                            QueryOrder order = templateATN.QueryDef.Order;
                            // The reader is filtered by the node's own and inherited filters,
                            // while the query itself carries the "in" filter on the parent key
                            // values.
                            reader = new MultiStorageMultiTableReader(inputStorages, templateATN.QueryDef.Schema, filter);
                            if (dateRangeCalc != null)
                            {
                                dateRangeCalc.BaseEnum = reader;
                                queryEngine.Execute(dateRangeCalc);
                            }
                            else
                            {
                                queryEngine.Execute(reader);
                            }
                            QueryDataTableCollection tables = queryEngine.GetResults();
                            queryEngine.Close();
                            reader.Close();
                            // DivideByKey
                            var dict = QuerySupport.DivideByKey(tables[0], superKeyIndexes);
                            foreach (object parentKeyObj in dict.Keys)
                            {
                                FieldValues parentKey;
                                if (parentKeyObj is FieldValues)
                                    parentKey = (FieldValues)parentKeyObj;
                                else
                                    parentKey = new FieldValues(parentKeyObj);
                                QueryDataTable qdt = dict[parentKeyObj];
                                // Having is applied per group together with the order; without
                                // Having, no order is applied on this path.
                                if (having != null)
                                    qdt = QuerySupport.ApplyHaving(qdt, having, order);
                                AnalysisNode resultNode = new AnalysisNode(new AnalysisNodeElement(qdt));
                                FieldValues resultKey = new FieldValues(parentKey);
                                currentResultHash.Add(resultKey, resultNode);
                            }
                            analysis.Table.Add(templateATN, currentResultHash);
                        }
                        else
                        {
                            // The parent results are already split by key, so each parent result
                            // gets its own engine, super query and storage pass.
                            foreach (DictionaryEntry entry in parentATNResults.Table)
                            {
                                FieldValues parentResultKey = (FieldValues)entry.Key;
                                AnalysisNode parentAN = (AnalysisNode)entry.Value;
                                queryEngine = new QueryEngine(templateATN.QueryDef.Schema);
                                int[] superKeyIndexes;
                                string filter;
                                ConstructSuperQuery(templateATN, parentAN, parentResultKey, queryEngine, analysis, out filter, out superKeyIndexes);
                                // A parent result that yields no filter or no query is skipped,
                                // and no entry is made for it.
                                if (filter == null || queryEngine.Queries.Count == 0)
                                {
                                    continue;
                                }
                                Having having = templateATN.QueryDef.Having;
                                QueryOrder order = templateATN.QueryDef.Order;
                                reader = new MultiStorageMultiTableReader(inputStorages, templateATN.QueryDef.Schema, filter);
                                if (dateRangeCalc != null)
                                {
                                    dateRangeCalc.BaseEnum = reader;
                                    queryEngine.Execute(dateRangeCalc);
                                }
                                else
                                {
                                    queryEngine.Execute(reader);
                                }
                                QueryDataTableCollection tables = queryEngine.GetResults();
                                queryEngine.Close();
                                reader.Close();
                                // DivideByKey
                                var dict = QuerySupport.DivideByKey(tables[0], superKeyIndexes);
                                foreach (object parentKeyObj in dict.Keys)
                                {
                                    FieldValues parentKey;
                                    if (parentKeyObj is FieldValues)
                                        parentKey = (FieldValues)parentKeyObj;
                                    else
                                        parentKey = new FieldValues(parentKeyObj);
                                    QueryDataTable qdt = dict[parentKeyObj];
                                    if (having != null)
                                        qdt = QuerySupport.ApplyHaving(qdt, having, order);
                                    AnalysisNode resultNode = new AnalysisNode(new AnalysisNodeElement(qdt));
                                    // The new key appends this level's parent key to the parent's
                                    // own key, so a key gains one part at each level.
                                    FieldValues resultKey = parentResultKey.GetCopyOfValuesAppended(parentKey);
                                    currentResultHash.Add(resultKey, resultNode);
                                }
                            }
                            analysis.Table.Add(templateATN, currentResultHash);
                        }
                    }
                }
            }
            // Progress is counted for every node with a non-empty parent trace, including nodes
            // skipped for missing parent results.
            if (parentTrace.Count > 0)
                nodePosition++;
            return result;
        }

        /// <summary>
        /// ANDs the filter expressions of all ancestors of templateNode, from its parent up to the
        /// root, leaving out the node's own filter. Each higher ancestor goes in front, so for root
        /// R and parent P the result is R's filter AND P's filter, starting from an empty string.
        /// </summary>
        private string GetImplicitFilters(AnalysisTemplateTreeNode templateNode)
        {
            string filter = "";
            AnalysisTemplateTreeNode currentNode = (AnalysisTemplateTreeNode)templateNode.Parent;
            while (currentNode != null)
            {
                filter = FunctionParser.AddFiltersStrings(currentNode.GetFilterExpression(), filter, JoinOperator.And);
                currentNode = (AnalysisTemplateTreeNode)currentNode.Parent;
            }
            return filter;
        }

        /// <summary>
        /// Adds to an empty engine one clone of the node's query per row of the parent result
        /// table, each with ResultKeyComponent set to that row's key values and a filter from the
        /// parent node's GetFilterExpression for those values. It returns the node's own and
        /// inherited filters AND a key filter for each intermediate ancestor. It throws
        /// InvalidOperationException if the engine already holds queries.
        /// </summary>
        private string ConstructQueries(AnalysisTemplateTreeNode templateNode, AnalysisNode parentAN, FieldValues parentANKeys, QueryEngine engine, Analysis analysis)
        {
            if (engine.Queries.Count > 0)
                throw new InvalidOperationException("ConstructQueries invoked on existing engine");
            QueryDefinition queryDef = templateNode.QueryDef;
            string templateNodeFilter = FunctionParser.AddFiltersStrings(templateNode.GetFilterExpression(), GetImplicitFilters(templateNode), JoinOperator.And);
            string filter = "";
            string filterExpression;
            string[] parentKeyDisplayNames = parentAN.Element.DataTable.Definition.GetKeyDisplayNames();
            Types parentKeyDataTypes = new Types();
            QueryDefinition parentDef = parentAN.Element.DataTable.Definition;
            parentKeyDataTypes = GetKeyTypes(parentAN.Element.DataTable);
            TreeNodes parentTrace = templateNode.GetParentTrace();
            // Trace entries 1 through Count - 2 are visited, and entry i uses part i - 1 of
            // parentANKeys, so parentANKeys.Values must be an object[] of FieldValues. Example: a
            // trace of four entries uses key parts 0 and 1.
            for (int i = 1; i < parentTrace.Count - 1; i++)
            {
                AnalysisTemplateTreeNode parentTemplateNode = (AnalysisTemplateTreeNode)parentTrace[i];
                // Only the first entry of the ancestor's result hash is read, for its key column
                // types, so the hash must hold at least one entry or reading Current throws.
                IDictionaryEnumerator iter = ((ResultNodeHash)analysis.Table[parentTemplateNode]).Table.GetEnumerator();
                iter.MoveNext();
                DictionaryEntry entry = (DictionaryEntry)iter.Current;
                AnalysisNode grandparentEl = (AnalysisNode)entry.Value;
                Types keyTypes = GetKeyTypes(grandparentEl.Element.DataTable);
                filter = FunctionParser.AddFiltersStrings(parentTemplateNode.GetFilterExpression((FieldValues)((object[])parentANKeys.Values)[i - 1], keyTypes), filter, JoinOperator.And);
            }
            filterExpression = FunctionParser.AddFiltersStrings(templateNodeFilter, filter, JoinOperator.And);

            // One query is added per parent row: three parent rows give three queries, each
            // filtered to one row's key values.
            foreach (DataRow parentRow in parentAN.Element.DataTable.Rows)
            {
                string otherFilter;
                object[] parentKeys = new object[parentKeyDisplayNames.Length];

                for (int i = 0; i < parentKeyDisplayNames.Length; i++)
                {
                    string parentKeyDisplayName = parentKeyDisplayNames[i];
                    object parentKeyValue = parentRow[parentKeyDisplayName];
                    parentKeys[i] = parentKeyValue;
                }
                FieldValues parentResultKey = new FieldValues(parentKeys);
                otherFilter = ((AnalysisTemplateTreeNode)templateNode.Parent).GetFilterExpression(parentResultKey, parentKeyDataTypes);
                {
                    QueryDefinition qd = (QueryDefinition)queryDef.Clone();
                    qd.Filter = otherFilter;
                    qd.ResultKeyComponent = parentResultKey;
                    engine.Queries.Add(qd);
                }
            }
            return filterExpression; ;
        }

        /// <summary>
        /// Builds one query for all parent rows. It collects every parent row's key values per key
        /// column, limits the query with one "in" list per column, and puts the parent key columns
        /// first so the caller can split the result by parent key. The clone is added to engine and
        /// returned; filter receives the node's own and inherited filters AND the intermediate
        /// ancestors' key filters, and superKeyIndexes receives the positions of the prepended
        /// columns.
        /// </summary>
        private QueryDefinition ConstructSuperQuery(AnalysisTemplateTreeNode templateNode, AnalysisNode parentAN, FieldValues parentANKeys, QueryEngine engine, Analysis analysis, out string filter, out int[] superKeyIndexes)
        {
            QueryDefinition queryDef = templateNode.QueryDef;
            string templateNodeFilter = FunctionParser.AddFiltersStrings(templateNode.GetFilterExpression(), GetImplicitFilters(templateNode), JoinOperator.And);
            string upperFilter = "";
            string filterExpression;
            string[] keyNames = parentAN.Element.DataTable.Definition.GetKeyExpressions();
            string[] parentKeyDisplayNames = parentAN.Element.DataTable.Definition.GetKeyDisplayNames();
            Types parentKeyDataTypes = new Types();
            var superKeyDictionary = new List<string>[keyNames.Length];
            for (int i = 0; i < superKeyDictionary.Length; i++)
                superKeyDictionary[i] = new List<string>();
            QueryDefinition parentDef = parentAN.Element.DataTable.Definition;
            parentKeyDataTypes = GetKeyTypes(parentAN.Element.DataTable);
            TreeNodes parentTrace = templateNode.GetParentTrace();
            // As in ConstructQueries, trace entries 1 through Count - 2 each add a filter for
            // their own part of parentANKeys.
            for (int i = 1; i < parentTrace.Count - 1; i++)
            {
                AnalysisTemplateTreeNode parentAncestorTemplateNode = (AnalysisTemplateTreeNode)parentTrace[i];
                IDictionaryEnumerator iter = ((ResultNodeHash)analysis.Table[parentAncestorTemplateNode]).Table.GetEnumerator();
                iter.MoveNext();
                DictionaryEntry entry = (DictionaryEntry)iter.Current;
                AnalysisNode grandparentEl = (AnalysisNode)entry.Value;
                Types keyTypes = GetKeyTypes(grandparentEl.Element.DataTable);
                upperFilter = FunctionParser.AddFiltersStrings(parentAncestorTemplateNode.GetFilterExpression((FieldValues)((object[])parentANKeys.Values)[i - 1], keyTypes), upperFilter, JoinOperator.And);
            }
            filterExpression = FunctionParser.AddFiltersStrings(templateNodeFilter, upperFilter, JoinOperator.And);

            // Every parent row adds one formatted value for each key column and duplicates are
            // kept, so two rows with the same key add that value twice.
            foreach (DataRow parentRow in parentAN.Element.DataTable.Rows)
            {
                for (int i = 0; i < parentKeyDisplayNames.Length; i++)
                {
                    string parentKeyDisplayName = parentKeyDisplayNames[i];
                    object parentKeyValue = parentRow[parentKeyDisplayName];
                    superKeyDictionary[i].Add(GlobalObject.GetRowValueString(parentKeyValue, parentKeyDataTypes[i]));
                }
            }
            var filterElmts = new StringBuilder();
            for (int keyColI = 0; keyColI < keyNames.Length; keyColI++)
            {
                // An empty value list ends the method with a null query, a null filter and no
                // superkey indexes, and the engine gets no query for this node.
                if (superKeyDictionary[keyColI].Count == 0)
                {
                    superKeyIndexes = new int[0];
                    filter = null;
                    return null;
                }
                // Each column becomes "(key in [v1, v2])" and the parts are joined with " && ".
                // Example: keys k1 and k2 over rows (a, x) and (b, y) give "(k1 in [a, b]) && (k2
                // in [x, y])", so each column is limited on its own.
                filterElmts.Append("(");
                filterElmts.Append(keyNames[keyColI]);
                filterElmts.Append(" in [");
                for (int i = 0; i < superKeyDictionary[keyColI].Count; i++)
                {
                    filterElmts.Append(superKeyDictionary[keyColI][i]);
                    if (i < superKeyDictionary[keyColI].Count - 1)
                        filterElmts.Append(", ");
                }
                filterElmts.Append("]) && ");
            }
            // Drops the trailing " && ", which is four characters long.
            if (filterElmts.Length > 0)
                filterElmts.Length -= 4;
            string superFilterElmt = filterElmts.ToString();
            QueryDefinition qd = (QueryDefinition)queryDef.Clone();
            qd.Having = null; // otherwise discriminator will be the query basis
            string[] newKeyNames = parentAN.Element.DataTable.Definition.GetKeyExpressions();
            superKeyIndexes = new int[newKeyNames.Length];
            // Inserting at position 0 from the last key down leaves the keys in their original
            // order at positions 0 to n - 1, which become superKeyIndexes. Each column is
            // ungrouped by Aggregate.None and named by its key expression plus a fresh GUID in "n"
            // format, 32 hex digits, so the same expression can be added twice under different
            // names.
            for (int i = newKeyNames.Length - 1; i > -1; i--)
            {
                superKeyIndexes[i] = i;
                qd.Columns.Insert(0, new Column(newKeyNames[i], newKeyNames[i] + "_" + Guid.NewGuid().ToString("n"), Aggregate.None));
            }
            // The query's own filter holds only the key "in" filter; the caller adds the node
            // filters from the filter out parameter.
            qd.Filter = superFilterElmt;
            engine.Queries.Add(qd);

            filter = FunctionParser.AddFiltersStrings(templateNodeFilter, upperFilter, JoinOperator.And);
            return qd;
        }

        /// <summary>
        /// The ancestors of a template node below the root, in the order GetParentTrace yields
        /// them, each with the key data used to build a hyperquery and to split its result later.
        /// </summary>
        class HyperqueryPath : List<HyperqueryPathNode>
        {
        }

        class HyperqueryPathNode
        {
            internal QueryDefinition Definition;
            internal AnalysisTemplateTreeNode TemplateNode;
            /// <summary>
            /// Every stored result of the ancestor, across all of its keys.
            /// </summary>
            internal ResultNodeHash ResultNodeHash;
            internal string[] KeyExpressions;
            /// <summary>
            /// Position of each of the ancestor's key columns in the hyperquery result row; set
            /// only after the key filters are built in ConstructHyperQuery.
            /// </summary>
            internal int[] KeyHyperIndexes;
            internal string[] KeyDisplayNames;
            /// <summary>
            /// Distinct formatted values per key column, written into the "in" filter.
            /// </summary>
            internal List<string>[] KeyValues;
            /// <summary>
            /// Per key column, a dictionary used only as a set to drop duplicate values; its values
            /// stay null.
            /// </summary>
            internal Dictionary<string, string>[] KeyValuesTempBuild;
        }


        /// <summary>
        /// Builds one query for a child whose parent results are split by key. It limits the query
        /// by the distinct key values found in all stored results of every ancestor below the root
        /// and puts all those ancestors' key columns first. The query is added to engine and
        /// returned; filter receives the node's own and inherited filters AND the ancestors' "in"
        /// filters. If any ancestor key column has no values, it returns null with a null filter
        /// and adds no query.
        /// </summary>
        private QueryDefinition ConstructHyperQuery(AnalysisTemplateTreeNode templateNode, QueryEngine engine, Analysis analysis, out string filter, out HyperqueryPath hyperPath)
        {
            hyperPath = new HyperqueryPath();
            QueryDefinition queryDef = templateNode.QueryDef;
            string templateNodeFilter = FunctionParser.AddFiltersStrings(templateNode.GetFilterExpression(), GetImplicitFilters(templateNode), JoinOperator.And);
            string upperFilter = "";

            // Get key expressions, display names for all ancestors
            foreach (AnalysisTemplateTreeNode parentAncestorTemplateNode in templateNode.GetParentTrace())
            {
                // The root and the node itself are skipped, so only the ancestors between them add
                // key columns.
                if (parentAncestorTemplateNode.Parent != null && parentAncestorTemplateNode != templateNode)
                {

                    var hpn = new HyperqueryPathNode();
                    // Each ancestor's results must already be in analysis.Table; the
                    // level-by-level order of PolynodeProcess stores them before the children are
                    // reached.
                    ResultNodeHash resultHash = (ResultNodeHash)analysis.Table[parentAncestorTemplateNode];
                    hpn.Definition = parentAncestorTemplateNode.QueryDef;
                    hpn.TemplateNode = parentAncestorTemplateNode;
                    hpn.KeyExpressions = parentAncestorTemplateNode.QueryDef.GetKeyExpressions();
                    hpn.KeyDisplayNames = parentAncestorTemplateNode.QueryDef.GetKeyDisplayNames();
                    hpn.ResultNodeHash = resultHash;
                    hpn.KeyValues = new List<string>[hpn.KeyExpressions.Length];
                    for (int i = 0; i < hpn.KeyExpressions.Length; i++)
                        hpn.KeyValues[i] = new List<string>();
                    hpn.KeyValuesTempBuild = new Dictionary<string, string>[hpn.KeyExpressions.Length];
                    for (int i = 0; i < hpn.KeyExpressions.Length; i++)
                        hpn.KeyValuesTempBuild[i] = new Dictionary<string, string>();
                    hyperPath.Add(hpn);
                }
            }

            foreach (var hpn in hyperPath)
            {
                // Values are read from every stored result of the ancestor, whatever its key, and
                // formatted without a type.
                foreach (AnalysisNode parentNode in hpn.ResultNodeHash.Table.Values)
                {
                    foreach (DataRow parentRow in parentNode.Element.DataTable.Rows)
                    {
                        for (int i = 0; i < hpn.KeyDisplayNames.Length; i++)
                        {
                            string parentKeyDisplayName = hpn.KeyDisplayNames[i];
                            object parentKeyValue = parentRow[parentKeyDisplayName];
                            string keyValueString = GlobalObject.GetRowValueString(parentKeyValue, null);
                            // Duplicates are dropped here, unlike in ConstructSuperQuery.
                            if (!hpn.KeyValuesTempBuild[i].ContainsKey(keyValueString))
                                hpn.KeyValuesTempBuild[i][keyValueString] = null;
                        }
                    }
                }
                for (int i = 0; i < hpn.KeyDisplayNames.Length; i++)
                    hpn.KeyValues[i].AddRange(hpn.KeyValuesTempBuild[i].Keys.ToArray());
                {
                    var filterElmts = new StringBuilder();
                    for (int keyColI = 0; keyColI < hpn.KeyExpressions.Length; keyColI++)
                    {
                        if (hpn.KeyValues[keyColI].Count == 0)
                        {
                            filter = null;
                            return null;
                        }
                        filterElmts.Append("(");
                        filterElmts.Append(hpn.KeyExpressions[keyColI]);
                        filterElmts.Append(" in [");
                        for (int i = 0; i < hpn.KeyValues[keyColI].Count; i++)
                        {
                            filterElmts.Append(hpn.KeyValues[keyColI][i]);
                            if (i < hpn.KeyValues[keyColI].Count - 1)
                                filterElmts.Append(", ");
                        }
                        filterElmts.Append("]) && ");
                    }
                    if (filterElmts.Length > 0)
                        filterElmts.Length -= 4;
                    // Each ancestor's "in" filter is placed in front of the filters built before
                    // it.
                    upperFilter = FunctionParser.AddFiltersStrings(filterElmts.ToString(), upperFilter, JoinOperator.And);
                }
            }
            string filterExpression = FunctionParser.AddFiltersStrings(templateNodeFilter, upperFilter, JoinOperator.And);
            QueryDefinition qd = (QueryDefinition)queryDef.Clone();
            qd.Having = null; // otherwise discriminator will be the query basis
            int iter = 0;
            // Key columns are placed from position 0 onward: within one ancestor from its last key
            // to its first, each at the next free position, and KeyHyperIndexes records where each
            // key went. Example: keys [a, b] then [c] give columns b, a, c and indexes [1, 0] and
            // [2].
            foreach (var hpn in hyperPath)
            {
                hpn.KeyHyperIndexes = new int[hpn.KeyExpressions.Length];
                for (int i = hpn.KeyExpressions.Length - 1; i > -1; i--)
                {
                    qd.Columns.Insert(iter, new Column(hpn.KeyExpressions[i], hpn.KeyExpressions[i] + "_" + Guid.NewGuid().ToString("n"), Aggregate.None));
                    hpn.KeyHyperIndexes[i] = iter;
                    iter++;
                }
            }
            // As with the super query, the query's own filter holds only the key filters; the
            // caller adds the returned filter to it.
            qd.Filter = upperFilter;
            engine.Queries.Add(qd);

            filter = filterExpression;
            return qd;
        }

        /// <summary>
        /// Returns the data type of each key column of table, in the order GetKeyIndexes gives; the
        /// callers use these types to format key values in filters.
        /// </summary>
        public Types GetKeyTypes(QueryDataTable table)
        {
            Types result = new Types();
            int[] columnSubset = table.Definition.GetKeyIndexes();
            foreach (int i in columnSubset)
                result.Add(table.Columns[i].DataType);
            return result;
        }

        /// <summary>
        /// Progress text from the localized NodeXofY format, with a one-based nodePosition and
        /// nodeCount; nodePosition advances only on the depth-first path.
        /// </summary>
        public override string GetAction()
        {
            return Strings.Localizer.GetFormat("DefaultAnalysisProcessor.NodeXofY", nodePosition + 1, nodeCount);
        }
    }
}
