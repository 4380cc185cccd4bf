namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 可视表格（不可调整行列宽）
	/// </summary>
	public class VisualGrid : Grid
	{
		/// <summary>
		/// 行高
		/// </summary>
		public int RowHeight
		{
			get
			{
				return rowHeight;
			}
			set
			{
				rowHeight = value;
			}
		}
		private int rowHeight = 30;


		/// <summary>
		/// 构造
		/// </summary>
		public VisualGrid()
		{
		}

		/// <summary>
		/// 获取脚本类型名
		/// </summary>
		/// <returns></returns>
		protected override string GetScriptTypeName()
		{
			return "VisualGrid";
		}

		/// <summary>
		/// 初始化脚本
		/// </summary>
		protected override void InitScript()
		{
			base.InitScript();

			// The third argument is the default; when rowHeight still equals 30 the property is
			// presumably left out of the client script.
			AddScriptProperty("rowHeight", rowHeight, 30);
		}
	}
}
