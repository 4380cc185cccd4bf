/*
 * Contract for looking up localized text, either by name or by name with arguments filled into the
 * text found.
 */
namespace Galbenia.Web.Localization
{
    /// <summary>
    /// 本地化字符串，找不到资源时返回名称本身
    /// </summary>
    public interface IStringLocalizer
    {
        string this[string name] { get; }

        /// <summary>
        /// 资源文字作为格式串，arguments填入其中
        /// </summary>
        string this[string name, params object[] arguments] { get; }
    }
}
