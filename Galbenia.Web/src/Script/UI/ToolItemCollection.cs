/*
 * A plain List of ToolItem that holds a toolbar's items and its aligned groups.
 */
using System.Collections.Generic;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// ToolBarCollection 工具条集合
	/// </summary>
	public sealed class ToolItemCollection : List<ToolItem>
	{
		public ToolItemCollection()
		{
		}
	}
}
