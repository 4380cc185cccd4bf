using System.Web;
using Galbenia.Common.Serialization;
using Galbenia.Web.Ajax;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 表单配置
	/// </summary>
	public class FormConfigJsonFileStore : UIConfigJsonFileStore
	{
		/// <summary>
		/// 构造
		/// </summary>
		public FormConfigJsonFileStore()
			: base("form")
		{
		}
	}

	/// <summary>
	/// 面板配置
	/// </summary>
	public class PanelConfigJsonFileStore : UIConfigJsonFileStore, IPanelConfigStoreProvider
	{
		/// <summary>
		/// 构造
		/// </summary>
		public PanelConfigJsonFileStore()
			: base("panel")
		{
		}

		void IPanelConfigStoreProvider.SaveData(string elementId, PanelConfigStoreDto data)
		{
			SaveData(elementId, data);
		}

		HashObject IPanelConfigStoreProvider.LoadData(string elementId)
		{
			// Right after a save the cache holds the saved PanelConfigStoreDto, not a HashObject.
			object data = LoadData(elementId);
			return data as HashObject ?? (data == null ? null : JavaScriptSerializer.CreateInstance().Deserialize<HashObject>(JavaScriptSerializer.SerializeInternal(data)));
		}
	}
}
