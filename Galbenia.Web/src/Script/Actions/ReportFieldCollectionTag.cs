/*
 * A base tag for collections of report fields that must sit inside a Report action. Each read of
 * ReportAction searches the ancestors again without caching, and throws ScriptTagException when no
 * Report is found. DoTag does that same check before rendering its body. That ensures the body's
 * Field tags, which call Add, have a report to write to.
 */
namespace Galbenia.Web.Script.Actions
{
    /// <summary>
    /// 套打操作标签
    /// </summary>
    public abstract class ReportFieldCollectionTag : Tag
    {
        /// <summary>
        /// 把字段添加到操作项中
        /// </summary>
        /// <param name="field"></param>
        public abstract void Add(ReportField field);

        private Report GetReportAction()
        {
            Report report = (Report)this.FindAncestorWithType(typeof(Report));
            if (report == null)
            {
                throw new ScriptTagException("该标签必须在 ReportAction 标签中");
            }
            return report;
        }

        protected Report ReportAction
        {
            get { return GetReportAction(); }
        }

        public override void DoTag(HtmlTextWriter writer)
        {
            // The result is unused, because the call exists only to throw early when no enclosing
            // Report exists.
            Report report = GetReportAction();
            InvokeBody(writer);
        }
    }
}
