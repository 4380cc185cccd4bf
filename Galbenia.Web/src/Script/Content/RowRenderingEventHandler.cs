/*
 * Declares the delegate type for handlers that take a sender and RowRenderingEventArgs.
 */
namespace Galbenia.Web.Script.Content
{
	public delegate void RowRenderingEventHandler(object sender, RowRenderingEventArgs e);
}
