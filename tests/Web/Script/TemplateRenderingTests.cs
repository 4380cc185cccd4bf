using System;
using System.Collections.Generic;
using System.IO;
using Galbenia.Web.Script;
using Xunit;

namespace Web.Tests.Script
{
    public class TemplateRenderingTests
    {
        private const string Page = "<div xmlns:c='Galbenia.Core' class='page'><h1>${title}</h1>"
            + "<c:ForEach Items='${rows}' Var='r'><c:If Test='${r.Qty != 0}'><p>${r.Name}: ${r.Qty}</p></c:If></c:ForEach>"
            + "<c:Set Var='n' Value='done'/><span>${n}</span>"
            + "<c:Choose><c:When Test='${rows.Count > 5}'><b>many</b></c:When><c:Otherwise><b>few</b></c:Otherwise></c:Choose>";

        private static Dictionary<string, object> Row(string name, int qty)
        {
            return new Dictionary<string, object> { { "Name", name }, { "Qty", qty } };
        }

        /// <summary>
        /// Static HTML, ${} values from Context and the Core tags, which Platform registers under Galbenia.Core.
        /// </summary>
        [Fact]
        public void TemplateRendersValuesAndCoreTags()
        {
            Platform.Init();
            ScriptEngine engine = new ScriptEngine();
            engine.Context["title"] = "Orders";
            engine.Context["rows"] = new List<Dictionary<string, object>> { Row("Tea", 3), Row("Cup", 0) };

            string html = engine.RunText(Page + "</div>");

            Assert.Equal("<div xmlns:c=\"Galbenia.Core\" class=\"page\"><h1>Orders</h1><p>Tea: 3</p><span>done</span><b>few</b></div>",
                html.Replace("\r", "").Replace("\n", "").Replace("  ", ""));

            // Set with a Target writes a dictionary key again on each pass of a loop.
            engine.Context["d"] = new Dictionary<string, object>();
            html = engine.RunText("<div xmlns:c='Galbenia.Core'><c:ForEach Items='${rows}' Var='r'><c:Set Target='${d}' Property='last' Value='${r.Name}'/></c:ForEach><b>${d.last}</b></div>");
            Assert.Equal("<div xmlns:c=\"Galbenia.Core\"><b>Cup</b></div>", html.Replace("\r", "").Replace("\n", "").Replace("  ", ""));

            // Include resolves its Url against the template's file name and sees the variables set before it.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TemplatePart.xml"), "<em>${n}</em>");
            html = ScriptRunner.RunText("TemplateMain.xml", "<div xmlns:c='Galbenia.Core'><c:Set Var='n' Value='part'/><c:Include Url='TemplatePart.xml'/></div>");
            Assert.Equal("<div xmlns:c=\"Galbenia.Core\"><em>part</em></div>", html.Replace("\r", "").Replace("\n", "").Replace("  ", ""));
        }

        /// <summary>
        /// A misspelt attribute and a missing required one stop the render with the tag and its line and position.
        /// </summary>
        [Fact]
        public void TemplateErrorsNameTheTagAndItsPosition()
        {
            Platform.Init();
            ScriptException e = Assert.ThrowsAny<ScriptException>(() => new ScriptEngine().RunText("<div xmlns:c='Galbenia.Core'><c:If Tset='${a}'>x</c:If></div>"));
            Assert.Contains("Tset", e.Message);
            Assert.Contains("行 1，位置 31，标签：c:If", e.Message);

            e = Assert.Throws<ScriptTagException>(() => new ScriptEngine().RunText("<div xmlns:c='Galbenia.Core'>\n<c:Include/></div>"));
            Assert.Contains("Url", e.Message);
            Assert.Contains("行 2，位置 2，标签：c:Include", e.Message);
        }
    }
}
