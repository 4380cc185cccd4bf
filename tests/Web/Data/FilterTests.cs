/*
 * Builds DataView row filters from DataMulFilter and DataFilter and checks them by counting rows
 * of a small goods table. The subtotal and cache tests run inside IsolatedDomain, so the container
 * and other static state start empty. Values come back from that domain only as the strings passed
 * to IsolatedDomain.Report.
 */
using System;
using System.Data;
using System.Linq;
using Galbenia.Dependency;
using Galbenia.Web;
using Galbenia.Web.DataSources;
using Galbenia.Web.Models;
using Galbenia.Web.Script;
using Web.Tests.Core;
using Xunit;

namespace Web.Tests.Data
{
    public class FilterTests
    {
        /// <summary>
        /// Makes the protected GetDataViewFilter callable. The count and list overrides are stubs
        /// that the tests don't use.
        /// </summary>
        private sealed class FilteredSource : CustomDbPagerDataSource
        {
            public override int GetItemCount() { return 0; }

            public override object GetItemList(int first, int count) { return null; }

            public string RowFilter(DataTable table) { return GetDataViewFilter(table); }
        }

        /// <summary>
        /// DoQuery supplies fixed rows: 2023/3, 2024/5 and 2024/7. Rows returns them through
        /// GetQueryData, so the query parameters set on the source apply.
        /// </summary>
        private sealed class SalesSource : DbPagerDataSource
        {
            protected override DataTable DoQuery()
            {
                var table = new DataTable();
                table.Columns.Add("year", typeof(int));
                table.Columns.Add("amount", typeof(decimal));
                table.Rows.Add(2023, 3m);
                table.Rows.Add(2024, 5m);
                table.Rows.Add(2024, 7m);
                return table;
            }

            public DataTable Rows() { return GetQueryData(); }
        }

        private static DataTable Goods()
        {
            var table = new DataTable();
            table.Columns.Add("name", typeof(string));
            table.Columns.Add("price", typeof(decimal));
            table.Rows.Add("apple", 3m);
            table.Rows.Add("apricot", 12m);
            table.Rows.Add("pear", 20m);
            table.Rows.Add("plum", 1m);
            return table;
        }

        /// <summary>
        /// Setting RowFilter changes the table's DefaultView, so each call is given a fresh Goods()
        /// table.
        /// </summary>
        private static int Count(DataTable table, string rowFilter)
        {
            table.DefaultView.RowFilter = rowFilter;
            return table.DefaultView.Count;
        }

        [Fact]
        public void MultiFilterGroupsMakeOneRowFilter()
        {
            // The second group's value holds a quote. The expression parses as a RowFilter only if
            // that quote stays inside its literal.
            var mulFilter = new DataMulFilter(new[]
            {
                new DataMulFilterGroup(MulFilterTypeEnum.None, new[]
                {
                    new DataMulFilterItem("name", "ap", "text", 3, MulFilterTypeEnum.And),
                    new DataMulFilterItem("price", "10", "number", 2, MulFilterTypeEnum.And)
                }),
                new DataMulFilterGroup(MulFilterTypeEnum.Or, new[] { new DataMulFilterItem("name", "plum';--", "text", 2, MulFilterTypeEnum.None) })
            });
            // The first item, text "ap" with operator 3, becomes the prefix match LIKE 'ap%'.
            Assert.StartsWith("( name LIKE 'ap%'  AND ", mulFilter.SqlExpr);
            Assert.Equal(2, Count(Goods(), mulFilter.SqlExpr));

            var source = new FilteredSource();
            source.SetFilter(new DataFilter(new[] { new DataFilterItem("name", "p", DataFilterType.Like, null, null) }, false), mulFilter);
            Assert.Equal(2, Count(Goods(), source.RowFilter(Goods())));
            // A DataFilter with null items leaves the multi filter alone, which still matches 2
            // rows.
            source.SetFilter(new DataFilter(null, false), mulFilter);
            Assert.Equal(2, Count(Goods(), source.RowFilter(Goods())));
            // DataMulFilter(null) adds nothing, so Equals "pear" matches the single pear row.
            source.SetFilter(new DataFilter(new[] { new DataFilterItem("name", "pear", DataFilterType.Equals, null, null) }, false), new DataMulFilter(null));
            Assert.Equal(1, Count(Goods(), source.RowFilter(Goods())));
            // A range bound with a thousands separator compares by its value.
            source.SetFilter(new DataFilter(new[] { new DataFilterItem("price", null, DataFilterType.Range, "2", "1,000") }, false), new DataMulFilter(null));
            // "1,000" is read as 1000, so 3, 12 and 20 fall within 2..1000. Plum at 1 does not.
            Assert.Equal(3, Count(Goods(), source.RowFilter(Goods())));
        }

        /// <summary>
        /// Subtotals grouped by a number column: each group gets its sum row, marked by "__subtotal".
        /// </summary>
        [Fact]
        public void SubtotalsGroupByANumberColumn()
        {
            // A null section writes a web.config with no galbenia.web element.
            string[] rows = IsolatedDomain.Run(null, () =>
            {
                IocManager.Instance.InstallGalbeniaCacheService();
                var source = new SalesSource();
                // The keys are read as spelled here, including "__sbutotalModel".
                source.SetQueryParams(new HashObject
                {
                    ["__sbutotalModel"] = PagerDataSourceState.Subtotal,
                    ["__groupFields"] = new object[] { "year" },
                    ["__subtotalFields"] = new object[] { "amount" }
                });
                IsolatedDomain.Report(source.Rows().Rows.Cast<DataRow>().Select(row => row["year"] + "/" + row["amount"] + "/" + row["__subtotal"]).ToArray());
            });
            // Each year's rows are followed by a sum row with an empty year and __subtotal 1: 2023
            // sums to 3, and 2024 gives 5 + 7 = 12.
            Assert.Equal(new[] { "2023/3/", "/3/1", "2024/5/", "2024/7/", "/12/1" }, rows);
        }

        /// <summary>
        /// Removed is static, so it starts empty in each fresh domain and collects every Remove
        /// call as "user/item".
        /// </summary>
        public class RecordingCacheProvider : IPagerDataSourceCacheProvider
        {
            internal static string Removed = "";

            public void Add(string userIdentifier, string itemID, object data) { }

            public object Get(string userIdentifier, string itemID) { return null; }

            public void Remove(string userIdentifier, string itemID) { Removed += userIdentifier + "/" + itemID; }

            public void Clear(string userIdentifier) { }

            public void ClearAll() { }
        }

        [Fact]
        public void InvalidatingAPagerNeedsNoCacheProvider()
        {
            string[] result = IsolatedDomain.Run(null, () =>
            {
                IocManager.Instance.InstallGalbeniaCacheService();
                // No provider is registered yet, and this call must not throw.
                PagerFactory.InvalidateCache("s1", "p1");
                IocManager.Instance.RegisterIfNot<IPagerDataSourceCacheProvider, RecordingCacheProvider>(DependencyLifeStyle.Singleton);
                PagerFactory.InvalidateCache("s2", "p2");
                IsolatedDomain.Report(RecordingCacheProvider.Removed);
            });
            // Only "s2/p2" was recorded, so the first call reached no provider.
            Assert.Equal(new[] { "s2/p2" }, result);
        }
    }
}
