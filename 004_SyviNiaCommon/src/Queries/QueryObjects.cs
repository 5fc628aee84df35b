/*
 * Supporting types for queries: typed collections of query definitions, columns and display
 * wrappers, plus info objects that bind a parsed expression to the type it is checked against.
 * ExpressionInfo and SessionExpressionInfo both run an expression through FunctionParser.Parse and
 * FunctionParser.Verify. ExpressionInfo defers Verify until ReturnType is read, while
 * SessionExpressionInfo does both in its constructor and derives a PartitionedSessionCalculator
 * type from the result. ColumnCollection adds aggregate and grouping counts, lookups by display
 * and by expression, and element-wise equality and cloning over Column.
 */
using System;

namespace SyviNia.Common.Queries
{
	#region Class QueryDefinitionCollection
	[Serializable] public class QueryDefinitionCollection : System.Collections.CollectionBase
	{
		public int Add(QueryDefinition item)
		{
			return this.List.Add(item);
		}

		public void Add(QueryDefinition[] items)
		{
			foreach (QueryDefinition item in items)
				Add(item);
		}

		public QueryDefinition this[int index]
		{
			get
			{
				return (QueryDefinition)this.List[index];
			}
		}

		public void Validate()
		{
			// Calls Validate on each definition in index order.
			for (int i = 0; i < this.Count; i++)
				this[i].Validate();
		}

		public QueryDefinition[] ToArray()
		{
			return (QueryDefinition[])this.InnerList.ToArray(typeof(QueryDefinition));
		}
	}
	#endregion

	#region Class ExpressionInfo
	[Serializable] public class ExpressionInfo
	{
		private Type schema;
		private string expression;
		private object expressionObject;
		private Type returnType;

		/// <summary>
		/// Reuses the column's cached parse instead of parsing again.
		/// </summary>
		internal ExpressionInfo(Type schema, Column column)
			: this(schema, column.Expression, column.Parse)
		{
		}

		internal ExpressionInfo(Type schema, string expression)
		{
			this.schema = schema;
			this.expression = expression;
			this.expressionObject = FunctionParser.Parse(expression);
		}

		internal ExpressionInfo(Type schema, string expression, object expressionObject)
		{
			this.schema = schema;
			this.expression = expression;
			this.expressionObject = expressionObject;
		}

		public Type Schema
		{
			get { return this.schema; }
		}

		public string Expression
		{
			get { return this.expression; }
		}

		public object ExpressionObject
		{
			get { return this.expressionObject; }
		}

		public bool IsField
		{
			// True only for a CupField whose name contains no dot.
			get { return this.expressionObject is CupField && ((CupField)this.expressionObject).Name.IndexOf('.') == -1; }
		}

		public string GetFieldName()
		{
			// Returns null for anything that is not a plain field.
			if (!this.IsField)
				return null;

			string fieldName = ((CupField)this.expressionObject).Name;
			if (fieldName.IndexOf('.') != -1)
				fieldName = fieldName.Substring(0, fieldName.IndexOf('.'));
			return fieldName;
		}

		public Type ReturnType
		{
			get
			{
				// Verify runs against the schema once, on the first read, and its result is
				// cached.
				if (this.returnType == null)
					this.returnType = FunctionParser.Verify(this.expressionObject, this.schema);
				return this.returnType;
			}
		}
	}
	#endregion

	#region Class SessionExpressionInfo
	public class SessionExpressionInfo
	{
		private Type calculatorType;
		private string expression;
		private object expressionObject;
		private Type expressionType;

		public SessionExpressionInfo(string expression, string alias, Type inputType)
		{
			// With alias 'a' and expression 'x', the stored text becomes Alias('a', x). With a
			// null alias the expression is kept unchanged.
			this.expression = alias == null ? expression : string.Format("Alias('{0}', {1})", alias, expression);
			this.expressionObject = FunctionParser.Parse(this.expression);
			// Verify against inputType yields the expression's type, which then closes the generic
			// PartitionedSessionCalculator. All of this runs in the constructor.
			this.expressionType = FunctionParser.Verify(this.expressionObject, inputType);
			this.calculatorType = typeof(PartitionedSessionCalculator<>).MakeGenericType(this.expressionType);
		}

		public Type CalculatorType
		{
			get { return this.calculatorType; }
		}

		public string Expression
		{
			get { return this.expression; }
		}

		public object ExpressionObject
		{
			get { return this.expressionObject; }
		}

		public Type ExpressionType
		{
			get { return this.expressionType; }
		}
	}
	#endregion

	#region Class ColumnCollection
	[Serializable] public class ColumnCollection : System.Collections.CollectionBase, ICloneable
	{
		public int Add(Column item)
		{
			return this.List.Add(item);
		}

		public void Add(System.Collections.ICollection items)
		{
			// Each item is cloned before it is added. On the first non-Column item the method
			// throws InvalidOperationException, and the items before it stay added.
			foreach (object item in items)
				if (item is Column)
					Add((Column)((Column)item).Clone());
				else
					throw new System.InvalidOperationException("Item in the collection was not a Column");
		}

		public void Add(Column[] columns)
		{
			// Unlike the ICollection overload, array elements are added as the same instances, not
			// as clones.
			foreach (Column column in columns)
				Add(column);
		}

		public void Insert(int index, Column column)
		{
			this.List.Insert(index, column);
		}

		public Column this[int index]
		{
			get
			{
				return (Column)this.List[index];
			}
		}

		public Column this[string display]
		{
			get
			{
				// Exact, case-sensitive match on the trimmed Display. The first match wins, and
				// null is returned when none matches.
				int index = IndexOfDisplayMatch(display);
				return index >= 0 ? this[index] : null;
			}
		}

		public override string ToString()
		{
			System.Text.StringBuilder sd = new System.Text.StringBuilder(128);
			for (int i = 0; i < this.Count; i++)
			{
				sd.Append(this[i]);
				if (i < this.Count - 1)
					sd.Append(", ");
			}
			return sd.ToString();
		}

		public Column[] GetGrouped()
		{
			// With no aggregated columns nothing counts as grouped, so an empty array is returned
			// even when the collection has columns.
			if (GetGroupingCount() == 0)
				return new Column[] { };

			System.Collections.ArrayList list = new System.Collections.ArrayList();

			foreach (Column column in this)
				if (column.Aggregate == Aggregate.None)
					list.Add(column);

			return (Column[])list.ToArray(typeof(Column));
		}

		public int GetGroupingCount()
		{
			// Example: 5 columns with 2 aggregated gives 3, while 4 columns with none aggregated
			// gives 0.
			int i = this.GetAggregateCount();
			return i == 0 ? 0 : this.Count - i;
		}

		public int GetAggregateCount()
		{
			int count = 0;

			for (int i = 0; i < this.Count; i++)
				if (this[i].Aggregate != Aggregate.None)
					count++;

			return count;
		}

		public int IndexOf(Column column)
		{
			// Compares by reference, so an equal but separate Column is not found.
			for (int i = 0; i < this.Count; i++)
				if (this[i] == column)
					return i;

			return -1;
		}

		public int IndexOfDisplayMatch(string display)
		{
			for (int i = 0; i < this.Count; i++)
				if (this[i].Display == display)
					return i;

			return -1;
		}

		public Column FindExpression(string expression)
		{
			// Returns the first column whose Expression matches exactly by ordinal comparison, or
			// null when none does.
			foreach (Column column in this)
				if (expression == column.Expression)
					return column;

			return null;
		}

		public override int GetHashCode()
		{
			int result = 0;
			// XOR makes the hash independent of column order, while Equals compares position by
			// position.
			foreach (Column column in this)
				result ^= column.GetHashCode();
			return result;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is ColumnCollection))
				return false;

			ColumnCollection cols2 = (ColumnCollection)obj;
			if (this.Count != cols2.Count)
				return false;
			for (int i = 0; i < this.Count; i++)
				if (!this[i].Equals(cols2[i]))
					return false;
			return true;
		}

		public object Clone()
		{
			// Deep copy: each column is cloned.
			ColumnCollection cols = new ColumnCollection();
			foreach (Column column in this.List)
				cols.Add((Column)column.Clone());
			return cols;
		}

		public Column[] ToArray()
		{
			return (Column[])this.InnerList.ToArray(typeof(Column));
		}

		public string[] GetStringAggregates()
		{
			System.Collections.Generic.List<string> aggs = new System.Collections.Generic.List<String>();

			// One entry per column, in order, including 'None' for non-aggregated columns.
			foreach (Column column in this)
				aggs.Add(column.Aggregate.ToString());

			return aggs.ToArray();
		}
	}
	#endregion

	#region Class FriendlyColumn
	public class FriendlyColumn
	{
		private Column column;

		public FriendlyColumn(Column column)
		{
			this.column = column;
		}

		public Column Column
		{
			get { return this.column; }
			set { this.column = value; }
		}

		public override string ToString()
		{
			// Shows the column's display name.
			return column.Display;
		}

		public override bool Equals(object obj)
		{
			// Equality and hashing defer to the wrapped Column.
			return obj is FriendlyColumn && ((FriendlyColumn)obj).column.Equals(column);
		}

		public override int GetHashCode()
		{
			return column.GetHashCode();
		}
	}
	#endregion

	#region Class FriendlyColumnCollection
	public class FriendlyColumnCollection : System.Collections.CollectionBase
	{
		public FriendlyColumn this[int index]
		{
			get
			{
				return (FriendlyColumn)this.List[index];
			}
		}

		public int Add(FriendlyColumn column)
		{
			return this.List.Add(column);
		}

		public string DisplayNameForThisExpr(string fieldExpr)
		{
			int i = 0;
			string rVal = "";
			// Scans in order and stops at the first column whose expression matches fieldExpr
			// case-insensitively. Returns an empty string when none matches.
			while ((rVal == "") & (i < this.Count))
			{
				if (string.Compare(this[i].Column.Expression, fieldExpr, true) == 0)
					rVal = this[i].Column.Display;
				i++;
			}
			return rVal;
		}
	}
	#endregion
}
