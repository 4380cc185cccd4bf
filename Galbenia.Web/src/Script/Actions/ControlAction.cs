/*
 * Abstract base for client-script actions that must sit inside a Control tag. The constructor
 * reads the cloud-print settings once per instance from CloundPrinter.PrinterWebHandler.
 * InitScript sends the event, bound control id, condition, those settings and the before/after
 * handlers to the "Sys.UI.Actions" script object. RegisterInitScript gives the action an ID
 * derived from the bound control when none was set, renders the tag body, and then registers the
 * script under that ID.
 */
using Galbenia.Web.Common;
using Galbenia.Web.CalmebexCloundPrint;
using System;

namespace Galbenia.Web.Script.Actions
{
    /// <summary>
    /// 操作项
    /// </summary>
    public abstract class ControlAction : Galbenia.Web.Script.UI.ScriptControl
    {
        /// <summary>
        /// 初始化操作项
        /// </summary>
        public ControlAction()
        {
            // A null result is replaced with an empty HashObject, so the cloundPrintConfig
            // property always gets an object.
            _cloundPrintConfig = getCalmebexCloundPrintConfig() ?? new HashObject();
            _enabledCloundPrint = getEnabledCloundPrint();
        }

        protected override string GetScriptNamespace()
        {
            return "Sys.UI.Actions";
        }

        public override void RegisterInitScript(HtmlTextWriter writer)
        {
            if (String.IsNullOrEmpty(InternalID))
            {
                // If BindControl.ID is "grid1" and GetID returns "3", the action's ID becomes
                // "grid1_3". Reading BindControl here throws when no enclosing Control exists.
                ID = BindControl.ID + "_" + base.GetID();
            }
            // The body is rendered before registration, so nested tags such as report field tags
            // have run by the time the script is registered.
            InvokeBody(writer);
            RegisterInitScript(ID, null);
        }

        /// <summary>
        /// 获取是否开启云打印
        /// </summary>
        /// <returns></returns>
        private int getEnabledCloundPrint()
        {
            var pFactory = CloundPrinter.PrinterWebHandler;
            if (pFactory == null)
            {
                // With no print handler, cloud print counts as disabled.
                return 0;
            }
            var printConfig = (pFactory.LoadPrintConfig() ?? new HashObject());
            // A missing EnabledCloundPrint key also yields 0.
            return printConfig.GetValue<int>("EnabledCloundPrint", 0);
        }

        /// <summary>
        /// 获取云打印配置
        /// </summary>
        /// <returns></returns>
        private IHashObject getCalmebexCloundPrintConfig()
        {
            var pFactory = CloundPrinter.PrinterWebHandler;
            if (pFactory == null)
            {
                // Null is returned only when no handler exists; the constructor turns it into an
                // empty object.
                return null;
            }
            var printConfig = pFactory.CalmebexCloundConfig();
            IHashObject hashObject = new HashObject();
            // When the handler returns no config, an empty HashObject is returned instead of null.
            if (printConfig != null)
            {
                hashObject["Operator"] = printConfig.Operator;
                hashObject["PrintServer"] = printConfig.PrintServer;
                hashObject["PrintCompanyName"] = printConfig.PrintCompanyName;
                hashObject["PrintCompanyID"] = printConfig.PrintCompanyID;
            }
            return hashObject;
        }

        /// <summary>
        /// 方法重写
        /// </summary>
        protected override void InitScript()
        {
            Page.RegisterGalbeniaScriptResourceInclude("js/controlsEx.js");
            // "click" is the default event.
            AddScriptProperty("event", _event, cClick);
            AddScriptProperty("controlId", BindControl.ID);
            AddScriptProperty("id", ClientID);
            AddScriptProperty("if", _if);
            AddScriptProperty("cloundPrintConfig", _cloundPrintConfig);
            AddScriptProperty("enabledCloundPrint", _enabledCloundPrint);
            AddScriptEvent("beforeExecute", onBeforeExecute);
            AddScriptEvent("afterExecute", onAfterExecute);
        }

        private Galbenia.Web.Script.UI.Control bindControl;
        /// <summary>
        /// 操作项按绑定的表格控件
        /// </summary>
        public Galbenia.Web.Script.UI.Control BindControl
        {
            get
            {
                if (bindControl == null)
                {
                    // The lookup runs once, and its result is cached in bindControl. A value
                    // assigned through the setter skips the search.
                    bindControl = (Galbenia.Web.Script.UI.Control)this.FindAncestorWithType(typeof(Galbenia.Web.Script.UI.Control));
                    if (bindControl == null)
                    {
                        throw new ScriptTagException("This tag must be enclosed inside a Control tag");
                    }
                }
                return bindControl;
            }
            set
            {
                bindControl = value;
            }
        }

        /// <summary>
        /// This is a static default shared by all instances.
        /// </summary>
        private static string cClick = "click";

        private string _event = cClick;
        /// <summary>
        /// 获取或设置事件
        /// </summary>
        public string Event
        {
            get
            {
                return _event;
            }
            set
            {
                _event = value;
            }
        }

        private string onBeforeExecute;
        /// <summary>
        /// 代码被执行之前应用的JavaScript代码
        /// 当“OnBeforeExecute”返回新的打印对象时,打印
        /// 的模式将被当前对象取代。
        /// PrintMode:
        /// 本地打印 LOCAL_STYLE:Local
        /// 云打印 CLOUD_STYLE:Clound
        /// 直接打印 DIRECT_LOCAL_STYLE:LocalDirect
        /// 云端直接打印 DIRECT_CLOUD_STYLE:CloudDirect
        /// LocalAndCloundDirect 本地打印和云端直接打印
        /// LocalAndCloundStyle 本地打印和云打印
        /// var exec = function(state){
        ///    return {"PrintMode":"Clound"};
        /// } 
        /// </summary>
        public string OnBeforeExecute
        {
            get
            {
                return onBeforeExecute;
            }
            set
            {
                onBeforeExecute = value;
            }
        }

        private string onAfterExecute;
        /// <summary>
        /// 代码被执行成功以后应用的JavaScript代码，
        /// 返回状态:1:处理完成；0：继续pc程序后续操作；-1：阻止后续pc操作
        /// var exec = function(state){
        ///    return state;
        /// } 
        /// </summary>
        public string OnAfterExecute
        {
            get
            {
                return onAfterExecute;
            }
            set
            {
                onAfterExecute = value;
            }
        }

        private string _if;
        /// <summary>
        /// 获取或设置动作条件执行参数
        /// </summary>
        public string If
        {
            get
            {
                return _if;
            }
            set
            {
                _if = value;
            }
        }

        /// <summary>
        /// 0 means cloud print is disabled. It is overwritten in the constructor.
        /// </summary>
        private int _enabledCloundPrint = 0;

        /// <summary>
        /// 云打印配置文件
        /// </summary>
        private IHashObject _cloundPrintConfig = new HashObject();
    }
}
