/*
 * Script control that exposes a server type's web-service proxy to page script under the control's
 * ID. It requires both ID and TypeName. It registers the proxy script for the type in the page's
 * assembly, then adds an init line binding form.ID to the type's static instance.
 */
namespace Galbenia.Web.Script
{
    public class WebServiceTag : UI.ScriptControl
    {
        private string typeName;

        /// <summary>
        /// Left empty; all of the work happens in RegisterInitScript.
        /// </summary>
        protected override void InitScript()
        {
        }
        public override void RegisterInitScript(HtmlTextWriter writer)
        {
            string id = ID;
            if (string.IsNullOrEmpty(id))
                throw new MissingAttributeException("ID");
            if (string.IsNullOrEmpty(typeName))
                throw new MissingAttributeException("TypeName");

            //注册该类的JavaScript代理代码，要求Web服务端实现IScriptService接口
            Page.RegiserWebServiceScriptInclude(context.PageInfo.AssemblyName,typeName);

            Page.AddControl(id, this);
            // With ID svc and TypeName My.Service this adds form.svc = My.Service._staticInstance;
            Page.AddInitScript("form." + id + " = " + typeName + "._staticInstance;");
        }

        public string TypeName
        {
            get
            {
                return typeName;
            }
            set
            {
                typeName = value;
            }
        }
    }
}
