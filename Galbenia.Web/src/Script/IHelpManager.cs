/*
 * Looks up HelpInfo by help id.
 */
namespace Galbenia.Web.Script
{
	public interface IHelpManager
	{
		HelpInfo GetHelpInfo(string helpID);
	}
}
