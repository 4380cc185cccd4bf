/*
 * Server-side splitter controls that do no splitting themselves. SplitterBase renders a div, marks
 * the page as having config data, and hands the expand and drag state, the ignore IDs and the
 * event handler names to client script. VSplitter and HSplitter add a mode, the IDs of the two
 * sides and a minimum size, and send them to the "VSplitter" and "HSplitter" scripts. The
 * properties only store values until InitScript copies them into script properties.
 */
using System.Web.UI;
using Galbenia.Web.Script;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 分隔框控件，只是为控制折叠和事件所用，本身并不具有分割的功能
	/// </summary>
	public class SplitterBase : WebControlEx
	{
		/// <summary>
		/// These hold client-side handler names, which are sent as the "toggle" and "dragEnd"
		/// script events.
		/// </summary>
		private string
			onToggle,
			onDragEnd;
		/// <summary>
		/// 折叠/展开事件
		/// </summary>
		public string OnToggle
		{
			get
			{
				return onToggle;
			}
			set
			{
				onToggle = value;
			}
		}

		private bool isExpanded = true;
		/// <summary>
		/// 是否展开
		/// </summary>
		public bool IsExpanded
		{
			get
			{
				return isExpanded;
			}
			set
			{
				isExpanded = value;
			}
		}

		private bool allowDrag = true;
		/// <summary>
		/// 是否可拖动
		/// </summary>
		public bool AllowDrag
		{
			get
			{
				return allowDrag;
			}
			set
			{
				allowDrag = value;
			}
		}
		/// <summary>
		/// 拖动结束事件
		/// </summary>
		public string OnDragEnd
		{
			get
			{
				return onDragEnd;
			}
			set
			{
				onDragEnd = value;
			}
		}

		/// <summary>
		/// 如果会影响尺寸改变的控件，这些控件的Id，需要用ID列表
		/// </summary>
		public string IgnoreIds
		{
			get;
			set;
		}

		public override void DoTag(HtmlTextWriter writer)
		{
			// The flag is set before base.DoTag, so it is already on the page when the base tag
			// processing runs.
			Page.HasConfigData = true;
			base.DoTag(writer);
		}

		/// <summary>
		/// 初始化脚本
		/// </summary>
		protected override void InitScript()
		{
			base.InitScript();
			// isExpanded and allowDrag get a third argument of true, the same as their field
			// initializers; minWidth and minHeight below do the same with 70.
			AddScriptProperty("isExpanded", isExpanded, true);
			AddScriptProperty("allowDrag", allowDrag, true);
			AddScriptProperty("ignoreIds", IgnoreIds);
			AddScriptEvent("toggle", onToggle);
			AddScriptEvent("dragEnd", onDragEnd);
		}

		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender (writer);
			writer.WriteBeginDiv();
		}
		protected override void EndRender(HtmlTextWriter writer)
		{
			base.EndRender (writer);
			writer.WriteEndTag();
		}
	}
	/// <summary>
	/// 垂直方向的分割框
	/// </summary>
	public class VSplitter : SplitterBase
	{
		protected override string GetCssClass()
		{
			// HideLeft adds the "VLeft" class; every other mode gives plain "VSplitterEx".
			return (mode != VSplitterMode.HideLeft) ? "VSplitterEx" : "VSplitterEx VLeft";
		}

		protected override string GetScriptTypeName()
		{
			return "VSplitter";
		}

		private VSplitterMode mode;
		/// <summary>
		/// 分割条的模式
		/// </summary>
		public VSplitterMode Mode
		{
			get
			{
				return mode;
			}
			set
			{
				mode = value;
			}
		}

		private string forLeft;
		/// <summary>
		/// 左半边的对象
		/// </summary>
		public string ForLeft
		{
			get
			{
				return forLeft;
			}
			set
			{
				forLeft = value;
			}
		}

		private string forRight;
		/// <summary>
		/// 右半边的对象
		/// </summary>
		public string ForRight
		{
			get
			{
				return forRight;
			}
			set
			{
				forRight = value;
			}
		}

		/// <summary>
		/// Defaults to 70, the same value InitScript passes as the third argument for minWidth.
		/// </summary>
		private int minWidth = 70;
		/// <summary>
		/// 左边或者右边能够缩小宽度的最小值
		/// </summary>
		public int MinWidth
		{
			get
			{
				return minWidth;
			}
			set
			{
				minWidth = value;
			}
		}

		protected override void InitScript()
		{
			base.InitScript ();
			AddScriptProperty("mode", mode, VSplitterMode.HideLeft);
			AddScriptProperty("forLeft", forLeft);
			AddScriptProperty("forRight", forRight);
			AddScriptProperty("minWidth", minWidth, 70);
		}
	}
	/// <summary>
	/// 水平方向的分割框
	/// </summary>
	public class HSplitter : SplitterBase
	{
		protected override string GetCssClass()
		{
			// HideDown adds the "HBottom" class; every other mode gives plain "HSplitterEx".
			return (mode != HSplitterMode.HideDown) ? "HSplitterEx" : "HSplitterEx HBottom";
		}

		protected override string GetScriptTypeName()
		{
			return "HSplitter";
		}

		protected override void InitScript()
		{
			base.InitScript ();
			// Where VSplitter sends forLeft, forRight and minWidth, this sends forUp, forDown and
			// minHeight; mode takes HideDown as its third argument.
			AddScriptProperty("mode", mode, HSplitterMode.HideDown);
			AddScriptProperty("forUp", forUp);
			AddScriptProperty("forDown", forDown);
			AddScriptProperty("minHeight", minHeight, 70);
		}

		private HSplitterMode mode;
		/// <summary>
		/// 分割条的模式
		/// </summary>
		public HSplitterMode Mode
		{
			get
			{
				return mode;
			}
			set
			{
				mode = value;
			}
		}

		private string forUp;
		/// <summary>
		/// 上边的对象
		/// </summary>
		public string ForUp
		{
			get
			{
				return forUp;
			}
			set
			{
				forUp = value;
			}
		}

		private string forDown;
		/// <summary>
		/// 下边的对象
		/// </summary>
		public string ForDown
		{
			get
			{
				return forDown;
			}
			set
			{
				forDown = value;
			}
		}

		private int minHeight = 70;
		/// <summary>
		/// 上边或者下边能够缩小高度的最小值
		/// </summary>
		public int MinHeight
		{
			get
			{
				return minHeight;
			}
			set
			{
				minHeight = value;
			}
		}
	}
}
