/*
 * Tag that accepts attributes by name and reports each attribute's type.
 */
using System;

namespace Galbenia.Web.Script
{
	public interface IDynaTag
	{
		void SetAttribute(string name, object value);
		Type GetAttributeType(string name);
	}
}
