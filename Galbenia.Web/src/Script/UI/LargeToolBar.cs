/*
 * A ToolBar variant that gives the bar, the handle and the separators the "Large" CSS classes and
 * uses "LargeToolBar" as its client script type; layout and item rendering come unchanged from
 * ToolBar.
 */
namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// LargeToolBar 工具栏的摘要说明。
	/// </summary>
  [ChildType(new System.Type[]
            {
                typeof(ToolItem),
            },
            TypeName="LargeToolItem")]
	public class LargeToolBar : ToolBar
	{
	protected override string GetCssClass()
	{
		return "LargeToolBar";
	}
	protected override string GetScriptTypeName()
	{
		return "LargeToolBar";
	}

	protected override string GetToolBarHandleCssClass()
	{
		return "LargeToolBarHandle";
	}

	protected override string GetToolSeperatorCssClass()
	{
		return "LargeToolSeperator";
	}
  }
}
