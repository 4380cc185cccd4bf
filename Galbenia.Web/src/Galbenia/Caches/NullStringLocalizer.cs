/*
 * A localizer that translates nothing: the name itself is the text, and with arguments the name is
 * used as the format for LocalizationExtensions.Format.
 */
using Galbenia.Web.Localization;

namespace Galbenia.Caches
{
    /// <summary>
    /// 没有本地化服务时使用: 原样返回名称
    /// </summary>
    public class NullStringLocalizer : IStringLocalizer
    {
        public string this[string name]
        {
            get { return name; }
        }

        public string this[string name, params object[] arguments]
        {
            get { return LocalizationExtensions.Format(name, arguments); }
        }
    }
}
