/*
 * Chart control rendered as a div with no inner content. InitScript loads js/echarts-all.js, runs
 * the base setup and sends the data source object and the beforeDataBind handler. Width and Height
 * read and write Style directly.
 */
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    [ChildType( TypeName = "Control")]
    public class ECharts : WebControlEx
    {
        public ECharts()
        {
        }

        private object _dataSource;
        private string _beforeDataBind;
        protected override string GetScriptTypeName()
        {
            return "ECharts";
        }

        protected override string GetCssClass()
        {
            return "ECharts";
        }

        protected override void InitScript()
        {
            // The script is requested before base.InitScript, whereas ImageCropper and
            // DropDownCheckBoxList register their scripts after their base setup.
            this.Page.RegisterGalbeniaScriptResourceInclude("js/echarts-all.js");
            base.InitScript();

            AddScriptProperty("dataSource", _dataSource);
            AddScriptEvent("beforeDataBind", _beforeDataBind);
        }


        /// <summary>
        /// The div opens after the base begin output, and EndRender closes it after the base end
        /// output, with nothing written in between.
        /// </summary>
        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            writer.WriteEndTag();
        }

        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        public int Width
        {
            get { return this.Style.Width; }
            set { this.Style.Width = value; }
        }


        public int Height
        {
            get { return this.Style.Height; }
            set { this.Style.Height = value; }
        }

        public string OnBeforeDataBind
        {
            get { return _beforeDataBind; }
            set { _beforeDataBind = value; }
        }
    }
}
