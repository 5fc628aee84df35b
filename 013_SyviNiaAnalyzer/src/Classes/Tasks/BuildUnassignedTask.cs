/*
 * Finds alias keys that no entry of an alias resolves, by scanning stored tables. The constructor
 * opens the chosen alias and every StringAlias parent above it, root first. Open turns the root
 * alias's bindings into a list of storage-table-column items. Each Process call runs one count
 * query on the next item and pushes every resulting value through the alias chain, collecting
 * those that end on the last alias's Unknown entry. Position and Size drive progress, IsActive
 * turns false once every item has been processed, and callers read Unassigned afterwards.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using SyviNia.Analyzer.Resources;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Database;
using SyviNia.Library;

namespace SyviNia.Analyzer.Classes.Tasks
{
    public class BuildUnassignedTask
        : Task
    {
        #region Fields

        /// <summary>
        /// Alias chain opened through resolver, ordered from the topmost parent at index 0 down to
        /// the alias passed to the constructor at the last index.
        /// </summary>
        private AliasAccess[] alias;
        private AliasResolver resolver;
        private QueryEngine engine;
        /// <summary>
        /// Index of the next entry in tables; Process advances it even when the query throws or the
        /// task is stopped.
        /// </summary>
        private int position = 0;

        private string[] storages;
        /// <summary>
        /// TableItem entries built by Open, one per binding that matched a table, so one table can
        /// appear more than once.
        /// </summary>
        private ArrayList tables = new ArrayList();
        /// <summary>
        /// Keys left without an assignment, in the order tables were processed; nothing checks for
        /// an existing entry, so the same key can be added again from another table.
        /// </summary>
        private StringCollection unassigned = new StringCollection();

        #endregion

        #region Constructors and instance handling

        public BuildUnassignedTask(Alias alias, string[] storages)
        {
            this.storages = storages;
            this.resolver = new AliasResolver();
            ArrayList aliases = new ArrayList(new AliasAccess[] { resolver.Open(alias) });
            // Walks up the parent links, inserting each parent at the front, so for a chain root,
            // middle, chosen the array becomes [root, middle, chosen].
            while (alias is StringAlias && ((StringAlias)alias).HasParent)
            {
                alias = Analyzer.Aliases[((StringAlias)alias).Parent];
                aliases.Insert(0, resolver.Open(alias));
            }
            this.alias = (AliasAccess[])aliases.ToArray(typeof(AliasAccess));
        }

        #endregion

        #region Task Implementation

        public override string Name
        {
            get
            {
                return Strings.Localizer["BuildUnassignedTask.Name"];
            }
        }
        public override string CurrentAction
        {
            get
            {
                // Returns null once every item has been processed, so callers must handle a
                // missing action.
                if (position >= Size) return null;
                TableItem tableItem = (TableItem)tables[position];
                return Strings.Localizer.GetFormat(
                    "BuildUnassignedTask.ProcessingStorageTable",
                    Path.GetFileName(tableItem.Storage.Location),
                    tableItem.Table.Name
                    );
            }
        }
        public override void Open()
        {
            engine = new QueryEngine(); ;
            unassigned.Clear();
            tables.Clear();
            foreach (string st in storages)
            {
                // A storage already open in the analyzer is reused; otherwise the string is opened
                // directly.
                Storage s = Analyzer.Storages[st];
                if (s == null)
                {
                    s = Storage.Open(st);
                }
                foreach (Table table in s.GetTables())
                {
                    // Column summaries are used only by the display-name branch below, which
                    // matches binding names against them.
                    Summaries sums = Summaries.Get(table.OriginType, FieldDef.ToStrings(table.Fields), false, true);
                    // Only the root alias's bindings select columns; a null root adds nothing for
                    // this storage.
                    if (this.alias[0] != null)
                    {
                        foreach (AliasBinding binding in this.alias[0].Alias.Bindings)
                        {
                            try
                            {
                                // Three binding forms are accepted: a wildcard schema with an
                                // expression, a wildcard schema with only a display name, or a
                                // specific schema that must equal the table's schema name;
                                // expressions must also validate against the table.
                                if (binding.Schema == "*" && binding.Expression != "")
                                {
                                    if (MemberValidator.Validate(binding.Expression, table))
                                    {
                                        tables.Add(new TableItem(s, table, binding.Expression));
                                    }
                                }
                                else if (binding.Schema == "*" && binding.DisplayName != "")
                                {
                                    int n = sums.Keys.Length;
                                    // Scans keys from last to first and compares names
                                    // case-insensitively; every matching column is added, so two
                                    // keys with the same name give two items.
                                    while (--n > -1)
                                    {
                                        if (String.Compare(((ColumnInfo)sums.Keys[n]).Name, binding.DisplayName, true) == 0)
                                        {
                                            tables.Add(new TableItem(s, table, ((ColumnInfo)sums.Keys[n]).Expression));
                                        }
                                    }
                                }
                                else if (binding.Schema == DisplayNameAttribute.GetSchemaName(table.OriginType) && MemberValidator.Validate(binding.Expression, table))
                                {
                                    tables.Add(new TableItem(s, table, binding.Expression));
                                }
                            }
                            catch
                            {
                                System.Diagnostics.Trace.WriteLine("Build unassigned list: Alias contained an invalid binding string: " + binding.ToString());
                                // ignore invalid expressions
                            }
                        }
                    }
                }
            }
        }
        public override void Process()
        {
            TableItem ti = (TableItem)tables[position];
            try
            {
                // A fresh engine per table, stored in the field so Stop can abort it while Execute
                // runs.
                engine = new QueryEngine();
                engine.Schema = ti.Table.OriginType;
                engine.Queries.Clear();
                // Query of the binding's column plus a count over all columns; only the first item
                // of each result row is used below.
                QueryDefinition query = new QueryDefinition(
                    ti.Table.OriginType,
                    new Column[]
                    {
                        new Column(ti.Column),
                        new Column(Column.All, Aggregate.Count)
                    });
                engine.Queries.Add(query);
                using (TableReader reader = ti.Storage.GetReader(ti.Table))
                {
                    engine.Execute(reader);
                }
                // A stop during Execute discards the results; the finally block still advances
                // position.
                if (State != TaskState.Running) return;
                foreach (DataRow row in ((DataTable)engine.GetResults()[0]).Rows)
                {
                    object key = null;
                    // IP address values stay as objects so the alias lookups receive them as
                    // addresses; everything else is passed as its string form.
                    if (row.ItemArray[0] is System.Net.IPAddress || row.ItemArray[0] is IPv4)
                    {
                        key = row.ItemArray[0];
                    }
                    else key = row.ItemArray[0].ToString();
                    // Maps the key through every alias but the last, root first; an alias without
                    // a matching entry leaves the key unchanged. With [root, middle, chosen], a
                    // value is rewritten by root, then middle, then checked against chosen.
                    for (int i = 0; i < alias.Length - 1; i++)
                    {
                        AliasEntry entry = alias[i].GetEntry(key);
                        if (entry != null)
                        {
                            key = entry.Key;
                        }
                    }
                    // A key counts as unassigned when the last alias returns its own Unknown
                    // entry, compared by reference.
                    if (alias[alias.Length - 1].GetEntry(key) == alias[alias.Length - 1].Alias.Unknown)
                    {
                        unassigned.Add(key.ToString());
                    }
                }
            }
            finally
            {
                // Clearing engine here makes Stop skip the abort between tables.
                engine = null;
                position++;
            }
        }
        public override void Close()
        {
            // Results are kept only if the task still reports running when closed; otherwise the
            // collection is emptied.
            if (!IsRunning) unassigned.Clear();
        }
        public override void Stop()
        {
            base.Stop();
            if (engine != null)
            {
                engine.Abort();
            }
        }

        public override bool IsActive
        {
            get
            {
                return base.IsActive && position < tables.Count;
            }
        }
        public override bool ShowSynopsis
        {
            get
            {
                return false;
            }
        }
        protected override long Position
        {
            get
            {
                return position;
            }
        }
        protected override long Size
        {
            get
            {
                return tables.Count;
            }
        }

        public string[] Storages
        {
            get
            {
                return storages;
            }
            set
            {
                storages = value;
            }
        }
        public StringCollection Unassigned
        {
            get
            {
                return unassigned;
            }
        }

        public override void Assign(Task source)
        {
            // Copies only the inputs; tables and results are rebuilt by Open. Array.Clone is
            // shallow, so both tasks share the same AliasAccess objects.
            storages = (string[])((BuildUnassignedTask)source).storages.Clone();
            alias = (AliasAccess[])((BuildUnassignedTask)source).alias.Clone();
        }

        #endregion

        #region Private TableItem class

        /// <summary>
        /// One unit of work for Process: a storage, one of its tables and the column expression to
        /// count.
        /// </summary>
        private class TableItem
        {
            public Storage Storage;
            public Table Table;
            public string Column;
            public TableItem(Storage storage, Table table, string column)
            {
                this.Storage = storage;
                this.Table = table;
                this.Column = column;
            }
        }

        #endregion
    }
}
