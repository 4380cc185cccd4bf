/*
 * Page processing stages, from a full request to partial control updates.
 */
namespace Galbenia.Web.Script
{
	public enum PageStage
	{
		FullRequest,
		RunPagePart,
		UpdateControl,
		UpdateControlPart
	}
}
