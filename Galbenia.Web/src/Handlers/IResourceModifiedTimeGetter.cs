/*
 * Returns a resource's modified time, looked up by assembly name and path.
 */
using System;

namespace Galbenia.Web.Handlers
{
	internal interface IResourceModifiedTimeGetter
	{
		DateTime GetResourceModifiedTime(string assemblyName, string path);
	}
}
