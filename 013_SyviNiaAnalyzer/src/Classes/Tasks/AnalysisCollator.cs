/*
 * Merges several stored analysis reports into one Analysis that is built on a copy of the template
 * from the newest collation entry. For each stored report, Collate walks the template tree from
 * its root. As it goes, it creates a result hash for each tree node and a blank table for each new
 * branch key, then folds each source table into the matching one with QuerySupport.Combine. Once
 * all reports are merged, each leaf table gets its query's Having filter and Order applied. Report
 * and Template stay null until Collate has run.
 */
using System;
using System.Collections.Generic;

using SyviNia.Common;
using SyviNia.Common.Queries;

using SyviNia.Reports;

namespace SyviNia.Analyzer.Classes.Tasks {
  public class AnalysisCollator {
    private Task task;
    private ReportCollationEntry[] entries;
    private StoredAnalysisReport[] reports;
    private Analysis report;
    private AnalysisTemplate template;

    public AnalysisCollator(Task task, ReportCollationEntry[] entries, StoredAnalysisReport[] reports) {
      this.task = task;
      this.entries = entries;
      this.reports = reports;
    }

    public Analysis Report {
      get { return report; }
    }

    public AnalysisTemplate Template {
      get { return template; }
    }

    public void Collate() {
      // The index found in entries is used to index reports, so the two arrays must line up one to
      // one. The collated template is a clone, not the stored report's own template object.
      int newestIndex = CollationSupport.Newest(entries);
      AnalysisTemplate collatedTemplate = (AnalysisTemplate)reports[newestIndex].Template.Clone();

      Analysis collatedReport = new Analysis(collatedTemplate.ID, DateTime.Now);

      // Every report is merged into the same collatedReport, so each later report's tables are
      // combined on top of those already gathered.
      foreach (StoredAnalysisReport report in reports) {
        Collate(collatedTemplate.Root, collatedReport, report);
      }

      // Having/Order
      foreach (object key in collatedReport.Table.Keys) {
        ResultNodeHash branches = (ResultNodeHash)collatedReport.Table[key];
        if (branches != null) {
          List<object> leafKeys = new List<object>(); // Prevent "collection was modified" exceptions
          foreach (object leafKey in branches.Table.Keys) {
            leafKeys.Add(leafKey);
          }
          foreach (object leafKey in leafKeys) {
            AnalysisNode leaf = (AnalysisNode)branches.Table[leafKey];
            if (leaf != null) {
              // Starts from the merged table. Having and Order each return a table that replaces
              // it, and the reference check below tells whether a different table came back.
              QueryDataTable transformedTable = leaf.Element.DataTable;
              QueryDefinition q = leaf.Element.DataTable.Definition;
              if (q.Having != null)
                transformedTable = QuerySupport.ApplyHaving(transformedTable, leaf.Element.DataTable.Definition.Having, (QueryOrder)null);
              // An Order whose column is null or empty counts as no ordering.
              if (q.Order != null && q.Order.Column != null && q.Order.Column != "")
                transformedTable = QuerySupport.Order(transformedTable, leaf.Element.DataTable.Definition.Order);
              if (leaf.Element.DataTable != transformedTable) { // But only if a transform was performed
                branches.Table[leafKey] = new AnalysisNode(new AnalysisNodeElement(transformedTable));
              }
            }
          }
        }
      }

      this.report = collatedReport;
      this.template = collatedTemplate;
    }

    private void Collate(AnalysisTemplateTreeNode node, Analysis target, StoredAnalysisReport source) {
      // Source results are keyed by the node ID as a string, while the target table is keyed by
      // the tree node object itself.
      ResultNodeHash branches = source.Report.ContainsKey(node.ID.ToString()) ? source.Report[node.ID.ToString()] : null; // Query target's existing node data
      if (branches != null) { // If an existing report has reports for this template, then collate
        ResultNodeHash tbranches = (ResultNodeHash)target.Table[node];
        if (tbranches == null)
          target.Table[node] = tbranches = new ResultNodeHash();

        if (branches != null)
          Collate(node, tbranches, branches);
      }

      // Children are visited even when this node had no results in the source, so deeper nodes are
      // still merged.
      foreach (AnalysisTemplateTreeNode child in node.Children) {
        Collate(child, target, source);
      }
    }

    private void Collate(AnalysisTemplateTreeNode node, ResultNodeHash target, ResultNodeHash source) {
      foreach (object key in source.Table.Keys) {
        AnalysisNode value = (AnalysisNode)source.Table[key];
        AnalysisNode evalue = (AnalysisNode)target.Table[key]; // Query target's existing node

        // If target doesn't have endpoint for this node...
        if (evalue == null) {
          // A branch key seen for the first time gets an empty table with columns from the node's
          // query definition, so Combine always has a target table to add into.
          QueryDataTable edt = new QueryDataTable(node.QueryDef); // Generate a new table...
          QuerySupport.BuildColumns(edt, node.QueryDef);
          target.Table[key] = evalue = new AnalysisNode(new AnalysisNodeElement(edt)); // And a new Element...
        }

        Collate(node, evalue, value);
      }
    }

    private static FieldValues SpecialCase = new FieldValues(new object[] { new FieldValues(new object[] { "special_case" }) });
    /// <summary>
    /// Adds the source table's rows into the target's table. The node argument is not used here.
    /// </summary>
    private void Collate(AnalysisTemplateTreeNode node, AnalysisNode target, AnalysisNode source) {
      QuerySupport.Combine(target.Element.DataTable, source.Element.DataTable);
    }
  }
}
