/*
 * Saves a PanelConfigStoreDto by element ID, but loads a HashObject back.
 */
namespace Galbenia.Web.Script.UI {
	public interface IPanelConfigStoreProvider
	{
		void SaveData(string elementId, PanelConfigStoreDto data);

		HashObject LoadData(string elementId);
	}
}
