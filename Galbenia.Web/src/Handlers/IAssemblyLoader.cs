/*
 * Loads an Assembly by name; the interface has the default internal access.
 */
using System.Reflection;

namespace Galbenia.Web.Handlers
{
	interface IAssemblyLoader
	{
		Assembly Load(string assemblyName);
	}
}
