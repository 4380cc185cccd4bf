/*
 * Read-only, centered column that shows an image per cell. InitScript sends the image and hover
 * image URLs only when they are set, resolved through Page.GetWebResourceUrl. It then sends hint,
 * the sizes, the resource flag, the store-type field, the enlarge flag and formulaContentSource,
 * each size or flag paired with a default equal to its field's initial value.
 */
namespace  Galbenia.Web.Script.UI
{
    public class ImageColumn : Column
    {
        private string image;
        private string hoverImage;
        private int imageWidth;
        private int imageHeight;
        private bool enlargeImage;
        /// <summary>
        /// Starts true, and storeTypeField starts empty, matching the defaults sent with them in
        /// InitScript.
        /// </summary>
        private bool useResource = true;
        private string storeTypeField = "";


        public ImageColumn()
        {
            ReadOnly = true;
        }

        protected override string GetHeaderAlign()
        {
            return "center";
        }

        protected override string GetTextAlign()
        {
            return "center";
        }
        
        protected override string GetScriptTypeName()
        {
            return "ImageColumn";
        }

        protected override void InitScript()
        {
            base.InitScript();
            // The raw image name is tested but the resolved URL is sent. A null or empty name
            // skips the GetWebResourceUrl call, and imageUrl is not added at all.
            if(!string.IsNullOrEmpty(image))
            {
                AddScriptProperty("imageUrl", ImageUrl);
            }
           if(!string.IsNullOrEmpty(hoverImage))
            {
                AddScriptProperty("hoverImageUrl", HoverImageUrl);
            }

            // hint is not declared in this class and is sent without a default.
            AddScriptProperty("hint", hint);
            // Sizes start at 0 and are paired with 0, so an unset size matches its default.
            AddScriptProperty("imageWidth", imageWidth, 0);
            AddScriptProperty("imageHeight", imageHeight, 0);
            AddScriptProperty("useResource", useResource, true);
            AddScriptProperty("storeTypeField", storeTypeField, "");
            AddScriptProperty("enlargeImage", enlargeImage, false);
            AddScriptProperty("formulaContentSource",FormulaContentSource.GetValueOrDefault(false));
        }

 
        /// <summary>
        /// Resolved through the page on each read, so Page must be available when InitScript runs.
        /// </summary>
        private string ImageUrl
        {
            get
            {
                
                return this.Page.GetWebResourceUrl(image);
            }
        }

        private string HoverImageUrl
        {
            get
            {
                return this.Page.GetWebResourceUrl(hoverImage);
            }
        }

        public string Image
        {
            get { return this.image; }
            set { this.image = value; }
        }

        public string HoverImage
        {
            get { return this.hoverImage; }
            set { this.hoverImage = value; }
        }

        public int ImageWidth
        {
            get { return this.imageWidth; }
            set { this.imageWidth = value; }
        }

        public int ImageHeight
        {
            get { return this.imageHeight; }
            set { this.imageHeight = value; }
        }

        public bool UseResource
        {
            get { return this.useResource; }
            set { this.useResource = value; }
        }

        public string StoreTypeField
        {
            get { return storeTypeField; }
            set { storeTypeField = value; }
        }

        public bool EnlargeImage
        {
            get { return enlargeImage; }
            set { enlargeImage = value; }
        }
    }
}
