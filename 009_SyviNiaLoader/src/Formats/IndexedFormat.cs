/*
 * Reads delimited records by column name: a header is turned into a name-to-position map, and
 * typed getters then look up a row's value by that name. Open must run first, since it creates the
 * map; BuildIndex fills it from a header's names, and GetInt32, GetIP and Get read rows against
 * it. Each getter falls back to a default (0, IPAddress.Any or an empty string) when the name is
 * unknown, the row is too short or the value does not parse, so a lookup does not throw to its
 * caller. Close drops the map after the base class closes.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace SyviNia.Loader.Formats
{
    public abstract class IndexedFormat : TextFormat
    {
        /// <summary>
        /// Maps each column name to its zero-based position; null outside the Open to Close span.
        /// </summary>
        Dictionary<string, int> fieldIndexes;
        int requiredFieldCount;
        public override bool Open()
        {
            // Both the count and the map are reset, so a reopened format starts with no header.
            this.requiredFieldCount = 0;
            this.fieldIndexes = new Dictionary<string, int>();
            return base.Open();
        }

        public override void Close()
        {
            base.Close();
            this.fieldIndexes = null;
        }

        protected int RequiredFieldCount
        {
            get
            {
                return this.requiredFieldCount;
            }
        }

        protected int GetIndex(string name)
        {
            if (this.fieldIndexes.ContainsKey(name) == false)
                return -1;
            else
                return this.fieldIndexes[name];
        }

        protected int GetInt32(string[] fields, string name)
        {
            try
            {
                if (this.fieldIndexes.ContainsKey(name))
                {
                    int index = this.fieldIndexes[name];
                    // A row shorter than the header yields 0 instead of an index error; for
                    // example, two fields with the name mapped to position 2.
                    if (index > fields.Length - 1)
                        return 0;
                    else
                    {
                        string field = fields[index];
                        if (field.Length == 0)
                            return 0;
                        else
                        {
                            int outInt = 0;
                            if (Int32.TryParse(field, out outInt))
                                return outInt;
                            else
                                return 0;
                        }
                    }
                }
                else
                    return 0;
            }
            catch
            {
                // Any exception, such as a null fields array or a map not yet created by Open,
                // also ends in the default.
                return 0;
            }
        }

        protected IPAddress GetIP(string[] fields, string name)
        {
            try
            {
                if (this.fieldIndexes.ContainsKey(name))
                {
                    int index = this.fieldIndexes[name];
                    if (index > fields.Length - 1)
                        return IPAddress.Any;
                    else
                    {
                        IPAddress outAddress;
                        if (IPAddress.TryParse(fields[index], out outAddress))
                            return outAddress;
                        else
                            return IPAddress.Any;
                    }
                }
                else
                    return IPAddress.Any;
            }
            catch
            {
                return IPAddress.Any;
            }
        }

        protected string Get(string[] fields, string name)
        {
            try
            {
                if (this.fieldIndexes.ContainsKey(name))
                {
                    int index = this.fieldIndexes[name];
                    if (index > fields.Length - 1)
                        return "";
                    else
                        return fields[index];
                }
                else
                    return "";
            }
            catch
            {
                return "";
            }
        }

        protected void BuildIndex(string[] names)
        {
            this.fieldIndexes.Clear();
            for (int c = 0; c < names.Length; c++)
                this.fieldIndexes[names[c]] = c;
            // Counts every name in the header, duplicates included.
            this.requiredFieldCount = names.Length;
        }

        protected bool DoWeHaveAFieldList()
        {
            // True once a non-empty header has been indexed since Open.
            return this.fieldIndexes.Count > 0;
        }
    }
}
