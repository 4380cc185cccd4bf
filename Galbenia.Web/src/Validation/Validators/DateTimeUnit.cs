/*
 * Time units rise in size with value: None is 0, then Second is 1 through Year at 6.
 */
namespace Galbenia.Web.Validation.Validators
{
	public enum DateTimeUnit
	{
		None,
		Second,
		Minute,
		Hour,
		Day,
		Month,
		Year
	}
}
