/*
 * Saves and loads GridConfigData keyed by grid ID.
 */
namespace Galbenia.Web.Script.UI {
	public interface IGridConfigStoreProvider
	{
		void SaveData(string gridId, GridConfigData data);

		GridConfigData LoadData(string gridId);
	}
}
