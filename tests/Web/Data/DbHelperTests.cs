/*
 * Exercises the data helpers against a throwaway database built from Schema. The cases cover
 * entity insert, update and select through DbEntity; transactional commit and rollback in
 * DbSession; literal LIKE parameters; and a read-only helper. The last case turns a DataTable's
 * filtered, sorted default view into item lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Entity;
using Galbenia.Web.ORM;
using Galbenia.Web.Script;
using Xunit;

namespace Web.Tests.Data
{
    /// <summary>
    /// Maps to table item; properties match the columns by name.
    /// </summary>
    [EntityClass(TableName = "item")]
    public class Item
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal Amount { get; set; }
    }

    /// <summary>
    /// Sessions build instances through Create, and id is the key that FindById and Delete use.
    /// </summary>
    [Table("account")]
    public interface IAccount : IEntity
    {
        [PrimaryKey("id")]
        int Id { get; set; }
        string Name { get; set; }
    }

    [Collection("ServiceSite")]
    public class DbHelperTests
    {
        private const string Schema = "create table item (id int primary key, name varchar(40), amount decimal(10,2));"
            + "create table account (id int primary key, name varchar(40));";

        [Fact]
        public void DbEntityInsertsUpdatesAndSelectsThroughDbHelper()
        {
            using (var database = new TestDatabase(Schema))
            {
                var entities = new DbEntity(new DbHelper(database.ConnectionString, true));
                // The quote and semicolon must be stored as plain text; the select below reads
                // them back unchanged.
                entities.Insert(new Item { Id = 1, Name = "O'Brien; drop table item", Amount = 2.5m });
                entities.BatchInsert(new List<Item> { new Item { Id = 2, Name = "b" }, new Item { Id = 3, Name = "c" } });
                // The second argument names the key column; the row with id 2 gets the new Name
                // and Amount.
                entities.Update(new Item { Id = 2, Name = "renamed", Amount = 7 }, "id");

                // The @max of 3 keeps ids 1 and 2.
                IList<Item> items = entities.Select<Item>("select * from item where id<@max order by id", new Dictionary<string, object> { { "max", 3 } });
                Assert.Equal(new[] { "O'Brien; drop table item", "renamed" }, items.Select(i => i.Name));
                Assert.Equal(new[] { 2.5m, 7m }, items.Select(i => i.Amount));
                Assert.Equal("c", entities.SelectFirst<Item>("select * from item where id=3").Name);
            }
        }

        [Fact]
        public void DbSessionCommitsInOneTransaction()
        {
            using (var database = new TestDatabase(Schema))
            {
                var session = new DbSession(new DbHelper(database.ConnectionString, true));
                IAccount first = session.Create<IAccount>();
                first.Id = 1;
                first.Name = "first";
                session.Insert(first);
                session.Commit();

                IAccount second = session.Create<IAccount>();
                second.Id = 2;
                second.Name = "second";
                IAccount clash = session.Create<IAccount>();
                clash.Id = 1;
                session.Insert(second);
                session.Insert(clash);
                // The duplicate id 1 fails inside the commit, and the whole pending batch is
                // dropped.
                Assert.ThrowsAny<Exception>(() => session.Commit());

                // Id 2 was queued in the failed commit, so it is absent.
                Assert.Null(session.FindById<IAccount>(2));
                Assert.Equal("first", session.FindById<IAccount>(1).Name);
                session.Delete<IAccount>(1);
                session.Commit();
                Assert.Empty(session.Select<IAccount>("select id, name from account"));
            }
        }

        [Fact]
        public void LikeParametersMatchWildcardsLiterally()
        {
            using (var database = new TestDatabase(Schema))
            {
                var db = new DbHelper(database.ConnectionString, true);
                db.ExecuteNonQuerySQL("insert into item (id, name) values (1, '50% off'), (2, '50 pieces'), (3, 'a_b'), (4, 'axb')");
                // The value matches as a substring with % and _ taken literally: 50% matches '50%
                // off' but not '50 pieces'.
                db.AddLikeParameter("name", "50%");
                Assert.Equal(new object[] { 1 }, db.Select("select id from item where name like @name").Select(r => r["id"]));
                // Matches 'a_b' only, not 'axb'.
                db.AddLikeParameter("name", "_");
                Assert.Equal(new object[] { 3 }, db.Select("select id from item where name like @name").Select(r => r["id"]));
            }
        }

        [Fact]
        public void SelectingHelperRefusesWritesAndTransactions()
        {
            using (var database = new TestDatabase(Schema))
            {
                // IsSelecting makes the helper refuse writes and transactions with
                // InvalidOperationException.
                var db = new DbHelper(database.ConnectionString, false) { IsSelecting = true };
                Assert.Throws<InvalidOperationException>(() => db.ExecuteNonQuerySQL("delete from item"));
                Assert.Throws<InvalidOperationException>(() => db.BeginTransaction());
                DataTable table = db.ExecuteSQL("select id as ID, name as Name from item");
                // Column names keep the alias casing given in the SQL.
                Assert.Equal(new[] { "ID", "Name" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            }
        }

        [Fact]
        public void ItemListsFollowTheDefaultView()
        {
            var table = new DataTable();
            table.Columns.Add("name", typeof(string));
            table.Columns.Add("amount", typeof(decimal));
            table.Columns.Add("day", typeof(DateTime));
            foreach (var name in new[] { "d", "a", "c", "b" })
                table.Rows.Add(name, name == "c" ? (object)DBNull.Value : 1m, new DateTime(2024, 1, 2));
            // The view drops d and sorts the rest to c, b, a. Every call below reads this view,
            // not the raw row order.
            table.DefaultView.RowFilter = "name <> 'd'";
            table.DefaultView.Sort = "name desc";

            // The arguments act as start row and count: skip 1 of c, b, a and take up to 5, which
            // leaves b and a.
            var page = DbHelper.DataTableToItemList(table, 1, 5);
            Assert.Equal(new[] { "name", "amount", "day" }, page.fields);
            Assert.Equal(new[] { (int)DataType.String, (int)DataType.Number, (int)DataType.DateTime }, page.fieldTypes);
            Assert.Equal(new[] { "b", "a" }, page.rows.Select(r => ((object[])r)[0]));
            // The DBNull amount serializes as null.
            Assert.Equal("[[\"c\",null,", JavaScriptSerializer.SerializeInternal(DbHelper.DataTableToItemList(table, 0, 1).rows).Substring(0, 11));

            var all = table.DataTableToItemList();
            Assert.Equal(new[] { "name", "amount", "day" }, all.fields);
            Assert.Equal(3, all.rows.Length);
            // Object lists also follow the view's filter and sort.
            Assert.Equal(new object[] { "c", "b", "a" }, DbHelper.DataTableToObjectList(table).Select(r => r["name"]));
        }
    }
}
