/*
 * Tests that a service class is found by its .ajax path, called with JSON parameters, given login
 * and session flags by its attributes, refused on bad calls, and turned into a client proxy
 * script. Call looks up the method's metadata through WebServiceData and parses the JSON into a
 * raw parameter dictionary with that service's own serializer. It then invokes the method on a new
 * OrderService. The model types give the converter enums, nullable dates, lists, dictionaries,
 * fields and properties to fill, and a NotEmpty rule to refuse.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Ajax.Utility;
using Galbenia.Web.Api;
using Galbenia.Web.Script;
using Galbenia.Web.Validation.Validators;
using Xunit;

namespace Web.Tests.Data
{
    /// <summary>
    /// Urgent is 5 rather than 1, so a value converted from the name "Urgent" is told apart from a
    /// position; both the call result and the proxy's enum prototype show 5.
    /// </summary>
    public enum OrderKind { Normal, Urgent = 5 }

    public class OrderLine
    {
        public string Product;
        public decimal Price { get; set; }
    }

    public class Order
    {
        /// <summary>
        /// An empty customer fails this rule and the call is refused with the member name in the
        /// message, as BadCallsAreRefused checks.
        /// </summary>
        [NotEmpty]
        public string Customer { get; set; }
        public OrderKind Kind;
        public DateTime? Due { get; set; }
        public List<OrderLine> Lines { get; set; }
        public Dictionary<string, int> Stock;
    }

    /// <summary>
    /// GenerateScriptType puts OrderKind into the client proxy; the class-level NeedLogin is what
    /// Add keeps and what Describe turns off with NeedLogin = false.
    /// </summary>
    [WebService(EnableSession = true), NeedLogin, GenerateScriptType(typeof(OrderKind))]
    public class OrderService : WebServiceBase
    {
        /// <summary>
        /// Its ReadOnlySession and NeedLogin values show up as the method flags checked below; note
        /// has a default, so a call that leaves it out gets "none".
        /// </summary>
        [WebMethod(ReadOnlySession = true, NeedLogin = false)]
        public object Describe(Order order, int[] ids, string note = "none")
        {
            // Reads Lines[1] and Stock["a"], so the request JSON must carry at least two lines and
            // a stock key "a".
            return new object[] { order.Customer, order.Kind, order.Due, order.Lines[1].Price, order.Stock["a"], ids.Length, note };
        }

        [WebMethod]
        public static int Add(int a, int b) { return a + b; }

        /// <summary>
        /// Has no WebMethod attribute, so it is absent from MethodDatas and from the proxy, and
        /// looking it up throws ArgumentException.
        /// </summary>
        public int NotAWebMethod() { return 0; }
    }

    public class WebServiceTests
    {
        /// <summary>
        /// Assembly name, a slash, then the full type name with .ajax appended.
        /// </summary>
        private const string ServicePath = "Web.Tests/Web.Tests.Data.OrderService.ajax";

        private sealed class ProxyGenerator : ClientProxyGenerator
        {
            /// <summary>
            /// Gives the proxy a fixed path, so the set_path line can be asserted exactly.
            /// </summary>
            protected override string GetProxyPath() { return "/app/" + ServicePath; }
        }

        private static object Call(string method, string json)
        {
            // The test passes "describe" in lower case and it still finds Describe.
            WebServiceMethodData methodData = WebServiceData.GetWebServiceData(ServicePath).GetMethodData(method);
            var rawParams = methodData.Owner.Serializer.Deserialize<IDictionary<string, object>>(json);
            long elapsed = 0;
            return methodData.CallMethodFromRawParams(new OrderService(), rawParams, ref elapsed);
        }

        [Fact]
        public void WebMethodIsCalledFromRequestJson()
        {
            // The due date uses the /Date(ms)/ form: 86400000 ms is one day after the Unix epoch,
            // hence 1970-01-02. The price "2.5" is text and kind is the enum name, and both are
            // converted to the declared types.
            object result = Call("describe", "{\"order\":{\"customer\":\"ACME\",\"kind\":\"Urgent\",\"due\":\"\\/Date(86400000)\\/\","
                + "\"lines\":[{\"product\":\"a\",\"price\":1},{\"product\":\"b\",\"price\":\"2.5\"}],\"stock\":{\"a\":3}},\"ids\":[1,2]}");
            // note is absent from the JSON, so its default comes last; ids [1,2] gives length 2.
            Assert.Equal("[\"ACME\",5,\"1970-01-02T00:00:00Z\",2.5,3,2,\"none\"]",
                JavaScriptSerializer.SerializeInternal(ToUtc((object[])result)));
            // "4" is text and is converted to int, so 3 + 4 gives 7.
            Assert.Equal(7, Call("Add", "{\"a\":3,\"b\":\"4\"}"));
        }

        private static object[] ToUtc(object[] values)
        {
            // Converted to UTC so the asserted text is the same in any time zone.
            values[2] = ((DateTime?)values[2]).Value.ToUniversalTime();
            return values;
        }

        [Fact]
        public void SessionAndLoginFlagsComeFromTheAttributes()
        {
            // A path with the method name appended resolves to the same service.
            WebServiceData service = WebServiceData.GetWebServiceData(ServicePath + "/Describe");
            WebServiceMethodData describe = service.GetMethodData("Describe"), add = service.GetMethodData("Add");
            Assert.Equal(new[] { true, true }, new[] { service.RequiresSession, service.NeedLogin });
            Assert.False(WebServiceData.GetWebServiceData("Galbenia.Web/Galbenia.Web.Script.DataService.ajax").NeedLogin);
            // Describe reports RequiresSession false although the service enables sessions, while
            // its ReadOnlySession is true.
            Assert.Equal(new[] { false, true, false, false }, new[] { describe.NeedLogin, describe.ReadOnlySession, describe.RequiresSession, describe.IsStatic });
            Assert.Equal(new[] { true, true }, new[] { add.NeedLogin, add.IsStatic });
            // Only Describe and Add carry WebMethod, hence 2.
            Assert.Equal(2, service.MethodDatas.Count);
        }

        [Fact]
        public void BadCallsAreRefused()
        {
            // b is missing, and the message names it in quotes.
            Assert.Contains("“b”", Assert.Throws<InvalidOperationException>(() => Call("Add", "{\"a\":1}")).Message);
            Assert.Contains("Customer", Assert.Throws<InvalidOperationException>(() => Call("Describe", "{\"order\":{\"customer\":\"\"},\"ids\":[]}")).Message);
            // "soon" cannot become a DateTime?, and the message gives the member path order.due.
            Assert.Contains("order.due", Assert.Throws<InvalidOperationException>(() => Call("Describe", "{\"order\":{\"customer\":\"x\",\"due\":\"soon\"},\"ids\":[]}")).Message);
            Assert.Throws<ArgumentException>(() => Call("NotAWebMethod", "{}"));
            // An unknown service type gives an HttpException with code 404.
            Assert.Equal(404, Assert.Throws<HttpException>(() => WebServiceData.GetWebServiceData("Web.Tests/Web.Tests.Data.Missing.ajax")).GetHttpCode());
        }

        [Fact]
        public void ClientProxyDefinesEveryWebMethod()
        {
            string script = new ProxyGenerator().GetClientProxyScript(WebServiceData.GetWebServiceData(ServicePath), true, false);
            Assert.Contains("Type.registerNamespace('Web.Tests.Data');", script);
            Assert.Contains("Web.Tests.Data.OrderKind.prototype = {Normal: 0,Urgent: 5}", script);
            Assert.Contains("Web.Tests.Data.OrderService.set_path(\"/app/" + ServicePath + "\");", script);
            Assert.Contains("Describe:function(order,ids,note,succeededCallback, failedCallback, userContext) {\nreturn this._invoke(this._get_path(), 'Describe',false,{order:order,ids:ids,note:note}", script);
            // Static methods are defined directly on the service object, with their own callback
            // parameter names.
            Assert.Contains("Web.Tests.Data.OrderService.Add= function(a,b,onSuccess,onFailed,userContext)", script);
            Assert.DoesNotContain("NotAWebMethod", script);
        }

        [Fact]
        public void ApiGatewayRefusesAGetAsNotPost()
        {
            // This request, made without setting a method, is refused by the gateway as not a
            // POST, with the code MethodType.
            var parameter = new ApiParameter(new HttpRequest("ApiGateway.gspx", "http://127.0.0.1/_Sys/Api/ApiGateway.gspx", ""));
            Assert.Equal("MethodType", Assert.Throws<ApiException>(() => new ApiGateway().Validator(parameter)).Code_Str);
        }
    }
}
