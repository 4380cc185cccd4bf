/*
 * Checks the JSON layer the Ajax client relies on. The cases cover turning a parsed pageParams
 * object into a typed class, the .NET types that parsed values come back as, and how two
 * serialization paths differ. Silverlight output writes dates as escaped Date(ms), while
 * SerializeInternal writes ISO 8601; everything else matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Xunit;

namespace Web.Tests.Data
{
    public class PageParams
    {
        public string Title { get; set; }
        public OrderKind Kind { get; set; }
        /// <summary>
        /// A public field, not a property; it is still filled and serialized.
        /// </summary>
        public int[] Ids;
        /// <summary>
        /// Left out of serialized output.
        /// </summary>
        [ScriptIgnore]
        public string Secret { get; set; }
    }

    public class JsonTests
    {
        [Fact]
        public void PageParamsBecomeTypedParams()
        {
            var serializer = JavaScriptSerializer.CreateInstance();
            object raw = serializer.DeserializeObject("{\"title\":\"t\",\"kind\":5,\"ids\":[1,2],\"unknown\":{}}");
            // Lowercase JSON keys still fill the properties, and the number 5 becomes
            // OrderKind.Urgent. The unknown key is ignored.
            var converted = (PageParams)new ParamsConverter(serializer, "pageParams").ConvertObjectToType(raw, typeof(PageParams));
            Assert.Equal(new object[] { "t", OrderKind.Urgent, 2 }, new object[] { converted.Title, converted.Kind, converted.Ids.Length });
            // When the target is the dictionary type itself, the parsed object is returned
            // unchanged.
            Assert.Same(raw, new ParamsConverter(serializer, "pageParams").ConvertObjectToType(raw, typeof(IDictionary<string, object>)));
        }

        [Fact]
        public void ValuesReadBackAsTheAjaxClientSendsThem()
        {
            var serializer = JavaScriptSerializer.CreateInstance();
            var read = (IHashObject)serializer.DeserializeObject("{\"i\":1,\"l\":12345678901,\"d\":1.25,\"b\":true,\"n\":null,"
                + "\"date\":\"\\/Date(0)\\/\",\"a\":[{\"x\":\"y\"}],\"s\":\"/Date(x)/\"}");
            // Small integers come back as int, larger ones as long, and decimals as decimal. The
            // unescaped /Date(x)/ stays a string.
            Assert.Equal(new object[] { 1, 12345678901L, 1.25m, true, null, "/Date(x)/" }, new[] { read["i"], read["l"], read["d"], read["b"], read["n"], read["s"] });
            // Only the escaped \/Date(0)\/ form is read as a DateTime: 0 ms from the Unix epoch.
            Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc), ((DateTime)read["date"]).ToUniversalTime());
            // Nested objects come back as IHashObject and arrays as object[].
            Assert.Equal("y", ((IHashObject)((object[])read["a"])[0])["x"]);
        }

        [Fact]
        public void FormatsDifferOnlyInDates()
        {
            var value = new Dictionary<string, object>
            {
                { "when", new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc) },
                { "empty", DBNull.Value },
                { "page", new PageParams { Title = "t", Secret = "s" } }
            };
            var serializer = JavaScriptSerializer.CreateInstance();
            // 1704164645000 is the milliseconds from the epoch to 2024-01-02T03:04:05Z. DBNull
            // writes null, Secret is omitted, and the field Ids comes before the properties.
            Assert.Equal("{\"when\":\"\\/Date(1704164645000)\\/\",\"empty\":null,\"page\":{\"Ids\":null,\"Title\":\"t\",\"Kind\":0}}",
                serializer.Serialize(value, JavaScriptSerializer.SerializationFormat.Silverlight));
            Assert.Equal("{\"when\":\"2024-01-02T03:04:05Z\",\"empty\":null,\"page\":{\"Ids\":null,\"Title\":\"t\",\"Kind\":0}}",
                JavaScriptSerializer.SerializeInternal(value));
            // Serialize with no format gives the Silverlight output.
            Assert.Equal(serializer.Serialize(value), serializer.Serialize(value, JavaScriptSerializer.SerializationFormat.Silverlight));
        }
    }
}
