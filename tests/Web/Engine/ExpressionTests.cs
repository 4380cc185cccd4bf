using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Script;
using Xunit;

namespace Web.Tests.Engine
{
    public class ExpressionTests
    {
        public class Item
        {
            public string Name { get; set; }
            public decimal Price;
        }

        private static string Run(string body, Dictionary<string, object> variables)
        {
            Platform.Init();
            ScriptEngine engine = new ScriptEngine();
            foreach (KeyValuePair<string, object> kv in variables)
                engine.Context[kv.Key] = kv.Value;
            return engine.RunText("<p xmlns:c='Galbenia.Core'>" + body + "</p>").Replace("\r", "").Replace("\n", "").Trim();
        }

        /// <summary>
        /// Numbers compare by value across int, decimal, double and numeric text; null only equals
        /// null and is never less or greater; relational binds tighter than equality, and before
        /// and, before or; && and || stop at the first operand that decides them.
        /// </summary>
        [Fact]
        public void OperatorsCompareByValueAndFollowPrecedence()
        {
            var variables = new Dictionary<string, object>
            {
                { "i", 2 }, { "d", 2.0m }, { "f", 1.5 }, { "s", "2" }, { "name", "Tea" }, { "item", new Item() }
            };
            Assert.Equal("<p xmlns:c=\"Galbenia.Core\">True True True True False</p>",
                Run("${i == d} ${d == s} ${f &lt; i} ${i ge 2 and s != '3'} ${name eq 'tea'}", variables));
            Assert.Equal("<p xmlns:c=\"Galbenia.Core\">True False False True True</p>",
                Run("${missing == null} ${missing &lt; 1} ${missing == ''} ${1 &lt; 2 == true} ${true || false &amp;&amp; false}", variables));
            // The right operand would throw (Item has no Nope) if it were evaluated.
            Assert.Equal("<p xmlns:c=\"Galbenia.Core\">False True -3 yes</p>",
                Run("${false &amp;&amp; item.Nope} ${not (i == 3) or item.Nope} ${-3}<c:If Test='${!(name == \"x\")}'> yes</c:If>", variables));
        }

        /// <summary>
        /// A path reads public properties and fields, dictionary keys, list positions, DataRow
        /// columns and the built-in Context; a missing key, a position out of range or a member of
        /// null gives nothing, while a member a class lacks is an error.
        /// </summary>
        [Fact]
        public void PathsReadMembersKeysPositionsAndRows()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Qty", typeof(int));
            table.Rows.Add(7);
            var variables = new Dictionary<string, object>
            {
                { "items", new List<Item> { new Item { Name = "Tea", Price = 1.5m } } },
                { "map", new Dictionary<string, object> { { "a key", new HashObject(new[] { "x" }, new object[] { 5 }) } } },
                { "row", table.Rows[0] }
            };
            Assert.Equal("<p xmlns:c=\"Galbenia.Core\">Tea|1.5|3|5|7|Tea||||</p>",
                Run("${items[0].Name}|${items[0].Price}|${items[0].Name.Length}|${map['a key'].x}|${row.Qty}|${Context.items[0].Name}|"
                    + "${map.none}|${items[1].Name}|${missing.Name}|", variables));

            Exception e = Assert.ThrowsAny<Exception>(() => Run("${items[0].Nope}", variables));
            Assert.Contains("Nope", e.ToString());
            ScriptException parse = Assert.ThrowsAny<ScriptException>(() => Run("<c:If Test='${i ==}'>x</c:If>", variables));
            Assert.Contains("i ==", parse.Message);
        }
    }
}
