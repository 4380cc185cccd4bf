/*
 * Passes an untyped state object into pager data.
 */
namespace Galbenia.Web.Script
{
	public interface IPagerDataState
	{
		void SetState(object state);
	}
}
