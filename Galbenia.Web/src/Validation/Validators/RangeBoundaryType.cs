/*
 * Lists boundary handling; Ignore, at 0, is what an unset field holds.
 */
namespace Galbenia.Web.Validation.Validators
{
	public enum RangeBoundaryType
	{
		Ignore,
		Inclusive,
		Exclusive
	}
}
