/*
 * Lists scheduler views; Day, at 0, is the default value.
 */
namespace Galbenia.Web.Script.UI
{
	public enum SchedulerMode
	{
		Day,
		Week,
		Month
	}
}
