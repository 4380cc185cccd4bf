/*
 * Converts an untyped deserialized value to the given type with the Ajax ObjectConverter, creating
 * a new JavaScriptSerializer for each call.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Ajax.Serialization;



namespace Galbenia.Web.Api
{
    /// <summary>
    /// API工厂
    /// </summary>
    public static class ApiParamsConvert
    {
        //编写一个方法，传入一个object，返回给调用者类型的值
        public static object ConvertObjectToType(object value, Type paramType)
        {
            return ObjectConverter.ConvertObjectToType(value,
                      paramType,
                      JavaScriptSerializer.CreateInstance(), ""
                 );
        }
    }
}
