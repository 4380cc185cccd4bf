/*
 * Fetches one table record as a hash object, by table name and key value.
 */
using Galbenia.Web.Script;

namespace Galbenia.Web.ORM
{
	public interface ITableCacheProvider
	{
		IHashObject GetRecord(string tableName, object keyValue);
	}
}
