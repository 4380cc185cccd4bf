/*
 * Holds CSS declarations as name/value pairs in the underlying NameValueCollection and renders
 * them as one inline style string through Value. Most properties read or write one entry by its
 * CSS name. The boolean properties map a flag to a fixed keyword and remove the entry when the
 * flag is cleared, so an absent entry reads as the default. Pixel lengths go through CssLength and
 * are written as text such as "12px". Left, Top, Width and Height also keep an int copy in fields.
 * Only their own setters and the WithUnit setters update those fields, so an entry written through
 * the indexer does not change what those getters return.
 */
using System;
using System.Collections.Specialized;
using System.Text;

namespace Galbenia.Web.Script {
    /// <summary>
    /// CSS样式集合
    /// </summary>
    public sealed class CssStyleCollection : NameValueCollection {
        /// <summary>
        /// Separates a property name from its value when Value builds the text, as in "color:red;".
        /// </summary>
        const char Delimiter = ':';
        #region 一些CSS属性

        /// <summary>
        /// 常用CSS属性
        /// </summary>
        internal static class CssProperties {
            /// <summary>
            /// 是否显示
            /// </summary>
            public const string Display = "display";
            /// <summary>
            /// 是否可见
            /// </summary>
            public const string Visibility = "visibility";
            public const string Flex = "flex";
            /// <summary>
            /// 离左边框距离
            /// </summary>
            public const string Left = "left";
            /// <summary>
            /// 离上边框距离
            /// </summary>
            public const string Top = "top";
            /// <summary>
            /// 宽度
            /// </summary>
            public const string Width = "width";
            /// <summary>
            /// 高度
            /// </summary>
            public const string Height = "height";
            /// <summary>
            /// 最小宽度
            /// </summary>
            public const string MinWidth = "min-width";
            /// <summary>
            /// 最小高度
            /// </summary>
            public const string MinHeight = "min-height";
            /// <summary>
            /// 前颜色
            /// </summary>
            public const string Color = "color";
            /// <summary>
            /// 边框
            /// </summary>
            public const string Border = "border";
            /// <summary>
            /// 左边框
            /// </summary>
            public const string BorderLeft = "border-left";
            /// <summary>
            /// 右边框
            /// </summary>
            public const string BorderRight = "border-right";
            /// <summary>
            /// 背景
            /// </summary>
            public const string Background = "background";
            /// <summary>
            /// 背景色
            /// </summary>
            public const string BackgroundColor = "background-color";
            /// <summary>
            /// 背景文件
            /// </summary>
            public const string BackgroundImage = "background-image";
            /// <summary>
            /// 字体大小
            /// </summary>
            public const string FontSize = "font-size";
            public const string LineHeight = "line-height";
            public const string FontWeight = "font-weight";
            public const string TextDecoration = "text-decoration";
            public const string Float = "float";
            public const string Position = "position";
            public const string Margin = "margin";
            public const string MarginLeft = "margin-left";
            public const string MarginRight = "margin-right";
            public const string Overflow = "overflow";
            public const string TextAlign = "text-align";
            public const string BorderCollapse = "border-collapse";
            public const string Padding = "padding";
            public const string PaddingLeft = "padding-left";
            public const string PaddingRight = "padding-right";
            public const string Cursor = "cursor";
            public const string WhiteSpace = "white-space";

            public const string FlexGrow = "flex-grow";
        }

        static class CssDisplay {
            public const string None = "none";
            public const string Block = "block";
            public const string Inline = "inline";
        }
        /// <summary>
        /// CSS
        /// </summary>
        static class CssFloat {
            /// <summary>
            /// 居左
            /// </summary>
            public const string Left = "left";
            /// <summary>
            /// 居右
            /// </summary>
            public const string Right = "right";
        }

        /// <summary>
        /// Keyword values that BoldFont and UnderlineFont write, and that their getters compare
        /// against exactly.
        /// </summary>
        static class CssConsts {
            public const string Bold = "bold";
            public const string Underline = "underline";
        }

        internal static class CssBorderCollapse {
            public const string Collapse = "collapse";
        }

        #endregion

        /// <summary>
        /// True only when the entry exists and is non-empty. The NameValueCollection indexer
        /// returns null for a missing key, so absent and empty-string entries both count as not
        /// set.
        /// </summary>
        public bool HasProperty(string name) {
            return !string.IsNullOrEmpty(this[name]);
        }

        #region 显示相关
        /// <summary>
        /// 显示类型
        /// </summary>
        public string Display {
            get { return this[CssProperties.Display]; }
            set { this[CssProperties.Display] = value; }
        }

        /// <summary>
        /// 可见
        /// </summary>
        public bool Visible {
            // A missing display entry gives null, which does not equal "none". The style therefore
            // reads as visible unless display is exactly "none".
            get { return CssDisplay.None.Equals(this.Display) == false; }
            set {
                // Making the style visible removes display entirely rather than writing a value,
                // so an earlier "block" or "inline" is lost as well.
                if (value) {
                    Remove(CssProperties.Display);
                } else {
                    this.Display = CssDisplay.None;
                }
            }
        }

        /// <summary>
        /// 隐藏（不可见）
        /// </summary>
        public bool Hidden {
            // Only the exact text "hidden" counts. Visibility is kept apart from display, so
            // Hidden and Visible can both be true at once.
            get { return "hidden".Equals(this[CssProperties.Visibility]); }
            set {
                if (value) {
                    this[CssProperties.Visibility] = "hidden";
                } else {
                    Remove(CssProperties.Visibility);
                }
            }
        }
        #endregion

        #region 布局相关
        /// <summary>
        /// Parses the stored text to its leading integer and drops the unit. "12px" gives 12, "50%"
        /// gives 50, "1.5em" stops at the dot and gives 1, and a missing entry gives 0.
        /// </summary>
        private int GetLength(string name) {
            return CssLength.Parse(this[name]);
        }

        /// <summary>
        /// Always writes a pixel value, e.g. 12 becomes "12px". Negative numbers are kept, so -3
        /// becomes "-3px".
        /// </summary>
        private void SetLength(string name, int value) {
            this[name] = CssLength.ToString(value, CssLengthUnit.Pixel);
        }

        /// <summary>
        /// Cached numbers behind the four layout properties, starting at 0. The getters return
        /// these fields rather than parsing the entries.
        /// </summary>
        int left, top, width, height;

        public int Left {
            get { return left; }
            set {
                // The entry is written first and the field second, so both hold the same number
                // afterwards, e.g. 10 stores "10px" and 10.
                SetLength(CssProperties.Left, value);
                left = value;
            }
        }

        public int Top {
            get { return top; }
            set {
                SetLength(CssProperties.Top, value);
                top = value;
            }
        }


        public int Width {
            get { return width; }
            set {
                SetLength(CssProperties.Width, value);
                width = value;
            }
        }

        public string Flex {
            get { return this[CssProperties.Flex]; }
            set {
                this[CssProperties.Flex] = value;
            }
        }

        public string FlexGrow {
            get { return this[CssProperties.FlexGrow]; }
            set {
                this[CssProperties.FlexGrow] = value;
            }
        }

        /// <summary>
        /// Stores the normalized text and puts the number into the width field. "50%" stays "50%"
        /// with width 50, and "100" or "12em" become "100px" or "12px". Text without leading
        /// digits, such as "auto", null or empty, is stored as "0px" with width 0.
        /// </summary>
        public string WidthWithUnit {
            get { return this[CssProperties.Width]; }
            set { this[CssProperties.Width] = CssLength.Normalize(value, out width); }
        }

        public int Height {
            get { return height; }
            set {
                SetLength(CssProperties.Height, value);
                height = value;
            }
        }

        /// <summary>
        /// Works like WidthWithUnit, but for the height entry and the height field.
        /// </summary>
        public string HeightWithUnit {
            get { return this[CssProperties.Height]; }
            set { this[CssProperties.Height] = CssLength.Normalize(value, out height); }
        }

        /// <summary>
        /// Writes min-width and then sets the width entry to "auto". Afterwards the Width getter
        /// returns the minimum's number while the width entry reads "auto".
        /// </summary>
        public string MinWidthWithUnit {
            get { return this[CssProperties.MinWidth]; }
            set {
                this[CssProperties.MinWidth] = CssLength.Normalize(value, out width);
                this[CssProperties.Width] = "auto";
            }
        }

        /// <summary>
        /// Same pattern as MinWidthWithUnit: min-height is written, the height field takes its
        /// number, and the height entry becomes "auto".
        /// </summary>
        public string MinHeightWithUnit {
            get { return this[CssProperties.MinHeight]; }
            set {
                this[CssProperties.MinHeight] = CssLength.Normalize(value, out height);
                this[CssProperties.Height] = "auto";
            }
        }

        /// <summary>
        /// 字体颜色
        /// </summary>
        public string Color {
            get {
                return this[CssProperties.Color];
            }
            set {
                this[CssProperties.Color] = value;
            }
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        public int FontSize {
            // Unlike Width, this getter reads the entry itself, so it reflects text set through
            // the indexer. Only the leading integer is returned.
            get {
                return GetLength(CssProperties.FontSize);
            }
            set {
                // Setting a size also supplies line-height 1.2 when none is set yet. An existing
                // line-height is never replaced.
                SetLength(CssProperties.FontSize, value);
                if (HasProperty(CssProperties.LineHeight) == false) {
                    LineHeight = "1.2";
                }
            }
        }

        /// <summary>
        /// 行高
        /// </summary>
        public string LineHeight {
            get {
                return this[CssProperties.LineHeight];
            }
            set {
                this[CssProperties.LineHeight] = value;
            }
        }

        /// <summary>
        /// 字体粗细
        /// </summary>
        public string FontWeight {
            get {
                return this[CssProperties.FontWeight];
            }
            set {
                this[CssProperties.FontWeight] = value;
            }
        }

        /// <summary>
        /// 粗体
        /// </summary>
        public bool BoldFont {
            // Compares exactly with "bold", so a numeric weight such as "700" reads as false.
            get {
                return CssConsts.Bold.Equals(FontWeight);
            }
            set {
                if (value) {
                    FontWeight = CssConsts.Bold;
                } else {
                    // Clearing removes font-weight entirely, including any non-bold value that was
                    // there.
                    Remove(CssProperties.FontWeight);
                }
            }
        }

        /// <summary>
        /// 下划线
        /// </summary>
        public string TextDecoration {
            get {
                return this[CssProperties.TextDecoration];
            }
            set {
                this[CssProperties.TextDecoration] = value;
            }
        }

        /// <summary>
        /// 下划线
        /// </summary>
        public bool UnderlineFont {
            // Exact match with "underline", so a combined value such as "underline overline" reads
            // as false.
            get {
                return CssConsts.Underline.Equals(TextDecoration);
            }
            set {
                if (value) {
                    TextDecoration = CssConsts.Underline;
                } else {
                    // Clearing removes text-decoration whatever it held.
                    Remove(CssProperties.TextDecoration);
                }
            }
        }

        /// <summary>
        /// 边框
        /// </summary>
        public string Border {
            get { return this[CssProperties.Border]; }
            set { this[CssProperties.Border] = value; }
        }

        /// <summary>
        /// 左边框
        /// </summary>
        public string BorderLeft {
            get { return this[CssProperties.BorderLeft]; }
            set { this[CssProperties.BorderLeft] = value; }
        }

        /// <summary>
        /// 右边框
        /// </summary>
        public string BorderRight {
            get { return this[CssProperties.BorderRight]; }
            set { this[CssProperties.BorderRight] = value; }
        }

        /// <summary>
        /// 内边距
        /// </summary>
        public string Padding {
            get { return this[CssProperties.Padding]; }
            set { this[CssProperties.Padding] = value; }
        }

        /// <summary>
        /// 左内边距
        /// </summary>
        public string PaddingLeft {
            get { return this[CssProperties.PaddingLeft]; }
            set { this[CssProperties.PaddingLeft] = value; }
        }

        /// <summary>
        /// 左内边距（象素）
        /// </summary>
        public int PaddingLeftPixel {
            // Pixel view of padding-left. The getter keeps only the leading integer of the entry,
            // so "1em" reads as 1, and the setter always writes px.
            get { return GetLength(CssProperties.PaddingLeft); }
            set { SetLength(CssProperties.PaddingLeft, value); }
        }

        /// <summary>
        /// 右内边距
        /// </summary>
        public string PaddingRight {
            get { return this[CssProperties.PaddingRight]; }
            set { this[CssProperties.PaddingRight] = value; }
        }

        /// <summary>
        /// 右内边距（象素）
        /// </summary>
        public int PaddingRightPixel {
            get { return GetLength(CssProperties.PaddingRight); }
            set { SetLength(CssProperties.PaddingRight, value); }
        }

        /// <summary>
        /// 背景（简写）
        /// </summary>
        public string Background {
            get { return this[CssProperties.Background]; }
            set { this[CssProperties.Background] = value; }
        }

        /// <summary>
        /// 背景色
        /// </summary>
        public string BackgroundColor {
            get { return this[CssProperties.BackgroundColor]; }
            set { this[CssProperties.BackgroundColor] = value; }
        }

        /// <summary>
        /// 背景图像
        /// </summary>
        public string BackgroundImage {
            get {
                return this[CssProperties.BackgroundImage];
            }
            set {
                this[CssProperties.BackgroundImage] = value;
            }
        }

        /// <summary>
        /// 背景图像Url
        /// </summary>
        public string BackgroundImageUrl {
            // The getter returns the whole stored text, not the bare address. Setting "a.png"
            // stores "url('a.png')", and reading gives that same wrapped text back.
            get { return BackgroundImage; }
            set { BackgroundImage = "url('" + value + "')"; }
        }

        #endregion

        #region 位置相关
        /// <summary>
        /// 浮动
        /// </summary>
        public FloatPosition Float {
            get {
                // Only the exact keywords "left" and "right" map to a side. A missing entry or any
                // other text, such as "none" or "inherit", reads as None.
                switch (this[CssProperties.Float]) {
                    case CssFloat.Left:
                        return FloatPosition.Left;
                    case CssFloat.Right:
                        return FloatPosition.Right;
                    default:
                        return FloatPosition.None;
                }
            }
            set {
                switch (value) {
                    case FloatPosition.Left:
                        this[CssProperties.Float] = CssFloat.Left;
                        break;
                    case FloatPosition.Right:
                        this[CssProperties.Float] = CssFloat.Right;
                        break;
                    default:
                        // None, or any value other than Left and Right, removes the entry instead
                        // of writing "none".
                        Remove(CssProperties.Float);
                        break;
                }
            }
        }

        public string Position {
            get { return this[CssProperties.Position]; }
            set { this[CssProperties.Position] = value; }
        }

        /// <summary>
        /// 外边距
        /// </summary>
        public string Margin {
            get { return this[CssProperties.Margin]; }
            set { this[CssProperties.Margin] = value; }
        }

        /// <summary>
        /// 左外边距
        /// </summary>
        public string MarginLeft {
            get { return this[CssProperties.MarginLeft]; }
            set { this[CssProperties.MarginLeft] = value; }
        }

        /// <summary>
        /// 右外边距
        /// </summary>
        public string MarginRight {
            get { return this[CssProperties.MarginRight]; }
            set { this[CssProperties.MarginRight] = value; }
        }

        public string Overflow {
            get { return this[CssProperties.Overflow]; }
            set { this[CssProperties.Overflow] = value; }
        }
        #endregion

        #region 表格相关
        /// <summary>
        /// 表格：border-collapse
        /// </summary>
        public string BorderCollapse {
            get { return this[CssProperties.BorderCollapse]; }
            set { this[CssProperties.BorderCollapse] = value; }
        }
        /// <summary>
        /// Unknown or missing text falls back to Left, so a TextAlign with no entry reads as Left.
        /// </summary>
        static HAlign StringToHAlign(string str) {
            switch (str) {
                case "center":
                    return HAlign.Center;
                case "right":
                    return HAlign.Right;
                default:
                    return HAlign.Left;
            }
        }

        /// <summary>
        /// 表格：text-align
        /// </summary>
        public HAlign TextAlign {
            get {
                return StringToHAlign(this[CssProperties.TextAlign]);
            }
            set {
                // Passing false makes Left write the explicit text "left". With true,
                // HAlignToString would return an empty string for Left.
                this[CssProperties.TextAlign] = HtmlTextWriter.HAlignToString(value, false);
            }
        }
        #endregion

        #region 其它
        /// <summary>
        /// 鼠标指针样式
        /// </summary>
        public string Cursor {
            get { return this[CssProperties.Cursor]; }
            set { this[CssProperties.Cursor] = value; }
        }

        /// <summary>
        /// Raw declaration text appended unchanged after the listed entries. It is not split or
        /// checked, so it has to carry its own separators, as in "a:b;".
        /// </summary>
        string additionalValue;

        /// <summary>
        /// 未列出来的属性或该控件特别支持的属性
        /// </summary>
        public string AdditionalValue {
            get { return additionalValue; }
            set { additionalValue = value; }
        }

        /// <summary>
        /// 换行（white-space:normal;）
        /// </summary>
        internal bool WordWrap {
            // A missing white-space entry reads as wrapping, since null is not "nowrap". Only
            // "nowrap" turns wrapping off.
            get { return this[CssProperties.WhiteSpace] != "nowrap"; }
            // Unlike the other flag properties, this one never removes the entry: both states
            // write a keyword.
            set { this[CssProperties.WhiteSpace] = value ? "normal" : "nowrap"; }
        }
        #endregion

        /// <summary>
        /// 取得CSS属性文本
        /// </summary>
        public string Value {
            get {
                StringBuilder sb = new StringBuilder();
                // Emits each key as "name:value;" in the collection's key order, then the
                // additional text. For example, color "red" and width "10px" give
                // "color:red;width:10px;". A key added more than once with Add yields its values
                // joined by commas, as the indexer returns them. An empty collection with no
                // additional text gives an empty string.
                foreach (string item in this.Keys) {
                    string value = this[item];
                    sb.Append(item).Append(Delimiter).Append(value).Append(";");
                }

                // Appending a null string adds nothing, so an unset AdditionalValue leaves the
                // text unchanged.
                sb.Append(additionalValue);
                return sb.ToString();
            }
        }
    }
}
