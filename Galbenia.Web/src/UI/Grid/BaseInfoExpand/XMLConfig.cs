/*
 * Serializable configuration for a base-info type: its table and key, the columns to display and
 * the user-defined columns. BaseInfoConfig.GetBaseInfoConfig and GridConfig.GetConfig return it to
 * the client.
 */
using System;
using System.Collections.Generic;

namespace Galbenia.Web.UI.Grid.BaseInfoExpand
{
    [Serializable()]
    public class XMLConfig
    {
        public string TypeName { get; set; } //类型名字 成本类型XXX
        public string TableName { get; set; } //表名字 t_CostType
        public string PrimaryKey { get; set; } //表名字的主键 ID
        public string DropDownName { get; set; } //如果是BF01 则此类型需要另外赋值配置 比如  T_BF01_合同:T_BF01_合同明细  ／／合同表和合同明细表共存
        /// <summary>
        /// Both lists stay null until a provider fills them.
        /// </summary>
        public List<Column> BaseInfoColumn { get; set; }
        public List<UserDefine> UserDefineColumn { get; set; }
    }

    [Serializable()]
    public class Column
    {
        public int MaxLength { get; set; }
        public string DataField { get; set; }
        public string Caption { get; set; }
        public string DataType { get; set; }
        public bool isUserDefine { get; set; }
        /// <summary>
        /// These three default to empty strings, while DataField, Caption and DataType start as
        /// null and MaxLength as 0.
        /// </summary>
        public string ColumnTypeName { get; set; } = "";
        public string SystemName { get; set; } = "";
        public string Limit { get; set; } = "";
        /// <summary>
        /// 是否用于公式内容源
        /// </summary>
        public bool FormulaContentSource { get; set; }
    }

    [Serializable()]
    public class UserDefine
    {
        public string ConfigModuleID { get; set; } //模块ID BilType取值
        public string ColumnID { get; set; } //自定义ColumnID
        public string DefaultName { get; set; } //默认文本
        public string DisplayName { get; set; } //显示名称
        public string UserDefineColumnName { get; set; } //字段名称
        public int IsUsed { get; set; }//显示与否
    }

}
