/*
 * Maps two entity interfaces onto the customer and invoice tables through attributes, then runs a
 * DbSession round trip and a check of the SQL hooks against a throwaway database. Writes go
 * through one session, where inserts and an update take effect on Commit. Reads go through a
 * second session built on its own DbHelper, so the customer, the copied name and both relations
 * come back from the database. Hooks records the check, after and filter calls for this test's
 * database only, and the providers are cleared in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Web;
using Galbenia.Web.Common;
using Galbenia.Web.ORM;
using Galbenia.Web.Script;
using Web.Tests.Data;
using Xunit;

namespace Web.Tests.Services
{
    [Table("customer")]
    public interface ICustomer : IEntity
    {
        [PrimaryKey("id")]
        int Id { get; set; }

        string Name { get; set; }

        /// <summary>
        /// Invoices is the reverse side of IInvoice.Customer, named by that property.
        /// </summary>
        [OneToMany("Customer")]
        IList<IInvoice> Invoices { get; }
    }

    [Table("invoice")]
    public interface IInvoice : IEntity
    {
        [PrimaryKey("id")]
        int Id { get; set; }

        decimal Total { get; set; }

        /// <summary>
        /// The customer is linked through the customer_id column of the invoice table.
        /// </summary>
        [OneToOne("customer_id")]
        ICustomer Customer { get; set; }

        /// <summary>
        /// Copies the name column of the customer found through customer_id; it has no setter.
        /// </summary>
        [OneToOneCopy("customer_id", typeof(ICustomer), "name")]
        string CustomerName { get; }
    }

    /// <summary>The unit-of-work ORM over DbHelper on MariaDB, and the SQL hooks DbHelper calls.</summary>
    /// <remarks>The hooks are static: the other DbHelper tests run in the same collection, one after another.</remarks>
    [Collection("ServiceSite")]
    public class OrmJobTests
    {
        private sealed class Hooks : ISqlExecute, ISqlLogFilter
        {
            internal readonly List<string> Calls = new List<string>();
            private readonly string database;

            internal Hooks(string database)
            {
                this.database = database;
            }

            public void Check(SqlExecuteItem item)
            {
                // Records only statements sent to this test's database, so calls from other
                // DbHelper users reaching the static hooks do not land in Calls.
                if (item.DbServer == database) Calls.Add("check " + item.Sql);
            }

            public void After(SqlExecuteItem item)
            {
                // Records the status, the exception type name (empty on success) and the
                // connection's database; an empty exception part gives the double space in "after
                // True  ".
                if (item.DbServer == database) Calls.Add("after " + item.Status + " " + (item.Exception == null ? "" : item.Exception.GetType().Name) + " " + item.Connection.Database);
            }

            public bool Filter(SqlLogFilterItem item)
            {
                if (item.DbServer == database) Calls.Add("filter " + item.Sql);
                return false;
            }
        }

        [Fact]
        public void DbSessionLoadsRelationsLazilyAndDbHelperCallsTheSqlHooks()
        {
            using (var database = new TestDatabase("create table customer (id int primary key, name varchar(20));"
                + "create table invoice (id int primary key, customer_id int, total decimal(10,2));"))
            {
                var session = new DbSession(new DbHelper(database.ConnectionString, true));
                ICustomer ann = session.Create<ICustomer>();
                ann.Id = 1;
                ann.Name = "ann";
                session.Insert(ann);
                foreach (int id in new[] { 1, 2 })
                {
                    IInvoice invoice = session.Create<IInvoice>();
                    invoice.Id = id;
                    invoice.Total = 10 * id;
                    invoice.Customer = ann;
                    session.Insert(invoice);
                }
                session.Commit();
                ann.Name = "Ann";
                session.Update(ann);
                session.Commit();

                // A second session with its own DbHelper reads back what the first session
                // committed.
                var reader = new DbSession(new DbHelper(database.ConnectionString, true));
                IInvoice second = reader.FindById<IInvoice>(2);
                Assert.Equal(new object[] { "Ann", "Ann", 20m }, new object[] { second.Customer.Name, second.CustomerName, second.Total });
                Assert.Equal(new[] { 10m, 20m }, second.Customer.Invoices.Select(i => i.Total).OrderBy(t => t));
                // Clearing the relation in memory reads back as null; no commit follows, so the
                // table is unchanged.
                second.Customer = null;
                Assert.Null(second.Customer);
                reader.AddParameter("min", 15);
                Assert.Equal(new[] { 2 }, reader.Select<IInvoice>("select * from invoice where total > @min").Select(i => i.Id));

                // Takes the name from the "Database=" part of the connection string; Substring(9)
                // skips the nine characters of that prefix.
                string name = database.ConnectionString.Split(';').Single(p => p.StartsWith("Database=")).Substring(9);
                var hooks = new Hooks(name);
                SqlLogManager.RegisterSqlExecute(hooks);
                SqlLogManager.RegisterLogFilter(hooks);
                try
                {
                    var db = new DbHelper(database.ConnectionString, true);
                    db.ExecuteSQL("select 1");
                    Assert.ThrowsAny<Exception>(() => db.ExecuteNonQuerySQL("delete from missing"));
                }
                finally
                {
                    // Setting both providers to null in finally unregisters the hooks even when an
                    // assertion fails.
                    SqlLogManager.SqlExecuteProvider = null;
                    SqlLogManager.FilterProvider = null;
                }
                // Only the failing delete reaches the log filter; the successful select gets a
                // check and an after call but no filter call.
                Assert.Equal(new[] { "check select 1", "after True  " + name, "check delete from missing", "filter delete from missing", "after False MySqlException " + name }, hooks.Calls);
            }
        }
    }
}
