/*
 * Holds, for each named column expansion, three string lists (captions, data fields, report
 * fields), and keeps these entries in a list whose Add creates, names and appends an entry in one
 * step.
 */
using System.Collections.Generic;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// 列展开信息。
    /// </summary>
    public sealed class ColumnExpandInfo
    {
        private string name;
        private IList<string> captions = new List<string>();
        private IList<string> dataFields = new List<string>();
        private IList<string> reportFields = new List<string>();

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public IList<string> Captions
        {
            get { return captions; }
        }

        public IList<string> DataFields
        {
            get { return dataFields; }
        }

        public IList<string> ReportFields
        {
            get { return reportFields; }
        }
    }

    /// <summary>
    /// 列展开信息集合。
    /// </summary>
    public sealed class ColumnExpandInfoList : List<ColumnExpandInfo>
    {
        /// <summary>
        /// Returns the new entry so the caller can fill its lists; names are not checked, so two
        /// entries may share one name.
        /// </summary>
        public ColumnExpandInfo Add(string name)
        {
            ColumnExpandInfo info = new ColumnExpandInfo();
            info.Name = name;
            base.Add(info);
            return info;
        }
    }
}
