/*
 * Holds named settings for a client control and resolves them to typed values. The indexer stores
 * each field either as a literal or, when its text starts with "$", as the name of a ScriptContext
 * variable. Get<T> then returns the literal, the context variable or a default, converted to T.
 * GridStruct and ListViewStruct derive page sizes from these fields, and ID and GUID cache
 * identifiers built from the fields and the PageTag.
 */
using System;
using System.Collections.Generic;
using Galbenia.Web.Script.UI;
using Galbenia.Web.UI;
using Galbenia.Web.Script.UI.Toolbar;
using Galbenia.Web.DataSources;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// One field's entry, which can hold a literal value, a context variable name, or both.
    /// HasSetValue tells an assigned null apart from no assignment.
    /// </summary>
    class ValueMap
    {
        object setValue;
        public bool HasSetValue { get; private set; }
        /// <summary>
        /// 缺省值
        /// </summary>
        public object DefaultValue { get; set; }

        /// <summary>
        /// 上下文变量名
        /// </summary>
        public string ContextName { get; set; }

        /// <summary>
        /// 赋值
        /// </summary>
        public object SetValue
        {
            get
            {
                return setValue;
            }
            set
            {
                HasSetValue = true;
                setValue = value;
            }
        }
    }
    class BaseStruct
    {
        internal Dictionary<string, ValueMap> dic = new Dictionary<string, ValueMap>();

        public ScriptContext Context;


        public PageTag Page { get; internal set; }

        /// <summary>
        /// 设置参数值
        /// </summary>
        public object this[string field]
        {
            set
            {
                ValueMap vm;
                if (!dic.TryGetValue(field, out vm))
                {
                    vm = new ValueMap();
                    dic.Add(field, vm);
                }
                // A value whose trimmed text starts with "$" becomes a context reference:
                // "${pageSize}" ends up as "pageSize". Any other value, including false or 0, is
                // stored as a literal. A field can end up holding both, and the literal then wins
                // in Get.
                if(!value.ToString().Trim().StartsWith("$"))
                    vm.SetValue = value;
                else
                    vm.ContextName = value.ToString().Trim('$').TrimStart('{').TrimEnd('}').Trim();
            }
        }

        /// <summary>
        /// Returns "" for an unknown field, but null for a field that only ever received a literal.
        /// </summary>
        public string GetContextName(string field)
        {
            ValueMap vm;
            if (!dic.TryGetValue(field, out vm))
            {
                return "";
            }
            return vm.ContextName;
        }

        /// <summary>
        /// Lookup order is the literal, then the context variable, then the stored DefaultValue,
        /// but only when its runtime type is exactly T. In every other case, including an unknown
        /// field, the caller's defaultValue is returned. Example: after this["Height"] = "${h}",
        /// Get("Height", 0) returns Context["h"] converted to int.
        /// </summary>
        public T Get<T>(string field, T defaultValue = default(T))
        {
            ValueMap vm;
            if (!dic.TryGetValue(field, out vm))
            {
                return defaultValue;
            }
            if (vm.HasSetValue)
            {
                return GetValue<T>(vm.SetValue);
            }

            if (!string.IsNullOrEmpty(vm.ContextName))
            {
                return GetValue<T>(Context[vm.ContextName]);
            }

            if(vm.DefaultValue == null || vm.DefaultValue.GetType() != typeof(T))
                return defaultValue;

            return GetValue<T>(vm.DefaultValue);
        }

        /// <summary>
        /// Enums are parsed from the value's text, so either a name or a numeric string works.
        /// Other types go through Convert.ChangeType, so "20" becomes 20 for int.
        /// </summary>
        T GetValue<T>(object value)
        {
            if(typeof(T).IsEnum)
            {
                return (T)Enum.Parse(typeof(T), value.ToString());
            }
            return (T)Convert.ChangeType(value, typeof(T));
        }

        /// <summary>
        /// 分页器显示位置
        /// </summary>
        public PagerPosition Pager
        {
            get { return Get("Pager", PagerPosition.None); }
        }

        /// <summary>
        /// 动态参数名
        /// </summary>
        public string DataSourceName
        {
            // Reads only the context name, so a DataSource bound as "${orders}" yields "orders".
            get { return GetContextName("DataSource"); }
        }


        string id;
        /// <summary>
        /// Cached once non-empty. It tries the ID field first, then DataField with dots turned into
        /// underscores ("Order.Lines" becomes "Order_Lines"). As a last resort it asks Page for an
        /// ID based on "grid", so Page must be set by then.
        /// </summary>
        public string ID 
        { 
            get 
            {
                if (!string.IsNullOrEmpty(id)) 
                    return id;

                id = GetID();
                if(string.IsNullOrEmpty(id))
                {
                    var name = "Grid";
                    id = Page.GetControlID(name.Substring(0, 1).ToLower() + name.Substring(1));
                }
                return id;
            } 
        }

        private string GetID()
        {
            var id = Get("ID", "");
            var field = Get("DataField", "");
            if (string.IsNullOrEmpty(id))
            {
                return field?.Replace('.', '_');
            }
            return id;
        }

        /// <summary>
        /// 默认的分页大小
        /// </summary>
        public virtual int PageSize
        {
            get { return 0; }
        }
    }


    class GridStruct : BaseStruct
    {
        /// <summary>
        /// Pixel heights subtracted from the grid's Height when the page size is computed from it.
        /// </summary>
        const int cHScrollBarHeight = 17;
        const int cFooterHeight = 21;
        int defaultRowHeight = Settings.GridDefaultRowHeight;

        int cDefaultGridHeaderHeight = 20;

        /// <summary>
        /// Turns resizing off when scroll bars are hidden, and otherwise forces the horizontal
        /// scroll bar on. Call it before reading PageSize, because ShowHScrollBar feeds
        /// NonBodyHeight.
        /// </summary>
        public void Init()
        {
            if (Get("AllowResize", Settings.GridDefaultAllowResize))
            {
                if (!Get("ShowScrollBar", true))
                {
                    this["AllowResize"] = false;
                }

                if (Get("AllowResize", Settings.GridDefaultAllowResize))
                {
                    this["ShowHScrollBar"] = true;
                }
            }
        }
        public PagerPosition Pager
        {
            get { return Get("Pager", PagerPosition.None); }
        }

        /// <summary>
        /// A saved config size wins, but only once GetGridConfigData has loaded configData. With
        /// auto sizing and a Height, the rows that fit the body are counted. Example: Height 300,
        /// header 20 and the scroll bar shown give 300 - 37 - 17 = 246, which fits 10 rows of
        /// height 24. A result of 0 or 1 becomes 2. Otherwise the size comes from PagerPageSize or
        /// the configured default row count.
        /// </summary>
        public override int PageSize
        {
            get
            {
                if (configData != null && configData.PageSize > 0)
                {
                    return configData.PageSize;
                }
                if(Get("AutoPagerPageSize", false) || Get("AutoDefaultRowCount", false))
                {
                    int height = Get("Height", 0);
                    if (height > 0)
                    {
                        int gridBodyHeight = height - NonBodyHeight - 1 - cHScrollBarHeight + 1;
                        int calcPageSize = gridBodyHeight / defaultRowHeight;
                        if (calcPageSize <= 1)
                            return 2;
                        return calcPageSize;
                    }
                }

                return Get("PagerPageSize", Settings.DefaultRowCount);
            }
        }

        private int NonBodyHeight
        {
            get
            {
                return cDefaultGridHeaderHeight +
                    (Get("ShowHScrollBar", false) ? cHScrollBarHeight : 0) +
                    (Get("ShowFooter", false) ? cFooterHeight : 0);
            }
        }

        public GridConfigData GetGridConfigData()
        {
            if (Get("SaveConfig", true))
            {
                // Loaded once per instance under the key GUID + "_" + ConfigID, with ConfigID
                // defaulting to "0". A null result is not cached, so the next call loads again.
                return configData ?? (configData = GridConfig.LoadData(GUID + "_" + Get("ConfigID", "0")));
            }
            else
            {
                return null;
            }
        }
        string guid;
        GridConfigData configData;
        /// <summary>
        /// Combines the page's InternalID with ID and caches the result, so later changes to ID
        /// don't change it.
        /// </summary>
        public string GUID
        {
            get
            {
                if (guid == null)
                {
                    guid = Page.InternalID + "_" + ID;
                }
                return guid;
            }
        }
    }
    class ListViewStruct : BaseStruct
    {
        /// <summary>
        /// The page size is the row count times the number of items that fit across. Example: width
        /// 1000, ItemWidth 200 and 2 rows give 2 * (1000 / 200) = 10. Because itemMargin is -1, the
        /// divisor is just the item width. If DefaultRowCount, ItemWidth or the width is zero,
        /// pageSize stays 10.
        /// </summary>
        public void Init()
        {
            defaultRowCount = Get("DefaultRowCount", defaultRowCount);
            itemWidth = Get("ItemWidth", itemWidth);
            if (defaultRowCount == 0 || itemWidth == 0)
                return;
            var widthValue = Get("Width", 0);
            if (widthValue == 0)
            {
                // Falls back to the client width held in the script context. Text that doesn't
                // parse leaves 0.
                int.TryParse(Context[Settings.ClientWidthContextName].ToString(), out widthValue);
            }

            if (widthValue == 0)
                return;

            pageSize = defaultRowCount * (widthValue / (itemWidth + itemMargin + 1));
        }

        int defaultRowCount;
        int itemWidth = 200;
        int itemMargin = -1;

        int pageSize = 10;
        public override int PageSize
        {
            get { return pageSize; }
        }
    }
}
