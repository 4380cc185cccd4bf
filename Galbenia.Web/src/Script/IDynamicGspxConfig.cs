/*
 * Builds a gspx stream from an XML reader and answers, per controller name, whether caching is
 * needed.
 */
using System.IO;
using System.Xml;

namespace Galbenia.Web.Script
{
	public interface IDynamicGspxConfig
	{
		Stream Build(XmlTextReader reader);

		bool NeedCache(string controllerName);
	}
}
