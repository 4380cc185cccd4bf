/*
 * Creates a tag from its name and XML attributes.
 */
namespace Galbenia.Web.Script
{
	public interface ITagFactory
	{
		ITag CreateTag(string name, XmlAttributes attributes);
	}
}
