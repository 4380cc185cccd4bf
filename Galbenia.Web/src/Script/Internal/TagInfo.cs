/*
 * Holds what is recorded for a client ID: the tag script and its page's script path, plus optional
 * details about the parent page.
 */
namespace Galbenia.Web.Script.Internal
{
    /// <summary>
    /// 记录客户端控件对应的标记脚本及所在页面信息
    /// </summary>
	internal class TagInfo
	{
		public readonly TagScript TagScript;
		public readonly string ScriptPath;
		public string ParentScriptPath;
		public string ParentRunParamsName;

		public TagInfo(TagScript tagScript, string scriptPath)
		{
			this.TagScript = tagScript;
			this.ScriptPath = scriptPath;
		}
	}
}
