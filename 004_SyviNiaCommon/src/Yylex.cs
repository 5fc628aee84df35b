using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using SyviNia.Common;
using TUVienna.CS_CUP.Runtime;

/// <summary>
/// The scanner of the filter language (see filter.cup). It hands the parser one token at a time;
/// each token spans [left, right) as character positions in the text. Literal tokens carry their
/// text as written (strings and regexes with their quotes, dates with their braces), which the
/// tree classes turn into values.
/// </summary>
public class Yylex : Scanner
{
	private string text;
	private int pos;
	private int lastToken = -1;
	private int beforeLastToken = -1;

	private static readonly Regex ipv4 = new Regex(@"\G\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}");
	private static readonly Regex mask = new Regex(@"\G/(\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}|\d{1,3})(?![\w.])");
	private static readonly Regex number = new Regex(@"\G\d+(\.\d+)?([KMGTP]B?|B)?(?![\w])", RegexOptions.IgnoreCase);
	private static readonly Regex plainNumber = new Regex(@"\G\d+(\.\d+)?");
	private static readonly Regex name = new Regex(@"\G[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)*");
	private static readonly Regex ipv6 = new Regex(@"\G[0-9A-Fa-f:.]*:[0-9A-Fa-f:.]*");

	public Yylex(TextReader reader)
	{
		text = reader.ReadToEnd();
		pos = 0;
	}

	public Symbol next_token()
	{
		Symbol token = Scan();
		beforeLastToken = lastToken;
		lastToken = token.sym;
		return token;
	}

	private Symbol Token(int id, int start, string value)
	{
		pos = start + (value == null ? 0 : value.Length);
		return new Symbol(id, start, pos, value);
	}

	private Symbol Token(int id, int start, int length)
	{
		pos = start + length;
		return new Symbol(id, start, pos, text.Substring(start, length));
	}

	private Symbol Scan()
	{
		while (pos < text.Length && char.IsWhiteSpace(text[pos]))
			pos++;
		int start = pos;
		if (pos >= text.Length)
			return new Symbol(sym.EOF, pos, pos);

		char c = text[pos];
		char next = pos + 1 < text.Length ? text[pos + 1] : '\0';

		// IPv6 addresses may start with a digit, a hex letter or a colon
		if (Uri.IsHexDigit(c) || (c == ':' && next == ':'))
		{
			Match m6 = ipv6.Match(text, pos);
			if (m6.Success && IsIPv6(m6.Value))
			{
				Match m = mask.Match(text, pos + m6.Length);
				if (m.Success && !m.Value.Contains("."))
					return Token(sym.SUBNET6, start, m6.Length + m.Length);
				return Token(sym.IPV6, start, m6.Length);
			}
		}

		if (char.IsDigit(c))
		{
			Match m4 = ipv4.Match(text, pos);
			if (m4.Success)
			{
				Match m = mask.Match(text, pos + m4.Length);
				if (m.Success)
					return Token(sym.SUBNET, start, m4.Length + m.Length);
				return Token(sym.IP, start, m4.Length);
			}
			Match mn = number.Match(text, pos);
			if (!mn.Success)
				mn = plainNumber.Match(text, pos);
			return Token(sym.NUMBER, start, mn.Length);
		}

		if (char.IsLetter(c) || c == '_')
		{
			Match m = name.Match(text, pos);
			string word = m.Value;
			if (!IsFieldName(pos + word.Length))
			{
				switch (word.ToLowerInvariant())
				{
					case "and": return Token(sym.AND, start, word);
					case "or": return Token(sym.OR, start, word);
					case "xor": return Token(sym.XOR, start, word);
					case "not": return Token(sym.NOT, start, word);
					case "in": return Token(sym.IN, start, word);
					case "like": return Token(sym.LIKE, start, word);
					case "true": return Token(sym.TRUE, start, word);
					case "false": return Token(sym.FALSE, start, word);
					case "null": return Token(sym.NULL, start, word);
				}
			}
			return Token(sym.NAME, start, word);
		}

		switch (c)
		{
			case '"':
			case '\'':
				return Quoted(sym.STRING, start, c);
			case '{':
			{
				int end = text.IndexOf('}', pos + 1);
				if (end < 0)
					return Token(sym.error, start, text.Length - start);
				return Token(sym.DATETIME, start, end + 1 - start);
			}
			case '(': return Token(sym.LPAREN, start, 1);
			case ')': return Token(sym.RPAREN, start, 1);
			case '[': return Token(sym.LBRACKET, start, 1);
			case ']': return Token(sym.RBRACKET, start, 1);
			case ',': return Token(sym.COMMA, start, 1);
			case ':': return Token(sym.COLON, start, 1);
			case '+': return Token(sym.PLUS, start, 1);
			case '-': return Token(sym.MINUS, start, 1);
			case '*': return Token(sym.TIMES, start, 1);
			case '%': return Token(sym.MOD, start, 1);
			case '^': return Token(sym.XOR, start, 1);
			case '/':
				// After LIKE a slash opens a regular expression; elsewhere it divides
				if (lastToken == sym.LIKE)
					return Quoted(sym.REGEX, start, '/');
				return Token(sym.DIVIDE, start, 1);
			case '.':
				if (next == '.')
					return Token(sym.DOTDOT, start, 2);
				break;
			case '=':
				return Token(sym.EQ, start, next == '=' ? 2 : 1);
			case '!':
				if (next == '=')
					return Token(sym.NE, start, 2);
				return Token(sym.NOT, start, 1);
			case '<':
				if (next == '=')
					return Token(sym.LE, start, 2);
				if (next == '>')
					return Token(sym.NE, start, 2);
				return Token(sym.LT, start, 1);
			case '>':
				if (next == '=')
					return Token(sym.GE, start, 2);
				return Token(sym.GT, start, 1);
			case '&':
				if (next == '&')
					return Token(sym.AND, start, 2);
				break;
			case '|':
				if (next == '|')
					return Token(sym.OR, start, 2);
				break;
		}
		// Not a token: the parser reports it as a syntax error at this position
		return Token(sym.error, start, 1);
	}

	/// <summary>
	/// A quoted string or regex, up to the closing quote not escaped by a backslash; the token
	/// keeps the quotes and escapes.
	/// </summary>
	private Symbol Quoted(int id, int start, char quote)
	{
		int i = start + 1;
		while (i < text.Length && text[i] != quote)
		{
			if (text[i] == '\\')
				i++;
			i++;
		}
		if (i >= text.Length)
			return Token(sym.error, start, text.Length - start);
		return Token(id, start, i + 1 - start);
	}

	/// <summary>
	/// A word right after "[" (or "[:") and right before "]" names a field, even if it is spelled
	/// like a keyword.
	/// </summary>
	private bool IsFieldName(int end)
	{
		if (lastToken != sym.LBRACKET && !(lastToken == sym.COLON && beforeLastToken == sym.LBRACKET))
			return false;
		while (end < text.Length && char.IsWhiteSpace(text[end]))
			end++;
		return end < text.Length && text[end] == ']';
	}

	private static bool IsIPv6(string value)
	{
		IPAddress address;
		return value.IndexOf(':') != value.LastIndexOf(':')
			&& IPAddress.TryParse(value, out address)
			&& address.AddressFamily == AddressFamily.InterNetworkV6;
	}
}
