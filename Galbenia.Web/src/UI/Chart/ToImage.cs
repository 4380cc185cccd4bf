/*
 * Returns the request body to the client as a downloadable PNG attachment, named after the
 * URL-encoded Title query value or, when that is absent, the current time.
 */
using System;
using System.Web;
using System.Web.UI;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.Web.Common;

namespace Galbenia.Web.UI.Chart
{
    public class ToImage : FileContent
    {
        public override void Initialize()
        {
            base.Initialize();

            HttpResponse response = Response;
            response.Clear();
            response.ContentType = "image/x-png";

            string fileName = Request.QueryString["Title"];
            
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = DateTime.Now.ToString("yyyy_MM_dd-HH_mm_ss");
            }
            else
            {
                fileName = HttpUtility.UrlEncode(fileName);
            }

            string oraFileName = fileName + ".png";

            response.AppendHeader("content-disposition", "attachment; filename=" + oraFileName);

            System.IO.Stream buf = Request.InputStream;
            
            // The body is copied in 100 KB chunks until Read returns 0, so a body of any size
            // streams through without being held in memory all at once.
            byte[] buffer = new byte[102400];
            
            while (true)
            {
                int bytesRead = buf.Read(buffer, 0, buffer.Length);
                
                if (bytesRead <= 0)
                {
                    break;
                }
                
                response.OutputStream.Write(buffer, 0, bytesRead);
            }

            End();
        }
    }
}
