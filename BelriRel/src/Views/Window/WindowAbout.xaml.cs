/*
 * An About window that shows the system name, links to the vendor site and the local license page,
 * and checks for updates. Closing hides the window instead of destroying it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using DBUtility;
using RALMEVELServer.Core.Common;
using RALMEVELServer.Core.Helper;
using WELRENIX;
using Newtonsoft.Json;
using System.Xml;

namespace BelriRel.Views.Window
{
    /// <summary>
    /// WindowAbout.xaml 的交互逻辑
    /// </summary>
    public partial class WindowAbout : MetroWindow
    {
        /// <summary>
        /// The field is static, so all About windows share one update window reference.
        /// </summary>
        static WindowUpdate WinUpdate;
        public WindowAbout()
        {
            InitializeComponent();
        }
        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.tbRALMEVELVersionType.Text = PublicClass.SystemName;
        }


        #region 显示连接超链接
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Process proc = new Process();
            proc.StartInfo.FileName = @"http://www.vendor.example";
            proc.Start();
        }
        #endregion

        private void BtnUserAgreements_Click(object sender, RoutedEventArgs e)
        {
            using (Process proc = new Process())
            {
                proc.StartInfo.FileName = PublicClass.RunAddress + @"/license.html";
                proc.Start();
            }
        }

        private void BtnCheckUpdate_Click(object sender, RoutedEventArgs e)
        {
            Dictionary<string, string> diclasss = new Dictionary<string, string>();
            string VersionPackName = string.Empty;
            try
            {
                // GetLoopUrl picks the base address from two configured upgrade URLs; the service
                // path is appended to it.
                string url = PublicTools.GetLoopUrl(PublicTools.wltupgradeurl1, PublicTools.wltupgradeurl2) + @"/SerUpgrade/RenrevexUpdate.asmx";
                Hashtable ht = new Hashtable();
                SetIntercalate SI = new SetIntercalate();
                string GJPVersionStr = SI.GetGJPVersionForUpdate(PublicClass.SqlDbs);

                // The request is a hand-built JSON object with a fixed VersionType of "TY" and the
                // current version string.
                string jsonstr = @"{""VersionType"":""TY"",""VersionNew"":""" + GJPVersionStr + @""",""CodeWord"":""YOUR_CODE_WORD""}";
                ht.Add("BelratorValue", jsonstr);
                XmlDocument xd = LineWay.QuerySoapWebService(url, "GetLastVersion", ht);
                XmlNodeList xn = xd.DocumentElement.ChildNodes;
                string srecord = string.Empty;
                // Only the text of the last child node survives the loop.
                foreach (XmlNode xNode in xn)
                {
                    // Every bracket is removed, inside values too. For example,
                    // [{"VersionPackageName":"A"}] becomes {"VersionPackageName":"A"} for the
                    // dictionary parse.
                    srecord = xNode.InnerText.Replace("[", "").Replace("]", "");
                }
                diclasss = JsonConvert.DeserializeObject<Dictionary<string, string>>(srecord);
                if (diclasss != null && diclasss.Keys.Contains("VersionPackageName"))
                {
                    VersionPackName = diclasss["VersionPackageName"].ToString().Trim();
                }
            }
            catch (Exception)
            {
                // Any failure, from the network call to the JSON parse, ends here.
                MessageBox.Show("连接升级服务器失败,请稍后重试!");
                return;
            }

            // A reply without the key leaves VersionPackName empty and shows the "no update"
            // message.
            if (VersionPackName.Length == 0)
            {
                MessageBox.Show("当前管家婆版本没有可升级的" + PublicClass.SystemName + "程序!");
                return;
            }
            // A new update window is created when none exists or the last one is hidden. A visible
            // one is brought forward and restored.
            if (WinUpdate == null || !WinUpdate.IsVisible)
            {
                WinUpdate = new WindowUpdate();
                WinUpdate.Show();
            }
            else
            {
                WinUpdate.Activate();
                WinUpdate.WindowState = WindowState.Normal;
            }
        }

        private void MetroWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Hide();
            e.Cancel = true;
        }
    }
}
