/*
 * A script handler that puts one router on the page info of every script context it returns. The
 * router is held in a static field, so RegisterRouter sets it for all handler instances, and it
 * should be called before requests are handled.
 */
using Galbenia.Web.Script;

namespace Galbenia.Web.Script
{
    public class DynamicHandler : ScriptHandler
    {
        /// <summary>
        /// Shared by all instances; a later registration replaces the earlier one.
        /// </summary>
        private static ScriptRouter srouter;

        protected override ScriptContext ScriptContext
        {
            get
            {
                ScriptContext context = base.ScriptContext;
                context.PageInfo.Router = srouter;
                return context;
            }
        }

        public static void RegisterRouter(ScriptRouter router)
        {
            srouter = router;
        }
    }

}
