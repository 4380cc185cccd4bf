/*
 * Drop-down editor rendered as an image input. It writes a blank image as the source, sizes itself
 * from ImageWidth and passes ImageHeight to the client script.
 */
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    public class ImageDropDownEdit : DropDownEditBase
    {
        private int imageWidth;
        private int imageHeight;

        public ImageDropDownEdit() { ImageWidth = 16; }

        /// <summary>
        /// Choosing the image input type is why EndRender has to supply a src attribute.
        /// </summary>
        protected override string GetInputTypeName()
        {
            return "image";
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            // The blank image src is written before base.EndRender runs.
            writer.WriteSrcAttribute(this.Page.GetGalbeniaWebResourceUrl("skins/ui/icons/blank.gif"));
            base.EndRender(writer);
        }

        protected override string GetScriptTypeName()
        {
            return "ImageDropDownEdit";
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("imageHeight", imageHeight, 0);
        }

        public int ImageWidth
        {
            get { return imageWidth; }
            set
            {
                imageWidth = value;
                // The editor width is the image width plus 25, one less than the column variant,
                // so the default 16 gives 41.
                Width = value + 25;
            }
        }

        public int ImageHeight
        {
            get { return imageHeight; }
            set { imageHeight = value; }
        }
    }
}
