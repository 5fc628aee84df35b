// Stand-in for the LR parser runtime of TUVienna CS_CUP (namespace TUVienna.CS_CUP.Runtime), the C#
// port of the java CUP runtime, which no package registry serves. It holds only what the generated
// filter parser (004_SyviNiaCommon/src/parser.cs) and its actions (CUP_parser_actions.cs) call:
// Symbol, the table-driven lr_parser with the packed-string table reader, and mStack, the indexed
// view of the parse stack the actions read. The Scanner interface is the project's own (Common).
// The filter grammar has no error productions, so a syntax error ends the parse: there is no error
// recovery here (and so no virtual_parse_stack, which only recovery uses).

using System;
using System.Collections;
using System.Text;

namespace TUVienna.CS_CUP.Runtime
{
	/// <summary>
	/// A terminal or nonterminal on the parse stack: its symbol number, the character span it covers
	/// (left, right) and its value.
	/// </summary>
	public class Symbol
	{
		public int sym;
		public int parse_state;
		internal bool used_by_parser = false;
		public int left, right;
		public object value;

		public Symbol(int id, int l, int r, object o)
		{
			sym = id;
			left = l;
			right = r;
			value = o;
		}

		public Symbol(int id, int l, int r) : this(id, l, r, null)
		{
		}

		public override string ToString()
		{
			return "#" + sym;
		}
	}

	/// <summary>
	/// The parse stack seen as a vector: elementAt(0) is the bottom, elementAt(top) the top, as the
	/// generated actions index it.
	/// </summary>
	public class mStack
	{
		private object[] items;

		public mStack(Stack stack)
		{
			items = stack.ToArray();
		}

		public object elementAt(int index)
		{
			return items[items.Length - 1 - index];
		}
	}

	/// <summary>
	/// Table-driven LALR(1) parser. A generated subclass supplies the production, action and
	/// reduce-goto tables and the semantic actions.
	/// </summary>
	public abstract class lr_parser
	{
		protected bool _done_parsing = false;
		protected int tos;
		protected Symbol cur_token;
		protected Stack stack = new Stack();
		protected short[][] production_tab;
		protected short[][] action_tab;
		protected short[][] reduce_tab;
		private Scanner _scanner;

		public lr_parser()
		{
		}

		public lr_parser(Scanner s)
		{
			_scanner = s;
		}

		public abstract short[][] production_table();
		public abstract short[][] action_table();
		public abstract short[][] reduce_table();
		public abstract int start_state();
		public abstract int start_production();
		public abstract int EOF_sym();
		public abstract int error_sym();
		protected abstract void init_actions();
		public abstract Symbol do_action(int act_num, lr_parser parser, Stack stack, int top);

		public virtual void user_init()
		{
		}

		public virtual Symbol scan()
		{
			return _scanner.next_token();
		}

		public void done_parsing()
		{
			_done_parsing = true;
		}

		public virtual void report_error(string message, object info)
		{
			Console.Error.Write(message);
			if (info is Symbol && ((Symbol)info).left != -1)
				Console.Error.WriteLine(" at character " + ((Symbol)info).left + " of input");
			else
				Console.Error.WriteLine("");
		}

		public virtual void report_fatal_error(string message, object info)
		{
			done_parsing();
			report_error(message, info);
			throw new Exception("Can't recover from previous error(s)");
		}

		public virtual void syntax_error(Symbol cur_token)
		{
			report_error("Syntax error", cur_token);
		}

		public virtual void unrecovered_syntax_error(Symbol cur_token)
		{
			report_fatal_error("Couldn't repair and continue parse", cur_token);
		}

		/// <summary>
		/// Looks up the action for a state and lookahead: a shift to state n is n+1, a reduce by
		/// production n is -(n+1), 0 is an error. Each row is (symbol, action) pairs ending with the
		/// default pair; long rows are sorted and searched by halves.
		/// </summary>
		protected short get_action(int state, int sym)
		{
			short[] row = action_tab[state];
			if (row.Length < 20)
			{
				for (int probe = 0; probe < row.Length; probe++)
				{
					short tag = row[probe++];
					if (tag == sym)
						return row[probe];
				}
			}
			else
			{
				int first = 0;
				int last = (row.Length - 1) / 2 - 1;
				while (first <= last)
				{
					int probe = (first + last) / 2;
					if (sym == row[probe * 2])
						return row[probe * 2 + 1];
					else if (sym > row[probe * 2])
						first = probe + 1;
					else
						last = probe - 1;
				}
			}
			return row[row.Length - 1];
		}

		/// <summary>
		/// The state to go to after reducing to nonterminal sym in the given state, or -1.
		/// </summary>
		protected short get_reduce(int state, int sym)
		{
			short[] row = reduce_tab[state];
			if (row == null)
				return -1;
			for (int probe = 0; probe < row.Length; probe++)
			{
				short tag = row[probe++];
				if (tag == sym)
					return row[probe];
			}
			return -1;
		}

		/// <summary>
		/// Parses the scanner's tokens and returns the symbol of the start production, whose value
		/// is the result of the parse.
		/// </summary>
		public virtual Symbol parse()
		{
			Symbol lhs_sym = null;
			production_tab = production_table();
			action_tab = action_table();
			reduce_tab = reduce_table();
			init_actions();
			user_init();
			cur_token = scan();
			stack.Clear();
			Symbol start = new Symbol(0, -1, -1);
			start.parse_state = start_state();
			stack.Push(start);
			tos = 0;
			for (_done_parsing = false; !_done_parsing; )
			{
				if (cur_token.used_by_parser)
					throw new Exception("Symbol recycling detected (fix your scanner).");
				int act = get_action(((Symbol)stack.Peek()).parse_state, cur_token.sym);
				if (act > 0)
				{
					// shift
					cur_token.parse_state = act - 1;
					cur_token.used_by_parser = true;
					stack.Push(cur_token);
					tos++;
					cur_token = scan();
				}
				else if (act < 0)
				{
					// reduce
					lhs_sym = do_action((-act) - 1, this, stack, tos);
					short lhs_sym_num = production_tab[(-act) - 1][0];
					short handle_size = production_tab[(-act) - 1][1];
					for (int i = 0; i < handle_size; i++)
					{
						stack.Pop();
						tos--;
					}
					act = get_reduce(((Symbol)stack.Peek()).parse_state, lhs_sym_num);
					lhs_sym.parse_state = act;
					lhs_sym.used_by_parser = true;
					stack.Push(lhs_sym);
					tos++;
				}
				else
				{
					// error: no recovery, the grammar has no error productions
					syntax_error(cur_token);
					unrecovered_syntax_error(cur_token);
					done_parsing();
				}
			}
			return lhs_sym;
		}

		/// <summary>
		/// Reads a table packed into strings: a 32-bit row count, then per row a 32-bit length and
		/// its entries, each stored plus 2.
		/// </summary>
		protected static short[][] unpackFromStrings(string[] sa)
		{
			StringBuilder sb = new StringBuilder(sa[0]);
			for (int i = 1; i < sa.Length; i++)
				sb.Append(sa[i]);
			int n = 0;
			int size1 = (((int)sb[n]) << 16) | ((int)sb[n + 1]);
			n += 2;
			short[][] result = new short[size1][];
			for (int i = 0; i < size1; i++)
			{
				int size2 = (((int)sb[n]) << 16) | ((int)sb[n + 1]);
				n += 2;
				result[i] = new short[size2];
				for (int j = 0; j < size2; j++)
					result[i][j] = (short)(sb[n++] - 2);
			}
			return result;
		}
	}
}
