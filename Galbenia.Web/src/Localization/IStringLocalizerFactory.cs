/*
 * Creates string localizers either from a resource type or from a base name and a location.
 */
using System;

namespace Galbenia.Web.Localization
{
	public interface IStringLocalizerFactory
	{
		IStringLocalizer Create(Type resourceSource, CultureOptions options);
		IStringLocalizer Create(string baseName, string location, CultureOptions options);
	}
}
