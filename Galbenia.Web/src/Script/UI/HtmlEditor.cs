/*
 * Rich-text editor rendered as a div containing two toolbars followed by an iframe that serves as
 * the editing body. Each toolbar item is created through AddButton or AddImage. AddItem puts the
 * item on the current toolbar and records its RealName-to-command-name pair in the commands
 * dictionary. InitScript hands that same dictionary object to the "HtmlEditor" client script,
 * along with the save and image options. The dictionary is filled while EndRender runs
 * RenderToolBar.
 */
using System.Collections.Generic;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// HtmlEditor
    /// </summary>
    public class HtmlEditor : WebControlEx
    {
        string guid;
        bool autoSave;
        /// <summary>
        /// Used both as the CSS class and as the client script type name.
        /// </summary>
        const string cHtmlEditor = "HtmlEditor";
        /// <summary>
        /// The toolbar currently being filled. NewToolBar replaces it, so every AddButton or
        /// AddImage call must come after a NewToolBar call.
        /// </summary>
        ToolBar toolBar;
        const string cSkinName = "ui";
        /// <summary>
        /// Maps each toolbar item's RealName to its editor command name. Dictionary.Add throws
        /// ArgumentException if the same RealName is added twice.
        /// </summary>
        Dictionary<string, object> commands = new Dictionary<string, object>();
        /// <summary>
        /// 构造函数
        /// </summary>
        public HtmlEditor()
        {
            // All optional buttons are shown and image auto-resize is on unless a caller turns
            // them off.
            this.ShowImgJustify = true;
            this.ShowInsertFace = true;
            this.ShowInsertImgButton = true;
            this.ShowInsertTextArea = true;
            this.ImgAutoResize = true;
        }

        /// <summary>
        /// 获取样式类名
        /// </summary>
        protected override string GetCssClass()
        {
            return cHtmlEditor;
        }
        /// <summary>
        /// 获取脚本类型
        /// </summary>
        protected override string GetScriptTypeName()
        {
            return cHtmlEditor;
        }

        /// <summary>
        /// 初始化脚本
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("guid", GUID);
            AddScriptProperty("autoSave", AutoSave);
            AddScriptProperty("commands", commands);
            AddScriptProperty("imgAutoResize", ImgAutoResize);
            AddScriptProperty("imgHostUrl", ImgHostUrl);
        }
        /// <summary>
        /// 开始输出标记
        /// </summary>
        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        /// <summary>
        /// 输出结束标记
        /// </summary>
        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            // Both toolbars are written before the iframe, inside the div opened in BeginRender.
            this.RenderToolBar(writer);
            writer.WriteBeginIFrame();
            writer.WriteIdAttribute(this.ClientID + "_iframe");
            writer.WriteClassAttribute("HtmlEditorBody");
            writer.WriteAttribute("frameborder", 0);
            CssStyleCollection cssCollection = new CssStyleCollection();
            // Height reserved for the two toolbars when sizing the iframe.
            const int toolH = 50;
            cssCollection.WidthWithUnit = "100%";
            // Example: Height 300 gives the string "250", while a Height of 50 or less (including
            // 0) gives "100%".
            cssCollection.HeightWithUnit = this.Height > toolH ? (this.Height - toolH).ToString() : "100%";
            writer.WriteStyleAttribute(cssCollection.Value);
            writer.WriteEndTag();
            // The first WriteEndTag closes the iframe; this one closes the outer div from
            // BeginRender.
            writer.WriteEndTag();
        }

        /// <summary>
        /// Creates a fresh toolbar with no bottom line and no handle, tagged with "Bar1" or "Bar2".
        /// </summary>
        private void NewToolBar(string className)
        {
            toolBar = this.CreateControl<ToolBar>();
            toolBar.ShowBottomLine = false;
            toolBar.ShowHandle = false;
            toolBar.CssClass = className;
        }

        /// <summary>
        /// 输出工具条
        /// </summary>
        private void RenderToolBar(HtmlTextWriter writer)
        {
            //第一组
            NewToolBar("Bar1");
            this.AddButton("paste", "粘贴");
            this.AddButton("cut", "剪切");
            this.AddButton("copy", "复制");
            // The font name, font size and paragraph format pickers are image items with fixed
            // pixel widths of 70, 60 and 60.
            this.AddImage("fontName", 70, true);
            this.AddImage("fontSize", 60, false);
            this.AddImage("paraFormat", 60, false);
            // A true third argument sets BeginGroup on the item, which starts a new group.
            this.AddButton("orderedList", "编号列表", true);
            this.AddButton("unorderedList", "项目列表");
            this.AddButton("outdent", "减少缩进");
            this.AddButton("indent", "增加缩进");
            this.AddButton("insertHr", "插入横线", true);
            // Optional buttons are added only when their Show flags are true, and so are the
            // matching commands entries.
            if (ShowInsertFace)
            {
                this.AddButton("insertFace", "插入表情");
            }
            this.AddButton("preview", "预览文章", true);
            // The first toolbar must be rendered before the next NewToolBar call overwrites the
            // toolBar field.
            toolBar.RenderTag(writer);
            //第二组
            NewToolBar("Bar2");
            this.AddButton("undo", "撤消");
            this.AddButton("redo", "恢复");
            this.AddButton("bold", "粗体", true);
            this.AddButton("italic", "斜体");
            this.AddButton("underline", "下划线");
            this.AddButton("fontColor", "文字颜色");
            this.AddButton("bgColor", "背景颜色");
            this.AddButton("removeFormat", "清除格式");
            this.AddButton("justifyLeft", "左对齐", true);
            this.AddButton("justifyCenter", "居中对齐");
            this.AddButton("justifyRight", "右对齐");
            this.AddButton("justifyFull", "两端对齐");

            if (ShowInsertImgButton)
            {
                this.AddButton("insertImg", "插入图片", true);
            }
            this.AddButton("insertSwf", "插入视频");
            this.AddButton("insertLink", "插入链接");
            this.AddButton("insertTable", "插入表格");
            if (ShowInsertTextArea)
            {
                this.AddButton("insertTextArea", "插入文本框");
            }
            if (ShowImgJustify)
            {
                this.AddButton("imgJustify", "图片排版", true);
            }
            this.AddButton("togglePara", "文章排版");
            toolBar.RenderTag(writer);
        }

        /// <summary>
        /// 是否显示插入表情按钮
        /// </summary>
        public bool ShowInsertFace
        {
            get;
            set;
        }

        /// <summary>
        /// 是否显示插入图片按钮
        /// </summary>
        public bool ShowInsertImgButton
        {
            get;
            set;
        }

        /// <summary>
        /// 是否显示插入文本框
        /// </summary>
        public bool ShowInsertTextArea
        {
            get;
            set;
        }
        
        /// <summary>
        /// 是否显示插入图片排版
        /// </summary>
        public bool ShowImgJustify
        {
            get;
            set;
        }
        /// <summary>
        /// 增加按钮
        /// </summary>
        private void AddButton(string name, string hint)
        {
            this.AddButton(name, hint, false);
        }

        /// <summary>
        /// Example: "bold" gives "htmlEditor/editor/bold.gif".
        /// </summary>
        private static string GetSkinImage(string name)
        {
            return "htmlEditor/editor/" + name + ".gif";
        }

        /// <summary>
        /// Registers the item on the current toolbar and records it in commands under its RealName,
        /// so the client can map items back to commands.
        /// </summary>
        private void AddItem(ToolItem item, string name)
        {
            toolBar.AddItem(item);
            commands.Add(item.RealName, name);
        }
        /// <summary>
        /// 增加按钮
        /// </summary>
        private void AddButton(string name, string hint, bool beginGroup)
        {
            var button = this.CreateControl<ToolButton>();
            button.Name = name;
            button.SkinName = cSkinName;
            button.SkinIcon = GetSkinImage(name);
            button.Hint = hint;
            button.BeginGroup = beginGroup;
            this.AddItem(button, name);
        }

        /// <summary>
        /// 增加图片
        /// </summary>
        private void AddImage(string name, int width, bool beginGroup)
        {
            var image = this.CreateControl<ToolImage>();
            image.Name = name;
            image.SkinName = cSkinName;
            image.SkinImage = GetSkinImage(name);
            image.Width = width;
            image.BeginGroup = beginGroup;
            this.AddItem(image, name);
        }

        private void AddSeperator()
        {
            var item = this.CreateControl<ToolSeperator>();
            toolBar.AddItem(item);
        }

        public string GUID
        {
            get { return guid; }
            set { guid = value; }
        }
        public bool AutoSave
        {
            get { return autoSave; }
            set { autoSave = value; }
        }
        /// <summary>
        /// 自动缩放图片
        /// </summary>
        public bool ImgAutoResize
        {
            get;set;
        }
        /// <summary>
        /// APP端图片路径需要补充域名地址前缀
        /// </summary>
        public string ImgHostUrl
        {
            get; set;
        }
        /// <summary>
        /// Width and Height are stored on Style. EndRender reads Height to size the iframe.
        /// </summary>
        public int Width
        {
            get
            {
                return this.Style.Width;
            }
            set
            {
                this.Style.Width = value;
            }
        }
        public int Height
        {
            get
            {
                return this.Style.Height;
            }
            set
            {
                this.Style.Height = value;
            }
        }

    }
}
