namespace Galbenia.Web.Printer
{
	/// <summary>
	/// 报表打印类型
	/// </summary>
	public enum ReportPrintType {
		/// <summary>
		/// 固定列表打印，GM表示Grid Main Data List
		/// </summary>
		GM,

		/// <summary>
		/// 一次一行数据打印，CA表示Current Active Main Data Record
		/// </summary>
		CA
	}
}
