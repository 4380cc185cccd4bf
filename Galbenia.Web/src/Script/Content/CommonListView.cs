/*
 * A list-view base that stores per-column width text and two client-side script handlers, one for
 * a single click on a row and one for a double click. When the client script is set up, it passes
 * both handlers on as the rowClick and rowDblClick events. It also replaces the page-size
 * calculation with an empty step, so subclasses go straight to rendering the table contents.
 */
using System.Web;
using System.Web.UI;
using Galbenia.Web.Metadata.TableInfo;
using Galbenia.Data.Common;

namespace Galbenia.Web.Script.Content
{
	public abstract class CommonListView : CustomListView
	{
		#region =========  表格宽度  ==========

		/// <summary>
		/// 各列宽度
		/// </summary>
		public string ColumnWidth
		{
			get
			{
				return this.columnWidth;
			}
			set
			{
				this.columnWidth = value;
			}
		}


		#endregion

		#region =========  事件  ==========

		/// <summary>
		/// 在客户端选中行时触发的脚本
		/// </summary>
		public string OnRowClick
		{
			get { return this.onRowClick; }
			set { this.onRowClick = value; }
		}

		/// <summary>
		/// 在客户端双击行时触发的脚本
		/// </summary>
		public string OnRowDblClick
		{
			get { return this.onRowDblClick; }
			set { this.onRowDblClick = value; }
		}

		#endregion

		#region =========  属性变量定义  ==========

		private string onRowClick;
		private string onRowDblClick;

		/// <summary>
		/// 定宽的列
		/// </summary>
		private string columnWidth;

		/// <summary>
		/// 列模板
		/// </summary>
		protected ListTemplate listTemplate = null;

		#endregion

		#region =========  重写以下方法  ==========

		/// <summary>
		/// 初始化脚本
		/// </summary>
		protected override void InitScript()
		{
			base.InitScript();

			// These events are added only after base.InitScript has run. The handler text is
			// passed on unchanged, so an unset property passes null.
			this.AddScriptEvent("rowClick", onRowClick);
			this.AddScriptEvent("rowDblClick", onRowDblClick);
		}

		/// <summary>
		/// 计算要显示多少行
		/// </summary>
		protected override void DoCalculatePageSize()
		{
			//对于这种情况的子类不需要额外操作，直接开始显示表格内容即可
		}

		#endregion

	}
}
