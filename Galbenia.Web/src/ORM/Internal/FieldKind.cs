/*
 * Classifies ORM fields as normal, primary key, or one of the relation kinds.
 */
namespace Galbenia.Web.ORM.Internal
{
	internal enum FieldKind
	{
		Normal,
		PrimaryKey,
		OneToOne,
		OneToMany,
		OneToOneCopy
	}
}
