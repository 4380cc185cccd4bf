/*
 * Picks the controller Type for a name, given a default type and the request.
 */
using System;
using System.Web;

namespace Galbenia.Web.Script
{
	public interface IScriptController
	{
		Type GetControllerType(string controllerName, Type defaultType, HttpRequest request);
	}
}
