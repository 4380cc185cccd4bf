/*
 * Lists sixteen show styles in three prefixed groups, valued 0 to 15 in order.
 */
namespace Galbenia.Web.Script.UI
{
	public enum IMShowStyleType
	{
		QQ_Style1,
		QQ_Style2,
		QQ_Style3,
		QQ_Style4,
		QQ_Style5,
		QQ_Style6,
		QQ_Style7,
		QQ_Style8,
		QQ_Style9,
		QQ_Style10,
		EQQ_Style1,
		EQQ_Style2,
		EQQ_Style3,
		EQQ_Style4,
		Ali_Style1,
		Ali_Style2
	}
}
