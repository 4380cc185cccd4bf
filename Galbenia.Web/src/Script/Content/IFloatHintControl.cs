/*
 * Pairs a getter for a hint owner ID with a setter for a hint ID.
 */
namespace Galbenia.Web.Script.Content
{
	public interface IFloatHintControl
	{
		string GetHintOwnerID();
		void SetHintID(string value);
	}
}
