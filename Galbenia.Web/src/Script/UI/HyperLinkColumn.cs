/*
 * Column sent to script as HyperLinkColumn. It is read-only by default and adds DataTextField to
 * the base script properties.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Galbenia.Common;
using Galbenia.Web.Serialization;
using Galbenia.Web.Html.Extensions;

using Newtonsoft.Json.Linq;
using StringBuilder = System.Text.StringBuilder;
using WebResourceAttribute = System.Web.UI.WebResourceAttribute;
using StringUtils = Galbenia.Common.StringUtils;


namespace Galbenia.Web.Script.UI
{
    public class HyperLinkColumn : Column
    {
        private string dataTextField;

        public HyperLinkColumn()
            : base()
        {
            // Because the constructor sets ReadOnly, the base InitScript sends readOnly as true
            // unless ReadOnly is later set back to false.
            this.ReadOnly = true;
        }
       

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("dataTextField", dataTextField);
        }

        public string DataTextField
        {
            get { return dataTextField; }
            set { dataTextField = value; }
        }
        protected override string GetScriptTypeName()
        {
            return "HyperLinkColumn";
        }
    }
}
