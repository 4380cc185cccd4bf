/*
 * Converts a client-side parameter object to the requested .NET type, then validates the result
 * under the parameter's name. If validation fails it throws an exception carrying the validation
 * messages.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Validation;
using System;
using System.Collections.Generic;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// 把客户端JS对象转换为强类型.NET对象的转换器.
    /// </summary>
    public class ParamsConverter : IObjectConverter
    {
        JavaScriptSerializer serializer;
        string parameterName;
        public ParamsConverter(JavaScriptSerializer serializer,string parameterName)
        {
            this.serializer = serializer;
            this.parameterName = parameterName;
        }
        public object ConvertObjectToType(object o, Type type)
        {
            var result = Galbenia.Web.Ajax.Serialization.ObjectConverter.ConvertObjectToType(o, type, serializer, "");
            // A plain dictionary target skips validation, so untyped parameters pass through
            // exactly as converted.
            if (type != typeof(IDictionary<string, object>))
            {
                ValidationResults validationResults = new ValidationResults();
                Galbenia.Web.Validation.ValidationManager.Validate(type, result, parameterName, validationResults);
                if (!validationResults.IsValid)
                {
                    throw new Exception(string.Format("查询参数“{0}”验证失败：\n{1}", parameterName, validationResults.ToString()));
                }
            }
            return result;
        }
    }
}
