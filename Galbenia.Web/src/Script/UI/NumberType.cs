/*
 * Lists four number types; Float, at 0, is the default value.
 */
namespace Galbenia.Web.Script.UI
{
	public enum NumberType
	{
		Float,
		PositiveFloat,
		Int,
		PositiveInt
	}
}
