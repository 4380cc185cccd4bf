/*
 * Pins the SQL the ORM builds: paging, predicate groups, lambda translation and key inference.
 * Each case either compares ToSqlString with an exact string or runs an operation through Sent and
 * checks the first command. Sent returns entries whose Key is the SQL text and whose Value holds
 * the parameters, which Values flattens. Because the expected strings are exact, a change to
 * spacing, bracketing or parameter naming in the generators fails these tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalviTec.ORM;
using JalviTec.ORM.DapperExtensions;
using Xunit;
using static Orm.Tests.OrmJobTests;

namespace Orm.Tests
{
    /// <summary>
    /// Has a primary key that is not an identity, so the key column is inserted with the row and
    /// then used to find it on update.
    /// </summary>
    [TableMapper("Ac_Rule_Key")]
    public class KeyOnly
    {
        [ColumnMapper(IsPrimaryKey = true)]
        public string Code { get; set; }
        public int ParentId { get; set; }
    }

    /// <summary>
    /// Has an identity column but no marked key, so the identity becomes the key and is left out of
    /// the INSERT.
    /// </summary>
    [TableMapper("Ac_Rule_Identity")]
    public class IdentityOnly
    {
        [ColumnMapper(IsIdentity = true)]
        public long Seq { get; set; }
        public string Name { get; set; }
    }

    /// <summary>The rules the jobs rest on: paging, predicate groups, lambda translation, key inference.</summary>
    public class OrmRuleTests
    {
        [Fact]
        public void Paging_takes_top_or_row_numbers_and_count_wraps_the_page()
        {
            var context = NewContext();
            // Take alone becomes TOP n. No ROW_NUMBER wrapper is used.
            Assert.Equal("SELECT TOP 5 [Id],[VoucherId],[AccountId],[Amount] FROM [Ac_Voucher_Line] ORDER BY [Amount] ASC",
                context.Queryable<VoucherLine>().OrderBy(l => l.Amount).Take(5).ToSqlString());
            // Skip alone has no ORDER BY to number by, so ROW_NUMBER orders by GETDATE() and keeps
            // rows with RowIndex > 10.
            Assert.Equal("SELECT * FROM (SELECT [Id],[VoucherId],[AccountId],[Amount],ROW_NUMBER() OVER(ORDER BY GETDATE()) AS RowIndex FROM [Ac_Voucher_Line])"
                + " [RowIndexTable] WHERE RowIndex > 10 ORDER BY RowIndex", context.Queryable<VoucherLine>().Skip(10).ToSqlString());

            var sent = Sent(context, () => context.Queryable<VoucherLine>().Where(l => l.VoucherId == 3).OrderBy(l => l.Id).Skip(10).Take(5).Count());
            // Skip(10).Take(5) gives RowIndex BETWEEN 11 AND 15 (10+1 to 10+5), numbered by the
            // query's own ORDER BY. Count then wraps the whole paged query in a COUNT(1) subquery,
            // so it counts the page rather than the table.
            Assert.Equal("SELECT COUNT(1) FROM (SELECT * FROM (SELECT [Id],[VoucherId],[AccountId],[Amount],ROW_NUMBER() OVER(ORDER BY [Id] ASC) AS RowIndex"
                + " FROM [Ac_Voucher_Line] WHERE ( [VoucherId] = @VoucherId0 )) [RowIndexTable] WHERE RowIndex BETWEEN 11 AND 15) [CountTable]", sent[0].Key);
        }

        [Fact]
        public void Predicate_groups_nest_negate_and_refuse_a_list_without_eq()
        {
            var context = NewContext();
            // The third argument true negates a field predicate. Eq null becomes IS NOT NULL, and
            // Ge 3 becomes Sid < @Sid_1.
            var group = Predicates.Group(GroupOperator.And,
                Predicates.Field<Voucher>(v => v.AuditDate, Operator.Eq, null, true),
                Predicates.Group(GroupOperator.Or, Predicates.Field<Voucher>(v => v.No, Operator.Like, "JZ%"), Predicates.Field<Voucher>(v => v.Sid, Operator.Ge, 3, true)),
                Predicates.Group(GroupOperator.Or));
            var sent = Sent(context, () => context.GetList<Voucher>(group).ToList());
            // The empty Or group renders as (1=1). Parameter suffixes run across the whole tree
            // (No_0, then Sid_1), and No maps to the column voucher_no.
            Assert.EndsWith(" WHERE ((AuditDate IS NOT NULL) AND ((voucher_no LIKE @No_0) OR (Sid < @Sid_1)) AND (1=1))", sent[0].Key);
            Assert.Equal("No_0=JZ%;Sid_1=3", Values(sent[0].Value));
            // An array value with an operator other than Eq throws ArgumentException.
            Assert.Throws<ArgumentException>(() => context.Count<Voucher>(Predicates.Field<Voucher>(v => v.Sid, Operator.Gt, new[] { 1, 2 })));
        }

        [Fact]
        public void Lambda_values_become_parameters_and_nulls_flags_lists_and_join_forms_follow_sql()
        {
            var context = NewContext();
            string no = null;
            var ids = new List<int> { 1, 2 };
            var none = new int[0];
            // The captured no is null, so that comparison becomes IS NULL. The empty none turns
            // Contains into the false test 1 = 2, which is then negated.
            var sent = Sent(context, () => context.Queryable<Voucher>().Where(v => v.No == no || v.No == "x'y").Where(v => ids.Contains(v.Id) && !none.Contains(v.Sid)).Count());
            // One parameter counter runs across both Where calls (No0, Id1, Id2), and each list
            // element gets its own parameter.
            Assert.Equal("SELECT COUNT(1) FROM [Ac_Voucher] WHERE (( [voucher_no] IS NULL ) OR ( [voucher_no] = @No0 )) AND (( [Id] IN (@Id1,@Id2) ) AND NOT ( 1 = 2 ))", sent[0].Key);
            Assert.Equal("@No0=x'y;@Id1=1;@Id2=2", Values(sent[0].Value));

            var eleven = Enumerable.Range(0, 11).ToList();
            // Here the list values and the string constant are inlined, with the quote doubled in
            // N'x''y'. A bare bool property becomes = 1.
            Assert.Equal("SELECT [Id],[Code],[CurrencyId],[IsEnabled] FROM [Ac_Account] WHERE ((( [Id] IN (0,1,2,3,4,5,6,7,8,9,10) ) AND ( [IsEnabled] = 1 )) AND ( [Code] <> N'x''y' ))",
                context.Queryable<Account>().Where(a => eleven.Contains(a.Id) && a.IsEnabled && a.Code != "x'y").ToSqlString());
            // The two-type form writes a comma join, with table aliases taken from the lambda
            // parameter names; !a.IsEnabled becomes = 0.
            Assert.Equal("SELECT [a].[Id],[a].[Code],[a].[CurrencyId],[a].[IsEnabled] FROM [Ac_Account] [a] ,[Ac_Currency] [c] WHERE (( [a].[CurrencyId] = [c].[Id] ) AND ( [a].[IsEnabled] = 0 ))",
                context.Queryable<Account, Currency>((a, c) => a.CurrencyId == c.Id && !a.IsEnabled).ToSqlString());
        }

        [Fact]
        public void A_key_marked_alone_is_inserted_and_a_lone_identity_becomes_the_key()
        {
            var context = NewContext();
            var sent = Sent(context, () => context.Insertable(new KeyOnly { Code = "A", ParentId = 1 }).ExecuteCommand());
            sent.AddRange(Sent(context, () => context.Updateable(new KeyOnly { Code = "A", ParentId = 2 }).Execute()));
            sent.AddRange(Sent(context, () => context.Insertable(new IdentityOnly { Seq = 9, Name = "n" }).ExecuteCommand()));
            sent.AddRange(Sent(context, () => context.Delete(new IdentityOnly { Seq = 9 })));
            // The non-identity key Code is inserted with the other columns.
            Assert.Equal("INSERT INTO [Ac_Rule_Key] ([Code],[ParentId]) VALUES(@Code,@ParentId)", sent[0].Key);
            // Update sets only the non-key columns and matches the row on the key.
            Assert.Equal("UPDATE [Ac_Rule_Key] SET [ParentId]=@ParentId WHERE [Code]=@Code", sent[1].Key);
            // Seq is left out of the INSERT even though it was set to 9.
            Assert.Equal("INSERT INTO [Ac_Rule_Identity] ([Name]) VALUES(@Name)", sent[2].Key);
            // Delete by entity matches on the inferred key as a one-item IN list.
            Assert.Equal("DELETE FROM [Ac_Rule_Identity] WHERE ( [Seq] IN (@Seq0) )", sent[3].Key);
        }
    }
}
