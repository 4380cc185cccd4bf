namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 表格打印及数据导出Ocx的生存容器
	/// </summary>
	public class CPrintWriteData : WebControlEx
	{
		/// <summary>
		/// 获取用于脚本定义的类型名
		/// </summary>
		/// <returns></returns>
		protected override string GetScriptTypeName()
		{
			return "CPrintWriteData";
		}

		/// <summary>
		/// 输出控件开始部分
		/// </summary>
		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender(writer);
			writer.WriteBeginDiv();
		}

		/// <summary>
		/// 输出控件结束部分
		/// </summary>
		protected override void EndRender(HtmlTextWriter writer)
		{
			// The container div is hidden before base.EndRender writes its style, so it exists
			// only as a script host.
			Style.Visible = false;
			base.EndRender(writer);
			writer.WriteEndTag();
		}
	}
}
