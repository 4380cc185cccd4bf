using System;
using Galbenia.Web.Common;
using Galbenia.Web.Script.Diagnostics;
using Galbenia.Web.Script.Internal;
using Galbenia.Web.Script.Invoking;
using Galbenia.Web.Script.UI;

namespace Galbenia.Web.Script
{
    /// <summary>提供动态添加属性标签的基类。
    /// 任何使用 <see cref="DynaTag" /> 的对象都可以使用代码动态设置属性。
    /// </summary>
    public abstract class DynaTag : Tag, IDynaTag
    {
        /// <summary>设置标签属性</summary>
        /// <param name="name">属性名称</param>
        /// <param name="value">属性值</param>
        public abstract void SetAttribute(string name, object value);

        /// <summary>获取对应<paramref name="name" />的属性类型</summary>
        /// <param name="name">属性名称</param>
        /// <returns>属性类型</returns>
        public Type GetAttributeType(string name)
        {
            // Every attribute is reported as object, so values reach SetAttribute without any
            // conversion.
            return typeof(object);
        }
    }
}
