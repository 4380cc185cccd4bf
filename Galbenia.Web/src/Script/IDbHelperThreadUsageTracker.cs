namespace Galbenia.Web.Script
{
	/// <summary>
	/// 线程使用数据库连接情况追踪器
	/// </summary>
	/// <remarks>为什么独立于dbHelper使用InterfaceURI"csharp://。
	/// 首先，dbHelper需要一些功能支撑，
	/// 其次 dbHelper能够加载指定的接口类型，
	/// 但这里用到的paramsObject是 ScriptDbParams类型，
	/// 不独立出来会有互相引用的问题，
	/// 其实反射加载 ScriptDbParams 类型也能解决问题，
	/// 但我还是倾向于独立出来，让dbHelper加载接口时直接接口类型即可
	/// </remarks>
	public interface IDbHelperThreadUsageTracker
	{
		/// <summary>
		/// Create and dispose calls come in pairs for the same DbHelper. A tracker should expect
		/// both.
		/// </summary>
		void OnDbHelperCreate(DbHelper dbHelper);

		void OnDbHelperDispose(DbHelper dbHelper);
	}
}
