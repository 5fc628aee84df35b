/*
 * Represents a position inside an analysis as a list of fragments. Each fragment contributes a
 * name and a filter expression, so a path yields a text form, a combined filter and a parent path.
 * The first fragment of a path has no view and carries the analysis name and its base filter.
 * Later fragments each name a view and either hold a ready expression or hold key columns with
 * matching value lists, which GetExpression turns into a query string. Fragments and paths compare
 * by value so they can serve as hashtable keys, and both round-trip through XML via Write and
 * Read.
 */
namespace SyviNia.Common
{
    using System;
    using System.Xml;
    using System.Collections;
    using System.Text;

    using SyviNia.Library;
    using SyviNia.Common;
    using SyviNia.Common.Queries;
    using SyviNia.Common.Resources;

    /// <summary>
    /// One step of a path, in one of two forms: a literal expression (keys empty, values null), or
    /// a list of key expressions whose values are held index by index in a nested FieldValues. A
    /// null view marks the fragment that opens a path.
    /// </summary>
    public class AnalysisPathFragment : ICloneable, ISyviNiaXml
    {
        private string view;
        private string name;

        private string[] keys;
        /// <summary>
        /// Outer FieldValues whose Values[i] is itself a FieldValues holding the accepted values
        /// for keys[i]. GetExpression, Write and Read all assume this nesting.
        /// </summary>
        private FieldValues values;

        /// <summary>
        /// When non-null, GetExpression returns it verbatim and ignores keys and values.
        /// </summary>
        private string expression;

        public AnalysisPathFragment(XmlReader reader)
        {
            Read(reader);
        }

        /// <summary>
        /// Expression form: view is null, keys are an empty array and values are null, so the
        /// fragment can open a path.
        /// </summary>
        public AnalysisPathFragment(string name, string expression)
            : this(null, name, expression, new string[0], null)
        {
        }

        /// <summary>
        /// Key/value form: expression stays null, so GetExpression builds the filter from keys and
        /// values.
        /// </summary>
        public AnalysisPathFragment(string view, string name, string[] keys,
            FieldValues values)
            : this(view, name, null, keys, values)
        {
        }

        private AnalysisPathFragment(string view, string name, string expression, string[] keys,
            FieldValues values)
        {
            this.view = view;
            this.name = name;

            this.expression = expression;

            this.keys = keys;
            this.values = values;
        }

        public string View
        {
            get { return view; }
        }

        public string Name
        {
            get { return name; }
        }

        public string[] Keys
        {
            get { return keys; }
        }

        public FieldValues Values
        {
            get { return values; }
        }

        public string Expression
        {
            get { return expression; }
        }

        /// <summary>
        /// Exact, case-sensitive match of the argument against each key expression; false when keys
        /// is empty.
        /// </summary>
        public bool ContainsKey(string expression)
        {
            foreach (string key in keys)
            {
                if (key == expression)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Formats one value as a literal. DateTime values are wrapped in braces. Strings are
        /// passed through Function.Escape with the quote character and then wrapped in double
        /// quotes. Any other value uses its ToString text, so numbers appear bare.
        /// </summary>
        private void AppendExpression(StringBuilder expression, object value)
        {
            // DateTime and String will require custom parsing.
            if (value is DateTime)
            {
                expression.Append("{" + value.ToString() + "}");
                return;
            }
            else if (value is string)
            {
                expression.Append("\"" + Function.Escape(value.ToString(), "\"") + "\"");
                return;
            }

            expression.Append(value.ToString());
        }

        /// <summary>
        /// Builds a filter that ANDs one clause per key. Example: keys Region and Year, with values
        /// "North" and 2001, 2002, give ((Region == "North") &amp;&amp; (Year IN [2001, 2002])). A
        /// single value uses ==; several values use IN. Every value and clause is appended with a
        /// trailing separator, which is cut off afterwards. Returns an empty string when there are
        /// no keys or values is null. Throws when the key and value counts differ.
        /// </summary>
        public string GetExpression()
        {
            if (expression != null)
                return expression;

            if ((keys.Length == 0) || (values == null))
                return "";

            StringBuilder query = new StringBuilder();

            if (keys.Length != values.Values.Length)
                throw new InvalidOperationException(
                    Strings.Localizer["AnalysisLevel.KeyValueCountDiffer"]);

            query.Append('(');

            for (int i = 0; i < keys.Length; i++)
            {
                FieldValues fieldValues = (FieldValues)values.Values[i];

                query.Append('(');
                query.Append(keys[i]);

                if (fieldValues.Values.Length == 1)
                {
                    query.Append(" == ");
                    AppendExpression(query, fieldValues.Values[0]);
                }
                else
                {
                    query.Append(" IN [");

                    for (int j = 0; j < fieldValues.Values.Length; j++)
                    {
                        AppendExpression(query, fieldValues.Values[j]);
                        query.Append(", ");
                    }

                    // Drops the trailing ", " left by the last value before closing the list.
                    query.Length -= 2;
                    query.Append("]");
                }

                query.Append(')');
                query.Append(" && ");
            }

            // Drops the trailing " && " left by the last clause before closing the outer
            // parenthesis.
            query.Length -= 4;
            query.Append(')');

            return query.ToString();
        }

        /// <summary>
        /// Combines the parts with XOR. The name is lower-cased so that names Equals treats as
        /// equal, which it compares ignoring case, hash alike. Keys are hashed in any order, while
        /// Equals requires the same order, which still keeps the hash consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = name.ToLower().GetHashCode();

            if (view != null)
                hash ^= view.GetHashCode();

            for (int i = 0; i < keys.Length; i++)
                hash ^= keys[i].GetHashCode();

            if (values != null)
                hash ^= values.GetHashCode();

            if (expression != null)
                hash ^= expression.GetHashCode();

            return hash;
        }

        /// <summary>
        /// Two fragments are equal when all of these match: views (both null or equal), names
        /// ignoring case, keys in the same order, values by FieldValues.Equals, and expressions
        /// (both null or equal).
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is AnalysisPathFragment))
                return false;

            AnalysisPathFragment rhs = (AnalysisPathFragment)obj;

            // Compare views.
            if (view != null)
            {
                if (rhs.view == null)
                    return false;
                else if (!view.Equals(rhs.view))
                    return false;
            }
            else if (rhs.view != null)
                return false;

            // Compare names.
            if (String.Compare(name, rhs.name, true) != 0)
                return false;

            // Compare keys and values where available.
            if (keys.Length != rhs.keys.Length)
                return false;

            // Keys are compared position by position, so the same keys in another order make the
            // fragments unequal.
            for (int i = 0; i < keys.Length; i++)
                if (!keys[i].Equals(rhs.keys[i]))
                    return false;

            if (values != null)
            {
                if (rhs.values == null)
                    return false;
                else if (!values.Equals(rhs.values))
                    return false;
            }
            else if (rhs.values != null)
                return false;

            if (expression != null)
            {
                if (rhs.expression == null)
                    return false;
                else if (!expression.Equals(rhs.expression))
                    return false;
            }
            else if (rhs.expression != null)
                return false;

            // Everything checks out, so these two fragments are equal.
            return true;
        }

        // Created a shallow copy of this path.
        public object Clone()
        {
            return new AnalysisPathFragment(this.view, this.name, this.expression,
                this.keys, this.values);
        }

        /// <summary>
        /// Writes a fragment element with view, name and expression attributes. When keys exist, it
        /// adds one key element per key, each holding its values with a type attribute so Read can
        /// convert the text back. The cast of values.Values[i] requires values to be set whenever
        /// keys is non-empty.
        /// </summary>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("fragment");
            writer.WriteAttributeString("view", view);
            writer.WriteAttributeString("name", name);
            writer.WriteAttributeString("expression", expression);

            if ((keys != null) && (keys.Length > 0))
            {
                writer.WriteStartElement("keys");
                for (int i = 0; i < keys.Length; i++)
                {
                    writer.WriteStartElement("key");
                    writer.WriteAttributeString("expression", keys[i]);

                    writer.WriteStartElement("values");
                    foreach (object value in ((FieldValues)values.Values[i]).Values)
                    {
                        writer.WriteStartElement("value");
                        writer.WriteAttributeString("type",
                            XmlSupport.GetTypeString(value.GetType()));
                        writer.WriteString(value.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Reverses Write. If the reader is not on a fragment element, it returns at once without
        /// consuming anything and leaves the fields unchanged. Empty view and expression attributes
        /// become null again, so a null written by Write reads back as null. Any child of fragment
        /// other than keys, or any child of keys other than key, throws XmlException.
        /// </summary>
        public void Read(XmlReader reader)
        {
            if (reader.Name != "fragment")
                return;

            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "view":
                        view = reader.Value;
                        if (view == "")
                            view = null;
                        break;

                    case "name":
                        name = reader.Value;
                        break;

                    case "expression":
                        expression = reader.Value;
                        if (expression == "")
                            expression = null;
                        break;
                }
            }
            // Moves back from the attributes to the element so IsEmptyElement and ReadStartElement
            // work on the fragment element itself.
            reader.MoveToElement();

            if (reader.IsEmptyElement)
            {
                // A self-closing fragment has no keys, so it takes the same empty keys and null
                // values as the expression form.
                reader.ReadStartElement("fragment");

                keys = new string[0];
                values = null;
            
                return;
            }
            reader.ReadStartElement("fragment");

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                switch (reader.Name)
                {
                    case "keys":
                        reader.ReadStartElement("keys");

                        ArrayList keysList = new ArrayList();
                        ArrayList valuesList = new ArrayList();

                        while (reader.NodeType != XmlNodeType.EndElement)
                        {
                            switch (reader.Name)
                            {
                                case "key":
                                    // A key element without an expression attribute as its first
                                    // attribute keeps an empty key.
                                    string key = "";

                                    ArrayList keyValues = new ArrayList();

                                    if (reader.MoveToFirstAttribute() &&
                                        (reader.Name == "expression"))
                                    {
                                        key = reader.Value;
                                    }

                                    reader.MoveToElement();
                                    reader.ReadStartElement("key");

                                    // This is an unsealed condition, allowing
                                    // us to treat an empty entity as if it were
                                    // an actual string ("").
                                    if ((reader.NodeType != XmlNodeType.EndElement) &&
                                        (reader.Name == "values"))
                                    {
                                        reader.ReadStartElement("values");

                                        while (reader.NodeType != XmlNodeType.EndElement)
                                        {
                                            // Takes the first attribute of the value element as
                                            // its type name.
                                            reader.MoveToFirstAttribute();

                                            Type typ = XmlSupport.GetType(reader.Value);
                                            reader.MoveToElement();

                                            if (reader.IsEmptyElement)
                                            {
                                                reader.ReadStartElement("value");
                                                // An empty value element yields an empty string
                                                // whatever type was recorded.
                                                keyValues.Add("");
                                            }
                                            else
                                            {
                                                reader.ReadStartElement("value");
                                                keyValues.Add(
                                                    XmlSupport.Convert(reader.ReadString(), typ));
                                                reader.ReadEndElement();
                                            }
                                        }

                                        reader.ReadEndElement();
                                    }

                                    reader.ReadEndElement();

                                    keysList.Add(key);
                                    // A key element with no values child still adds an entry, an
                                    // empty object array, so keys and values stay the same length.
                                    valuesList.Add(keyValues.ToArray(typeof(object)));
                                    break;

                                default:
                                    throw new XmlException(Strings.Localizer.GetFormat(
                                        "Xml.UnknownNodeFoundBeneath", reader.Name, "keys"));
                            }
                        }

                        reader.ReadEndElement();

                        // Rebuilds the nesting GetExpression and Write expect: each per-key array
                        // becomes a FieldValues, and the list of those becomes the outer
                        // FieldValues.
                        this.keys = (string[])keysList.ToArray(typeof(string));
                        for (int i = 0; i < valuesList.Count; i++)
                            valuesList[i] = new FieldValues((object[])valuesList[i]);

                        this.values = new FieldValues((object[])valuesList.ToArray(typeof(object)));

                        break;

                    default:
                        throw new XmlException(Strings.Localizer.GetFormat(
                            "Xml.UnknownNodeFoundBeneath", reader.Name, "fragment"));
                }
            }

            reader.ReadEndElement();
        }
    }

    /// <summary>
    /// Ordered fragments tied to one AnalysisRoot. The root compares by reference, and the path
    /// serves as the key under which the root stores its tables.
    /// </summary>
    public class AnalysisPath : ICloneable, ISyviNiaXml
    {
        private AnalysisRoot root;
        private AnalysisPathFragmentCollection fragments = new AnalysisPathFragmentCollection();

        public AnalysisPath(AnalysisRoot root)
        {
            this.root = root;
        }

        public AnalysisPath(AnalysisRoot root, XmlReader reader)
            : this(root)
        {
            Read(reader);
        }

        /// <summary>
        /// The name of the last fragment, or an empty string when the path has no fragments.
        /// </summary>
        public string Name
        {
            get
            {
                if (fragments.Count > 0)
                    return fragments[fragments.Count - 1].Name;

                return "";
            }
        }

        /// <summary>
        /// A deep copy with the last fragment removed. For a path of the root fragment plus two
        /// view fragments, the parent keeps the root fragment and the first view fragment.
        /// </summary>
        public AnalysisPath Parent
        {
            get
            {
                AnalysisPath parent = (AnalysisPath)Clone();
                parent.fragments.RemoveAt(parent.fragments.Count - 1);

                return parent;
            }
        }

        public AnalysisRoot Root
        {
            get { return root; }
        }

        public AnalysisPathFragmentCollection Fragments
        {
            get { return fragments; }
        }

        public void Add(string view, string name, string expression)
        {
            this.Add(new AnalysisPathFragment(name, expression));
        }

        public void Add(string view, string name, string[] keys, 
            FieldValues values)
        {
            this.Add(new AnalysisPathFragment(view, name, keys, values));
        }

        /// <summary>
        /// Only the first fragment may have a null view. Adding a view-less fragment to a non-empty
        /// path throws InvalidOperationException.
        /// </summary>
        public void Add(AnalysisPathFragment fragment)
        {
            if ((fragments.Count > 0) && (fragment.View == null))
                throw new InvalidOperationException(
                    Strings.Localizer["AnalysisPath.RootFragmenAtStartOnly"]);

            fragments.Add(fragment);
        }

        /// <summary>
        /// True only for a path holding exactly the view-less opening fragment.
        /// </summary>
        public bool IsRoot
        {
            get { return (fragments.Count == 1) && (fragments[0].View == null); }
        }

        /// <summary>
        /// The root path is level 0, each added fragment raises it by one, and an empty path gives
        /// -1.
        /// </summary>
        public int Level
        {
            get { return fragments.Count - 1; }
        }

        /// <summary>
        /// XOR over the fragment hashes does not depend on order, matching Equals, which also
        /// ignores fragment order.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;

            foreach (AnalysisPathFragment fragment in fragments)
                hash ^= fragment.GetHashCode();

            return hash;
        }

        /// <summary>
        /// Paths are equal when they share the same root instance, have the same fragment count,
        /// and every fragment here has an equal fragment somewhere in the other path, in any
        /// position.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is AnalysisPath))
                return false;

            AnalysisPath rhs = (AnalysisPath)obj;

            if (!object.ReferenceEquals(root, rhs.root))
                return false;

            if (fragments.Count != rhs.fragments.Count)
                return false;

            foreach (AnalysisPathFragment fragment in fragments)
            {
                bool foundCounterpart = false;

                foreach (AnalysisPathFragment counterpart in rhs.fragments)
                {
                    if (foundCounterpart = fragment.Equals(counterpart))
                        break;
                }

                if (!foundCounterpart)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Each fragment adds "/view/name", or just "/name" when its view is null. A root named
        /// Sales followed by view Region with name North gives /Sales/Region/North.
        /// </summary>
        public override string ToString()
        {
            StringBuilder txt = new StringBuilder();

            foreach (AnalysisPathFragment frag in Fragments)
            {
                if (frag.View != null)
                {
                    txt.Append('/');
                    txt.Append(frag.View);
                }

                txt.Append('/');
                txt.Append(frag.Name);
            }

            return txt.ToString();
        }

        /// <summary>
        /// Joins the non-empty fragment expressions with "&amp;&amp;". Empty expressions are
        /// skipped and leave no separator behind.
        /// </summary>
        public string GetExpression()
        {
            StringBuilder expression = new StringBuilder();

            for (int i = 0; i < fragments.Count; i++)
            {
                string expr = fragments[i].GetExpression();

                if ((expr != null) && (expr != ""))
                {
                    if (expression.Length > 0)
                        expression.Append(" && ");

                    expression.Append(expr);
                }
            }

            return expression.ToString();
        }

        // Created a deep copy of this path.
        public object Clone()
        {
            AnalysisPath newPath = new AnalysisPath(root);

            foreach (AnalysisPathFragment fragment in fragments)
                newPath.fragments.Add((AnalysisPathFragment)fragment.Clone());

            return newPath;
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("path");
            fragments.Write(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Expects a path element whose content the fragment collection reads. The collection's own
        /// format decides how the fragments are laid out.
        /// </summary>
        public void Read(XmlReader reader)
        {
            reader.ReadStartElement("path");
            fragments.Read(reader);
            reader.ReadEndElement();
        }
    }
}
