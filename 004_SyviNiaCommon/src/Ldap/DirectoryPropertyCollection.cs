using System;
using System.Collections.Generic;

namespace SyviNia.Common.Ldap
{
    /// <summary>
    /// A collection of directory properties which is capable of representing multiple properties
    /// per key
    /// </summary>
    public class DirectoryPropertyCollection
    {
        /// <summary>
        /// Ordered list of keys and objects 
        /// </summary>
        private List<KeyValuePair<string, object[]>> ordered = new List<KeyValuePair<string, object[]>>();

        /// <summary>
        /// Hashed lookup table of objects
        /// </summary>
        private Dictionary<string, object[]> hash = new Dictionary<string, object[]>();

        /// <summary>
        /// Construct a new directory property collection
        /// </summary>
        public DirectoryPropertyCollection()
        {
        }

        /// <summary>
        /// Add a new value to the collection
        /// </summary>
        public void Add(string key, object[] value)
        {
            // Keys are lowercased in both stores so lookups ignore case. A repeated key adds a
            // second ordered entry, but the hash keeps only the latest value, so Count can exceed
            // the number of distinct keys.
            ordered.Add(new KeyValuePair<string, object[]>(key.ToLower(), value));
            hash[key.ToLower()] = value;
        }

        /// <summary>
        /// Number of entries in the property collection
        /// </summary>
        public int Count
        {
            get { return ordered.Count; }
        }

        /// <summary>
        /// Sort the collection by property names
        /// </summary>
        public void Sort()
        {
            // Only the ordered list is sorted, which affects index access through GetKey and
            // GetValue; hash lookups are unchanged.
            ordered.Sort(delegate(KeyValuePair<string, object[]> a, KeyValuePair<string, object[]> b)
            {
                return a.Key.CompareTo(b.Key);
            });
        }

        /// <summary>
        /// Find values by key
        /// </summary>
        public object[] this[string key]
        {
            get
            {
                // A missing key returns null rather than throwing; a null key throws.
                if (hash.ContainsKey(key.ToLower()))
                {
                    return hash[key.ToLower()];
                }
                return null;
            }
        }

        /// <summary>
        /// Retrieve the key from a given index
        /// </summary>
        public string GetKey(int index)
        {
            return ordered[index].Key;
        }

        /// <summary>
        /// Retrieve the value from a given index
        /// </summary>
        public object[] GetValue(int index)
        {
            return ordered[index].Value;
        }

        /// <summary>
        /// Check if the collection contains a key
        /// </summary>
        public bool ContainsKey(string k)
        {
            // Like the indexer, k is lowercased here, so the lookup ignores case.
            return hash.ContainsKey(k.ToLower());
        }

        /// <summary>
        /// Clear the contents of the collection
        /// </summary>
        public void Clear()
        {
            ordered.Clear();
            hash.Clear();
        }

        /// <summary>
        /// Convert a value to its concated string representation
        /// </summary>
        private string AsString(object[] v)
        {
            if (v == null)
            {
                return null;
            }

            string s = "";
            foreach (object o in v)
            {
                // Values are joined with ", ": {"a","b"} gives "a, b" and an empty array gives "".
                // A null element throws.
                s += o.ToString() + ", ";
            }

            if(s.Length > 0)
            {
                // Removes the trailing ", " added after the last value.
                s = s.Substring(0, s.Length - 2);
            }

            return s;
        }

        /// <summary>
        /// Convert a property value to its concated string representation
        /// </summary>
        public string AsString(string key)
        {
            return AsString(this[key]);
        }

        /// <summary>
        /// Retrieve all the property values for a given key
        /// </summary>
        public string[] AsStrings(string key)
        {
            object[] results = this[key];
            // null means the key is absent, which is distinct from a key that has an empty value
            // array.
            if(results == null)
            {
                return null;
            }
            string[] strings = new String[results.Length];
            for(int i = 0; i < results.Length; i++)
            {
                strings[i] = results[i].ToString();
            }
            return strings;
        }
    }
}
