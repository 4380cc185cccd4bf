/*
 * Sends a setup executable from the application's setup folder as a file download. The file name
 * comes from the Galbenia.GalbeniaReportSetupName app setting, or from the built-in default when
 * that setting is empty.
 */
using System;
using System.Text;
using Galbenia.Web.Script;
using Galbenia.Configuration;
using System.IO;
using System.Web;
using Galbenia.Web.Common;

namespace Galbenia.Web.UI.Report
{
    /// <summary>
    /// 获取水晶报表部署文件
    /// </summary>
    public class SetupDownload : FileContent {
        private const string downloadName = "JalviTecPrint.exe";

        public override void Initialize() {
            base.Initialize();

            string setupName = AppSettings.GetString("Galbenia.GalbeniaReportSetupName");
            string fileName = string.IsNullOrEmpty(setupName) ? downloadName : setupName;
            string path = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "setup"), fileName);
            // A missing file becomes an HTTP 404 whose message names the relative path.
            if (!File.Exists(path)) {
                throw new HttpException(404, "setup/" + fileName + " 文件不存在");
            }
            Response.AddHeader("Content-Disposition", WebUtils.EncodeAttachmentFileName(fileName));
            Response.ContentType = "application/octet-stream";

            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // Convert.ToInt32 throws OverflowException for files larger than int.MaxValue
                // bytes.
                int length = Convert.ToInt32(fs.Length);
                Response.AddHeader("Content-Length", length.ToString());
            }

            Response.Buffer = true;
            Response.Flush();
            // The headers are flushed first. The file body is sent only if the client is still
            // connected, and End runs either way.
            if (Response.IsClientConnected) {
                Response.TransmitFile(path);
            }
            End();
        }
    }
}
