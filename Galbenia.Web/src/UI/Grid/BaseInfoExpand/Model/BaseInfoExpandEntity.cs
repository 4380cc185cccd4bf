/*
 * Describes a base-info table, its key and the columns to show; these are passed in a dictionary
 * to GetBaseInfoExpand.
 */
using System.Collections.Generic;

namespace Galbenia.Web.UI.Grid.BaseInfoExpand.Model
{
    public class BaseInfoExpandEntity
    {
        /// <summary>
        /// 基础资料表
        /// </summary>
        public string TableName { get; set; } = "";
        /// <summary>
        /// 基础资料表主键
        /// </summary>
        public int PrimaryKey { get; set; }
        /// <summary>
        /// 基础资料表需要显示的列
        /// </summary>
        public List<DataField> DataField { get; set; } = new List<DataField>();

       
    }

    public class DataField
    {
        public string datafield { get; set; }
        /// <summary>
        /// A column defaults to string type and an empty limit when these are not set.
        /// </summary>
        public string datatype = "System.String";
        public string Limit = "";
    }
}
