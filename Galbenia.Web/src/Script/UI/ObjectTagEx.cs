namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 表格打印及数据导出Ocx包装扩展类（脚本定义类型继承扩展）
	/// </summary>
	public class ObjectTagEx : ObjectTag
	{

		/// <summary>
		/// 初始化脚本
		/// </summary>
		protected override void InitScript()
		{
			base.InitScript();

			// The extension script is registered after the base init, so it loads alongside the
			// base script definitions.
			Page.RegisterGalbeniaScriptResourceInclude("js/controlsEx.js");
		}
	}
}
