/*
 * A password edit that can show an on-screen keyboard whose key order is shuffled once per
 * session. InitScript stores a random permutation of digits, lowercase letters and symbols in the
 * session and sends it to the client as keyboardData. ConvertPassword later reads the same session
 * string and maps the submitted row and column positions back to characters, so the keyboard must
 * be initialised in the session first.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;
using System.Text;

namespace Galbenia.Web.Script.UI
{
    public class PasswordEdit : ButtonEditBase
    {
        private bool allowSoftKeyboard = false;
        private bool showIcon = true;
        /// <summary>
        /// When this is false, GetInputTypeName renders a plain text input instead of a password
        /// input.
        /// </summary>
        private bool allowBrowserPassword = Settings.DefaultAllowBrowserPassword;

        protected override string GetInputTypeName()
        {
            return allowBrowserPassword ? "password" : "text";
        }

        /// <summary>
        /// 获取上一个生成的随机数
        /// </summary>
        internal static string LastValue
        {
            get
            {
                HttpContext context = HttpContext.Current;
                // Without a current request context the session cannot be read, so this throws. A
                // missing session entry yields null instead.
                if (context == null || context.Request == null)
                {
                    throw new ArgumentException("缺少HttpContext.Current");
                }
                string sessionKey = GetSoftKeyboardSessionKey();
                if (context.Session[sessionKey] == null)
                {
                    return null;
                }
                return context.Session[sessionKey].ToString();
            }
        }

        internal static string GetSoftKeyboardSessionKey()
        {
            return "__SoftKeyboardData";
        }

        /// <summary>
        /// 软键盘的密码转换方法
        /// </summary>
        /// <param name="location">软键盘密码数据，格式如 "00,11,true.00,11,true"</param>
        /// <returns>返回计算后的密码</returns>
        public static string ConvertPassword(string location)
        {
            string value = LastValue;
            if (String.IsNullOrEmpty(value))
            {
                throw new ArgumentException("软键盘过期，请刷新界面重试");
            }
            char[] chs = value.ToCharArray();
            // Keys are separated by '.', and each key is "row,col" or "row,col,x". A third part
            // only has to exist to mean shift; its value is not read. Each key maps to index
            // row*10+col, so "1,5" reads the sixteenth stored character and "1,5,true" reads it
            // uppercased.
            string[] keys = location.Split('.');
            StringBuilder sb = new StringBuilder();
            foreach(string key in keys)
            {
                string[] item = key.Split(',');
                bool shift = item.Length == 3;
                // A non-numeric part throws a FormatException, and a key with fewer than two parts
                // throws an IndexOutOfRangeException.
                int rowIndex = Convert.ToInt32(item[0]);
                int colIndex = Convert.ToInt32(item[1]);
                int index = rowIndex * 10 + colIndex;
                char ch = ' ';
                // A position outside the stored string becomes a space rather than an error.
                if (index < chs.Length && index > -1)
                {
                    ch = chs[index];
                }
                if (shift)
                {
                    sb.Append(ch.ToString().ToUpper());
                }
                else
                {
                    sb.Append(ch);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 初始化软键盘
        /// </summary>
        /// <param name="session">HttpSession</param>
        internal static void InitSoftKeyboard(HttpSessionState session)
        {
            // Returns early once a layout exists, so the key order stays the same for the whole
            // session.
            if (!String.IsNullOrEmpty(LastValue))
            {
                return;
            }
            string number = GetRandoms("0123456789");
            string wordList = GetRandoms("abcdefghijklmnopqrstuvwxyz");
            string otherList = GetRandoms(";:~`!@#$%^&*(){}[]-_+=\"'|\\/?.<>,");
            // The groups are stored in order and each is shuffled on its own. Digits therefore
            // always occupy indices 0 to 9 and letters occupy 10 to 35.
            session[GetSoftKeyboardSessionKey()] = string.Format("{0}{1}{2}", number, wordList, otherList);
        }

        internal static string GetRandoms(string inputList)
        {
            List<string> sb = new List<string>();
            using (RandomNumberGenerator rnd = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[4];
                foreach (char ch in inputList)
                {
                    rnd.GetBytes(buffer);
                    // Each character is inserted at a random slot among the n+1 slots around the n
                    // characters already placed. The first one always lands in slot 0, and the
                    // result is a shuffle that keeps every input character once.
                    int index = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)(sb.Count + 1));
                    sb.Insert(index, ch.ToString());
                }
            }
            return string.Join("", sb.ToArray());
        }

        protected override string GetScriptTypeName()
        {
            return "PasswordEdit";
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("allowSoftKeyboard", allowSoftKeyboard);
            AddScriptProperty("allowBrowserPassword", allowBrowserPassword, Settings.DefaultAllowBrowserPassword);
            // The session entry is created here, and keyboardData and showIcon are sent only when
            // the soft keyboard is on.
            if (allowSoftKeyboard)
            {
                InitSoftKeyboard(context.Session);
                AddScriptProperty("keyboardData", LastValue);
                AddScriptProperty("showIcon", showIcon);
            }
        }

        public bool AllowSoftKeyboard
        {
            get { return allowSoftKeyboard; }
            set { allowSoftKeyboard = value; }
        }

        public bool AllowBrowserPassword
        {
            get { return allowBrowserPassword; }
            set { allowBrowserPassword = value; }
        }

        public bool ShowIcon
        {
            get { return showIcon; }
            set { showIcon = value; }
        }
    }
}
