/*
 * Image cropping control rendered as a div around its body content. The page sets the image and
 * cropping options through properties. InitScript loads js/imageCropper.js and sends every option
 * to the client, each except imgUrl paired with a default equal to the field's initial value.
 */
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    [ChildType( TypeName = "Control")]
    public class ImageCropper : WebControlEx
    {
        private string imgUrl;

        /// <summary>
        /// Fields start at the values also passed as defaults in InitScript: step 5, opacity 50,
        /// background #000, minimum drag size 80 by 80, and ratio 1.
        /// </summary>
        private int step = 5;

        private int opacity = 50;

        private string bgColor = "#000";

        /// <summary>
        /// Width and height start at 0. Unlike in ProgressBar and ECharts, they are plain fields
        /// rather than Style values.
        /// </summary>
        private int width;

        private int height;

        private bool resize = true;

        private bool dragMin = true;

        private int dragMinWidth = 80;

        private int dragMinHeight = 80;

        private bool scale = false;

        private double ratio = 1;

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }


        /// <summary>
        /// The base end output comes first, then the child body, then the div close, so body
        /// content lands inside the div from BeginRender.
        /// </summary>
        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            InvokeBody(writer);
            writer.WriteEndTag();
        }

        protected override string GetScriptTypeName()
        {
            return "ImageCropper";
        }

        protected override string GetCssClass()
        {
            return "ImageCropperBox";
        }

        public string ImgUrl
        {
            get { return this.imgUrl; }
            // The raw value is stored and then replaced by the result of
            // Common.ImageCutUtitls.AddImageFile, so the getter returns the processed value, not
            // what was assigned.
            set
            {
                this.imgUrl = value;
                this.imgUrl = Common.ImageCutUtitls.AddImageFile(this.imgUrl);
            }
        }

        public int Step
        {
            get { return this.step; }
            set { this.step = value; }
        }

        public int Opacity
        {
            get { return this.opacity; }
            set { this.opacity = value; }
        }

        public string BgColor
        {
            get { return this.bgColor; }
            set { this.bgColor = value; }
        }

        public int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        public int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        public bool Resize
        {
            get { return this.resize; }
            set { this.resize = value; }
        }

        public bool DragMin
        {
            get { return this.dragMin; }
            set { this.dragMin = value; }
        }

        public int DragMinWidth
        {
            get { return this.dragMinWidth; }
            set { this.dragMinWidth = value; }
        }

        public int DragMinHeight
        {
            get { return this.dragMinHeight; }
            set { this.dragMinHeight = value; }
        }

        public bool Scale
        {
            get { return this.scale; }
            set { this.scale = value; }
        }

        public double Ratio
        {
            get { return this.ratio; }
            set { this.ratio = value; }
        }

        /// <summary>
        /// The script include is registered after base.InitScript, and then all twelve options are
        /// sent.
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();
            this.Page.RegisterGalbeniaScriptResourceInclude("js/imageCropper.js");

            // Sent without a default, so an unset ImgUrl reaches the call as null.
            AddScriptProperty("imgUrl", this.ImgUrl);
            AddScriptProperty("opacity", this.Opacity, 50);
            AddScriptProperty("step", this.Step, 5);
            AddScriptProperty("bgColor", this.BgColor, "#000");
            AddScriptProperty("width", this.Width, 0);
            AddScriptProperty("height", this.Height, 0);
            AddScriptProperty("resize", this.Resize, true);
            AddScriptProperty("dragMin", this.DragMin, true);

            AddScriptProperty("dragMinHeight", this.DragMinHeight, 80);
            AddScriptProperty("dragMinWidth", this.DragMinWidth, 80);
            AddScriptProperty("scale", this.Scale, false);
            AddScriptProperty("ratio", this.Ratio, 1);
        }



    }
}
