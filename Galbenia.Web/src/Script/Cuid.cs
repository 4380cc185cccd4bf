/*
 * Generates 64-bit, time-ordered ids from a 16-bit high part and a low part that counts
 * 10-microsecond units since MinDateTime. The first NewCuid call runs Init under LoLock. Init
 * checks the clock and builds the SiteId from the host name, app path, IPv4 addresses and a volume
 * serial. It then compares the current time with the last value saved in a data file, and sets the
 * high part from a CRC of SiteId or from a registered ICuidHiGetter. Later calls read a
 * high-resolution stopwatch and add a counter when time has not moved past the last value, so
 * within the process each low part is larger than the one before. LastLo is written to the data
 * file on process exit, domain unload or an unhandled exception, and checked again at the next
 * Init.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Management;
using System.Diagnostics;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Galbenia.Logging;
using Galbenia.Common;
using Galbenia.Configuration;

namespace Galbenia.Web.Script {
    public static class Cuid {
        // 类型过来变换

        /// <summary>
        /// .NET 支持 DateTime.MinValue 或 0001年1月1日，而一些数据库产品（如MySQL）小于1000年1月1日是不支持的
        /// 将 Cuid 的最小值设为 2008年7月11日
        /// </summary>
        public static DateTime MinDateTime = new DateTime(2008, 7, 11, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 时间戳到0.1微秒的转换比例
        /// </summary>
        static double TickFrequency = 10000000.0 / Stopwatch.Frequency;

        /// <summary>
        /// Text of the last Hi initialisation or assignment message, exposed through Info.
        /// </summary>
        static string info;

        /// <summary>
        /// Guards the first-call Init and the LastLo and LoInc update in NewCuid.
        /// </summary>
        static readonly object LoLock = new object();

        /// <summary>
        /// Set only after Init succeeds inside NewCuid; LogEnd and SaveLastLo do nothing until
        /// then, so a process that never issued an id writes no file.
        /// </summary>
        static bool inited = false;

        /// <summary>
        /// 时间戳基数
        /// </summary>
        static long TimestampBase;

        /// <summary>
        /// 毫微秒基数
        /// </summary>
        static long TickBase;

        /// <summary>
        /// 上一次分配Cuid使用的Lo
        /// </summary>
        static ulong LastLo = 0; 

        /// <summary>
        /// 相同Lo的自增量,自增量加在Lo上
        /// </summary>
        static ulong LoInc = 1;

        /// <summary>
        /// 是否为 MySql
        /// </summary>
        static bool forMySql = true;

        /// <summary>
        /// Registers the three shutdown handlers and takes the two clock readings that GetLo later
        /// combines. TickBase is the wall-clock offset from MinDateTime in 100 ns ticks, and
        /// TimestampBase is the stopwatch value at the same moment. A system date before
        /// MinDateTime makes TickBase negative, which CheckError rejects on first use.
        /// </summary>
        static Cuid() {
            AppDomain.CurrentDomain.DomainUnload += DoDomainUnload;
            AppDomain.CurrentDomain.UnhandledException += DoDomainUnhandledException;
            AppDomain.CurrentDomain.ProcessExit += DoProcessExit;

            DateTime start = DateTime.UtcNow;
            TickBase = start.Ticks - MinDateTime.Ticks;
            TimestampBase = Stopwatch.GetTimestamp();
        }

        private static void DoProcessExit(object sender, EventArgs e) {
            SaveLastLo("Cuid.DoProcessExit");
        }

        private static void DoDomainUnhandledException(object sender, EventArgs e) {
            SaveLastLo("Cuid.DoDomainUnhandledException");
        }

        private static void DoDomainUnload(object sender, EventArgs e) {
            SaveLastLo("Cuid.DoDomainUnload");
        }

        /// <summary>
        /// Logs which handler fired, then hands over to LogEnd.
        /// </summary>
        private static void SaveLastLo(string typeName) {
            Log.Info(typeName);
            LogEnd();
        }

        /// <summary>
        /// Catches and only logs exceptions, since it is reached from the exit, unload and
        /// unhandled-exception handlers.
        /// </summary>
        internal static void LogEnd() {
            try {
                if (!inited)
                    return;
                SaveLastLo();
                Log.Info("CUID停止：保存时间=" + LoToLocalDateTime(LastLo) + " LastLo=" + LastLo);
            } catch (Exception ex) {
                Log.Error("Cuid.LogEnd", ex);
            }
        }

        /// <summary>
        /// The file holds LastLo, the last clock reading taken as a base, which can be below the
        /// last issued low part because counter steps leave LastLo unchanged.
        /// </summary>
        private static void SaveLastLo() {
            if (!inited) {
                return;
            }
            SaveDataFile("Cuid.LastLo", LastLo.ToString());
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private static void Init() {
            // SiteId is built before CheckLastNo, whose data file name includes it, and before
            // InitHi, which hashes it; CheckError runs first so a bad clock fails before any file
            // is read.
            CheckError();
            // 初始化站点
            InitSiteId();
            CheckLastNo();
            // 初始化高位数
            InitHi();
        }

        /// <summary>
        /// 检查基本设置
        /// </summary>
        private static void CheckError() {
            // GetLo depends on a high-resolution stopwatch, and a negative TickBase would give
            // times before MinDateTime.
            if (!Stopwatch.IsHighResolution) {
                throw new InvalidOperationException("服务器不支持 QueryPerformanceFrequency");
            }
            if (TickBase < 0) {
                throw new InvalidOperationException("服务器系统日期应不小于 " + MinDateTime);
            }
        }

        /// <summary>
        /// 站点编码初始化
        /// </summary>
        private static void InitSiteId() {
            // 获取主机名
            String hostName = Dns.GetHostName();
            // 获取硬盘串行号
            uint volumeSerialID = (uint)GetVolumeSerialNumber();
            // Joins the host name, normalized app path, sorted IPv4 list and volume serial with
            // underscores; the serial is cast to uint, so -1 appears as 4294967295.
            _siteId = string.Format("{0}_{1}_{2}_{3}", 
            hostName, GetAppPath(), GetAddressString(hostName), volumeSerialID);
            Log.Info(string.Format("CUID初始化SiteId：{0},当前时间:{1}", _siteId, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")));
        }

        /// <summary>
        /// 检查上一次lo是否正确
        /// </summary>
        private static void CheckLastNo() {
            // LastLo starts at the current time. If the saved value from the previous run is later
            // than now, the clock has gone backwards and Init fails. A file that does not parse as
            // a number is ignored.
            LastLo = GetLo();
            string lastLoString = ReadDataFile("Cuid.LastLo");
            if (string.IsNullOrEmpty(lastLoString)) {
                return;
            }
            ulong lastLO;
            if (ulong.TryParse(lastLoString, out lastLO) && LastLo < lastLO) {
                // 因程序错误造成时间上不合逻辑
                throw new InvalidOperationException(String.Format("服务器系统日期设置错误，上次Cuid产生时间 {0}，现在时间 {1}", LoToLocalDateTime(lastLO), LoToLocalDateTime(LastLo)));
            }
        }

        private static void InitHi()
        {
            // In the default mode the high part is a CRC of SiteId that GetHash already limits to
            // 0..32767; the 0xFFFF mask keeps it within 16 bits.
            if (HiMode == CuidHiMode.Galbenia)
            {
                uint hash = GetHash(SiteId);               
                _hi = hash & 0xFFFF;
                
                info = String.Format("CUID初始化Hi：HiMode={5},当前时间={0},LastLo={1},SiteId={2},hc={3},hi={4}", 
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                        LastLo,
                        _siteId, hash, _hi, "CuidHiMode.Galbenia");
            }
            else
            {
                
                // Custom mode without a registered getter fails with a message explaining both
                // ways to supply the high part.
                if (_cuidHiGetter == null)
                {
                    throw new InvalidOperationException(@"<p>Galbenia3开发提示：Cuid.Hi必须手动配置开关;</p>
                        <p>当Cuid.Hi由平台生成时，在多产品并库的情况下Cuid可能有重复。在平台生成Hi的基础上，另外增加产品自定义Hi的功能；</p>
                        <p>1、产品生成Hi:当Cuid.HiMode == CuidHiMode.Custom时，产品在Global中注册接口：Cuid.RegisterHiGetter(ICuidHiGetter);并实现接口ICuidHiGetter，最终由产品返回Hi给平台；适合多部署的产品;</p>
                        <p>2、平台生成Hi:只需要在Global的Application_Start中设置Cuid.HiMode = CuidHiMode.Galbenia(默认） 适合单部署的产品;</p>
                        <p>两种方式产品二选一，初期建议选择方式2</p>");
                }
                _hi = _cuidHiGetter.GetHi(SiteId);                
               
                // A custom value must lie in 1..65535 so that it fits the 16 bits it is shifted
                // into.
                if (_hi > 0xFFFF)
                {
                    throw new InvalidOperationException(String.Format("提示:Cuid.Hi初始化异常，ICuidHiGetter.GetHi返回的hi={0}超出最大值65535", _hi));
                }
                if (_hi < 0x0001)
                {
                    throw new InvalidOperationException(String.Format("提示:Cuid.Hi初始化异常，ICuidHiGetter.GetHi返回的hi={0}低于最小值1", _hi));
                }

                info = String.Format("CUID初始化Hi：HiMode={4} 当前时间={0} LastLo={1} SiteId={2} hi={3}",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                        LastLo,
                        _siteId, _hi, "CuidHiMode.Custom");

            }
            Log.Info(info);
        }


        /// <summary>
        /// 生成Hi:计算字符串的CRC32散列，取前2位计算
        /// </summary>
        private static uint GetHash(String str)
        {
            // Takes the CRC32 of the UTF-8 bytes, keeps the upper 16 bits and clears their top
            // bit, so the result is in 0..32767.
            byte[] s2 = Encoding.UTF8.GetBytes(str);
            CRCTool tool = new CRCTool();
            tool.Init(CRCTool.CRCCode.CRC32);
            return ((uint)(tool.crctablefast(s2) >> 16)) & 0x7FFF;

        }

        /// <summary>
        /// Also switches HiMode to Custom; it only matters if called before the first NewCuid,
        /// because the high part is set during Init.
        /// </summary>
        public static void RegisterHiGetter(ICuidHiGetter cuidHiGetter)
        {
            if (cuidHiGetter == null)
                throw new ArgumentNullException("ICuidHiGetter");
            HiMode = CuidHiMode.Custom;
            _cuidHiGetter = cuidHiGetter;
        }
        private static ulong _hi;
        private static string _siteId;
        private static string _appPath;

        /// <summary>
        /// The getter runs InitHi when no value is set yet. The setter replaces the high part for
        /// later ids and logs the change, but a value set before the first NewCuid is overwritten,
        /// because Init always calls InitHi.
        /// </summary>
        public static ulong Hi
        {
            get
            {
                if (_hi == 0)
                {
                    InitHi();
                }
                return _hi;
            }
            set
            {
                _hi = value;
                info = String.Format("HI重新赋值：当前时间={0} LastLo={1} 产品自定义Hi 新Hi={2}",
                      LoToLocalDateTime(LastLo),
                       LastLo, _hi);
                Log.Info(info);

            }
        }
        /// <summary>
        /// 获取站点标识，用于生成高32位的算法
        /// </summary>
        public static string SiteId
        {
            // Builds SiteId on first read; later reads return the cached string.
            get
            {
                // 初始化SiteId
                if (string.IsNullOrEmpty(_siteId))
                    InitSiteId();
                return _siteId;
            }
        }

        /// <summary>
        /// 产生新的Cuid
        /// </summary>
        public static ulong NewCuid()
        {
            ulong lo;
            // Example of the step below: with LastLo 1000 and LoInc 1, a reading of 1000 yields
            // 1001 and LoInc 2. A next reading of 1001 is below 1002, so it yields 1002 and LoInc
            // 3. A reading of 1005 then becomes LastLo, yields 1005 and resets LoInc to 1.
            lock (Cuid.LoLock)
            {
                // A failed Init throws and leaves inited false, so the next call tries it again.
                if (!inited)
                {
                    Init();
                    inited = true;
                }
                // 获取当前Lo
                lo = GetLo();
                // 时间相同或时间倒退则加自增量
                if (lo == LastLo || lo < LastLo + LoInc)
                {
                    lo = LastLo + LoInc;
                    LoInc++;
                }
                else
                {
                    LastLo = lo;
                    LoInc = 1;
                }
            }
            // The layout is chosen after the lock is released, from forMySql at the time of the
            // call; here hi is shifted up 48 bits and lo is added below it.
            if (forMySql)
            {
                return (_hi << 48) + lo;
            }
            else
            {
                // The other layout puts hi from bit 32 upward, moves the masked part of lo up 16
                // bits, keeps the low 32 bits of lo at the bottom, and adds the three parts.
                ulong last32 = (_hi << 32);
                ulong first16 = (lo & 281470681743360) << 16;
                lo &= 0x00000000FFFFFFFF;
                return first16 + last32 + lo;

            }

        }
        /// <summary>
        /// 通过Cuid值,获取Hi值和Lo值DataTime
        /// </summary>
        public static IHashObject GetCuidInfo(ulong cuid)
        {
            // Only the forMySql layout is decoded: hi is the top 16 bits and the remaining 48 bits
            // are turned back into local time. For the other layout hi is reported as 0 and the
            // time as the current time.
            ulong hi;
            DateTime lo;
            if (forMySql)
            {
                hi = cuid >> 48;
                ulong left48 = hi << 48;
                ulong bit256 = cuid - left48;
                lo = LoToLocalDateTime(bit256);
            }
            else
            {
                hi = 0;
                lo = DateTime.Now;
            }
            //8E CB 1D 66 6C 9E 70 84   cuid 36 02 44 66 617413222334152410
            //8E CB 1D 66 6C 9E 70 00   first48
            //      00 00 00 00 00 44   hi
            //            6C 9E 70 84   bit256  
            HashObject obj = new HashObject();
            ((IDictionary<string, object>)obj)["hi"] = hi;
            ((IDictionary<string, object>)obj)["datetime"] = lo.ToString("yyyy-MM-dd HH:mm:ss.fff");
            return obj;
        }



        /// <summary>
        /// 获取当前时间的周期数(以10微秒为单位)
        /// </summary>
        private static ulong GetLo() {
            // Elapsed stopwatch ticks are scaled by TickFrequency to 100 ns ticks, added to
            // TickBase and divided by 100. Example: TickBase 10,000,000 and 0.5 s elapsed give
            // (10,000,000 + 5,000,000) / 100 = 150,000 units.
            double r = Stopwatch.GetTimestamp() - TimestampBase;
            r *= TickFrequency;
            return (ulong)((TickBase + (long)r) / 100);
        }

        /// <summary>
        /// 周期数转换为UTC日期
        /// 请通过 TimeZoneInfo.Local 获取 当地时间
        /// </summary>
        private static DateTime LoToDateTime(ulong lo) {
            // Inverse of GetLo: 150,000 units times 100 is 15,000,000 ticks, which is 1.5 s after
            // MinDateTime.
            return MinDateTime.AddTicks((long)lo * 100);
        }

        private static DateTime LoToLocalDateTime(ulong lo) {
            return LoToDateTime(lo).ToLocalTime();
        }

        /// <summary>
        /// 获取网站路径
        /// </summary>
        private static string GetAppPath() {
            // Example with backslash separators: C:\Sites\App\ becomes c.sites.app after trimming,
            // dropping the colon, turning separators into dots and lower-casing; the result is
            // cached in _appPath.
            if (!string.IsNullOrEmpty(_appPath)) {
                return _appPath;
            }
            _appPath = SystemInfo.AppBasePath.Trim(Path.DirectorySeparatorChar);
            _appPath = _appPath.Replace(":", "").Replace(Path.DirectorySeparatorChar, '.');
            _appPath = _appPath.ToLower();
            return _appPath;
        }

        public static int GetVolumeSerialNumber() {
            // A serial already stored in the data directory, in a file named after the app path
            // hash, is used before any system lookup.
            String rootpath = Path.Combine(DataPath, String.Format("Cuid.SiteID_{0}.dat", GetHash(GetAppPath())));
            int serialNumber;
            if (File.Exists(rootpath) && int.TryParse(File.ReadAllText(rootpath), out serialNumber))
            {
                return serialNumber;
            }
            // Azure 上会报错
            // PlatformNotSupportedException: System.PlatformNotSupportedException: HKEY_LOCAL_MACHINE\Software\Microsoft\Fusion@
            // 使用 ManagementClass 类调用系统接口获取 所在硬盘信息
            StringBuilder VolName = new StringBuilder(50);
            StringBuilder sysName = new StringBuilder(50);
            // 用于存放序列号的参数
            int serNum;
            int fileLength;
            int flag;
            try {
                // The volume serial of drive C: is tried first, then the hash code of the first
                // baseboard serial that WMI reports; an exception from either falls through to the
                // random value.
                bool isSuccess = GetVolumeInformation("C:\\", VolName, 50,out serNum, out fileLength, out flag, sysName, 50);

                if (isSuccess) {
                    return serNum;
                }

                // 未知的文件分区
                // 为 Azure 云准备的解决方案
                ManagementClass sss = new ManagementClass("WIN32_BaseBoard");
                foreach (ManagementObject o in sss.GetInstances()) {
                    return o["SerialNumber"].GetHashCode();
                }
            } catch (Exception) {
                // Off Windows neither call is available: the random value below is used.
            }

            if (!Directory.Exists(DataPath)) {
                Directory.CreateDirectory(DataPath);
            }
            // Random.Next excludes its upper bound, so the value is in 1..65534; only this
            // fallback is written to the file, and later runs read it back.
            serialNumber = new Random().Next(1, ushort.MaxValue);
            File.WriteAllText(rootpath, serialNumber.ToString());
            
            return serialNumber;
        }

        /// <summary>
        /// 获取IP地址 
        /// </summary>
        internal static string GetAddressString(string hostName) {
            // 获取与主机关联的IP地址
            IPAddress[] addresses;
            try {
                addresses = Dns.GetHostEntry(hostName).AddressList;
            } catch(Exception ex) {
                // A DNS failure is rethrown with the host name attached, which stops SiteId from
                // being built.
                throw new InvalidOperationException("Dns.GetHostEntry(hostName)出现错误，主机名称hostName为：" + hostName, ex);
            }
            // 防止webdriver中执行多次使用的值不一样
            Array.Sort(addresses, delegate (IPAddress adr1, IPAddress adr2) { return adr1.ToString().CompareTo(adr2.ToString()); });
            // Only IPv4 addresses are kept, joined with underscores; a host with none gives an
            // empty string.
            StringBuilder sb = new StringBuilder();
            foreach (IPAddress item in addresses) {
                if (item.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) {
                    if (sb.Length > 0) {
                        sb.Append("_");
                    }
                    sb.Append(item.ToString());
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 保存数据文件
        /// 超过长度自动替换成SiteID的hash值
        /// </summary>
        public static void SaveDataFile(string prefix, string content) {
            // Creates the directory when needed and overwrites any existing file.
            string fileName = GetDataFileName(prefix);
            string dirName = Path.GetDirectoryName(fileName);
            if (!Directory.Exists(dirName)) {
                Directory.CreateDirectory(dirName);
            }
            File.WriteAllText(fileName, content);
        }

        /// <summary>
        /// 读取数据文件
        /// 超过长度自动替换成SiteID的hash值
        /// </summary>
        public static string ReadDataFile(string prefix) {
            // A missing file reads as an empty string, which CheckLastNo treats as no previous
            // run.
            string fileName = GetDataFileName(prefix);
            if (!File.Exists(fileName)) {
                return "";
            }
            return File.ReadAllText(fileName);
        }

        /// <summary>
        /// 生成数据文件路径
        /// DataPath 和 数据文件名合计不能超出 230 字节
        /// 参考
        /// http://msdn.microsoft.com/en-us/library/aa365200.aspx
        /// http://msdn.microsoft.com/en-us/library/aa365247.aspx#maxpath
        /// </summary>
        /// <param name="prefix">appPath文件名的前缀</param>
        /// <exception cref="InvalidOperationException">Cuid.DataPath + Prefix超出220字节长度,剩下的SiteId长度不足10个字节空间，请检查配置是否合理</exception>
        private static string GetDataFileName(string prefix)
        {
            // Characters not allowed in Windows file names are removed from the prefix before its
            // length is counted.
            prefix = Regex.Replace(prefix, @"[\\/:*?<>""|]", "");
            int maxLength = 230 - StringUtils.GetByteLength(DataPath) - StringUtils.GetByteLength(prefix);
            string siteId = SiteId;
            // Example: a DataPath of 150 bytes and the prefix Cuid.LastLo of 11 bytes give
            // maxLength 69. A 100-byte SiteId with a 5-digit hash is then cut to L = 63 bytes and
            // followed by _h and the hash. If L falls below 2, the method throws.
            if (StringUtils.GetByteLength(siteId) > maxLength)
            {
                uint siteIdHash = GetHash(siteId);
                int k = StringUtils.GetByteLength(siteIdHash.ToString()); // siteIdHash位数
                int L = maxLength - k - 1; // 剩下的SiteId长度
                if (L < 2)
                {
                    throw new InvalidOperationException("Cuid.DataPath + Prefix超出220字节长度,剩下的SiteId长度不足10个字节空间，请检查配置是否合理.");
                }
                string temp = StringUtils.SubstringByByte(siteId, L);
                siteId = string.Format("{0}_h{1}", temp, siteIdHash);
            }
            return Path.Combine(DataPath, string.Format("{0}_{1}.dat", prefix, siteId));
        }

        public static string Info
        {
            get
            {
                return info;
            }
        }

        #region Cuid高位生成支持产品自定义方式

        /// <summary>
        /// 数据目录，未配置时使用应用目录下的 data 目录
        /// </summary>
        public static string DataPath
        {
            get
            {
                // A configured path is created when it is missing. The default data folder under
                // the application base directory is not created here; SaveDataFile and
                // GetVolumeSerialNumber create it before writing.
                string path = _configDataPath;

                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"data");
                }
                else
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }
                return path;
            }

        }

        /// <summary>
        /// 获取Cuid高位生成的模式
        /// </summary>
        public static CuidHiMode HiMode
        {
            // Read by InitHi, so only a change made before the high part is initialised affects
            // the ids.
            get { return _hiMode; }
            set { _hiMode = value; }
        }

        /// <summary>
        /// 产品自定义Hi生成机制GetterHi
        /// </summary>
        private static ICuidHiGetter _cuidHiGetter=null;

        #endregion


        /// <summary>
        /// 配置文件里面自定义产品专属data数据目录 Cuid.DataPath=e:\\data\\backup\site.example
        /// </summary>
        private static readonly string _configDataPath = AppSettings.GetString("Cuid.DataPath");

        //是否为MySql，MySql的主键有符号，SqlServer的主键无符号
        public static bool ForSqlServer
        {
            // Inverts forMySql, which defaults to true. It picks the bit layout in NewCuid and
            // decides whether GetCuidInfo can decode an id, so it should be set before ids are
            // issued.
            get { return !forMySql; }
            set { forMySql = !value; }
        }

        /// <summary>
        /// Platform-generated high part is the default until RegisterHiGetter or the HiMode setter
        /// changes it.
        /// </summary>
        private static CuidHiMode _hiMode = CuidHiMode.Galbenia;

        
        /// <summary>
        /// 获取卷串口号
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool GetVolumeInformation(string drive, StringBuilder volumeName, int volumeNameBufLen, 
            out int volSerialNumber, out int maxFileNameLen, out int fileSystemFlags, 
            StringBuilder fileSystemName, int fileSystemNameBufLen);

        internal static bool TimeToFirst = false;
    }
}
