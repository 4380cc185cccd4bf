namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 热键控件
	/// </summary>
	public class Hotkey : ScriptControl
	{
		/// <summary>
		/// 快捷键
		/// </summary>
		public Shortcut Shortcut
		{
			get
			{
				return shortcut;
			}
			set
			{
				shortcut = value;
			}
		}
		private Shortcut shortcut;

		/// <summary>
		/// OnExecute脚本事件
		/// </summary>
		public string OnExecute
		{
			get
			{
				return onExecute;
			}
			set
			{
				onExecute = value;
			}
		}
		private string onExecute;

		/// <summary>
		/// 获取脚本类型名
		/// </summary>
		/// <returns></returns>
		protected override string GetScriptTypeName()
		{
			return "Hotkey";
		}

		/// <summary>
		/// 注册脚本
		/// </summary>
		public override void RegisterInitScript(HtmlTextWriter writer)
		{
			// The writer is not used. Registration goes by ID alone.
			RegisterInitScript(ID, null);
		}

		/// <summary>
		/// 初始化脚本
		/// </summary>
		protected override void InitScript()
		{
			AddScriptProperty("id", ClientID);
			// Shortcut.None is the default, so an unset shortcut is left out.
			AddScriptProperty("shortcut", shortcut, Shortcut.None);

			AddScriptEvent("execute", onExecute);
		}
	}
}
