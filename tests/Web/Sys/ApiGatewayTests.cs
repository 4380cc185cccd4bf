/*
 * Defines an open API and a plain [WebService] class, then posts forms to the API gateway page on
 * two hosts and checks the JSON result codes. OrderAddApi's Invoke_Before stores "appid/version",
 * which Invoke returns as the result's message, so Invoke_Before must run first. The SysSite tests
 * cover a registered open API, the refusal of GET and the mapping of faults to codes. The
 * ServiceSite test sends a name that points at a web method, and the gateway forwards the content
 * as that method's body.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Galbenia.Web.Ajax;
using Galbenia.Web.Api;
using Newtonsoft.Json.Linq;
using Web.Tests.Services;
using Xunit;

namespace Web.Tests.Sys
{
    /// <summary>The open API "order.add": adds two numbers of the posted content.</summary>
    public class OrderAddApi : IOpenApi
    {
        private string before;

        public void Invoke_Before(ApiParameter apiParameter)
        {
            // With appid "shop" and version "1.0", this stores "shop/1.0".
            before = apiParameter.AppID + "/" + apiParameter.Version;
        }

        public ApiResultInfo Invoke(ApiParameter apiParameter)
        {
            JObject content = JObject.Parse(apiParameter.Content);
            if (content["a"] == null)
            {
                // The test shows this becoming code ApiMethodParameterError with Msg "13,a is
                // missing".
                ApiCode.ApiMethodParameterError.ThrowExcption("a is missing");
            }
            // With a=2 and b=40, the content is "42".
            return new ApiResultInfo(ApiCode.SUCCESS.ToString(), before, ((int)content["a"] + (int)content["b"]).ToString());
        }

        public void Invoke_After(ApiParameter apiParameter)
        {
        }
    }

    [WebService]
    public class StockService
    {
        [WebMethod(NeedLogin = false)]
        public string Reserve(string product, int quantity)
        {
            // quantity 3 and product "tea" give "3 x tea".
            return quantity + " x " + product;
        }
    }

    [Collection("Web.Sys")]
    public class ApiGatewayTests
    {
        private const string Gateway = "/_Sys/Api/ApiGateway.gspx";
        private readonly SysSite site;

        public ApiGatewayTests(SysSite site)
        {
            this.site = site;
        }

        private JObject Call(Dictionary<string, string> form)
        {
            Reply reply = site.PostForm(Gateway, form);
            // Every gateway reply, success or fault, is checked for the JSON content type.
            Assert.Equal("application/json; charset=utf-8", reply.Headers["Content-Type"]);
            return JObject.Parse(reply.Text);
        }

        /// <summary>The posted form becomes an ApiParameter, the method registered under its upper-case name answers, the result is JSON.</summary>
        [Fact]
        public void PostedFormIsAnsweredByTheRegisteredOpenApi()
        {
            // The mixed-case name "Order.Add" still reaches the API.
            JObject result = Call(new Dictionary<string, string> { { "method", "Order.Add" }, { "appid", "shop" }, { "version", "1.0" },
                { "isencry", "0" }, { "content", "{\"a\":2,\"b\":40}" } });

            Assert.Equal("SUCCESS", (string)result["Code"]);
            Assert.Equal("shop/1.0", (string)result["Msg"]);
            Assert.Equal("42", (string)result["Content"]);
            Assert.Equal("RSA2", (string)result["SignType"]);
        }

        /// <summary>A GET is refused before any method is looked up; an ApiException and any other fault become their codes.</summary>
        [Fact]
        public void RefusalsAndFaultsBecomeResultCodes()
        {
            // A GET is answered with code MethodType.
            JObject result = JObject.Parse(site.Get(Gateway + "?method=order.add").Text);
            Assert.Equal("MethodType", (string)result["Code"]);
            Assert.Contains("仅支持Post", (string)result["Msg"]);

            result = Call(new Dictionary<string, string> { { "method", "order.add" }, { "content", "{\"b\":1}" } });
            Assert.Equal("ApiMethodParameterError", (string)result["Code"]);
            Assert.Equal("13,a is missing", (string)result["Msg"]);

            // Content that is not JSON makes JObject.Parse throw, and the gateway maps that fault
            // to ExceptionError.
            result = Call(new Dictionary<string, string> { { "method", "order.add" }, { "content", "not json" } });
            Assert.Equal("ExceptionError", (string)result["Code"]);
            Assert.Equal("请求异常，请确认后重试！", (string)result["Msg"]);
        }
    }

    /// <summary>The gateway as web/'s start sets it up.</summary>
    [Collection("ServiceSite")]
    public class ApiGatewayStartTests
    {
        private readonly ServiceSite site;

        public ApiGatewayStartTests(ServiceSite site)
        {
            this.site = site;
        }

        /// <summary>An unregistered name goes to the framework's FXAPI.WEBMETHOD, which calls the web method the name points at with the content as its body.</summary>
        [Fact]
        public void OtherMethodsReachTheWebMethodWithTheContentAsBody()
        {
            // The method name is a web method's .ajax path, and the content is the JSON body for
            // its parameters.
            string form = "method=" + Uri.EscapeDataString("Web.Tests/Web.Tests.Sys.StockService.ajax/Reserve") + "&content=" + Uri.EscapeDataString("{\"product\":\"tea\",\"quantity\":3}");
            JObject result = JObject.Parse(site.Send("POST", "/_Sys/Api/ApiGateway.gspx", null, "application/x-www-form-urlencoded", Encoding.UTF8.GetBytes(form)).Body);

            Assert.Equal("SUCCESS", (string)result["Code"]);
            // Content holds the web method's result in its JSON-encoded form, a quoted string.
            Assert.Equal("\"3 x tea\"", (string)result["Content"]);
        }
    }
}
