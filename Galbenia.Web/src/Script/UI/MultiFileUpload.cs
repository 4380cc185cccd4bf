/*
 * Turns Button into an upload control that renders a div holding a Flash movie, a caption and a
 * loading icon instead of a button element. Upload limits, the file-type filter and the target web
 * method path reach the client twice: as Flash parameters built in RenderText and as script
 * properties in InitScript. Both paths call GetMethodPath, so WebMethod must be set or rendering
 * throws. Client events for selecting, posting, completing, loading, failing, deleting and
 * finishing are wired only through the script.
 */
using System;
using System.Web.UI;
using Galbenia.Language;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// 多文件上传 
    /// </summary>
    [ChildType(TypeName = "Control")]
    public class MultiFileUpload : Button
    {
        private double maxSize = 10;

        public double MaxSize
        {
            get { return maxSize; }
            set { maxSize = value; }
        }

        private int _maxFileCount = -1;

        public int MaxFileCount
        {
            get { return _maxFileCount; }
            set { _maxFileCount = value; }
        }

        public int UploadCount
        { get; set; }

        private string typeFilter = "*.jpg;*.png;*.gif";

        public string TypeFilter
        {
            get { return typeFilter; }
            set { typeFilter = value; }
        }

        string buttonText = "上传多图";
        public string ButtonText {
            get { return buttonText;}
            set { buttonText = value;}
        }

        bool allowDelete = true;
        public bool AllowDelete
        {
            get { return allowDelete; }
            set { allowDelete = value; }
        }

        private string onDelete;
        public string OnDelete
        {
            get { return onDelete; }
            set { onDelete = value; }
        }

        // 查询的时候使用
        public object QueryParams { get; set; }

        private string onBeforeSelect;
        public string OnBeforeSelect
        {
            get { return onBeforeSelect; }
            set { onBeforeSelect = value; }
        }

        private string onStartPost;
        public string OnStartPost
        {
            get { return onStartPost; }
            set { onStartPost = value; }
        }

        private string onCompleted;
        public string OnCompleted
        {
            get { return onCompleted; }
            set { onCompleted = value; }
        }

        private string onLoaded;
        public string OnLoaded
        {
            get { return onLoaded; }
            set { onLoaded = value; }
        }

        private string onFailLoad;
        public string OnFailLoad
        {
            get { return onFailLoad; }
            set { onFailLoad = value; }
        }

        private string onFinished;
        public string OnFinished
        {
            get { return onFinished; }
            set { onFinished = value; }
        }



        private bool _allowShowPopup = true;
        /// <summary>
        /// 显示弹出菜单
        /// </summary>
        public bool AllowShowPopup
        {
            get { return _allowShowPopup; }
            set { _allowShowPopup = value; }
        }
        private double clientMaxSize = 10;
        /// <summary>
        /// 客户端最大大小,单位M,默认10M
        /// </summary>
        public double ClientMaxSize
        {
            get
            {
                return clientMaxSize;
            }
            set
            {
                clientMaxSize = value;
            }
        }

        /// <summary>
        /// Prepends to Button's class, for example "MultiFileUpload Button dselect", with "
        /// NoPopup" appended when AllowShowPopup is false.
        /// </summary>
        protected override string GetCssClass()
        {
            string css =  "MultiFileUpload " + base.GetCssClass();
            if (!AllowShowPopup)
                css += " NoPopup";
            return css;
        }
        /// <summary>
        /// Opens a div instead of a button element; the matching close is the last WriteEndTag in
        /// RenderText.
        /// </summary>
        protected override void WriteHtmlTag(HtmlTextWriter writer)
        {
            writer.WriteBeginDiv();
        }

        protected override string GetScriptTypeName()
        {
            return "MultiFileUpload";
        }

        /// <summary>
        /// Replaces Button's localized text output, so LangID and AccessKey are not applied here.
        /// </summary>
        protected override void RenderText(HtmlTextWriter writer)
        {
            writer.WriteBeginDiv();
            writer.WriteClassAttribute("FlashText");

            var p = new System.Text.StringBuilder();
            // Values are inserted with AppendFormat and no escaping; the url part already carries
            // its own "?MultiFileUpload=1" query.
            p.AppendFormat("url={0}", GetMethodPath());
            p.AppendFormat("&maxSize={0}", this.maxSize);
            p.AppendFormat("&typeFilter={0}", this.typeFilter);
            p.AppendFormat("&maxFileCount={0}", this._maxFileCount);
            p.AppendFormat("&uploadCount={0}", UploadCount);
            p.AppendFormat("&clientMaxSize={0}", this.clientMaxSize);
            var url = context.PageInfo.GetGalbeniaWebResourceUrl("UI/Flash/multiFileUpload.swf");
            // Width or Height values that are zero or negative fall back to 90 by 24 pixels for
            // the Flash movie.
            new Flash(Width > 0 ? Width : 90, Height > 0 ? Height : 24, url, p.ToString())
            {                
                ID = this.ClientID + "_flash",
                VMode = "transparent"
            }.Render(writer);
            writer.WriteBeginSpan();
            // The Text property wins when non-empty; otherwise buttonText is shown.
            writer.WriteText(String.IsNullOrEmpty(text) ? buttonText : text);
            writer.WriteEndTag();
            writer.WriteEndTag();


            writer.WriteBeginSpan();
            writer.WriteClassAttribute("iconfont LoadingIcon");
            writer.WriteEndTag();

            // Closes the div opened by WriteHtmlTag; the tags above close the caption span, the
            // FlashText div and the icon span in turn.
            writer.WriteEndTag();
        }


        /// <summary>
        /// Throws MissingAttributeException without a WebMethod; otherwise it returns the page's
        /// path for that method with "?MultiFileUpload=1" appended.
        /// </summary>
        private string GetMethodPath()
        {
            if (String.IsNullOrEmpty(WebMethod))
            {
                throw new MissingAttributeException("WebMethod");
            }

            return context.PageInfo.GetWebMethodPath(WebMethod) + "?MultiFileUpload=1";
        }

        /// <summary>
        /// Publishes the same limits the Flash parameters carry, so a change to one path should be
        /// made in both.
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("maxSize", maxSize);
            AddScriptProperty("webMethodPath", GetMethodPath());
            AddScriptProperty("allowDelete", allowDelete);
            AddScriptProperty("queryParams", QueryParams);
            AddScriptProperty("allowShowPopup", _allowShowPopup, true);
            AddScriptEvent("finished", onFinished);
            AddScriptEvent("completed", onCompleted);
            AddScriptEvent("startPost", this.onStartPost);
            AddScriptEvent("delete", this.onDelete);
            AddScriptEvent("beforeSelect", this.onBeforeSelect);
            AddScriptEvent("loaded", this.onLoaded);
            AddScriptEvent("failLoad", this.onFailLoad);
            AddScriptProperty("clientMaxSize", this.clientMaxSize);
            AddScriptProperty("maxFileCount", _maxFileCount);
            AddScriptProperty("uploadCount", UploadCount);
        }
    }
}
