/*
 * Stores selector templates as JSON files of kind "selector", kept per user through the base
 * store.
 */
namespace Galbenia.Web.Script.UI
{
    class SelectorConfigJsonFileStore : UIConfigJsonFileStore
    {
        /// <summary>
        /// 配置种类
        /// </summary>
        internal const string ConfigKind = "selector";

        /// <summary>
        /// 构造
        /// </summary>
        public SelectorConfigJsonFileStore()
            : base("selector")
        {
        }

        /// <summary>
        /// Returns only the file path and discards the cache id, so callers can delete the file
        /// directly.
        /// </summary>
        public string GetConfigFilename(string elementId)
        {
            string cacheId;
            return base.GetConfigFilename(elementId, out cacheId);
        }
    }
}
