/*
 * Runs a two-step image crop tied to the ASP.NET session. First an uploaded or copied raw image is
 * saved under data/images/<SessionID>/ with a random name. AddCutInfo records that image's
 * physical path in Session under a key built from the MD5 of its URL. Later,
 * CutImage(ImageCutInfo) finds the path by the same URL, scales the client's crop box from
 * displayed size to real pixels, and saves the crop in the same folder. Results come back as a
 * HashObject holding code 1, or code 0 with a message. The Clear methods delete one session's
 * folder or the whole images folder.
 */
using Galbenia.Common;
using Galbenia.Web.Script;
using System;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.Configuration;

namespace Galbenia.Web.Common
{
    /// <summary>        
    /// 功能:图片裁剪的参数        
    /// </summary>        
    public class ImageCutInfo
    {
        /// <summary>
        /// 原始图片中的x坐标
        /// </summary>
        public int X { get; set; }
        /// <summary>
        /// 原始图片中的y坐标
        /// </summary>
        public int Y { get; set; }
        /// <summary>
        /// 裁剪的宽度
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// 裁剪的高度
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// 裁剪图片的宽度
        /// </summary>
        public int ImageWidth { get; set; }
        /// <summary>
        /// 裁剪图片的高度
        /// </summary>
        public int ImageHeight { get; set; }
        /// <summary>
        /// 图片路径
        /// </summary>
        public string imageUrl { get; set; }
    }
    public class ImageCutUtitls
    {
        /// <summary>
        /// Used as input to UploadImageFile, where only File is read, and as the result of
        /// AddCutInfo, where only ImageUrl and RawImagePath are set.
        /// </summary>
        public class CutFileInfo
        {
            /// <summary>
            /// 原始图片地址
            /// </summary>
            public string ImageUrl { get; set; }
            /// <summary>
            /// 原始图片路径
            /// </summary>
            public string RawImagePath { get; set; }
            HttpPostedFile file;
            /// <summary>
            /// 文件上传的文件
            /// </summary>
            public HttpPostedFile File
            {
                get { return file; }
                set { file = value; }
            }
        }
        /// <summary>
        /// A missing or empty upload and any other exception are caught and reported as code 0 with
        /// the exception's message.
        /// </summary>
        public static HashObject UploadImageFile(CutFileInfo fileInfo)
        {
            HashObject tHashObject = new HashObject();
 
            try
            {
                var httpfile = fileInfo.File;

                if (httpfile == null)
                {
                    throw new Exception("上传的文件不存在");
                }
                if (httpfile.ContentLength == 0)
                {
                    throw new Exception("没有文件内容");
                }

                // AddCutInfo needs HttpContext.Current with a session, and it registers the path
                // in Session before the file is written.
                var fileInfo1 = AddCutInfo();

                // code and imageUrl are set before SaveAs, so if saving throws, the catch sets
                // code to 0 and adds a message while imageUrl stays in the result.
                tHashObject["code"] = 1;
                tHashObject["imageUrl"] = fileInfo1.ImageUrl;

                httpfile.SaveAs(fileInfo1.RawImagePath);
               
            }
            catch (Exception ex)
            {
                tHashObject["code"] = 0;
                tHashObject["message"] = ex.Message;
            }
            return tHashObject;
        }
        /// <summary>
        /// 添加文件
        /// </summary>
        /// <param name="fileName">物理路径</param>
        /// <returns></returns>
        public static string AddImageFile(string fileName)
        {
            if(string.IsNullOrEmpty(fileName))
            {
                return null;
            }
            // A name whose second character is not ':' is taken as relative to AppBasePath. One
            // leading '\' or '/' is dropped and that separator is changed to the platform one; for
            // example "/upload/a.jpg" becomes AppBasePath + "upload\a.jpg" on Windows. A
            // one-character name is used as given.
            if(fileName.Length > 1 && fileName[1] != ':')
            {
                if (fileName[0] == '\\')
                {
                    fileName = fileName.Substring(1, fileName.Length - 1);
                    fileName = fileName.Replace('\\', Path.DirectorySeparatorChar);
                }
                else if (fileName[0] == '/')
                {
                    fileName = fileName.Substring(1, fileName.Length - 1);
                    fileName = fileName.Replace('/', Path.DirectorySeparatorChar);
                }
                fileName = Galbenia.Common.SystemInfo.AppBasePath + fileName;
            }
            var fileInfo = AddCutInfo();
            // The copy does not overwrite, but the target name comes from a fresh GUID, so the
            // target does not already exist.
            File.Copy(fileName,fileInfo.RawImagePath);
            return fileInfo.ImageUrl;
        }
        /// <summary>
        /// 创建缓存文件
        /// </summary>
        /// <returns></returns>
        private static CutFileInfo AddCutInfo()
        {
            // Using the SessionID in the folder keeps each session's files apart and lets
            // ClearSessionCacheDir find them.
            string CutImageDir = "data" + Path.DirectorySeparatorChar + "images" + Path.DirectorySeparatorChar + HttpContext.Current.Session.SessionID + Path.DirectorySeparatorChar;
            var CutImageDirPath = Galbenia.Common.SystemInfo.AppBasePath + CutImageDir;
            if (!Directory.Exists(CutImageDirPath))
            {
                Directory.CreateDirectory(CutImageDirPath);
            }

            // A GUID with its dashes removed makes the name unique. The ".jpg" extension is fixed
            // whatever the source file is.
            string tmpRawFileName = "CutRAWImage" + Guid.NewGuid().ToString().Replace("-", string.Empty) + ".jpg";
            string tmpRawImagePath = CutImageDirPath + tmpRawFileName;
            string tmpRawImageUrl = WebUtils.AppRootPath + CutImageDir + tmpRawFileName;

            // Separators are turned into '/' before hashing, so the key matches when CutImage
            // hashes the same URL sent back by the client.
            tmpRawImageUrl = tmpRawImageUrl.Replace(Path.DirectorySeparatorChar, '/');
            //记录临时图片的实际路径
            string key = StringUtils.MD5(tmpRawImageUrl);
            key = "CutRAWImageInfo:" + key;
            HttpContext.Current.Session[key] = tmpRawImagePath;

            CutFileInfo tCutFileInfo = new CutFileInfo();
            tCutFileInfo.ImageUrl = tmpRawImageUrl;
            tCutFileInfo.RawImagePath = tmpRawImagePath;

            return tCutFileInfo;
        }

        /// <summary>        
        /// 截取图片        
        /// </summary>        
        /// <param name="img">图片</param>        
        /// <param name="rect">剪切的图片大小和位置</param>        
        /// <returns></returns>        
        public static Bitmap CutImage(Image img, Rectangle rect)
        {
            // Draws the source rectangle, scaled with bicubic interpolation, onto a new 32bpp
            // bitmap of the rectangle's size. Any exception, such as a zero width making the
            // Bitmap constructor throw, returns null.
            try
            {
                Bitmap map = new Bitmap(rect.Width, rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                Graphics gra = Graphics.FromImage(map);
                gra.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                gra.DrawImage(img, new Rectangle(0, 0, rect.Width, rect.Height), rect, GraphicsUnit.Pixel);
                gra.Dispose();

                return map;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 截图功能 2012-06-11
        /// </summary>
        /// <param name="imageCutInfo"></param>
        /// <returns></returns>
        public static HashObject CutImage(ImageCutInfo imageCutInfo)
        {
            HashObject tHashObject = new HashObject();

            System.Drawing.Image image = null;
            try
            {
                // This is the same key that AddCutInfo wrote. A URL that was never registered in
                // this session gives no path, and the result is code 0.
                string key = StringUtils.MD5(imageCutInfo.imageUrl);
                key = "CutRAWImageInfo:" + key;
                var path = HttpContext.Current.Session[key] as string;
                if(string.IsNullOrEmpty(path))
                {
                    throw new Exception("截图文件不存在");
                }
                image = System.Drawing.Image.FromFile(path);

                // The scale factors map displayed coordinates to real pixels. For example, an
                // 800-pixel-wide image shown 400 wide gives widthscale 2.0, so X=50 and Width=100
                // become 100 and 200. The int casts truncate.
                double widthscale = (double)image.Width / imageCutInfo.ImageWidth;
                double heightscale = (double)image.Height / imageCutInfo.ImageHeight;

                Bitmap newimg = CutImage(image, new Rectangle()
                {
                    X = (int)(imageCutInfo.X * widthscale),
                    Y = (int)(imageCutInfo.Y * heightscale),
                    Width = (int)(imageCutInfo.Width * widthscale),
                    Height = (int)(imageCutInfo.Height * heightscale)
                });
                string CutImageDir = "data" + Path.DirectorySeparatorChar + "images" + Path.DirectorySeparatorChar + HttpContext.Current.Session.SessionID + Path.DirectorySeparatorChar;
                var CutImageDirPath = Galbenia.Common.SystemInfo.AppBasePath + CutImageDir;
                if (!Directory.Exists(CutImageDirPath))
                {
                    Directory.CreateDirectory(CutImageDirPath);
                }

                string tmpImageName = "CutImage" + Guid.NewGuid().ToString().Replace("-", string.Empty) + ".jpg";
                string tmpImagePath = CutImageDirPath + tmpImageName;
                newimg.Save(tmpImagePath);
                newimg.Dispose();
                image.Dispose();

                // The crop is stored in Session under its bare file name, which is also returned
                // as "key". This differs from the MD5-based key used for raw images.
                HttpContext.Current.Session[tmpImageName] = tmpImagePath;

                string tmpImageUrl = WebUtils.AppRootPath + CutImageDir + tmpImageName;
                tmpImageUrl = tmpImageUrl.Replace(Path.DirectorySeparatorChar, '/');

                tHashObject["code"] = 1;
                tHashObject["imageUrl"] = tmpImageUrl;
                tHashObject["key"] = tmpImageName;
            }
            catch (Exception ex)
            {
                tHashObject["code"] = 0;
                tHashObject["message"] = ex.Message;
            }
            finally
            {
                // This covers the error paths. On success the image was already disposed above,
                // and calling Dispose a second time is allowed.
                if (image != null) image.Dispose();
            }
            return tHashObject; 
        }


        /// <summary>
        /// Deletes the session's folder contents and then the folder itself. Nothing happens if the
        /// folder does not exist.
        /// </summary>
        public static void ClearSessionCacheDir(System.Web.SessionState.HttpSessionState session)
        {
            string CacheDir = "data" + Path.DirectorySeparatorChar + "images" + Path.DirectorySeparatorChar + session.SessionID + Path.DirectorySeparatorChar;
            DirectoryInfo dirInfo = new DirectoryInfo(Galbenia.Common.SystemInfo.AppBasePath + CacheDir);
            DeleteDirectory(dirInfo);
            if (dirInfo.Exists) dirInfo.Delete();
        }
        /// <summary>
        /// The same cleanup as above, but for the whole data/images tree, which holds every
        /// session's folder.
        /// </summary>
        public static void ClearCacheDir()
        {
            string CacheDir = "data" + Path.DirectorySeparatorChar + "images" + Path.DirectorySeparatorChar;
            DirectoryInfo dirInfo = new DirectoryInfo(Galbenia.Common.SystemInfo.AppBasePath + CacheDir);
            DeleteDirectory(dirInfo);
            if (dirInfo.Exists) dirInfo.Delete();
        }
        /// <summary>
        /// Works depth first. Files go first, then each subfolder is emptied before its own Delete,
        /// because DirectoryInfo.Delete() without recursion needs an empty folder. The top folder
        /// itself is left for the caller to delete.
        /// </summary>
        public static void DeleteDirectory(DirectoryInfo dirInfo)
        {
            if (!dirInfo.Exists) return;

            foreach (var file in dirInfo.GetFiles())
            {
                file.Delete();
            }
            foreach (var dir in dirInfo.GetDirectories())
            {
                DeleteDirectory(dir);
                dir.Delete();
            }
        }
    }
}
