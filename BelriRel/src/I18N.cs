using System.Collections;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace BelriRel
{
    /// <summary>
    /// The language of the user interface. The program's texts are written in Simplified Chinese, the one
    /// language it offers; CurrentLanguage sets the UI culture of the program's threads.
    /// </summary>
    public static class I18N
    {
        private static CultureInfo[] languages;
        private static string currentLanguage;

        /// <summary>The languages offered, as cultures (Name is the code, NativeName the name shown).</summary>
        public static IEnumerable LanguageIndex
        {
            get { return languages; }
        }

        public static void Initialize()
        {
            languages = new[] { CultureInfo.GetCultureInfo("zh-CN") };
            CurrentLanguage = languages[0].Name;
        }

        /// <summary>The code of the language in use; a code that is not offered selects the first language.</summary>
        public static string CurrentLanguage
        {
            get { return currentLanguage; }
            set
            {
                CultureInfo culture = languages.FirstOrDefault(c => c.Name == value) ?? languages[0];
                currentLanguage = culture.Name;
                CultureInfo.DefaultThreadCurrentUICulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }
    }
}
