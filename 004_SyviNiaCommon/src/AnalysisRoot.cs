/*
 * Holds one analysis: its name, schema type, storage ids, base filter, and default summaries and
 * aggregates. A Hashtable maps each AnalysisPath to the AnalysisLevel holding its tables. The full
 * constructor builds the root path, one view-less fragment made from the name and filter, and
 * registers an empty root level under it. AddTables then fills that root level with views of query
 * tables. Lookups go through the indexer, so they rely on AnalysisPath's value equality and
 * hashing rather than on instance identity. Write and Read serialize the settings and every
 * path-to-level entry under an analysis element.
 */
namespace SyviNia.Common
{
    using System;
    using System.Xml;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using SyviNia.Library;
    using SyviNia.Common;
    using SyviNia.Common.Queries;
    using SyviNia.Common.Resources;

    /// <summary>
    /// Typed wrapper over CollectionBase that casts stored items back to AnalysisRoot on access.
    /// </summary>
    public class AnalysisRootCollection : CollectionBase
    {
        public int Add(AnalysisRoot item)
        {
            return this.List.Add(item);
        }

        public AnalysisRoot this[int index]
        {
            get { return (AnalysisRoot)List[index]; }
        }
    }

    // This class is the root of all AnalysisPaths.
    public class AnalysisRoot : ISyviNiaXml
    {
        private string name;
        private string filter;
        private Type schema;
        private Guid[] storages;
        private SummaryInfo[] defaultSummaries;
        private AggregateInfo[] defaultAggregates;
        /// <summary>
        /// Index of defaultSummaries by name. It is filled by PopulateSummariesByName and stays
        /// null when neither the full constructor nor Read has built it, in which case GetSummary
        /// searches the array.
        /// </summary>
        private Dictionary<string, SummaryInfo> summariesByName;

        // Used to identify the root of the data.
        private AnalysisPath rootPath;
        private AnalysisLevel rootTables;

        // Maps each path to its tables.
        private Hashtable data = new Hashtable();

        // For serialization.
        public AnalysisRoot()
        {
        }

        /// <summary>
        /// The order matters: the summary index is built first, then the root path is created with
        /// this instance as its root, and Add links the root level back to that path and to this
        /// instance.
        /// </summary>
        public AnalysisRoot(string name, Type schema, Guid[] storages, string filter,
            SummaryInfo[] defaultSummaries, AggregateInfo[] defaultAggregates)
        {
            this.name = name;
            this.schema = schema;
            this.storages = storages;
            this.filter = filter;
            this.defaultSummaries = defaultSummaries;
            this.defaultAggregates = defaultAggregates;

            PopulateSummariesByName();

            rootPath = new AnalysisPath(this);
            rootPath.Add(null, name, filter);

            rootTables = new AnalysisLevel();
            rootTables.Path = rootPath;

            this.Add(rootPath, rootTables);
        }

        /// <summary>
        /// Rebuilds the name index from defaultSummaries. A duplicate or null name makes
        /// Dictionary.Add throw; the error is written to the trace and rethrown wrapped, so the
        /// index is left partly filled. A null defaultSummaries array throws as the loop starts.
        /// </summary>
        private void PopulateSummariesByName()
        {
            summariesByName = new Dictionary<string, SummaryInfo>();

            foreach (var info in defaultSummaries)
            {
                try
                {
                    summariesByName.Add(info.Name, info);
                }
                catch (Exception exc)
                {
                    System.Diagnostics.Trace.WriteLine(
                        "PopulateSummariesByName: Error while adding summary " + info.Name + ": " + exc.ToString());
                    throw new Exception(
                        "PopulateSummariesByName: Error while adding summary " + info.Name + ": " + exc.ToString(), exc);
                }
            }
        }

        /// <summary>
        /// Pairs summaries and tables by index and adds a view of each table to the root level
        /// under the summary's name and description. Null arrays or arrays of different lengths add
        /// nothing and raise no error.
        /// </summary>
        public void AddTables(SummaryInfo[] summaries, QueryDataTable[] tables)
        {
            if ((summaries != null) && (tables != null) &&
                (summaries.Length == tables.Length))
            {
                for (int i = 0; i < summaries.Length; i++)
                {
                    rootTables.Add(summaries[i].Name, summaries[i].Description,
                        tables[i].CreateView());
                }
            }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Filter
        {
            get { return filter; }
        }

        public Type Schema
        {
            get { return schema; }
            set { schema = value; }
        }

        public Guid[] Storages
        {
            get { return storages; }
        }

        public SummaryInfo[] DefaultSummaries
        {
            get { return defaultSummaries; }
        }

        public AggregateInfo[] DefaultAggregates
        {
            get { return defaultAggregates; }
        }

        public SummaryInfo GetSummary(string summary)
        {
            if (summariesByName == null)
            {
                // Fallback to pre-2.0 behaviour.
                return Array.Find(defaultSummaries,
                    delegate(SummaryInfo a) { return a.Name == summary; }
                );
            }

            // Names are matched exactly through the dictionary; an unknown name returns null.
            if (summariesByName.ContainsKey(summary))
                 return summariesByName[summary];

            return null;
        }

        /// <summary>
        /// A path equal to one already stored throws InvalidOperationException, so each distinct
        /// path holds one level. The level is pointed back at its path and at this root before it
        /// is stored.
        /// </summary>
        public void Add(AnalysisPath path, AnalysisLevel tables)
        {
            if (data.ContainsKey(path))
                throw new InvalidOperationException(
                    Strings.Localizer["AnalysisRoot.PathAlreadyInHash"]);

            tables.Path = path;
            tables.Root = this;

            data.Add(path, tables);
        }

        public void Remove(AnalysisLevel level)
        {
            // The Hashtable indexer returns null for a missing key, so removing a level whose path
            // is not stored does nothing.
            if (data[level.Path] != null)
                data.Remove(level.Path);
        }

        public AnalysisLevel this[AnalysisPath path]
        {
            get { return (AnalysisLevel)data[path]; }
        }

        public AnalysisPath RootPath
        {
            get { return rootPath; }
            set { rootPath = value; }
        }

        public AnalysisLevel RootTables
        {
            get { return rootTables; }
            set { rootTables = value; }
        }

        protected Hashtable Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Writes attributes, then defaults (summaries, then aggregates), then storages, then data
        /// with one entry per stored path. Each entry holds the path followed by its level. The
        /// entry order follows the Hashtable's enumeration.
        /// </summary>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("analysis");
            writer.WriteAttributeString("name", name);
            writer.WriteAttributeString("filter", filter);
            writer.WriteAttributeString("schema", XmlSupport.GetTypeString(schema));

            writer.WriteStartElement("defaults");

            writer.WriteStartElement("summaries");
            foreach (SummaryInfo info in defaultSummaries)
                info.Write(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("aggregates");
            foreach (AggregateInfo info in defaultAggregates)
                info.Write(writer);
            writer.WriteEndElement();

            writer.WriteEndElement();

            writer.WriteStartElement("storages");
            foreach (Guid guid in storages)
                writer.WriteElementString("storage", guid.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("data");

            foreach (DictionaryEntry pair in data)
            {
                AnalysisPath key = (AnalysisPath)pair.Key;
                AnalysisLevel value = (AnalysisLevel)pair.Value;

                writer.WriteStartElement("entry");
                key.Write(writer);
                value.Write(writer);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reverses Write. If the reader is not on an analysis element, it returns without
        /// consuming anything. The children of analysis may come in any order, but any unknown
        /// child of analysis or defaults throws XmlException. When no summaries element is present,
        /// the name index is not built and GetSummary falls back to searching the array.
        /// </summary>
        public void Read(XmlReader reader)
        {
            if (reader.Name != "analysis")
                return;

            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "name":
                        name = reader.Value;
                        break;

                    case "filter":
                        filter = reader.Value;
                        break;

                    case "schema":
                        schema = XmlSupport.GetType(reader.Value);
                        break;
                }
            }
            reader.MoveToElement();

            reader.ReadStartElement("analysis");

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                switch (reader.Name)
                {
                    case "defaults":
                        reader.ReadStartElement("defaults");

                        while (reader.NodeType != XmlNodeType.EndElement)
                        {
                            switch (reader.Name)
                            {
                                case "summaries":
                                    // A self-closing summaries element gives an empty array.
                                    // Read() steps past it, and the index is still rebuilt so it
                                    // matches the empty array.
                                    if (reader.IsEmptyElement)
                                    {
                                        defaultSummaries = new SummaryInfo[0];
                                        reader.Read();
                                        this.PopulateSummariesByName();
                                        break;
                                    }
                                    reader.ReadStartElement("summaries");

                                    ArrayList summaries = new ArrayList();
                                    while (reader.NodeType != XmlNodeType.EndElement)
                                        summaries.Add(new SummaryInfo(reader));

                                    defaultSummaries = (SummaryInfo[])summaries.ToArray(typeof(SummaryInfo));
                                    reader.ReadEndElement();

                                    this.PopulateSummariesByName();
                                    break;

                                case "aggregates":
                                    if (reader.IsEmptyElement)
                                    {
                                        defaultAggregates = new AggregateInfo[0];
                                        reader.Read();
                                        break;
                                    }
                                    reader.ReadStartElement("aggregates");

                                    ArrayList aggregates = new ArrayList();
                                    while (reader.NodeType != XmlNodeType.EndElement)
                                        aggregates.Add(new AggregateInfo(reader));

                                    defaultAggregates = (AggregateInfo[])aggregates.ToArray(typeof(AggregateInfo));
                                    reader.ReadEndElement();
                                    break;

                                default:
                                    throw new XmlException(Strings.Localizer.GetFormat(
                                        "Xml.UnknownNodeFoundBeneath", reader.Name, "defaults"));
                            }
                        }

                        reader.ReadEndElement();
                        break;

                    case "storages":
                        // A self-closing storages element gives an empty array; otherwise each
                        // storage element's text is parsed as a Guid, and malformed text throws.
                        if (reader.IsEmptyElement)
                        {
                            storages = new Guid[0];
                            reader.Read();
                            break;
                        }
                        reader.ReadStartElement("storages");

                        ArrayList list = new ArrayList();
                        while (reader.NodeType != XmlNodeType.EndElement)
                            list.Add(new Guid(reader.ReadElementString("storage")));

                        storages = (Guid[])list.ToArray(typeof(Guid));
                        reader.ReadEndElement();
                        break;

                    case "data":
                        reader.ReadStartElement("data");

                        while (reader.NodeType != XmlNodeType.EndElement)
                        {
                            if (reader.Name == "entry")
                            {
                                reader.ReadStartElement("entry");
                                // The path is read first because the level is built with that
                                // path. Both are bound to this root, so the path equals paths
                                // created later against the same instance.
                                AnalysisPath key = new AnalysisPath(this, reader);
                                AnalysisLevel value = new AnalysisLevel(this, key, reader);

                                // The entry whose path is the lone view-less fragment becomes
                                // rootPath and rootTables, replacing whatever was there before.
                                if (key.IsRoot)
                                {
                                    rootPath = key;
                                    rootTables = value;
                                }

                                // Entries are added directly, without Add; a duplicate path makes
                                // Hashtable.Add throw.
                                data.Add(key, value);
                                reader.ReadEndElement();
                            }
                            else
                                reader.ReadElementString();
                        }

                        reader.ReadEndElement();
                        break;

                    default:
                        throw new XmlException(Strings.Localizer.GetFormat(
                            "Xml.UnknownNodeFoundBeneath", reader.Name, "analysis"));
                }
            }

            reader.ReadEndElement();
        }
    }
}
