/*
 * Modes for tag validation: Error, Filter, Escape and Default.
 */
namespace Galbenia.Web.Html
{
	public enum ValidateTagMode
	{
		Error,
		Filter,
		Escape,
		Default
	}
}
