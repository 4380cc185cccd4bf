using System.Web;
using Galbenia.Common.Serialization;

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
	public class PanelConfigJsonFileStore : UIConfigJsonFileStore
	{
		/// <summary>
		/// 构造
		/// </summary>
		public PanelConfigJsonFileStore()
			: base("panel")
		{
		}
	}
}
