/*
 * Holds the reflection ParameterInfo of one web service method parameter, assigned once in the
 * constructor.
 */
using System.Reflection;

namespace Galbenia.Configuration
{
    /// <summary>
    /// Web服务方法的参数信息
    /// </summary>
    public class WebServiceParameterData
    {
        public WebServiceParameterData(ParameterInfo parameterInfo)
        {
            ParameterInfo = parameterInfo;
        }

        public ParameterInfo ParameterInfo { get; private set; }
    }
}
