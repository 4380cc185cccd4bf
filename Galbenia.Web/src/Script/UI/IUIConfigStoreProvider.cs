/*
 * Saves and loads untyped config data keyed by element ID.
 */
namespace Galbenia.Web.Script.UI {
	public interface IUIConfigStoreProvider
	{
		void SaveData(string elementId, object data);

		object LoadData(string elementId);
	}
}
