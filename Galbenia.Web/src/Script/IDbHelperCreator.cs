/*
 * Factory that produces DbHelper instances through CreateDbHelper.
 */
namespace Galbenia.Web.Script
{
	public interface IDbHelperCreator
	{
		DbHelper CreateDbHelper();
	}
}
