/*
 * Renders a tiled list of items with optional top and bottom pagers, built from a ListTemplate
 * child whose data controls register themselves with the list. BeginRender opens the outer block,
 * works out PageSize and emits the top pager; EndRender renders the template body and then the
 * bottom pager. Each pager comes from CreatePager and is remembered so RegisterInitScript can
 * register its script after the list's own. InitScript sends the layout settings, events, the data
 * source or the pager's first page, and the create parameters of every registered data control to
 * the "ListView" client object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    [ChildType(new Type[] { typeof(ListTemplate) })]
    public class ListView : WebControl
    {
        // Both pager options start from the global Settings values and can be overridden on each
        // list.
        private bool pagerSaveQueryParams = Settings.GridDefaultSavedQueryParams;
        private bool pagerDropDownNumericButton = Settings.GridPagerDropDownNumericButton;

        // ConfigID defaults to "0" and forms the second half of the stored-configuration key,
        // after GUID.
        public string ConfigID
        {
            get { return configID; }
            set { configID = value; }
        }

        // Defaults to 10. DoCalculatePageSize may replace it during BeginRender, before any pager
        // copies it.
        private int _pageSize = 10;
        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; }
        }

        public int MaxPageSize
        {
            get { return maxPageSize; }
            set { maxPageSize = value; }
        }

        public int Width
        {
            get { return Style.Width; } set { Style.Width = value; }
        }

        public int Height
        {
            get { return Style.Height; } set { Style.Height = value; }
        }

        // Item width, height and margin use -1 as unset. DoCalculatePageSize stops early when
        // ItemWidth is not positive.
        private int _itemWidth = -1;
        public int ItemWidth
        {
            get { return _itemWidth; }
            set { _itemWidth = value; }
        }


        public int DefaultRowCount
        {
            get { return _defaultRowCount; }
            set { _defaultRowCount = value; }
        }

        public int DefaultColumnCount
        {
            get { return _defaultColumnCount; }
            set { _defaultColumnCount = value; }
        }

        private int _itemHeight = -1;
        public int ItemHeight
        {
            get { return _itemHeight; }
            set { _itemHeight = value; }
        }

        private int _itemMargin = -1;
        public int ItemMargin
        {
            get { return _itemMargin; }
            set { _itemMargin = value; }
        }

        public PagerPosition Pager
        {
            get { return _pagerPosition; }
            set { _pagerPosition = value; }
        }

        public string DataKeyField
        {
            get { return _dataKeyField; }
            set { _dataKeyField = value; }
        }

        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        #region Pager 个性化设置

        private string configID = "0";

        // Defaults to 10 and is copied into each pager as its NumericButtonCount.
        int _pagerNumericButtonCount = 10;
        public int PagerNumericButtonCount
        {
            get { return _pagerNumericButtonCount; }
            set { _pagerNumericButtonCount = value; }
        }
        // 拖动区域底部值限制 主要给iframe内使用
        public int ResizeMinTopValue
        {
            get;
            set;
        }
        #endregion

        private string _onChange;
        public string OnChange
        {
            get { return _onChange; }
            set
            {
                _onChange = value;
            }
        }

        private string _onItemRendering;
        public string OnItemRendering
        {
            get { return _onItemRendering; }
            set
            {
                _onItemRendering = value;
            }
        }

        private string _onItemClick;
        public string OnItemClick
        {
            get { return _onItemClick; }
            set { _onItemClick = value; }
        }

        private string _onAfterDataBind;
        public string OnAfterDataBind
        {
            get { return _onAfterDataBind; }
            set { _onAfterDataBind = value; }
        }

        public bool PagerSaveQueryParams
        {
            get { return pagerSaveQueryParams; }
            set { pagerSaveQueryParams = value; }
        }

        public bool PagerDropDownNumericButton
        {
            get { return pagerDropDownNumericButton; }
            set { pagerDropDownNumericButton = value; }
        }

        private string _onDrop;
        public string OnDrop
        {
            get { return _onDrop; }
            set
            {
                _onDrop = value;
            }
        }

        private bool _allowDrag;

        public bool AllowDrag
        {
            get { return _allowDrag; }
            set { _allowDrag = value; }
        }

        public bool UseSelect { get; set; }

        // Filled by DataControl.DoTag through AddControl with no duplicate check, so a control
        // whose tag runs twice is listed twice.
        private readonly IList<DataControl> _controls = new List<DataControl>();


        /// <summary>
        /// 数据集Key字段
        /// </summary>
        private string _dataKeyField;

        /// <summary>
        /// 翻页的最大尺寸设置
        /// </summary>
        private int maxPageSize;

        /// <summary>
        /// 默认一页显示的行数
        /// </summary>
        private int _defaultRowCount;

        /// <summary>
        /// 默认一页显示的列数
        /// </summary>
        private int _defaultColumnCount;

        /// <summary>
        /// 顶部翻页控件
        /// </summary>
        private ListPager _pager2;

        /// <summary>
        /// 底部翻页控件
        /// </summary>
        private ListPager _pager1;

        /// <summary>
        /// 列表翻页控件
        /// </summary>
        private ListPager _pager;

        /// <summary>
        /// 数据源
        /// </summary>
        private object _dataSource;

        /// <summary>
        /// 页面显示翻页的方式
        /// </summary>
        private PagerPosition _pagerPosition;
        protected override string GetCssClass()
        {
            return "UI_ListView";
        }

        protected override string GetScriptTypeName()
        {
            return "ListView";
        }

        protected override void InitScript()
        {
            // Registers the extended controls script resource before the base init and the
            // property list.
            Page.RegisterGalbeniaScriptResourceInclude("js/controlsEx.js");

            base.InitScript();
            AddScriptProperty("guid", GUID);
            AddScriptProperty("allowDrag", _allowDrag, false);
            AddScriptProperty("useSelect", UseSelect, false);
            AddScriptProperty("configID", configID, "0");
            AddScriptProperty("dataKeyField", DataKeyField);
            AddScriptProperty("itemMargin", ItemMargin, -1);
            AddScriptProperty("itemWidth", ItemWidth, -1);
            AddScriptProperty("itemHeight", ItemHeight, -1);
            AddScriptProperty("defaultColumnCount", _defaultColumnCount);

            AddScriptEvent("change", OnChange);

            AddScriptEvent("itemRendering", _onItemRendering);
            AddScriptEvent("itemClick", _onItemClick);
            AddScriptEvent("afterDataBind", _onAfterDataBind);
            AddScriptEvent("drop", _onDrop);

            AddScriptProperty("dropDownNumericButton", pagerDropDownNumericButton, Settings.GridPagerDropDownNumericButton);
            AddScriptProperty("resizeMinTopValue", ResizeMinTopValue, 0);

            // _pager is whichever pager CreatePager made last, so with both positions it is the
            // bottom one. With no pager the raw data source is sent, and a paging data source is
            // rejected.
            if (_pager == null)
            {
                if (_dataSource is IPagerDataSource)
                {
                    throw new ScriptException(string.Format("只有翻页的ListView才支持 IPagerDataSource，请检查{0}数据源", ID));
                }
                AddScriptProperty("dataSource", _dataSource);
            }
            else
            {
                // With a pager, only the first page of items comes from it, together with the
                // pager's ID.
                AddScriptProperty("pagerId", _pager.ID);
                AddScriptProperty("dataSource", _pager.GetDataSourceFirstPageItemList());
            }

            // The create parameters of every registered data control travel inside the list's own
            // script.
            AddScriptProperty("controlScripts", GetControlsScripts());
        }

        /// <summary>
        /// 当MaxPageSize大于0的时候，计算PageSize的值
        /// </summary>
        private void DoCalculatePageSize()
        {
            int width;

            // With MaxPageSize above zero, a stored PageSize under the key "{GUID}_{configID}"
            // wins and ends the calculation. For example, GUID g1 and configID "0" load "g1_0".
            if (this.MaxPageSize > 0)
            {
                var config = PanelConfigStore.LoadData(string.Format("{0}_{1}", this.GUID, this.configID));
                if (config != null && config.ContainsKey("PageSize"))
                {
                    this.PageSize = config.GetValue<int>("PageSize");
                    return;
                }
            }

            // A row count of zero or an unset item width means the configured PageSize is kept.
            if (DefaultRowCount == 0 || ItemWidth <= 0) return;

            // A zero Width falls back to the client width stored in the request context. If that
            // cannot be parsed, TryParse leaves width at 0 and PageSize is kept.
            width = Width;
            if (width == 0)
            {
                Int32.TryParse(Context[Settings.ClientWidthContextName].ToString(), out width);
            }


            if (width == 0)
            {
                return;
            }
            // Items per row are the width divided by (ItemWidth + ItemMargin + 1), truncated, and
            // that is multiplied by the row count. Example: width 1000, ItemWidth 200, ItemMargin
            // 10 and DefaultRowCount 2 give 1000 / 211 = 4, so PageSize is 8. With the default
            // margin of -1 the divisor is just ItemWidth.
            PageSize = DefaultRowCount * (width / (ItemWidth + ItemMargin + 1));
        }

        public override void RegisterInitScript(HtmlTextWriter writer)
        {
            // The pagers were rendered with RenderTagWithoutScript. Their init scripts are
            // registered here, after the list's own, in top-then-bottom order.
            base.RegisterInitScript(writer);
            if (_pager2 != null)
            {
                _pager2.RegisterInitScript(writer);
            }
            if (_pager1 != null)
            {
                _pager1.RegisterInitScript(writer);
            }

        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            writer.WriteBeginDiv();
            writer.WriteClassAttribute("ListViewBlock");

            base.BeginRender(writer);

            // PageSize is calculated before the top pager is created, because CreatePager copies
            // PageSize into the pager.
            DoCalculatePageSize();

            // LeftAndRight creates the same top and bottom pagers as TopAndBottom.
            if (_pagerPosition == PagerPosition.Top
                || _pagerPosition == PagerPosition.TopAndBottom || _pagerPosition == PagerPosition.LeftAndRight)
            {
                CreatePager(writer, "ListTopPager", "pager2");
                _pager2 = _pager;
            }
            // This div holds the item body and is closed in EndRender before the bottom pager. The
            // outer ListViewBlock div stays open until the last end tag.
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            InvokeBody(writer);
            writer.WriteEndTag();

            if (_pagerPosition == PagerPosition.Bottom
                || _pagerPosition == PagerPosition.TopAndBottom || _pagerPosition == PagerPosition.LeftAndRight)
            {
                CreatePager(writer, "ListBottomPager", "pager1");
                _pager1 = _pager;
            }

            writer.WriteEndTag();
        }


        public void AddControl(DataControl control)
        {
            _controls.Add(control);
        }

        private object GetControlsScripts()
        {
            IList arrayList = new ArrayList();
            foreach (DataControl control in _controls)
            {
                var scripts = control.GetCreateParams();
                arrayList.Add(scripts);
            }
            return arrayList;
        }

        private void CreatePager(HtmlTextWriter writer, string cssClass, string id)
        {
            // Each call replaces _pager, while _pager2 and _pager1 keep the top and bottom
            // instances. The pager ID is the list ID plus a suffix; for example, list "orders"
            // gets "orders_pager2" on top. Target ties the pager to this list's ClientID.
            _pager = CreatePager(this);
            _pager.CssClass = cssClass;
            _pager.ID = ID + "_" + id;
            _pager.DataSource = DataSource;
            _pager.Target = ClientID;
            _pager.PageSize = PageSize;
            _pager.NumericButtonCount = PagerNumericButtonCount;

            _pager.SaveQueryParams = PagerSaveQueryParams;
            _pager.MaxPageSize = MaxPageSize;

            _pager.RenderTagWithoutScript(writer);
        }

        // Subclasses can override this to return a derived pager type; CreatePager then configures
        // it the same way.
        protected virtual ListPager CreatePager(ListView view)
        {
            return new ListPager(view);
        }
    }

    [ChildType(new Type[] { }, TypeName = "Control")]
    public class ListTemplate : WebControl
    {
        public override void DoTag(HtmlTextWriter writer)
        {
            // Only a ListView, or a subclass of it, is accepted as the direct parent.
            if (!typeof(ListView).IsAssignableFrom(parent.GetType()))
                throw new ScriptTagException("请把 <ListTemplate> 标签放到 <ListView>或 标签内");
            base.DoTag(writer);
        }
        protected override string GetCssClass()
        {
            return "UI_ListItem";
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            // The wrapper's style is marked invisible before base.EndRender runs. The body then
            // goes into an inner UI_ListLayout div.
            Style.Visible = false;
            base.EndRender(writer);

            writer.WriteBeginDiv();
            writer.WriteClassAttribute("UI_ListLayout");
            InvokeBody(writer);
            writer.WriteEndTag();

            // Closes the div opened in BeginRender.
            writer.WriteEndTag();

        }
    }

    public class ListPager : PagerBase
    {

        public ListPager()
        {
            cPager = "ListPager";
        }

        /// <summary>
        /// Copies the owner's Context and Root so a pager built in code shares its owner's page
        /// tree.
        /// </summary>
        public ListPager(ITag owner)
            : this()
        {
            Context = owner.Context;
            Root = owner.Root;
        }
        protected override string GetCssClass()
        {
            return "Pager ListPager";
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("maxPageSize", MaxPageSize, 0);
            // Item count is sent only when a data source exists; CreatePager copies the list's
            // DataSource even when it is null.
            if (DataSource != null)
            {
                AddScriptProperty("itemCount", GetDataSourceItemCount(), 0);
            }
        }
    }
}
