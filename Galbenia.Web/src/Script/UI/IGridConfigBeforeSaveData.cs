/*
 * Receives a grid ID and its GridConfigData through BeforeSaveData.
 */
namespace Galbenia.Web.Script.UI {
	public interface IGridConfigBeforeSaveData
	{
		void BeforeSaveData(string gridId, GridConfigData data);
	}
}
