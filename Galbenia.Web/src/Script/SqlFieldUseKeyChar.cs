/*
 * Lists SQL field key-char choices; None is 0, followed by MySQL and MSSQL.
 */
namespace Galbenia.Web.Script {
	public enum SqlFieldUseKeyChar
	{
		None,
		MySQL,
		MSSQL
	}
}
