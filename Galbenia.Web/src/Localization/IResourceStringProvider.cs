/*
 * Lists all resource strings for a culture, with throwOnMissing selecting how missing resources
 * are handled.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Galbenia.Web.Localization
{
	internal interface IResourceStringProvider
	{
		IList<string> GetAllResourceStrings(CultureInfo culture, bool throwOnMissing);
	}
}
