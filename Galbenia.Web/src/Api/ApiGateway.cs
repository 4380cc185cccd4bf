/*
 * Serves an external API request: builds an ApiParameter from the posted form, requires POST,
 * resolves an IOpenApi from the IoC container by method name and runs its Before, Invoke and After
 * steps. The result, or an ApiResultInfo built from any exception, is written as UTF-8 JSON.
 * InvokeApi lets an implementation forward a call to an Ajax web-service method, given by path and
 * JSON body.
 */
using Galbenia.Dependency;
using Galbenia.Web.Script;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Ajax.Serialization;

namespace Galbenia.Web.Api
{
    /// <summary>
    /// API 网关
    /// </summary>
    public class ApiGateway : BinaryContent
    {
        /// <summary>
        /// IOC容器
        /// </summary>
        private IIocManager Manger = IocManager.Instance;

        public ApiGateway()
        {
            
        }
        /// <summary>
        /// 验证请求参数合法性
        /// </summary>
        /// <param name="parameter"></param>
        public void Validator(ApiParameter parameter)
        {
            // The check upper-cases the verb first, so "post" is accepted as well as "POST".
            if (!parameter.MethodType.ToUpper().Equals("POST"))
            {
                throw new ApiException("MethodType", "不支持的Http请求类型，仅支持Post请求方式");
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            ApiResultInfo apiResult = null;

            try
            {
                ApiParameter apiParameter = new ApiParameter(Request);
                Validator(apiParameter);

                IOpenApi openApi;
                // Registrations are keyed by the upper-cased method name, so "order.query" is
                // looked up as "ORDER.QUERY". Unregistered names fall back to the
                // "FXAPI.WEBMETHOD" registration.
                if (Manger.IsRegistered(apiParameter.MethodName.ToUpper()))
                {
                    openApi = Manger.Resolve<IOpenApi>(apiParameter.MethodName.ToUpper());
                }
                else
                {
                    openApi = Manger.Resolve<IOpenApi>("fxapi.webmethod".ToUpper());
                }

                // The null-conditional calls mean that a null resolution leaves apiResult null,
                // which is written below as code "NULL".
                openApi?.Invoke_Before(apiParameter);
                //根据不同的方法类型，初始不同的接口
                apiResult = openApi?.Invoke(apiParameter);
                openApi?.Invoke_After(apiParameter);
            }
            catch (ApiException ex)
            {
                //参数异常
                apiResult = new ApiResultInfo(ex.Code_Str, $"{ex.Code},{ex.Msg}");
            }
            catch (Exception ex)
            {
                //代码异常
                apiResult = new ApiResultInfo(ApiCode.ExceptionError.ToString(), "请求异常，请确认后重试！")
                {
                    Content = ex.Message
                };
            }

            // Anything the API steps wrote to the response is discarded before the JSON result is
            // written.
            Response.Clear();
            Response.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            Response.ContentType = "application/json; charset=utf-8";

            string content = JsonConvert.SerializeObject(apiResult??new ApiResultInfo(ApiCode.NULL.ToString(), "NULL"));
            Response.Write(content);

            End();
        }

        /// <summary>
        /// MethodName serves as the service path, and the method is the part after the last "/".
        /// "svc/order/getlist" looks up the service with the full string and the method "getlist".
        /// ApiParameter lower-cases this name. The body is deserialized into a name-to-value map
        /// and passed to the context-free InvokeMethod, which returns JSON text.
        /// </summary>
        public string InvokeApi(ApiParameter apiParameter)
        {
            string classPath = apiParameter.MethodName;
            WebServiceData webServiceData = WebServiceData.GetWebServiceData(classPath);

            string methodName = classPath.Substring(classPath.LastIndexOf("/") + 1);

            WebServiceMethodData webServiceMethodData = webServiceData.GetMethodData(methodName);

            JavaScriptSerializer serializer = webServiceMethodData.Owner.Serializer;

            var rawParams = serializer.Deserialize<IDictionary<string, object>>(apiParameter.Body);
            return AjaxHandler.InvokeMethod(webServiceMethodData, rawParams);
        }
    }
}
