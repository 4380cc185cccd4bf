/*
 * Lists three menu link active types; Equals, at 0, is the default value.
 */
namespace Galbenia.Web.Script.Content
{
	public enum MenuLinkActiveType
	{
		Equals,
		StartsWith,
		SameDir
	}
}
