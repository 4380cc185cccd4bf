/*
 * Lets an object receive its Location.
 */
namespace Galbenia.Web.Script
{
	public interface ILocationAware
	{
		void SetLocation(Location location);
	}
}
