/*
 * Carries one summary request from the client: the grid id, raw column arrays filled by
 * deserialization, the averaging flag, the transverse field and the query parameters. The raw
 * arrays are readable only inside the assembly and are copied once into hash-object lists on first
 * read.
 */
using System;
using Galbenia.Web.Script;

namespace Galbenia.Web.UI.Collection
{
    [Serializable]
    public class ConditionParam
    {
        /// <summary>
        /// 表格编号
        /// </summary>
        public string GridId { get; set; }

        IHashObjectList baseConditions;
        /// <summary>
        /// 基本统计条件
        /// </summary>
        public IHashObjectList BaseConditions
        {
            get
            {
                // Built lazily on first read and then cached, so assigning GridColumn afterwards
                // does not change the list; each element must be a HashObject or the cast in the
                // loop throws.
                if (baseConditions == null)
                {
                    baseConditions = new HashObjectList();
                    foreach (HashObject item in GridColumn)
                    {
                        baseConditions.Add(item);
                    }
                }

                return baseConditions;
            }
        }

        IHashObjectList collectionColumns;
        /// <summary>
        /// 数据统计结果字段
        /// </summary>
        public IHashObjectList CollectionColumns
        {
            get
            {
                // Same one-time copy as BaseConditions, taken from GridCollection.
                if (collectionColumns == null)
                {
                    collectionColumns = new HashObjectList();
                    foreach (HashObject item in GridCollection)
                    {
                        collectionColumns.Add(item);
                    }
                }

                return collectionColumns;
            }
        }

        /// <summary>
        /// 基本统计条件，将被格式化为IConfigs集合
        /// </summary>
        public object[] GridColumn
        {
            internal get;
            set;
        }

        /// <summary>
        ///  指定要进行汇总统计的字段，将被格式化为IConfigs集合
        /// </summary>
        public object[] GridCollection
        {
            internal get;
            set;
        }


        /// <summary>
        /// 是否求平均值，为真时表示计算平均值
        /// </summary>
        public bool Avr { get; set; }

        /// <summary>
        /// 横向统计字段,当用户所做的统计为横向统计时，此参数不为空,建议将其设计为下拉菜单
        /// </summary>
        public string TransverseSummaryField { get; set; }

        /// <summary>
        /// 标记是否是二维统计
        /// </summary>
        public bool TwoDShow
        {
            get 
            {
                // True for any value other than this fixed sentinel text, including null, so the
                // report is two-dimensional unless the client sends exactly that text.
                return TransverseSummaryField != "不竖列显示";
            }
        }

        /// <summary>
        /// 网格的查询参数
        /// </summary>
        public IHashObject QueryParams { get; set; }
    }
}
