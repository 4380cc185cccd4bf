/*
 * Hidden form inputs named after the bound data field. The value is an explicitly set Value or,
 * when that is null, data from the current row. DoRender writes the input shell and hands the
 * value to the virtual WriteValue. DataNumberHidden overrides WriteValue to fall back to
 * GetDataNumberText for the field instead of the raw row value.
 */
using System.Web;
using System.Web.UI;

namespace Galbenia.Web.Script.Content
{
    public class DataHidden : ContentTag
    {
        private object _value;

        protected override void DoRender(HtmlTextWriter writer)
        {
            // DataField is the input's name, so the tag cannot render without it.
            if (string.IsNullOrEmpty(DataField))
            {
                throw new MissingAttributeException("DataField");
            }

            writer.WriteBeginInput();
            writer.WriteTypeAttribute("hidden");
            writer.WriteNameAttribute(DataField);
            WriteValue(writer);
            writer.WriteEndTag();
        }

        protected virtual void WriteValue(HtmlTextWriter writer)
        {
            // Only null falls through to the row data. An empty-string Value renders as value=""
            // instead.
            object theValue = _value ?? this.GetRowDataValue();
            // When both Value and the row data are null, no value attribute is written at all.
            if (theValue != null)
            {
                writer.WriteValueAttribute(theValue.ToString());
            }
        }

        public object Value
        {
            get
            {
                return _value;
            }
            set
            {
                this._value = value;
            }

        }
    }

    public class DataNumberHidden : DataHidden
    {
        protected override void WriteValue(HtmlTextWriter writer)
        {
            object theValue = Value ?? GetDataNumberText("", DataField);
            if (theValue != null)
            {
                writer.WriteValueAttribute(theValue.ToString());
            }
        }
    }
}
