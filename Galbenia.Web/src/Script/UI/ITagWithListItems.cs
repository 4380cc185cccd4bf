/*
 * Exposes a tag's ListItemCollection through a get-only Items property.
 */
namespace Galbenia.Web.Script.UI
{
	public interface ITagWithListItems
	{
		ListItemCollection Items
		{
			get;
		}
	}
}
