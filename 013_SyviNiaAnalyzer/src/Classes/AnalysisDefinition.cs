/*
 * Keeps named analysis definitions grouped by schema type, saves and loads them as XML, and stores
 * or restores a running analysis. AnalysisDefinitionHash maps each schema Type to a list of
 * AnalysisDefinition objects. Its Write and Read walk that map as nested collection elements and
 * hand each definition its own element; the definition gets its schema from the enclosing
 * collection. SuspendedAnalysis pairs a QueryEngine with a processed-item counter. Suspend keeps
 * one SuspendedAnalysisRecord per schema, rewriting a matching record or appending a new one.
 * Resume rebuilds engine and counter from a record's gzip data and takes summaries, aggregates and
 * fields from the record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;
using System.Xml;
using System.IO;
using SyviNia.Database;
using ICSharpCode.SharpZipLib.GZip;

namespace SyviNia.Analyzer.Classes
{
    public class AnalysisDefinitionHash : ISyviNiaXml
    {
        /// <summary>
        /// Keys are schema Types and values are ArrayLists of AnalysisDefinition. Add creates each
        /// list on first use, and Read replaces the whole contents.
        /// </summary>
        private Hashtable schemaHash;

        public AnalysisDefinitionHash()
        {
            schemaHash = new Hashtable();
        }

        public AnalysisDefinitionHash(XmlReader reader) : this()
        {
            Read(reader);
        }

        /// <summary>
        /// ToArray builds a new array, so callers get a snapshot in list order. A schema with no
        /// list gives a zero-length array, never null.
        /// </summary>
        public AnalysisDefinition[] GetDefinitions(Type schema)
        {
            ArrayList list = (ArrayList)schemaHash[schema];
            if (list != null)
            {
                return (AnalysisDefinition[])list.ToArray(typeof(AnalysisDefinition));
            }
            else
            {
                return new AnalysisDefinition[0];
            }
        }

        /// <summary>
        /// Names are unique within one schema. Adding a name that already exists replaces that
        /// entry in place, so [A, B] plus a new B stays two entries with B still second.
        /// </summary>
        public void Add(AnalysisDefinition def)
        {
            ArrayList list = (ArrayList)schemaHash[def.Schema];
            if (list == null)
            {
                list = new ArrayList();
                // The null check above means the key is absent here, so Hashtable.Add cannot hit a
                // duplicate key.
                schemaHash.Add(def.Schema, list);
            }

            int index = -1;
            for (int i = 0; i < list.Count; i++)
            {
                if (((AnalysisDefinition)list[i]).Name.Equals(def.Name))
                {
                    index = i;
                    break;
                }
            }

            if (index != -1)
            {
                list[index] = def;
            }
            else
            {
                list.Add(def);
            }
        }

        /// <summary>
        /// Matches by name only within the definition's schema. Because Add keeps names unique, at
        /// most one entry goes. An emptied list stays in the map and is still written as an empty
        /// collection.
        /// </summary>
        public void Remove(AnalysisDefinition def)
        {
            ArrayList list = (ArrayList)schemaHash[def.Schema];
            if (list == null)
            {
                return;
            }

            for (int i = list.Count - 1; i > -1; i--)
            {
                if (((AnalysisDefinition)list[i]).Name == def.Name)
                {
                    list.RemoveAt(i);
                    return;
                }
            }
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("analysisDefinitionHash");

            // Hashtable enumeration order is not defined, so collections may be written in any
            // order. Definitions inside each collection keep list order.
            IDictionaryEnumerator enumerator = schemaHash.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Type schema = (Type)enumerator.Key;
                writer.WriteStartElement("analysisDefinitionCollection");
                writer.WriteAttributeString("type", XmlSupport.GetTypeString(schema));
                foreach (AnalysisDefinition def in GetDefinitions(schema))
                {
                    def.Write(writer);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// The reader must sit on the analysisDefinitionHash start element. Existing contents are
        /// cleared before anything is read.
        /// </summary>
        public void Read(XmlReader reader)
        {
            reader.ReadStartElement("analysisDefinitionHash");
            schemaHash.Clear();

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                if (reader.Name == "analysisDefinitionCollection")
                {
                    Type schema = null;

                    // Only the "type" attribute is used and others are skipped. Without it, schema
                    // stays null.
                    for (bool ret = reader.MoveToFirstAttribute(); ret; ret = reader.MoveToNextAttribute())
                    {
                        switch (reader.Name)
                        {
                            case "type":
                                schema = XmlSupport.GetType(reader.Value);
                                break;
                        }
                    }

                    // Returns from the attributes to the element node so that IsEmptyElement and
                    // ReadStartElement act on the element itself.
                    reader.MoveToElement();

                    // This must be captured before ReadStartElement moves past the node. A
                    // self-closing element has no end tag, so both the child loop and
                    // ReadEndElement are skipped for it.
                    bool emptyCollection = reader.IsEmptyElement;
                    reader.ReadStartElement("analysisDefinitionCollection");
                    ArrayList definitions = new ArrayList();
                    while (!emptyCollection && reader.NodeType != XmlNodeType.EndElement)
                    {
                        // Each AnalysisDefinition constructor consumes its own element, which
                        // advances the reader. It is given the schema because its XML does not
                        // carry one.
                        definitions.Add(new AnalysisDefinition(schema, reader));
                    }

                    // Hashtable.Add throws if the same type appears in two collections of one
                    // document.
                    schemaHash.Add(schema, definitions);

                    if (!emptyCollection)
                    {
                        reader.ReadEndElement();
                    }
                }
                else
                {
                    // Any node other than a collection element ends the read at once, leaving the
                    // reader on that node.
                    return;
                }
            }

            reader.ReadEndElement();
        }

    }

    /// <summary>
    /// Orders definitions by Name with string.CompareTo. Both arguments must be AnalysisDefinition,
    /// or the casts throw.
    /// </summary>
    public class AnalysisDefinitionNameComparer : IComparer
    {
        #region IComparer Members

        public int Compare(object x, object y)
        {
            return ((AnalysisDefinition)x).Name.CompareTo(((AnalysisDefinition)y).Name);
        }

        #endregion
    }

    /// <summary>
    /// A named set of key summaries and aggregates for one schema. The arrays are kept exactly as
    /// given, and the properties return them the same way.
    /// </summary>
    public class AnalysisDefinition : ISyviNiaXml
    {
        private string name;
        private Type schema;
        private SummaryInfo[] keys;
        private AggregateInfo[] aggregates;

        public AnalysisDefinition(string name, Type schema, SummaryInfo[] keys, AggregateInfo[] aggregates)
        {
            this.name = name;
            this.schema = schema;
            this.keys = keys;
            this.aggregates = aggregates;
        }

        /// <summary>
        /// Schema comes from the caller and the rest comes from Read. If the reader is not on an
        /// analysisDefinition element, name, keys and aggregates stay null.
        /// </summary>
        public AnalysisDefinition(Type schema, XmlReader reader)
        {
            this.schema = schema;
            Read(reader);
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public Type Schema
        {
            get
            {
                return schema;
            }
        }

        public SummaryInfo[] Keys
        {
            get
            {
                return keys;
            }
        }

        public AggregateInfo[] Aggregates
        {
            get
            {
                return aggregates;
            }
        }

        /// <summary>
        /// Produces analysisDefinition with a name attribute, then a summaries child and an
        /// aggregates child. The schema is not written. Keys and aggregates must be non-null for
        /// the loops.
        /// </summary>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("analysisDefinition");
            writer.WriteAttributeString("name", Name);

            writer.WriteStartElement("summaries");
            foreach (SummaryInfo summary in keys)
            {
                summary.Write(writer);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("aggregates");
            foreach (AggregateInfo agg in aggregates)
            {
                agg.Write(writer);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Expects summaries before aggregates, the order Write produces.
        /// </summary>
        public void Read(XmlReader reader)
        {
            if (reader.Name == "analysisDefinition")
            {
                for (bool ret = reader.MoveToFirstAttribute(); ret; ret = reader.MoveToNextAttribute())
                {
                    switch (reader.Name)
                    {
                        case "name":
                            name = reader.Value;
                            break;
                    }
                }

                reader.MoveToElement();
                reader.ReadStartElement("analysisDefinition");

                ArrayList keysList = new ArrayList();
                // Same empty-element handling as the collection read: a self-closing summaries
                // element has no end tag to consume.
                bool emptyKeys = reader.IsEmptyElement;
                reader.ReadStartElement("summaries");
                while (!emptyKeys && reader.NodeType != XmlNodeType.EndElement)
                {
                    keysList.Add(new SummaryInfo(reader));
                }
                if (!emptyKeys)
                {
                    reader.ReadEndElement();
                }

                ArrayList aggregatesList = new ArrayList();
                bool emptyAggregates = reader.IsEmptyElement;
                reader.ReadStartElement("aggregates");
                while (!emptyAggregates && reader.NodeType != XmlNodeType.EndElement)
                {
                    aggregatesList.Add(new AggregateInfo(reader));
                }
                if (!emptyAggregates)
                {
                    reader.ReadEndElement();
                }

                // A section with no children yields a zero-length array, not null.
                keys = (SummaryInfo[])keysList.ToArray(typeof(SummaryInfo));
                aggregates = (AggregateInfo[])aggregatesList.ToArray(typeof(AggregateInfo));

                // Consumes the closing analysisDefinition tag so the caller's loop sees the next
                // sibling or its own end tag.
                reader.ReadEndElement();
            }
        }
    }

    /// <summary>
    /// A resumable analysis: the engine state plus a count of items fed to it, with the summaries,
    /// aggregates and fields that go with it.
    /// </summary>
    public class SuspendedAnalysis : ISyviNiaBinary
    {
        private QueryEngine engine;
        private SummaryInfo[] summaries;
        private AggregateInfo[] aggregates;
        private FieldDef[] fields;

        /// <summary>
        /// Counts Process calls. It is saved and loaded together with the engine state.
        /// </summary>
        private long itemsProcessed;

        /// <summary>
        /// Used by Resume, which fills the engine and counter through BinarySupport.Read before
        /// setting the arrays.
        /// </summary>
        public SuspendedAnalysis()
        {
        }

        public SuspendedAnalysis(QueryEngine engine, SummaryInfo[] summaries, AggregateInfo[] aggregates, FieldDef[] fields)
        {
            this.engine = engine;
            this.summaries = summaries;
            this.aggregates = aggregates;
            this.fields = fields;
        }

        public QueryEngine Engine
        {
            get
            {
                return engine;
            }
            set
            {
                engine = value;
            }
        }

        public SummaryInfo[] Summaries
        {
            get
            {
                return summaries;
            }
            set
            {
                summaries = value;
            }
        }

        public AggregateInfo[] Aggregates
        {
            get
            {
                return aggregates;
            }
            set
            {
                aggregates = value;
            }
        }

        public FieldDef[] Fields
        {
            get
            {
                return fields;
            }
            set
            {
                fields = value;
            }
        }

        public long ItemsProcessed
        {
            get
            {
                return itemsProcessed;
            }
            set
            {
                itemsProcessed = value;
            }
        }

        /// <summary>
        /// Engine must be set first. The counter rises only after the engine accepts the item.
        /// </summary>
        public void Process(object item)
        {
            engine.Process(item);
            itemsProcessed++;
        }

        public void Suspend(Storage storage)
        {
            Suspend(storage, this);
        }

        public static void Suspend(Storage storage, QueryEngine engine, SummaryInfo[] summaries,
            AggregateInfo[] aggregates, FieldDef[] fields)
        {
            Suspend(storage, new SuspendedAnalysis(engine, summaries, aggregates, fields));
        }

        /// <summary>
        /// Keeps at most one record per schema. The table is created on first use, and in that case
        /// no scan is needed. Otherwise the scan stops at the first record with the same schema,
        /// and a match switches from appending to rewriting.
        /// </summary>
        public static void Suspend(Storage storage, SuspendedAnalysis analysis)
        {
            bool canRewrite = false;
            SuspendedAnalysisRecord rec = new SuspendedAnalysisRecord(analysis);
            Table table = storage.GetTable(typeof(SuspendedAnalysisRecord));
            if (table == null)
            {
                table = storage.CreateTable(typeof(SuspendedAnalysisRecord));
            }
            else
            {
                using (TableReader reader = storage.GetReader(table, StorageOptions.ReadOnce | StorageOptions.UseCache))
                {
                    foreach (SuspendedAnalysisRecord rec2 in reader)
                    {
                        if (rec2.Schema == rec.Schema)
                        {
                            canRewrite = true;
                            break;
                        }
                    }
                }
            }

            if (canRewrite)
            {
                TableRewriter rewriter = new TableRewriter(storage, table);
                rewriter.Execute(new TableRewriterCallback(SuspendRewriteCallback), rec);
            }
            else
            {
                storage.Write(rec);
            }
        }

        /// <summary>
        /// userData is the new record. On a schema match it replaces the existing record through an
        /// Update action. Every other record gets Continue and is left as it is.
        /// </summary>
        private static void SuspendRewriteCallback(object userData, object existingRecord, ref RewriteAction action, ref object newRecord)
        {
            if (((SuspendedAnalysisRecord)userData).Schema == ((SuspendedAnalysisRecord)existingRecord).Schema)
            {
                newRecord = userData;
                action = RewriteAction.Update;
            }
            else
            {
                action = RewriteAction.Continue;
            }
        }

        /// <summary>
        /// Writes the analysis straight to the stream through BinarySupport, with no table and no
        /// lookup of an existing entry.
        /// </summary>
        public static void Suspend(Stream stream, QueryEngine engine, SummaryInfo[] summaries,
            AggregateInfo[] aggregates, FieldDef[] fields)
        {
            BinarySupport.Write(stream, new SuspendedAnalysis(engine, summaries, aggregates, fields));
        }

        /// <summary>
        /// Returns null when the table does not exist or no record has this schema. The first
        /// matching record wins, and its data stream is closed after it is read.
        /// </summary>
        public static SuspendedAnalysis Resume(Storage storage, Type schema)
        {
            Table table = storage.GetTable(typeof(SuspendedAnalysisRecord));
            if (table == null)
            {
                return null;
            }

            using (TableReader reader = storage.GetReader(table))
            {
                foreach (SuspendedAnalysisRecord rec in reader)
                {
                    if (rec.Schema == schema)
                    {
                        SuspendedAnalysis result = Resume(rec, rec.Data);
                        rec.Data.Close();
                        return result;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The stream must hold gzip-compressed binary engine state and counter. Summaries,
        /// aggregates and fields come from the record's analysis, because Write stores only the
        /// engine and the count.
        /// </summary>
        public static SuspendedAnalysis Resume(SuspendedAnalysisRecord record, Stream stream)
        {
            SuspendedAnalysis result = new SuspendedAnalysis();
            using (Stream gzipStream = new GZipInputStream(stream))
            {
                BinarySupport.Read(gzipStream, result);
            }
            result.Summaries = record.Analysis.Summaries;
            result.Aggregates = record.Analysis.Aggregates;
            result.Fields = record.Analysis.Fields;
            return result;
        }

        /// <summary>
        /// Engine state first, then the counter as Int64. Read must follow the same order.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            engine.Write(writer);
            writer.Write(itemsProcessed);
        }

        public void Read(BinaryReader reader)
        {
            // A fresh engine is made on every Read, so any previous engine state is dropped.
            engine = new QueryEngine();
            engine.Read(reader);

            itemsProcessed = reader.ReadInt64();
        }
    }

}
