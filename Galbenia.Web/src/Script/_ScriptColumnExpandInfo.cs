/*
 * Converts column-expand descriptions into a flat object with public fields, from either a
 * ColumnExpandInfo with ready lists or a SingleColumnExpandInfo with one entry per column. Both
 * constructors throw when Name is null or empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Web.DataSources;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// InputType:ColumnExpandInfo
    /// </summary>
    public sealed class _ScriptColumnExpandInfo
    {
        public string name;
        public IList<string> captions;
        public IList<string> dataFields;
        public IList<string> reportFields;
        internal _ScriptColumnExpandInfo(ColumnExpandInfo info)
        {
            if (string.IsNullOrEmpty(info.Name))
            {
                throw new System.ArgumentException("列展开的接口实现中要求提供 Name 值");
            }

            this.name = info.Name;
            // The lists are assigned by reference, so they are shared with info rather than
            // copied.
            this.captions = info.Captions;
            this.dataFields = info.DataFields;
            this.reportFields = info.ReportFields;
            
        }

        /// <summary>
        /// Builds captions and dataFields in step, so index i of each belongs to the same column;
        /// columns (A, a) and (B, b) give [A, B] and [a, b]. A null Columns gives empty lists, and
        /// reportFields stays null.
        /// </summary>
        internal _ScriptColumnExpandInfo(SingleColumnExpandInfo info)
        {
            if (string.IsNullOrEmpty(info.Name))
            {
                throw new System.ArgumentException("列展开的接口实现中要求提供 Name 值");
            }

            this.name = info.Name;
            this.captions = new List<string>();
            this.dataFields = new List<string>();
            foreach (SingleColumnExpandField column in info.Columns ?? new List<SingleColumnExpandField>())
            {
                this.captions.Add(column.Caption);
                this.dataFields.Add(column.DataField);
            }
        }
    }
}
