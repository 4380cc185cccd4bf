/*
 * A page whose parameters arrive as a typed T. The constructor creates a fresh T, so pageParams is
 * never null before SetPageParams runs. The override converts the dictionary instead of storing
 * it, which leaves ContextParams null.
 */
using System.Collections.Generic;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// 带页面参数的页面派生类型
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Page<T>:Page
        where T:new()
    {
        protected T pageParams;

        public Page()
        {
            pageParams = new T();
        }

        public override void SetPageParams(IDictionary<string, object> pageParams)
        {
            this.pageParams = ConvertToType<T>(pageParams);
        }
    }
}
