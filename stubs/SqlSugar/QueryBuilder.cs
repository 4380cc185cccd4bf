// Replaces SqlSugar's SQL builder (the package is not served): lambda expressions, join infos, column
// choices and conditional models turned into SQL Server SQL, with bracket quoting, TOP and ROW_NUMBER()
// paging, and every value as a parameter. Also the small models the callers pass in (JoinQueryInfos,
// OrderByModel, ConditionalModel, Expressionable).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace SqlSugar
{
    public enum JoinType { Inner = 0, Left = 1, Right = 2, Full = 3 }

    public enum OrderByType { Asc, Desc }

    /// <summary>
    /// Only Equal exists in this stub, so every conditional model becomes an equality test;
    /// SqlSugar's ConditionalType also has Like, GreaterThan, LessThan, In and other comparisons.
    /// </summary>
    public enum ConditionalType { Equal }

    public interface IConditionalModel { }

    public class ConditionalModel : IConditionalModel
    {
        public string FieldName { get; set; }
        public ConditionalType ConditionalType { get; set; }
        public string FieldValue { get; set; }
    }

    public class OrderByModel
    {
        public object FieldName { get; set; }
        public OrderByType OrderByType { get; set; }
    }

    /// <summary>The body of a multi-table Queryable lambda: one (join type, ON condition) pair for each
    /// table after the first, in order. Only read from the expression tree, never run.</summary>
    public class JoinQueryInfos
    {
        public JoinQueryInfos(JoinType joinType, bool whereExpress) { }
        public JoinQueryInfos(JoinType joinType, bool whereExpress, JoinType joinType2, bool whereExpress2) { }
        public JoinQueryInfos(JoinType joinType, bool whereExpress, JoinType joinType2, bool whereExpress2, JoinType joinType3, bool whereExpress3) { }
        public JoinQueryInfos(JoinType joinType, bool whereExpress, JoinType joinType2, bool whereExpress2, JoinType joinType3, bool whereExpress3, JoinType joinType4, bool whereExpress4) { }
        public JoinQueryInfos(JoinType joinType, bool whereExpress, JoinType joinType2, bool whereExpress2, JoinType joinType3, bool whereExpress3, JoinType joinType4, bool whereExpress4, JoinType joinType5, bool whereExpress5) { }
        public JoinQueryInfos(JoinType joinType, bool whereExpress, JoinType joinType2, bool whereExpress2, JoinType joinType3, bool whereExpress3, JoinType joinType4, bool whereExpress4, JoinType joinType5, bool whereExpress5, JoinType joinType6, bool whereExpress6) { }
        public JoinQueryInfos(JoinType joinType, bool whereExpress, JoinType joinType2, bool whereExpress2, JoinType joinType3, bool whereExpress3, JoinType joinType4, bool whereExpress4, JoinType joinType5, bool whereExpress5, JoinType joinType6, bool whereExpress6, JoinType joinType7, bool whereExpress7) { }
        public JoinQueryInfos(JoinType joinType, bool whereExpress, JoinType joinType2, bool whereExpress2, JoinType joinType3, bool whereExpress3, JoinType joinType4, bool whereExpress4, JoinType joinType5, bool whereExpress5, JoinType joinType6, bool whereExpress6, JoinType joinType7, bool whereExpress7, JoinType joinType8, bool whereExpress8) { }
        public JoinQueryInfos(JoinType joinType, bool whereExpress, JoinType joinType2, bool whereExpress2, JoinType joinType3, bool whereExpress3, JoinType joinType4, bool whereExpress4, JoinType joinType5, bool whereExpress5, JoinType joinType6, bool whereExpress6, JoinType joinType7, bool whereExpress7, JoinType joinType8, bool whereExpress8, JoinType joinType9, bool whereExpress9) { }
        public JoinQueryInfos(JoinType joinType, bool whereExpress, JoinType joinType2, bool whereExpress2, JoinType joinType3, bool whereExpress3, JoinType joinType4, bool whereExpress4, JoinType joinType5, bool whereExpress5, JoinType joinType6, bool whereExpress6, JoinType joinType7, bool whereExpress7, JoinType joinType8, bool whereExpress8, JoinType joinType9, bool whereExpress9, JoinType joinType10, bool whereExpress10) { }
        public JoinQueryInfos(JoinType joinType, bool whereExpress, JoinType joinType2, bool whereExpress2, JoinType joinType3, bool whereExpress3, JoinType joinType4, bool whereExpress4, JoinType joinType5, bool whereExpress5, JoinType joinType6, bool whereExpress6, JoinType joinType7, bool whereExpress7, JoinType joinType8, bool whereExpress8, JoinType joinType9, bool whereExpress9, JoinType joinType10, bool whereExpress10, JoinType joinType11, bool whereExpress11) { }
        public JoinQueryInfos(JoinType joinType, bool whereExpress, JoinType joinType2, bool whereExpress2, JoinType joinType3, bool whereExpress3, JoinType joinType4, bool whereExpress4, JoinType joinType5, bool whereExpress5, JoinType joinType6, bool whereExpress6, JoinType joinType7, bool whereExpress7, JoinType joinType8, bool whereExpress8, JoinType joinType9, bool whereExpress9, JoinType joinType10, bool whereExpress10, JoinType joinType11, bool whereExpress11, JoinType joinType12, bool whereExpress12) { }
    }

    /// <summary>Conditions joined into one predicate.</summary>
    public class Expressionable<T> where T : class, new()
    {
        Expression<Func<T, bool>> expression;

        public Expressionable<T> And(Expression<Func<T, bool>> condition) => Combine(condition, Expression.AndAlso);
        public Expressionable<T> Or(Expression<Func<T, bool>> condition) => Combine(condition, Expression.OrElse);

        /// <summary>The joined predicate; with no condition every row matches.</summary>
        public Expression<Func<T, bool>> ToExpression() => expression ?? (it => true);

        Expressionable<T> Combine(Expression<Func<T, bool>> condition, Func<Expression, Expression, BinaryExpression> join)
        {
            expression = expression == null ? condition : Expression.Lambda<Func<T, bool>>(join(expression.Body, SqlTranslator.Inline(condition, expression.Parameters)), expression.Parameters);
            return this;
        }
    }

    /// <summary>A table of a query: an entity's table or a subquery, its alias, and how it is joined.</summary>
    class TableRef
    {
        public Type Type;
        public EntityInfo Entity;
        public string Name;
        public string Alias;
        public JoinType? JoinType;
        public LambdaExpression On;
        /// <summary>A subquery whose columns carry the property names.</summary>
        public bool ByProperty;
        /// <summary>Joined with InnerJoinIF/LeftJoinIF(false): kept for the lambda positions, left out of the SQL.</summary>
        public bool Skipped;

        public TableRef Copy() => (TableRef)MemberwiseClone();
    }

    /// <summary>One WHERE, HAVING, GROUP BY or ORDER BY entry: a lambda, text with its parameters, or conditional models.</summary>
    class SqlPart
    {
        public LambdaExpression Lambda;
        public string Text;
        public SugarParameter[] Parameters;
        public List<IConditionalModel> Models;
        public OrderByType OrderByType;
    }

    /// <summary>Turns lambdas into SQL Server SQL. Lambda parameters stand for the query's tables by
    /// position; values become parameters named after the column they are compared with.</summary>
    class SqlTranslator
    {
        static readonly Dictionary<ExpressionType, string> Operators = new Dictionary<ExpressionType, string>
        {
            { ExpressionType.Equal, "=" }, { ExpressionType.NotEqual, "<>" }, { ExpressionType.GreaterThan, ">" }, { ExpressionType.GreaterThanOrEqual, ">=" },
            { ExpressionType.LessThan, "<" }, { ExpressionType.LessThanOrEqual, "<=" }, { ExpressionType.Add, "+" }, { ExpressionType.Subtract, "-" },
            { ExpressionType.Multiply, "*" }, { ExpressionType.Divide, "/" }, { ExpressionType.Modulo, "%" }
        };

        readonly List<TableRef> tables;
        readonly List<SugarParameter> parameters;
        readonly bool prefix;
        readonly Dictionary<ParameterExpression, TableRef> bound = new Dictionary<ParameterExpression, TableRef>();

        internal SqlTranslator(List<TableRef> tables, List<SugarParameter> parameters)
        {
            this.tables = tables;
            this.parameters = parameters;
            prefix = tables.Count > 1;
        }

        Expression Bind(LambdaExpression lambda)
        {
            for (var i = 0; i < lambda.Parameters.Count && i < tables.Count; i++) bound[lambda.Parameters[i]] = tables[i];
            return lambda.Body;
        }

        /// <summary>" WHERE a AND b" (or HAVING); text parts are bracketed when there are several.</summary>
        internal string Clause(string keyword, List<SqlPart> parts)
            => parts.Count == 0 ? "" : " " + keyword + " " + string.Join(" AND ", parts.Select(p => p.Text != null && parts.Count > 1 ? "(" + Condition(p) + ")" : Condition(p)));

        internal string Condition(SqlPart part)
        {
            if (part.Lambda != null) return Visit(Bind(part.Lambda), true);
            if (part.Models != null)
                return "(" + string.Join(" AND ", part.Models.OfType<ConditionalModel>().Select(m => "( " + UtilMethods.Quote(m.FieldName) + " = " + UtilMethods.AddParameter(parameters, System.Text.RegularExpressions.Regex.Replace(m.FieldName, @"\W", "") + parameters.Count, m.FieldValue) + " )")) + ")";
            parameters.AddRange(part.Parameters ?? new SugarParameter[0]);
            return part.Text;
        }

        /// <summary>The columns or values of x => x.A or x => new { x.A, y.B }.</summary>
        internal IEnumerable<string> Values(LambdaExpression lambda) => Items(Bind(lambda)).Select(e => Visit(e, false)).ToList();

        internal IEnumerable<string> Orders(SqlPart part)
            => part.Text != null ? new[] { part.Text } : Values(part.Lambda).Select(v => v + (part.OrderByType == OrderByType.Asc ? " ASC" : " DESC"));

        internal string SelectList(LambdaExpression lambda)
        {
            var body = Strip(Bind(lambda));
            switch (body)
            {
                case MemberInitExpression init:
                    return string.Join(" , ", init.Bindings.OfType<MemberAssignment>().Select(b => Visit(b.Expression, false, b.Member.Name) + " AS " + UtilMethods.Quote(b.Member.Name)));
                case NewExpression create when create.Members != null:
                    return string.Join(" , ", create.Arguments.Select((a, i) => Visit(a, false, create.Members[i].Name) + " AS " + UtilMethods.Quote(create.Members[i].Name)));
                case ParameterExpression parameter:
                    return AllColumns(bound[parameter]);
                default:
                    return Visit(body, false);
            }
        }

        internal string AllColumns(TableRef table)
            => table.ByProperty ? (prefix ? UtilMethods.Quote(table.Alias) + ".*" : "*")
                : string.Join(",", table.Entity.Columns.Where(c => !c.IsIgnore).Select(c => Column(table, c.PropertyName) + (c.DbColumnName == c.PropertyName ? "" : " AS " + UtilMethods.Quote(c.PropertyName))));

        /// <summary>"[Column]=value" for it => new T { Column = value } or it => it.Column == value (and more with &&).</summary>
        internal IEnumerable<string> Assignments(LambdaExpression lambda)
        {
            var body = Bind(lambda);
            if (body is MemberInitExpression init)
                return init.Bindings.OfType<MemberAssignment>().Select(b => Column(tables[0], b.Member.Name) + "=" + Visit(b.Expression, false, b.Member.Name)).ToList();
            return Conjuncts(body).Select(e => (BinaryExpression)e).Select(e => Visit(e.Left, false) + "=" + Visit(e.Right, false, ColumnName(e.Left))).ToList();
        }

        static IEnumerable<Expression> Conjuncts(Expression e)
            => e.NodeType == ExpressionType.AndAlso ? Conjuncts(((BinaryExpression)e).Left).Concat(Conjuncts(((BinaryExpression)e).Right)) : new[] { e };

        /// <summary>The property names of x => x.A or x => new { x.A, x.B }.</summary>
        internal static List<string> PropertyNames(LambdaExpression lambda) => Items(lambda.Body).Select(e => ((MemberExpression)Strip(e)).Member.Name).ToList();

        static IEnumerable<Expression> Items(Expression body)
        {
            switch (Strip(body))
            {
                case NewExpression create when create.Arguments.Count > 0: return create.Arguments;
                case NewArrayExpression array: return array.Expressions;
                case MemberInitExpression init: return init.Bindings.OfType<MemberAssignment>().Select(b => b.Expression);
                default: return new[] { body };
            }
        }

        static Expression Strip(Expression e)
        {
            while (e.NodeType == ExpressionType.Convert || e.NodeType == ExpressionType.ConvertChecked || e.NodeType == ExpressionType.Quote) e = ((UnaryExpression)e).Operand;
            return e;
        }

        string Column(TableRef table, string propertyName)
        {
            var name = table.ByProperty ? propertyName : table.Entity.Columns.FirstOrDefault(c => c.PropertyName == propertyName)?.DbColumnName ?? propertyName;
            return (prefix ? UtilMethods.Quote(table.Alias) + "." : "") + UtilMethods.Quote(name);
        }

        /// <summary>The member when e is a column of one of the query's tables.</summary>
        MemberExpression AsColumn(Expression e)
        {
            var member = Strip(e) as MemberExpression;
            if (member?.Expression is MemberExpression inner && inner.Member.Name != "Value" && member.Member.Name == "Value") member = inner;
            return member?.Expression != null && Strip(member.Expression) is ParameterExpression parameter && bound.ContainsKey(parameter) ? member : null;
        }

        string ColumnName(Expression e) => AsColumn(e)?.Member.Name;

        string Visit(Expression e, bool predicate, string name = null)
        {
            var column = AsColumn(e);
            if (column != null)
            {
                var sql = Column(bound[(ParameterExpression)Strip(column.Expression)], column.Member.Name);
                return predicate ? "( " + sql + " = 1 )" : sql;
            }
            e = Strip(e);
            if (!HasParameter(e))
            {
                var value = Evaluate(e);
                if (predicate) return value is bool flag && flag ? "( 1 = 1 )" : "( 1 = 2 )";
                return UtilMethods.AddParameter(parameters, (name ?? "Const") + parameters.Count, value);
            }
            switch (e)
            {
                case BinaryExpression binary:
                    return Binary(binary);
                case UnaryExpression not when not.NodeType == ExpressionType.Not:
                    return AsColumn(not.Operand) != null ? "( " + Visit(not.Operand, false) + " = 0 )" : "NOT " + Visit(not.Operand, true);
                case UnaryExpression negate when negate.NodeType == ExpressionType.Negate:
                    return "-" + Visit(negate.Operand, false, name);
                case MemberExpression hasValue when hasValue.Member.Name == "HasValue" && AsColumn(hasValue.Expression) != null:
                    return "( " + Visit(hasValue.Expression, false) + " IS NOT NULL )";
                case InvocationExpression invoke:
                    return Visit(Inline((LambdaExpression)(invoke.Expression as LambdaExpression ?? Evaluate(invoke.Expression)), invoke.Arguments), predicate, name);
                case ConditionalExpression choice:
                    return "( CASE WHEN " + Visit(choice.Test, true) + " THEN " + Visit(choice.IfTrue, false, name) + " ELSE " + Visit(choice.IfFalse, false, name) + " END )";
                case MethodCallExpression call:
                    return Method(call);
                default:
                    throw new NotSupportedException("SqlSugar cannot turn " + e + " into SQL");
            }
        }

        string Binary(BinaryExpression binary)
        {
            var type = binary.NodeType;
            if (type == ExpressionType.AndAlso || type == ExpressionType.OrElse || (type == ExpressionType.And || type == ExpressionType.Or) && binary.Type == typeof(bool))
                return "(" + Visit(binary.Left, true) + (type == ExpressionType.AndAlso || type == ExpressionType.And ? " AND " : " OR ") + Visit(binary.Right, true) + ")";
            if (type == ExpressionType.Coalesce)
                return "ISNULL(" + Visit(binary.Left, false) + "," + Visit(binary.Right, false, ColumnName(binary.Left)) + ")";
            if ((type == ExpressionType.Equal || type == ExpressionType.NotEqual) && (IsNull(binary.Left) || IsNull(binary.Right)))
                return "( " + Visit(IsNull(binary.Left) ? binary.Right : binary.Left, false) + (type == ExpressionType.Equal ? " IS NULL )" : " IS NOT NULL )");
            if (!Operators.TryGetValue(type, out var op)) throw new NotSupportedException("SqlSugar cannot turn " + binary + " into SQL");
            return "( " + Visit(binary.Left, false, ColumnName(binary.Right)) + " " + op + " " + Visit(binary.Right, false, ColumnName(binary.Left)) + " )";
        }

        bool IsNull(Expression e) => !HasParameter(e) && Evaluate(Strip(e)) == null;

        string Method(MethodCallExpression call)
        {
            var method = call.Method.Name;
            if (call.Method.DeclaringType == typeof(string) && (method == "Contains" || method == "StartsWith" || method == "EndsWith"))
                return "( " + Visit(call.Object, false) + " LIKE " + (method == "StartsWith" ? "" : "'%'+") + Visit(call.Arguments[0], false, ColumnName(call.Object)) + (method == "EndsWith" ? "" : "+'%'") + " )";
            if (call.Method.DeclaringType == typeof(string) && method == "IsNullOrEmpty")
                return "( " + Visit(call.Arguments[0], false) + " IS NULL OR " + Visit(call.Arguments[0], false) + " = '' )";
            if (method == "Equals" && call.Object != null && call.Arguments.Count == 1)
                return "( " + Visit(call.Object, false, ColumnName(call.Arguments[0])) + " = " + Visit(call.Arguments[0], false, ColumnName(call.Object)) + " )";
            if (method == "Contains" && call.Arguments.Count == (call.Object == null ? 2 : 1))
            {
                var item = call.Arguments[call.Arguments.Count - 1];
                var names = ((IEnumerable)Evaluate(call.Object ?? call.Arguments[0])).Cast<object>().Select(v => UtilMethods.AddParameter(parameters, (ColumnName(item) ?? "Const") + parameters.Count, v)).ToList();
                return names.Count == 0 ? "( 1 = 2 )" : "( " + Visit(item, false) + " IN (" + string.Join(",", names) + ") )";
            }
            // Only string Contains, StartsWith, EndsWith, IsNullOrEmpty, Equals and collection
            // Contains become SQL here, and any other call throws NotSupportedException. SqlSugar
            // also translates SqlFunc methods and many other .NET calls, such as ToString, Trim
            // and DateTime members.
            throw new NotSupportedException("SqlSugar cannot turn " + call + " into SQL");
        }

        static bool HasParameter(Expression e) => new ParameterFinder().Finds(e);

        class ParameterFinder : ExpressionVisitor
        {
            bool found;

            public bool Finds(Expression e)
            {
                Visit(e);
                return found;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                found = true;
                return node;
            }
        }

        /// <summary>The lambda's body with its parameters replaced by the given expressions.</summary>
        internal static Expression Inline(LambdaExpression lambda, IList<Expression> arguments) => new Replacer(lambda.Parameters, arguments).Visit(lambda.Body);

        internal static Expression Inline(LambdaExpression lambda, ReadOnlyCollection<ParameterExpression> parameters) => Inline(lambda, parameters.Cast<Expression>().ToList());

        class Replacer : ExpressionVisitor
        {
            readonly IList<ParameterExpression> from;
            readonly IList<Expression> to;

            public Replacer(IList<ParameterExpression> from, IList<Expression> to)
            {
                this.from = from;
                this.to = to;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                var index = from.IndexOf(node);
                return index < 0 ? node : to[index];
            }
        }

        internal static object Evaluate(Expression e)
        {
            switch (e)
            {
                case ConstantExpression constant: return constant.Value;
                case MemberExpression member when member.Expression == null || member.Expression is ConstantExpression:
                    var target = member.Expression == null ? null : ((ConstantExpression)member.Expression).Value;
                    return member.Member is FieldInfo field ? field.GetValue(target) : ((PropertyInfo)member.Member).GetValue(target);
                default: return Expression.Lambda(e).Compile().DynamicInvoke();
            }
        }
    }

    /// <summary>The state of a query, changed in place by the query methods, and its SQL.</summary>
    class QueryBuilder
    {
        static readonly Dictionary<JoinType, string> JoinWords = new Dictionary<JoinType, string>
        {
            { JoinType.Inner, "INNER JOIN" }, { JoinType.Left, "LEFT JOIN" }, { JoinType.Right, "RIGHT JOIN" }, { JoinType.Full, "FULL JOIN" }
        };

        internal SqlSugarClient Context;
        internal List<TableRef> Tables = new List<TableRef>();
        internal List<SqlPart> Wheres = new List<SqlPart>();
        internal List<SqlPart> GroupBys = new List<SqlPart>();
        internal List<SqlPart> Havings = new List<SqlPart>();
        internal List<SqlPart> OrderBys = new List<SqlPart>();
        internal LambdaExpression SelectLambda;
        internal string SelectText;
        internal int? Skip;
        internal int? Take;
        internal bool Distinct;
        /// <summary>The parameters of a subquery in FROM.</summary>
        internal List<SugarParameter> FromParameters = new List<SugarParameter>();

        internal static QueryBuilder From(SqlSugarClient context, Type type)
        {
            var builder = new QueryBuilder { Context = context };
            builder.AddTable(type, null);
            return builder;
        }

        internal static QueryBuilder FromSql(SqlSugarClient context, Type type, string sql, string alias, List<SugarParameter> parameters)
            => new QueryBuilder { Context = context, FromParameters = parameters, Tables = { new TableRef { Type = type, Name = sql, Alias = alias, ByProperty = true } } };

        /// <summary>A query over the lambda's parameter types: joined by the pairs of a JoinQueryInfos body,
        /// or listed in FROM with a bool body as the WHERE condition.</summary>
        internal static QueryBuilder Join(SqlSugarClient context, LambdaExpression joinExpression)
        {
            var builder = new QueryBuilder { Context = context };
            foreach (var parameter in joinExpression.Parameters) builder.AddTable(parameter.Type, null);
            builder.SetAliases(joinExpression.Parameters);
            if (joinExpression.Body is NewExpression joins && joins.Type == typeof(JoinQueryInfos))
                for (var i = 0; 2 * i + 1 < joins.Arguments.Count && i + 1 < builder.Tables.Count; i++)
                {
                    builder.Tables[i + 1].JoinType = (JoinType)SqlTranslator.Evaluate(joins.Arguments[2 * i]);
                    builder.Tables[i + 1].On = Expression.Lambda(joins.Arguments[2 * i + 1], joinExpression.Parameters);
                }
            else builder.Wheres.Add(new SqlPart { Lambda = joinExpression });
            return builder;
        }

        TableRef AddTable(Type type, string alias)
        {
            var entity = Context.EntityMaintenance.GetEntityInfo(type);
            var table = new TableRef { Type = type, Entity = entity, Name = UtilMethods.Quote(entity.DbTableName), Alias = alias };
            Tables.Add(table);
            return table;
        }

        void SetAliases(IList<ParameterExpression> parameters)
        {
            for (var i = 0; i < parameters.Count && i < Tables.Count; i++)
                if (Tables[i].Alias == null) Tables[i].Alias = Tables.Any(t => t.Alias == parameters[i].Name) ? parameters[i].Name + i : parameters[i].Name;
        }

        internal QueryBuilder Clone()
        {
            var copy = (QueryBuilder)MemberwiseClone();
            copy.Tables = Tables.Select(t => t.Copy()).ToList();
            copy.Wheres = Wheres.ToList();
            copy.GroupBys = GroupBys.ToList();
            copy.Havings = Havings.ToList();
            copy.OrderBys = OrderBys.ToList();
            return copy;
        }

        /// <summary>A copy joined to the last table of the lambda, which names the aliases.</summary>
        internal QueryBuilder JoinWith(JoinType joinType, LambdaExpression joinExpression, bool isJoin)
        {
            var copy = Clone();
            var table = copy.AddTable(joinExpression.Parameters.Last().Type, null);
            copy.SetAliases(joinExpression.Parameters);
            table.JoinType = joinType;
            table.On = joinExpression;
            table.Skipped = !isJoin;
            return copy;
        }

        /// <summary>A query over this one's SQL as the subquery MergeTable.</summary>
        internal QueryBuilder MergeTable(Type type)
        {
            var parameters = new List<SugarParameter>();
            var sql = ToSql(parameters, null, Take.HasValue && !(Skip > 0));
            return FromSql(Context, type, "(" + sql + ")", "MergeTable", parameters);
        }

        internal void As(Type type, string tableName)
        {
            var table = type == null ? Tables[0] : Tables.First(t => t.Type == type);
            table.Name = UtilMethods.Quote(tableName);
        }

        internal void Add(List<SqlPart> parts, LambdaExpression lambda, bool add = true, OrderByType orderByType = OrderByType.Asc)
        {
            if (add) parts.Add(new SqlPart { Lambda = lambda, OrderByType = orderByType });
        }

        internal void Add(List<SqlPart> parts, string text, object parameters, bool add = true)
        {
            if (add) parts.Add(new SqlPart { Text = text, Parameters = Context.Ado.GetParameters(parameters) });
        }

        /// <summary>SELECT … FROM … JOIN … WHERE … GROUP BY … HAVING … ORDER BY …, with TOP for Take and
        /// ROW_NUMBER() for Skip; columns replaces the select list when given.</summary>
        internal string ToSql(List<SugarParameter> parameters, Func<SqlTranslator, string> columns = null, bool ordered = true)
        {
            parameters.AddRange(FromParameters);
            var translator = new SqlTranslator(Tables, parameters);
            var from = Reference(Tables[0]) + string.Concat(Tables.Skip(1).Where(t => !t.Skipped).Select(t => t.JoinType == null
                ? " ," + Reference(t)
                : " " + JoinWords[t.JoinType.Value] + " " + Reference(t) + " ON " + translator.Condition(new SqlPart { Lambda = t.On })));
            var body = from + translator.Clause("WHERE", Wheres)
                + (GroupBys.Count == 0 ? "" : " GROUP BY " + string.Join(",", GroupBys.SelectMany(g => g.Text != null ? new[] { g.Text } : translator.Values(g.Lambda))))
                + translator.Clause("HAVING", Havings);
            var select = (Distinct ? "DISTINCT " : "") + (columns?.Invoke(translator) ?? SelectText ?? (SelectLambda != null ? translator.SelectList(SelectLambda) : translator.AllColumns(Tables[0])));
            var order = OrderBys.Count == 0 ? null : string.Join(",", OrderBys.SelectMany(translator.Orders));
            if (Skip > 0)
                return "SELECT * FROM (SELECT " + select + ",ROW_NUMBER() OVER(ORDER BY " + (order ?? "GETDATE()") + ") AS RowIndex FROM " + body
                    + ") [RowIndexTable] WHERE RowIndex " + (Take.HasValue ? "BETWEEN " + (Skip + 1) + " AND " + (Skip + Take) : "> " + Skip) + (ordered ? " ORDER BY RowIndex" : "");
            return "SELECT " + (Take.HasValue ? "TOP " + Take + " " : "") + select + " FROM " + body + (ordered && order != null ? " ORDER BY " + order : "");
        }

        string Reference(TableRef table) => table.Name + (table.Alias == null ? "" : " " + UtilMethods.Quote(table.Alias));

        /// <summary>COUNT(1) of the rows the query returns.</summary>
        internal string CountSql(List<SugarParameter> parameters)
            => GroupBys.Count > 0 || Distinct || Skip > 0 || Take.HasValue || SelectText != null
                ? "SELECT COUNT(1) FROM (" + ToSql(parameters, null, false) + ") [CountTable]"
                : ToSql(parameters, t => "COUNT(1)", false);
    }
}
