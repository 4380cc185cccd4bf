/*
 * Declares the delegate type for handlers that take a sender and FormatTextEventArgs.
 */
namespace Galbenia.Web.Script.Content
{
	public delegate void FormatTextEventHandler(object sender, FormatTextEventArgs e);
}
