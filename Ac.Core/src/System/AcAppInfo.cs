using System;

namespace System
{
    /// <summary>
    /// Ac应用程序信息
    /// </summary>
    public static class AcAppInfo
    {
        /// <summary>
        /// 阶段性版本号
        /// 
        /// Alpha（内测版）：内部版本。在项目开发过程中的测试版本, 称为内部测试版本。此版本表示该软件此时已经初步具备基本功能和基本aa框架, 但缺陷和错误相对较多, 希望由用户team内部人员测试, 发现问题并加以纠正.
        /// Beta（公测版）：在完成关键性改进与错误修正之后, 进行的较大范围的内外部测试版本. ，通常这个版本仍存在缺陷和错误, needs继续修订, 更加接近正式版本, 但还不是最终版本。
        /// RC（候补版）：Release Candidate(英文缩写），候补版本，这个版本已经相当成熟了，基本上不存在导致错误的BUG，与即将发行的正式版相差无几。
        /// </summary>
        private static string PhaseVersion
        {
            get
            {
                return "Alpha";
            }
        }
        /// <summary>
        /// 当前本月份、年数、月份数、日数
        /// </summary>
        public static string VersionNumber
        {
            get
            {
                // The fourth version part is today's date, so this string changes every day even
                // when the build does not. Example: "1.0.0.2021-08-28 Alpha".
                return string.Format("1.0.0.{0} {1}", DateTime.Now.Format("yyyy-MM-dd"), PhaseVersion);
            }
        }
        /// <summary>
        /// 软件版本类型
        /// </summary>
        public static SystemType SystemType
        {
            get
            {
                // Read from configuration every time it is accessed. The IsAc, IsS3 and IsD9 flags
                // below each compare against this single value, so at most one of them is true.
                return AppSettings.AcSystemType;
            }
        }
        /// <summary>
        /// 财务软件标识
        /// </summary>
        public static bool IsAc
        {
            get
            {
                return SystemType == SystemType.AC;
            }
        }
        /// <summary>
        /// S/RP3云+财务软件
        /// </summary>
        public static bool IsS3
        {
            get
            {
                return SystemType == SystemType.S3;
            }
        }
        /// <summary>
        /// D/RP9云+财务软件
        /// </summary>
        public static bool IsD9
        {
            get
            {
                return SystemType == SystemType.D9;
            }
        }
    }
}
