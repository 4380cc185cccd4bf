/*
 * Defines four mapped entity classes and one projection class, then drives SqlSugarContext through
 * its query, join, write, predicate and raw-SQL paths against a SQL Server address where nothing
 * listens. Each command throws SqlException when it tries to connect, but before that the client's
 * Aop OnLogExecuting hook records its SQL and parameters, and Sent collects them. The tests
 * compare that SQL, or the ToSqlString text of queries that never run, with the expected text.
 * Each test calls NewContext for its own context, so Aop hooks set in one test never reach
 * another.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using JalviTec.ORM;
using JalviTec.ORM.DapperExtensions;
using SqlSugar;
using Xunit;

namespace Orm.Tests
{
    /// <summary>
    /// TableMapper gives the table name, so the generated SQL uses Ac_Voucher rather than the class
    /// name.
    /// </summary>
    [TableMapper("Ac_Voucher", "凭证")]
    public class Voucher
    {
        /// <summary>
        /// Id is treated as the identity key: inserts leave it out, and updates and key lookups
        /// filter on [Id].
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// ColumnMapper renames No to voucher_no, and generated SELECTs alias it back as [No].
        /// </summary>
        [ColumnMapper(ColumnName = "voucher_no")]
        public string No { get; set; }
        public decimal Amount { get; set; }
        public int Sid { get; set; }
        public DateTime? AuditDate { get; set; }
        /// <summary>
        /// IsIgnored keeps Lines out of every column list, as the SELECT, INSERT and UPDATE texts
        /// below show.
        /// </summary>
        [ColumnMapper(IsIgnored = true)]
        public List<VoucherLine> Lines { get; set; }
    }

    [TableMapper("Ac_Voucher_Line")]
    public class VoucherLine
    {
        public long Id { get; set; }
        public int VoucherId { get; set; }
        public int AccountId { get; set; }
        public decimal Amount { get; set; }
    }

    [TableMapper("Ac_Account")]
    public class Account
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public int CurrencyId { get; set; }
        public bool IsEnabled { get; set; }
    }

    [TableMapper("Ac_Currency")]
    public class Currency
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// VoucherRow has no TableMapper; it only receives the columns picked in the join projections.
    /// </summary>
    public class VoucherRow
    {
        public string No { get; set; }
        public decimal LineAmount { get; set; }
        public string Code { get; set; }
    }

    /// <summary>Runs the jobs of JalviTec.ORM as a caller does, through new SqlSugarContext(...). SQL Server
    /// cannot run here: the connection string points at 127.0.0.1, where nothing listens, so each command
    /// fails right after its SQL and parameters left for SqlClient; the client's Aop hook catches them.</summary>
    public class OrmJobTests
    {
        /// <summary>
        /// Connect Timeout=1 keeps each failed connection short, and Pooling=false makes every
        /// command open a new connection, so each command fails on its own.
        /// </summary>
        internal const string ConnectionString = "Data Source=127.0.0.1;Initial Catalog=OrmTests;User ID=sa;Password=none;Connect Timeout=1;Pooling=false";

        class Configuration : IORMContextConfiguration
        {
            /// <summary>
            /// The test checks that CreateCommand copies this timeout onto its command.
            /// </summary>
            public int DefaultCommandTimeout { get; set; } = 77;
            public AopEvents AopEvents { get; set; }
        }

        internal static SqlSugarContext NewContext() => new SqlSugarContext(ConnectionString, new Configuration());

        /// <summary>The SQL and parameters each command of the action sent, the action failing at the connection.</summary>
        internal static List<KeyValuePair<string, SugarParameter[]>> Sent(SqlSugarContext context, Action action)
        {
            // Assigning the hook replaces any earlier OnLogExecuting, so calls to Sent on the same
            // context each get their own list; the tests join those lists with AddRange.
            var sent = new List<KeyValuePair<string, SugarParameter[]>>();
            context.SqlSugarClient.Aop.OnLogExecuting = (sql, parameters) => sent.Add(new KeyValuePair<string, SugarParameter[]>(sql, parameters));
            // ThrowsAny passes for SqlException or any subclass, and it fails the test if the
            // action does not throw.
            Assert.ThrowsAny<SqlException>(action);
            return sent;
        }

        internal static string Values(SugarParameter[] parameters) => string.Join(";", parameters.Select(p => p.ParameterName + "=" + p.Value));

        [Fact]
        public void Context_opens_and_begins_transactions_on_its_SqlClient_connection()
        {
            var context = NewContext();
            SqlSugarException error = null;
            // OnError receives the SQL and parameters of a failed command, and the procedure call
            // below is checked through it.
            context.SqlSugarClient.Aop.OnError = e => error = e;

            Assert.Equal(ConnectionString, context.ConnectionString);
            // Database is the Initial Catalog of the connection string.
            Assert.Equal("OrmTests", context.Database);
            Assert.Equal(77, context.CreateCommand().CommandTimeout);
            // Open and BeginTransaction both need the server, so both throw and no transaction is
            // begun; Commit and Rollback are then expected not to throw.
            Assert.Throws<SqlException>(() => context.Open());
            Assert.Throws<SqlException>(() => context.BeginTransaction(IsolationLevel.ReadCommitted));
            Assert.False(context.HasBeginTransaction());
            context.Commit();
            context.Rollback();
            // After these failures the connection is still closed.
            Assert.Equal(ConnectionState.Closed, context.State);

            // The anonymous object's Sid property becomes parameter @Sid with value 7.
            Assert.Throws<SqlException>(() => context.ExecuteNonQueryProcedure("usp_Close", new { Sid = 7 }));
            Assert.Equal("usp_Close", error.Sql);
            Assert.Equal("@Sid=7", Values((SugarParameter[])error.Parametres));
        }

        [Fact]
        public void Queryable_turns_conditions_order_paging_and_aggregates_into_sql()
        {
            var context = NewContext();
            var sid = 7;
            // Where conditions are joined with AND. WhereIF with false adds nothing, and WhereIF
            // with true adds the raw text, with @min shown as 100 in the ToSqlString output.
            var query = context.Queryable<Voucher>()
                .Where(v => v.Sid == sid && v.No.StartsWith("JZ"))
                .WhereIF(false, v => v.Amount < 0)
                .WhereIF(true, "Amount > @min", new { min = 100 })
                .OrderByDescending(v => v.Amount)
                .OrderBy(v => v.Id)
                .Skip(20)
                .Take(10);
            // Skip(20).Take(10) becomes ROW_NUMBER paging over rows 21 to 30, that is Skip+1 to
            // Skip+Take, ordered by the two OrderBy calls in the order they were made. ToSqlString
            // writes the captured sid inline as 7, and StartsWith becomes LIKE N'JZ'+'%'.
            Assert.Equal("SELECT * FROM (SELECT [Id],[voucher_no] AS [No],[Amount],[Sid],[AuditDate],ROW_NUMBER() OVER(ORDER BY [Amount] DESC,[Id] ASC) AS RowIndex"
                + " FROM [Ac_Voucher] WHERE (( [Sid] = 7 ) AND ( [voucher_no] LIKE N'JZ'+'%' )) AND (Amount > 100)) [RowIndexTable] WHERE RowIndex BETWEEN 21 AND 30 ORDER BY RowIndex",
                query.ToSqlString());

            // GroupBy, Having, a projection and Distinct together give SELECT DISTINCT with GROUP
            // BY and HAVING.
            var totals = context.Queryable<Voucher>().GroupBy(v => v.Sid).Having(v => v.Sid > 0).Select(v => new { v.Sid }).Distinct();
            Assert.Equal("SELECT DISTINCT [Sid] AS [Sid] FROM [Ac_Voucher] GROUP BY [Sid] HAVING ( [Sid] > 0 )", totals.ToSqlString());

            // When a query is executed rather than printed, the captured sid is sent as parameter
            // @Sid0 instead of written inline.
            var sent = Sent(context, () => context.Queryable<Voucher>().Where(v => v.Sid == sid).First());
            sent.AddRange(Sent(context, () => context.Queryable<Voucher>().Count(v => v.AuditDate == null)));
            sent.AddRange(Sent(context, () => context.Queryable<Voucher>().Where(v => v.Sid == sid).Sum(v => v.Amount)));
            Assert.Equal("SELECT TOP 1 [Id],[voucher_no] AS [No],[Amount],[Sid],[AuditDate] FROM [Ac_Voucher] WHERE ( [Sid] = @Sid0 )", sent[0].Key);
            Assert.Equal("@Sid0=7", Values(sent[0].Value));
            // Count with a predicate becomes COUNT(1), and a comparison with null becomes IS NULL
            // with no parameter.
            Assert.Equal("SELECT COUNT(1) FROM [Ac_Voucher] WHERE ( [AuditDate] IS NULL )", sent[1].Key);
            Assert.Equal("SELECT SUM([Amount]) FROM [Ac_Voucher] WHERE ( [Sid] = @Sid0 )", sent[2].Key);
        }

        [Fact]
        public void Joins_of_two_to_six_tables_select_from_every_table()
        {
            var context = NewContext();
            // SqlJoinInfos pairs a join type with an ON condition, and the lambda parameter names
            // v and l become the table aliases.
            var two = context.Queryable<Voucher, VoucherLine>((v, l) => new SqlJoinInfos(SqlJoinType.Left, v.Id == l.VoucherId))
                .Where((v, l) => l.Amount > 0)
                .Select((v, l) => new VoucherRow { No = v.No, LineAmount = l.Amount });
            Assert.Equal("SELECT [v].[voucher_no] AS [No] , [l].[Amount] AS [LineAmount] FROM [Ac_Voucher] [v] LEFT JOIN [Ac_Voucher_Line] [l] ON ( [v].[Id] = [l].[VoucherId] )"
                + " WHERE ( [l].[Amount] > 0 )", two.ToSqlString());

            // SelectMergeTable wraps the join in a subquery named MergeTable, so the Where after
            // it filters on the projected column LineAmount.
            var chained = context.Queryable<Voucher>()
                .LeftJoin<VoucherLine>((v, l) => v.Id == l.VoucherId)
                .InnerJoin<Account>((v, l, a) => l.AccountId == a.Id)
                .Where((v, l, a) => a.Code.StartsWith("1001"))
                .SelectMergeTable((v, l, a) => new VoucherRow { No = v.No, LineAmount = l.Amount, Code = a.Code })
                .Where(r => r.LineAmount > 10);
            Assert.Equal("SELECT * FROM (SELECT [v].[voucher_no] AS [No] , [l].[Amount] AS [LineAmount] , [a].[Code] AS [Code] FROM [Ac_Voucher] [v]"
                + " LEFT JOIN [Ac_Voucher_Line] [l] ON ( [v].[Id] = [l].[VoucherId] ) INNER JOIN [Ac_Account] [a] ON ( [l].[AccountId] = [a].[Id] )"
                + " WHERE ( [a].[Code] LIKE N'1001'+'%' )) [MergeTable] WHERE ( [LineAmount] > 10 )", chained.ToSqlString());

            // JalviTec's converters for three to six tables read one (type, condition) pair per joined
            // table, in order.
            var three = context.Queryable<Voucher, VoucherLine, Account>((v, l, a) => new SqlJoinInfos(
                    SqlJoinType.Left, v.Id == l.VoucherId, SqlJoinType.Inner, l.AccountId == a.Id))
                .Select((v, l, a) => new { v.No, a.Code });
            Assert.Equal("SELECT [v].[voucher_no] AS [No] , [a].[Code] AS [Code] FROM [Ac_Voucher] [v] LEFT JOIN [Ac_Voucher_Line] [l] ON ( [v].[Id] = [l].[VoucherId] )"
                + " INNER JOIN [Ac_Account] [a] ON ( [l].[AccountId] = [a].[Id] )", three.ToSqlString());
            // Four tables take three (type, condition) pairs, one fewer than the number of tables.
            var four = context.Queryable<Voucher, VoucherLine, Account, Currency>((v, l, a, c) => new SqlJoinInfos(
                    SqlJoinType.Inner, v.Id == l.VoucherId, SqlJoinType.Inner, l.AccountId == a.Id, SqlJoinType.Left, a.CurrencyId == c.Id))
                .Select((v, l, a, c) => new { v.No, c.Name });
            Assert.Equal("SELECT [v].[voucher_no] AS [No] , [c].[Name] AS [Name] FROM [Ac_Voucher] [v] INNER JOIN [Ac_Voucher_Line] [l] ON ( [v].[Id] = [l].[VoucherId] )"
                + " INNER JOIN [Ac_Account] [a] ON ( [l].[AccountId] = [a].[Id] ) LEFT JOIN [Ac_Currency] [c] ON ( [a].[CurrencyId] = [c].[Id] )", four.ToSqlString());
            // Account appears twice, and the lambda aliases a and a2 keep the two instances apart.
            var five = context.Queryable<Voucher, VoucherLine, Account, Currency, Account>((v, l, a, c, a2) => new SqlJoinInfos(
                    SqlJoinType.Inner, v.Id == l.VoucherId, SqlJoinType.Inner, l.AccountId == a.Id, SqlJoinType.Left, a.CurrencyId == c.Id, SqlJoinType.Right, a2.Id == a.Id))
                .Select((v, l, a, c, a2) => new { v.No, a2.Code });
            // Only the end is compared: the last two joins, which show that SqlJoinType.Right
            // gives RIGHT JOIN.
            Assert.EndsWith(" LEFT JOIN [Ac_Currency] [c] ON ( [a].[CurrencyId] = [c].[Id] ) RIGHT JOIN [Ac_Account] [a2] ON ( [a2].[Id] = [a].[Id] )", five.ToSqlString());
            // Six tables take five pairs, and SqlJoinType.Full gives FULL JOIN.
            var six = context.Queryable<Voucher, VoucherLine, Account, Currency, Account, Currency>((v, l, a, c, a2, c2) => new SqlJoinInfos(
                    SqlJoinType.Inner, v.Id == l.VoucherId, SqlJoinType.Inner, l.AccountId == a.Id, SqlJoinType.Left, a.CurrencyId == c.Id,
                    SqlJoinType.Right, a2.Id == a.Id, SqlJoinType.Full, c2.Id == a2.CurrencyId))
                .Select((v, l, a, c, a2, c2) => new { v.No, c2.Name });
            Assert.Equal("SELECT [v].[voucher_no] AS [No] , [c2].[Name] AS [Name] FROM [Ac_Voucher] [v] INNER JOIN [Ac_Voucher_Line] [l] ON ( [v].[Id] = [l].[VoucherId] )"
                + " INNER JOIN [Ac_Account] [a] ON ( [l].[AccountId] = [a].[Id] ) LEFT JOIN [Ac_Currency] [c] ON ( [a].[CurrencyId] = [c].[Id] )"
                + " RIGHT JOIN [Ac_Account] [a2] ON ( [a2].[Id] = [a].[Id] ) FULL JOIN [Ac_Currency] [c2] ON ( [c2].[Id] = [a2].[CurrencyId] )", six.ToSqlString());
        }

        [Fact]
        public void Inserts_updates_and_deletes_leave_the_inferred_identity_to_the_server()
        {
            var context = NewContext();
            var voucher = new Voucher { Id = 5, No = "JZ-1", Amount = 12.5m, Sid = 7 };
            // IgnoreColumns drops AuditDate and the identity Id is left out, so three columns are
            // inserted and SCOPE_IDENTITY is appended to read the new key.
            var sent = Sent(context, () => context.Insertable(voucher).IgnoreColumns(v => v.AuditDate).Execute());
            // Inserting an array writes one multi-row VALUES list with parameters numbered per
            // row, 0 and 1. AuditDate is kept and no SCOPE_IDENTITY is added.
            sent.AddRange(Sent(context, () => context.Insert(new[] { voucher, voucher })));
            // UpdateColumns limits SET to Amount and AuditDate, and the primary key Id becomes the
            // WHERE condition.
            sent.AddRange(Sent(context, () => context.Updateable(voucher).UpdateColumns(v => new { v.Amount, v.AuditDate }).Execute()));
            // SetColumns with a member initializer sets only Amount; the Where condition's
            // parameter is named @Sid0 and the new value's is named @Amount1.
            sent.AddRange(Sent(context, () => context.Updateable<Voucher>().SetColumns(v => new Voucher { Amount = 0 }).Where(v => v.Sid == 7).Execute()));
            sent.AddRange(Sent(context, () => context.Deleteable<Voucher>().Where(v => v.No == "JZ-1").Execute()));
            // Deleting by keys writes an IN list with one parameter per key.
            sent.AddRange(Sent(context, () => context.DeleteWithPrimaryKey<Voucher>(new[] { 5, 6 })));

            Assert.Equal("INSERT INTO [Ac_Voucher] ([voucher_no],[Amount],[Sid]) VALUES(@No,@Amount,@Sid);SELECT SCOPE_IDENTITY();", sent[0].Key);
            Assert.Equal("@No=JZ-1;@Amount=12.5;@Sid=7", Values(sent[0].Value));
            Assert.Equal("INSERT INTO [Ac_Voucher] ([voucher_no],[Amount],[Sid],[AuditDate]) VALUES(@No0,@Amount0,@Sid0,@AuditDate0),(@No1,@Amount1,@Sid1,@AuditDate1)", sent[1].Key);
            Assert.Equal("UPDATE [Ac_Voucher] SET [Amount]=@Amount,[AuditDate]=@AuditDate WHERE [Id]=@Id", sent[2].Key);
            // AuditDate is null on the object, yet it is still sent as a parameter and prints as
            // empty.
            Assert.Equal("@Amount=12.5;@AuditDate=;@Id=5", Values(sent[2].Value));
            Assert.Equal("UPDATE [Ac_Voucher] SET [Amount]=@Amount1 WHERE ( [Sid] = @Sid0 )", sent[3].Key);
            Assert.Equal("DELETE FROM [Ac_Voucher] WHERE ( [voucher_no] = @No0 )", sent[4].Key);
            Assert.Equal("DELETE FROM [Ac_Voucher] WHERE ( [Id] IN (@Id0,@Id1) )", sent[5].Key);
            Assert.Equal("@Id0=5;@Id1=6", Values(sent[5].Value));
        }

        [Fact]
        public void Get_by_key_and_list_count_update_delete_by_predicate_objects()
        {
            var context = NewContext();
            var voucher = new Voucher { Id = 5, No = "JZ-1", Amount = 12.5m, Sid = 7 };
            // Get by key fetches TOP 1 and wraps the Id condition in double parentheses.
            var sent = Sent(context, () => context.Get<Voucher>(5));
            // GetList with an anonymous object makes one equality per property, joined by AND. The
            // column names are unbracketed, and the parameters are named property_index with no @.
            sent.AddRange(Sent(context, () => context.GetList<Voucher>(new { Sid = 7, No = "JZ-1" }).ToList()));
            // Group with Or joins a field predicate and a Between. The final true on Field negates
            // Gt, so the SQL compares Amount with <= against 100.
            sent.AddRange(Sent(context, () => context.Count<Voucher>(Predicates.Group(GroupOperator.Or,
                Predicates.Field<Voucher>(v => v.Amount, Operator.Gt, 100, true),
                Predicates.Between<Voucher>(v => v.AuditDate, new BetweenValues { Value1 = new DateTime(2024, 1, 1), Value2 = new DateTime(2024, 12, 31) })))));
            // A predicate value that is an array gives an IN list. Its parameters are listed
            // before the SET parameters, and SET covers every mapped column except Id.
            sent.AddRange(Sent(context, () => context.Update(voucher, pre: Predicates.Field<Voucher>(v => v.Sid, Operator.Eq, new[] { 7, 8 }))));
            // Property compares one column with another, so no parameter is made; with Like and
            // true it becomes NOT LIKE.
            sent.AddRange(Sent(context, () => context.Delete<Voucher>(Predicates.Property<Voucher, Voucher>(v => v.No, Operator.Like, v => v.No, true))));

            Assert.Equal("SELECT TOP 1 [Id],[voucher_no] AS [No],[Amount],[Sid],[AuditDate] FROM [Ac_Voucher] WHERE (( [Id] = @Id0 ))", sent[0].Key);
            Assert.Equal("@Id0=5", Values(sent[0].Value));
            Assert.Equal("SELECT [Id],[voucher_no] AS [No],[Amount],[Sid],[AuditDate] FROM [Ac_Voucher] WHERE ((Sid = @Sid_0) AND (voucher_no = @No_1))", sent[1].Key);
            Assert.Equal("Sid_0=7;No_1=JZ-1", Values(sent[1].Value));
            Assert.Equal("SELECT COUNT(1) FROM [Ac_Voucher] WHERE ((Amount <= @Amount_0) OR (AuditDate BETWEEN @AuditDate_1 AND @AuditDate_2))", sent[2].Key);
            Assert.Equal("UPDATE [Ac_Voucher] SET [voucher_no]=@No,[Amount]=@Amount,[Sid]=@Sid,[AuditDate]=@AuditDate WHERE (Sid IN (@Sid_0, @Sid_1))", sent[3].Key);
            Assert.Equal("Sid_0=7;Sid_1=8;@No=JZ-1;@Amount=12.5;@Sid=7;@AuditDate=", Values(sent[3].Value));
            Assert.Equal("DELETE FROM [Ac_Voucher] WHERE (voucher_no NOT LIKE voucher_no)", sent[4].Key);
        }

        [Fact]
        public void Raw_sql_goes_through_dapper_and_the_ado_layer_with_sql_parameters()
        {
            var context = NewContext();
            // This SqlParameters instance is shared by several calls below; @Total is an output
            // decimal with no value.
            var parameters = new SqlParameters();
            parameters.AddInt("@Sid", 7);
            parameters.AddOutParams("@Total", null, System.Data.DbType.Decimal);

            // These Dapper calls are only checked for throwing SqlException.
            Assert.Throws<SqlException>(() => context.Query<Voucher>("SELECT * FROM Ac_Voucher WHERE Sid=@Sid", parameters));
            Assert.Throws<SqlException>(() => context.Query<Voucher, VoucherLine, Voucher>("SELECT * FROM Ac_Voucher v JOIN Ac_Voucher_Line l ON l.VoucherId=v.Id",
                (v, l) => v, new { Sid = 7 }, splitOn: "VoucherId"));
            Assert.Throws<SqlException>(() => context.Execute("UPDATE Ac_Voucher SET Amount=0 WHERE Sid=@Sid", new { Sid = 7 }));
            // Get looks the value up by the name without @ and returns the 7 added above.
            Assert.Equal(7, parameters.Get<int>("Sid"));
            // The failed commands leave the context's connection closed.
            Assert.Equal(ConnectionState.Closed, context.State);

            // On this path the shared parameters go out without @ in their names, one Input and
            // one Output, while anonymous objects and dictionaries give @-prefixed names.
            var sent = Sent(context, () => context.ExecuteScalar<int>("SELECT COUNT(1) FROM Ac_Voucher WHERE Sid=@Sid", parameters));
            sent.AddRange(Sent(context, () => context.QueryDataTable("SELECT * FROM Ac_Voucher WHERE Sid=@Sid", new { Sid = 7 })));
            sent.AddRange(Sent(context, () => context.ExecuteFirstRowSQL("SELECT * FROM Ac_Voucher WHERE Id=@Id", new Dictionary<string, object> { { "Id", 5 } })));
            // The procedure name is sent as the command text, and a parameter exec_returnValue
            // with ReturnValue direction is added to the shared set.
            sent.AddRange(Sent(context, () => context.ExecuteReturnValueProcedure("usp_Close", parameters)));
            // Only the text before GO, with its newline, is sent because the first batch already
            // fails at the connection. The shared set still holds the exec_returnValue that the
            // procedure call added.
            sent.AddRange(Sent(context, () => context.ExecuteCommandWithGo("DELETE FROM Ac_Voucher WHERE Sid=@Sid\nGO\nDELETE FROM Ac_Voucher_Line", parameters)));

            Assert.Equal("SELECT COUNT(1) FROM Ac_Voucher WHERE Sid=@Sid", sent[0].Key);
            Assert.Equal("Input,Output", string.Join(",", sent[0].Value.Select(p => p.Direction)));
            Assert.Equal("Sid=7;Total=", Values(sent[0].Value));
            Assert.Equal("@Sid=7", Values(sent[1].Value));
            Assert.Equal("@Id=5", Values(sent[2].Value));
            Assert.Equal("usp_Close", sent[3].Key);
            Assert.Equal(ParameterDirection.ReturnValue, sent[3].Value.Single(p => p.ParameterName == "exec_returnValue").Direction);
            Assert.Equal("DELETE FROM Ac_Voucher WHERE Sid=@Sid\n", sent[4].Key);
            Assert.Equal("Sid=7;Total=;exec_returnValue=", Values(sent[4].Value));
        }
    }
}
