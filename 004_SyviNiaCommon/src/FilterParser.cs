using System;
using System.IO;
using System.Collections;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using TUVienna.CS_CUP.Runtime;
using SyviNia.Library;
using System.Reflection;
using SyviNia.Common.Resources;

namespace SyviNia.Common
{
	/// <summary>
	/// Base class for errors from parsing or type-checking a Corundum expression. It carries the
	/// source text so that it can be reported along with the error messages.
	/// </summary>
	[Serializable] public class CorundumException : ApplicationException
	{		
		private string expression;

		public CorundumException(string expression, string errors) : this(expression, errors, null) {}

		public CorundumException(string expression, string errors, Exception inner) : base(errors, inner)
		{
			this.expression = expression;
		}

		/// <summary>
		/// The Corundum expression being parsed</summary>
		public string Expression
		{
			get { return expression; }
		}

		/// <summary>
		/// see Exception.ToString()
		/// </summary>
		public override string ToString()
		{
			return "Expression: " + expression + "\r\n" + base.ToString();
		}
	}

	/// <summary>
	/// Thrown if an error occurs while parsing code written in Corundum Script when trying to read from a file
	/// or from a string. Used by the FunctionParser class</summary>
	[Serializable] public class ParseException : CorundumException
	{
		public ParseException(string errors) : this(null, errors, null) {}
		public ParseException(string errors, Exception inner) : this(null, errors, inner) {}

		public ParseException(string expression, string errors) : this(expression, errors, null) {}

		public ParseException(string expression, string errors, Exception inner) : base(expression, errors, inner) {}
	}

	/// <summary>
	/// Thrown if an error occurs while parsing code in Corundum Script created using FunctionParser.Parse()
	/// when the parser attempts to ensure types are compatible or to fix up types, also thrown when binding
	/// resolution cannot be performed</summary>
	[Serializable]public class SemanticException : CorundumException
	{
		public SemanticException(string errors) : this(null, errors, null) {}
		public SemanticException(string errors, Exception inner) : this(null, errors, inner) {}

		public SemanticException(string expression, string errors) : this(expression, errors, null) {}

		public SemanticException(string expression, string errors, Exception inner) : base(expression, errors, inner) {}
	}

	/// <summary>
	/// Parses code into syntax trees, which can be compiled</summary>
	public class FunctionParser
	{
		private FunctionParser() {}

		/// <summary>
		/// Compares FilterNodes by operand 1, operator and operand 2. This lets the validOps table
		/// be looked up by a freshly built (type, op, type) node.
		/// </summary>
		class FilterNodeHashProvider : IEqualityComparer
		{
			#region IEqualityComparer Members

			bool IEqualityComparer.Equals(object x, object y)
			{
				if (x.GetType() == typeof(FilterNode) && y.GetType() == typeof(FilterNode))
				{
					FilterNode o1 = (FilterNode)x;
					FilterNode o2 = (FilterNode)y;
					// Null operands are not handled here: calling Equals on a null o1 or o2 would
					// throw, although GetHashCode does allow nulls.
					return o1.o1.Equals(o2.o1) && o1.op == o2.op && o1.o2.Equals(o2.o2);
				}
				else
				{
					throw new ArgumentException("Arguments must be FilterNodes");
				}
			}

			public int GetHashCode(object obj)
			{
				if (obj is FilterNode)
				{
					FilterNode t = (FilterNode)obj;
					return 0 ^ (t.o1 == null ? 0 : t.o1.GetHashCode()) ^ t.op.GetHashCode() ^ (t.o2 == null ? 0 : t.o2.GetHashCode());
				}
				else
				{
					throw new ArgumentException("Argument must be FilterNode", "obj");
				}
			}
			#endregion
		}

		/// <summary>
		/// Maps a (left type, operator, right type) node to the type of the result. A missing entry
		/// means the combination is not allowed.
		/// </summary>
		private static Hashtable validOps = null;

		// Comparable types
		private static Type[] comparableTypes = new Type[]
			{
				typeof(int),
				typeof(long),
				typeof(float),
				typeof(double),
				typeof(string),
				typeof(DateTime),
				typeof(TimeSpan),
				typeof(IPAddress),
				typeof(SyviNia.Library.IPv4),
				typeof(bool)
			};

		private static CupSymbol[] compareOps = new CupSymbol[]
			{
				CupSymbol.Eq,
				CupSymbol.NE,
				CupSymbol.In
			};

		// Valid operators and operands where operands can be compared, but not for certain operators
		// ie, TimeSpans cant be LT a bool type (the operator GT)
		private static Type[] scalarTypes = new Type[]
			{
				typeof(int),
				typeof(long),
				typeof(DateTime),
				typeof(TimeSpan),
				typeof(float),
				typeof(double)
			};

		private static CupSymbol[] scalarOps = new CupSymbol[]
			{
				CupSymbol.LT,
				CupSymbol.LE,
				CupSymbol.GT,
				CupSymbol.GE
			};

		// Valid operators and operands where operands are numeric, ie, arithmetic, range etc
		private static Type[] numericTypes = new Type[]
			{
				typeof(int),
				typeof(long),
				typeof(float),
				typeof(double)
			};

		// Valid address types
		private static Type[] addressTypes = new Type[]
			{
				typeof(IPAddress),
				typeof(SyviNia.Library.IPv4)
			};

		// Valid network types - network to include
		private static Type[] networkTypes = new Type[]
			{
				typeof(Subnet),
				typeof(IPv4Subnet)
			};

		// Valid types for arthmetic operators
		private static Type[] arithmeticTypes = new Type[]
			{
				typeof(int),
				typeof(long),
				typeof(float),
				typeof(double)
			};

		private static CupSymbol[] arithmeticOps = new CupSymbol[]
			{
				CupSymbol.Plus,
				CupSymbol.Minus,
				CupSymbol.Mult,
				CupSymbol.Divide,
				CupSymbol.Mod
			};


		/// <summary>
		/// Used to calculate a table of valid operators, operands and return types
		/// </summary>
		/// <param name="t1">The first operand</param>
		/// <param name="op">The operator</param>
		/// <param name="t2">The second operand</param>
		/// <param name="result">The return type</param>
		private static void Valid(Type t1, CupSymbol op, Type t2, Type result)
		{
			// Hashtable.Add throws on a duplicate key, so registering the same triple twice makes
			// the static constructor fail.
			validOps.Add(new FilterNode(t1, op, t2), result);
		}

		// This creates a hashtable of valid operators and operands, so the parser can resolve the 
		// return type
		static FunctionParser()
		{
			// Create our lookup table
			validOps = new Hashtable(new FilterNodeHashProvider());

			// Valid

			Valid(typeof(bool), CupSymbol.Or, typeof(bool), typeof(bool));
			Valid(typeof(bool), CupSymbol.Xor, typeof(bool), typeof(bool));
			Valid(typeof(bool), CupSymbol.And, typeof(bool), typeof(bool));
			// Unary operators use typeof(void) for the missing operand. Not is registered with
			// void on the left; UMinus is registered with void on the right.
			Valid(typeof(void), CupSymbol.Not, typeof(bool), typeof(bool));

			Valid(typeof(int), CupSymbol.UMinus, typeof(void), typeof(int));
			Valid(typeof(long), CupSymbol.UMinus, typeof(void), typeof(long));

			// Valid comparable operations
			foreach(Type t in comparableTypes)
			{
				foreach(CupSymbol op in compareOps)
				{
					Valid(t, op, t, typeof(bool));
				}
			}

			// Can compare IPAddresses and SyviNia.Library.IPv4
			foreach (CupSymbol op in compareOps)
			{
				Valid(typeof(IPAddress), op, typeof(SyviNia.Library.IPv4), typeof(bool));
				Valid(typeof(SyviNia.Library.IPv4), op, typeof(IPAddress), typeof(bool));		
			}

			// But we can't use IN, so add additional list
			Valid(typeof(IPAddress), CupSymbol.Eq, typeof(SyviNia.Library.IPv4Subnet), typeof(bool));
			Valid(typeof(SyviNia.Library.IPv4), CupSymbol.Eq, typeof(SyviNia.Library.IPv4Subnet), typeof(bool));
			
			// Valid scalar operations
			foreach (Type t in scalarTypes)
			{
				foreach (CupSymbol op in scalarOps)
				{
					Valid(t, op, t, typeof(bool));
				}
			}

			// Can IN IP Address listings or networks
			foreach (Type add in addressTypes)
			{
				foreach (Type net in networkTypes)
				{
					Valid(add, CupSymbol.In, net, typeof(bool));
				}
			}			

			// Valid arithmetic operations
			foreach (Type t in arithmeticTypes)
			{
				foreach (CupSymbol op in arithmeticOps)
				{
					Valid(t, op, t, t);
				}
			}

			// String operations
			Valid(typeof(string), CupSymbol.Plus, typeof(string), typeof(string));

			// DateTime operations
			// NB invalid to add two DateTimes
			Valid(typeof(DateTime), CupSymbol.Plus, typeof(TimeSpan), typeof(DateTime));
			Valid(typeof(TimeSpan), CupSymbol.Plus, typeof(TimeSpan), typeof(TimeSpan));
			Valid(typeof(DateTime), CupSymbol.Minus, typeof(DateTime), typeof(TimeSpan));
			Valid(typeof(DateTime), CupSymbol.Minus, typeof(TimeSpan), typeof(DateTime));
			Valid(typeof(TimeSpan), CupSymbol.Minus, typeof(TimeSpan), typeof(TimeSpan));
			// The DateTime Mod TimeSpan entry gives a TimeSpan, not a DateTime.
			Valid(typeof(DateTime), CupSymbol.Mod, typeof(TimeSpan), typeof(TimeSpan));
			Valid(typeof(TimeSpan), CupSymbol.Mod, typeof(TimeSpan), typeof(TimeSpan));

			Valid(typeof(string), CupSymbol.Like, typeof(string), typeof(bool));
			Valid(typeof(string), CupSymbol.Like, typeof(Regex), typeof(bool));

			// Mixed numeric operands widen to the broader type in the order double, float, long,
			// int. For example int + float gives float and long * int gives long.
			foreach (Type t1 in numericTypes)
			{
				foreach (Type t2 in numericTypes)
				{
					if (t1 != t2)
					{
						// Comparison of differing numeric types
						foreach (CupSymbol op in compareOps)
						{
							Valid(t1, op, t2, typeof(bool));
						}
						foreach (CupSymbol op in scalarOps)
						{
							Valid(t1, op, t2, typeof(bool));
						}
						// Arithemetic on differing numeric types
						{
							Type tr = typeof(void);
							if (t1 == typeof(double) || t2 == typeof(double))
								tr = typeof(double);
							else if (t1 == typeof(float) || t2 == typeof(float))
								tr = typeof(float);
							else if (t1 == typeof(long) || t2 == typeof(long))
								tr = typeof(long);
							else
								tr = typeof(int);

							foreach (CupSymbol op in arithmeticOps)
							{
								Valid(t1, op, t2, tr);
							}							
						}
					}
				}
			}			

			// List comparisons
			Valid(typeof(string), CupSymbol.Eq, typeof(string[]), typeof(bool));
			Valid(typeof(string), CupSymbol.NE, typeof(string[]), typeof(bool));
			Valid(typeof(string[]), CupSymbol.Eq, typeof(string), typeof(bool));
			Valid(typeof(string[]), CupSymbol.NE, typeof(string), typeof(bool));
			Valid(typeof(string[]), CupSymbol.In, typeof(string), typeof(bool));
			Valid(typeof(string[]), CupSymbol.In, typeof(string[]), typeof(bool));
			Valid(typeof(string[]), CupSymbol.In, typeof(CupRange), typeof(bool));
			Valid(typeof(string[]), CupSymbol.Like, typeof(string), typeof(bool));
		}

		/// <summary>
		/// Parses a Corundum expression contained in a string
		/// </summary>
		/// <param name="expression">The input string to be parsed</param>
		/// <returns>The syntax tree that is the output of the parser</returns>
		/// <exception cref="ParseException">If a parser error occurs</exception>
		public static object Parse(string expression)
		{
			// Parses the text and then normalises the node types. Any failure, syntax or
			// otherwise, is rethrown as a ParseException that carries the parser's collected error
			// lines.
			Symbol s = null;
			parser par = new parser(new Yylex(new StringReader(expression)));
			try
			{
				s = par.parse();
				object resultNode = s.value;

				// Fix type for root node
				(new FilterNode()).FixType(ref resultNode);
				// Fix types for child nodes
				if (s.value is FilterNode)
					((FilterNode)s.value).FixTypes();

				return resultNode;
			}
			catch (Exception e)
			{
				StringBuilder errors = new StringBuilder();
				foreach(string s2 in par.errors)
				{
					errors.Append(s2 + "\n");
				}
				throw new ParseException(expression, errors.ToString(), e);
			}
		}

		#region Verification
		/// <summary>
		/// Works out the result type of a node from the bottom up. The two operand types are looked
		/// up in validOps, and a missing entry becomes a SemanticException.
		/// </summary>
		protected static Type Verify(FilterNode value, Type inputType, IFunctionBinder binder)
		{
			Type t1 = (value.op == CupSymbol.Not) ? typeof(void) :
				(value.o1 is FilterNode) ? Verify((FilterNode)value.o1, inputType, binder) : Verify(value.o1, inputType, binder);

			Type t2 = null;
			if (value.op == CupSymbol.In && value.o2 is CupRange)
			{
				// Type of arrays constructed from this are the types of their members

				CupRange range = (CupRange)value.o2;
				// For an IN with a range on the right, the right-hand type is the type shared by
				// all elements of the range. Element 0 must exist.
				t2 = Verify(range[0], inputType, binder);
				for (int i = 1; i < range.Count; i++)
				{
					if (Verify(range[i], inputType, binder) != t2)
						throw new SemanticException(Strings.Localizer["FunctionParser.DifferentTypesInRange"]);
				}
			}
			else
			{
				t2 = (value.o2 is FilterNode) ? Verify((FilterNode)value.o2, inputType, binder) : Verify(value.o2, inputType, binder);
			}

			Type result = (Type)FunctionParser.validOps[new FilterNode(t1, value.op, t2)];

			switch (value.op)
			{
				// Logical
				case CupSymbol.Or:
				case CupSymbol.Xor:
				case CupSymbol.And:
				// Arithmetic on logical types
				case CupSymbol.Not:

				// Comparisons
				case CupSymbol.Eq:
				case CupSymbol.NE:
				case CupSymbol.LT:
				case CupSymbol.LE:
				case CupSymbol.GT:
				case CupSymbol.GE:

				// Ranges and sets
				case CupSymbol.In:

				// Regexes
				case CupSymbol.Like:
					if (result != null)
					{
						return result;
					}
					else
					{
						throw new SemanticException(Strings.Localizer.GetFormat("FunctionParser.CannotCompareTypes", t1.Name, t2.Name) );
					}

				// Arithmetic
				case CupSymbol.Plus:
				case CupSymbol.Minus:
				case CupSymbol.Mult:
				case CupSymbol.Divide:
				case CupSymbol.Mod:
					if (result != null)
					{
						return result;
					}
					else
					{
						throw new SemanticException(Strings.Localizer.GetFormat("FunctionParser.CannotPerformArithmeticOnTypes", t1.Name, t2.Name));
					}

					// Unary minus
				case CupSymbol.UMinus:
					// Negation is checked directly rather than through validOps. Only int and long
					// are accepted, and the operand type is returned unchanged.
					if (t1 == typeof(int) || t1 == typeof(long))
					{
						return t1;
					}
					else
					{
						throw new SemanticException(Strings.Localizer.GetFormat("FunctionParser.CannotNegate", t1.Name));
					}

				case CupSymbol.DotDot:
					// All members of a range must be the same type
					if (t1 == t2)
					{
						return t1;
					}
					else
					{
						throw new SemanticException(Strings.Localizer.GetFormat("FunctionParser.MultipleTypesInRange", t1.Name, t2.Name));
					}

				default:
					// This should probably never happen
					throw new SemanticException(Strings.Localizer.GetFormat("FunctionParser.UnexpectedNodeInTree", value.op));
			}
		}

		/// <summary>
		/// Works out the type of a function argument. An int literal is treated as long, and a
		/// range gives an array of its first element's type, or object[] when the range is empty.
		/// </summary>
		protected static Type VerifyParam(object value, Type inputType, IFunctionBinder binder)
		{
			Type result = null;

			if (value is CupField)
				result = Verify((CupField)value, inputType, binder);
			else if (value is CupFunction)
				result = Verify(value, inputType, binder);
			else if (value is FilterNode)
			{
				// We can perform a range and set comparison on evaluated expressions
				if (((FilterNode)value).op == CupSymbol.DotDot)
					throw new SemanticException(Strings.Localizer["FilterCompiler.RangesNotValidParam"]);
				return Verify((FilterNode)value, inputType, binder);
			}
			else
			{
				result = value.GetType();
				if (value is string)
				{
				}
				else if (value is int)
					result = typeof(long);
				else if (value is long || value is DateTime || value is TimeSpan || value is bool
					|| value is double || value is float)
				{
				}
				else if (value is CupRange)
				{
					CupRange range = (CupRange)value;
					return (range.Count > 0 ? range[0].GetType() : typeof(object)).MakeArrayType();
				}
				else if(value is System.Net.IPAddress || value is SyviNia.Library.IPv4 ||
					value is Subnet || value is IPv4Subnet)
				{
				}
				else
				{
					throw new SemanticException(Strings.Localizer.GetFormat("FilterCompiler.UnrecognisedTypeForParam", value.GetType().Name));
				}
			}

			return result;
		}

		/// <summary>
		/// Follows a dotted member path from the record type one segment at a time, so "a.b" looks
		/// up b on the type of a.
		/// </summary>
		protected static Type Verify(CupField value, Type inputType, IFunctionBinder binder)
		{
			string[] membernames = value.Name.Split('.');

			Type Ty = inputType;
			Type mty = null;

			for (int i = 0; i < membernames.Length; i++)
			{
				// Get the next member in the collection
				MemberInfo m = binder.GetMember(Ty, membernames[i]);
				if (m == null)
					throw new SemanticException(Strings.Localizer.GetFormat("FilterCompiler.MemberNotFound", membernames[i]));

				// Get field type
				if (m.MemberType == MemberTypes.Field)
					mty = ((FieldInfo)m).FieldType;
				else if (m.MemberType == MemberTypes.Property)
					mty = ((PropertyInfo)m).PropertyType;
				else if (m.MemberType == MemberTypes.Method)
					mty = ((MethodInfo)m).ReturnType;

				Ty = mty;
			}

			// int is reported as long, matching how literals are typed, so mixed field and literal
			// comparisons find entries in the table.
			if (mty == typeof(int))
				mty = typeof(long);
			return mty;
		}

		/// <summary>
		/// Verifies that the type of a Corundum expression is listable, and passes all the aliased fields within
		/// </summary>
		/// <param name="value">The input expression</param>
		/// <param name="inputType">The input record type</param>
		/// <returns>The expression return type</returns>
		public static Type Verify(object value, Type inputType)
		{
			return Verify(value, inputType, new DefaultBinder());
		}

		/// <summary>
		/// Verifies that the type of a Corundum expression is listable, and passes all the aliased fields within
		/// </summary>
		/// <param name="value">The input expression</param>
		/// <param name="inputType">The input record type</param>
		/// <param name="binder">The object that binds member and function invocations</param>
		/// <returns>The expression type</returns>
		/// <exception cref="SemanticException">If a semantic error is detected in the parameters</exception>
		public static Type Verify(object value, Type inputType, IFunctionBinder binder)
		{
			// A null operand gives void, which matches the placeholder used for unary operators in
			// validOps.
			if (value == null)
				return typeof(void);

			Type t = value.GetType();
			
			if (value is int)
				t = typeof(long);
			else if (value is long || value is bool || value is string || value is DateTime || value is TimeSpan
				|| value is double || value is float)
			{
			}
			else if (value is CupField)
			{
				t = Verify((CupField)value, inputType, binder);
				Type vt = t.IsArray ? t.GetElementType() : t;
				if (vt != typeof(int) && vt != typeof(long) && vt != typeof(string) && vt != typeof(IPAddress) && vt != typeof(SyviNia.Library.IPv4)
					&& vt != typeof(Subnet) && vt != typeof(IPv4Subnet) && vt != typeof(IPEndPoint) && vt != typeof(DateTime)
					&& vt != typeof(TimeSpan) && vt != typeof(Uri) && vt != typeof(WebAddress) && vt != typeof(bool)
					&& vt != typeof(float) && vt != typeof(double))
				{
					throw new SemanticException(Strings.Localizer.GetFormat("FilterCompiler.UnexpectedNodeType", t.Name));
				}
			}
			else if(value is Regex || value is IPAddress || value is SyviNia.Library.IPv4  || value is SyviNia.Library.IPv6 || 
				value is Subnet || value is IPv4Subnet	|| value is Uri || value is WebAddress)
			{
			}
			else if (value is CupFunction)
			{
				// A CupFunction is read here as a CupRange of its argument expressions.
				CupRange range = (CupRange)value;
				Type[] args = new Type[range.Count];
				for (int i = 0; i < range.Count; i++)
				{
					args[i] = VerifyParam(range[i], inputType, binder);
				}

				MethodInfo Method = binder.GetFunction(((CupFunction)value).Name, args);
				if (Method != null)
				{
					t = Method.ReturnType;
					if (t == typeof(int))
						t = typeof(long);
				}
				else
				{
					throw new SemanticException(Strings.Localizer.GetFormat("FilterCompiler.FunctionNotFound", ((CupFunction)value).Name));
				}
			}
			else if (value is CupRange)
			{
				CupRange range = value as CupRange;
				// The element type is taken from element 0. FilterNode elements after it must have
				// start and end of that same type.
				Type t2 = Verify(range[0], inputType, binder);

				for (int i = 1; i < range.Count; i++)
				{
					// Unevaluated expression in range expression needs to be checked
					if (range[i] is FilterNode)
					{
						Type tStart = Verify(((FilterNode)range[i]).o1, inputType, binder);
						Type tEnd = Verify(((FilterNode)range[i]).o2, inputType, binder);
						if (t2 != tStart || t2 != tEnd)
							throw new SemanticException(Strings.Localizer["FunctionParser.RangeContainedMultipleTypes"]);
					}
					else if (Verify(range[i], inputType, binder) != t2)
						throw new SemanticException(Strings.Localizer["FunctionParser.RangeContainedMultipleTypes"]);
				}
				return t2.MakeArrayType();
			}
			else if (value is FilterNode)
			{
				return Verify((FilterNode)value, inputType, binder);
			}
			else
			{
				throw new SemanticException(Strings.Localizer.GetFormat("FilterCompiler.UnexpectedNodeType", value.GetType().Name));
			}
			return t;
		}
		#endregion

		#region Misc Helper Methods
		// Gets the member names of a parsed Corundum expression
		private static void Process(object node, Queue queue, ArrayList members)
		{
			// A breadth-first walk that collects every CupField. Duplicates are kept, so a field
			// used twice is listed twice.
			if (node is FilterNode)
			{
				queue.Enqueue(((FilterNode)node).o1);
				queue.Enqueue(((FilterNode)node).o2);
			}
			else if (node is CupRange)
			{
				foreach(object child in (CupRange)node)
				{
					Process(child, queue, members);
				}

			}
			else if (node is CupField)
			{
				members.Add(node);
			}
		}

		/// <summary>
		/// Gets the members used in a Corundum expression
		/// </summary>
		/// <param name="value">The Corundum expression</param>
		/// <returns>The members used in the Corundum expression</returns>
		public static string[] GetMemberNames(object value)
		{
			Queue queue = new Queue();
			queue.Enqueue(value);

			ArrayList members = new ArrayList();

			while(queue.Count > 0)
			{
				Process(queue.Dequeue(), queue, members);
			}

			string[] result = new string[members.Count];
			for(int i = 0; i < result.Length; i++)
			{
				result[i] = ((CupField)members[i]).Name;
			}

			return result;
		}

		/// <summary>
		/// Gets the fields used in a Corundum expression
		/// </summary>
		/// <param name="value">The Corundum expression</param>
		/// <returns>The fields used in the Corundum expression</returns>
		public static string[] GetFieldNames(object value)
		{
			string[] result = GetMemberNames(value);
			for (int i = 0; i < result.Length; i++)
				result[i] = GetFieldName(result[i]);
			return result;
		}

		public static string[] GetFieldNames(string[] members)
		{
			string[] result = new string[members.Length];
			for (int i = 0; i < members.Length; i++)
				result[i] = GetFieldName(members[i]);
			return result;
		}

		/// <summary>
		/// Strips square brackets from both ends, then keeps the part before the first dot. For
		/// example "[a.b]" gives "a".
		/// </summary>
		public static string GetFieldName(string memberName)
		{
			// This really means getting the first member name
			string fieldname = memberName.Trim(new char[] { '[', ']' });

			// If it starts with a child
			if (fieldname.IndexOf('.') > -1)
				return fieldname.Substring(0, fieldname.IndexOf('.'));
			else
				return fieldname;
		}

		/// <summary>
		/// Gets the members for a parsed Corundum expression
		/// </summary>
		/// <param name="value">The Corundum expression</param>
		/// <param name="inputType">The record type used in the expression</param>
		/// <param name="binder">The object that binds member and function invocations</param>
		/// <returns>The members for the expression</returns>
		public static MemberInfo[] GetMembers(object value, Type inputType, IFunctionBinder binder)
		{
			string[] members = GetMemberNames(value);

			MemberInfo[] result = new MemberInfo[members.Length];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = binder.GetMember(inputType, members[i]);
			}
			return result;
		}

		/// <summary>
		/// Checks if a Corundum expression is an alias declaration expression
		/// </summary>
		/// <param name="expression">The Corundum expression</param>
		/// <returns>True if the expression contains an alias statement, False if not</returns>
		public static bool IsExpressionAlias(string expression)
		{
			// Matches "Alias(" without regard to case. More than 7 characters are required, so at
			// least 2 must follow the prefix.
			return expression.Length > 7 && String.Compare(expression, 0, "Alias(", 0, 6, true) == 0;
		}

		/// <summary>
		/// Extracts an alias name and inner expression from an aliased expression
		/// </summary>
		/// <param name="expression">The aliased expression</param>
		/// <param name="alias">The alias field name</param>
		/// <param name="innerExpression">The inner Corundum expression</param>
		public static void ExtractAlias(string expression, out string alias, out string innerExpression)
		{
			string n = null;

			// Expects the form Alias("name", expr). The name runs up to the first comma, the final
			// character is dropped as the closing parenthesis, and the quotes are trimmed from the
			// name.
			string e = expression.Remove(0, 6);
			n = e.Substring(0, e.IndexOf(','));
			e = e.Remove(0, e.IndexOf(',') + 1).Trim();
			e = e.Substring(0, e.Length - 1);
			innerExpression = e;
			alias = n.Trim(new char[] { '"' });
		}

		/// <summary>
		/// Makes a Corundum expression from a .NET object
		/// Literals are reconstituted to a format which is valid within Corundum
		/// NB DateTimeInfos are made into strings
		/// </summary>
		/// <param name="value">The .NET object to be converted</param>
		/// <returns>The equivalent Corundum expression</returns>
		public static string MakeCorundumLiteral(object value)
		{
			if (value is string)
			{
				return String.Format("\"{0}\"", Function.Escape((string)value, "\""));
			}
			else if (value is DateTime || value is TimeSpan)
			{
				// Dates and spans are wrapped in braces and use the current culture's ToString
				// format.
				return "{" + value.ToString() + "}";
			}
			else
			{
				return value.ToString();
			}
		}

		public static string AddFiltersStrings(string newFilter, string cumulativeFilter, JoinOperator joinOperator)
		{
			// If we don't have a filter, make this new filter teh cumulative filter
			if (cumulativeFilter != null && cumulativeFilter != "")
			{
				// If this new filter is not null, add it to the others with the join operator
				if (newFilter != null && newFilter != "")
				{
					// Both sides are parenthesised so that the join operator cannot bind into
					// either filter. For example "a", "b" and And give "((b) And (a))", with the
					// cumulative filter first.
					cumulativeFilter = String.Format("(({0}) " + joinOperator.ToString() + " ({1}))", cumulativeFilter, newFilter);
				}
			}
			else
			{
				if (newFilter != null && newFilter != "")
				{
					cumulativeFilter = newFilter;
				}
			}
			return cumulativeFilter;
		}
		#endregion
	}
}
