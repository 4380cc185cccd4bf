/*
 * Receives a grid ID and its GridConfigData through AfterLoadData.
 */
namespace Galbenia.Web.Script.UI {
	public interface IGridConfigAfterLoadData
	{
		void AfterLoadData(string gridId, GridConfigData data);
	}
}
