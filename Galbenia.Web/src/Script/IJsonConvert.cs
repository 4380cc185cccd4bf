/*
 * Serializes an object to JSON in the given serialization format.
 */
using Galbenia.Web.Ajax;

namespace Galbenia.Web.Script
{
	public interface IJsonConvert
	{
		string Serialize(object obj, JavaScriptSerializer.SerializationFormat format);
	}
}
