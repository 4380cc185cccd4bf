/*
 * Drop-down column for image items. Setting ImageWidth also sets the column width, and of the
 * column's own settings only ImageHeight is added to the client script.
 */
using System.Web.UI.WebControls;

namespace Galbenia.Web.Script.UI
{
    public class ImageDropDownColumn : DropDownColumnBase
    {
        private int imageWidth;
        private int imageHeight;

        public ImageDropDownColumn() { ImageWidth = 16; }

        protected override string GetScriptTypeName()
        {
            return "ImageDropDownColumn";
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
                // The column width is the image width plus 26, so the constructor's 16 gives 42.
                // Setting Width directly afterwards replaces this value.
                Width = value + 26;
            }
        }

        public int ImageHeight
        {
            get { return imageHeight; }
            set { imageHeight = value; }
        }
    }
}
