/*
 * Container panel rendered as a div holding an optional caption div followed by its body. Its CSS
 * class reflects the popup-expand flag, vertical layout, caption and border. Its settings are
 * passed to the "FlowPanel" client script in InitScript. When AllowConfig is on, stored panel data
 * is also loaded using a key built from GUID and the config ID. GetCssClass both reads and writes
 * showBorder, so a caption turns the border on for later reads of ShowBorder.
 */
using Galbenia.Common;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// FlowPanel
    /// </summary>
    [ChildTypeAttribute(TypeName = "Control")]
    public class FlowPanel : WebControl
    {
        /// <summary>
        /// 配置ID
        /// </summary>
        string configID = "0";

        /// <summary>
        /// Backing fields for the public properties; InitScript passes them to the client script
        /// unchanged.
        /// </summary>
        bool _allowConfig;
        string _caption;
        LayoutDirection _layoutDirection;
        int _itemLabelWidth;
        int _itemWidth;
        string _popupIds;
        string _relationIds;



        /// <summary>
        /// 构造方法
        /// </summary>
        public FlowPanel()
        {
        }

        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        public override void DoTag(HtmlTextWriter writer)
        {
            base.DoTag(writer);
        }
        protected override string GetScriptTypeName()
        {
            return "FlowPanel";
        }
        protected override string GetCssClass()
        {
            // Example: ExpandPopup true, Vert layout and Caption "A" give "FlowPanel OverHide
            // ExpandPopup vert hasCaption Border".
            string css = ExpandPopup ? "FlowPanel OverHide ExpandPopup" : "FlowPanel OverHide";
            if (this.LayoutDirection == LayoutDirection.Vert)
            {
                css += " vert";
            }
            if (!string.IsNullOrEmpty(Caption))
            {
                // A non-empty caption sets showBorder itself, not just the returned class. After
                // this call, ShowBorder reads true even if it was set false.
                showBorder = true;
                css += " hasCaption";
            }
            if (showBorder)
            {
                css += " Border";
            }
            return css;
        }

        /// <summary>
        /// 增加标记的开始输出
        /// </summary>
        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            // Inside the div opened in BeginRender, the caption div is written before the body,
            // and the div is closed last.
            CreateCaptionDiv(writer);
            InvokeBody(writer);
            writer.WriteEndTag();
        }

        private void CreateCaptionDiv(HtmlTextWriter writer)
        {
            // The caption div is skipped only when both Caption and Icon are empty. An icon alone
            // still produces the div.
            if (string.IsNullOrEmpty(Caption) && string.IsNullOrEmpty(Icon))
            {
                return;
            }
            // Icon is used as an extra CSS class name joined onto "FlowCaption".
            string ccss = HtmlUtils.JoinCssClass("FlowCaption", Icon);
            writer.WriteBeginDiv();
            writer.WriteClassAttribute(ccss);
            writer.WriteText(Caption);
            writer.WriteEndTag();
        }

        protected override void InitScript()
        {
            base.InitScript();
            if (AllowConfig)
            {
                // The store key is GUID, an underscore and configID. For example, GUID "p1" with
                // the default configID "0" gives "p1_0".
                AddScriptProperty("configData", PanelConfigStore.LoadData(GUID + "_" + configID));
            }
            AddScriptProperty("guid", GUID);
            AddScriptProperty("expandPopup", ExpandPopup, false);
            AddScriptProperty("popupCssClass", PopupCssClass);
            AddScriptProperty("configID", configID);
            AddScriptProperty("allowConfig", _allowConfig);
            AddScriptProperty("caption", _caption);
            AddScriptProperty("popupIds", _popupIds);
            AddScriptProperty("relationIds", _relationIds);
            AddScriptProperty("itemWidth", _itemWidth, 0);
            AddScriptProperty("itemLabelWidth", _itemLabelWidth, 0);
            AddScriptProperty("layoutDirection", _layoutDirection, LayoutDirection.Horz);
        }

        public bool ExpandPopup
        {
            get;
            set;
        }

        public string PopupCssClass
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to "0". It forms part of the stored-configuration key, so changing it selects
        /// different saved data.
        /// </summary>
        public string ConfigID
        {
            get
            {
                return configID;
            }
            set
            {
                configID = value;
            }
        }
        public string Icon
        {
            get;
            set;
        }
        /// <summary>
        /// Written both by the ShowBorder setter and by GetCssClass when a caption is present.
        /// </summary>
        bool showBorder;
        public bool ShowBorder
        {
            get
            {
                return showBorder;
            }
            set
            {
                showBorder = value;
            }
        }

        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                _caption = value;
            }
        }

        public string PopupIds
        {
            get
            {
                return _popupIds;
            }
            set
            {
                _popupIds = value;
            }
        }

        public string RelationIds
        {
            get
            {
                return _relationIds;
            }
            set
            {
                _relationIds = value;
            }
        }

        public bool AllowConfig
        {
            get
            {
                return _allowConfig;
            }
            set
            {
                _allowConfig = value;
            }
        }

        /// <summary>
        /// Width and Height are stored directly on Style rather than in fields of their own.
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

        public int ItemWidth
        {
            get
            {
                return _itemWidth;
            }
            set
            {
                _itemWidth = value;
            }
        }

        public int ItemLabelWidth
        {
            get
            {
                return _itemLabelWidth;
            }
            set
            {
                _itemLabelWidth = value;
            }
        }
        public LayoutDirection LayoutDirection
        {
            get
            {
                return _layoutDirection;
            }
            set
            {
                _layoutDirection = value;
            }
        }
    }
}
