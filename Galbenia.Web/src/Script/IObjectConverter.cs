/*
 * Converts an object to a requested Type.
 */
using System;

namespace Galbenia.Web.Script
{
	public interface IObjectConverter
	{
		object ConvertObjectToType(object o, System.Type type);
	}
}
