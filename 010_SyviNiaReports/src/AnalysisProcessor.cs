using System;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Database;

namespace SyviNia.Reports {
  public abstract class AnalysisProcessor : TemplateProcessor {
    protected string paramFilter;
    protected string executionFilter;
    protected QueryEngine queryEngine;
    protected MultiStorageMultiTableReader reader;
    protected DateRangeCalculator dateRangeCalc;
    protected bool stopped = false;
    protected Analysis analysis;
    protected bool analysisCreated = false;
    protected long basePosition = 0;

    /// <summary>
    /// the number of passes the processor will require before it is finished
    /// </summary>
    protected long passCount = 0;
    protected long recordCount = 0;
    /// <summary>
    /// The engine and reader are created during Run and may still be null, hence the checks.
    /// </summary>
    public virtual void Stop() {
      stopped = true;
      if (queryEngine != null)
        queryEngine.Abort();

      if (reader != null)
        reader.Stop();
    }
    public Analysis Analysis {  get { return analysis; } }
    /// <summary>
    /// The current position of the processor
    /// </summary>
    public override long Position {
      // Progress within the current pass is capped at recordCount. For example, basePosition 1000,
      // recordCount 500 and reader position 700 give 1500.
      get { return basePosition + (reader != null ? Math.Min(recordCount, reader.Position) : 0); }
    }
    /// <summary>
    /// The total number of records that the processor will read
    /// </summary>
    public override long Size {
      // For example, 3 passes over 500 records give a size of 1500.
      get { return passCount * recordCount; }
    }

    protected AnalysisProcessor(TemplateSchedule schedule) {
      this.schedule = schedule;
      this.dateRangeCalc = ((AnalysisSchedule)schedule).DateRangeCalc;
    }

    public void Run(TemplateSchedule schedule, string paramFilter, string executionFilter) {
      // A new Analysis is made for each run, stamped with the schedule's next execution time.
      this.analysis = new Analysis(schedule.TemplateID, schedule.GetNextExecutionTime(), paramFilter, executionFilter);
      this.analysisCreated = true;
      this.basePosition = 0;
      passCount = 0;
      recordCount = 0;
      // The filters hold only for this run and are cleared afterwards, so a later Run(schedule)
      // call goes unfiltered.
      this.paramFilter = (paramFilter);
      this.executionFilter = (executionFilter);
      Run(schedule);
      this.paramFilter = "";
      this.executionFilter = "";
    }

    /// <summary>
    /// A run started without filters (the schedule's parameterless Execute) gets its own new
    /// Analysis here, as the filtered Run makes one before calling this.
    /// </summary>
    public override void Run(TemplateSchedule schedule) {
      if (!analysisCreated)
        this.analysis = new Analysis(schedule.TemplateID, schedule.GetNextExecutionTime(), paramFilter, executionFilter);
      analysisCreated = false;
      base.Run(schedule);
    }

    public virtual string GetAction() {
      return "";
    }
    public AnalysisTemplate Template {
      get { return ((AnalysisSchedule)schedule).Template; }
    }
  }

  /// <summary>
  /// A simple implementation of the analysis processor interface
  /// This generates simpler output with which a least 1 pass is sufficient,
  /// but memory requirements are dependant on the size of the root query results
  /// </summary>
  public class SimpleAnalysisProcessor : AnalysisProcessor {
    public SimpleAnalysisProcessor(TemplateSchedule schedule) : base(schedule) { }
    public override void Run(TemplateSchedule schedule) {
      base.Run(schedule);
      // Combines the parameter filter, execution filter and root filter with AND, and the result
      // is applied to the reader.
      string filter = (FunctionParser.AddFiltersStrings(FunctionParser.AddFiltersStrings(paramFilter, executionFilter, JoinOperator.And), Template.Root.GetFilterExpression(), JoinOperator.And));
      // All child result sets share this one fixed key, because each child yields a single table.
      FieldValues key = new FieldValues(new FieldValues("special_case"));
      this.queryEngine = new QueryEngine(Template.Schema);
      foreach (AnalysisTemplateTreeNode child in Template.Root.Children) {
        QueryDefinition q = child.QueryDef;
        // Setting this to null makes the results keyed for lookup rather than kept in order.
        q.ResultKeyComponent = null; // this is to make sure the results can be looked up instead of preserving the order
        q.Filter = child.GetFilterExpression();
        queryEngine.Queries.Add(q);
      }
      QueryDataTableCollection results;
      // The using block disposes the reader even if the query fails. The field keeps pointing at
      // it afterwards, so Position goes on reading it.
      using (this.reader = new MultiStorageMultiTableReader(((AnalysisSchedule)schedule).InputStorages, ((AnalysisSchedule)schedule).Template.Schema, filter)) {
        if (dateRangeCalc != null) {
          // When a calculator is present, it wraps the reader to apply the date range before
          // records reach the engine.
          dateRangeCalc.BaseEnum = reader;
          queryEngine.Execute(dateRangeCalc);
        } else {
          queryEngine.Execute(reader);
        }
        results = queryEngine.GetResults();
        queryEngine.Close();
      }
      // results[i] matches the i-th child because the queries were added in child order.
      for (int i = 0; i < Template.Root.Children.Count; i++) {
        AnalysisTemplateTreeNode childNode = (AnalysisTemplateTreeNode)Template.Root.Children[i];
        AnalysisNode resultNode = new AnalysisNode(new AnalysisNodeElement(results[i]));
        FieldValues fieldValues = key;
        ResultNodeHash resultSet = new ResultNodeHash();
        resultSet.Add(fieldValues, resultNode);
        // Throws if the analysis already holds this child node.
        analysis.Table.Add(childNode, resultSet);
      }
    }
  }
}
