using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SyviNia.Common.Ldap
{
    /// <summary>
    /// An LDAP filter using LDIF structure
    /// </summary>
    public class LdifFilter
    {
        /// <summary>
        /// An LDAP filter comparison operator
        /// </summary>
        private enum LdapFilterComparison
        {
            Equal,
            Approx,
            GreaterEqual,
            LessEqual
        }

        /// <summary>
        /// An LDAP filter operator for combining filters
        /// </summary>
        private enum LdapFilterOperator
        {
            And,
            Or,
            Not
        }

        /// <summary>
        /// The LDAP Filter Node parsed from the supplied filter expression
        /// </summary>
        private FilterNode rootNode;
        /// <summary>
        /// The filter expression used with this instance
        /// </summary>
        private string filter;

        /// <summary>
        /// Creates an instance of the LDAP filter using the supplied filter expression
        /// </summary>
        /// <param name="filter">The filter expression in LDIF format</param>
        public LdifFilter(string filter)
        {
            this.filter = filter;
            // The expression is parsed once, up front, so syntax errors surface from the
            // constructor rather than from Allow.
            rootNode = Parse(filter);
        }

        /// <summary>
        /// Gets the filter expression used with this instance
        /// </summary>
        public string Filter
        {
            get { return filter; }
        }

        /// <summary>
        /// Checks whether the supplied entity matches this filter
        /// </summary>
        /// <param name="entity">The entity to filter for</param>
        /// <returns>True if entity is allowed, false if not</returns>
        public bool Allow(DirectoryEntity entity)
        {
            return rootNode.Allow(entity);
        }

        /// <summary>
        /// An abstract class for filter node objects
        /// </summary>
        private abstract class FilterNode
        {
            /// <summary>
            /// Allow processing of data to match the specified filter rules
            /// </summary>
            /// <param name="entity">The entity to filter for</param>
            /// <returns>True if entity is allowed, false if not</returns>
            public abstract bool Allow(DirectoryEntity entity);

            public FilterNode(string filter) { this.filter = filter; }

            public string Filter { get { return filter; } }

            private string filter;
        }

        /// <summary>
        /// A class for collection type nodes
        /// </summary>
        private abstract class CollectionFilterNode : FilterNode
        {
            /// <summary>
            /// Provides access to the child nodes of this collection
            /// </summary>
            public List<FilterNode> ChildNodes { get { return childNodes; } }

            /// <summary>
            /// Allow processing of data to match the specified filter rules
            /// </summary>
            /// <param name="entity">The entity to filter for</param>
            /// <returns>True if entity is allowed, false if not</returns>
            public override bool Allow(DirectoryEntity entity)
            {
                // This is AND semantics, so an empty child list allows every entity.
                foreach (FilterNode node in childNodes)
                    if (!node.Allow(entity))
                        return false;
                return true;
            }


            public CollectionFilterNode(string filter) : base(filter) { }

            private List<FilterNode> childNodes = new List<FilterNode>();
        }

        /// <summary>
        /// A class for operator filter nodes, eg |(...)(...)
        /// </summary>
        private class OperatorFilterNode : CollectionFilterNode
        {
            /// <summary>
            /// The operator to use with the child conditions
            /// </summary>
            public LdapFilterOperator Operator { get { return op; } set { op = value; } }

            /// <summary>
            /// Allow processing of data to match the specified filter rules
            /// </summary>
            /// <param name="entity">The entity to filter for</param>
            /// <returns>True if entity is allowed, false if not</returns>
            public override bool Allow(DirectoryEntity entity)
            {
                switch (op)
                {
                    case LdapFilterOperator.And: return base.Allow(entity);
                    case LdapFilterOperator.Or:
                        foreach (FilterNode node in ChildNodes)
                            if (node.Allow(entity))
                                return true;
                        return false;
                    case LdapFilterOperator.Not:
                        // A NOT with zero or several children is accepted by the parser and only
                        // fails here, when the filter is first evaluated.
                        if (ChildNodes.Count != 1) throw new InvalidOperationException("Operator 'not' must have one expression to negate");
                        return !ChildNodes[0].Allow(entity);
                    default: return false;
                }
            }

            public OperatorFilterNode(string filter, LdapFilterOperator op) : base(filter) { this.op = op; }

            private LdapFilterOperator op;
        }

        /// <summary>
        /// Directory property comparison filter node eg (description=cool*)
        /// </summary>
        private class ComparisonFilterNode : FilterNode
        {
            /// <summary>
            /// The comparison operator for property matching
            /// </summary>
            public LdapFilterComparison Comparison
            {
                get { return comparison; }
                set { comparison = value; }
            }

            /// <summary>
            /// The name of the property to match
            /// </summary>
            public string Attribute
            {
                get { return attribute; }
                set { attribute = value; }
            }

            /// <summary>
            /// The property value to match
            /// </summary>
            public string Value
            {
                get { return value; }
                set { this.value = value; }
            }

            /// <summary>
            /// Allow processing of data to match the specified filter rules
            /// </summary>
            /// <param name="entity">The entity to filter for</param>
            /// <returns>True if entity is allowed, false if not</returns>
            public override bool Allow(DirectoryEntity entity)
            {
                switch (comparison)
                {
                    // Approximate matching is evaluated the same way as equality. The ordering
                    // comparisons fall through to default and never match.
                    case LdapFilterComparison.Equal: return MatchEqual(value, entity.Properties.AsStrings(attribute));
                    case LdapFilterComparison.Approx: return MatchEqual(value, entity.Properties.AsStrings(attribute));
                    default: return false;
                }
            }

            public ComparisonFilterNode(string filter, LdapFilterComparison comparison, string attr, string value) : base(filter)
            {
                this.comparison = comparison;
                this.attribute = attr;
                this.value = value;
                // The wildcard pattern is compiled once here, so each call to Allow reuses the
                // same Regex. A null glob means the value has no wildcards and is compared
                // literally.
                this.glob = GlobCompiler.IsGlob(value) ? GlobCompiler.Compile(value) : null;
            }

            private LdapFilterComparison comparison;
            private string attribute;
            private string value;
            private Regex glob;

            private string DnLeaf(string path)
            {
                // A value with no comma is not treated as a distinguished name, so it has no leaf
                // to compare.
                if (!path.Contains(",")) return null;
                int at;
                // The loop scans to the first unescaped comma. A backslash skips the next
                // character, so an escaped "\," stays inside the first component.
                for (at = 0; at < path.Length && path[at] != ','; at++)
                    if (path[at] == '\\') at++;
                string component = path.Substring(0, at);
                if (!component.Contains("=")) return null;
                // This returns the value of the first RDN. For "CN=Smith\, J,OU=Staff" it returns
                // "Smith\, J" with the escape still in place.
                return component.Substring(component.IndexOf('=') + 1);
            }

            /// <summary>
            /// Perform equality match against specified filter value
            /// </summary>
            /// <param name="mask">Value to look for, may contain wildcard *</param>
            /// <param name="propValues">Property values to search for equality</param>
            /// <returns>True if matched, false if not</returns>
            private bool MatchEqual(string mask, string[] propValues)
            {
                // The mask "*" is a presence test: it matches whenever the attribute exists, even
                // if it has no values.
                if (mask == "*") return propValues != null;
                if (propValues == null) return false;
                if (propValues.Length == 0) return false;
                foreach (string propValue in propValues)
                {
                    // Each value is matched both as a whole and by the value of its first RDN.
                    // This lets a filter such as "(manager=Smith)" match a DN-valued attribute.
                    string propLeaf = DnLeaf(propValue);
                    if (glob == null)
                    {
                        // Without wildcards the match ignores case. The comparison uses the stored
                        // value field, which is the same string that Allow passes in as mask.
                        if (string.Compare(value, propValue, true) == 0) return true;
                        if (propLeaf != null)
                            if (string.Compare(value, propLeaf, true) == 0) return true;
                    }
                    else
                    {
                        if (glob.IsMatch(propValue)) return true;
                        if ((propLeaf != null) && glob.IsMatch(propLeaf)) return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Parse the supplied filter data
        /// </summary>
        /// <param name="filter">Filter data in LDIF format</param>
        /// <returns>The root node</returns>
        private FilterNode Parse(string filter)
        {
            // The expression must start with '(' and have at least two characters, since the
            // second one selects the node kind; an empty string fails at this index before any
            // message is built.
            if (filter[0] != '(')
                throw new System.ArgumentException("Filter must begin with '(': '" + filter + "'");

            FilterNode result = null;

            // The character after '(' selects the node: '&', '|' and '!' build operator nodes
            // whose children are parsed from the rest of the text, and anything else is read as
            // one comparison.
            switch (filter[1])
            {
                case '&':
                    result = new OperatorFilterNode(filter, LdapFilterOperator.And);
                    ParseSubNodes((OperatorFilterNode)result, filter.Substring(2));
                    break;
                case '|':
                    result = new OperatorFilterNode(filter, LdapFilterOperator.Or);
                    ParseSubNodes((OperatorFilterNode)result, filter.Substring(2));
                    break;
                case '!':
                    result = new OperatorFilterNode(filter, LdapFilterOperator.Not);
                    ParseSubNodes((OperatorFilterNode)result, filter.Substring(2));
                    break;
                default:
                    // The comparison text runs from after '(' up to the last ')', so for
                    // "(cn=Bob)" partIn is "cn=Bob". Any text after the last ')' is ignored.
                    string partIn = filter.Substring(1, filter.LastIndexOf(')') - 1);
                    int pos;
                    // The two-character operators are tested before plain '=' because each
                    // contains '='. Testing '=' first would split "(age>=5)" into attribute "age>"
                    // and value "5".
                    if ((pos = partIn.IndexOf("<=", StringComparison.Ordinal)) > -1)
                        result = new ComparisonFilterNode(filter, LdapFilterComparison.LessEqual,
                            partIn.Substring(0, pos), partIn.Substring(pos + 2, partIn.Length - (pos + 2)));
                    else if ((pos = partIn.IndexOf(">=", StringComparison.Ordinal)) > -1)
                        result = new ComparisonFilterNode(filter, LdapFilterComparison.GreaterEqual,
                            partIn.Substring(0, pos), partIn.Substring(pos + 2, partIn.Length - (pos + 2)));
                    else if ((pos = partIn.IndexOf("~=", StringComparison.Ordinal)) > -1)
                        result = new ComparisonFilterNode(filter, LdapFilterComparison.Approx,
                            partIn.Substring(0, pos), partIn.Substring(pos + 2, partIn.Length - (pos + 2)));
                    else if ((pos = partIn.IndexOf('=')) > -1)
                        result = new ComparisonFilterNode(filter, LdapFilterComparison.Equal,
                            partIn.Substring(0, pos), partIn.Substring(pos + 1, partIn.Length - (pos + 1)));
                    // If no operator is found, result stays null and the caller receives a null
                    // node; Allow on such a root or child throws a NullReferenceException.
                    break;
            }

            return result;
        }

        /// <summary>
        /// Process the child nodes of the supplied collection node
        /// </summary>
        /// <param name="result">The collection node to process</param>
        /// <param name="filter">The filter data to apply</param>
        private void ParseSubNodes(CollectionFilterNode result, string filter)
        {
            // Children are taken one parenthesised group at a time, and Parenthesesectomy moves i
            // past each one. The loop stops at the first character that is not '(', such as the
            // operator node's own closing ')'.
            for (int i = 0; i < filter.Length;)
            {
                if (filter[i] != '(') break;
                result.ChildNodes.Add(Parse(Parenthesesectomy(filter, ref i)));
            }
        }

        /// <summary>
        /// Parenthesis extractor
        /// </summary>
        /// <param name="input">The input to scan</param>
        /// <param name="pos">The starting place</param>
        /// <returns>The contents of the input (including the outermost parentheses), updates pos to the next position after</returns>
        private string Parenthesesectomy(string input, ref int pos)
        {
            int start = pos, at = start;
            int end = -1;
            if (input[at] != '(') throw new System.ArgumentException("Argument start must refer to an opening parentheses");
            int depth = 0;
            try
            {
                // The depth count starts at zero and the loop ends when the first group is
                // balanced again, so nested groups stay inside the returned text. For
                // "(a=1)(b=2))" starting at 0, end becomes 5 and the text is "(a=1)".
                while (at < input.Length)
                {
                    if (input[at] == '(') depth++;
                    else if (input[at] == ')') depth--;
                    at++;
                    if (depth == 0)
                    {
                        end = at;
                        break;
                    }
                }
                // If the input ends before depth returns to zero, this throws. The finally block
                // still moves pos to the end of the input.
                if (end == -1) throw new System.InvalidOperationException("Parentheses count mismatch in filter string");
            }
            finally { pos = at; }
            return input.Substring(start, end - start);
        }
    }
}
