/*
 * Declares the tags that put report fields into a Report action. MasterFields and DetailFields
 * append to the enclosing report's MasterFields or DetailFields list. A ReportField tag requires a
 * name, finds its nearest collection ancestor, and adds itself to it. So fields reach the lists in
 * the order their tags run, and the list holds the tag instances themselves.
 * Report.GetScriptFields later copies each one into a _ScriptReportField.
 */
using System;

namespace Galbenia.Web.Script.Actions
{
    /// <summary>
    /// 套打主表字段集合
    /// </summary>
    [ChildType(typeof(ReportField))]
    public class MasterFields : ReportFieldCollectionTag
    {
        public override void Add(ReportField field)
        {
            // ReportAction looks up the enclosing Report on every call and throws if none is
            // found.
            ReportAction.MasterFields.Add(field);
        }
    }

    /// <summary>
    /// 套打从表字段集合
    /// </summary>
    [ChildType(typeof(ReportField))]
    public class DetailFields : ReportFieldCollectionTag
    {
        public override void Add(ReportField field)
        {
            ReportAction.DetailFields.Add(field);
        }
    }

    /// <summary>
    /// 套打字段
    /// </summary>
    public class ReportField : Tag
    {
        private string name;

        private int size;

        private string dataField;

        private object value;

        /// <summary>
        /// Fields are visible by default, which becomes hidden=false in the script.
        /// </summary>
        private bool visible = true;

        // 套打模式
        private string type = "";
        private string after;
        private bool isFooter;
        public override void DoTag(HtmlTextWriter writer)
        {
            // Only null is rejected, so an empty name passes this check.
            if (name == null)
            {
                throw new MissingAttributeException("name");
            }
            // The nearest ancestor is chosen, so the field goes to whichever collection directly
            // or most closely encloses it.
            ReportFieldCollectionTag fields =
                (ReportFieldCollectionTag)this.FindAncestorWithType(typeof(ReportFieldCollectionTag));
            if (fields == null)
            {
                throw new ScriptTagException("Field 必须在 MasterFields 或 DetailFields 标签中");
            }
            // The tag adds itself, so later changes to its properties still show in the report's
            // list.
            fields.Add(this);
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Size
        {
            get { return size; }
            set { size = value; }
        }

        public string DataField
        {
            get { return dataField; }
            set { dataField = value; }
        }

        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public string After
        {
            get { return after; }
            set { after = value; }
        }

        public bool IsFooter
        {
            get { return isFooter; }
            set { isFooter = value; }
        }

        /// <summary>
        /// 		设置套打的选项（N：自动扩展表格）
        /// </summary>
        public string Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
