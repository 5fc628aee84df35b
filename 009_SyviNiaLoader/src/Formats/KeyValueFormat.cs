/*
 * Splits a text line into key/value pairs through LoaderSupport and lets derived formats read
 * values by key, while tracking which keys were never read. Open creates the pair map and the
 * unused-key list. Each Extract or ExtractAutoValues call clears the map, refills it from one
 * line, adds that line's keys to the unused list and updates FieldCount. Field hands back a value
 * and removes its key from the unused list, so after parsing, UnusedFields holds the keys seen
 * since Open that no caller asked for. Close drops both collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyviNia.Loader.Formats
{
    public abstract class KeyValueFormat : TextFormat
    {
        /// <summary>
        /// Holds the keys seen since Open and not yet read through Field; it grows across lines and
        /// is kept free of repeats by RemoveDuplicates.
        /// </summary>
        protected List<string> UnusedFields = new List<string>();
        /// <summary>
        /// Holds key to value for the current line only.
        /// </summary>
        protected Dictionary<string, string> fieldIndexes;
        int fieldCount;

        private void RemoveDuplicates()
        {
            // Sorting puts equal keys next to each other, so a single pass that drops a key equal
            // to its successor leaves one copy of each; for example, b,a,b becomes a,b.
            UnusedFields.Sort();

            int c = 0;

            while (c < UnusedFields.Count - 1)
            {
                if (UnusedFields[c] == UnusedFields[c + 1])
                    UnusedFields.RemoveAt(c);
                else c++;
            }
        }

        /// <summary>
        /// Collapses each key's tab-separated values into their distinct items in first-seen order,
        /// so a value x, Y, x becomes x, Y. The map is replaced by a new one with the same keys, so
        /// FieldCount and UnusedFields stay as they were.
        /// </summary>
        public void RemoveDuplicateValues()
        {
            Dictionary<string, string> Uniquespairs = new Dictionary<string, string>();
            String temp = string.Empty;
            foreach (var pair in fieldIndexes.Keys)
            {
                temp = fieldIndexes[pair];
                if (fieldIndexes[pair].Contains("\t"))
                {
                    var distinctValues = fieldIndexes[pair].Split('\t').Distinct().ToArray();
                    temp = string.Empty;
                    foreach (var item in distinctValues)
                        temp += "\t" + item;
                    // Strips the leading tab added by the loop, and also tabs left by empty items
                    // at either end.
                    temp = temp.Trim('\t');
                }
                    
                Uniquespairs.Add(pair, temp);
            }

            fieldIndexes = Uniquespairs;
        }

        public override bool Open()
        {
            this.fieldCount = 0;
            this.fieldIndexes = new Dictionary<string, string>();
            this.UnusedFields = new List<string>();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            this.fieldIndexes = null;
            this.UnusedFields = null;
        }

        protected int FieldCount
        {
            get
            {
                return this.fieldCount;
            }
        }

        protected string Field(string name)
        {
            if (this.fieldIndexes.ContainsKey(name))
            {
                // Reading a key marks it as used; a missing key returns an empty string and leaves
                // the list unchanged.
                this.UnusedFields.Remove(name);
                return this.fieldIndexes[name];
            }
            else
                return "";
        }

        protected bool Contains(string name)
        {
            return this.fieldIndexes.ContainsKey(name);
        }

        protected void Extract(string line, string separator, string kvseparator, 
                               char keydelimiter, char valuedelimiter,
                               bool QuoteRemover = false, bool combineMultiKeyValues = false)
        {
            // Clearing first means keys from the previous line never survive into this one.
            this.fieldIndexes.Clear();
            LoaderSupport.ExtractKeyValues(this.fieldIndexes, line, separator, kvseparator, keydelimiter, valuedelimiter, QuoteRemover, combineMultiKeyValues);
            this.UnusedFields.AddRange(this.fieldIndexes.Keys);
            RemoveDuplicates();
            this.fieldCount = fieldIndexes.Count;
        }

        protected void Extract(string line, string separator, string kvseparator)
        {
            // Passes '\0' as the key delimiter and a double quote as the value delimiter.
            Extract(line, separator, kvseparator, '\0', '"');
        }

        protected void ExtractAutoValues(string line, string separator, string kvseparator)
        {
            ExtractAutoValues(line, separator, kvseparator, '\0');
        }

        protected void ExtractAutoValues(string line, string separator, string kvseparator, char keydelimiter)
        {
            this.fieldIndexes.Clear();
            LoaderSupport.ExtractKeyValuesAutoRemoveSDQuotes(this.fieldIndexes, line, separator, kvseparator, keydelimiter);
            this.UnusedFields.AddRange(this.fieldIndexes.Keys);
            RemoveDuplicates();
            this.fieldCount = fieldIndexes.Count;
        }

        protected void ExtractAutoValues(string line, string separator, string kvseparator, char keydelimiter, char valuedelimiter)
        {
            this.fieldIndexes.Clear();
            LoaderSupport.ExtractKeyValuesAutoRemoveSDQuotes(this.fieldIndexes, line, separator, kvseparator, keydelimiter, valuedelimiter);
            this.UnusedFields.AddRange(this.fieldIndexes.Keys);
            RemoveDuplicates();
            this.fieldCount = fieldIndexes.Count;
        }

        protected void Extract(string line, LoaderSupport.ExtractKeyValueOptions options)
        {
            this.fieldIndexes.Clear();
            LoaderSupport.ExtractKeyValues(this.fieldIndexes, line, options);
            this.UnusedFields.AddRange(this.fieldIndexes.Keys);
            RemoveDuplicates();
            this.fieldCount = fieldIndexes.Count;
        }

        protected void Extract(string line, string[] separators, string kvseparator, 
                               char keydelimiter, char valuedelimiter)
        {
            this.fieldIndexes.Clear();
            LoaderSupport.ExtractKeyValues(this.fieldIndexes, line, separators, kvseparator, keydelimiter, valuedelimiter);
            this.UnusedFields.AddRange(this.fieldIndexes.Keys);
            RemoveDuplicates();
            this.fieldCount = fieldIndexes.Count;
        }
    }
}
