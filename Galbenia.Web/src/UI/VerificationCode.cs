/*
 * Draws a random numeric code as a small noisy image, writes it to the response as GIF or PNG, and
 * stores the code in the session under the caller-given ID so a later request can check it. The
 * query string supplies ID (required), Len (code length) and SL (PNG when "true"). GenCode picks
 * the digits. Initialize then draws the image, writes it and stores the code, in that order.
 */
using System;
using System.Text;
using Galbenia.Web.Script;
using Galbenia.Web.Script.UI;

namespace Galbenia.Web.UI
{
    /// <summary>
    /// 验证码图像
    /// </summary>
    /// <example>
    /// 实例以图片的形式将验证码在页面中输出。
    /// <para>■相关文件</para>
    /// <list type="1">
    ///		<item><c>/Galbenia/VerificationCode.cs</c></item>
    /// </list><para/>
    /// <para>■运行方法</para>
    /// <para>http://localhost/hd/Galbenia/VerificationCode.galbenia</para>
    /// <para>■参数列表</para>
    /// <list type="1">
    ///		<item>Id - 页面输出到客户端的对象Id</item>
    ///		<item>Len - 验证码字符长度</item>
    /// </list>
    /// <para>■备注</para>
    /// <para>可以将本输出用IMG标签包括在自己的页面中。</para>
    /// <para>■另外：相关方法-<see cref="Galbenia.Web.Script.UI.VerificationCode.GetLastValue(System.Web.SessionState.HttpSessionState,System.String)"/></para>
    /// </example>
    public class VerificationCode : BinaryContent
    {
        public override void Initialize() {
            base.Initialize();

            string id = Request.QueryString["ID"];
            if( string.IsNullOrEmpty(id) ) {
                // Without an ID the code could not be stored for a later lookup, so the request
                // fails here.
                throw new ArgumentException("ID");
            }
            int len = 0;
            string lenText = Request.QueryString["Len"];
            if (!string.IsNullOrEmpty(lenText)) {
                int.TryParse(lenText, out len);
            }
            // Len is clamped. Missing, unparseable or non-positive values give 4, and values above
            // 16 give 16, so "abc" yields 4 and "40" yields 16.
            if (len <= 0)
            {
                len = 4;
            }
            else if (len > 16)
            {
                len = 16;
            }

            string code = GenCode(len);
            // The width grows by 11 pixels per character and the height is fixed at 21, so a
            // 4-digit code gets a 44 by 21 image.
            System.Drawing.Bitmap image = new System.Drawing.Bitmap(len * 11, 21);
            System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(image);
            try {
                System.Random rand = new System.Random(DateTime.Now.Millisecond);
                gr.Clear(System.Drawing.Color.White);

                //输出变形效果
                for (int i = 0; i < 8; i++) {
                    // Eight random lines in random colours are drawn before the text, so the
                    // digits are painted over them.
                    int x1 = rand.Next(image.Width); int y1 = rand.Next(image.Height);
                    int x2 = rand.Next(image.Width); int y2 = rand.Next(image.Height);
                    gr.DrawLine(new System.Drawing.Pen(System.Drawing.Color.FromArgb(rand.Next())), x1, y1, x2, y2);
                }
                // The code is drawn at (2,2) in 12-point Arial with a blue-to-red gradient that
                // spans the whole image.
                gr.DrawString(code, new System.Drawing.Font("Arial", 12), new System.Drawing.Drawing2D.LinearGradientBrush(
                    new System.Drawing.Rectangle(0, 0, image.Width, image.Height), System.Drawing.Color.Blue, System.Drawing.Color.Red, 1.2f), 2, 2);

                //输出噪点干扰
                for (int i = 0; i < 32; i++) {
                    // 32 random pixels are set after the text, so some of them land on the digits.
                    int x = rand.Next(image.Width); int y = rand.Next(image.Height);
                    image.SetPixel(x, y, System.Drawing.Color.FromArgb(rand.Next()));
                }

                System.Web.HttpResponse resp = base.Response;
                resp.Clear();
                System.IO.MemoryStream stream = new System.IO.MemoryStream();

                // SL=true selects PNG; any other value, or none, gives GIF.
                if (Request.QueryString["SL"] == "true")
                {
                    image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    resp.ContentType = "image/x-png";
                }
                else
                {
                    image.Save(stream, System.Drawing.Imaging.ImageFormat.Gif);
                    resp.ContentType = "image/gif";
                }

                resp.BinaryWrite(stream.ToArray());
                // The code is stored only after the image bytes are written. It is keyed by ID, so
                // several codes can exist side by side in one session.
                Galbenia.Web.Script.UI.VerificationCode.SetLastValue(Session, id, code);
                End();
            }
            finally {
                // The graphics object and the bitmap are disposed even if drawing or saving
                // throws.
                gr.Dispose();
                image.Dispose();
            }
        }

        /// <summary>
        /// Builds the code one decimal digit at a time from a cryptographic random source. Bytes of
        /// 250 or more are drawn again, so the kept range 0 to 249 holds exactly 25 of each digit
        /// under % 10. Keeping all 256 values would make 0 to 5 slightly more frequent.
        /// </summary>
        private static string GenCode(int length) {
            string str = string.Empty;
            using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create()) {
                byte[] buffer = new byte[1];
                for (int i = 0; i < length; i++) {
                    do {
                        rng.GetBytes(buffer);
                    } while (buffer[0] >= 250);
                    str += (buffer[0] % 10).ToString();
                }
            }
            return str;
        }
    }
}
