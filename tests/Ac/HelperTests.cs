/*
 * Checks Ac.Core helper functions against fixed inputs and the exact text they return: input
 * validation messages, error throwing and catching, string and SQL formatting, sort parameters,
 * conversions between tables, lists, dictionaries and entities, enum descriptions, durations,
 * encoding detection, application info and pinyin initials. Each test stands alone and needs no
 * session or database.
 */
using Ac.Core.Extension;
using Ac.Core.Extension.File;
using Ac.Model.Enum;
using Ac.Model.QueryParams;
using Ac.Model.System.Excel;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Ac.Tests
{
    /// <summary>
    /// Being in the Ac collection makes the shared fixture run AcTestContext's static constructor,
    /// so Script\acs.dat exists before these tests run.
    /// </summary>
    [Collection("Ac")]
    public class HelperTests
    {
        [Fact]
        public void BasicVerify_returns_null_or_the_message_of_the_broken_rule()
        {
            // A whitespace-only value counts as empty, so the message is the field name followed
            // by 为空.
            Assert.Equal("摘要为空", BasicVerify.Required(" ", "摘要"));
            // With a maximum length of 2, "abc" (3 characters) passes the required check but fails
            // on length.
            Assert.Equal("摘要长度超范围，最大长度为2", BasicVerify.Required("abc", "摘要", 2));
            // Length accepts an empty value; only Required rejects it.
            Assert.Null(BasicVerify.Length("", "摘要", 2));
            // The text has the right shape, but February 30 is not a real date, so it is rejected.
            Assert.Equal("日期格式必须为yyyy-MM-dd且正确的日期", BasicVerify.RequiredDateTime("2024-02-30", "日期"));
            // 2024 is a leap year, so February 29 passes.
            Assert.Null(BasicVerify.DateTime("2024-02-29", "日期"));
            // The message lists the allowed options and gives their count, here 2.
            Assert.Equal("方向只能为【借、贷】2个选项的其中一个", BasicVerify.RequiredRange("平", "方向", new[] { "借", "贷" }));
            Assert.Equal("金额范围为0-10", BasicVerify.Range("11", "金额", 0, 10));
            // With no decimal places given, "1.0" is rejected for its decimal point even though
            // its value is a whole number.
            Assert.Equal("金额不能录入小数", BasicVerify.Range("1.0", "金额", 0, 10));
            // "3.141" has three decimals, one more than the 2 allowed.
            Assert.Equal("金额最多支持2位小数", BasicVerify.Range("3.141", "金额", 0, 10, 2));
            Assert.Equal("金额不是数字类型", BasicVerify.Range("x", "金额", 0, 10, 2));
            Assert.Null(BasicVerify.Range("3.14", "金额", 0, 10, 2));
        }

        [Fact]
        public void CustomError_throws_and_marks_the_row_and_CustomTry_returns_the_exception()
        {
            // A false condition or an empty message throws nothing.
            CustomError.Check(false, "x");
            CustomError.Check("");
            Assert.Equal("x", Assert.Throws<Exception>(() => CustomError.Check(true, "x")).Message);
            var row = new ImportExportBase();
            // Besides throwing, Check on a row sets IsErrorRow so the row can be flagged.
            Assert.Throws<Exception>(() => row.Check("科目编码为空"));
            Assert.True(row.IsErrorRow);

            // Execute returns null when the action completes, otherwise the exception it threw.
            Assert.Null(CustomTry.Execute(() => { }));
            Assert.Equal("y", CustomTry.Execute(() => CustomError.Check("y")).Message);
        }

        [Fact]
        public void String_extensions_cut_count_up_and_format_sql()
        {
            Assert.Equal("ab", "abc".Interception(2));
            // Trailing digits are incremented while their width is kept (009 becomes 010); 99
            // becomes 100 and the width grows; text without trailing digits gives an empty string.
            Assert.Equal("AB010", "AB009".EndAddOne());
            Assert.Equal("A100", "A99".EndAddOne());
            Assert.Equal("", "AB".EndAddOne());
            // Keywords are uppercased and each clause starts a new line; the comma inside the
            // quoted 'a, b' is not split.
            Assert.Equal(string.Join(Environment.NewLine, "SELECT a,", "    count(*) AS n", "FROM [t]", "WHERE x = 'a, b'",
                "    AND y IN (", "    SELECT id", "    FROM u", ")", "GROUP BY a"),
                "select a,count(*) as n from [t] where x='a, b' and y in (select id from u) group by a".FormatSql());
        }

        [Fact]
        public void Sort_parameters_become_order_models_and_order_sql()
        {
            var orders = new List<AcOrderByModel>
            {
                new AcOrderByModel { FieldName = "FYear", OrderByType = OrderByType.Asc },
                new AcOrderByModel { FieldName = "FYear", OrderByType = OrderByType.Desc },
                new AcOrderByModel { FieldName = null },
                new AcOrderByModel { FieldName = "FMonth&Id", OrderByType = OrderByType.Desc }
            };
            // The repeated FYear keeps only its first (Asc) entry, and the entry with a null field
            // name is dropped.
            Assert.Equal(new object[] { "FYear", "FMonth&Id" }, orders.ToOrderList().Select(p => p.FieldName));
            // "FMonth&Id" becomes two columns that share its Desc direction.
            Assert.Equal(" FYear  Asc ,  FMonth Desc , Id  Desc", orders.ToOrderSql());
            // An empty list gives null rather than an empty string.
            Assert.Null(new List<AcOrderByModel>().ToOrderSql());
        }

        class Row
        {
            public string Name { get; set; }
            public DateTime? Date { get; set; }
            public bool Enabled { get; set; }
            public int Count { get; set; }
            public decimal Amount { get; set; }
        }

        [Fact]
        public void Tables_lists_and_dictionaries_convert_into_each_other()
        {
            // Three elements, one of them null, give two rows; the nullable Date gets a DateTime
            // column, and the missing date is stored as DateTime.MinValue.
            var table = new[] { new Row { Name = "a", Count = 1 }, null, new Row { Name = "b", Date = new DateTime(2024, 1, 31) } }.ToDataTable();
            Assert.Equal(typeof(DateTime), table.Columns["Date"].DataType);
            Assert.Equal(new object[] { DateTime.MinValue, new DateTime(2024, 1, 31) }, table.Rows.Cast<DataRow>().Select(r => r["Date"]));
            Assert.Equal(new[] { "Name" }, table.CopyColumns(new[] { "Name" }).Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(1, table.SelectTop(1).Rows.Count);
            Assert.Equal(new[] { "a", "b" }, table.DataTableToList<Row>().Select(r => r.Name));

            IDictionary<string, object> settings = new Dictionary<string, object> { ["name"] = "x", ["ENABLED"] = "1", ["count"] = "3", ["amount"] = "2.5" };
            // Keys are matched to properties whatever their case, and the string values are
            // converted: "1" becomes true, "3" becomes 3, "2.5" becomes 2.5.
            var entity = settings.ToEntity<Row>();
            Assert.Equal(("x", true, 3, 2.5m), (entity.Name, entity.Enabled, entity.Count, entity.Amount));
            Assert.True(settings.GetValue("ENABLED", false));
            // A missing key returns the given default, typed by it.
            Assert.Equal(7, settings.GetValue("missing", 7));
        }

        [Fact]
        public void Enum_date_file_and_application_helpers()
        {
            Assert.Equal("凭证", EnumExtension.GetDescription(ExcelImportType.Voucher));
            Assert.Equal("凭证", EnumExtension.GetAllEnumAndDescription<ExcelImportType>()[ExcelImportType.Voucher]);
            // The input is in milliseconds: 3661000 ms is 1 hour, 1 minute and 1 second; 1500 ms,
            // under a minute, is shown as seconds with three decimals.
            Assert.Equal("1小时 1分钟 1秒", 3661000d.ToHourMinuteSecond());
            Assert.Equal("1.500秒", 1500d.ToHourMinuteSecond());
            Assert.Equal(DayOfWeek.Monday, DateExtension.StartWeek.DayOfWeek);

            Assert.Same(Encoding.UTF8, FileEncoder.GetEncoding(new MemoryStream(new byte[] { 0xEF, 0xBB, 0xBF, 0x41 })));
            // A UTF-16 mark is known by its two bytes, whatever the first character.
            Assert.Same(Encoding.Unicode, FileEncoder.GetEncoding(new MemoryStream(new byte[] { 0xFF, 0xFE, 0x1A, 0x4F })));
            // Without a byte order mark, valid UTF-8 multi-byte text is still recognised as UTF-8.
            Assert.Same(Encoding.UTF8, FileEncoder.GetEncoding(new MemoryStream(Encoding.UTF8.GetBytes("会计科目"))));
            // GBK bytes (code page 936) are not valid UTF-8, so the fallback is Encoding.Default.
            Assert.Same(Encoding.Default, FileEncoder.GetEncoding(new MemoryStream(Encoding.GetEncoding(936).GetBytes("会计科目"))));

            // The version string ends with today's date and Alpha.
            Assert.Equal(string.Format("1.0.0.{0:yyyy-MM-dd} Alpha", DateTime.Now), AcAppInfo.VersionNumber);
            Assert.True(AcAppInfo.IsS3);
            Assert.False(AcAppInfo.IsAc || AcAppInfo.IsD9);
        }

        [Fact]
        public void GetPyCode_gives_the_pinyin_initials_of_GB2312_characters()
        {
            Assert.Equal("XJKM", DbSqlFun.GetPyCode("现金科目"));
            // The last characters of X, up to 迅, just before the first of Y.
            Assert.Equal("XXY", DbSqlFun.GetPyCode("学迅压"));
            // Letters are uppercased and digits are kept as they are.
            Assert.Equal("A1X", DbSqlFun.GetPyCode("a1现"));
        }
    }
}
