/*
 * Holds an immutable, serializable description of one sort key: a field name, its direction and
 * two flags that travel with it. Values are fixed at construction and exposed only through
 * getters.
 */
using System;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// 排序字段信息
    /// </summary>
    [Serializable]
    public sealed class DataOrder
    {
        private string dataField;
        private bool ascending;
        private bool baseinfoexpand;
        private bool reportformlula;

        /// <summary>
        /// The two extra flags stay false with this constructor.
        /// </summary>
        public DataOrder(string dataField, bool ascending)
        {
            this.dataField = dataField;
            this.ascending = ascending;
        }

        public DataOrder(string dataField, bool ascending, bool baseinfoexpand, bool reportformlula)
        {
            this.dataField = dataField;
            this.ascending = ascending;
            this.baseinfoexpand = baseinfoexpand;
            this.reportformlula = reportformlula;
        }

        public string DataField
        {
            get { return dataField; }
        }

        public bool Ascending
        {
            get { return ascending; }
        }

        public bool BaseInfoExpand
        {
            get { return baseinfoexpand; }
        }

        public bool ReportFormlula
        {
            get { return reportformlula; }
        }
    }
}
