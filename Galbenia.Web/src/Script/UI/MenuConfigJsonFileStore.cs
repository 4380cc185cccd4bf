namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 菜单配置
	/// </summary>
	public class MenuConfigJsonFileStore : UIConfigJsonFileStore
	{
		/// <summary>
		/// 构造
		/// </summary>
		public MenuConfigJsonFileStore()
			: base("menu")
		{
		}
	}
}
