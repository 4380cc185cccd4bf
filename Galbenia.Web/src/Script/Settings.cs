/*
 * Holds process-wide defaults for the web script layer in static members of a class that is never
 * instantiated. Most settable values sit in a private static field, and their setters also store
 * the value in the ClientSettings hash under a key equal to the property name, so that table
 * gathers every client-facing value assigned so far. A few setters skip that step, and
 * auto-properties never write it. The static constructor runs once before first use, reading
 * SysConfig entries and assigning through several setters so those values reach ClientSettings
 * too. Most service-typed properties resolve an implementation from App on each read, and a small
 * registry tracks client cache providers with per-key version counters.
 */
using Galbenia;
using Galbenia.IO;
using Galbenia.Util;
using Galbenia.Web.ApplicationConfig;
using Galbenia.Web.Common;
using Galbenia.Web.Printer;
using Galbenia.Web.Script.Debuger;
using Galbenia.Web.Script.Json;
using Galbenia.Web.Script.UI;
using Galbenia.Web.Sessions;
using System;
using System.Collections.Generic;
using System.Text;

namespace Galbenia.Web.Script {
    /// <summary>
    /// Script全局配置，管理IScript对象运行时所使用的通用的配置信息
    /// 程序里的任何基础对象，您都可以从Settings里取到默认值，
    /// 只要Setting里的参数不设置为null，就说明这个参数对应的对象的默认值是合理而有效的，通过设置Setting
    /// 来获得比较好的编程体验。
    /// </summary>
    public sealed class Settings {
        /// <summary>
        /// The private constructor and the all-static members mean no instance is ever created.
        /// Every setting is read and written through the type itself and shared by every caller in
        /// the application.
        /// </summary>
        private Settings() { }

        #region internal

        /// <summary>
        /// Read once when the type is initialized. Changing Galbenia.AddP3PHeader in the
        /// application settings afterwards does not alter this field for the life of the loaded
        /// type.
        /// </summary>
        internal static readonly bool AddP3PHeader = Galbenia.Configuration.AppSettings.GetBool("Galbenia.AddP3PHeader");
        /// <summary>
        /// Guards the lazy creation of the two client-cache dictionaries and every registration in
        /// RegisterClientCacheProvider. InvalidateClientCache locks on the versions dictionary
        /// instead, so the two methods never hold the same lock.
        /// </summary>
        private static object registerLock = new object();
        /// <summary>
        /// Backing value for DefaultSelectorValue. It is null until that setter runs, and the
        /// static constructor never assigns it.
        /// </summary>
        private static object defaultSelectorValue = null;
        /// <summary>
        /// Only the getter reads this enum field directly. The string form used by internal readers
        /// is kept separately in gridColumnDefaultHeaderAlignCache.
        /// </summary>
        private static HAlign gridColumnDefaultHeaderAlign = HAlign.Left;
        /// <summary>
        /// 网格默认的表头水平对齐方式
        /// </summary>
        public static HAlign GridColumnDefaultHeaderAlign {
            get {
                return gridColumnDefaultHeaderAlign;
            }
            set {
                gridColumnDefaultHeaderAlign = value;
                // Converting at assignment time gives readers of GridColumnDefaultHeaderAlignCache
                // a ready string, without a call to HAlignToString on each read. The cache is
                // filled only here, so until this setter runs once the cache is null even though
                // the enum field already holds Left.
                gridColumnDefaultHeaderAlignCache = HtmlTextWriter.HAlignToString(value);
            }
        }

        private static string gridColumnDefaultHeaderAlignCache = null;

        /// <summary>
        /// Read-only to the rest of the assembly. The GridColumnDefaultHeaderAlign setter is the
        /// only write path.
        /// </summary>
        internal static string GridColumnDefaultHeaderAlignCache {
            get { return gridColumnDefaultHeaderAlignCache; }
        }


        /// <summary>
        /// Fallback for the WebExportMode getter, which prefers the Galbenia.WebExportMode
        /// application setting whenever that setting names a known mode.
        /// </summary>
        private static WebExportMode webExportMode = WebExportMode.NPOI;

        /// <summary>
        /// Created lazily on the first RegisterClientCacheProvider call, together with
        /// clientCacheVersions, so both stay null until some provider has been registered.
        /// </summary>
        private static IDictionary<string, IClientCacheProvider> clientCacheProviders = null;

        /// <summary>
        /// Maps a registered cache key to its invalidation count. A key has no entry until
        /// InvalidateClientCache is first called for it, because registration does not add one.
        /// </summary>
        private static IDictionary<string, int> clientCacheVersions = null;


        /// <summary>
        /// C# runs all static field initializers before the static constructor body, whatever their
        /// position in the file, so this table already exists when the constructor assigns through
        /// setters that write to it. It holds every value pushed by WriteClientSettings and by the
        /// mirroring setters, keyed by property name.
        /// </summary>
        internal static readonly IHashObject ClientSettings = new HashObject();
        /// <summary>
        /// Runs once, before the first access to any static member. It seeds defaults from
        /// SysConfig and assigns several properties through their setters rather than their fields,
        /// which is what puts those initial values into ClientSettings. Fields left to their
        /// initializers are not recorded there until someone sets them.
        /// </summary>
        static Settings() {
            // A missing, zero or negative SysConfig.DefaultWebRequestTimeout leaves the property
            // untouched, so the field keeps 0 and no DefaultWebRequestTimeout key is written. A
            // configured 30000, by contrast, goes through the setter and lands in both the field
            // and ClientSettings.
            int timeout = GalbeniaConfig.GetConfig<int>("SysConfig.DefaultWebRequestTimeout", 0);
            if(timeout > 0) { DefaultWebRequestTimeout = timeout; }
            // These two go through their setters, so after initialization ClientSettings always
            // carries EnableSaveMDIPageLocation and GridUseColumnsDisplayOrder, each false when
            // its entry is absent.
            EnableSaveMDIPageLocation = GalbeniaConfig.GetConfig<bool>("SysConfig.EnableSaveMDIPageLocation", false);
            GridUseColumnsDisplayOrder = GalbeniaConfig.GetConfig<bool>("SysConfig.GridUseColumnsDisplayOrder", false);
            // DateYearMinValue has no property in this class. This is the only place the key is
            // written, so it holds the value read at type initialization.
            ClientSettings["DateYearMinValue"] = Galbenia.Common.DateUtils.DateYearMinValue;
            // With no SysConfig.CultureInfoOffset entry the property is set to an empty string,
            // replacing the null from its field initializer, and that value is also recorded in
            // ClientSettings.
            DateTimeOffset = GalbeniaConfig.GetConfig("SysConfig.CultureInfoOffset", "");
            // DefaultSqlFieldUseKeyChar is an auto-property, so this assignment sets only its
            // value and writes nothing to ClientSettings.
            DefaultSqlFieldUseKeyChar = SqlFieldUseKeyChar.None;
            // Assigning false through the setter matches the field's own initializer, but it still
            // records the GridMultiSelectColumnDefaultShowHeaderCheckBox key in ClientSettings.
            GridMultiSelectColumnDefaultShowHeaderCheckBox = false;
            // This runs as part of type initialization, so it happens once and is triggered by
            // whichever Settings member is touched first.
            CorrelativeActionConfig.Register();
            // HtmlEditorEnableUploadImage, DropDownStyle and OnlineUserManager are
            // auto-properties. The values set here are their effective defaults and are not
            // written to ClientSettings.
            HtmlEditorEnableUploadImage = true;
            DropDownStyle = DropDownStyle.DropDown;
            OnlineUserManager = false;

		}

        /// <summary>
        /// 写入客户端参数
        /// </summary>
        internal static void WriteClientSettings(string key, object value) {
            // Writes straight into the shared table with no backing field. It overwrites any
            // earlier value under the same key, including keys that a property setter also writes.
            ClientSettings[key] = value;
        }

        /// <summary>
        /// Starts as an empty string rather than null. LoginPageURL records it in ClientSettings
        /// only once its setter runs.
        /// </summary>
        private static string loginPageUrl = "";
        /// <summary>
        /// 是否使用Jquery，引用jquery相关脚本
        /// </summary>
        public static bool UseJquery {
            get {
                return useJquery;
            }
            // The backing field useJquery is declared further down the class. Only code in this
            // assembly can change it, and this setter does not write to ClientSettings.
            internal set {
                useJquery = value;
            }
        }

        /// <summary>
        /// 登录页url地址，如果是mis.aspx登录页不需要设置，
        /// 如果Carpa.Web.ApptSetting.xml里设置为使用登录页时
        /// 程序处理重新登录的时候将使用该地址进行跳转
        /// </summary>
        public static string LoginPageURL {
            get {
                return loginPageUrl;
            }
            set {
                loginPageUrl = value;
                ClientSettings["LoginPageURL"] = loginPageUrl;
            }
        }
        private static bool gridDefaultScrollUsePageSize = false;

        /// <summary>
        /// 网格默认是否在翻页的时候是否调整滚动条，设置为true时在翻页还会调整滚动条，
        /// 设置为false时在翻页的时候滚动添会回到上次访问的位置
        /// 该设置可以设置用来兼容3.11版本的程序或者设置某些程序习惯，
        /// 具体设置为哪种方式要根据程序实施方的请求来设置
        /// </summary>
        public static bool GridDefaultScrollUsePageSize {
            get {
                return gridDefaultScrollUsePageSize;
            }
            set {
                // Same pattern as most setters below: update the field, then store the value in
                // ClientSettings under the property name. Both stay equal as long as callers go
                // through the setter and nothing calls WriteClientSettings with the same key.
                gridDefaultScrollUsePageSize = value;
                ClientSettings["GridDefaultScrollUsePageSize"] = value;
            }
        }

        private static int defaultTipsTimer = 0;

        /// <summary>
        /// 客户端提示消息的默认显示时长
        /// </summary>
        public static int DefaultTipsTimer {
            get {
                return defaultTipsTimer;
            }
            // Any integer, including 0 or a negative, is stored and recorded as given; nothing
            // here checks the range.
            set {
                defaultTipsTimer = value;
                ClientSettings["DefaultTipsTimer"] = value;
            }
        }

        /// <summary>
        /// 网格默认是否自动排序
        /// </summary>
        public static bool GridDefaultAllowSort {
            // Auto-property with no backing field in this class. It starts as false and is never
            // written to ClientSettings.
            get;
            set;
        }

        private static bool disableRemoveSessionCache = false;

        /// <summary>
        /// 网页关闭后不清理、不重新加载已缓存的Session对象，因此对Session的读取和写入操作不会有效，此时ClientSessionStore应设为ClientSessionStore.Local
        /// </summary>
        public static bool DisableRemoveSessionCache {
            get {
                return disableRemoveSessionCache;
            }
            set {
                disableRemoveSessionCache = value;
                ClientSettings["DisableRemoveSessionCache"] = disableRemoveSessionCache;
            }
        }
        private static bool defaultAllowBrowserPassword = true;

        /// <summary>
        /// 是否在通过WebAPI、html、jpg、pdf方式获取报表的时候提供身份验证
        /// </summary>
        public static bool DefaultAllowBrowserPassword {
            get {
                return defaultAllowBrowserPassword;
            }
            set {
                defaultAllowBrowserPassword = value;
                ClientSettings["DefaultAllowBrowserPassword"] = value;
            }
        }


        private static bool defaultEnableStep = false;

        /// <summary>
        /// 滚动条是否分阶段滚动，分阶段滚动会在滚动到网格底部或者顶部有一段较长的暂停，
        /// 设置为True旧针对与某些悬浮时才显示滚动条的浏览器增强滚动影响
        /// </summary>
        public static bool DefaultEnableStep {
            get {
                return defaultEnableStep;
            }
            set {
                defaultEnableStep = value;
                ClientSettings["DefaultEnableStep"] = value;
            }
        }
        /// <summary>
        /// Stays 0 unless the static constructor found a positive configured timeout. Field
        /// initializers run before the constructor body, so this 0 never overwrites that configured
        /// value.
        /// </summary>
        private static int defaultWebRequestTimeout = 0;

        /// <summary>
        /// 客户端AJAX的HTTP请求的默认超时时长，给0或者负数说明客户端不设置请求超时设置
        /// 对于某些比较慢的操作项目实施中用来修改参数来缓解前端操作超时的情况
        /// </summary>
        public static int DefaultWebRequestTimeout {
            get {
                return defaultWebRequestTimeout;
            }
            // Any value, including 0 or a negative, is stored and recorded in ClientSettings as
            // given. Only the static constructor filters out non-positive configuration.
            set {
                defaultWebRequestTimeout = value;
                ClientSettings["DefaultWebRequestTimeout"] = value;
            }
        }


        /// <summary>
        /// Null until set. ClientSettings gains the ClientWidthContextName key only when the setter
        /// runs, and the same holds for the height name below.
        /// </summary>
        private static string clientWidthContextName = null;

        /// <summary>
        /// 程序会记录客户端浏览器的宽度，通过会话变量可以读取，此参数为会话变量中的属性名称。
        /// 可提供web端通过后台程序来判定浏览器端的大体分辨率来输出不同的布局。
        /// </summary>
        public static string ClientWidthContextName {
            get {
                return clientWidthContextName;
            }
            set {
                clientWidthContextName = value;
                ClientSettings["ClientWidthContextName"] = value;
            }
        }

        private static string clientHeightContextName = null;

        /// <summary>
        /// 程序会记录客户端浏览器的高度，通过会话变量可以读取，此参数为会话变量中的属性名称。
        /// 可提供web端通过后台程序来判定浏览器端的大体分辨率来输出不同的布局。
        /// </summary>
        public static string ClientHeightContextName {
            get {
                return clientHeightContextName;
            }
            set {
                clientHeightContextName = value;
                ClientSettings["ClientHeightContextName"] = value;
            }
        }

        #region GridPager 网格分页栏
        private static bool gridDefaultShowEditor = true;

        /// <summary>
        /// 网格在没有设置Text时是否允许用户通过双击单元格来输入任意值
        /// </summary>
        public static bool GridDefaultShowEditor {
            get {
                return gridDefaultShowEditor;
            }
            // Unlike its neighbours, this setter does not touch ClientSettings, so the value is
            // seen only by server-side readers of the property.
            set {
                gridDefaultShowEditor = value;
            }
        }

        private static bool gridPagerDefaultShowRefreshButton = false;

        /// <summary>
        /// 网格默认是否显示刷新按钮
        /// </summary>
        public static bool GridPagerDefaultShowRefreshButton {
            get {
                return gridPagerDefaultShowRefreshButton;
            }
            set {
                gridPagerDefaultShowRefreshButton = value;
                ClientSettings["GridPagerDefaultShowRefreshButton"] = value;
            }
        }

        private static bool gridDefaultShowQueryTips = false;
        /// <summary>
        /// 网格是否显示查询信息提示，
        /// 打开该选项网格会在显示在某些情况下出现 共计 -1 条记录 类似这样的问题。
        /// </summary>
        public static bool GridDefaultShowQueryTips {
            get {
                return gridDefaultShowQueryTips;
            }
            set {
                gridDefaultShowQueryTips = value;
                ClientSettings["GridDefaultShowQueryTips"] = value;
            }
        }

        private static bool gridPagerDefaultShowGotoButton = false;
        /// <summary>
        /// 网格分页条是否默认要显示转到某页的按钮
        /// </summary>
        public static bool GridPagerDefaultShowGotoButton {
            get {
                return gridPagerDefaultShowGotoButton;
            }
            set {
                gridPagerDefaultShowGotoButton = value;
                ClientSettings["GridPagerDefaultShowGotoButton"] = value;
            }
        }

        private static int gridPagerDefaultMaxPageSize = 100;
        /// <summary>
        /// 网格分页条一页最大允许容纳的网格行数，过大会影响正常的性能。
        /// </summary>
        public static int GridPagerDefaultMaxPageSize {
            get {
                return gridPagerDefaultMaxPageSize;
            }
            // Stored as given: the setter checks no lower bound, so 0 or a negative value reaches
            // both the field and ClientSettings unchanged.
            set {
                gridPagerDefaultMaxPageSize = value;
                ClientSettings["GridPagerDefaultMaxPageSize"] = value;
            }
        }

        private static bool gridDefaultAllowCopy = false;
        /// <summary>
        /// 网格全局允许复制网格数据
        /// </summary>
        public static bool GridDefaultAllowCopy {
            get {
                return gridDefaultAllowCopy;
            }
            set {
                gridDefaultAllowCopy = value;
                ClientSettings["GridDefaultAllowCopy"] = value;
            }
        }

        private static bool gridDefaultAllowFilter = false;
        /// <summary>
        /// 网格是否允许配置数据过滤器
        /// </summary>
        public static bool GridDefaultAllowFilter {
            get {
                return gridDefaultAllowFilter;
            }
            set {
                gridDefaultAllowFilter = value;
                ClientSettings["GridDefaultAllowFilter"] = value;
            }
        }

        private static bool gridDefaultAllowPopup = false;
        /// <summary>
        /// 网格默认允许弹出消息菜单
        /// </summary>
        public static bool GridDefaultAllowPopup {
            get {
                return gridDefaultAllowPopup;
            }
            set {
                gridDefaultAllowPopup = value;
                ClientSettings["GridDefaultAllowPopup"] = value;
            }
        }


        private static bool useCustomScrollBar = false;
        /// <summary>
        /// 网格默认使用自定义滚动条
        /// </summary>
        public static bool UseCustomScrollBar {
            get {
                return useCustomScrollBar;
            }
            set {
                useCustomScrollBar = value;
                ClientSettings["UseCustomScrollBar"] = value;
            }
        }

        private static bool gridDefaultAllowConfig = false;

        /// <summary>
        /// 网格是否允许用户修改数据表格列的布局信息
        /// </summary>
        public static bool GridDefaultAllowConfig {
            get {
                return gridDefaultAllowConfig;
            }
            set {
                gridDefaultAllowConfig = value;
                ClientSettings["GridDefaultAllowConfig"] = value;
            }
        }


        private static bool gridDefaultAllowFrozen = false;
        /// <summary>
        /// 网格是否允许用户冻结或解冻数据表网格上的列
        /// </summary>
        public static bool GridDefaultAllowFrozen {
            get {
                return gridDefaultAllowFrozen;
            }
            set {
                gridDefaultAllowFrozen = value;
                ClientSettings["GridDefaultAllowFrozen"] = value;
            }
        }

        private static bool gridDefaultAllowResize = false;
        /// <summary>
        /// 网格是否允许用户自由调整列宽
        /// </summary>
        public static bool GridDefaultAllowResize {
            get {
                return gridDefaultAllowResize;
            }
            set {
                gridDefaultAllowResize = value;
                ClientSettings["GridDefaultAllowResize"] = value;
            }
        }

        /// <summary>
        /// 最大行号列宽度为总行数的宽度+15
        /// </summary>
        public static bool GridDefaultRowNoMaxWidth { get; set; }

        private static bool gridDefaultShowRowIndicator = false;
        /// <summary>
        /// 网格是否默认显示行标志
        /// </summary>
        public static bool GridDefaultShowRowIndicator {
            get {
                return gridDefaultShowRowIndicator;
            }
            set {
                gridDefaultShowRowIndicator = value;
                ClientSettings["GridDefaultShowRowIndicator"] = value;
            }
        }

        private static bool gridMultiSelectColumnDefaultShowHeaderCheckBox = false;

        /// <summary>
        /// 网格显示多选框列是否默认显示表头勾选框
        /// </summary>
        public static bool GridMultiSelectColumnDefaultShowHeaderCheckBox {
            get {
                return gridMultiSelectColumnDefaultShowHeaderCheckBox;
            }
            set {
                gridMultiSelectColumnDefaultShowHeaderCheckBox = value;
                ClientSettings["GridMultiSelectColumnDefaultShowHeaderCheckBox"] = value;
            }
        }
        /// <summary>
        /// Like the other field-backed settings the static constructor does not assign, this
        /// initial 21 exists only on the server until the setter is called. ClientSettings has no
        /// GridDefaultRowHeight key before then.
        /// </summary>
        private static int gridDefaultRowHeight = 21;
        /// <summary>
        /// 网格的默认行高度
        /// </summary>
        public static int GridDefaultRowHeight {
            get {
                return gridDefaultRowHeight;
            }
            set {
                gridDefaultRowHeight = value;
                ClientSettings["GridDefaultRowHeight"] = value;
            }
        }

        /// <summary>
        /// 自定义帮助网页的Html代码
        /// </summary>
        public static string CustomHelpHTML {
            // No backing field: the value lives only in ClientSettings and is read back with
            // GetValue<string>. A value placed under CustomHelpHTML through WriteClientSettings is
            // therefore what this getter returns.
            get {
                return ClientSettings.GetValue<string>("CustomHelpHTML");
            }
            set {
                ClientSettings["CustomHelpHTML"] = value;
            }
        }

        /// <summary>
        /// 自定义帮助QQ号码
        /// </summary>
        public static string CustomHelpQQ {
            // Same storage as CustomHelpHTML, under the CustomHelpQQ key, with no separate field.
            get {
                return ClientSettings.GetValue<string>("CustomHelpQQ");
            }
            set {
                ClientSettings["CustomHelpQQ"] = value;
            }
        }


        private static bool buttonAutoWidth = false;
        /// <summary>
        /// Button是否默认根据文字宽度自动调整宽度
        /// </summary>
        public static bool ButtonAutoWidth {
            get {
                return buttonAutoWidth;
            }
            set {
                buttonAutoWidth = value;
                ClientSettings["ButtonAutoWidth"] = value;
            }
        }

        #endregion

        #region number edit
        private static bool numberEditDefaultShowCalculator = false;
        /// <summary>
        /// 数字编辑框是否默认显示计算器
        /// </summary>
        public static bool NumberEditDefaultShowCalculator {
            get {
                return numberEditDefaultShowCalculator;
            }
            set {
                numberEditDefaultShowCalculator = value;
                ClientSettings["NumberEditDefaultShowCalculator"] = value;
            }
        }
        private static bool numberEditDefaultCalculate = false;
        /// <summary>
        /// 编辑器数字计算器是否默认支持数学表达式计算
        /// </summary>
        public static bool NumberEditDefaultCalculate {
            get {
                return numberEditDefaultCalculate;
            }
            set {
                numberEditDefaultCalculate = value;
                ClientSettings["NumberEditDefaultCalculate"] = value;
            }
        }

        private static string editFilterChars = null;

        /// <summary>
        /// 编辑器只允许输入 匹配该正则表达式 和 遵守unicodeName限制的字符。
        /// 如果过滤之后光标位置发生改变，请使用 Controller.SetInputSelection方法控制光标的位置
        /// 注意：
        /// 如果要使用输密码、输入空格等某些特殊场景，可分别设置编辑器的TextAllowHtml=True进行限制，同时本参数为空
        /// </summary>
        public static string EditFilterChars {
            get {
                return editFilterChars;
            }
            // The pattern string is stored and recorded in ClientSettings as given, without being
            // parsed here; null is recorded as null.
            set {
                editFilterChars = value;
                ClientSettings["EditFilterChars"] = value;
            }
        }
        #endregion

        /// <summary>
        /// 引用对象时，默认的选择器的默认值,
        /// 如果客户端使用Controller.SelectorValue初始化了运行时的默认选择器值
        /// 则运行时的时候默认使用运行时赋值的参数，否则使用本属性的值。
        /// </summary>
        public static object DefaultSelectorValue {
            get {
                return defaultSelectorValue;
            }
            set {
                // ClientSettings is updated before the field here, the reverse of most setters.
                // Both steps are unconditional, so the end state is the same either way.
                ClientSettings["DefaultSelectorValue"] = value;
                defaultSelectorValue = value;
            }
        }


        private static string gotoPageButtonText = null;
        /// <summary>
        /// GridPager的转到按钮的文字，
        /// 通过客户端参数设置：GalbeniaSettings.GotoPageButtonText 优先级高于配置文件，配置文件优先级高于此项
        /// </summary>
        public static string GotoPageButtonText {
            get {
                return gotoPageButtonText;
            }
            set {
                gotoPageButtonText = value;
                ClientSettings["GotoPageButtonText"] = value;
            }
        }

        /// <summary>
        /// This initializer is superseded during type initialization, when the setter runs with the
        /// configured SysConfig.EnableSaveMDIPageLocation value, false if absent.
        /// </summary>
        private static bool enableSaveMDIPageLocation = false;
        /// <summary>
        /// 是否保存打开的MDI页面，True=保存可以保存用户工作状态，在程序重新打开时恢复用户打开的页面
        /// 如果程序里有比较重要的窗口没有设置允许恢复的属性，程序将不能完全完美的恢复保存打开的窗口。
        /// 默认值为false
        /// </summary>
        public static bool EnableSaveMDIPageLocation {
            get {
                return enableSaveMDIPageLocation;
            }
            set {
                enableSaveMDIPageLocation = value;
                ClientSettings["EnableSaveMDIPageLocation"] = value;
            }
        }

        private static bool enableSaveClientLog = true;
        /// <summary>
        /// 程序在出现错误的时候，是否把错误信息保存到临时目录里
        /// 默认值为：true
        /// </summary>
        public static bool EnableSaveClientLog {
            get {
                return enableSaveClientLog;
            }
            set {
                enableSaveClientLog = value;
                ClientSettings["EnableSaveClientLog"] = value;
            }
        }

        private static bool enableGlobalTitle = true;
        /// <summary>
        /// 是否启用全局桌面标题，如果启用，桌面标题将增加一级抬头，比如：当前窗口为：客户资料
        /// 启用前，则显示：客户资料
        /// 启用后，则显示：当前子系统名称 - 客户资料
        /// 默认值为true
        /// </summary>
        public static bool EnableGlobalTitle {
            get {
                return enableGlobalTitle;
            }
            set {
                enableGlobalTitle = value;
                ClientSettings["EnableGlobalTitle"] = value;
            }
        }

        /// <summary>
        /// Overwritten by the static constructor with SysConfig.GridUseColumnsDisplayOrder, which
        /// defaults to false.
        /// </summary>
        private static bool gridUseColumnsDisplayOrder = false;
        /// <summary>
        /// 網格列顯示配置時是否使用顯示順序
        /// </summary>
        public static bool GridUseColumnsDisplayOrder {
            get {
                return gridUseColumnsDisplayOrder;
            }
            set {
                gridUseColumnsDisplayOrder = value;
                ClientSettings["GridUseColumnsDisplayOrder"] = value;
            }
        }

        /// <summary>
        /// Null here, but the static constructor replaces it, so after initialization it holds the
        /// configured text or an empty string.
        /// </summary>
        private static string dateTimeOffset = null;
        /// <summary>
        /// 时间前后间隔调整
        /// </summary>
        public static string DateTimeOffset {
            get {
                return dateTimeOffset;
            }
            set {
                dateTimeOffset = value;
                ClientSettings["DateTimeOffset"] = value;
            }
        }
        private static bool gridDefaultWordWrap = false;
        /// <summary>
        /// 网格内容默认是否换行
        /// </summary>
        public static bool GridDefaultWordWrap {
            get {
                return gridDefaultWordWrap;
            }
            // Like GridDefaultShowLines below, this setter keeps the value server-side only and
            // writes no ClientSettings key.
            set {
                gridDefaultWordWrap = value;
            }
        }



        private static bool gridDefaultShowLines = true;
        /// <summary>
        /// 网格是否默认显示表格线
        /// </summary>
        public static bool GridDefaultShowLines {
            get {
                return gridDefaultShowLines;
            }
            set {
                gridDefaultShowLines = value;
            }
        }

        private static int defaultGridSpace = 0;

        /// <summary>
        /// 网格行之间默认保留的间隔
        /// </summary>
        public static int DefaultGridSpace {
            get {
                return defaultGridSpace;
            }
            set {
                defaultGridSpace = value;
                ClientSettings["DefaultGridSpace"] = value;
            }
        }

        private static int maxMDIPageCount = 20;

        /// <summary>
        /// 最大允许同时打开的MDI页面。
        /// </summary>
        public static int MaxMDIPageCount {
            get {
                return maxMDIPageCount;
            }
            // The client table is written before the field, as in DefaultSelectorValue. Any
            // integer is accepted, with 20 as the starting value.
            set {
                ClientSettings["MaxMDIPageCount"] = value;
                maxMDIPageCount = value;
            }
        }

        private static bool gspxResolveCache = false;
        /// <summary>
        /// gspx文件内容是否进行全局缓存。
        /// </summary>
        public static bool GspxResolveCache {
            get {
                return gspxResolveCache;
            }
            // Same order as MaxMDIPageCount: the ClientSettings entry first, then the field.
            set {
                ClientSettings["GspxResolveCache"] = value;
                gspxResolveCache = value;
            }
        }
        private static bool tabButtonNormalShowCloseButton = false;
        /// <summary>
        /// 标签导航条按钮是否显示关闭按钮
        /// </summary>
        public static bool TabButtonNormalShowCloseButton {
            get {
                return tabButtonNormalShowCloseButton;
            }
            set {
                ClientSettings["TabButtonNormalShowCloseButton"] = value;
                tabButtonNormalShowCloseButton = value;
            }
        }

        /// <summary>
        /// Default Ok-button text. Until OkButtonText is assigned, ClientSettings holds no
        /// OkButtonText key, and the close and cancel texts below behave the same way.
        /// </summary>
        private static string okButtonText = "确定";

        /// <summary>
        /// Ok按钮的文字，通过客户端参数设置：GalbeniaSettings.OkButtonText 优先级高于配置文件，配置文件优先级高于此项
        /// </summary>
        public static string OkButtonText {
            get {
                return okButtonText;
            }
            set {
                okButtonText = value;
                ClientSettings["OkButtonText"] = value;
            }
        }

        private static string closeButtonText = "关闭";

        /// <summary>
        /// 关闭按钮的文字，通过客户端参数设置：GalbeniaSettings.CloseButtonText 优先级高于配置文件，配置文件优先级高于此项
        /// </summary>
        public static string CloseButtonText {
            get {
                return closeButtonText;
            }
            set {
                closeButtonText = value;
                ClientSettings["CloseButtonText"] = value;
            }
        }
        private static string cancelButtonText = "取消";

        /// <summary>
        /// 取消按钮的文字，通过客户端参数设置：GalbeniaSettings.CancelButtonText 优先级高于配置文件，配置文件优先级高于此项
        /// </summary>
        public static string CancelButtonText {
            get {
                return cancelButtonText;
            }
            set {
                cancelButtonText = value;
                ClientSettings["CancelButtonText"] = value;
            }
        }
        /// <summary>
        /// These three fields drive MaxIntLength. With the defaults (precision 14, scale 4,
        /// integer-digit override 0), MaxIntLength is 14 - 4 = 10.
        /// </summary>
        private static int decimalPrecision = 14;
        private static int decimalScale = 4;
        private static int decimalIntDigits = 0;

        /// <summary>
        /// 数字有效位数,如果要用一位的小数，此处设置为：11.4
        /// 通过客户端参数设置：GalbeniaSettings.DecimalPrecision 优先级高于配置文件，配置文件优先级高于此项
        /// </summary>
        public static int DecimalPrecision {
            get {
                return decimalPrecision;
            }
            // Changing precision or scale changes MaxIntLength on its next read, because that
            // property computes from the current values instead of caching a result.
            set {
                decimalPrecision = value;
                ClientSettings["DecimalPrecision"] = value;
            }
        }

        /// <summary>
        /// 小数点精度 会用到 ToRound方法最后一个参数的默认值
        /// 通过客户端参数设置：GalbeniaSettings.DecimalScale 优先级高于配置文件，配置文件优先级高于此项
        /// </summary>
        public static int DecimalScale {
            get {
                return decimalScale;
            }
            set {
                decimalScale = value;
                ClientSettings["DecimalScale"] = value;
            }
        }

        private static bool gridDefaultAutoPagerPageSize = false;
        /// <summary>
        /// 网格仅存在一页数据的时候是否隐藏翻页信息
        /// </summary>
        public static bool GridDefaultAutoPagerPageSize {
            get {
                return gridDefaultAutoPagerPageSize;
            }
            set {
                gridDefaultAutoPagerPageSize = value;
                ClientSettings["GridDefaultAutoPagerPageSize"] = value;
            }
        }

        private static bool gridPagerDropDownNumericButton = false;
        /// <summary>
        /// 默认的网格下拉按钮是否标记为数字
        /// </summary>
        public static bool GridPagerDropDownNumericButton {
            get {
                return gridPagerDropDownNumericButton;
            }
            set {
                gridPagerDropDownNumericButton = value;
                ClientSettings["GridPagerDropDownNumericButton"] = value;
            }
        }

        private static string gridRowNoColumnCaption = "行号";

        /// <summary>
        /// 行号列标题文字
        /// </summary>
        public static string GridRowNoColumnCaption {
            get {
                return gridRowNoColumnCaption;
            }
            set {
                gridRowNoColumnCaption = value;
                ClientSettings["GridRowNoColumnCaption"] = value;
            }
        }

        private static bool displayThousandSeperator = false;

        /// <summary>
        /// 是否在数字框、文本框显示千位分隔符
        /// </summary>
        public static bool DisplayThousandSeperator {
            get {
                return displayThousandSeperator;
            }
            set {
                displayThousandSeperator = value;
                ClientSettings["DisplayThousandSeperator"] = value;
            }
        }


        private static bool displayEmptyForZero = false;

        /// <summary>
        /// 是否零值不显示，默认false，如果设为true，数值为0的时候显示为空
        /// </summary>
        public static bool DisplayEmptyForZero {
            get {
                return displayEmptyForZero;
            }
            // Unlike DisplayThousandSeperator above, this setter does not record the value in
            // ClientSettings.
            set {
                displayEmptyForZero = value;
            }
        }

        private static bool defaultAllowClearIcon = false;

        /// <summary>
        /// 是否输入框默认显示清空按钮,
        /// 通过客户端参数设置：GalbeniaSettings.AllowClearText 优先级高于配置文件，配置文件优先级高于此项
        /// </summary>
        public static bool DefaultAllowClearIcon {
            get {
                return defaultAllowClearIcon;
            }
            set {
                defaultAllowClearIcon = value;
                ClientSettings["DefaultAllowClearIcon"] = value;
            }
        }

        private static bool defaultAllowResizeMDI = false;

        /// <summary>
        /// 模态页面是否默认允许通过用户大小或点击最大化按钮来伸缩窗口大小
        /// 通过客户端参数设置：GalbeniaSettings.AllowResizeMDI 优先级高于配置文件，配置文件优先级高于此项
        /// </summary>
        public static bool DefaultAllowResizeMDI {
            get {
                return defaultAllowResizeMDI;
            }
            set {
                defaultAllowResizeMDI = value;
                ClientSettings["DefaultAllowResizeMDI"] = value;
            }
        }

        private static bool defaultAllowResizeForm = false;

        /// <summary>
        /// 非模态页面是否默认允许通过用户大小或点击最大化按钮来伸缩窗口大小。
        /// 通过客户端参数设置：GalbeniaSettings.AllowResizeForm 优先级高于配置文件，配置文件优先级高于此项
        /// </summary>
        public static bool DefaultAllowResizeForm {
            get {
                return defaultAllowResizeForm;
            }
            set {
                defaultAllowResizeForm = value;
                ClientSettings["DefaultAllowResizeForm"] = value;
            }
        }

        private static bool defaultShowExceptionNo = false;

        /// <summary>
        /// 是否默认在出现异常的时候在对话框的抬头显示异常编号。
        /// 通过客户端参数设置：GalbeniaSettings.ShowExceptionNo 优先级高于配置文件，配置文件优先级高于此项
        /// </summary>
        public static bool DefaultShowExceptionNo {
            get {
                return defaultShowExceptionNo;
            }
            set {
                defaultShowExceptionNo = value;
                ClientSettings["DefaultShowExceptionNo"] = value;
            }
        }


        private static int minClientWidth = 100;

        /// <summary>
        /// 默认程序运行允许的最小宽度(像素)
        /// 通过客户端参数设置：MinClientWidth 优先级高于配置文件，配置文件优先级高于此项。
        /// 程序处理的是客户端可见区域的宽度，只有当MDI页可见时，解析得到的客户端宽度才能准确
        /// </summary>
        public static int MinClientWidth {
            get {
                return minClientWidth;
            }
            // Recorded in ClientSettings, whereas MinClientHeight, whose field is declared near
            // the end of the class, is kept server-side only.
            set {
                minClientWidth = value;
                ClientSettings["MinClientWidth"] = value;
            }
        }

        private static bool enableGlobalUIConfig = true;
        /// <summary>
        /// 是否启用UIConfig的替换，如果是，则程序运行时可以通过WebUtils.GetUIConfigPath获得替换后的UIConfig配置文件路径
        /// </summary>
        public static bool EnableGlobalUIConfig {
            get {
                return enableGlobalUIConfig;
            }
            set {
                enableGlobalUIConfig = value;
                ClientSettings["EnableGlobalUIConfig"] = value;
            }
        }



        private static int defaultRowCount = 10;

        /// <summary>
        /// 明细记录较少时，程序会附加默认增加空白行高度。
        /// </summary>
        public static int DefaultRowCount {
            get {
                return defaultRowCount;
            }
            set {
                defaultRowCount = value;
                ClientSettings["DefaultRowCount"] = value;
            }
        }

        /// <summary>
        /// 清理配置文件的缓存内容，这对MASTER参数的修改可能会被缓存影响。
        /// </summary>
        public static void ClearConfigCache() {
            // Delegates wholly to UIConfigJsonFileStoreBase.ClearCache. None of the settings held
            // in this class is reset.
            UIConfigJsonFileStoreBase.ClearCache();
        }

        /// <summary>
        /// 用户客户端缓存设置
        /// </summary>
        /// <param name="cacheKey"></param>
        /// <param name="provider"></param>
        public static void RegisterClientCacheProvider(string cacheKey, IClientCacheProvider provider) {
            // A null or empty key is rejected before the lock is taken, and both cases report the
            // parameter name cacheKey.
            if (string.IsNullOrEmpty(cacheKey)) {
                throw new ArgumentNullException("cacheKey");
            }
            if (provider == null) {
                throw new ArgumentNullException("provider");
            }
            // Creating the dictionaries and checking for duplicates share this lock. Two
            // concurrent registrations therefore cannot both create the dictionaries or both claim
            // the same key.
            lock (registerLock) {
                // Both dictionaries are created together, so after the first registration neither
                // is null. InvalidateClientCache relies on that when it locks clientCacheVersions
                // after finding the key.
                if (clientCacheProviders == null) {
                    clientCacheProviders = new Dictionary<string, IClientCacheProvider>();
                    clientCacheVersions = new Dictionary<string, int>();
                }
                IClientCacheProvider oldProvider;
                // Registration is first-wins: a second provider for an existing key throws
                // InvalidOperationException naming the key and the full type name of the stored
                // provider, which is kept. The default string comparer makes keys case-sensitive.
                if (clientCacheProviders.TryGetValue(cacheKey, out oldProvider)) {
                    throw new InvalidOperationException(string.Format("客户端缓存 {0} 已被注册为 {1}", cacheKey, oldProvider.GetType().FullName));
                }
                // No version entry is added here; the key's counter begins only when it is first
                // invalidated.
                clientCacheProviders[cacheKey] = provider;
            }
        }

        /// <summary>
        /// 强行让某一个已注册的客户端缓存失效并生成一个新的缓存
        /// </summary>
        /// <param name="cacheKey"></param>
        public static void InvalidateClientCache(string cacheKey) {
            // The registration check runs before any lock. An unknown key, or any key before the
            // first registration, throws a plain System.Exception with the key in its message. A
            // null key with providers registered fails inside ContainsKey with
            // ArgumentNullException instead.
            if (clientCacheProviders == null || !clientCacheProviders.ContainsKey(cacheKey)) {
                throw new System.Exception("客户端缓存 " + cacheKey + "未注册");
            }
            // Locking the versions dictionary itself serialises the read and increment. Two
            // concurrent invalidations of one key always raise its counter by two.
            lock (clientCacheVersions) {
                int version;
                // The first invalidation of a key stores 1 and each later one adds 1, so after
                // three calls for the same key its version is 3.
                if (!clientCacheVersions.TryGetValue(cacheKey, out version)) {
                    clientCacheVersions[cacheKey] = 1;
                } else {
                    clientCacheVersions[cacheKey] = version + 1;
                }
            }
        }

        /// <summary>
        /// 程序允许的最小高度(像素)
        /// 通过客户端参数设置：MinClientHeight 优先级高于配置文件，配置文件优先级高于此项
        /// </summary>
        public static int MinClientHeight {
            get {
                return minClientHeight;
            }
            // Backed by minClientHeight, declared near the end of the class with a default of 100.
            // The setter stores the value only and writes nothing to ClientSettings.
            set {
                minClientHeight = value;
            }
        }

        /// <summary>
        /// 小数点前的数字最大位数，小于等于0不生效。
        /// </summary>
        public static int DecimalIntDigits {
            get {
                return decimalIntDigits;
            }
            // Only values above 0 take effect in MaxIntLength. Zero or a negative falls through to
            // the precision-minus-scale calculation, and the setter does not write ClientSettings.
            set {
                decimalIntDigits = value;
            }
        }

        /// <summary>
        /// 小数点前的数字最大位数，如果DecimalIntDigits没设置，
        /// 则等于DecimalPrecision - DecimalScale 的最大值
        /// </summary>
        internal static int MaxIntLength {
            get {
                // A positive override wins outright: with DecimalIntDigits set to 6 the result is
                // 6 whatever the precision and scale.
                if (decimalIntDigits > 0) { return decimalIntDigits; }
                // Reads through the public properties, so values assigned through their setters
                // are used. The defaults 14 and 4 give 10.
                int val = DecimalPrecision - DecimalScale;
                // Clamped at 0: precision 4 with scale 4 gives 0, and precision 3 with scale 4
                // gives -1, which also returns 0.
                if (val <= 0) { return 0; }
                return val;
            }
        }

        #endregion

        /// <summary>
        /// 分页数据源的合计值是否进行舍入
        /// </summary>
        public static bool DbPagerDataSourceRoundValueForSummary {
            // This auto-property has no backing field and no ClientSettings entry. Like the others
            // below, unless the static constructor assigns it, it starts at the type's default,
            // false for a boolean.
            get;
            set;
        }

        /// <summary>
        /// HTML编辑器是否允许上传图片
        /// </summary>
        public static bool HtmlEditorEnableUploadImage {
            // Starts false by type default but is set to true in the static constructor, so the
            // effective default is true.
            get;
            set;
        }

        /// <summary>
        /// 是否启用在线用户的监测，（将会监控在线访问，并记录用户的主体信息及最大在线数量）
        /// </summary>
        public static bool OnlineUserManager {
            // Explicitly set to false in the static constructor, the same as its type default.
            get;
            set;
        }

        /// <summary>
        /// 是否引用对象时候默认也加载输入过的记忆选项(用于Tag.Value 或者 IDataList.SelectedValue)
        /// </summary>
        public static bool GridDefaultSavedQueryParams {
            get;
            set;
        }

        /// <summary>
        /// 会话页面的默认阅读方式
        /// </summary>
        public static bool DefaultReadonlySession {
            get;
            set;
        }

        /// <summary>
        /// 下拉菜单样式
        /// </summary>
        public static DropDownStyle DropDownStyle {
            // The effective default, DropDownStyle.DropDown, comes from the static constructor.
            get;
            set;
        }

        /// <summary>
        /// DataGridView对象的默认Id的构造方式
        /// </summary>
        public static IConfigIdCreator IConfigIdCreator {
            // Each service-typed property like this one resolves its implementation through
            // App.GetServiceDefault on every read and keeps nothing in Settings. What comes back
            // when nothing is registered depends on App.
            get {
                return App.GetServiceDefault<IConfigIdCreator>();
            }
        }

        /// <summary>
        /// DataGridView对象的在读取列头配置信息时所拥有的额外的扩展配置信息管理服务类。
        /// 一般用来在完成基本的布局信息配置之后进行派生的布局信息的分析：
        /// 比如，在布局配置的数据信息上总是有额外的多了一个和指定子系统相关的上下文信息，
        /// 但是还是将该信息作为配置信息统一管理。
        /// </summary>
        public static Galbenia.Web.UI.Grid.BaseInfoExpand.IGetBaseInfoExpand IGetBaseInfoExpand {
            get {
                return App.GetServiceDefault<Galbenia.Web.UI.Grid.BaseInfoExpand.IGetBaseInfoExpand>();
            }

        }

        /// <summary>
        /// 网格的配置数据源的公式筛选解析服务类
        /// </summary>
        public static Galbenia.Web.UI.Grid.Formula.IFormulaProvider IFormulaProvider {
            get {
                return App.GetServiceDefault<Galbenia.Web.UI.Grid.Formula.IFormulaProvider>();
            }
        }

        /// <summary>
        /// 报表打印模板初始化，通过本类可以初始化报表打印模板的查询范围
        /// </summary>
        public static IReportInit ReportInit {
            get {
                return App.GetServiceDefault<IReportInit>();
            }
        }

        /// <summary>
        /// 报表打印配置文件方案,通过本类可以配置数据库访问的模式，
        /// 如果配置文件为：Galbenia.Web.Print.ConfigNameParser，可参考源代码
        /// </summary>
        public static IReportConfigInit ReportConfig {
            get {
                return App.GetServiceDefault<IReportConfigInit>();
            }
        }

        /// <summary>
        /// 语言包提供类，
        /// </summary>
        public static ILanguage ILanguage {
            // Unlike the service properties around it, ILanguage is a plain auto-property: it is
            // not resolved from App and stays null until assigned.
            get;
            set;
        }

        /// <summary>
        /// 数据库访问类管理器的类型
        /// </summary>
        public static IDbHelperCreator DbHelperCreator {
            // Resolved from App on every read, like the other service properties; no instance is
            // held here between calls.
            get {
                return App.GetServiceDefault<IDbHelperCreator>();
            }
        }

        /// <summary>
        /// 帮助管理器的类型(gspx解析阶段，没有？则为4.0)
        /// </summary>
        public static IHelpManager HelpManager {
            get {
                return App.GetServiceDefault<IHelpManager>();
            }
        }

        /// <summary>
        /// 获取网格配置的每个子系统(ApplicationID)的个人配置数量，对于达到这个限制
        /// 则不允许再保存自定义配置。
        /// </summary>
        public static Galbenia.Web.UI.Grid.IGridConfigLimitProvider GridConfigLimitProvider {
            get {
                return App.GetServiceDefault<Galbenia.Web.UI.Grid.IGridConfigLimitProvider>();
            }
        }

        /// <summary>
        /// 分页数据源结果的身份标识
        /// </summary>
        public static IPagerDataSourceCacheProvider CacheProvider {
            get {
                return App.GetServiceDefault<IPagerDataSourceCacheProvider>();
            }
        }

        /// <summary>
        /// 可以在每个线程每次提交SQL语句时，通过本类记录使用了多少连接，对于执行了DataBaseHelper的Dispose()则被记录少了哪些连接
        /// </summary>
        public static IDbHelperThreadUsageTracker DbHelperThreadUsageTracker {
            get {
                return App.GetServiceDefault<IDbHelperThreadUsageTracker>();
            }
        }

        /// <summary>
        /// 表模型缓存注入
        /// </summary>
        public static Galbenia.Web.ORM.ITableCacheProvider ORMTableCacheProvider {
            get {
                return App.GetServiceDefault<Galbenia.Web.ORM.ITableCacheProvider>();
            }
        }

        /// <summary>
        /// 客户端响应时间日志记录接口
        /// </summary>
        static internal IClientSpeedLogger ClientSpeedLogger {
            get {
                return App.GetServiceDefault<IClientSpeedLogger>();
            }
        }

        /// <summary>
        /// 记录客户端信息的对象
        /// </summary>
        static internal IClientInfoLogger ClientInfoLogger {
            get {
                return App.GetServiceDefault<IClientInfoLogger>();
            }
        }

        /// <summary>
        /// 导出excel的驱动模式
        /// </summary>
        public static WebExportMode WebExportMode {
            get {
                // The application setting is read again on every access rather than captured once.
                // An empty or missing value skips straight to the stored fallback.
                var config = Galbenia.Configuration.AppSettings.GetString("Galbenia.WebExportMode");
                if (!string.IsNullOrEmpty(config)) {
                    // Comparison ignores case, so NPOI, npoi and Npoi all select
                    // WebExportMode.NPOI, and npoi2007 in any casing selects NPOI2007 below.
                    if (string.Equals(config.ToLower(), "npoi", StringComparison.OrdinalIgnoreCase)) {
                        return WebExportMode.NPOI;
                    }
                    if (string.Equals(config.ToLower(), "npoi2007", StringComparison.OrdinalIgnoreCase)) {
                        return WebExportMode.NPOI2007;
                    }
                }
                // Any other non-empty text is ignored and the stored fallback is returned, which
                // is NPOI unless the setter changed it.
                return webExportMode;
            }
            // Only the fallback is stored here. While Galbenia.WebExportMode holds a recognized
            // name, reading the property will not return this value.
            set { webExportMode = value; }
        }

        /// <summary>
        /// 获取或者设置网格布局配置文件的存储方式
        /// </summary>
        public static ICustomConfigStoreProvider CustomConfigStoreProvider {
            // Plain auto-property, null until assigned. It is not looked up from App like the
            // service properties around it.
            get;
            set;
        }

        /// <summary>
        /// 提供客户端会话对象存储模式和行为类
        /// </summary>
        public static IClientSessionStore ClientSessionStore {
            // Looked up from App on every read, so the session store in effect is whatever App
            // returns at that moment.
            get {
                return App.GetServiceDefault<IClientSessionStore>();
            }
        }

        /// <summary>
        /// 登录验证配置对象，如果Login.aspx 没有登录赋予当前会话的session无法访问，可将该对象设置为null
        /// </summary>
        public static ILoginValidation ILoginChecker {
            get {
                // With no registered ILoginValidation service, a new GalbeniaLoginChecker is built
                // on every read, so this property never returns null.
                return App.GetServiceDefault<ILoginValidation>() ?? new GalbeniaLoginChecker();
            }
        }

        public static Galbenia.Web.Handlers.IHttpHandlerMonitor IHttpHandlerMonitor {
            // Same resolution as the other service properties: a fresh App lookup on each read
            // with nothing held here.
            get {
                return App.GetServiceDefault<Galbenia.Web.Handlers.IHttpHandlerMonitor>();
            }
        }

        /// <summary>
        /// Json对象的配置注册模式
        /// </summary>
        public static IJsonConvert IJsonConvert {
            get {
                return App.GetServiceDefault<IJsonConvert>();
            }
        }

        /// <summary>
        /// JS资源注册器
        /// </summary>
        public static ILoadStatics ILoadStatics {
            get {
                return App.GetServiceDefault<ILoadStatics>();
            }
        }

        /// <summary>
        /// Print.aspx的处理类，可参考Carpa.Web.Printer.PrinterWebImpl
        /// 设置后，可通过Print.aspx查询报表打印，便于通过接口进行报表模板集成
        /// </summary>
        public static IPrinterWebHandler PrinterWebHandler {
            get {
                return App.GetServiceDefault<IPrinterWebHandler>();
            }
        }

        private static bool enableDebugJson = false;
        /// <summary>
        /// 是否允许对异步调度过程的JSON进行替换
        /// </summary>
        public static bool EnableDebugJson {
            get {
                return enableDebugJson;
            }
            // This setter, those of LayoutMaxLevel and the two DbPagerDataSource defaults below
            // store only their field and write nothing to ClientSettings.
            set {
                enableDebugJson = value;
            }
        }

        /// <summary>
        /// Starts at 3; the setter accepts any integer without a range check.
        /// </summary>
        private static int layoutMaxLevel = 3;
        /// <summary>
        /// 设置布局类的最大嵌套层数，默认为：3
        /// </summary>
        public static int LayoutMaxLevel {
            get {
                return layoutMaxLevel;
            }
            set {
                layoutMaxLevel = value;
            }
        }

        private static bool dbPagerDataSourceDefaultUseMemorySort = false;
        /// <summary>
        /// 隔行变色的时候是否使用内存模式排序，如果内存较小，可以将本属性设为True以固定分页栏的页码信息
        /// </summary>
        public static bool DbPagerDataSourceDefaultUseMemorySort {
            get {
                return dbPagerDataSourceDefaultUseMemorySort;
            }
            set {
                dbPagerDataSourceDefaultUseMemorySort = value;
            }
        }

        private static bool dbPagerDataSourceDefaultFieldNameIgnoreCase = true;

        /// <summary>
        /// 分页数据源是否默认忽略列名的大小写
        /// </summary>
        public static bool DbPagerDataSourceDefaultFildNameIgnoreCase {
            get {
                return dbPagerDataSourceDefaultFieldNameIgnoreCase;
            }
            set {
                dbPagerDataSourceDefaultFieldNameIgnoreCase = value;
            }
        }

        /// <summary>
        /// 用户配置文件服务对象(3.12后已经作废，只用于兼容3.11版本的个人配置信息转移)
        /// </summary>
        public static string ProfileKeySessionVarName { get; set; }


        private static string logModuleConnectionString = null;
        /// <summary>
        /// 日志模块的动态数据库连接字符串，设置该模块，程序将会以该连接字符串运行程序日志模块的数据库查询功能
        /// 可以设置为：Galbenia.Web.Common/css/app.config中的数据库连接字符串：如 galbenia.connectionStrings[modulename].connectionString
        /// 注意：需要把字符串转换成程序模块进行访问，应改为相应模块的 name属性，如下：
        /// //模块之间的访问互相独立
        /// Settings.LogModuleConnectionString ="Password=xx;Persist Security Info=True;User ID=xx;Data Source=xx";
        /// </summary>
        public static string LogModuleConnectionString {
            get {
                return logModuleConnectionString;
            }
            set {
                logModuleConnectionString = value;
                // The field is assigned before LogQueue.InitLogConnString runs, so anything that
                // call reads through this getter already sees the new string. The call is made on
                // every assignment, including null or a value equal to the current one.
                LogQueue.InitLogConnString();
            }
        }

        /// <summary>
        /// 读取程序运行数据库配置文件信息时所使用的数据库连接字符串
        /// </summary>
        public static string DbConfigStoreConnectionString {
            get;
            set;
        }

        /// <summary>
        /// LoginPageInfo.Instance.SessionVarName
        /// </summary>
        public static string LoginUserSessionVarName {
            // No storage of its own: both accessors pass straight through to
            // LoginPageInfo.SessionVarName, so a change made there is returned here and the
            // reverse.
            get {
                return LoginPageInfo.SessionVarName;
            }
            set {
                LoginPageInfo.SessionVarName = value;
            }
        }

        /// <summary>
        /// Backing field for MinClientHeight. Field initializers run before the static constructor,
        /// so its position near the end of the class does not affect its initial 100.
        /// </summary>
        private static int minClientHeight = 100;

        /// <summary>
        /// 是否启用帮助网页对话框对于高分辨率图片的集成，如果启用该选项，
        /// 编辑器插入图片时会自动根据设备的DPI对图片进行处理。
        /// 历史遗留原因，对于明确需要保持原先尺寸的图片，可以把
        /// style的宽度、高度 保留更多小数位数，或者指定DocumentDPI样式
        /// </summary>
        public static string InsertImgPageTips { get; set; }

        /// <summary>
        /// Backing field for UseJquery, whose getter appears earlier in the class. It is false
        /// until code in this assembly sets it.
        /// </summary>
        private static bool useJquery = false;

        /// <summary>
        /// 是否启用网格主从关系的SQL条件的附加参数
        /// </summary>
        public static bool GridPagerAsyncItemCount {
            get;
            set;
        }

        /// <summary>
        /// 网格数据集是否启用SQL的关键字进行替换
        /// </summary>
        public static bool GridAfterCreateRows {
            get;
            set;
        }
        /// <summary>
        /// 字段或参数名使用关键字的情况解析方式，由于历史原因，
        /// 默认为：MySQL数据库：为进行特殊解析，其他为：开启全解析，
        /// 可设置为：
        /// Settings.DefaultSqlFieldUseKeyChar= SqlFieldUseKeyChar.PreserveKeywords:全部解析
        /// Settings.DefaultSqlFieldUseKeyChar= SqlFieldUseKeyChar.None:不解析
        /// </summary>
        public static SqlFieldUseKeyChar DefaultSqlFieldUseKeyChar {
            // Auto-property whose effective default, SqlFieldUseKeyChar.None, comes from the
            // static constructor rather than an initializer.
            get;
            set;
        }

        /// <summary>
        /// 默认的MySql数据库的字符串连接转义类型
        /// </summary>
        [Obsolete("已作废，请使用DefaultSqlFieldUseKeyChar进行替换", true)]
        public static bool DefaultMySqlFieldUseKeyChar {
            // Marked Obsolete with error set to true, so any code that references this property
            // fails to compile; DefaultSqlFieldUseKeyChar is the member named for use instead.
            get;
            set;
        }
    }
}
