/*
 * Looks up a localized string by language ID through GalbeniaWebApp.Lang, falling back to the
 * given text.
 */
using Galbenia.Web;
using Galbenia.Web.Localization;
using Galbenia.Web.MVC;

namespace Galbenia.Language
{
    /// <summary>
    /// 界面文字的多语言
    /// </summary>
    public static class AppLanguage
    {
        /// <summary>
        /// 按语言ID取当前语言的文字，没有对应资源时返回text
        /// </summary>
        public static string GetText(string langId, string text)
        {
            if (string.IsNullOrEmpty(langId))
            {
                return text;
            }
            var localizetion = new GalbeniaLocalizetion();
            string value = GalbeniaWebApp.Lang(localizetion.LocalizerFactoryName, localizetion.Options)[langId];
            // A lookup that returns the key itself is treated as having no resource, so the
            // caller's text is used.
            return value == langId ? text : value;
        }
    }
}
