/*
 * Raises a script tag error that names the required attribute the tag lacks, and keeps that name
 * for callers in MissingAttribute.
 */
namespace Galbenia.Web.Script
{
    /// <summary>
    /// 这个标签必须包含指定名字的属性
    /// </summary>
    public class MissingAttributeException : ScriptTagException
    {
        private string missingAttribute;

        public MissingAttributeException(string missingAttribute)
            : base("这个标签必须有“" + missingAttribute + "”属性")
        {
            this.missingAttribute = missingAttribute;
        }

        public string MissingAttribute
        {
            get { return missingAttribute; }
        }
    }
}
