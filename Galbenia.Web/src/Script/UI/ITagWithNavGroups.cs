/*
 * Exposes a tag's NavGroupCollection through a get-only Items property.
 */
namespace Galbenia.Web.Script.UI
{
	public interface ITagWithNavGroups
	{
		NavGroupCollection Items
		{
			get;
		}
	}
}
