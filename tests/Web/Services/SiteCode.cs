/*
 * Supplies the server-side pieces the test site runs on: web services whose methods echo input or
 * report session state, pager sources built from a fixed in-memory table, a SQL query or a
 * session-held list, and pages that place those sources in the page Context during Initialize. It
 * also holds a schedule store, a print handler and the plug-in module that wires these into the
 * site. NotesPage's row handlers edit the same session list that NotesSource was constructed with,
 * so a later query sees each change. SiteModule.Install registers the "user" session variable as
 * the login variable, and EchoService.Login sets that same variable, which lets [NeedLogin]
 * methods pass.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using Castle.MicroKernel.Registration;
using Galbenia.CalbeLix.Extensioins.PlugIn;
using Galbenia.Configuration;
using Galbenia.Dependency;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.CalmebexCloundPrint;
using Galbenia.Web.Common;
using Galbenia.Web.DataSources;
using Galbenia.Web.Exceptions;
using Galbenia.Web.Script;
using Galbenia.Web.Script.Content;
using Galbenia.Web.Script.UI;

namespace Web.Tests.Services
{
    // The server side of ServiceSite: what an application built on Galbenia.Web hands in. The site's pages
    // assembly "SvcPages" derives its controllers, services and plug-in module from these classes.

    [NeedLogin]
    public class EchoService : WebService
    {
        [WebMethod(NeedLogin = false)]
        public object Echo(string text, int[] numbers)
        {
            return new object[] { text, numbers.Sum(), Session.IsReadOnly };
        }

        /// <summary>
        /// Differs from Echo only by ReadOnlySession = true, so the value it reports shows which
        /// session mode the attribute produced.
        /// </summary>
        [WebMethod(NeedLogin = false, ReadOnlySession = true)]
        public bool SessionIsReadOnly()
        {
            return Session.IsReadOnly;
        }

        [WebMethod(NeedLogin = false)]
        public void Login(string user)
        {
            // Stores the login variable under the key that SiteModule registers. Until this runs
            // in the same session, Whoami (which keeps the class's [NeedLogin]) is refused.
            Session["user"] = user;
        }

        [WebMethod]
        public string Whoami()
        {
            return (string)Session["user"];
        }

        [WebMethod(NeedLogin = false)]
        public string Upload(IDictionary<string, object> form)
        {
            // For a multipart call, the form holds the fields from the escaped _dataField JSON
            // together with each uploaded file under its field name. The cast throws if "file" is
            // not a posted file.
            var file = (HttpPostedFile)form["file"];
            // Joins title, file name and file text with "|". A title, a.txt and "hi there" give
            // "title|a.txt|hi there".
            return form["title"] + "|" + file.FileName + "|" + new StreamReader(file.InputStream).ReadToEnd();
        }

        [WebMethod(NeedLogin = false)]
        public void Fail(bool toUser)
        {
            // The Exception cast gives both branches one type. The tests show a MessageException
            // returned with status 200, while the InvalidOperationException returns 500 with its
            // type and stack trace.
            throw toUser ? new MessageException("select a row first") : (Exception)new InvalidOperationException("broken");
        }
    }

    public class PlainService : WebServiceWithoutSession
    {
        [WebMethod(NeedLogin = false)]
        public bool HasSession()
        {
            // Under WebServiceWithoutSession the context carries no session, so this returns
            // false.
            return HttpContext.Session != null;
        }
    }

    /// <summary>An in-memory pager source: five goods, filtered and sorted through a DataView.</summary>
    [Serializable]
    public class Goods : CustomDbPagerDataSource, IPagerDataState
    {
        /// <summary>
        /// Multiplies every price as rows are built. SetState changes it.
        /// </summary>
        private decimal factor = 1;
        /// <summary>
        /// Null keeps every category. SetQueryParams sets it from "kind".
        /// </summary>
        private string category;

        private DataTable Table()
        {
            // The table is rebuilt on each call, so count, list and summary always reflect the
            // current category, factor, sort and filter.
            var table = new DataTable();
            table.Columns.Add("name", typeof(string));
            table.Columns.Add("kind", typeof(string));
            table.Columns.Add("price", typeof(decimal));
            foreach (var row in new[] { "apple|fruit|3", "pear|fruit|5", "plum|fruit|2", "leek|veg|4", "pea|veg|1" }.Select(r => r.Split('|')))
            {
                if (category == null || category == row[1])
                {
                    // With factor 2, "pear|fruit|5" becomes a price of 10. Rows of other
                    // categories are skipped before the view is applied.
                    table.Rows.Add(row[0], row[1], decimal.Parse(row[2]) * factor);
                }
            }
            // Sort comes from the pager's Orders and the row filter from the base class. Both act
            // on DefaultView, not on the rows themselves.
            table.DefaultView.Sort = Orders.GetDataViewSort();
            table.DefaultView.RowFilter = GetDataViewFilter(table);
            return table;
        }

        public override int GetItemCount()
        {
            // Counts the rows visible through the filtered view, not every row added.
            return Table().DefaultView.Count;
        }

        public override object GetItemList(int first, int count)
        {
            DataTable table = Table();
            if (IsPartialRefresh)
            {
                // On a partial refresh, this filter replaces the base filter and narrows the view
                // to the one row named in RefreshItems.
                table.DefaultView.RowFilter = "name = '" + RefreshItems.GetValue<string>("name") + "'";
            }
            // A negative count means "all rows": the table's full row count is passed instead.
            return DbHelper.DataTableToItemList(table, first, count < 0 ? table.Rows.Count : count);
        }

        public override void SetQueryParams(IHashObject queryParams)
        {
            // The base call comes first so the base class still handles the shared parameters. A
            // missing "kind" yields null, which keeps every category.
            base.SetQueryParams(queryParams);
            category = queryParams.GetValue<string>("kind", null);
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Sums only the rows visible through the view. With kind=fruit and factor 1, this
            // gives 3+5+2=10.
            items.Add("price", Table().DefaultView.Cast<DataRowView>().Sum(r => (decimal)r["price"]), SummaryKind.Sum);
        }

        public void SetState(object state)
        {
            // Any value Convert.ToDecimal accepts becomes the new price multiplier.
            factor = Convert.ToDecimal(state);
        }
    }

    /// <summary>Orders read from MariaDB through DbHelper; the connection string comes with the page.</summary>
    [Serializable]
    public class OrdersSource : DbPagerDataSource
    {
        /// <summary>
        /// OrdersPage passes this in from its "cs" query string.
        /// </summary>
        private readonly string connectionString;

        public OrdersSource(string connectionString)
        {
            this.connectionString = connectionString;
        }

        protected override DataTable DoQuery()
        {
            DbHelper db = CreateDbHelper(connectionString);
            // With no "min" query parameter, @min is 0.
            db.AddParameter("min", queryParams.GetValue("min", 0));
            return db.ExecuteSQL("select id, customer, amount from orders where amount >= @min order by id");
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // No values are supplied here, whereas Goods passes its own computed sum.
            items.Add("amount", null, SummaryKind.Sum);
            items.Add("id", null, SummaryKind.Count);
        }
    }

    /// <summary>Rows of the list-view page kept in session, served as a pager source.</summary>
    [Serializable]
    public class NotesSource : DbPagerDataSource
    {
        [NonSerialized]
        private readonly List<HashObject> rows;

        public NotesSource(List<HashObject> rows)
        {
            this.rows = rows;
        }

        protected override DataTable DoQuery()
        {
            var table = new DataTable();
            table.Columns.Add("id", typeof(int));
            table.Columns.Add("text", typeof(string));
            // Orders ids numerically, so 10 follows 9 rather than 1.
            foreach (HashObject row in rows.OrderBy(r => Convert.ToInt32(r["id"])))
            {
                table.Rows.Add(row["id"], row["text"]);
            }
            return table;
        }
    }

    public class GoodsPage : Page
    {
        public override void Initialize()
        {
            base.Initialize();
            // The Context key matches the name Goods is registered under in SiteModule.
            Context["goods"] = new Goods();
            Session["kReportFormulaSummary"] = new Dictionary<string, double> { { "price", 99 }, { "tax", 2 } };
        }
    }

    public class OrdersPage : Page
    {
        public override void Initialize()
        {
            base.Initialize();
            // The connection string travels with the request as the "cs" query parameter.
            Context["orders"] = new OrdersSource(Request.QueryString["cs"]);
        }
    }

    /// <summary>The list-view page: each row operation sent through ContentService reaches a handler here.</summary>
    public class NotesPage : Page
    {
        private List<HashObject> Rows
        {
            get
            {
                // On the first access in a session, seeds notes 1 to 3. Every later access returns
                // that same list, so edits last for the session.
                var rows = (List<HashObject>)Session["notes"];
                if (rows == null)
                {
                    Session["notes"] = rows = Enumerable.Range(1, 3).Select(i => new HashObject { { "id", i }, { "text", "note " + i } }).ToList();
                }
                return rows;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            Context["notes"] = new NotesSource(Rows);
        }

        public void AddNote(object sender, ListViewRowEventArgs e)
        {
            // The new id is one more than the largest id. After the seed notes, it is 4.
            Rows.Add(new HashObject { { "id", Rows.Max(r => Convert.ToInt32(r["id"])) + 1 }, { "text", e.RowData["text"] } });
        }

        public void ModifyNote(object sender, ListViewRowEventArgs e)
        {
            // Ids are compared as strings because the row data and the stored ids may hold
            // different types. Single throws unless exactly one row matches.
            Rows.Single(r => r["id"].ToString() == e.RowData["id"].ToString())["text"] = e.RowData["text"];
        }

        public void DeleteNote(object sender, ListViewRowEventArgs e)
        {
            // A key matching no row leaves the list unchanged.
            Rows.RemoveAll(r => r["id"].ToString() == e.KeyValue.ToString());
        }

        public void NoteCommand(object sender, ListViewRowEventArgs e)
        {
            HashObject row = Rows.Single(r => r["id"].ToString() == e.KeyValue.ToString());
            // The command is prefixed to the stored text: command "x" on "note 1" gives "x note
            // 1".
            row["text"] = e.Command + " " + row["text"];
            // Copies the new text into the event's row data as well.
            e.RowData["text"] = row["text"];
        }
    }

    /// <summary>A calendar whose schedules live in the data source kept in session by the Scheduler.</summary>
    [Serializable]
    public class Calendar : ISchedulerDatasource
    {
        /// <summary>
        /// Starts with one schedule. Ids are compared with Equals, so they must match in both type
        /// and value.
        /// </summary>
        private readonly List<IDictionary<string, object>> schedules = new List<IDictionary<string, object>>
        {
            new Dictionary<string, object> { { "id", "1" }, { "title", "kick-off" }, { "scheduletime", new DateTime(2024, 3, 4, 9, 0, 0) } }
        };

        public object GetScheduleList(DateTime beginDateTime, DateTime endDateTime)
        {
            // The range is half-open: a schedule exactly at endDateTime is excluded.
            return schedules.Where(s => (DateTime)s["scheduletime"] >= beginDateTime && (DateTime)s["scheduletime"] < endDateTime).ToList();
        }

        public bool AddSchedule(IDictionary<string, object> schedule)
        {
            // A duplicate id is refused and nothing is added.
            if (schedules.Any(s => s["id"].Equals(schedule["id"])))
            {
                return false;
            }
            // Copies the entries, so the caller's dictionary is not stored itself.
            schedules.Add(new Dictionary<string, object>(schedule));
            return true;
        }

        public bool UpdateSchedule(IDictionary<string, object> schedule)
        {
            // Delete then add. Because of the short-circuit, an id not already stored makes this
            // return false without adding anything.
            return DeleteSchedule(schedule) && AddSchedule(schedule);
        }

        public bool DeleteSchedule(IDictionary<string, object> schedule)
        {
            // Removes every schedule with the id and reports whether at least one was removed.
            return schedules.RemoveAll(s => s["id"].Equals(schedule["id"])) > 0;
        }
    }

    public class CalendarPage : Page
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["calendar"] = new Calendar();
        }
    }

    /// <summary>A page whose controller answers web methods itself.</summary>
    public class RpcPage : Page
    {
        [WebMethod]
        public string Greet(string name)
        {
            // The suffix shows whether the page's web method ran with a session. The test calls it
            // with the page's cookies and expects " in session".
            return "hello " + name + (Session == null ? "" : " in session");
        }
    }

    /// <summary>The print settings of the application: the cloud print server and keys come from appSettings.</summary>
    public class PrinterHandler : IPrinterWebHandler
    {
        public PrintInfo GetPrintInfo(string reportName)
        {
            // Only the report name is filled in.
            return new PrintInfo { ReportName = reportName };
        }

        public void Printing(PrintInfo info)
        {
        }

        public ResultMessageData PrintConfig(IHashObject items)
        {
            var result = new ResultMessageData();
            result.Success();
            // Echoes the received switch value: enable=1 gives "saved EnabledCloundPrint=1".
            result.Message = "saved EnabledCloundPrint=" + items["EnabledCloundPrint"];
            return result;
        }

        public IHashObject LoadPrintConfig()
        {
            return new HashObject();
        }

        public CalmebexCloundPrintConfig CalmebexCloundConfig()
        {
            // Only the server address comes from appSettings. The other fields are fixed values.
            return new CalmebexCloundPrintConfig
            {
                PrintServer = AppSettings.GetString("PrintServer"),
                PrintCompanyName = "ACME",
                Operator = "ann",
                AppPublicKey = "app-1",
                AppSecretKey = "secret-1"
            };
        }
    }

    /// <summary>Installed by web/'s Global.asax as the site's plug-in: registers what the application hands in.</summary>
    public abstract class SiteModule : PlugInModule
    {
        protected override void Initialize(IPlugInModuleConfiguration configuration)
        {
        }

        protected override Type Menu()
        {
            return null;
        }

        public override void Install(IPlugInModuleConfiguration configuration)
        {
            // The base install runs before the site's own registrations.
            base.Install(configuration);
            // "user" is the session variable EchoService.Login sets. [NeedLogin] methods are
            // refused until it is present.
            Page.RegisterLoginPage("~/Svc/Login.gspx", "user");
            IIocManager ioc = IocManager.Instance;
            // Transient, so each resolve of "goods" gives a fresh Goods with its default factor
            // and no category.
            ioc.Register<IPagerDataSource>("goods", typeof(Goods), DependencyLifeStyle.Transient);
            // Leaves any IPrinterWebHandler already registered in place.
            ioc.RegisterIfNot<IPrinterWebHandler, PrinterHandler>();
            // Registers one fixed instance, so every resolve returns that same store.
            ioc.IocContainer.Register(Component.For<IGridConfigStoreProvider>().Instance(GridConfig.CreateDefaultStore("user")));
        }
    }
}
