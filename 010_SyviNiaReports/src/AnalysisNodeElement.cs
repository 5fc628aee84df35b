using System;
using System.Collections;
using System.Xml;
using SyviNia.Common;
using SyviNia.Common.Queries;

namespace SyviNia.Reports {
  /// <summary>
  /// Results tree node element holding the results of an analysis template node query
  /// </summary>
  public class AnalysisNodeElement : ResultNodeElement {
    /// <summary>
    /// Exposes the table passed to the base constructor through the dataTable field inherited from
    /// ResultNodeElement.
    /// </summary>
    public QueryDataTable DataTable {
      get { return dataTable; }
    }
    public AnalysisNodeElement(QueryDataTable dataTable) : base(dataTable) {}
    public AnalysisNodeElement(XmlReader reader) : base(reader) { }
  }

  /// <summary>
  /// A collection of analysis node elements
  /// </summary>
  public class AnalysisNodeElements : CollectionBase {
    public AnalysisNodeElement this[int index] { get { return (AnalysisNodeElement)List[index]; } }
    public int Add(AnalysisNodeElement element) {
      return List.Add(element);
    }
  }

  /// <summary>
  /// Results tree node for storing analysis results.
  /// Each node can hold an element containing the results of the relevant analysis template query 
  /// </summary>
  public class AnalysisNode : ResultNode {
    public AnalysisNodeElement Element {
      // Only the first element is returned; AddElement keeps a node to at most one element. Throws
      // if the node has no element yet.
      get { return (AnalysisNodeElement)elements[0]; }
    }
    public AnalysisNode(AnalysisNodeElement element) : base(element) {}
    public AnalysisNode() {}
    public AnalysisNode(XmlReader reader) : this() {
      Read(reader);
    }
    public int AddElement(AnalysisNodeElement element) {
      // A node holds at most one element, so a second add throws instead of being appended.
      if (Elements.Count < 1) {
        return elements.Add(element);
      } else {
        throw new Exception("Attempting to add an ANE to an AN that already has an ANE");
      }
    }
  }

  public class AnalysisNodes : CollectionBase {
    public int Add(AnalysisNode node) {
      return List.Add(node);
    }
    public AnalysisNode this[int index] { get { return (AnalysisNode)List[index]; } }
  }

  /// <summary>
  /// The data structure that stores results related to a particular analysis template, sub-classes of ScheduledTemplateOutput so can be used as a schedule output
  /// </summary>
  public class Analysis : ScheduledTemplateOutput {
    /// <summary>
    /// The hash table contains the results trees for each analysis template (provides a low-overhead way of indexing)
    /// </summary>
    private Hashtable table;
    /// <summary>
    /// Keys are template tree nodes and values are ResultNodeHash sets, matched by the key objects'
    /// own equality and hashing.
    /// </summary>
    public Hashtable Table { get { return table; } }
    private string paramFilter;
    private string executionFilter;

    public Analysis(TemplateID templateID, DateTime scheduledTime) : base(templateID, scheduledTime) {
      table = new Hashtable();
    }
    public Analysis(TemplateID templateID, DateTime scheduledTime, string paramFilter, string executionFilter) : this(templateID, scheduledTime) {
      this.paramFilter = paramFilter;
      this.executionFilter = executionFilter;
    }
    /// <summary>
    /// Hashtable.Add throws on a duplicate key, so each template node can be added only once per
    /// analysis.
    /// </summary>
    public void Add(AnalysisTemplateTreeNode keyNode, ResultNodeHash resultSet) {
      table.Add(keyNode, resultSet);
    }
    public ResultNodeHash GetNodeCollection(AnalysisTemplateTreeNode keyNode) {
      // Returns null when the node has no entry.
      return (ResultNodeHash)table[keyNode];
    }
  }
  /// <summary>
  /// A collection of Analysis objects
  /// </summary>
  public class Analyses : CollectionBase {
    public Analysis this[int index] { get { return (Analysis)List[index]; } }
    public int Add(Analysis analysis) {
      return List.Add(analysis);
    }

    /// <summary>
    /// Linear search that returns the first analysis whose TemplateID equals the template's ID, or
    /// null when none matches or the collection is empty.
    /// </summary>
    public Analysis GetAnalysisForThisAT(AnalysisTemplate argTemplate) {
      int i = 0;
      Analysis returnValue = null;
      while ((returnValue == null) && (i<List.Count)) {
        if (this[i].TemplateID.Matches(argTemplate.ID)) {
          returnValue = this[i];
        }
        i++;
      }
      return returnValue;
    }

  }
  /// <summary>
  /// A schedule item for producing analysis output
  /// </summary>
  public class AnalysisSchedule : FileOutputTemplateSchedule {
    /// <summary>
    /// the storages that provide source data for the analysis
    /// </summary>
    private SyviNia.Database.Storage[] inputStorages;
    public SyviNia.Database.Storage[] InputStorages { get { return inputStorages; } }
    private ParameterisedTemplateSettings parameterisedSettings;
    /// <summary>
    /// the object that provides the abstraction layer between the schedule and output storage mechanisms
    /// </summary>
    private AnalysisProcessor processor;
    /// <summary>
    /// the template that is being used to analyse data
    /// </summary>
    private AnalysisTemplate template;
    /// <summary>
    /// There are two types of AnalysisProcessor: the default and the simple
    /// The simple analysis processor can be applied to an analysis template 
    /// if the analysis template has a height of 2 
    /// </summary>
    private AnalysisProcessor GetProcessor(AnalysisSchedule schedule) {
      // Height 2 means the root with a single level of children, which SimpleAnalysisProcessor
      // handles with one query per child; deeper trees use DefaultAnalysisProcessor.
      if (template.Tree.Height == 2) {
        return new SimpleAnalysisProcessor(schedule);
      } else {
        return new DefaultAnalysisProcessor(schedule);
      }
    }

    public ParameterisedTemplateSettings ParameterisedSettings {
      get { return parameterisedSettings; }
      set { parameterisedSettings = value; }
    }
    private DateRangeCalculator dateRangeCalc = new DateRangeCalculator();
    public DateRangeCalculator DateRangeCalc {
      get { return dateRangeCalc; }
    }

    public AnalysisSchedule(string id, AnalysisTemplate template, string outputFolder, string outputName, bool datePrefixed, SyviNia.Database.Storage[] inputStorages) : base(id, template.ID, outputFolder, outputName, datePrefixed) {
      this.inputStorages = inputStorages;
      this.template = template;
      // Must follow the template assignment, since GetProcessor reads template.Tree.
      this.processor = GetProcessor(this);
    }
    /// <summary>
    /// The template is looked up by ID before the main constructor runs.
    /// </summary>
    public AnalysisSchedule(string id, TemplateID templateID, string outputFolder, string outputName, bool datePrefixed, SyviNia.Database.Storage[] inputStorages) : this(id, GlobalObject.GetAnalysisTemplate(templateID), outputFolder, outputName, datePrefixed, inputStorages) {
    }
    public override ScheduledTemplateOutput Execute() {
      processor.Run(this);
      // The result is replaced on each run, so keep a reference before running again.
      return processor.Analysis;
    }
    public ScheduledTemplateOutput Execute(string paramFilter, string executionFilter) {
      processor.Run(this, paramFilter, executionFilter);
      return processor.Analysis;
    }
    public override void Stop() {
      // The processor is stopped as well, so a run that is in progress aborts its query engine and
      // reader.
      base.Stop();
      processor.Stop();
    }
    public string GetAction() {
      return processor.GetAction();
    }
    public override long Position {
      get { return processor.Position; }
    }
    public override long Size {
      get { return processor.Size; }
    }
    public AnalysisTemplate Template { get { return template; } }
  }
}
