/*
 * Collects a control's client-side settings and turns them into a client create call. Subclasses
 * fill the properties and events maps in InitScript through the AddScriptProperty and
 * AddScriptEvent helpers. RegisterInitScript or GetCreateParams then runs InitScript and
 * serializes the maps, either as a "$create(...)" statement added to the page or as a hash of
 * type, properties and events. The script type name also supplies a generated ID for controls that
 * have none.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Galbenia.Web.Ajax;

namespace Galbenia.Web.Script.UI
{
    public abstract class ScriptControl : Control
    {
        #region Fields (3) 

        private string clientID;
        /// <summary>
        /// Both maps are keyed by script name and written through the indexer. Running InitScript
        /// again therefore overwrites entries instead of duplicating them, but nothing is ever
        /// removed.
        /// </summary>
        protected Dictionary<string, object> properties = new Dictionary<string, object>();
        protected Dictionary<string, string> events = new Dictionary<string, string>();

        #endregion Fields 

        #region Public Methods (4) 

        protected abstract void InitScript();

        #endregion Public Methods 

        #region Protected Methods (6) 

        protected virtual string GetScriptNamespace()
        {
            return "Sys.UI.Controls";
        }

        protected virtual string GetScriptTypeName()
        {
            return null;
        }

        protected override string GetID()
        {
            string id = base.GetID();
            if (String.IsNullOrEmpty(id))
            {
                string typeName = GetScriptTypeName();
                if (!String.IsNullOrEmpty(typeName))
                {
                    // The first letter of the type name is lowercased, so "TextEdit" becomes
                    // "textEdit", before the page is asked for an ID. The result is stored in ID
                    // so later calls reuse it.
                    id = Page.GetControlID(typeName.Substring(0, 1).ToLower() + typeName.Substring(1));
                    ID = id;
                }
            }
            return id;
        }

        /// <summary>
        /// Adds the value only when it differs from the default by Equals. A null default adds
        /// nothing. A null value against a non-null default also adds nothing, because the object
        /// overload drops nulls.
        /// </summary>
        protected void AddScriptProperty(string name, object value, object defaultValue)
        {
            if (defaultValue == null)
            {
                return;
            }
            if (!defaultValue.Equals(value))
            {
                AddScriptProperty(name, value);
            }
        }

        /// <summary>
        /// Null and empty strings are dropped. The cast sends the value to the object overload
        /// instead of recursing into this one.
        /// </summary>
        protected void AddScriptProperty(string name, string value)
        {
            if (!String.IsNullOrEmpty(value))
            {
                AddScriptProperty(name, (object)value);
            }
        }

        internal void AddScriptProperty(string name, object value)
        {
            if (value != null)
            {
                properties[name] = value;
            }
        }

        protected void AddScriptEvent(string name, string value)
        {
            if (!String.IsNullOrEmpty(value))
            {
                events[name] = value;
            }
        }

        #endregion Protected Methods 

        #region Private Methods (1) 

        /// <summary>
        /// Writes the events as {name:method,...}, where the method text comes from
        /// Page.GetScriptEvent and is placed without quotes.
        /// </summary>
        private void InitEventScript(StringBuilder init)
        {
            init.Append("{");
            bool first = true;
            foreach (KeyValuePair<string, string> pair in events)
            {
                if (!first)
                {
                    init.Append(',');
                }
                else
                {
                    first = false;
                }
                string method = Page.GetScriptEvent(pair.Value);
                init.Append(pair.Key).Append(':').Append(method);
            }
            init.Append('}');
        }

        #endregion Private Methods 

        #region Protected Methods (3) 

        protected override void BeginRender(HtmlTextWriter writer)
        {
            // 本控件类的渲染
            // 基类不需要渲染
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // 本控件类的渲染
            // 基类不需要渲染
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            // 本控件类的渲染
            // 基类不需要渲染
        }

        /// <summary>
        /// Registers the control with the page before InitScript runs, then builds "$create(type,
        /// properties, "clientId", events, form);". A missing element or an empty event map is
        /// written as null, and a control with no script type name registers nothing.
        /// </summary>
        protected void RegisterInitScript(string id, string elementId)
        {
            string scriptTypeName = ScriptTypeFullName;
            if (scriptTypeName != null)
            {
                Page.AddControl(id, this);
                InitScript();
                StringBuilder init = new StringBuilder(80);
                init.Append("$create(").Append(scriptTypeName).Append(", ");
                Page.Serializer.Serialize(properties, init);
                init.Append(", ");
                if (elementId != null)
                {
                    init.Append("\"").Append(GetClientID(elementId)).Append('"');
                }
                else
                {
                    init.Append("null");
                }
                init.Append(", ");
                if (events.Count > 0)
                {
                    InitEventScript(init);
                }
                else
                {
                    init.Append("null");
                }
                init.Append(", form);");
                Page.AddInitScript(init.ToString());
            }
        }

        /// <summary>
        /// Runs InitScript without registering the control with the page. Empty maps and a missing
        /// type become null entries, and GetOtherParams lets subclasses add entries last.
        /// </summary>
        internal IHashObject GetCreateParams()
        {
            InitScript();
            string scriptTypeName = ScriptTypeFullName;
            IHashObject answer = new HashObject();
            answer["type"] = scriptTypeName != null ? new RawText(scriptTypeName) : null;
            answer["properties"] = properties.Count > 0 ? properties : null;

            IHashObject jsEvents = new HashObject();
            foreach (KeyValuePair<string, string> pair in events)
            {
                string method = Page.GetScriptEvent(pair.Value);
                jsEvents.Add(pair.Key, new RawText(method));
            }
            answer["events"] = jsEvents.Count > 0 ? jsEvents : null;
            
            // 获取其他需要设置的参数, 可以在子类重写
            GetOtherParams(answer);
            return answer;
        }

        protected virtual void GetOtherParams(IHashObject answer)
        {

        }

        /// <summary>
        /// These properties expose the live maps rather than copies, so changes made through them
        /// reach the next serialization.
        /// </summary>
        internal Dictionary<string, object> Properties
        {
            get { return properties; }
        }

        internal IDictionary<string, string> Events
        {
            get { return events; }
        }

        protected string GetClientID(string id)
        {
            return Page.GetControlClientID(id);
        }

        internal void SetClientID(string value)
        {
            clientID = value;
        }

        /// <summary>
        /// Resolved from ID through the page on first read and then cached; SetClientID replaces
        /// the cached value.
        /// </summary>
        public virtual string ClientID
        {
            get
            {
                if (clientID == null)
                {
                    clientID = GetClientID(ID);
                }
                return clientID;
            }
        }

        public string ScriptTypeFullName
        {
            get { return GetScriptTypeFullName(GetScriptNamespace(), GetScriptTypeName()); }
        }

        /// <summary>
        /// Returns null when either part is empty; otherwise "Sys.UI.Controls" and "TextEdit" give
        /// "Sys.UI.Controls.TextEdit".
        /// </summary>
        public static string GetScriptTypeFullName(string scriptNamespace, string scriptTypeName)
        {
            if (String.IsNullOrEmpty(scriptTypeName) || String.IsNullOrEmpty(scriptNamespace))
            {
                return null;
            }
            return scriptNamespace + "." + scriptTypeName;
        }

        #endregion Protected Methods 
    }
}
