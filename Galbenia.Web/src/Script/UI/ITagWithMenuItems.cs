/*
 * Exposes a tag's MenuItemCollection through a get-only Items property.
 */
namespace Galbenia.Web.Script.UI {
	public interface ITagWithMenuItems
	{
		MenuItemCollection Items
		{
			get;
		}
	}
}
