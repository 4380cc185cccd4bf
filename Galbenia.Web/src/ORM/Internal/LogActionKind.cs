/*
 * ORM action kinds: insert, update, and three delete variants.
 */
namespace Galbenia.Web.ORM.Internal
{
	internal enum LogActionKind
	{
		Insert,
		Update,
		Delete,
		DeleteByKeyValue,
		DeleteDetail
	}
}
