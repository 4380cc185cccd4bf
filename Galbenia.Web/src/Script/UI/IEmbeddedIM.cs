/*
 * Internal contract that exposes a name and a method returning embedded HTML.
 */
namespace Galbenia.Web.Script.UI
{
	internal interface IEmbeddedIM
	{
		string IMName
		{
			get;
		}

		string GeneratorEmbeddedHtml();
	}
}
