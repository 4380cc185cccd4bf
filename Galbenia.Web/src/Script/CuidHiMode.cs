/*
 * Two CuidHi modes to choose between: Custom and Galbenia.
 */
namespace Galbenia.Web.Script
{
	public enum CuidHiMode
	{
		Custom,

		Galbenia
	}
}
