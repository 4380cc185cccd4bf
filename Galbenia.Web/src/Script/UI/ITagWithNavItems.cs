/*
 * Exposes a tag's NavItemCollection through a get-only Items property.
 */
namespace Galbenia.Web.Script.UI
{
	public interface ITagWithNavItems
	{
		NavItemCollection Items
		{
			get;
		}
	}
}
