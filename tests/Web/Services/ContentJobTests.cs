/*
 * Drives two server-side controls over HTTP: a list view on the Notes page and a scheduler on the
 * Calendar page. Each test first renders its page with a cookie container, so the control's state
 * is kept in that session. It then takes the control's client id from the rendered page and posts
 * web-method calls that carry that id and the same cookies. List view calls share one body builder
 * that merges each method's arguments over the client id and script path; scheduler calls pass the
 * id as controlClientID.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests.Services
{
    /// <summary>Server-side list-view rows (ContentService) and the scheduler (SchedulerController), over HTTP through host/.</summary>
    [Collection("ServiceSite")]
    public class ContentJobTests
    {
        private readonly ServiceSite site;

        public ContentJobTests(ServiceSite site)
        {
            this.site = site;
        }

        /// <summary>Row operations on a Galbenia.Content ListView reach the page's handlers and come back as HTML.</summary>
        [Fact]
        public void ListViewRowsAreChangedAndRenderedOnTheServer()
        {
            const string content = "/Galbenia.Web/Galbenia.Web.Script.ContentService.ajax/";
            var cookies = new CookieContainer();
            string clientId = site.RenderPage("/Svc/Notes.gspx", "lv", cookies);
            // Builds each request body from the fixed clientId, scriptPath and empty
            // requestParams, then merges in the method's own arguments;
            // MergeNullValueHandling.Merge keeps arguments given as null, such as queryParams or
            // otherParams, in the body as explicit nulls instead of dropping them.
            Func<string, object, JToken> call = (method, args) =>
            {
                JObject body = JObject.FromObject(new { clientId, scriptPath = "~/Svc/Notes.gspx", requestParams = new { } });
                body.Merge(JObject.FromObject(args), new JsonMergeSettings { MergeNullValueHandling = MergeNullValueHandling.Merge });
                return site.Call(content + method, body, cookies);
            };

            // With a pager the added row is not drawn; its page is.
            Assert.Equal("", (string)call("ListViewAddRow", new { rowData = new { text = "new" }, fullUpdate = false }));
            // Page index 1 is the second page; with the Notes page size of two, that page holds
            // the third note and the new row, and page[1] carries pager text with the total of
            // four.
            JToken page = call("ListViewUpdatePage", new { queryParams = (object)null, pageIndex = 1 });
            Assert.Equal("<i>note 3</i>|<i>new</i>", Cells((string)page[0]));
            Assert.Contains("共4条", (string)page[1]);

            Assert.Equal("<tr _RowDataKeyValue=\"1\"><td _RowDataKeyValue=\"1\" valign=\"top\"><i>first</i></td></tr>",
                (string)call("ListViewModifyRow", new { rowData = new { id = 1, text = "first" }, fullUpdate = false }));
            Assert.Equal("<i>star note 2</i>", Cells((string)call("ListViewExecuteRowCommand", new { keyValue = "2", command = "star", rowData = new { id = 2, text = "note 2" }, fullUpdate = false })));
            // With fullUpdate true the delete answers with the whole list, so both remaining rows
            // come back rather than a single row.
            Assert.Equal("<i>star note 2</i>|<i>note 3</i>", Cells((string)call("ListViewDeleteRow", new { keyValue = "1", fullUpdate = true, otherParams = (object)null })));
            Assert.Equal("<i>star note 2</i>|<i>note 3</i>", Cells((string)call("CustomViewUpdateBody", new { })));
        }

        /// <summary>
        /// Reduces rendered HTML to its &lt;i&gt; cells in document order joined by '|', so
        /// assertions ignore the table markup around them; the lazy .*? keeps each match to one
        /// cell, and HTML with no cells gives an empty string.
        /// </summary>
        private static string Cells(string html)
        {
            return string.Join("|", Regex.Matches(html, "<i>.*?</i>").Cast<Match>().Select(m => m.Value));
        }

        /// <summary>The scheduler's data source kept in session by the rendered Scheduler, read and changed by SchedulerController.</summary>
        [Fact]
        public void SchedulesAreReadAndChangedThroughTheSessionDataSource()
        {
            const string scheduler = "/Galbenia.Web/Galbenia.Web.Script.UI.SchedulerController.ajax/";
            var cookies = new CookieContainer();
            string calendar = site.RenderPage("/Svc/Calendar.gspx", "cal", cookies);
            var review = new { id = "2", title = "review", scheduletime = new DateTime(2024, 3, 7, 10, 0, 0, DateTimeKind.Utc) };
            // Returns the titles of the schedules GetDataSource answers for noon UTC on the given
            // day of that month in the given mode, joined by commas in answer order.
            Func<int, int, string> titles = (day, mode) => string.Join(",", site.Call(scheduler + "GetDataSource",
                new { controlClientID = calendar, dateTime = new DateTime(2024, 3, day, 12, 0, 0, DateTimeKind.Utc), mode }, cookies)["Schedules"].Select(s => (string)s["title"]));

            Assert.Equal("2", (string)site.Call(scheduler + "AddSchedule", new { controlClientID = calendar, schedule = review }, cookies)["id"]);
            // Adding a schedule with an id that already exists answers null instead of an id.
            Assert.Null(site.Call(scheduler + "AddSchedule", new { controlClientID = calendar, schedule = review }, cookies).Value<string>());
            Assert.Equal("kick-off,review", titles(6, 1));
            // A day is read from midnight, whatever the time of day asked for: kick-off is at 09:00.
            Assert.Equal("kick-off", titles(4, 0));
            site.Call(scheduler + "UpdateSchedule", new { controlClientID = calendar, schedule = new { review.id, title = "review v2", review.scheduletime } }, cookies);
            Assert.True((bool)site.Call(scheduler + "DeleteSchedule", new { controlClientID = calendar, schedule = new { id = "1" } }, cookies));
            // A second delete of the same id answers false because that schedule is already gone.
            Assert.False((bool)site.Call(scheduler + "DeleteSchedule", new { controlClientID = calendar, schedule = new { id = "1" } }, cookies));
            Assert.Equal("review v2", titles(6, 2));
        }
    }
}
