/*
 * Exercises the DataService grid and configuration web methods over HTTP against the shared test
 * site. Paging is tested two ways: a named in-memory provider reached without any session, and
 * pagers left in the session by rendering a page, whose later calls must carry the same cookie
 * container and the client id RenderPage returns. One test backs the pager with a throwaway
 * database table to show that its query result is cached in the session until
 * RemovePagerDataSession is called. Another logs a user in and checks the folder layout of the
 * saved UI configuration files, and the last saves a panel configuration and sees it rendered back
 * into the panel page. Rows and Summary flatten JSON answers into compact strings for exact
 * comparison.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Galbenia.Web.Script;
using Newtonsoft.Json.Linq;
using Web.Tests.Data;
using Xunit;

namespace Web.Tests.Services
{
    /// <summary>Galbenia.Web.Script.DataService over HTTP through host/: grid data, summaries, per-user UI configuration.</summary>
    [Collection("ServiceSite")]
    public class DataServiceJobTests
    {
        private const string Data = ServiceSite.DataService;
        private readonly ServiceSite site;

        public DataServiceJobTests(ServiceSite site)
        {
            this.site = site;
        }

        /// <summary>
        /// Formats a data answer as itemCount, a colon, then the rows array without whitespace;
        /// itemCount is the total before paging, so "3:" followed by two rows means count=2 cut a
        /// three-row result.
        /// </summary>
        private static string Rows(JToken data)
        {
            return data["itemCount"] + ":" + data["itemList"]["rows"].ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>An in-memory source by name (GetPagerData2), then the grid's pager kept in the session.</summary>
        [Fact]
        public void GridPagesAreServedByNameAndFromTheSession()
        {
            // The provider is found by the name "goods"; three rows pass the query and the Like
            // filter, and first=0, count=2 return the first two by descending price.
            JToken byName = site.Call(Data + "GetPagerData2", new
            {
                pagerArgs = new { UID = "u1", PagerID = "p1", ProviderName = "goods" },
                queryParams = new { kind = "fruit" },
                orders = new[] { new { dataField = "price", ascending = false } },
                filter = new { items = new[] { new { dataField = "name", value = "p", type = DataFilterType.Like } } },
                first = 0,
                count = 2
            });
            Assert.Equal("3:[[\"pear\",\"fruit\",5.0],[\"apple\",\"fruit\",3.0]]", Rows(byName));
            Assert.Equal("[\"name\",\"kind\",\"price\"]", byName["itemList"]["fields"].ToString(Newtonsoft.Json.Formatting.None));

            var cookies = new CookieContainer();
            // Rendering the page puts its pager into the session of these cookies, so every later
            // pager call passes the same container.
            string pagerId = site.RenderPage("/Svc/Goods.gspx", "g_pager1", cookies);
            // An empty filter beside a multi-filter (price > 2 AND kind = 'veg').
            var mulfilter = new
            {
                groups = new[]
                {
                    new { Type = 0, items = new[] { new { dataField = "price", value = "2", dataType = "number", operatorType = 2, andor = 0 } } },
                    new { Type = 1, items = new[] { new { dataField = "kind", value = "veg", dataType = "text", operatorType = 2, andor = 0 } } }
                }
            };
            // The empty single filter leaves the multi-filter to decide, and it lets one row
            // through, so the total is 1.
            JToken page = site.Call(Data + "GetPagerData", new { pagerId, queryParams = (object)null, orders = new[] { new { dataField = "name", ascending = true } },
                filter = new { items = new object[0] }, mulfilter, first = 0, count = 10 }, cookies);
            Assert.Equal("1:[[\"leek\",\"veg\",4.0]]", Rows(page));

            // The report-formula summary the page left in the session is merged once, over the source's own.
            Assert.Equal("{\"price\":99.0,\"tax\":2.0}", Summary(site.Call(Data + "GetPagerSummary", new { pagerId, KeyId = "k" }, cookies)));
            // The repeated call no longer carries the tax entry or the 99 price: the stored
            // summary was merged only on the first call, and now the source's own price total
            // remains.
            Assert.Equal("{\"price\":4.0}", Summary(site.Call(Data + "GetPagerSummary", new { pagerId, KeyId = "k" }, cookies)));
            // With items naming a single key value, the answer holds only the matching pear row.
            Assert.Equal("[[\"pear\",\"fruit\",5.0]]", site.Call(Data + "GetPartialPagerData", new { pagerId, items = new { name = "pear" }, first = 0, count = -1 }, cookies)["itemList"]["rows"].ToString(Newtonsoft.Json.Formatting.None));

            // A state with new query params keeps the multi-filter; a filter sent with the state is applied.
            Assert.Equal("2:[[\"leek\",\"veg\",40.0],[\"pea\",\"veg\",10.0]]", Rows(site.Call(Data + "SetQueryState",
                new { pagerId, state = 10, queryParams = new { kind = "veg" }, getData = true, first = 0, count = 5, filter = (object)null, mulFilter = (object)null }, cookies)));
            // No query params are sent, yet the rows are still the veg ones from the previous
            // state; the Like filter "ea" then keeps pea and drops leek.
            Assert.Equal("1:[[\"pea\",\"veg\",10.0]]", Rows(site.Call(Data + "SetQueryState",
                new { pagerId, state = 10, queryParams = (object)null, getData = true, first = 0, count = 5, filter = new { items = new[] { new { dataField = "name", value = "ea", type = DataFilterType.Like } } }, mulFilter = (object)null }, cookies)));

            // The answer is 1 for the single pager id sent.
            Assert.Equal(1, (int)site.Call(Data + "RemoveSessionData", new { controlIds = new[] { pagerId } }, cookies));
            // Uses Post instead of Call because the expected answer is an error, which Call would
            // fail on; with X-ClientType set to SLJson the body is read as JSON and its Message is
            // checked.
            JObject gone = JObject.Parse(site.Post(Data + "GetPagerData", new { pagerId, queryParams = (object)null, orders = (object)null, filter = (object)null, mulfilter = (object)null, first = 0, count = 10 }, cookies, r => r.Headers["X-ClientType"] = "SLJson").Body);
            Assert.Equal("获取PagerInfo时数据已过期。请刷新该页或重新登录！", (string)gone["Message"]);
        }

        /// <summary>
        /// Replaces each summary field's object with its "value" property, keeping field names and
        /// order, so the summary can be compared as one compact string.
        /// </summary>
        private static string Summary(JToken summary)
        {
            return new JObject(((JObject)summary).Properties().Select(p => new JProperty(p.Name, p.Value["value"]))).ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>A DbPagerDataSource whose query runs through DbHelper on MariaDB, cached until RemovePagerDataSession.</summary>
        [Fact]
        public void GridPagesComeFromMariaDbThroughDbHelper()
        {
            using (var database = new TestDatabase("create table orders (id int primary key, customer varchar(20), amount decimal(10,2));"))
            {
                var db = new DbHelper(database.ConnectionString, true);
                db.ExecuteNonQuerySQL("insert into orders values (1, 'ann', 10), (2, 'bob', 25.5), (3, 'ann', 7), (4, 'cy', 40), (5, 'anna', 12)");
                var cookies = new CookieContainer();
                // The connection string travels in the query string so the Orders page can build
                // its pager source on this test database.
                string pagerId = site.RenderPage("/Svc/Orders.gspx?cs=" + Uri.EscapeDataString(database.ConnectionString), "g_pager1", cookies);
                var query = new
                {
                    pagerId,
                    queryParams = new { min = 10 },
                    orders = new[] { new { dataField = "amount", ascending = false } },
                    filter = new { items = new[] { new { dataField = "customer", value = "an", type = DataFilterType.Like } } },
                    mulfilter = (object)null,
                    first = 0,
                    count = 1
                };
                // min=10 drops ann's 7, and the Like "an" keeps ann 10 and anna 12, so the total
                // is 2; descending amount with count 1 returns anna.
                Assert.Equal("2:[[5,\"anna\",12.0]]", Rows(site.Call(Data + "GetPagerData", query, cookies)));
                // The amount of 22 is 10 + 12, the two rows left by the query and filter.
                Assert.Equal("{\"amount\":22.0,\"id\":2}", Summary(site.Call(Data + "GetPagerSummary", new { pagerId, KeyId = "none" }, cookies)));
                JToken preload = site.Call(Data + "GetPagerPreloadItems", new { pagerId, fields = "id,amount" }, cookies);
                // The preload ignores the Like filter: it lists all four orders of 10 or more in
                // id order, numbered from 0 in __rowIndex.
                Assert.Equal(new[] { "0:1:10", "1:2:25.5", "2:4:40", "3:5:12" }, preload.Select(i => i["__rowIndex"] + ":" + i["id"] + ":" + i["amount"]));

                // The query result stays cached in the session until the client asks for fresh data.
                db.ExecuteNonQuerySQL("insert into orders values (6, 'andy', 50)");
                // A null queryParams keeps the min of 10 given earlier; after the reload ann's 7
                // is still left out.
                var again = new { pagerId, queryParams = (object)null, query.orders, query.filter, query.mulfilter, first = 0, count = 10 };
                // Still 2, because the cached result is reused and the new andy row is not seen.
                Assert.Equal("2", (string)site.Call(Data + "GetPagerData", again, cookies)["itemCount"]);
                site.Call(Data + "RemovePagerDataSession", new { pagerId }, cookies);
                Assert.Equal("3:[[6,\"andy\",50.0],[5,\"anna\",12.0],[1,\"ann\",10.0]]", Rows(site.Call(Data + "GetPagerData", again, cookies)));
                // An empty order list clears the sort.
                var unsorted = new { pagerId, queryParams = (object)null, orders = new object[0], query.filter, query.mulfilter, first = 0, count = 10 };
                // The same three rows are counted; only their order is affected.
                Assert.Equal("3", (string)site.Call(Data + "GetPagerData", unsorted, cookies)["itemCount"]);
            }
        }

        /// <summary>Per-user UI configuration saved as JSON files under the site's data/ folder, and read back.</summary>
        [Fact]
        public void UiConfigurationIsKeptInJsonFilesPerUser()
        {
            var cookies = new CookieContainer();
            // Logs in as u7 through the pages assembly's Echo service, so every saved file lands
            // in that user's folders.
            site.Post("/SvcPages/SvcPages.Echo.ajax/Login", new { user = "u7" }, cookies);
            site.Call(Data + "SaveGridConfig", new { gridId = "g1", data = new { columns = new[] { "name" } } }, cookies);
            site.Call(Data + "SaveFormConfig", new { formId = "f1", data = new { width = 300 } }, cookies);
            site.Call(Data + "SavePanelConfig", new { panelId = "p1", data = new { Design = new[] { "a" }, PageSize = 20 } }, cookies);
            site.Call(Data + "SaveMenuConfig", new { menuId = "m1", data = new { collapsed = true } }, cookies);
            site.Call(Data + "SaveSelectorConfig", new { data = new { form = "sel", fields = "a,b" } }, cookies);
            site.Call(Data + "SaveCorrelativeActionConfig", new { data = new { links = 1 } }, cookies);
            site.Call(Data + "SaveCustomConfig", new { key = "k1", data = new { theme = "dark" } }, cookies);
            Assert.Equal("dark", (string)site.Call(Data + "GetCustomConfig", new { key = "k1" }, cookies)["theme"]);

            string data = Path.Combine(site.Root, "data");
            // Lists every .config file under data/ as a path relative to it, sorted, so the whole
            // layout can be compared at once.
            Func<string[]> files = () => Directory.GetFiles(data, "*.config", SearchOption.AllDirectories).Select(f => f.Substring(data.Length + 1)).OrderBy(f => f).ToArray();
            // The selector file's name is not fixed by the test, so it is taken from the listing
            // and reused below.
            string selector = files().Single(f => f.StartsWith("selector"));
            // The custom config keyed k1 is stored under form/, and the correlative config is
            // stored as 0.config.
            Assert.Equal(new[] { "correlative/u7/0.config", "form/u7/f1.config", "form/u7/k1.config", "grid/u7/g1.config", "menu/u7/m1.config", "panel/u7/p1.config", selector }, files());
            Assert.Equal("{\"columns\":[\"name\"]}", File.ReadAllText(Path.Combine(data, "grid/u7/g1.config")));
            Assert.Contains("\"PageSize\":20", File.ReadAllText(Path.Combine(data, "panel/u7/p1.config")));
            // Removing by element id "sel" deletes the file saved with form = "sel".
            site.Call(Data + "RemoveSelectorConfig", new { elementId = "sel" }, cookies);
            Assert.DoesNotContain(selector, files());
        }

        /// <summary>A panel's settings saved through DataService come back into its page from the framework's store.</summary>
        [Fact]
        public void PanelSettingsAreSavedAndLoaded()
        {
            // The panel's guid comes from a first render; the saved panel id is that guid plus
            // "_0", and no cookies are used, so the setting is read back outside any session.
            string guid = Regex.Match(site.Get("/Svc/Panel.gspx").Body, "\"guid\":\"([^\"]+)\"").Groups[1].Value;
            site.Call(Data + "SavePanelConfig", new { panelId = guid + "_0", data = new { Design = new[] { "a" }, PageSize = 20 } });
            // The second render must embed the saved settings as the panel's configData.
            Assert.Matches("\"configData\":\\{\"Design\":\\[\"a\"\\],[^}]*\"PageSize\":20\\}", site.Get("/Svc/Panel.gspx").Body);
        }
    }
}
