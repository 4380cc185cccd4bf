/*
 * Defines a small menu model and tests two serializers with it: a binary one for DataTable and an
 * XML one. Menu, MenuStyle and MenuItem carry the attributes that decide what the XML serializer
 * leaves out, fills in on reading, requires or checks through Validate. The binary test writes a
 * table to a stream and reads a copy from a fresh stream over the same bytes. The XML tests
 * serialize a Menu, read the text back, and match the errors raised on bad input.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Galbenia.Serialization.Binary;
using Galbenia.Serialization.Xml;
using Xunit;

namespace Web.Tests.Engine.XmlModel
{
    /// <summary>
    /// Items has no setter, and the round trip still reads back two items, so reading fills the
    /// list this field already holds.
    /// </summary>
    [ContentProperty("Items")]
    public class Menu : Galbenia.Common.IValidation
    {
        private List<MenuItem> items = new List<MenuItem>();

        public string Title { get; set; }

        /// <summary>
        /// Nothing sets Width to 10, yet the copy read from XML without a Width attribute has 10,
        /// so the default also applies on reading.
        /// </summary>
        [DefaultValue(10)]
        public int Width { get; set; }

        public bool Visible { get; set; }

        /// <summary>
        /// With Depth at 2 the attribute is left out of the written XML, as the expected text
        /// shows.
        /// </summary>
        [DefaultValue("2")]
        public int Depth { get; set; }

        [XmlIgnore]
        public string Note { get; set; }

        public MenuStyle Style { get; set; }

        public List<MenuItem> Items
        {
            get { return items; }
        }

        /// <summary>
        /// Throwing here during reading surfaces as an XmlSerializerException carrying this message
        /// plus the element's position.
        /// </summary>
        public void Validate(ValidationHelper helper)
        {
            if (Width < 0)
                helper.ThrowError("宽度不能为负数");
        }
    }

    public class MenuStyle
    {
        public string Color { get; set; }
    }

    public class MenuItem
    {
        /// <summary>
        /// Leaving Text out of a MenuItem element stops reading with an error naming both the
        /// element and the property.
        /// </summary>
        [NotEmpty]
        public string Text { get; set; }

        /// <summary>
        /// Day has no DefaultValue, so an unset Day is still written, as Sunday, the enum's zero
        /// value.
        /// </summary>
        public DayOfWeek Day { get; set; }

        /// <summary>
        /// A null Price is written as no attribute and comes back null.
        /// </summary>
        public decimal? Price { get; set; }
    }
}

namespace Web.Tests.Engine
{
    using Web.Tests.Engine.XmlModel;

    public class SerializationTests
    {
        /// <summary>
        /// A DataTable survives the .cdt round trip with its column names, types, nulls and
        /// values; an object-typed column keeps each cell's own type.
        /// </summary>
        [Fact]
        public void CdtRoundTripKeepsColumnsTypesAndValues()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Qty", typeof(int));
            table.Columns.Add("Amount", typeof(decimal));
            table.Columns.Add("Date", typeof(DateTime));
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("Data", typeof(byte[]));
            table.Columns.Add("Any", typeof(object));
            Guid id = Guid.NewGuid();
            table.Rows.Add("Tea", 3, 1.25m, new DateTime(2020, 5, 6, 7, 8, 9), id, new byte[] { 1, 2 }, 5L);
            table.Rows.Add(DBNull.Value, -1, 0m, DateTime.MinValue, Guid.Empty, DBNull.Value, "x");
            // A row deleted but not yet accepted is left out.
            table.Rows.Add("Gone", 1, 1m, DateTime.MinValue, Guid.Empty, DBNull.Value, 1);
            // Accepting first matters: deleting a row still in the Added state removes it from the
            // table outright, so no row in the Deleted state would be left to test.
            table.AcceptChanges();
            table.Rows[2].Delete();

            MemoryStream stream = new MemoryStream();
            int size = DataTableSerializer.Serialize(table, stream);
            Assert.Equal(stream.Length, size);
            // A new stream over the bytes starts at position 0; the written stream is left at its
            // end.
            DataTable copy = DataTableSerializer.Deserialize(new MemoryStream(stream.ToArray()));

            Assert.Equal(table.Columns.Count, copy.Columns.Count);
            for (int i = 0; i < table.Columns.Count; i++)
            {
                Assert.Equal(table.Columns[i].ColumnName, copy.Columns[i].ColumnName);
                Assert.Equal(table.Columns[i].DataType, copy.Columns[i].DataType);
            }
            // The Any cell goes back as 5L, a long, not an int, and the byte array is compared by
            // content.
            Assert.Equal(new object[] { "Tea", 3, 1.25m, new DateTime(2020, 5, 6, 7, 8, 9), id, new byte[] { 1, 2 }, 5L }, copy.Rows[0].ItemArray);
            Assert.Equal(new object[] { DBNull.Value, -1, 0m, DateTime.MinValue, Guid.Empty, DBNull.Value, "x" }, copy.Rows[1].ItemArray);
            Assert.Equal(2, copy.Rows.Count);

            // Four bytes that are not a .cdt stream must be refused, with a message containing
            // ABC.
            InvalidOperationException e = Assert.Throws<InvalidOperationException>(() => DataTableSerializer.Deserialize(new MemoryStream(new byte[] { 65, 66, 67, 1 })));
            Assert.Contains("ABC", e.Message);
        }

        /// <summary>
        /// The XML serializer writes simple properties as attributes (leaving out defaults
        /// and XmlIgnore), objects as elements named after the property and content items under the
        /// type name, and reads the same text back into equal objects.
        /// </summary>
        [Fact]
        public void XmlRoundTripWritesAttributesElementsAndContent()
        {
            Menu menu = new Menu { Title = "File", Width = 10, Depth = 2, Visible = true, Note = "n", Style = new MenuStyle { Color = "red" } };
            menu.Items.Add(new MenuItem { Text = "Open", Day = DayOfWeek.Monday, Price = 2.5m });
            menu.Items.Add(new MenuItem { Text = "Close" });

            string xml = new XmlSerializer().Serialize(menu);
            // Newlines and double spaces are stripped so that only the markup, not the
            // indentation, is compared.
            Assert.Equal("<Menu Title=\"File\" Visible=\"true\"><Style Color=\"red\" /><MenuItem Text=\"Open\" Day=\"Monday\" Price=\"2.5\" /><MenuItem Text=\"Close\" Day=\"Sunday\" /></Menu>",
                xml.Replace("\r", "").Replace("\n", "").Replace("  ", ""));

            Menu copy = new XmlSerializer().Deserialize<Menu>(xml);
            Assert.Equal("File", copy.Title);
            Assert.Equal(10, copy.Width);
            // A default given as text is read into the property's own type.
            Assert.Equal(2, copy.Depth);
            Assert.True(copy.Visible);
            Assert.Null(copy.Note);
            Assert.Equal("red", copy.Style.Color);
            Assert.Equal(2, copy.Items.Count);
            Assert.Equal(DayOfWeek.Monday, copy.Items[0].Day);
            Assert.Equal(2.5m, copy.Items[0].Price);
            Assert.Null(copy.Items[1].Price);
        }

        /// <summary>
        /// Reading stops with the position of the element at fault: a NotEmpty property left out,
        /// a tag without a class, and an object's own IValidation check.
        /// </summary>
        [Fact]
        public void XmlReadErrorsGiveTheElementPosition()
        {
            // Filename only labels the messages; the text is still read from the string.
            XmlSerializer serializer = new XmlSerializer { Filename = "menu.xml" };
            XmlSerializerException e = Assert.Throws<XmlSerializerException>(() => serializer.Deserialize<Menu>("<Menu>\n  <MenuItem Day=\"Friday\" />\n</Menu>"));
            Assert.Equal("“MenuItem”必须指定“Text”属性，在行 2，位置 4, 文件“menu.xml”", e.Message);

            e = Assert.Throws<XmlSerializerException>(() => serializer.Deserialize<Menu>("<Menu><Missing /></Menu>"));
            // The message gives the full name of the class the tag was looked up as, in Menu's
            // namespace.
            Assert.Contains("Web.Tests.Engine.XmlModel.Missing", e.Message);

            e = Assert.Throws<XmlSerializerException>(() => serializer.Deserialize<Menu>("<Menu Width=\"-1\" />"));
            Assert.StartsWith("宽度不能为负数，在行 1，位置 2", e.Message);
        }
    }
}
