/*
 * Renders a div whose content is the HTML from RunEmbeddedIM for this tag, one block per non-empty
 * QQ or AliIM value. When NeedClientScript is false, both the client type name and ClientID come
 * back null. InitScript sends qq and aliIM.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Galbenia.Web.Script.UI
{
    public class IMStatusTag : WebControl
    {
        public IMStatusTag()
        {
        }

        public string QQ { get; set; }
        private string key = "";
        public string Key
        {
            get { return key; }
            set { key = value; }
        }


        public string AliIM { get; set; }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            // Written after base.EndRender and before the closing tag, so the generated markup
            // sits inside the div opened in BeginRender.
            writer.WriteText(renderBaseHtml());
            writer.WriteEndTag();
        }

        private string renderBaseHtml()
        {
            var runEmbeddedIM = new RunEmbeddedIM(this);
            return runEmbeddedIM.RenderHTML();
        }

        protected override string GetScriptTypeName()
        {
            if (!NeedClientScript)
            {
                return null;
            }

            return "IMStatus";
        }

        protected override string GetCssClass()
        {
            return "IMStatus";
        }

        /// <summary>
        /// Null when no client script is needed, matching the null script type name; otherwise this
        /// is the base ClientID.
        /// </summary>
        public override string ClientID
        {
            get
            {
                if (!NeedClientScript)
                {
                    return null;
                }

                return base.ClientID;
            }
        }

        protected override void InitScript()
        {
            base.InitScript();

            AddScriptProperty("qq", QQ);
           
            AddScriptProperty("aliIM", AliIM);
 
        }
    }
}
