/*
 * A ToolBar variant that drops the built-in CSS classes: it returns null for the bar, handle and
 * separator classes but keeps the client script type "ToolBar".
 */
using System.Web.UI;
using Galbenia.Web.Script;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// CustomToolBar 工具栏的摘要说明。
	/// </summary>
  [ChildType(new System.Type[]
            {
                typeof(ToolItem),
            },
            TypeName="CustomToolItem")]
	public class CustomToolBar : ToolBar
	{
  protected override string GetCssClass()
  {
	  return null;
  }
	protected override string GetScriptTypeName()
	{
		return "ToolBar";
	}

	protected override string GetToolBarHandleCssClass()
	{
		return null;
	}

	protected override string GetToolSeperatorCssClass()
	{
		return null;
	}
  }
}
