using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests.Sys
{
    [Collection("Web.Sys")]
    public class UploadTests
    {
        private const string SaveData = "/Galbenia.Web/Galbenia.Web.UI.HtmlEditor.InsertImg.ajax/SaveData";
        private const string CropService = "/Web.Tests/Web.Tests.Sys.Pages.CropPage.ajax/";
        private readonly SysSite site;

        public UploadTests(SysSite site)
        {
            this.site = site;
        }

        private string SessionFolder => Path.Combine(site.Root, "data", "images", site.SessionId);

        /// <summary>The editor's image page gets its limits, and an upload lands in the session's image folder through the registered uploader.</summary>
        [Fact]
        public void EditorImageIsUploadedIntoTheSessionFolder()
        {
            site.NewSession();
            Assert.Contains(">5|单张图片大小不能大于5MB，仅支持*.gif、*.jpg、*.png|True</span>", site.Get("/Sys/Pages/InsertImgPage.gspx").Text);

            Reply reply = site.PostFile(SaveData, "Filedata", "C:\\photos\\tea@#.PNG", new byte[] { 1, 2, 3 });

            Assert.Equal("\"/data/images/" + site.SessionId + "/tea.PNG\"", reply.Text);
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(SessionFolder, "tea.PNG")));
        }

        /// <summary>Only gif, jpg and png are taken, and an empty file is refused.</summary>
        [Fact]
        public void OtherFilesAreRefused()
        {
            site.NewSession();
            site.Get("/Sys/Pages/InsertImgPage.gspx");
            Assert.Equal("上传图片只支持“.gif .jpg .png”格式的文件", (string)JObject.Parse(site.PostFile(SaveData, "Filedata", "a.bmp", new byte[] { 1 }).Text)["Message"]);
            Assert.Equal("上传的文件不存在或没有内容", (string)JObject.Parse(site.PostFile(SaveData, "Filedata", "a.gif", new byte[0]).Text)["Message"]);
            Assert.False(Directory.Exists(SessionFolder));
        }

        private static byte[] Photo()
        {
            using (Bitmap photo = new Bitmap(200, 100))
            using (Graphics graphics = Graphics.FromImage(photo))
            using (MemoryStream stream = new MemoryStream())
            {
                graphics.Clear(Color.Red);
                graphics.FillRectangle(Brushes.Blue, 100, 0, 100, 100);
                photo.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>The ImageCropper tag copies its image into the session folder, a crop at the displayed scale is saved beside it, an upload too, and clearing removes the folder.</summary>
        [Fact]
        public void ImageIsCroppedInTheSessionFolder()
        {
            site.NewSession();
            Directory.CreateDirectory(Path.Combine(site.Root, "images"));
            File.WriteAllBytes(Path.Combine(site.Root, "images", "photo.png"), Photo());
            string html = site.Get("/Sys/Pages/CropPage.gspx").Text;
            string imageUrl = Regex.Match(html, "\"imgUrl\":\"([^\"]+)\"").Groups[1].Value;
            Assert.StartsWith("/data/images/" + site.SessionId + "/CutRAWImage", imageUrl);

            // the image is shown at half size: the crop (50,0) 50x50 is (100,0) 100x100 of the file, its blue half
            JObject cut = JObject.Parse(site.Call(CropService + "Cut", "{\"cutInfo\":{\"X\":50,\"Y\":0,\"Width\":50,\"Height\":50,\"ImageWidth\":100,\"ImageHeight\":50,\"imageUrl\":\"" + imageUrl + "\"}}"));

            Assert.Equal(1, (int)cut["code"]);
            Assert.Equal("/data/images/" + site.SessionId + "/" + cut["key"], (string)cut["imageUrl"]);
            using (Bitmap piece = new Bitmap(Path.Combine(SessionFolder, (string)cut["key"])))
            {
                Assert.Equal(new Size(100, 100), piece.Size);
                Color middle = piece.GetPixel(50, 50);
                Assert.True(middle.B > 200 && middle.R < 60, middle.ToString());
            }

            JObject upload = JObject.Parse(site.PostFile(CropService + "Upload", "File", "mine.png", Photo()).Text);
            Assert.Equal(1, (int)upload["code"]);
            Assert.Equal(3, Directory.GetFiles(SessionFolder).Length);

            site.Call(CropService + "Clear", "{}");
            Assert.False(Directory.Exists(SessionFolder));
        }

        /// <summary>A crop of an image the session never got, and an upload without a file, answer code 0 with the reason.</summary>
        [Fact]
        public void UnknownImagesAndEmptyUploadsAnswerCodeZero()
        {
            site.NewSession();
            site.Get("/Sys/Pages/InsertImgPage.gspx");
            JObject cut = JObject.Parse(site.Call(CropService + "Cut", "{\"cutInfo\":{\"X\":0,\"Y\":0,\"Width\":5,\"Height\":5,\"ImageWidth\":10,\"ImageHeight\":10,\"imageUrl\":\"/data/images/x.jpg\"}}"));
            Assert.Equal("0|截图文件不存在", cut["code"] + "|" + cut["message"]);
            JObject upload = JObject.Parse(site.PostFile(CropService + "Upload", "File", "empty.png", new byte[0]).Text);
            Assert.Equal("0|没有文件内容", upload["code"] + "|" + upload["message"]);
        }
    }
}
