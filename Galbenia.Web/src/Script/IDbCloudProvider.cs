/*
 * Internal hook that opens a connection for a DbHelperState and returns a bool.
 */
namespace Galbenia.Web.Script
{
	internal interface IDbCloudProvider
	{
		bool OpenConnection(DbHelperState state);
	}
}
