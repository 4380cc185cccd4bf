/*
 * Lists two condition models; Collection is 0 and Subtotal is 1.
 */
namespace Galbenia.Web.UI.Collection
{
	public enum GridDataConditionModel
	{
		Collection,
		Subtotal
	}
}
