/*
 * Tags that write one value from row data or from static text: dates, text with an optional hint,
 * formatted numbers, CDATA-wrapped text, bookmarks and static links. Input elements for editing
 * text or numbers bound to a data field are defined here as well. Most read through the ContentTag
 * helpers such as GetRowDataValue and GetDataText, then write through RenderText or the
 * HtmlTextWriter. DataDate.GetText is also used by DateColumn.
 */
using System;
using System.AttributeModel;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.Content
{
    #region 数据呈现标签
    /// <summary>
    /// 日期
    /// </summary>
    public class DataDate : CustomText
    {
        internal static string GetText(object value)
        {
            string text = string.Empty;
            // null and DBNull both give an empty string.
            if (value != null && value != DBNull.Value)
            {
                // Only an exact DateTime is formatted, as a four-digit year, two-digit month and
                // two-digit day joined by hyphens, with no time. Other values use ToString.
                if (value.GetType() == typeof(System.DateTime))
                {
                    text = ((System.DateTime)value).ToString("yyyy-MM-dd");
                }
                else
                {
                    text = value.ToString();
                }
            }
            return text;
        }

        /// <summary>
        /// 呈现
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            RenderText(writer, GetText(this.GetRowDataValue()));
        }
    }

    /// <summary>
    /// 文本
    /// </summary>
    public class DataText : CustomText
    {
        /// <summary>
        /// 呈现
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            // The text comes from GetDataText over Text and DataField. The hint comes from the
            // DataHintField value.
            RenderText(writer, GetDataText(this.text, DataField), this.GetRowDataText(dataHintField));
        }

        #region 属性
        /// <summary>
        /// 文本提示
        /// </summary>
        public string DataHintField
        {
            get
            {
                return dataHintField;
            }
            set
            {
                dataHintField = value;
            }
        }

        private string dataHintField;
        #endregion
    }

    /// <summary>
    /// 格式化小数
    /// </summary>
    public class DataNumber : CustomText
    {
        /// <summary>
        /// 呈现
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            string result = GetDataNumberText(this.text, DataField);
            // Numbers are written without a hint.
            RenderText(writer, result, (string)null);
        }
    }
    #endregion

    #region 编辑控件
    /// <summary>
    /// 数据库文本编辑控件
    /// </summary>
    public class DataTextEdit : ContentTag
    {
        private string text;

        /// <summary>
        /// 默认值
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        /// <summary>
        /// 呈现前
        /// </summary>
        protected void RaiseRender(HtmlTextWriter writer)
        {
            // Opens the input and writes name, class ("Edit" by default) and value, but leaves the
            // tag open so callers can add their own attributes before closing it.
            writer.WriteBeginInput();
            writer.WriteNameAttribute(DataField);
            writer.WriteClassAttribute(string.IsNullOrEmpty(CssClass) ? "Edit" : CssClass);
            writer.WriteValueAttribute(GetDataText(text, DataField));
        }

        /// <summary>
        /// 呈现
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            RaiseRender(writer);
            writer.WriteAttribute("EditType", "TextEdit");
            writer.WriteEndTag(); // input
        }
    }

    /// <summary>
    /// 数字编辑控件, 限制只允许输入数字
    /// </summary>
    public class DataNumberEdit : DataTextEdit
    {
        /// <summary>
        /// 呈现
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            RaiseRender(writer);
            writer.WriteAttribute("EditType", "NumberEdit");
            // The number type is written as its integer value.
            writer.WriteAttribute("NumberType", ((int)NumberType).ToString());
            writer.WriteEndTag(); // input
        }

        /// <summary>
        /// 数字类型
        /// </summary>
        public UI.NumberType NumberType
        {
            get
            {
                return numberType;
            }
            set
            {
                numberType = value;
            }
        }

        private UI.NumberType numberType;
    }
    #endregion

    #region 数据呈现标签
    /// <summary>
    /// 内嵌块
    /// </summary>
    public class DataCDATA : ContentTag
    {
        #region 属性
        /// <summary>
        /// 内容文本
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        /// <summary>
        /// 只呈现文本部分
        /// </summary>
        public bool TextOnly
        {
            get
            {
                return textOnly;
            }
            set
            {
                textOnly = value;
            }
        }
        #endregion

        /// <summary>
        /// 呈现
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            string value = GetDataText(this.text, DataField);
            if (!textOnly)
            {
                // The text is wrapped in a CDATA section unless TextOnly is set.
                value = "<![CDATA[\n" + value + "]]>\n";
            }
            writer.WriteText(value);
        }

        private string text;
        private bool textOnly;
    }

    /// <summary>
    /// 备注
    /// </summary>
    public class DataMemo : DataText
    {
        #region 类方法
        /// <summary>
        /// 备注
        /// </summary>
        public DataMemo()
        {
            isMemo = true;
        }
        #endregion

        #region 属性
        /// <summary>
        /// 保持空白字符
        /// </summary>
        public bool KeepWhiteSpace
        {
            get
            {
                return keepWhiteSpace;
            }
            set
            {
                keepWhiteSpace = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// 书签
    /// </summary>
    public class DataBookmark : ContentTag
    {
        /// <summary>
        /// 呈现
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            A bookmark = new A();
            // The anchor's name comes from the row's text.
            bookmark["name"] = this.GetRowDataText();
            bookmark.Render(writer);
        }
    }

    /// <summary>
    /// 静态文本链接
    /// </summary>
    public class Link : CustomLink
    {
        /// <summary>
        /// 呈现
        /// </summary>
        protected override void DoRender(HtmlTextWriter writer)
        {
            // Url is required. The link text, target, hint and class come from the inherited link
            // settings.
            if (string.IsNullOrEmpty(url))
            {
                throw new MissingAttributeException("Url");
            }
            new A(context.ConvertUrl(url), text, target, hint, CssClass).Render(writer);
        }
    }
    #endregion
}
