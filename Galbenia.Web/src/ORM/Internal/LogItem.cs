/*
 * One queued session operation: its kind, its table, and either the entity record or a key value
 * plus, for detail deletes, a key column.
 */
namespace Galbenia.Web.ORM.Internal
{
	using Galbenia.Web.Script;

	/// <summary>
	/// 该类型主要作用就是存储会话实体之间的依次操作关系
	/// </summary>
	internal class LogItem
	{
		public LogActionKind ActionKind { get; set; }
		public TableMetadata Table { get; set; }
		public IHashObject Record { get; set; }
		public string KeyField { get; set; }
		public object KeyValue { get; set; }
	}
}
