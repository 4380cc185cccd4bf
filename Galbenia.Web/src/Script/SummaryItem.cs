/*
 * Collects summary entries, each a data field with a summary kind, a value and a format, and
 * reshapes them into a dictionary keyed by display column for the script side. The Add overloads
 * fill in defaults in a chain that ends in one private method, which builds and appends the item.
 */
using System.Collections.Generic;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// 统计项。
    /// </summary>
    public sealed class SummaryItem
    {
        private string dataField;
        private SummaryKind summaryKind;
        private object value;
        private string formatString;
        private string displayColumn;

        public SummaryItem(string dataField, SummaryKind summaryKind, object value, string formatString)
        {
            this.dataField = dataField;
            this.summaryKind = summaryKind;
            this.value = value;
            this.formatString = formatString;
        }

        public string DataField
        {
            get { return dataField; }
            set { dataField = value; }
        }

        /// <summary>
        /// Fixed by the constructor; unlike the other members it has no setter.
        /// </summary>
        public SummaryKind SummaryKind
        {
            get { return summaryKind; }
        }

        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public string FormatString
        {
            get { return formatString; }
            set { formatString = value; }
        }

        /// <summary>
        /// 显示统计值的列，为空时使用 <see cref="DataField"/>。
        /// </summary>
        public string DisplayColumn
        {
            get { return displayColumn; }
            set { displayColumn = value; }
        }
    }

    /// <summary>
    /// 统计项集合。
    /// </summary>
    public sealed class SummaryItemCollection : List<SummaryItem>
    {
        public SummaryItem Add(string dataField)
        {
            // The cast picks the value overload; the chain then defaults the kind to Sum and the
            // format to null.
            return Add(dataField, (object)null);
        }

        public SummaryItem Add(string dataField, object value)
        {
            return Add(dataField, value, SummaryKind.Sum);
        }

        public SummaryItem Add(string dataField, object value, SummaryKind summaryKind)
        {
            return Add(dataField, value, summaryKind, (string)null);
        }

        /// <summary>
        /// Nothing checks for an existing entry on the same field, so duplicates stay in the list.
        /// </summary>
        private SummaryItem Add(string dataField, object value, SummaryKind summaryKind, string formatString)
        {
            SummaryItem item = new SummaryItem(dataField, summaryKind, value, formatString);
            base.Add(item);
            return item;
        }

        /// <summary>
        /// 按显示列组织的统计数据。
        /// </summary>
        internal object Data
        {
            get
            {
                Dictionary<string, _ScriptSummaryItem> data = new Dictionary<string, _ScriptSummaryItem>();
                foreach (SummaryItem item in this)
                {
                    // An empty or null DisplayColumn falls back to DataField. Items that resolve
                    // to the same column overwrite earlier ones, so for two items on column Total
                    // only the later one is kept.
                    string column = item.DisplayColumn;
                    if (string.IsNullOrEmpty(column))
                    {
                        column = item.DataField;
                    }
                    data[column] = new _ScriptSummaryItem(item.SummaryKind, item.Value, item.FormatString);
                }
                return data;
            }
        }

        /// <summary>
        /// Carries only kind, value and format, since the display column already serves as its key
        /// in Data; its fields are public.
        /// </summary>
        public class _ScriptSummaryItem
        {
            public SummaryKind summaryKind;
            public object value;
            public string formatString;

            public _ScriptSummaryItem(SummaryKind summaryKind, object value, string formatString)
            {
                this.summaryKind = summaryKind;
                this.value = value;
                this.formatString = formatString;
            }
        }
    }
}
