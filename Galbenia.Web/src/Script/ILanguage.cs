/*
 * Gives the script URL for a culture.
 */
using System.Globalization;

namespace Galbenia.Web.Script
{
	public interface ILanguage
	{
		string GetScriptUrl(CultureInfo info);
	}
}
