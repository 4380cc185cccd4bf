/*
 * Options for finding resources and choosing a culture, plus helpers that look up framework text
 * and fill arguments into it.
 */
using System;
using System.Globalization;

namespace Galbenia.Web.Localization
{
    /// <summary>
    /// 区域选项，Culture为空时使用当前线程的CurrentUICulture
    /// </summary>
    public class CultureOptions
    {
        public CultureInfo Culture { get; set; }
    }

    /// <summary>
    /// 本地化资源的位置: ResourceSource(资源类型)或BaseName+Location(资源基名称+程序集名称)
    /// </summary>
    public class LocalizetionOptions : CultureOptions
    {
        public Type ResourceSource { get; set; }

        public string BaseName { get; set; }

        public string Location { get; set; }
    }

    public static class LocalizationExtensions
    {
        /// <summary>
        /// 取框架资源中的本地化文字，args按格式串填入(文字中没有占位符时以“：”接在后面)
        /// </summary>
        public static string ToLang(this string text, params object[] args)
        {
            var localizetion = new Galbenia.Web.MVC.GalbeniaLocalizetion();
            // Each call builds the framework's factory name and options anew and reads the text
            // through GalbeniaWebApp.Lang.
            return GalbeniaWebApp.Lang(localizetion.LocalizerFactoryName, localizetion.Options)[text, args];
        }

        internal static string Format(string format, object[] args)
        {
            // Null or empty args leave the text unchanged, braces included.
            if (args == null || args.Length == 0)
            {
                return format;
            }
            // "{0" marks a format string. Otherwise the arguments follow a full-width colon, so
            // "Failed" with ("x", 3) gives "Failed：x,3".
            return format.Contains("{0") ? string.Format(format, args) : format + "：" + string.Join(",", args);
        }
    }
}
