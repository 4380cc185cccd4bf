/*
 * Lists four operator types; the first member, at 0, is the default.
 */
namespace Galbenia.Web.Script.UI
{
	public enum IMOperatorsType
	{
		QQ,
		EnterpriseQQ,
		AliIM,
		Others
	}
}
