/*
 * Writes no markup of its own. It only emits a script include for the printing script cprint.js,
 * with the path resolved as a Galbenia web resource URL.
 */
namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 报表打印控件
	/// </summary>
	public class CPrintOCX : WebControl
	{
		/// <summary>
		/// 输出控件
		/// </summary>
		/// <param name="writer"></param>
		protected override void Render(HtmlTextWriter writer)
		{
            var scriptProperty = new ScriptProperty(Page.GetGalbeniaWebResourceUrl("UI/Report/cprint.js"), "text/javascript", ScriptLanguage.None);
            writer.WriteScriptInclude(scriptProperty);
		}
	}
}
