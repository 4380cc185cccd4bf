/*
 * Base for tags that render as HTML controls: DoTag hands off to RenderTag, which writes the
 * markup through BeginRender, Render and EndRender in that order and then emits the control's init
 * script. Identity is derived on demand: ID falls back to DataField with dots turned into
 * underscores, and GUID joins the page's internal ID to that ID and caches the result on first
 * read. Page finds the owning PageTag through Root or through the context's root tag. The server
 * event list is created only when ServerEvents is first read, so HasServerEvents reports whether
 * that has happened yet.
 */
using System;
using System.ComponentModel;

namespace Galbenia.Web.Script.UI
{
    public abstract class Control : Tag, ILocationAware
    {
        private Location location;
        private string id;
        private string dataField;
        private string langId;
        private EventHandlerList serverEvents;
        private string guid;
        private bool visible = true;

        protected abstract void BeginRender(HtmlTextWriter writer);
        protected abstract void Render(HtmlTextWriter writer);
        protected abstract void EndRender(HtmlTextWriter writer);

        /// <summary>
        /// 输入脚本
        /// </summary>
        /// <param name="writer"></param>
        public abstract void RegisterInitScript(HtmlTextWriter writer);

        /// <summary>
        /// 输出标签
        /// </summary>
        /// <param name="writer"></param>
        public override void DoTag(HtmlTextWriter writer)
        {
            RenderTag(writer);
        }

        /// <summary>
        /// Markup is written before the init script, so the script can refer to elements that
        /// already exist; RenderTagWithoutScript is public for callers that want the markup alone.
        /// </summary>
        public virtual void RenderTag(HtmlTextWriter writer)
        {
            RenderTagWithoutScript(writer);

            RegisterInitScript(writer);
        }

        /// <summary>
        /// The three steps are a fixed sequence: subclasses open wrapper elements in BeginRender
        /// and close them in EndRender, so calling them out of order would produce unbalanced tags.
        /// </summary>
        public void RenderTagWithoutScript(HtmlTextWriter writer)
        {
            BeginRender(writer);
            Render(writer);
            EndRender(writer);
        }

        #region 属性

        /// <summary>
        /// 对象的全局唯一ID
        /// </summary>
        public string GUID
        {
            get
            {
                // The value is cached on first read, so later changes to ID or to the page are not
                // reflected. For example, page internal ID "P1" and DataField "Order.No" give
                // "P1_Order_No"; if ID is null the result is just "P1_".
                if (guid == null)
                {
                    guid = this.Page.InternalID + "_" + ID;
                }
                return guid;
            }
        }

        /// <summary>
        /// 获得根页面标签
        /// </summary>
        public PageTag Page
        {
            get
            {
                // Root is checked before the context's root tag; if neither one is a PageTag, any
                // control that needs Page (GUID, radio names, script includes) throws.
                if (Root is PageTag)
                {
                    return (PageTag)Root;
                }
                if (context.RootTag is PageTag)
                {
                    return (PageTag)context.RootTag;
                }
                throw new InvalidOperationException("找不到 Page 标签");
            }
        }

        /// <summary>
        /// 获得ID，子类可定制该方法。如果已经设置，则直接返回ID值。
        /// 如果没有设置DataField返回null，否则以“表名_键值”表示
        /// </summary>
        /// <returns></returns>
        protected virtual string GetID()
        {
            // An explicit id wins, but an empty string counts as unset. Otherwise DataField
            // "Order.Customer" yields "Order_Customer", because only dots are replaced; with
            // neither value set the result is null.
            if (string.IsNullOrEmpty(id))
            {
                if (dataField == null)
                {
                    return null;
                }
                else
                    return dataField.Replace('.', '_');
            }
            return id;
        }

        /// <summary>
        /// Returns the raw field without the DataField fallback, so it is null when only DataField
        /// has been set.
        /// </summary>
        internal string InternalID
        {
            get { return id; }
        }

        /// <summary>
        /// 唯一的字符串标识
        /// </summary>
        public virtual string ID
        {
            get { return GetID(); }
            set { id = value; }
        }

        internal virtual string ControlID
        {
            get
            {
                return ID;
            }
        }
        /// <summary>
        /// 对象是否可见
        /// </summary>
        public virtual bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        /// <summary>
        /// 数据字段
        /// </summary>
        public string DataField
        {
            get { return dataField; }
            set { dataField = value; }
        }

        /// <summary>
        /// 语言ID
        /// </summary>
        public string LangID
        {
            get
            {
                return langId;
            }
            set
            {
                langId = value;
            }
        }

        public Location Location
        {
            get
            {
                return location;
            }
        }

        #endregion

        /// <summary>
        /// Explicit interface implementation: Location can be assigned only through ILocationAware
        /// and is read-only on the class.
        /// </summary>
        void ILocationAware.SetLocation(Location location)
        {
            this.location = location;
        }

        /// <summary>
        /// The new control shares Root and Context with this one, so its Page and URL conversion
        /// resolve the same way as this control's.
        /// </summary>
        public T CreateControl<T>() where T : Control, new()
        {
            T control = new T();
            control.Root = this.Root;
            control.Context = this.Context;
            return control;
        }

        /// <summary>
        /// 获取上级控件，如果不属于指定的控件则抛出异常
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetParent<T>() where T : Control
        {
            // Only the direct parent is checked, not further ancestors; a missing parent or one of
            // another type throws ScriptTagException, whose message names both tag types.
            if (parent == null || !(parent is T))
            {
                throw new ScriptTagException(string.Format("请把 <{0}> 标签放到 <{1}> 标签内", this.GetType().Name, typeof(T).Name));
            }
            return (T)this.parent;
        }

        protected EventHandlerList ServerEvents
        {
            get
            {
                // Created lazily, so controls that never read ServerEvents keep the field null.
                if (serverEvents == null)
                {
                    serverEvents = new EventHandlerList();
                }
                return serverEvents;
            }
        }

        protected bool HasServerEvents()
        {
            return serverEvents != null;
        }
    }
}
