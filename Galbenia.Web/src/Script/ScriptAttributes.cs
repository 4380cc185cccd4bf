using System;
using System.Web;
using System.Web.UI;
using Newtonsoft.Json;
using Galbenia.Script.Serialization;
using Galbenia.Web.Bootstrap;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// 需要登录 标记特性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NeedLoginAttribute : Attribute
    {
    }


    /// <summary>
    /// 不需要登录 标记特性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NoNeedLoginAttribute : Attribute
    {
    }
}
