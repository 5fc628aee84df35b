/*
 * Describes one output column of a query: a source expression, a display name, an optional
 * aggregate, optional session-expression settings and a cost flag. Each column has a text form,
 * equality, cloning and an XML form. The expression goes through FunctionParser, and the parsed
 * object is cached in a field so it is built once unless Expression is reassigned. Read and Write
 * are paired, so a written column reads back with the same field values. ValidateAlias checks an
 * Alias expression against an Aliases set.
 */
using System;
using System.Xml;

using SyviNia.Library;

using SyviNia.Common.Queries;

namespace SyviNia.Common.Queries
{
	[Serializable] public class Column : ICloneable, ISyviNiaXml
	{
		private string expression;
		/// <summary>
		/// Cached result of FunctionParser.Parse. The constructors leave it null, so it is built on
		/// the first read of Parse or on an Expression assignment.
		/// </summary>
		private object parse;
		private string display;
		private Aggregate aggregate;
		private bool session;
		private string sessionExpression;
		private string sessionAlias;
		private bool cost;

		/// <summary>
		/// Marker expression meaning every column. The Expression setter does not parse it.
		/// </summary>
		public static string All = "*";
		/// <summary>
		/// Shared count-of-all column. IsAll recognises this exact instance by reference, as well
		/// as any column whose expression is '*'.
		/// </summary>
		public static Column CountAll = new Column(All, "Count", Aggregate.Count);

		private Column()
		{ }

		public Column(string expression)
			: this(expression, Aggregate.None)
		{ }

		public Column(string expression, Aggregate aggregate)
			: this(expression, expression, aggregate)
		{ }

		public Column(string expression, string display)
			: this(expression, display, Aggregate.None)
		{ }

		public Column(string expression, string display, Aggregate aggregate)
			: this(expression, display, aggregate, false, null)
		{ }

		public Column(string expression, string display, Aggregate aggregate, bool session)
			: this(expression, display, aggregate, session, null)
		{ }

		public Column(string expression, string display, Aggregate aggregate, bool session, string sessionExpression)
			: this(expression, display, aggregate, session, sessionExpression, null)
		{ }

		public Column(string expression, string display, Aggregate aggregate, bool session, string sessionExpression, string sessionAlias)
			: this(expression, display, aggregate, session, sessionExpression, sessionAlias, false)
		{ }

		/// <summary>
		/// Every shorter constructor chains here. The display is stored as given, while the Display
		/// accessors trim it.
		/// </summary>
		public Column(string expression, string display, Aggregate aggregate, bool session, string sessionExpression, string sessionAlias, bool cost)
		{
			this.expression = expression;
			this.display = display;
			this.aggregate = aggregate;
			this.session = session;
			this.sessionExpression = sessionExpression;
			this.sessionAlias = sessionAlias;
			this.cost = cost;
		}

		public Column(XmlReader reader)
		{
			this.Read(reader);
		}

		public string Expression
		{
			get { return expression; }
			set
			{
				this.expression = value;
				// Parsing happens right away on assignment, except for the '*' marker.
				if (this.expression != All)
					parse = FunctionParser.Parse(this.expression);
			}
		}

		public object Parse
		{
			get
			{
				// Parses lazily on first access and keeps the result for later reads.
				if (this.parse == null)
					this.parse = FunctionParser.Parse(this.expression);
				return this.parse;
			}
		}

		public string Display
		{
			// Trims and stores the trimmed value on every read, so later ToString and Equals calls
			// see the trimmed form.
			get { return display = display.Trim(); }
			set { display = value.Trim(); }
		}

		public Aggregate Aggregate
		{
			get { return aggregate; }
			set { aggregate = value; }
		}

		public bool Session
		{
			get { return session; }
			set { session = value; }
		}

		public string SessionExpression
		{
			get { return sessionExpression; }
			set { sessionExpression = value; }
		}

		public string SessionAlias
		{
			get { return sessionAlias; }
			set { sessionAlias = value; }
		}

		public bool Cost
		{
			get { return cost; }
			set { cost = value; }
		}

		public bool IsAll
		{
			get { return this == CountAll || this.expression == All; }
		}

		public bool Grouped
		{
			get { return this.aggregate == Aggregate.None; }
		}

		public override string ToString()
		{
			// Example: expression '[Id]' with Aggregate.Count and display 'Id' gives
			// 'Count([Id])', because trimming spaces and brackets from '[Id]' matches the display.
			// With display 'Total' the result becomes 'Count([Id]) as [Total]'.
			string s = this.expression;
			if (this.aggregate != Aggregate.None)
				s = string.Format("{0}({1})", this.aggregate, s);
			if (this.expression.Trim(new char[] { ' ', '[', ']' }) != this.display)
				s = string.Format("{0} as [{1}]", s, this.display);
			return s;
		}

		public override int GetHashCode()
		{
			// XORs the hash codes of the fields. The display only contributes when it differs from
			// the expression by ordinal comparison, and null session strings are skipped.
			int result = 0;
			result ^= this.expression.GetHashCode();
			if (this.expression != this.display)
				result ^= this.display.GetHashCode();
			result ^= this.aggregate.GetHashCode();
			result ^= (this.session ? 1 : 0);
			if (this.sessionExpression != null)
				result ^= this.sessionExpression.GetHashCode();
			if (this.sessionAlias != null)
				result ^= this.sessionAlias.GetHashCode();
			result ^= this.cost.GetHashCode();
			return result;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is Column))
				return false;

			Column column = (Column)obj;

			// Strings compare case-insensitively and two nulls count as equal. So columns 'Name'
			// and 'NAME' are equal when every other field matches.
			return
				string.Compare(this.expression, column.expression, true) == 0 &&
				string.Compare(this.display, column.display, true) == 0 &&
				this.aggregate == column.aggregate &&
				this.session == column.session &&
				string.Compare(this.sessionExpression, column.sessionExpression, true) == 0 &&
				string.Compare(this.sessionAlias, column.sessionAlias, true) == 0 &&
				this.cost == column.cost;
		}

		public void CopyTo(Column target)
		{
			// Copies every field except the cached parse, so the target parses its own expression
			// when Parse is next read.
			target.expression = this.expression;
			target.display = this.display;
			target.aggregate = this.aggregate;
			target.session = this.session;
			target.sessionExpression = this.sessionExpression;
			target.sessionAlias = this.sessionAlias;
			target.cost = this.cost;
		}

		/// <summary>
		///		Validates the alias
		/// </summary>
		public bool ValidateAlias(Aliases aliases)
		{
			// Only non-aggregated columns are checked, and any aggregated column passes. A fresh
			// parse is made here rather than using the cached one.
			bool rValue = false;
			if (this.Aggregate == Aggregate.None)
			{
				string alias = "";
				bool isAlias = false;
				object parse = FunctionParser.Parse(this.expression);
				// When the parsed expression is a CupFunction named Alias, its first argument is
				// cast to string and used as the alias name. The column is valid only if
				// aliases.Find returns a match for it, and any other expression counts as valid.
				if ((parse is CupFunction) && (((CupFunction)parse).Name.CompareTo("Alias") == 0))
				{
					alias = (string)((CupFunction)parse)[0];
					isAlias = true;
				}
				if (isAlias)
					rValue = aliases.Find(alias) != null;
				else
					rValue = true;
			}
			else
				rValue = true;
			return rValue;
		}

		#region Implementation of System.ICloneable interface
		public object Clone()
		{
			// Uses the private parameterless constructor so that CopyTo fills every field without
			// reparsing.
			Column column = new Column();
			CopyTo(column);
			return column;
		}
		#endregion

		#region ISyviNiaXml Members

		public void Read(XmlReader reader)
		{
			// Does nothing unless the reader is positioned on a column element.
			if (reader.Name != "column")
				return;

			// These fields are reset because Write leaves out their attributes when they are false
			// or null. Their absence must therefore read back as the default.
			this.session = false;
			this.sessionExpression = null;
			this.cost = false;

			while (reader.MoveToNextAttribute())
				switch (reader.Name)
				{
					case "expression":
						this.expression = reader.Value.Trim();
						break;
					case "display":
						this.display = reader.Value.Trim();
						break;
					case "aggregate":
						// The aggregate is stored as its integer value. int.Parse throws
						// FormatException on any other text.
						aggregate = (Aggregate)int.Parse(reader.Value);
						break;
					case "session":
						// Matches the literal 'true' that Write emits. Any other value, including
						// 'True', reads as false.
						session = reader.Value == "true";
						break;
					case "sessionExpression":
						sessionExpression = reader.Value;
						break;
					case "sessionAlias":
						sessionAlias = reader.Value;
						break;
					case "cost":
						// bool.Parse accepts the 'True' that Write emits, in either case, and
						// throws on anything else.
						cost = bool.Parse(reader.Value);
						break;
				}
			// Goes from the attributes back to the element and consumes it, so the reader ends
			// just past the column element. A non-empty element must hold no child nodes between
			// its start and end tags.
			reader.MoveToElement();
			if (reader.IsEmptyElement)
				reader.ReadStartElement("column");
			else
			{
				reader.ReadStartElement("column");
				reader.ReadEndElement();
			}
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("column");
			writer.WriteAttributeString("expression", this.expression.Trim());
			writer.WriteAttributeString("display", this.display.Trim());
			// Written as an integer to match the int.Parse in Read.
			writer.WriteAttributeString("aggregate", ((int)this.aggregate).ToString());
			// Session attributes are written only when session is true, and cost only when it is
			// true. Default values therefore produce no attribute.
			if (this.session)
			{
				writer.WriteAttributeString("session", "true");
				if (this.sessionExpression != null)
					writer.WriteAttributeString("sessionExpression", this.sessionExpression);
				if (this.sessionAlias != null)
					writer.WriteAttributeString("sessionAlias", this.sessionAlias);
			}
			if (this.cost)
			{
				writer.WriteAttributeString("cost", this.cost.ToString());
			}
			writer.WriteEndElement();
		}

		#endregion
	}
}
