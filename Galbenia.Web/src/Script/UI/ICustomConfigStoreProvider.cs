/*
 * Stores CustomConfigData: it saves and loads by grid ID and deletes by the data itself.
 */
namespace Galbenia.Web.Script.UI
{
	public interface ICustomConfigStoreProvider
	{
		void SaveData(string gridId, CustomConfigData data);

		void DeleteData(CustomConfigData data);

		CustomConfigData LoadData(string gridId);
	}
}
