/*
 * Decides from a filter expression whether a row with the given partition key values could pass
 * it. The constructor parses the filter and every partition expression. WalkTree then follows And
 * nodes from the root and files Solvers under the index of each partition that an equality, In or
 * date-comparison clause names. Solve feeds each partition value to its solvers and requires all
 * of them to pass. If the filter can't be analysed (a parse or walk exception, a non-FilterNode
 * root, no solvers, or a cleared flag), Solve answers true.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SyviNia.Library;

namespace SyviNia.Common
{
	public class PartitionSolver
	{
		private bool solvable;
		private Type schema;
		private string[] partitions;
		private object[] partitionTrees;
		private string filter;
		private object filterTree;
		/// <summary>
		/// One list per partition index, null where no clause names that partition. It runs
		/// parallel to partitions and partitionTrees.
		/// </summary>
		private List<Solver>[] solvers;

		public PartitionSolver(Type schema, string[] partitions, string filter)
		{
			// Any exception during parsing or walking, including a failed cast of a clause value,
			// is caught and leaves the solver unsolvable.
			try {
				this.schema = schema;
				this.partitions = partitions;
				this.filter = filter;

				filterTree = FunctionParser.Parse(filter);
				if (filterTree is FilterNode) {
					solvable = true;
					partitionTrees = new object[partitions.Length];
					solvers = new List<Solver>[partitions.Length];
					for (int i = 0; i < partitions.Length; i++) {
						partitionTrees[i] = FunctionParser.Parse(partitions[i]);
					}
					WalkTree(filterTree);

					int used = 0;
					for (int i = 0; i < solvers.Length; i++) {
						if (solvers[i] != null) {
							used++;
						}
					}
					if (used == 0) {
						solvable = false;
					}
				} else {
					solvable = false;
					partitionTrees = null;
					solvers = null;
				}
			}
			catch {
				solvable = false;
			}
		}

		/// <summary>
		/// Compares the ToString renderings of both sides, ignoring case. -1 means no partition
		/// prints alike.
		/// </summary>
		private int PartitionIndex(object expressionTree)
		{
			string tree = expressionTree.ToString();
			for (int i = 0; i < partitionTrees.Length; i++) {
				if (String.Compare(partitionTrees[i].ToString(), tree, true) == 0) {
					return i;
				}
			}
			return -1;
		}

		public void WalkTree(object node)
		{
			if (node is FilterNode) {
				FilterNode filterNode = (FilterNode)node;
				// An Or can't be narrowed to one partition, so it clears solvable. The
				// date-comparison branch below sets the flag again.
				if (filterNode.op == CupSymbol.Or) {
					solvable = false;
					return;
				} else if (filterNode.op == CupSymbol.And) {
					if (filterNode.o1 is FilterNode) {
						WalkTree(filterNode.o1);
					}
					if (filterNode.o2 is FilterNode) {
						WalkTree(filterNode.o2);
						return;
					}
				} else if (filterNode.op == CupSymbol.Eq) {
					// The right operand must not be a node. For Alias(name, field), an AliasSolver
					// is filed on the field's partition. Any other function is matched as a whole
					// against the partitions and files an EqualitySolver.
					if (filterNode.o1 is CupFunction && !(filterNode.o2 is FilterNode)) {
						CupFunction function = (CupFunction)filterNode.o1;
						if (String.Compare(function.Name, "Alias", true) == 0 && function.Count == 2) {
							if (function[0] is string) {
								string alias = (string)function[0];
								if (function[1] is CupField) {
									int i = PartitionIndex(function[1]);
									if (i != -1) {
										AddSolver(i, new AliasSolver(alias, filterNode.o2));
										return;
									}
								}
							}
						} else {
							int i = PartitionIndex(function);
							if (i != -1) {
								AddSolver(i, new EqualitySolver(filterNode.o2));
								return;
							}
						}
					} else if (filterNode.o1 is CupField && !(filterNode.o2 is FilterNode)) {
						CupField field = (CupField)filterNode.o1;
						string name1 = FunctionParser.GetFieldName(field.Name);
						string[] parts = field.Name.Split('.');
						Member variable = Member.GetMember(schema, name1);
						if (variable != null) {
							int i = PartitionIndex(field);
							if (i != -1) {
								AddSolver(i, new EqualitySolver(filterNode.o2));
								return;
							}
							// A DateTime field that isn't itself a partition can still narrow a
							// partition with the same base name. The search runs from the last
							// partition down and stops at the first one whose first dotted part,
							// brackets trimmed, equals the field's base name.
							if (variable.Type == typeof(DateTime)) {
								i = partitions.Length - 1;
								string[] partParts = null;
								while (i > -1) {
									partParts = partitions[i].Trim('[', ']').Split('.');
									if (partParts.Length > 0 && partParts[0] == name1) {
										break;
									}
									i--;
								}
								// Partition and field must each have exactly one sub-part. For a
								// Date partition with a Month or Year clause, the solver reads
								// that property from the partition value. For a Month or Year
								// partition with a Date clause, it reads the property from the
								// clause's date. With partition [Time.Date] and clause
								// [Time.Month] = 3, a partition value in month 3 passes.
								if (i > -1 && partParts != null && partParts.Length == 2 && parts.Length == 2) {
									string partPart = partParts[1];
									string fieldPart = parts[1];
									switch (partPart) {
										case "Date":
											if (fieldPart == "Month" || fieldPart == "Year") {
												AddSolver(i, new DateToDatePropertySolver(fieldPart, filterNode.o2));
												return;
											}
											break;
										case "Month":
										case "Year":
											if (fieldPart == "Date") {
												AddSolver(i, new DateToDatePropertySolver(partPart, (DateTime)filterNode.o2));
												return;
											}
											break;
									}
								}
							}
						}
					}
				}
				else if(filterNode.op == CupSymbol.In)
				{
					// Mirrors the equality cases with range solvers. The right operand is cast to
					// CupRange.
					if (filterNode.o1 is CupFunction && !(filterNode.o2 is FilterNode))
					{
						CupFunction function = (CupFunction)filterNode.o1;
						if (string.Compare(function.Name, "Alias", true) == 0 && function.Count == 2)
						{
							if (function[0] is string)
							{
								string alias = (string)function[0];
								if (function[1] is CupField)
								{
									int i = PartitionIndex(function[1]);
									if (i != -1)
									{
										AddSolver(i, new AliasRangeSolver(alias, (CupRange)filterNode.o2));
										return;
									}
								}
							}
						}
						else
						{
							int i = PartitionIndex(function);
							if (i != -1)
							{
								AddSolver(i, new RangeSolver((CupRange)filterNode.o2));
								return;
							}
						}
					}
					else if(filterNode.o1 is CupField && !(filterNode.o2 is FilterNode))
					{
						CupField field = (CupField)filterNode.o1;
						string name1 = FunctionParser.GetFieldName(field.Name);
						string[] parts = field.Name.Split('.');
						Member variable = Member.GetMember(schema, name1);
						if (variable != null)
						{
							int i = PartitionIndex(field);
							if (i != -1)
							{
								AddSolver(i, new RangeSolver((CupRange)filterNode.o2));
								return;
							}
						}
					}
				}
				else if (filterNode.op == CupSymbol.LT || filterNode.op == CupSymbol.LE
						|| filterNode.op == CupSymbol.GT || filterNode.op == CupSymbol.GE)
				{
					// Only DateTime fields are narrowed, through the same base-name search. The
					// partition and the clause must each be the bare field or its Date part.
					if (filterNode.o1 is CupField && !(filterNode.o2 is FilterNode))
					{
						CupField field = (CupField)filterNode.o1;
						string name1 = FunctionParser.GetFieldName(field.Name);
						string[] parts = field.Name.Split('.');
						Member variable = Member.GetMember(schema, name1);
						if (variable != null)
						{
							int i = PartitionIndex(field);
							if (variable.Type == typeof(DateTime))
							{
								i = partitions.Length - 1;
								string[] partParts = null;
								while (i > -1)
								{
									partParts = partitions[i].Trim('[', ']').Split('.');
									if (partParts.Length > 0 && partParts[0] == name1)
										break;
									i--;
								}

								if (i > -1 && partParts != null)
								{
									string partPart = partParts.Length > 1 ? partParts[1] : "";
									string fieldPart = parts.Length > 1 ? parts[1] : "";

									if ((partPart == "Date" || partPart == "") && (fieldPart == "Date" || fieldPart == ""))
									{
										AddSolver(i, new RangedDateSolver(filterNode.op, (DateTime)filterNode.o2));
										solvable = true;
										return;
									}
								}
							}
						}
					}
				}
				else if (filterNode.o1 == null || filterNode.o2 == null) {
					solvable = false;
					return;
				}
			}
		}

		/// <summary>
		/// Creates the list on first use. Several clauses on one partition accumulate, and all of
		/// them must pass.
		/// </summary>
		private void AddSolver(int partition, Solver solver)
		{
			if (solvers[partition] == null) {
				solvers[partition] = new List<Solver>();
			}
			solvers[partition].Add(solver);
		}

		/// <summary>
		/// Returns true when the filter can't be analysed or the value count differs from the
		/// partition count. Partitions without solvers don't constrain. Every solver runs, even
		/// after one fails, and the result is true only if all of them pass.
		/// </summary>
		public bool Solve(object[] partitionValues)
		{
			if (!solvable) {
				return true;
			}
			if (solvers.Length != partitionValues.Length) {
				return true;
			}

			bool ok = true;
			for (int i = 0; i < solvers.Length; i++) {
				if (solvers[i] != null) {
					bool terminal = true;
					foreach (Solver solver in solvers[i]) {
						terminal &= solver.Solve(partitionValues[i]);
					}
					ok &= terminal;
				}
			}
			return ok;
		}

		private abstract class Solver
		{
			public abstract bool Solve(object val);
		}

		private class EqualitySolver : Solver
		{
			private object value;

			public EqualitySolver(object value)
			{
				this.value = value;
			}

			/// <summary>
			/// object.Equals needs matching boxed types, so 3L and the int 3 are not equal.
			/// </summary>
			public override bool Solve(object val)
			{
				return object.Equals(this.value, val);
			}
		}

		private class RangeSolver : Solver
		{
			private CupRange range;

			public RangeSolver(CupRange range)
			{
				this.range = range;
			}

			/// <summary>
			/// Scans items in order until one equals val. An empty range never matches.
			/// </summary>
			public override bool Solve(object val)
			{
				bool solved = false;
				int i = 0;
				while (!solved && i < range.Count)
				{
					solved = range[i++].Equals(val);
				}
				return solved;
			}
		}

		private class ExpressionSolverAdapter : Solver
		{
			private Function function;
			private Solver solver;


			public ExpressionSolverAdapter(object expression, Type inputType, Solver solver)
			{
				this.function = (Function)Activator.CreateInstance(FilterCompiler.Compile(expression, inputType));
				this.solver = solver;
			}

			public override bool Solve(object val)
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		/// <summary>
		/// The constructor used picks the mode. With a clause value, the property named by
		/// component is read from the partition value. With a clause date, it is read from that
		/// date and compared with the partition value.
		/// </summary>
		private class DateToDatePropertySolver : Solver
		{
			private string component;
			private object value;
			private DateTime dateTime;
			private MethodInfo propertyGetMethod;

			public DateToDatePropertySolver(string component, object value)
			{
				this.component = component;
				this.value = value;
				dateTime = DateTime.MinValue;
				// GetProperty returns null for a name DateTime lacks, and the chained call then
				// throws.
				propertyGetMethod = typeof(DateTime).GetProperty(component).GetGetMethod();
			}

			public DateToDatePropertySolver(string component, DateTime dateTime)
			{
				this.component = component;
				value = null;
				this.dateTime = dateTime;
				propertyGetMethod = typeof(DateTime).GetProperty(component).GetGetMethod();
			}

			public override bool Solve(object val)
			{
				if (value != null) {
					object result = propertyGetMethod.Invoke(val, null);
					// Properties such as Month return int. Widening the result to long lets it
					// equal long constants.
					if (result is int) {
						result = (long)(int)result;
					}
					return result.Equals(value);
				} else {
					object result = propertyGetMethod.Invoke(dateTime, null);
					if (result is int) {
						result = (long)(int)result;
					}
					return result.Equals(val);
				}
			}
		}

		private class RangedDateSolver : Solver
		{
			private CupSymbol symbol;
			private DateTime value;

			public RangedDateSolver(CupSymbol symbol, DateTime value)
			{
				this.symbol = symbol;
				this.value = value;
			}
			/// <summary>
			/// Rounds bounds to whole days. For LT and LE, a bound with a time of day moves to the
			/// next midnight, so for a bound at 10:30 on day D, a value of D at midnight passes LT.
			/// For GT and GE, val is tested with &gt;= against the bound's own midnight. A val that
			/// isn't a DateTime throws on the cast. Any other symbol passes.
			/// </summary>
			public override bool Solve(object val)
			{
				switch (symbol) {
					case CupSymbol.LT:
						return ((DateTime)val) < (value.TimeOfDay.Ticks > 0 ? value.Date.AddDays(1).Date : value.Date);
					case CupSymbol.LE:
						return ((DateTime)val) <= (value.TimeOfDay.Ticks > 0 ? value.Date.AddDays(1).Date : value.Date);
					case CupSymbol.GT:
						return ((DateTime)val) >= value.Date;
					case CupSymbol.GE:
						return ((DateTime)val) >= value.Date;
				}
				return true;
			}
		}

		private class AliasSolver : EqualitySolver
		{
			private AliasAccess aliasAccess;
			private string alias;

			public AliasSolver(string alias, object value) : base(value)
			{
				this.alias = alias;
				this.aliasAccess = FilterUtils.Resolver[alias];
			}

			public override bool Solve(object val)
			{
				// Without an accessor for the alias nothing can be ruled out, so the partition
				// passes.
				if (aliasAccess == null) {
					return true;
				}
				return base.Solve(aliasAccess.Resolve(val));
			}
		}

		private class AliasRangeSolver : RangeSolver
		{
			private AliasAccess aliasAccess;
			private string alias;

			public AliasRangeSolver(string alias, CupRange range) : base(range)
			{
				this.alias = alias;
				this.aliasAccess = FilterUtils.Resolver[alias];
			}

			public override bool Solve(object val)
			{
				if (aliasAccess == null)
				{
					return true;
				}
				return base.Solve(aliasAccess.Resolve(val));
			}
		}
	}
}
