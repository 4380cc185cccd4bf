namespace Galbenia.Web.Script
{
	/// <summary>
	/// 数据库类型
	/// </summary>
	public enum DbType
	{

		/// <summary>
		/// None is 0 and the value of an unset DbType. The other members have no explicit numbers,
		/// so order decides their values.
		/// </summary>
		None,

		/// <summary>
		/// SqlServer 2000
		/// </summary>
		Sql2000,

		/// <summary>
		/// MySql数据库
		/// </summary>
		MySql,

		/// <summary>
		/// Oracle
		/// </summary>
		Oracle,

		/// <summary>
		/// MicroSoft Access
		/// </summary>
		Access,

		/// <summary>
		/// Firebird
		/// </summary>
		Firebird
	}
}
