/*
 * Two hooks, Check and After, that each receive a SqlExecuteItem.
 */
namespace Galbenia.Web.Common
{
	public interface ISqlExecute
	{
		void Check(SqlExecuteItem item);

		void After(SqlExecuteItem item);
	}
}
