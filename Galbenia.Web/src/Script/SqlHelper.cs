using System;
using System.Text;

namespace Galbenia.Web.Script
{
	/// <summary>
	/// SQL text helpers of DbHelper and the filters: statements whose values are bound as
	/// parameters named after the columns, and the cleaning of field names and values that the
	/// client sends.
	/// </summary>
	public static class SqlHelper
	{
		/// <summary>
		/// Removes what could end a quoted value or the statement: quotes, backslashes, ';', and
		/// the comment marks "--", "#", "/*" and "*/". For example "name;drop--" gives "namedrop".
		/// </summary>
		public static string FilterField(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			StringBuilder sb = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				char ch = text[i];
				char next = i + 1 < text.Length ? text[i + 1] : '\0';
				if (ch == '\'' || ch == '"' || ch == '\\' || ch == ';' || ch == '#')
				{
					continue;
				}
				if ((ch == '-' && next == '-') || (ch == '/' && next == '*') || (ch == '*' && next == '/'))
				{
					i++;
					continue;
				}
				sb.Append(ch);
			}
			return sb.ToString();
		}

		/// <summary>
		/// "insert into t (a,b) values (@a,@b)".
		/// </summary>
		public static string BuildInsertSql(string tableName, string[] fieldNames)
		{
			return string.Format("insert into {0} ({1}) values (@{2})", tableName, string.Join(",", fieldNames), string.Join(",@", fieldNames));
		}

		/// <summary>
		/// "update t set b=@b,c=@c where a=@a": the key fields make the condition and are left out
		/// of the set list.
		/// </summary>
		public static string BuildUpdateSql(string tableName, string[] keyFieldNames, string[] fieldNames)
		{
			StringBuilder sb = new StringBuilder("update ").Append(tableName).Append(" set ");
			bool first = true;
			foreach (string field in fieldNames)
			{
				if (Array.Exists(keyFieldNames, key => string.Equals(key, field, StringComparison.OrdinalIgnoreCase)))
				{
					continue;
				}
				if (!first)
				{
					sb.Append(',');
				}
				first = false;
				sb.Append(field).Append("=@").Append(field);
			}
			sb.Append(" where ");
			for (int i = 0; i < keyFieldNames.Length; i++)
			{
				if (i > 0)
				{
					sb.Append(" and ");
				}
				sb.Append(keyFieldNames[i]).Append("=@").Append(keyFieldNames[i]);
			}
			return sb.ToString();
		}
	}
}
