/*
 * Compiles an expression string into a tree of closures in the constructor. Tokenize produces the
 * tokens, and a recursive-descent parser starting at ParseOr builds one Node delegate per
 * operation; the token list is then dropped. Each parse level calls the next tighter level, which
 * gives precedence, and loops, which gives left associativity. Evaluate runs the root closure with
 * a name resolver, so one parsed instance can be evaluated repeatedly against different data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Galbenia.Expressions
{
	/// <summary>
	/// Parses the text of a ${...} expression once and evaluates it on demand. The grammar:
	/// <list type="bullet">
	/// <item>names, which the caller resolves, followed by ".member" and "[index]" parts;</item>
	/// <item>literals: integers, decimals, 'text' or "text" (with \ escapes), true, false, null;</item>
	/// <item>operators, from the tightest: ! not and unary -; &lt; &gt; &lt;= &gt;= lt gt le ge;
	/// == != eq ne; &amp;&amp; and; || or; and parentheses.</item>
	/// </list>
	/// A member or index of null is null. Numbers compare by value whatever their type, and a
	/// number compares with a string that holds a number. Comparing with null by &lt; or &gt; is
	/// false. ! &amp;&amp; and || read true from a bool or the strings "true", "1", "yes", "on".
	/// </summary>
	public class ExpressionBase
	{
		/// <summary>
		/// A compiled subexpression; it receives the name resolver only at evaluation time, so
		/// parsing never touches data.
		/// </summary>
		private delegate object Node(Func<string, object> resolveName);

		private enum TokenKind { Number, String, Name, Operator, End }

		private sealed class Token
		{
			public TokenKind Kind;
			public string Text;
			public object Value;
			public int Position;
		}

		private string text;
		private Node root;
		private List<Token> tokens;
		private int current;

		public ExpressionBase(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			this.text = text;
			tokens = Tokenize();
			root = ParseOr();
			// Anything after the top-level expression other than End is surplus; for example, "a
			// b" parses a and then fails on b.
			if (Peek().Kind != TokenKind.End)
				throw Error(Peek(), "多余的“" + Peek().Text + "”");
			tokens = null;
		}

		/// <summary>
		/// The expression text without the ${ } delimiters.
		/// </summary>
		public string Text
		{
			get { return text; }
		}

		/// <summary>
		/// Evaluates with resolveName giving the value of each leading name.
		/// </summary>
		public object Evaluate(Func<string, object> resolveName)
		{
			if (resolveName == null)
				throw new ArgumentNullException("resolveName");
			return root(resolveName);
		}

		public override string ToString()
		{
			return text;
		}

		#region Tokens

		private List<Token> Tokenize()
		{
			List<Token> list = new List<Token>();
			int i = 0;
			while (i < text.Length)
			{
				char c = text[i];
				if (char.IsWhiteSpace(c))
				{
					i++;
					continue;
				}
				Token token = new Token { Position = i };
				if (char.IsDigit(c))
				{
					int start = i;
					while (i < text.Length && char.IsDigit(text[i]))
						i++;
					// A point counts only when a digit follows it, so "3.x" lexes as 3, then ".",
					// then x.
					bool hasPoint = i + 1 < text.Length && text[i] == '.' && char.IsDigit(text[i + 1]);
					if (hasPoint)
					{
						i++;
						while (i < text.Length && char.IsDigit(text[i]))
							i++;
					}
					token.Kind = TokenKind.Number;
					token.Text = text.Substring(start, i - start);
					if (hasPoint)
						token.Value = decimal.Parse(token.Text, CultureInfo.InvariantCulture);
					else
					{
						long number = long.Parse(token.Text, CultureInfo.InvariantCulture);
						// Integers that fit in an int become int and larger ones become long, so
						// 3000000000 stays long; digits beyond long's range make long.Parse throw
						// an OverflowException.
						token.Value = number >= int.MinValue && number <= int.MaxValue ? (object)(int)number : number;
					}
				}
				else if (c == '\'' || c == '"')
				{
					StringBuilder value = new StringBuilder();
					i++;
					while (true)
					{
						if (i >= text.Length)
							throw Error(token, "字符串缺少结束的引号");
						char ch = text[i++];
						if (ch == c)
							break;
						// A backslash makes the next character literal, so \' inside '...' does
						// not end the string; n, t and r become newline, tab and carriage return.
						if (ch == '\\' && i < text.Length)
						{
							ch = text[i++];
							if (ch == 'n')
								ch = '\n';
							else if (ch == 't')
								ch = '\t';
							else if (ch == 'r')
								ch = '\r';
						}
						value.Append(ch);
					}
					token.Kind = TokenKind.String;
					token.Value = value.ToString();
					// Text keeps the quotes and escapes as written, for use in error messages,
					// while Value holds the unescaped content.
					token.Text = text.Substring(token.Position, i - token.Position);
				}
				else if (char.IsLetter(c) || c == '_' || c == '$')
				{
					int start = i;
					// Keywords such as and, or, eq, true and null are lexed as names; Accept and
					// ParsePrimary recognize them later.
					while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '$'))
						i++;
					token.Kind = TokenKind.Name;
					token.Text = text.Substring(start, i - start);
				}
				else
				{
					string two = i + 1 < text.Length ? text.Substring(i, 2) : null;
					// Two-character operators are tried first, so "<=" becomes one token rather
					// than "<" and "="; a lone "=", "&" or "|" is rejected.
					if (two == "==" || two == "!=" || two == "<=" || two == ">=" || two == "&&" || two == "||")
						token.Text = two;
					else if ("!<>()[].-".IndexOf(c) >= 0)
						token.Text = c.ToString();
					else
						throw Error(token, "无法识别的字符“" + c + "”");
					token.Kind = TokenKind.Operator;
					i += token.Text.Length;
				}
				list.Add(token);
			}
			list.Add(new Token { Kind = TokenKind.End, Text = "", Position = text.Length });
			return list;
		}

		private Token Peek()
		{
			return tokens[current];
		}

		/// <summary>
		/// Moves past the current token when it is one of the operators or keywords given.
		/// </summary>
		private string Accept(params string[] operators)
		{
			Token token = Peek();
			if (token.Kind != TokenKind.Operator && token.Kind != TokenKind.Name)
				return null;
			foreach (string op in operators)
			{
				if (token.Text == op)
				{
					current++;
					return op;
				}
			}
			return null;
		}

		private void Expect(string op)
		{
			if (Accept(op) == null)
				throw Error(Peek(), "缺少“" + op + "”");
		}

		private FormatException Error(Token token, string message)
		{
			return new FormatException(string.Format("表达式“{0}”第 {1} 个字符处{2}", text, token.Position + 1, message));
		}

		#endregion

		#region Parser

		private Node ParseOr()
		{
			Node left = ParseAnd();
			while (Accept("||", "or") != null)
			{
				Node l = left, r = ParseAnd();
				// l and r are fresh per iteration, so each closure keeps its own operands;
				// capturing left directly would make the closure call itself. || skips r when l is
				// true.
				left = v => IsTrue(l(v)) || IsTrue(r(v));
			}
			return left;
		}

		private Node ParseAnd()
		{
			Node left = ParseEquality();
			while (Accept("&&", "and") != null)
			{
				Node l = left, r = ParseEquality();
				// && skips r when l is false, and the result is always a bool rather than an
				// operand value.
				left = v => IsTrue(l(v)) && IsTrue(r(v));
			}
			return left;
		}

		private Node ParseEquality()
		{
			Node left = ParseRelational();
			string op;
			while ((op = Accept("==", "eq", "!=", "ne")) != null)
			{
				Node l = left, r = ParseRelational();
				bool equal = op == "==" || op == "eq";
				// One closure serves both forms: equal is true for == and eq and false for != and
				// ne, and the AreEqual result is compared against it.
				left = v => AreEqual(l(v), r(v)) == equal;
			}
			return left;
		}

		private Node ParseRelational()
		{
			Node left = ParseUnary();
			string op;
			while ((op = Accept("<", "lt", ">", "gt", "<=", "le", ">=", "ge")) != null)
			{
				Node l = left, r = ParseUnary();
				// op is declared outside the loop and ends up null, so the closure must capture
				// this per-iteration copy.
				string o = op;
				left = v =>
				{
					object a = l(v), b = r(v);
					// A null on either side makes every relational operator false, so even null <=
					// null is false.
					if (a == null || b == null)
						return false;
					int result = Compare(a, b);
					switch (o)
					{
						case "<":
						case "lt":
							return result < 0;
						case ">":
						case "gt":
							return result > 0;
						case "<=":
						case "le":
							return result <= 0;
						default:
							return result >= 0;
					}
				};
			}
			return left;
		}

		private Node ParseUnary()
		{
			if (Accept("!", "not") != null)
			{
				Node operand = ParseUnary();
				// not always yields a bool from IsTrue, so !'yes' is false and !'abc' is true.
				return v => !IsTrue(operand(v));
			}
			if (Accept("-") != null)
			{
				Node operand = ParseUnary();
				return v => Negate(operand(v));
			}
			return ParsePostfix();
		}

		private Node ParsePostfix()
		{
			Node node = ParsePrimary();
			while (true)
			{
				if (Accept(".") != null)
				{
					Token name = Peek();
					// Only a name may follow ".", so a.1 fails, while a[1] and a['x'] take
					// arbitrary keys.
					if (name.Kind != TokenKind.Name)
						throw Error(name, "“.”后缺少成员名");
					current++;
					Node target = node;
					string member = name.Text;
					node = v => GetMember(target(v), member);
				}
				else if (Accept("[") != null)
				{
					// The index is a full expression such as a[b.c], evaluated after the target
					// each time the node runs.
					Node target = node, index = ParseOr();
					Expect("]");
					node = v => GetIndexed(target(v), index(v));
				}
				else
					return node;
			}
		}

		private Node ParsePrimary()
		{
			Token token = Peek();
			switch (token.Kind)
			{
				case TokenKind.Number:
				case TokenKind.String:
					current++;
					object value = token.Value;
					return v => value;
				case TokenKind.Name:
					current++;
					if (token.Text == "true")
						return v => true;
					if (token.Text == "false")
						return v => false;
					if (token.Text == "null")
						return v => null;
					string name = token.Text;
					// Any other name is deferred to the resolver at evaluation time.
					return v => v(name);
				default:
					if (Accept("(") != null)
					{
						Node inner = ParseOr();
						Expect(")");
						return inner;
					}
					throw Error(token, token.Kind == TokenKind.End ? "缺少操作数" : "不应有“" + token.Text + "”");
			}
		}

		#endregion

		#region Evaluation

		private static bool IsTrue(object value)
		{
			// Only bools and the four strings count as true; null, and numbers including the int
			// 1, are false.
			if (value is bool)
				return (bool)value;
			string s = value as string;
			return s != null && (s.Equals("true", StringComparison.OrdinalIgnoreCase)
				|| s == "1"
				|| s.Equals("yes", StringComparison.OrdinalIgnoreCase)
				|| s.Equals("on", StringComparison.OrdinalIgnoreCase));
		}

		private static bool IsNumber(object value)
		{
			return value is int || value is long || value is decimal || value is double || value is float
				|| value is short || value is byte || value is uint || value is ulong || value is ushort || value is sbyte;
		}

		private static object Negate(object value)
		{
			if (value == null)
				return null;
			// int and long keep their type, and double and float become double. Any other value,
			// including a numeric string, goes through Convert.ToDecimal, so -'5' gives -5 and
			// non-numeric text throws.
			if (value is int)
				return -(int)value;
			if (value is long)
				return -(long)value;
			if (value is double || value is float)
				return -Convert.ToDouble(value, CultureInfo.InvariantCulture);
			return -Convert.ToDecimal(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Works when one side is a number and the other a number or a string that holds one.
		/// </summary>
		private static bool TryCompareNumbers(object a, object b, out int result)
		{
			result = 0;
			bool aIsNumber = IsNumber(a), bIsNumber = IsNumber(b);
			if (!aIsNumber && !bIsNumber)
				return false;
			// The non-numeric side must be a string that parses as a decimal; a bool or a date
			// there makes this return false.
			if ((!aIsNumber && !TryParseNumber(a, out a)) || (!bIsNumber && !TryParseNumber(b, out b)))
				return false;
			// If either side is floating point, both compare as double; otherwise both compare as
			// decimal. So 2 equals 2.0, and 10 is greater than '9', which ordinal ordering would
			// not give.
			if (a is double || a is float || b is double || b is float)
				result = Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
			else
				result = Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
			return true;
		}

		private static bool TryParseNumber(object value, out object number)
		{
			decimal d;
			number = null;
			if (!(value is string) || !decimal.TryParse(((string)value).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return false;
			number = d;
			return true;
		}

		private static bool AreEqual(object a, object b)
		{
			// null equals only null, so null == 0 and null == '' are both false.
			if (a == null || b == null)
				return a == null && b == null;
			int result;
			if (TryCompareNumbers(a, b, out result))
				return result == 0;
			if (a.Equals(b))
				return true;
			// Bools compare by text, ignoring case, so true == 'True' holds; true == 1 is false
			// because "True" and "1" differ.
			if (a is bool || b is bool)
				return string.Equals(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
			// Strings and enums compare by ToString, so an enum value equals its name as a string.
			if (a is string || b is string || a is Enum || b is Enum)
				return a.ToString() == b.ToString();
			return false;
		}

		private static int Compare(object a, object b)
		{
			int result;
			if (TryCompareNumbers(a, b, out result))
				return result;
			// A string opposite a DateTime is parsed with the invariant culture; text that is not
			// a date makes DateTime.Parse throw a FormatException.
			if (a is DateTime && b is string)
				b = DateTime.Parse((string)b, CultureInfo.InvariantCulture);
			else if (b is DateTime && a is string)
				a = DateTime.Parse((string)a, CultureInfo.InvariantCulture);
			if (a is string && b is string)
				return string.CompareOrdinal((string)a, (string)b);
			// Other values compare through IComparable only when both have the same runtime type;
			// a bool against a string, for example, throws.
			if (a is IComparable && a.GetType() == b.GetType())
				return ((IComparable)a).CompareTo(b);
			throw new InvalidOperationException(string.Format("无法比较“{0}”与“{1}”", a.GetType().Name, b.GetType().Name));
		}

		/// <summary>
		/// Reads name from an IPropertyGetter, a dictionary (a missing key gives null), a DataRow
		/// or DataRowView, or a public property or field, or else a string indexer of the object.
		/// </summary>
		private static object GetMember(object target, string name)
		{
			if (target == null)
				return null;
			if (target is IPropertyGetter)
				return ((IPropertyGetter)target).GetValue(name);
			if (target is IDictionary<string, object>)
			{
				object value;
				((IDictionary<string, object>)target).TryGetValue(name, out value);
				return value;
			}
			if (target is IDictionary)
				return ((IDictionary)target).Contains(name) ? ((IDictionary)target)[name] : null;
			if (target is DataRow)
				return ((DataRow)target)[name];
			if (target is DataRowView)
				return ((DataRowView)target)[name];

			Type type = target.GetType();
			BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
			PropertyInfo property = type.GetProperty(name, flags);
			if (property != null && property.GetIndexParameters().Length == 0)
				return property.GetValue(target, null);
			FieldInfo field = type.GetField(name, flags);
			if (field != null)
				return field.GetValue(target);
			// Item with a single string parameter is the C# indexer, so an object with
			// this[string] is read as target[name].
			PropertyInfo indexer = type.GetProperty("Item", flags, null, null, new Type[] { typeof(string) }, null);
			if (indexer != null)
				return indexer.GetValue(target, new object[] { name });
			throw new InvalidOperationException(string.Format("类型“{0}”没有成员“{1}”", type.FullName, name));
		}

		/// <summary>
		/// A number indexes a list (out of range gives null) or a DataRow column; a string reads a
		/// member as GetMember does.
		/// </summary>
		private static object GetIndexed(object target, object index)
		{
			if (target == null || index == null)
				return null;
			// Non-string keys go straight to the dictionary, as in d[1] on an int-keyed map;
			// string keys go through GetMember.
			if (target is IDictionary && !(index is string))
				return ((IDictionary)target).Contains(index) ? ((IDictionary)target)[index] : null;
			if (IsNumber(index))
			{
				int i = Convert.ToInt32(index, CultureInfo.InvariantCulture);
				if (target is IList)
				{
					IList list = (IList)target;
					return i >= 0 && i < list.Count ? list[i] : null;
				}
				if (target is DataRow)
					return ((DataRow)target)[i];
			}
			// Everything else, including a number used on an object that is neither a list nor a
			// DataRow, reads the member named by the index's text, so a[0] on such an object looks
			// up "0".
			return GetMember(target, index.ToString());
		}

		#endregion
	}
}
