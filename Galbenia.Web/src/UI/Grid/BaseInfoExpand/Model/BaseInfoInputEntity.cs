/*
 * Query input for GetBaseInfo, naming the table, its key column, and the column and value to
 * search. Also defines an output shape whose two properties are private, so only code inside that
 * class can reach them.
 */
namespace Galbenia.Web.UI.Grid.BaseInfoExpand.Model
{
    public class BaseInfoInputEntity
    {
        /// <summary>
        /// 基础资料表名
        /// </summary>
        public string TableName { get; set; }
        /// <summary>
        /// 基础资料表主键Name
        /// </summary>
        public string PrimaryKey { get; set; }
        /// <summary>
        /// 查询的key值
        /// </summary>
        public string QueryValue { get; set; }
        /// <summary>
        /// 查询的key列datafield
        /// </summary>
        public string QueryDataField { get; set; }
    }

    public class BaseInfoOutputEntity
    {
        private int PrimaryKey { get; set; }
        private string BaseInfoValue { get; set; }
    }
}
