using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Common;
using Galbenia.Web.Models;
using Galbenia.Web.Script;
using Galbenia.Web.UI.HtmlEditor;

namespace Web.Tests.Sys.Pages
{
    /// <summary>Sales by month as the application's chart data source gives them.</summary>
    [Serializable]
    public class SalesChartSource : ChartDataSource
    {
        public SalesChartSource()
        {
            ChartItem tea = AddItem("Tea");
            tea.AddCoordinate("Jan", 12.0);
            tea.AddCoordinate("Feb", 30.5);
            ChartItem cups = AddItem("Cups");
            cups.AddCoordinate("Jan", 7.0, "low");
            cups.AddCoordinate("Feb", 4.0);
        }
    }

    public class ChartPage : Page
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["sales"] = new SalesChartSource();
        }
    }

    /// <summary>Order lines in the rows-and-fields shape the data helpers give a grid.</summary>
    [Serializable]
    public class OrderLines : PagerDataSource
    {
        public override int GetItemCount() { return 2; }

        public override object GetItemList(int first, int count)
        {
            return new _ScriptDbItemList
            {
                fields = new[] { "name", "price", "rate", "due", "kind" },
                rows = new object[]
                {
                    new object[] { "Tea", 12.345m, 12.5m, new DateTime(2024, 3, 1, 9, 30, 0), 5 },
                    new object[] { "Cup", 3m, 100m, new DateTime(2024, 3, 2), 1 }
                }
            };
        }
    }

    public class GridPage : Page
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["lines"] = new OrderLines();
        }
    }

    /// <summary>The application picks the export mode in code (no appSetting selects Aspose).</summary>
    public class ExportMode : Controller
    {
        public override void Initialize()
        {
            base.Initialize();
            Settings.WebExportMode = (WebExportMode)Enum.Parse(typeof(WebExportMode), Request.QueryString["Mode"]);
            End();
        }
    }

    /// <summary>A login form with a CAPTCHA; its web method reads the code as the login check does.</summary>
    public class LoginPage : Page
    {
        [WebMethod(NeedLogin = false)]
        public string LastCode()
        {
            return Galbenia.Web.Script.UI.VerificationCode.LastValue;
        }
    }

    /// <summary>The editor's image page under a test template that shows the values InsertImg puts in the context.</summary>
    public class InsertImgPage : InsertImg
    {
    }

    /// <summary>An image crop page: the ImageCropper tag adds the image, the web methods upload, crop and clear.</summary>
    public class CropPage : Page
    {
        [WebMethod(NeedLogin = false)]
        public HashObject Upload(ImageCutUtitls.CutFileInfo fileInfo)
        {
            return ImageCutUtitls.UploadImageFile(fileInfo);
        }

        [WebMethod(NeedLogin = false)]
        public HashObject Cut(ImageCutInfo cutInfo)
        {
            return ImageCutUtitls.CutImage(cutInfo);
        }

        [WebMethod(NeedLogin = false)]
        public void Clear()
        {
            ImageCutUtitls.ClearSessionCacheDir(Session);
        }
    }

    public class DocPage : Page
    {
    }
}
