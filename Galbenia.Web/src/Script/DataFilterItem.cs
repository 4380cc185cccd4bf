/*
 * Models one filter condition on a single data field and turns it into SQL text in two ways.
 * GetSqlExpr emits a parameterized condition and registers the values on the given DbHelper.
 * SqlExpr builds a literal filter string, escaping quotes and wildcards inline. The DataFilterType
 * picks the form: Like, Range with one or two bounds, Equals, or, for SqlExpr only, a raw
 * Expression. IsValid tells whether the item carries enough input to build a condition.
 */
using System;
using System.Collections;
using System.Text;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// 过滤条件项。
    /// </summary>
    [Serializable]
    public sealed class DataFilterItem
    {
        private string dataField;
        private string value;
        private DataFilterType type;
        private string value1;
        private string value2;
        /// <summary>
        /// Passed in by the seven-argument constructor and exposed unchanged; neither expression
        /// builder here reads these lists.
        /// </summary>
        private IList nullFieldList;
        private IList notNullFieldList;

        public DataFilterItem(string dataField, string value, DataFilterType type, string value1, string value2)
        {
            this.dataField = dataField;
            this.value = value;
            this.type = type;
            this.value1 = value1;
            this.value2 = value2;
        }

        public DataFilterItem(string dataField, string value, DataFilterType type, string value1, string value2, IList nullFieldList, IList notNullFieldList)
            : this(dataField, value, type, value1, value2)
        {
            this.nullFieldList = nullFieldList;
            this.notNullFieldList = notNullFieldList;
        }

        public string DataField
        {
            get { return dataField; }
        }

        public IList NullFieldList
        {
            get { return nullFieldList; }
        }

        public IList NotNullFieldList
        {
            get { return notNullFieldList; }
        }

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// 指示该过滤条件是否有效。
        /// </summary>
        internal bool IsValid
        {
            // Range needs at least one bound. Equals is always valid, because an empty value still
            // builds a condition matching empty or null. Like and Expression need a non-empty
            // value.
            get
            {
                if (type == DataFilterType.Range)
                {
                    return !string.IsNullOrEmpty(value1) || !string.IsNullOrEmpty(value2);
                }
                return type == DataFilterType.Equals || !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// 生成带参数的SQL条件，参数添加到 <paramref name="db"/> 中。
        /// </summary>
        internal string GetSqlExpr(DbHelper db)
        {
            // The name returned by SqlHelper.FilterField serves both as the column and as the
            // parameter name, so each parameter is named after its field.
            string field = SqlHelper.FilterField(dataField);
            switch (type)
            {
                case DataFilterType.Like:
                    db.AddLikeParameter(field, value);
                    return string.Format("{0} LIKE @{0}", field);
                case DataFilterType.Range:
                    bool hasValue1 = !string.IsNullOrEmpty(value1);
                    bool hasValue2 = !string.IsNullOrEmpty(value2);
                    // The _1 and _2 suffixes keep the two bound parameters apart; for field Price
                    // with only value1 = 10, the result is Price>=@Price_1.
                    string param1 = string.Format("{0}_1", field);
                    string param2 = string.Format("{0}_2", field);
                    if (hasValue1 & hasValue2)
                    {
                        db.AddParameter(param1, value1);
                        db.AddParameter(param2, value2);
                        return string.Format("{0}>=@{1} AND {0}<=@{2}", field, param1, param2);
                    }
                    if (hasValue1)
                    {
                        db.AddParameter(param1, value1);
                        return string.Format("{0}>=@{1}", field, param1);
                    }
                    // Reached when value1 is empty; when value2 is empty too, IsValid reports the
                    // item as invalid.
                    db.AddParameter(param2, value2);
                    return string.Format("{0}<=@{1}", field, param2);
                case DataFilterType.Equals:
                    db.AddParameter(field, value);
                    string expr = string.Format("{0}=@{0}", field);
                    // An empty or null value also matches rows where the column is null, giving
                    // Name=@Name or Name is null.
                    if (string.IsNullOrEmpty(value))
                    {
                        expr += string.Format(" or {0} is null", field);
                    }
                    return expr;
                // Expression has no parameterized form, so it lands here and throws.
                default:
                    throw new ArgumentOutOfRangeException("type", type, "类型错");
            }
        }

        /// <summary>
        /// 生成过滤表达式。
        /// </summary>
        internal string SqlExpr
        {
            get
            {
                // Unlike GetSqlExpr, the raw field name is wrapped in brackets without going
                // through FilterField.
                string @field = "[" + dataField + "]";
                switch (type)
                {
                    case DataFilterType.Like:
                        // The value sits inside %...% so it matches anywhere in the column; for
                        // value 50% the result is [f] LIKE '%50[%]%'.
                        return string.Format("{0} LIKE '%{1}%'", @field, ReplaceValue(value));
                    case DataFilterType.Range:
                        bool hasValue1 = !string.IsNullOrEmpty(value1);
                        bool hasValue2 = !string.IsNullOrEmpty(value2);
                        if (hasValue1 & hasValue2)
                        {
                            return string.Format("{0}>={1} AND {0}<={2}", @field, FormatValue(value1), FormatValue(value2));
                        }
                        if (hasValue1)
                        {
                            return string.Format("{0}>={1}", @field, FormatValue(value1));
                        }
                        return string.Format("{0}<={1}", @field, FormatValue(value2));
                    case DataFilterType.Equals:
                        string expr = string.Format("{0}='{1}'", @field, (value ?? string.Empty).Replace("'", "''"));
                        if (string.IsNullOrEmpty(value))
                        {
                            expr += string.Format(" or {0} is null", @field);
                        }
                        return expr;
                    case DataFilterType.Expression:
                        // The stored value is returned as the whole condition, with no brackets or
                        // escaping.
                        return value;
                    default:
                        throw new ArgumentOutOfRangeException("type", type, "类型错");
                }
            }
        }

        /// <summary>
        /// 转义 LIKE 中的通配符和引号。
        /// </summary>
        private string ReplaceValue(string value)
        {
            // Each of %, *, [ and ] is wrapped in brackets so it is taken literally, and a single
            // quote is doubled; for example a'b* becomes a''b[*].
            StringBuilder builder = new StringBuilder();
            foreach (char ch in value)
            {
                if (ch == '%' || ch == '*' || ch == '[' || ch == ']')
                {
                    builder.Append('[').Append(ch).Append(']');
                }
                else if (ch == '\'')
                {
                    builder.Append("''");
                }
                else
                {
                    builder.Append(ch);
                }
            }
            return builder.ToString();
        }

        private static string FormatValue(string value)
        {
            decimal number;
            // Numbers are written unquoted in the expression's own form so that numeric columns
            // compare by value; for example "1,000" becomes 1000, while "abc" becomes 'abc'.
            if (decimal.TryParse(value, out number))
            {
                return number.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Type and the bounds stay settable after construction; the SQL is built from their values
        /// at each call, not cached.
        /// </summary>
        public DataFilterType Type
        {
            get { return type; }
            set { type = value; }
        }

        public string Value1
        {
            get { return value1; }
            set { value1 = value; }
        }

        public string Value2
        {
            get { return value2; }
            set { value2 = value; }
        }
    }
}
