namespace Galbenia.Web.Api
{
    /// <summary>
    /// 默认开发接口(FXAPI.WEBMETHOD)：方法名为Web服务路径，请求内容为其参数
    /// </summary>
    public class WebMethodApi : IOpenApi
    {
        public void Invoke_Before(ApiParameter apiParameter)
        {
        }

        public ApiResultInfo Invoke(ApiParameter apiParameter)
        {
            return new ApiResultInfo(ApiCode.SUCCESS.ToString(), string.Empty, new ApiGateway().InvokeApi(apiParameter));
        }

        public void Invoke_After(ApiParameter apiParameter)
        {
        }
    }
}
