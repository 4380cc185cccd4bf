/*
 * Centered column that turns an optional data source into client items with
 * ListItemCollection.ConvertDataSource. It sends those items along with the value, text and hint
 * field names, the image size and formulaContentSource.
 */
using System.Collections.Generic;

namespace  Galbenia.Web.Script.UI
{
    public class ImageListColumn : Column
    {
        private object dataSource;
        private string dataValueField;
        private string dataTextField;
        private string dataHintField;
        private int imageWidth;
        private int imageHeight;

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
            return "ImageListColumn";
        }

        protected override void InitScript()
        {
            base.InitScript();
            // Image sizes start at 0 and are paired with 0 as their default.
            AddScriptProperty("imageWidth", imageWidth, 0);
            AddScriptProperty("imageHeight", imageHeight, 0);
            // With a null DataSource, no items property is added, but the field names are still
            // sent.
            if (dataSource != null)
            {
                
                // The two field names are passed by ref, so whatever ConvertDataSource writes back
                // into them replaces the stored values. The next lines then send those possibly
                // changed names, and the fields keep them afterwards.
                AddScriptProperty("items", ListItemCollection.ConvertDataSource(dataSource, ref dataValueField,ref dataTextField));
            }

            AddScriptProperty("dataValueField", dataValueField);
            AddScriptProperty("dataTextField", dataTextField);
            AddScriptProperty("dataHintField", dataHintField);
            AddScriptProperty("formulaContentSource",FormulaContentSource.GetValueOrDefault(false));
        }

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; }
        }

        public string DataValueField
        {
            get { return dataValueField; }
            set { dataValueField = value; }
        }

        public string DataTextField
        {
            get { return dataTextField; }
            set { dataTextField = value; }
        }

        public string DataHintField
        {
            get { return dataHintField; }
            set { dataHintField = value; }
        }

        public int ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; }
        }

        public int ImageHeight
        {
            get { return imageHeight; }
            set { imageHeight = value; }
        }
    }
}
