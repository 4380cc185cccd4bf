/*
 * Lists value types with Default at 0; inside this namespace, this enum's name hides
 * System.ValueType.
 */
namespace Galbenia.Web.Script.UI
{
	public enum ValueType
	{
		Default,
		String,
		Number,
		Boolean,
		Date
	}
}
