/*
 * Contract with one parameterless hook, BeforeUpdate, which returns nothing.
 */
namespace Galbenia.Web.Script.Content
{
	public interface ICustomViewBeforeUpdate
	{
		void BeforeUpdate();
	}
}
