/*
 * Backs the HTML editor's image dialog: Initialize passes the size limit, the tip text and the
 * upload switch to the template, and SaveData hands the posted file to whichever
 * IHtmlEditorUploader the application registers. The default uploader checks the extension, stores
 * the file in a per-session folder under the application base path and returns a site-relative URL
 * to it.
 */
using System;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.Web.Validation;
using Galbenia.Web.Validation.Validators;
using System.Web;
using System.Text.RegularExpressions;
using Galbenia.Web.Common;
using Galbenia.Common;
using System.IO;

namespace Galbenia.Web.UI.HtmlEditor
{ 
    public class InsertImg : Page
    {
        public override void Initialize()
        {
            base.Initialize();
            // The value is in megabytes and is handed to the page template.
            Context["MaxUploadSize"] = 5; // 控制单个文件在5MB以内
            Context["CustomTips"] = string.IsNullOrEmpty(Settings.InsertImgPageTips) ? "单张图片大小不能大于5MB，仅支持*.gif、*.jpg、*.png" : Settings.InsertImgPageTips;
            Context["enableUploadImage"] = Settings.HtmlEditorEnableUploadImage;
        }

        /// <summary>
        /// 处理上传文件的提交后续工作
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <returns></returns>
        [WebMethod]
        public string SaveData(EditorFileInfo fileInfo)
        {
            var htmlEditorUploader = App.ResolveDefault<IHtmlEditorUploader>();
            // Returns null when no uploader is registered.
            return htmlEditorUploader?.SaveData(fileInfo);
        }

        public class EditorFileInfo
        {
            [NotEmpty]
            public HttpPostedFile Filedata;
        }
    }

    public class HtmlEditorUploader : IHtmlEditorUploader
    {
        public string SaveData(InsertImg.EditorFileInfo fileInfo)
        {
            var file = fileInfo.Filedata;
            if (file.ContentLength == 0)
            {
                throw new Exception("上传的文件不存在或没有内容");
            }
            string fileName = CheckPostedFileExtentions(file);

            // Each session gets its own folder, such as data\images\<SessionID>\, which is created
            // on the first upload.
            string tempPath = "data\\images\\" + HttpContext.Current.Session.SessionID + "\\";
            string dir = SystemInfo.AppBasePath + tempPath;
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // 去掉文件名中的特殊字符
            fileName = Regex.Replace(fileName, "@|#|\\$|%|\\^|&|\\*|\\!", "");
            // After @ # $ % ^ & * ! are removed, so that "a#b$1.png" becomes "ab1.png", a name
            // left empty falls back to "null".
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = "null";
            }
            string savePath = Path.Combine(dir, fileName);
            file.SaveAs(savePath);
            // Backslashes become slashes for the URL, and the file name is URL-encoded so spaces
            // (as %20, since a plus sign is literal in a path) and non-ASCII characters survive in
            // the link.
            return WebUtils.AppRootPath + tempPath.Replace('\\', '/') + HttpUtility.UrlEncode(fileName).Replace("+", "%20");
        }

        /// <summary>
        /// 检查文件类型并返回文件名
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static string CheckPostedFileExtentions(HttpPostedFile @file)
        {
            // Only the last path segment is kept, so a client path like "C:\pics\Photo.JPG" gives
            // "Photo.JPG", whose lowercased extension ".jpg" passes; any extension outside the
            // three listed throws InvalidOperationException.
            string fileName = Path.GetFileName(@file.FileName);
            string fileExtName = Path.GetExtension(fileName).ToLower();
            string[] allowExtName = { ".gif", ".jpg", ".png" };
            bool checkResult = false;
            foreach (string extName in allowExtName)
            {
                if (fileExtName.Equals(extName))
                {
                    checkResult = true;
                    break;
                }
            }
            if (!checkResult)
            {
                throw new InvalidOperationException(string.Format("上传图片只支持“{0}”格式的文件", string.Join(" ", allowExtName)));
            }
            return fileName;
        }
    }
}
