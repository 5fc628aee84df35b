/*
 * Turns the raw tokens of a parsed filter expression into typed values, and a tree of them that
 * can be printed back as text. Each Cup term class keeps its token in Text and converts it on
 * request. FilterNode stores one node as left operand, operator and right operand. FixTypes walks
 * a tree and converts terms through FixTerm. FixType flattens Range and Function nodes with their
 * comma chains into CupRange or CupFunction lists. Collapse folds a fixed child whose operands are
 * both constants.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using SyviNia.Common.Resources;
using SyviNia.Library;

namespace SyviNia.Common
{
	internal class CupNumber : CupTerm
	{
		/// <summary>
		/// Returns a boxed long, a double or the result of Sizing.ToInteger, so callers must test
		/// the runtime type. Text must be non-empty, or the last-character test throws. Text ending
		/// in a digit parses as a double under the invariant culture if it has a dot ("1.5" gives
		/// 1.5), and as a long otherwise ("12" gives 12L). Other text goes to Sizing, and if Sizing
		/// rejects it the result is -1L.
		/// </summary>
		public object Number()
		{
			if (char.IsDigit(Text[Text.Length - 1]))
			{
				if (Text.Contains("."))
				{
					return double.Parse(Text, System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					return long.Parse(Text);
				}
			}
			if (Sizing.IsBigSize(Text))
				return Sizing.ToInteger(Text);
			return -1L;
		}

		public CupNumber(string text)
		{
			Text = text;
		}
	}

	internal class CupString : CupTerm
	{
		/// <summary>
		/// Text must be at least two characters: the opening and closing delimiter. The first
		/// character is taken as the quote and the outer pair is cut off. Escaped quotes are
		/// restored first, then doubled backslashes become single ones, so 'it\'s' yields it's.
		/// </summary>
		public string StrippedText()
		{
			string quote = Text.Substring(0, 1);
			return Text.Substring(1, Text.Length - 2).Replace("\\" + quote, quote).Replace("\\\\", "\\");
		}

		public CupString(string text)
		{
			Text = text;
		}
	}

	public class CupBool : CupTerm
	{
		public bool Value;

		public CupBool(bool value)
		{
			Value = value;
		}
	}

	internal class CupRegExp : CupTerm
	{
		/// <summary>
		/// Same unescaping as CupString. FixTerm compiles the result as a case-insensitive Regex.
		/// </summary>
		public string StrippedText()
		{
			string quote = Text.Substring(0, 1);
			return Text.Substring(1, Text.Length - 2).Replace("\\" + quote, quote).Replace("\\\\", "\\");
		}

		public CupRegExp(string text)
		{
			Text = text;
		}
	}

	internal class CupDateTime : CupTerm
	{
		/// <summary>
		/// Drops the delimiters, then parses the inner text with the current culture. If that fails
		/// it parses again with the invariant culture, which throws FormatException when neither
		/// accepts the text.
		/// </summary>
		public DateTime DateTime()
		{
			string tstr = Text.Substring(1, Text.Length - 2);
			DateTime newValue;
			if (System.DateTime.TryParse(tstr, out newValue))
				return newValue;
			return System.DateTime.Parse(tstr, System.Globalization.DateTimeFormatInfo.InvariantInfo);
		}

		public CupDateTime(string text)
		{
			Text = text;
		}
	}

	internal class CupIP : CupTerm
	{
		public IPAddress IP()
		{
			return IPAddress.Parse(Text);
		}

		public CupIP(string text)
		{
			Text = text;
		}
	}

	internal class CupIPv6 : CupTerm
	{
		public IPAddress IP()
		{
			return IPAddress.Parse(Text);
		}

		public CupIPv6(string text)
		{
			Text = text;
		}
	}

	internal class CupSubnet : CupTerm
	{
		public Subnet Subnet()
		{
			return SyviNia.Library.Subnet.Parse(Text);
		}

		public CupSubnet(string text)
		{
			Text = text;
		}
	}

	internal class CupSubnetv6 : CupTerm
	{
		public IPv6Subnet Subnet()
		{
			return IPv6Subnet.Parse(Text);
		}

		public CupSubnetv6(string text)
		{
			Text = text;
		}
	}

	public class CupField : CupTerm
	{
		public CupField(string text)
		{
			Text = text;
		}

		/// <summary>
		/// The bare field name. ToString adds brackets, and ObjectToString and PartitionSolver's
		/// text matching see that bracketed form.
		/// </summary>
		public string Name
		{
			get { return Text; }
		}

		public override string ToString()
		{
			return "[" + Name + "]";
		}
	}

	public class CupNull : CupTerm
	{
		public CupNull()
		{
		}
	}

	/// <summary>
	/// A container for a "range" object.  A range defines a comma-delimited
	/// group of objects, such as "1, 2" or "1.2.3.4, 5.6.7.8" or even
	/// "someField + 5.  Items are accessed or added using an
	/// ICollection-like API.
	/// </summary>
	[Serializable]
	public class CupRange : System.Collections.CollectionBase
	{
		// All allowed container types are added here.  If the type of the
		// added object doesn't match, an exception is thrown.
		public int Add(object item)
		{
			// Values of any other type are not accepted and throw, so every
			// value put into a range must already be one of these types.
			if (item is FilterNode || item is CupTerm || 
				item is long || item is string || item is DateTime ||
				item is double || item is IPAddress || item is Regex ||
				item is Subnet || item is IPv6Subnet ||
				item is TimeSpan || item is IPv4 || item is IPv4Subnet ||
				item is CupFunction || item is CupRange || item is bool)
			{
				return List.Add(item);
			}

			throw new ArgumentException("Bad add to CupRange");
		}

		/// <summary>
		/// Insert and the indexer write to List directly, without the type check in Add. FixType
		/// uses them to splice items while it flattens comma chains.
		/// </summary>
		public void Insert(int index, object item)
		{
			List.Insert(index, item);
		}

		public object this[int index]
		{
			get { return List[index]; }
			set { List[index] = value; }
		}

		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}

		public bool Valid(int index)
		{
			return ((index >= 0) && (index < InnerList.Count));
		}

		public override string ToString()
		{
			string range = RangeToString();

			return "[ " + range + " ]";
		}

		public object[] ToArray()
		{
			object[] array = new object[Count];
			for (int i = 0; i < Count; i++)
			{
				array[i] = this[i];
			}

			return array;
		}

		/// <summary>
		/// Joins items with ", " and prints a DotDot node as its two ends around "..". It then cuts
		/// off the trailing separator, so the items 1 and 2..5 print as "1, 2 .. 5". An empty range
		/// gives "".
		/// </summary>
		protected string RangeToString()
		{
			StringBuilder srcRange = new StringBuilder();
			foreach (object o in List)
			{
				if (o is FilterNode && ((FilterNode)o).op == CupSymbol.DotDot)
				{
					srcRange.Append(FilterNode.ObjectToString(((FilterNode)o).o1));
					srcRange.Append(" .. ");
					srcRange.Append(FilterNode.ObjectToString(((FilterNode)o).o2));
				}
				else
					srcRange.Append(FilterNode.ObjectToString(o));

				srcRange.Append(", ");
			}
			if (srcRange.Length > 0)
				srcRange.Length -= 2;

			return srcRange.ToString();
		}
	}

	public class CupFunction : CupRange
	{
		public string Name = "";

		public CupFunction(string name)
		{
			// Strips any trailing '(' of the name token, so "Alias(" and "Alias" yield the same
			// Name, which PartitionSolver compares as text.
			Name = name.TrimEnd('(');
		}

		public override string ToString()
		{
			return Name + "(" + RangeToString() + ")";
		}
	}

	public class CupIdentifier : CupTerm
	{
		private string value;

		public CupIdentifier(string value)
		{
			this.value = value;
		}

		public string Value
		{
			get { return value; }
		}
	}

	public class CupParameter : CupIdentifier
	{
		public CupParameter(string value) : base(value)
		{ }

		public override string ToString()
		{
			return ":" + Value;
		}
	}

	public class FilterNode
	{
		/// <summary>
		/// Operands hold raw terms before FixTypes runs. Afterwards they hold plain values,
		/// CupRange, CupFunction or nested nodes.
		/// </summary>
		internal object o1;
		internal CupSymbol op;
		internal object o2;

		internal FilterNode()
		{
		}

		/// <summary>
		/// Unary form: the left operand is 0L rather than null.
		/// </summary>
		internal FilterNode(CupSymbol s, object j)
		{
			this.o1 = (long)0;
			this.op = s;
			this.o2 = j;
		}

		internal FilterNode(object i, CupSymbol s, object j)
		{
			this.o1 = i;
			this.op = s;
			this.o2 = j;
		}

		public object GetO1()
		{
			return o1;
		}

		public object GetO2()
		{
			return o2;
		}

		public object GetOp()
		{
			return op;
		}

		/// <summary>
		/// Parses the text and copies the root's fields. A root that isn't a FilterNode, such as a
		/// lone term, throws ParseException.
		/// </summary>
		internal FilterNode(string expression)
		{
			object tree = FunctionParser.Parse(expression);
			if (tree is FilterNode)
			{
				Assign((FilterNode)tree);
				return;
			}
			throw new ParseException(expression, Strings.Localizer["FilterNode.ExpressionHasNoFilterNodeRoot"]);
		}

		internal void Assign(FilterNode node)
		{
			if (node != null)
			{
				o1 = node.o1;
				op = node.op;
				o2 = node.o2;
			}
		}

		/// <summary>
		/// Gives null as "null". It wraps a DateTime in braces, a string in double quotes and a
		/// Regex in slashes. Other values use their own ToString.
		/// </summary>
		internal static string ObjectToString(object o)
		{
			string oString = (o == null) ? "null" : o.ToString();
			if (o is DateTime)
				oString = "{" + oString + "}";
			else if (o is string)
				oString = "\"" + oString + "\"";
			else if (o is Regex)
				oString = "/" + oString + "/";
			else if (o is CupField)
				oString = ((CupField)o).ToString();
			return oString;
		}

		public override string ToString()
		{
			// The array is indexed by the numeric value of op, so its order must follow
			// CupSymbol's declared order. Values past its end print "?".
			string[] Operators = {"or", "xor", "and", "not", "=", "!=", "<", "<=", ">", ">=",
			                      "in", "like", ",", "..", "+", "-", "*", "/", "%",
			                      "unary minus", "(", ")", "range", "function"};
			string o1String = ObjectToString(o1);
			string o2String = ObjectToString(o2);
			string opString = ((int)op < Operators.Length) ? Operators[(int)op] : "?";

			if (op == CupSymbol.Not)
				return "(" + opString + " " + o2String + ")";
			return "(" + o1String + " " + opString + " " + o2String + ")";
		}

		/// <summary>
		/// Replaces o with a constant only when o is a node whose operands are already values of a
		/// supported type pair and whose operator applies to that pair. Any other case leaves o
		/// unchanged. Examples: 7L % 3L gives 1L, and DateTime minus DateTime gives a TimeSpan.
		/// </summary>
		internal void Collapse(ref object o)
		{
			if (o is FilterNode)
			{
				FilterNode node = (FilterNode)o;
				if (node.o1 is long && node.o2 is long)
				{
					switch ((CupSymbol)node.op)
					{
						case CupSymbol.Plus:
							o = (long)node.o1 + (long)node.o2;
							break;
						case CupSymbol.Minus:
							o = (long)node.o1 - (long)node.o2;
							break;
						case CupSymbol.Mult:
							o = (long)node.o1 * (long)node.o2;
							break;
						case CupSymbol.Divide:
							// A zero divisor throws DivideByZeroException.
							o = (long)node.o1 / (long)node.o2;
							break;
						case CupSymbol.Mod:
							o = (long)node.o1 % (long)node.o2;
							break;
					}
				}
				else if (node.o1 is string && node.o2 is string)
				{
					switch (node.op)
					{
						case CupSymbol.Plus:
							o = (string)node.o1 + (string)node.o2;
							break;
					}
				}
				else if (node.o1 is DateTime && node.o2 is DateTime)
				{
					switch (node.op)
					{
						case CupSymbol.Minus:
							o = (DateTime)node.o1 - (DateTime)node.o2;
							break;
					}
				}
				else if (node.o1 is DateTime && node.o2 is TimeSpan)
				{
					switch (node.op)
					{
						case CupSymbol.Plus:
							o = (DateTime)node.o1 + (TimeSpan)node.o2;
							break;
						case CupSymbol.Minus:
							o = (DateTime)node.o1 - (TimeSpan)node.o2;
							break;
					}
				}
				else if (node.o1 is TimeSpan && node.o2 is DateTime)
				{
					switch (node.op)
					{
						case CupSymbol.Plus:
							o = (DateTime)node.o2 + (TimeSpan)node.o1;
							break;
					}
				}
				else if (node.o1 is TimeSpan && node.o2 is TimeSpan)
				{
					switch (node.op)
					{
						case CupSymbol.Plus:
							o = (TimeSpan)node.o1 + (TimeSpan)node.o2;
							break;
						case CupSymbol.Minus:
							o = (TimeSpan)node.o1 - (TimeSpan)node.o2;
							break;
					}
				}
				else if (node.o1 is bool && node.o2 is bool)
				{
					switch ((CupSymbol)node.op)
					{
						case CupSymbol.And:
							o = (bool)node.o1 && (bool)node.o2;
							break;
						case CupSymbol.Xor:
							o = (bool)node.o1 ^ (bool)node.o2;
							break;
						case CupSymbol.Or:
							o = (bool)node.o1 || (bool)node.o2;
							break;
					}
				}
				else if (node.o1 == null && node.o2 is bool && node.op == CupSymbol.Not)
				{
					o = !(bool)node.o2;
				}
			}
		}

		/// <summary>
		/// Each operand is converted first, then a child node still left is fixed recursively, and
		/// only then is it collapsed, so constants fold from the leaves up. For (2 + 3) * 4 the
		/// child becomes 5L and this node becomes 5L * 4. A node collapses only its children, never
		/// itself.
		/// </summary>
		internal void FixTypes()
		{
			FixType(ref o1);
			FixType(ref o2);
			if (o1 is FilterNode)
				((FilterNode)o1).FixTypes();
			if (o2 is FilterNode)
				((FilterNode)o2).FixTypes();
			if (o1 is FilterNode)
				Collapse(ref o1);
			if (o2 is FilterNode)
				Collapse(ref o2);
		}

		/// <summary>
		/// For a Range or Function node, the left operand holds the function name and the right
		/// operand the argument expression. The whole node is replaced by a flat list built from
		/// that expression.
		/// </summary>
		internal void FixType(ref object o)
		{
			FixTerm(ref o);
			if ((o is FilterNode) && ((((FilterNode)o).op == CupSymbol.Range) ||
			                          (((FilterNode)o).op == CupSymbol.Function)))
			{
				bool isFunction = (((FilterNode)o).op == CupSymbol.Function);
				object funcName = ((FilterNode)o).o1;
				o = ((FilterNode)o).o2;
				CupRange newRange = new CupRange();
				if (o is CupTerm)
					newRange.Add(o);
				else if (o is FilterNode && ((FilterNode)o).op == CupSymbol.DotDot)
				{
					newRange.Add(o);
					FixTerm(ref ((FilterNode)o).o1);
					FixTerm(ref ((FilterNode)o).o2);
				}
				else if (o is FilterNode && ((FilterNode)o).op == CupSymbol.Comma)
				{
					// Splits a comma chain in place. A comma item at i becomes its left part and
					// its right part is inserted after it. i is not advanced, so nested chains
					// keep splitting: [1, (2, 3)] becomes [1, 2, 3].
					newRange.Add(((FilterNode)o).o1);
					newRange.Add(((FilterNode)o).o2);
					int i = 0;
					while (i < newRange.Count)
					{
						if (newRange[i] is FilterNode && ((FilterNode)newRange[i]).op == CupSymbol.Comma)
						{
							FixTerm(ref ((FilterNode)newRange[i]).o1);
							FixTerm(ref ((FilterNode)newRange[i]).o2);
							newRange.Insert(i + 1, ((FilterNode)newRange[i]).o2);
							newRange[i] = ((FilterNode)newRange[i]).o1;
						}
						else
						{
							if (newRange[i] is FilterNode && ((FilterNode)newRange[i]).op == CupSymbol.DotDot)
							{
								FixTerm(ref ((FilterNode)newRange[i]).o1);
								FixTerm(ref ((FilterNode)newRange[i]).o2);
							}
							i++;
						}
					}
				}
				else if (o is FilterNode && ((FilterNode)o).op == CupSymbol.Function)
				{
					newRange.Add(o);
				}
				else if (o is FilterNode)
				{
					((FilterNode)o).FixTypes();
					newRange.Add(o);
				}

				// The split loop converts the items it reaches. These steps convert the first item
				// of a two-item list and the last item of any list, if either is still a raw term.
				if (newRange.Count == 2 && newRange[0] is CupTerm)
				{
					object temp = newRange[0];
					FixTerm(ref temp);
					newRange[0] = temp;
				}
				if (newRange.Count >= 1 && newRange[newRange.Count - 1] is CupTerm)
				{
					object temp = newRange[newRange.Count - 1];
					FixTerm(ref temp);
					newRange[newRange.Count - 1] = temp;
				}

				// Each argument passes through FixType again, and through FixTypes if it is still
				// a node, before CupFunction.Add type-checks it.
				if (isFunction)
				{
					o = new CupFunction(funcName.ToString());
					foreach (object iter in newRange)
					{
						object func = iter;
						FixType(ref func);
						if (func is FilterNode)
						{
							((FilterNode)func).FixTypes();
						}
						((CupFunction)o).Add(func);
					}
				}
				else
					o = newRange;
			}
		}

		/// <summary>
		/// Fields, identifiers, CupNull, nodes and values that are already converted pass through
		/// unchanged.
		/// </summary>
		private void FixTerm(ref object o)
		{
			if (o is CupNumber)
				o = ((CupNumber)o).Number();
			else if (o is CupDateTime)
			{
				// Tries the delimited text as a TimeSpan first, so 01:30:00 between the delimiters
				// gives 1h30m. Only when TimeSpan.Parse throws is the text read as a DateTime.
				try
				{
					string s = ((CupDateTime)o).Text;
					o = TimeSpan.Parse(s.Substring(1, s.Length - 2));
				} catch
				{
					o = ((CupDateTime)o).DateTime();
				}
			}
			else if (o is CupString)
				o = ((CupString)o).StrippedText();
			else if (o is CupRegExp)
				o = new Regex(((CupRegExp)o).StrippedText(), RegexOptions.IgnoreCase);
			else if (o is CupIP)
				o = ((CupIP)o).IP();
			else if (o is CupIPv6)
				o = ((CupIPv6)o).IP();
			else if (o is CupSubnet)
				o = ((CupSubnet)o).Subnet();
			else if (o is CupSubnetv6)
				o = ((CupSubnetv6)o).Subnet();
			else if (o is CupBool)
				o = ((CupBool)o).Value;
		}
	}

	/// <summary>
	/// Base of every raw token. For strings, regexes and dates, Text includes the delimiters that
	/// the subclasses strip.
	/// </summary>
	public abstract class CupTerm
	{
		public string Text;

		public CupTerm()
		{
		}

		public override string ToString()
		{
			return GetType().Name + ": " + Text;
		}
	}
}
