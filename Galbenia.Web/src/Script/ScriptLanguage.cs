namespace Galbenia.Web.Script
{
    /// <summary>
    /// Placement values of a ScriptProperty: None (0) keeps the include in order, After (1) moves it after the others.
    /// </summary>
    public static class ScriptLanguage
    {
        public const int None = 0;
    }
}
