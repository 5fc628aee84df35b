/*
 * Merges several stored trend reports into one TrendReport built on a clone of the newest entry's
 * template. Each stored report is folded in element by element. Template elements are matched to
 * the source's elements by name, and each matched source table is combined into a working table
 * built from the template's query definition. After merging, any element whose template has a
 * Having clause is filtered so that only rows whose key passes that clause remain. Template and
 * Report are set only at the end of Collate.
 */
using System;
using System.Collections.Generic;

using SyviNia.Common;
using SyviNia.Common.Queries;

using SyviNia.Reports;

namespace SyviNia.Analyzer.Classes.Tasks {
  public class TrendCollator {
    private Task task;
    private ReportCollationEntry[] entries;
    private StoredTrendReport[] reports;
    private TrendReportTemplate template;
    private TrendReport report;

    public TrendCollator(Task task, ReportCollationEntry[] entries, StoredTrendReport[] reports) {
      this.task = task;
      this.entries = entries;
      this.reports = reports;
    }

    public TrendReportTemplate Template {
      get { return template; }
    }

    public TrendReport Report {
      get { return report; }
    }

    public void Collate() {
      int newestIndex = CollationSupport.Newest(entries);
      TrendReportTemplate collatedTemplate = (TrendReportTemplate)reports[newestIndex].Template.Clone();

      TrendReport collatedReport = new TrendReport(collatedTemplate.ID, DateTime.Now, (string)null);

      foreach (StoredTrendReport report in reports) {
        Collate(collatedTemplate, collatedReport, report);
      }

      // Having/Order
      for (int i = 0; i < collatedReport.Elements[collatedReport].Count; i++) {
        TrendReportTemplateElement tElement = collatedTemplate.Elements[i];
        TrendReportElement wElement = collatedReport.Elements[collatedReport][i];

        if (tElement.Having != null) {
          QueryDataTable dt = QuerySupport.StripKey(wElement.Table, 1); // Strip key so that only fields remain
          dt = QuerySupport.ApplyHaving(dt, tElement.Having, (QueryOrder)null);
          int[] keys = dt.Definition.GetKeyIndexes();
          // Only the key set is used and the values stay null. Add throws if two surviving rows
          // give the same key.
          Dictionary<FieldValues, object> filterKeys = new Dictionary<FieldValues, object>();
          foreach (System.Data.DataRow row in dt.Rows) {
            filterKeys.Add(new FieldValues(QuerySupport.RowKey(keys, row)), null);
          }

          wElement.Table = QuerySupport.Filter(wElement.Table,
            delegate(QueryDataTable table, System.Data.DataRow row) {
              object[] rowFields = QuerySupport.RowKey(keys, row);
              rowFields[1] = 0; // Remove series ID
              FieldValues rowFieldValues = new FieldValues(rowFields);
              return filterKeys.ContainsKey(rowFieldValues);
            }
          );
        }
      }

      template = collatedTemplate;
      report = collatedReport;
    }

    private void Collate(TrendReportTemplate template, TrendReport target, StoredTrendReport source) {
      // For the first source, the element list is created with one empty slot per template
      // element. Later sources reuse it.
      TrendReportElements tElements = target.Elements.ContainsKey(target) ? target.Elements[target] : null; // Query target's existing node data
      if (tElements == null) {
        target.Elements.Add(target, tElements = new TrendReportElements());
        for (int i = 0; i < template.Elements.Count; i++) {
          tElements.Add(new TrendReportElement((SyviNia.Common.Queries.QueryDataTable)null));
        }
      }

      for (int i = 0; i < template.Elements.Count; i++) {
        TrendReportTemplateElement tElement = template.Elements[i];
        TrendReportElement wElement = tElements[i];
        int matchingElementIndex;
        // Each slot gets its table the first time it is reached, with columns from the template
        // element's query definition, before anything is combined into it.
        if (wElement.Table == null) {
          QueryDefinition qd = tElement.GetQueryDef(template.Schema, null, null);
          QueryDataTable table = new QueryDataTable(qd);
          QuerySupport.BuildColumns(table, qd);
          wElement.Table = table;
        }
        // A template element with no same-named element in the source template is left unchanged
        // for this source.
        if ((matchingElementIndex = FindMatchingElement(source.Template, tElement)) != -1) {
          TrendReportElement sElement = source.Report[matchingElementIndex];
          TrendReportTemplateElement stElement = source.Template.Elements[matchingElementIndex];
          // When both elements, or neither, have a series ID column, Combine also receives the
          // index list { 0 }. When only one side has it, the two-argument Combine is used.
          if (
            (tElement.SeriesIDColumnField == "" && stElement.SeriesIDColumnField == "") ||
            (tElement.SeriesIDColumnField != "" && stElement.SeriesIDColumnField != "")
            )
            QuerySupport.Combine(wElement.Table, sElement.Table, new int[] { 0 });
          else if (tElement.SeriesIDColumnField != "")
            QuerySupport.Combine(wElement.Table, sElement.Table);
          else if (stElement.SeriesIDColumnField != "")
            QuerySupport.Combine(wElement.Table, sElement.Table);
        }
      }
    }

    /// <summary>
    /// Returns the index of the first element with the same Name, or -1 when none matches.
    /// </summary>
    private int FindMatchingElement(TrendReportTemplate template, TrendReportTemplateElement element) {
      for (int i = 0; i < template.Elements.Count; i++) {
        TrendReportTemplateElement telement = template.Elements[i];
        if (element.Name == telement.Name) {
          return i;
        }
      }
      return -1;
    }
  }
}
