/*
 * Base pager source for summary reports that turns a ConditionParam into column header groups.
 * ExpandColumns adds up to three groups in this order: the transverse detail captions, the
 * transverse header caption, and the main group of grouping and result columns, which is always
 * present. When TwoDShow is true, the transverse field is dropped from the main group and the
 * result columns move to the detail group; otherwise the main group holds everything. Column names
 * and data fields are read from each condition under the keys "name" and "dataField".
 */
using System;
using Galbenia.Web.Script;
using Galbenia.Web.Tree;
using System.Data;
using Galbenia.Web.Utils;
using Galbenia.Data;
using Galbenia.Data.Model;
using Galbenia.Core;

namespace Galbenia.Web.UI.Collection
{
    [Serializable]
    public abstract class GridCollectionPagerDataSource : DbPagerDataSource, IPagerDataColumnExpands
    {
        public GridCollectionPagerDataSource(ConditionParam param = null)
        {
            this.param = param;
        }

        ConditionParam param;
        public ConditionParam ConditionParam
        {
            get { return param; }
            set { param = value; }
        }

        public void ExpandColumns(ColumnExpandInfoList info)   //可以修改网格的列定义,也可以增加表格列头
        {
            ColumnExpandInfo topOne = new ColumnExpandInfo();
            topOne.Name = TwoDDetailExpandColumnName;
            // With no ConditionParam both two-dimensional groups are skipped; otherwise the detail
            // group is kept only when its expand method returns true, even though that method
            // fills captions first.
            if (param != null && ExpandTwoDDetailColumns(topOne))
            {
                info.Add(topOne);
            }

            ColumnExpandInfo topZero = new ColumnExpandInfo();
            topZero.Name = TwoDHeaderExpandColumnName;
            if (param != null && ExpandTwoDHeaderColumns(topZero))
            {
                info.Add(topZero);
            }

            ColumnExpandInfo sub = new ColumnExpandInfo();
            sub.Name = ExpandColumnName;
            // The main group is added even when ExpandColumn leaves it empty because param is
            // null.
            ExpandColumn(sub);
            info.Add(sub);
        }
        /// <summary>
        /// 汇总列扩展(汇总结果集在这里进行处理)
        /// </summary>
        /// <param name="info"></param>
        public virtual void ExpandColumn(ColumnExpandInfo info)
        {
            if (param == null)
            {//当配置文件发生错误时，将返回空
                return;
            }
            // Example: conditions A, B, C with transverse field B and result column S in
            // two-dimensional mode give captions A and C here, B in the header group and S in the
            // detail group; in one-dimensional mode A, B, C and S all land here. The data field is
            // used as both the data field and the report field.
            foreach (IHashObject column in this.ConditionParam.BaseConditions)
            {
                string name = column.GetValue<string>(ColumnNameField);
                if(name.Equals(ConditionParam.TransverseSummaryField))
                {//如果统计字段与横向统计字段相同
                    continue;
                }
                info.Captions.Add(name);
                info.DataFields.Add(column.GetValue<string>(ColumnDataField));
                info.ReportFields.Add(column.GetValue<string>(ColumnDataField));
            }
            if (!this.ConditionParam.TwoDShow)
            {//二维统计时，横向统计结果不放在此处
                foreach (IHashObject column in this.ConditionParam.CollectionColumns)
                {
                    info.Captions.Add(column.GetValue<string>(ColumnNameField));
                    info.DataFields.Add(column.GetValue<string>(ColumnDataField));
                    info.ReportFields.Add(column.GetValue<string>(ColumnDataField));
                }
            }
        }
        /// <summary>
        /// 二维统计的头部统计结果字段扩展
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public virtual bool ExpandTwoDHeaderColumns(ColumnExpandInfo info)
        {
            if(ConditionParam.TwoDShow)
            { 
                info.Captions.Add(ConditionParam.TransverseSummaryField);
            }
            return ConditionParam.TwoDShow;
        }
        /// <summary>
        /// 二维统计的横向统计结果字段扩展
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public virtual bool ExpandTwoDDetailColumns(ColumnExpandInfo info)
        {
            // Captions are added whatever TwoDShow is; only the return value decides whether
            // ExpandColumns keeps this group.
            foreach (IHashObject column in this.ConditionParam.CollectionColumns)
            {
                info.Captions.Add(column.GetValue<string>(ColumnNameField));
            }
            return ConditionParam.TwoDShow;
        }

        public string ColumnNameField
        {
            get
            {
                return "name";
            }
        }

        public string ColumnDataField
        {
            get
            {
                return "dataField";
            }
        }

        public string ExpandColumnName
        {
            get
            {
                return "expandColumn";
            }
        }

        public string TwoDHeaderExpandColumnName
        {
            get
            {
                return "levelExpandColumnTopOne";
            }
        }

        public string TwoDDetailExpandColumnName
        {
            get
            {
                return "levelExpandColumnTopTwo";
            }
        }
    }
}
