/*
 * Exposes a level number and adds a control with a label to the group.
 */
namespace Galbenia.Web.Script.UI {
	public interface ILayoutGroup
	{
		int Level
		{
			get;
		}

		void AddItem(string label, IWebControl control);
	}
}
