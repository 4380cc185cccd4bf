/*
 * Internal DbHelper command kinds: begin transaction, run SQL, or run a procedure.
 */
namespace Galbenia.Web.Script
{
	internal enum DbHelperCommandKind
	{
		BeginTransaction,
		ExecuteSQL,
		ExecuteProcedure
	}
}
