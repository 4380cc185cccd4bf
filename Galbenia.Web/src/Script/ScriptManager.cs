/*
 * Turns a gspx page definition into a run of length-prefixed name/value parts appended to a
 * StringBuilder; the definition is an XML document read from a local file or from an embedded
 * resource. GetGspxCache drives each request. First GetGspx parses, or reuses, a per-controller
 * GspxItem holding grid and list-view structs, chart and scheduler parameters, and the whole page
 * serialised to JSON through XmlItem. Then per-request steps load scheduler data, replace pager
 * data sources with their first page, copy chart parameters into the session and emit the
 * remaining parts. The static GspxItems dictionary is shared by all requests and guarded for
 * writes by gspxCacheLock.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Xml;
using System.Text.RegularExpressions;
using Galbenia.Web.Handlers;
using System.IO;
using System.Reflection;
using System.Collections;
using Galbenia.Web.Utils;
using Galbenia.Web.Script.UI;
using Newtonsoft.Json;
using Galbenia.Web.Ajax;
using Galbenia.Web.Bib;
using Galbenia.Web.Script.Actions;
using Galbenia.Logging;
using Galbenia.Runtime.Caching;
using Galbenia.Web.Common;
using Galbenia.Web.Caches;
using Galbenia.Utils;

namespace Galbenia.Web.Script
{
  /// <summary>
  /// When the attribute is applied without arguments, ServerResolve defaults to true. It can be set
  /// to false with a named argument.
  /// </summary>
  public class ResolveAttribute : Attribute
  {
    public ResolveAttribute()
    {
      this.ServerResolve = true;
    }

    public bool ServerResolve
    {
      get;
      set;
    }
  }

  [Serializable]
  public class ScriptProperty
  {
    public ScriptProperty()
    {

    }

    /// <summary>
    /// Key starts out equal to the source path. Any after value other than 1 is stored as 0, so
    /// After is always 0 or 1; for example, after 5 gives 0.
    /// </summary>
    public ScriptProperty(string src, string type, int after)
    {
      this.Src = src;
      this.Key = src;
      this.Type = type;
      this.After = after == 1 ? 1 : 0;
    }

    public String Key { get; set; }
    public String Src { get; set; }
    public int After { get; set; }
    public String Type { get; set; }
  }

  public class ScriptItemsWithTypes
  {
    public const string JsType = "text/javascript";
  }

  /// <summary>
  /// Mirrors an XmlNode as its name, its text value, typed attributes and child items. AnalysisXml
  /// builds it recursively so that the page can be serialised with JsonConvert.
  /// </summary>
  public class XmlItem
  {
    private XmlNode node;

    public XmlItem(XmlNode node)
    {
      this.node = node;
      this.Name = node.Name;
      this.Attributes = new Dictionary<string, object>();
      this.Childs = new List<XmlItem>();
      this.BindAttribute(node.Attributes);
    }

    public String Name { get; set; }
    public String Value { get; set; }
    public Dictionary<string, object> Attributes { get; private set; }
    public List<XmlItem> Childs { get; set; }

    /// <summary>
    /// Each attribute name gets an @ prefix. Values are typed by trying bool first, then int, and
    /// otherwise kept as strings: "True" becomes true, "42" becomes 42, and "4.5" stays a string.
    /// </summary>
    private void BindAttribute(XmlAttributeCollection attributes)
    {
      if (attributes == null)
      {
        return;
      }

      foreach (XmlAttribute attribute in attributes)
      {
        var attributeKey = string.Format("@{0}", attribute.Name);
        bool boolValue;
        int intValue;
        if (bool.TryParse(attribute.Value, out boolValue))
        {
          this.Attributes.Add(attributeKey, boolValue);
        }
        else if (int.TryParse(attribute.Value, out intValue))
        {
          this.Attributes.Add(attributeKey, intValue);
        }
        else
        {
          this.Attributes.Add(attributeKey, attribute.Value);
        }
      }
    }
  }

  public class GspxResolveHandler
  {
    #region --Gspx缓存--

    /// <summary>
    /// Cached items are looked up by controller name. Reads happen both outside and inside this
    /// lock, but items are added only inside it.
    /// </summary>
    private static readonly System.Object gspxCacheLock = new System.Object();
    private static Dictionary<String, GspxItem> GspxItems = new Dictionary<string, GspxItem>();

    /// <summary>
    /// Holds the parsed parts of one page that live on in the cached item: the grid and list-view
    /// structs, the source path, and the page JSON in Cache.
    /// </summary>
    internal class GspxCache
    {
      public GspxCache()
      {
        this.GridList = new List<GridStruct>();
        this.ListViewList = new List<ListViewStruct>();
      }

      public List<GridStruct> GridList;
      public List<ListViewStruct> ListViewList;
      public String Path { get; set; }
      public String Cache { get; set; }
    }

    /// <summary>
    /// Cache entry for one controller. Its chart dictionaries are keyed by the SID written onto
    /// each chart node, and their values are copied into the session on each request.
    /// </summary>
    internal class GspxItem
    {
      public GspxItem(GspxCache cache, bool hasSoftKeyboardPasswordEdit)
      {
        this.GspxCache = cache;
        this.HasSoftKeyboardPasswordEdit = hasSoftKeyboardPasswordEdit;
        this.FlashChartSessionKeys = new Dictionary<string, FlashChartParams>();
        this.ChartSessionKeys = new Dictionary<string, ChartParams>();
        this.SchedulerDataSource = new List<SchedulerParams>();
      }

      public GspxCache GspxCache { get; private set; }
      public Dictionary<string, FlashChartParams> FlashChartSessionKeys { get; set; }
      public Dictionary<string, ChartParams> ChartSessionKeys { get; set; }
      public List<SchedulerParams> SchedulerDataSource { get; set; }
      public bool HasSoftKeyboardPasswordEdit { get; private set; }
    }

    /// <summary>
    /// Holds the date range and the context-data key for one Scheduler whose DataSource is a
    /// ${name} reference.
    /// </summary>
    internal class SchedulerParams
    {
      public DateTime StartDateTime { get; set; }
      public DateTime EndDateTime { get; set; }
      public string DataSource { get; set; }
    }

    #endregion

    #region --解析vgtx--

    /// <summary>
    /// 获取Http请求的Gspx页面内容
    /// </summary>        
    internal static void GetGspxCache(HttpResponse response, ScriptContext scriptContext, StringBuilder buffer)
    {
      // The page tag is its own root. Its ID becomes the pageId part, and grids and list views are
      // attached to it during GetContextVariables.
      PageTag page = new UI.PageTag();
      page.Context = scriptContext;
      page.Root = page;

      PageInfo pageInfo = scriptContext.PageInfo;
      var gspxItem = GetGspx(WebUtils.IsLocal, pageInfo.ControllerName, pageInfo.AssemblyName, pageInfo.PageName, scriptContext);
      // Stores the schedule data of each ${name} scheduler in scriptContext.Variables under that
      // name.
      BindSchedulerSession(scriptContext, gspxItem.SchedulerDataSource);

      // Writes the grid, list-view, variables and clientContext parts first. The variables it
      // returns, with pager sources already replaced by their first page, are what chart ${name}
      // references resolve against.
      var variablesHash = GetContextVariables(scriptContext, page, buffer, gspxItem.GspxCache);
      BindSession(scriptContext, gspxItem.FlashChartSessionKeys, variablesHash);
      BindSession(scriptContext, gspxItem.ChartSessionKeys, variablesHash);
      // Each part carries the length of its value, so a value may itself contain the | character
      // without breaking the part boundaries.
      DoPagePart("gspx", gspxItem.GspxCache.Cache, buffer);
      DoPagePart("pageId", page.ID, buffer);
      DoPagePart("scriptIncludePage", pageInfo.GetScriptResourceUrl(""), buffer);
      DoPagePart("rootUrl", WebUtils.AppRootPath + pageInfo.RootPath, buffer);
      DoPagePart("version", ResourceUtils.GetAssemblyVersionTag(pageInfo.AssemblyName).ToString(), buffer);
      DoPagePart("scriptPath", pageInfo.ScriptPath, buffer);
      DoPagePart("convertUrl", scriptContext.ConvertUrl("~/"), buffer);
      DoPagePart("hasController", pageInfo.HasController.ToString(), buffer);
      DoPagePart("hasWebService", pageInfo.HasWebService.ToString(), buffer);
      DoPagePart("baseUrl", pageInfo.BaseUrl, buffer);

      // Only a page that has a PasswordEdit whose AllowSoftKeyboard parses as true sets up the
      // soft keyboard for this session and sends lastValue.
      if (gspxItem.HasSoftKeyboardPasswordEdit)
      {
        PasswordEdit.InitSoftKeyboard(scriptContext.Session);
        DoPagePart("lastValue", PasswordEdit.LastValue, buffer);
      }

      // Both flags must be set before the controller name and the web-method path are emitted.
      if (pageInfo.HasWebService && pageInfo.HasController)
      {
        DoPagePart("controllerName", pageInfo.ControllerName, buffer);
        DoPagePart("webMethodBasePath", pageInfo.WebMethodBasePath, buffer);
      }

      var reportSessionJson = JavaScriptSerializer.SerializeInternal(Report.GetInitData(scriptContext.Session.SessionID));
      DoPagePart("reportSession", reportSessionJson, buffer);
    }

    /// <summary>
    /// Example: the part name pageId with the value p1 appends "2|pageId|p1|". The length counts
    /// the characters of the value only, and partValue must not be null.
    /// </summary>
    private static void DoPagePart(string partName, string partValue, StringBuilder buffer)
    {
      //剩余字符长度|分隔符|部件名|分隔符|部件值|分隔符。(分隔符=字符|)
      buffer.AppendFormat("{0}|{1}|{2}|", partValue.Length, partName, partValue);
    }

    /// <summary>
    /// Accepts either chart dictionary as a plain IDictionary. The cast requires every value to be
    /// a ChartDataSourceParams.
    /// </summary>
    private static void BindSession(ScriptContext scriptContext, IDictionary items, IHashObject variablesHashObject)
    {
      foreach (string key in items.Keys)
      {
        var item = ((ChartDataSourceParams)items[key]).Copy();
        var dataSourceField = item.DataSourceField;
        // Matches DataSource strings such as ${sales}: trimming the trailing } gives ${sales, and
        // dropping the first two characters leaves sales. A name that is missing from the
        // variables leaves DataSource unset on the copy.
        if (!String.IsNullOrEmpty(dataSourceField) && dataSourceField.Trim().StartsWith("$") && dataSourceField.Length > 3) //必需满足数据格式 ${x}
        {
          var variableKey = dataSourceField.TrimEnd('}').Substring(2);
          if (variablesHashObject.ContainsKey(variableKey))
          {
            item.DataSource = (ChartDataSourceBase)variablesHashObject[variableKey];
          }
        }
        // Each session gets its own copy of the cached GspxItem's params, so DataSource is set per
        // request, not on the shared object.
        scriptContext.Session[key] = item;
      }
    }

    /// <summary>
    /// The DataSource key must name an ISchedulerDatasource in ContextData; GetXmlNodeScheduler
    /// checks that the key exists when the page is parsed. The date range comes from the cached
    /// parameters.
    /// </summary>
    private static void BindSchedulerSession(ScriptContext scriptContext, List<SchedulerParams> items)
    {
      foreach (var item in items)
      {
        var r = Scheduler.GetScheduleData((ISchedulerDatasource)scriptContext.ContextData[item.DataSource], item.StartDateTime, item.EndDateTime);
        scriptContext.Variables[item.DataSource] = r;
      }
    }

    /// <summary>
    /// Uses a double-checked lookup. A first try runs without the lock, and a second runs inside
    /// gspxCacheLock, so two requests for the same uncached controller cannot both call
    /// Dictionary.Add, which would throw on the duplicate key.
    /// </summary>
    private static GspxItem GetGspx(bool isLocal, string controlerName, string assemblyName, string pageName, ScriptContext scriptContext)
    {
      GspxItem item = null;
      if (GspxItems.TryGetValue(controlerName, out item))
      {
        return item;
      }

      lock (gspxCacheLock)
      {
        if (GspxItems.TryGetValue(controlerName, out item))
        {
          return item;
        }

        Stream stream = null;
        String filePath = "";

        // Local mode reads the page from disk, resolving a relative path against the application
        // base directory, and an empty path goes to Throw404. Otherwise the page comes from the
        // named assembly's resources, which also supply filePath.
        if (isLocal)
        {
          filePath = ResourceHandler.GetLocalFilePath(assemblyName, pageName);
          if (string.IsNullOrEmpty(filePath))
          {
            ResourceHandler.Throw404("文件不存在");
          }
          filePath = Path.IsPathRooted(filePath) ? filePath : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, filePath);
          stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
        else
        {
          var assembly = ResourceUtils.GetAssembly(assemblyName);
          stream = ResourceHandler.LoadResourceStream(assembly, assemblyName, pageName, out filePath);
        }

        // The using block disposes the stream, while the reader is closed separately in finally.
        using (stream)
        {
          StreamReader reader = null;
          try
          {
            // Page files are decoded as GB2312.
            reader = new StreamReader(stream, Encoding.GetEncoding("gb2312"));
            var gspxText = reader.ReadToEnd();

            //将html标记符&nbsp;替换为空格
            StringBuilder sb = new StringBuilder();
            Regex r = new Regex("&nbsp *;");

            // Every "&nbsp" with optional spaces and then ";" becomes one space before XML
            // parsing, since the XML parser does not know that entity. For example "a&nbsp ;b"
            // becomes "a b".
            int textIndex = 0;
            foreach (Match m in r.Matches(gspxText))
            {
              // Copies the text between matches unchanged and puts one space where each match was.
              // The tail after the last match is appended after the loop.
              sb.Append(gspxText.Substring(textIndex, m.Index - textIndex) + " ");
              textIndex = m.Index + m.Length;
            }

            sb.Append(gspxText.Substring(textIndex));

            //忽略xml内的注释
            XmlReaderSettings setting = new XmlReaderSettings();
            // Comment nodes are named #comment. If they reached AnalysisXml, they would be treated
            // like text nodes and overwrite an element's Value.
            setting.IgnoreComments = true;

            XmlReader xmlReader = XmlReader.Create(new StringReader(sb.ToString()), setting);

            XmlDocument document = new XmlDocument();
            document.Load(xmlReader);
            // Set when any Scheduler lacks SelectedDate. Such a page gets a default date taken at
            // parse time, so it is kept out of the cache below.
            var hasDefaultSchedulerDate = false;
            foreach (XmlNode schedulerNode in document.GetElementsByTagName("Scheduler"))
            {
              hasDefaultSchedulerDate |= schedulerNode.Attributes["SelectedDate"] == null;
            }
            // Grid and TreeGrid nodes share one GspxCache, because the second call passes in the
            // instance the first one created.
            var cache = GetXmlNodeGrid(filePath, document, scriptContext, "Grid");
            GetXmlNodeGrid(filePath, document, scriptContext, "TreeGrid", cache);
            GetXmlNodeListView(cache, document, scriptContext);
            var hasSoftKeyboardPasswordEdit = GetXmlNodePasswordEdit(document);
            item = new GspxItem(cache, hasSoftKeyboardPasswordEdit);
            // Chart parsing writes SID attributes and strips server-only attributes from the
            // nodes. Scheduler parsing adds default attributes. All of this must run before
            // AnalysisXml serialises the document, so that the JSON reflects those changes.
            GetXmlNodeFlashChart(document, item.FlashChartSessionKeys);
            GetXmlNodeChart(document, item.ChartSessionKeys);
            GetXmlNodeScheduler(document, item.SchedulerDataSource, scriptContext);

            //将gspx以XML形式转换为对象，以避免S层序列死循环错误
            gspxText = JsonConvert.SerializeObject(AnalysisXml(document.DocumentElement));
            cache.Cache = gspxText;
            // Local files are never stored, so each request parses the file again; only items read
            // from embedded resources whose schedulers all set SelectedDate are cached.
            if (!isLocal && !hasDefaultSchedulerDate)
            {
              GspxItems.Add(controlerName, item);
            }
          }
          finally
          {
            if (reader != null)
            {
              reader.Close();
            }
          }
        }
      }

      return item;
    }

    /// <summary>
    /// Copies every attribute of each node as a string into a new GridStruct and then calls Init.
    /// The scriptContext stored here is replaced on each request in MakeGridContextData. Path is
    /// set even when no node matches.
    /// </summary>
    private static GspxCache GetXmlNodeGrid(string filePath, XmlDocument document, ScriptContext scriptContext, string tagName, GspxCache cache = null)
    {
      XmlNodeList gridNodes = document.GetElementsByTagName(tagName); //tagName = "Grid", "TreeGrid"    
      if (cache == null)
      {
        cache = new GspxCache();
      }

      foreach (XmlNode gridNode in gridNodes)
      {
        var gridStruct = new GridStruct();
        gridStruct.Context = scriptContext;

        foreach (XmlAttribute attribute in gridNode.Attributes)
        {
          gridStruct[attribute.Name] = attribute.Value;
        }

        gridStruct.Init();
        cache.GridList.Add(gridStruct);
      }
      cache.Path = filePath;
      return cache;
    }

    private static void GetXmlNodeListView(GspxCache cache, XmlDocument document, ScriptContext scriptContext)
    {
      XmlNodeList nodes = document.GetElementsByTagName("ListView");
      foreach (XmlNode node in nodes)
      {
        var viewStruct = new ListViewStruct();
        viewStruct.Context = scriptContext;

        foreach (XmlAttribute attribute in node.Attributes)
        {
          viewStruct[attribute.Name] = attribute.Value;
        }

        viewStruct.Init();
        cache.ListViewList.Add(viewStruct);
      }
    }

    /// <summary>
    /// Stops at the first PasswordEdit whose AllowSoftKeyboard parses as true. A missing attribute
    /// counts as false, and so does an unparsable one, because TryParse resets the value to false.
    /// The result is true only if such a node was found.
    /// </summary>
    private static bool GetXmlNodePasswordEdit(XmlDocument document)
    {
      XmlNodeList nodes = document.GetElementsByTagName("PasswordEdit"); //tagName = "PasswordEdit"          
      var boolean = false;
      foreach (XmlNode node in nodes)
      {
        if (node.Attributes["AllowSoftKeyboard"] != null)
        {
          if (Boolean.TryParse(node.Attributes["AllowSoftKeyboard"].Value, out boolean) & boolean)
          {
            break;
          }
        }
      }
      return boolean;
    }

    /// <summary>
    /// Attributes read with GetValue stay on the node for the serialised page, while those read
    /// with GetValueAndRemoveNode are kept on the server only. Each chart gets a new Cuid as its
    /// SID. The SID is appended to the node and is the key of its parameters here and, later, in
    /// the session.
    /// </summary>
    private static void GetXmlNodeFlashChart(XmlDocument document, Dictionary<string, FlashChartParams> flashSessionKeys)
    {
      XmlNodeList chartNodeList = document.GetElementsByTagName("FlashChart");
      for (int i = 0; i < chartNodeList.Count; i++)
      {
        var chartNode = chartNodeList[i];
        var param = new FlashChartParams();
        param.Mode = GetValue<ChartMode>(chartNode, "Mode", ChartMode.Bar);
        param.Title = GetValue<String>(chartNode, "Title");
        param.DecimalScale = GetValue<int>(chartNode, "DecimalScale", 4);
        param.RotateX = GetValueAndRemoveNode<int>(chartNode, "RotateX");
        param.ShowPieLabel = GetValue<bool>(chartNode, "ShowPieLabel", true);
        param.PieRadius = GetValueAndRemoveNode<int>(chartNode, "PieRadius");
        param.PieTip = GetValueAndRemoveNode<String>(chartNode, "PieTip");
        param.BarStyle = GetValue<BarStyle>(chartNode, "BarStyle", BarStyle.Glass);
        param.BarColor = GetValueAndRemoveNode<String>(chartNode, "BarColor");
        param.CurveWidth = GetValueAndRemoveNode<int>(chartNode, "CurveWidth", 1);
        param.DataFile = GetValue<String>(chartNode, "DataFile");
        param.TemplateFile = GetValueAndRemoveNode<String>(chartNode, "TemplateFile");
        param.DataSourceField = GetValue<String>(chartNode, "DataSource");

        string sid = Cuid.NewCuid().ToString();
        flashSessionKeys.Add(sid, param);
        var sidAttr = chartNode.OwnerDocument.CreateAttribute("SID");
        sidAttr.Value = sid;
        chartNode.Attributes.Append(sidAttr);
      }
    }

    /// <summary>
    /// Works like the FlashChart parsing but with more attributes removed. Mode, PieLabelType,
    /// Width, Height and IsValueVisible stay on the node.
    /// </summary>
    private static void GetXmlNodeChart(XmlDocument document, Dictionary<string, ChartParams> chartSessionKeys)
    {
      XmlNodeList chartNodeList = document.GetElementsByTagName("Chart");
      for (int i = 0; i < chartNodeList.Count; i++)
      {
        var chartNode = chartNodeList[i];
        var param = new ChartParams();
        param.Mode = GetValue<ChartMode>(chartNode, "Mode", ChartMode.Bar);
        param.Title = GetValueAndRemoveNode<String>(chartNode, "Title");
        param.DecimalScale = GetValueAndRemoveNode<int>(chartNode, "DecimalScale", 4);
        param.IsGradientColor = GetValueAndRemoveNode<bool>(chartNode, "IsGradientColor", true);
        param.legendPos = GetValueAndRemoveNode<ChartLegendPos>(chartNode, "LegendPos", ChartLegendPos.Top);
        param.pieLabelType = GetValue<ZedGraph.PieLabelType>(chartNode, "PieLabelType", ZedGraph.PieLabelType.Value);
        param.LabelDetailFontName = GetValueAndRemoveNode<String>(chartNode, "LabelDetailFontName");
        param.LegendFontName = GetValueAndRemoveNode<String>(chartNode, "LegendFontName");
        param.LabelDetailFontSize = GetValueAndRemoveNode<int>(chartNode, "LabelDetailFontSize", 12);
        param.LegendFontSize = GetValueAndRemoveNode<int>(chartNode, "LegendFontSize", 12);
        param.AxisXTitle = GetValueAndRemoveNode<String>(chartNode, "AxisXTitle", "X坐标");
        param.AxisYTitle = GetValueAndRemoveNode<String>(chartNode, "AxisYTitle", "Y坐标");
        // Each colour fallback string is used only when its attribute is absent, and
        // ChartCommon.ToColor converts the result.
        param.Color = ChartCommon.ToColor(GetValueAndRemoveNode<String>(chartNode, "Color", "#" + System.Drawing.Color.FromArgb(200, 200, 255).Name));
        param.LegendColor = ChartCommon.ToColor(GetValueAndRemoveNode<String>(chartNode, "LegendColor", System.Drawing.Color.White.ToString()));
        param.PanelColor = ChartCommon.ToColor(GetValueAndRemoveNode<String>(chartNode, "PanelColor", System.Drawing.Color.LightGoldenrodYellow.ToString()));
        param.SavedWidth = GetValue<int>(chartNode, "Width");
        param.SavedHeight = GetValue<int>(chartNode, "Height");

        // IsValueVisible set to false forces pie labels off. When it is true, which is the
        // default, a PieLabelType of None is turned back into Value, so labels can only be hidden
        // through IsValueVisible.
        if (GetValue<bool>(chartNode, "IsValueVisible", true))
        {
          if (param.pieLabelType == ZedGraph.PieLabelType.None)
          {
            param.pieLabelType = ZedGraph.PieLabelType.Value;
          }
        }
        else
        {
          param.pieLabelType = ZedGraph.PieLabelType.None;
        }
        param.DataSourceField = GetValueAndRemoveNode<String>(chartNode, "DataSource");

        string sid = Cuid.NewCuid().ToString();
        chartSessionKeys.Add(sid, param);
        var sidAttr = chartNode.OwnerDocument.CreateAttribute("SID");
        sidAttr.Value = sid;
        chartNode.Attributes.Append(sidAttr);
      }
    }

    private static void GetXmlNodeScheduler(XmlDocument document, List<SchedulerParams> schedulerParams, ScriptContext scriptContext)
    {
      XmlNodeList chartNodeList = document.GetElementsByTagName("Scheduler");
      for (int i = 0; i < chartNodeList.Count; i++)
      {
        var chartNode = chartNodeList[i];
        // Mode and SelectedDate are written back when missing, so the client sees the same
        // defaults the server used for the date range. The default date is parse time, so such
        // pages are not cached.
        var mode = GetValue(chartNode, "Mode", SchedulerMode.Day);
        var selectedDate = GetValue(chartNode, "SelectedDate", DateTime.Now);
        var key = GetValue<String>(chartNode, "DataSource", "").Trim();
        AddXmlNodeAttribute(chartNode, "SelectedDate", selectedDate);
        AddXmlNodeAttribute(chartNode, "Mode", mode);

        // Only ${name} data sources are loaded on the server. For example, ${plan} becomes plan,
        // which must exist in ContextData or parsing throws. Other DataSource values produce no
        // SchedulerParams.
        if (key.IndexOf("${") == 0 && key.EndsWith("}"))
        {
          key = key.TrimEnd('}').Substring(2);
          if (!scriptContext.ContextData.ContainsKey(key))
          {
            throw new Exception("未指定Scheduler数据集");
          }
          DateTime beginDate, endDate;
          // The range is computed once, at parse time, from the mode and the selected date, and is
          // kept with the cached item.
          Scheduler.CalculateBeginEndDateTime(mode, selectedDate, out beginDate, out endDate);

          var schedulerParam = new SchedulerParams();
          schedulerParams.Add(schedulerParam);
          schedulerParam.StartDateTime = beginDate;
          schedulerParam.EndDateTime = endDate;
          schedulerParam.DataSource = key;
        }
      }
    }

    private static void AddXmlNodeAttribute(XmlNode node, String attribute, object value)
    {
      //如果没有指定属性，则计算当前默认日期
      if (node.Attributes[attribute] == null && value != null)
      {
        var nodeAttr = node.OwnerDocument.CreateAttribute(attribute);
        nodeAttr.Value = value.ToString();
        node.Attributes.Append(nodeAttr);
      }
    }

    /// <summary>
    /// Reads through GetValue first, so defaults and conversions behave the same way. Removing the
    /// attribute afterwards keeps it out of the page JSON.
    /// </summary>
    private static T GetValueAndRemoveNode<T>(XmlNode node, String key, T defaultValue = default(T))
    {
      var value = GetValue<T>(node, key, defaultValue);
      var attr = node.Attributes[key];
      if (attr != null)
      {
        node.Attributes.Remove(attr);
      }
      return value;
    }

    /// <summary>
    /// Enum values are parsed with Enum.Parse and everything else with Convert.ChangeType. An
    /// attribute that is present but malformed throws instead of falling back to the default. For
    /// example, DecimalScale="2" with T as int yields 2.
    /// </summary>
    private static T GetValue<T>(XmlNode node, String key, T defaultValue = default(T))
    {
      var attr = node.Attributes[key];
      if (attr == null)
      {
        return defaultValue;
      }

      if (typeof(T).IsEnum)
      {
        return (T)Enum.Parse(typeof(T), attr.Value);
      }
      return (T)Convert.ChangeType(attr.Value, typeof(T));
    }

    /// <summary>
    /// 将XmlNode对象转换为XmlItem对象
    /// </summary>
    /// <param name="node">XmlNode根节点</param>
    /// <returns>XmlItem对象</returns>
    private static XmlItem AnalysisXml(XmlNode node)
    {
      // Children whose names start with #, such as #text or #cdata-section, set the parent's
      // Value, with the last one winning. Element children are added to Childs.
      XmlItem getXmlItem = new XmlItem(node);

      foreach (XmlNode child in node.ChildNodes)
      {
        XmlItem item = AnalysisXml(child);
        if (item.Name.StartsWith("#"))
        {
          getXmlItem.Value = child.Value;
        }
        else
        {
          getXmlItem.Childs.Add(item);
        }
      }
      return getXmlItem;
    }

    #endregion

    #region --解析需要服务器解析节点--

    /// <summary>
    /// ContextData is changed in place: the grid and list-view steps replace pager sources with
    /// their first page before the variables part is serialised. The same object is then returned
    /// for chart binding.
    /// </summary>
    private static IHashObject GetContextVariables(ScriptContext scriptContext, PageTag pageTag, StringBuilder buffer, GspxCache gspxCache)
    {
      IHashObject variables = scriptContext.ContextData;
      MakeGridContextData(scriptContext, pageTag, buffer, gspxCache, variables);
      MakeListViewContextData(scriptContext, pageTag, buffer, gspxCache, variables);

      JavaScriptSerializer serializer = JavaScriptSerializer.CreateInstance();
      DoPagePart("variables", serializer.Serialize(variables), buffer);
      // The clientContext part is written only when the page has a controller with ClientParams.
      Controller controller = scriptContext.PageInfo.Controller;
      if (controller != null && controller.ClientParams != null)
      {
        DoPagePart("clientContext", serializer.Serialize(controller.ClientParams), buffer);
      }

      return variables;
    }

    private static void MakeGridContextData(ScriptContext scriptContext, PageTag pageTag, StringBuilder buffer, GspxCache gspxCache, IHashObject contextData)
    {
      Dictionary<String, GridConfigData> configDatas = new Dictionary<string, GridConfigData>();
      Dictionary<String, int> gridItemCountDatas = new Dictionary<string, int>();
      Dictionary<string, object> gridColumnExpandDatas = new Dictionary<string, object>();
      // The lock covers the whole loop because the GridStruct objects belong to the shared cached
      // item. Each request sets its own Page and Context on them before reading config data. Grid
      // IDs must be unique on a page, since they are added with Dictionary.Add.
      lock (gspxCache.GridList)
      foreach (var gridStruct in gspxCache.GridList)
      {
        gridStruct.Page = pageTag;
        gridStruct.Context = scriptContext;
        configDatas.Add(gridStruct.ID, gridStruct.GetGridConfigData());
        var dataSourceName = gridStruct.DataSourceName;
        if (!string.IsNullOrEmpty(dataSourceName))
        {
          object dataSource = scriptContext[dataSourceName];
          if (dataSource != null)
          {
            // Only pager-capable sources are paged. Any other source stays in contextData
            // unchanged and is serialised whole.
            if (dataSource is PagerDataSource || dataSource is IPagerDataColumnExpand || dataSource is IPagerDataColumnExpands)
            {
              object firstPageData = DoInitPagerData(pageTag, gridItemCountDatas, gridStruct, dataSource);
              var columnExpandDatas = dataSource.GetDataSourceColumnExpands();
              gridColumnExpandDatas.Add(gridStruct.ID, columnExpandDatas);
              contextData.Remove(dataSourceName); //在替换PagerDataSource之前　　
              contextData[dataSourceName] = firstPageData;
            }
          }
        }
      }

      JavaScriptSerializer serializer = JavaScriptSerializer.CreateInstance();
      DoPagePart("configDatas", serializer.Serialize(configDatas), buffer);
      DoPagePart("gridItemCountDatas", serializer.Serialize(gridItemCountDatas), buffer);
      DoPagePart("gridColumnExpandDatas", serializer.Serialize(gridColumnExpandDatas), buffer);
    }

    private static void MakeListViewContextData(ScriptContext scriptContext, PageTag pageTag, StringBuilder buffer, GspxCache gspxCache, IHashObject contextData)
    {
      Dictionary<String, int> gridItemCountDatas = new Dictionary<string, int>();
      // Guarded for the same reason as the grid loop, because these ListViewStruct objects are
      // also shared through the cache.
      lock (gspxCache.ListViewList)
      foreach (var viewStruct in gspxCache.ListViewList)
      {
        viewStruct.Page = pageTag;
        viewStruct.Context = scriptContext;
        var dataSourceName = viewStruct.DataSourceName;
        if (!string.IsNullOrEmpty(dataSourceName))
        {
          object dataSource = scriptContext[dataSourceName];
          // A list view is paged only when it has a pager position and its source is a
          // PagerDataSource.
          if (dataSource != null && viewStruct.Pager != PagerPosition.None && dataSource is PagerDataSource)
          {
            object firstPageData = DoInitPagerData(pageTag, gridItemCountDatas, viewStruct, dataSource);
            contextData.Remove(dataSourceName); //在替换PagerDataSource之前　　
            contextData[dataSourceName] = firstPageData;
          }
        }
      }

      JavaScriptSerializer serializer = JavaScriptSerializer.CreateInstance();
      DoPagePart("listViewItemCountDatas", serializer.Serialize(gridItemCountDatas), buffer);
    }

    /// <summary>
    /// Pager ids are the grid ID plus _pager1 or _pager2. TopAndBottom counts both pagers, _pager2
    /// first. Top uses only _pager2, and any other position uses only _pager1. For example, grid g1
    /// with Top records g1_pager2. The first page returned comes from the last pager counted.
    /// </summary>
    private static object DoInitPagerData(PageTag pageTag, Dictionary<String, int> gridItemCountDatas, BaseStruct grid, object dataSource)
    {
      string pagerId1 = grid.ID + "_pager1";
      string pagerId2 = grid.ID + "_pager2";

      if (grid.Pager == PagerPosition.TopAndBottom)
      {
        DoPagersItemCount(pageTag, gridItemCountDatas, grid, pagerId2, dataSource);
      }
      else if (grid.Pager == PagerPosition.Top)
      {
        pagerId1 = pagerId2;
      }
      return DoPagersItemCount(pageTag, gridItemCountDatas, grid, pagerId1, dataSource);
    }

    /// <summary>
    /// Builds a new Pager on the page with the grid's PageSize. It records the total item count
    /// under pagerId and returns the items of the first page.
    /// </summary>
    private static object DoPagersItemCount(PageTag pageTag, Dictionary<String, int> gridItemCountDatas, BaseStruct grid, string pagerId, object dataSource)
    {
      Pager pager1 = new Pager(pageTag);
      pager1.PageSize = grid.PageSize;
      pager1.DataSource = dataSource;
      pager1.ID = pagerId;
      gridItemCountDatas.Add(pagerId, pager1.GetDataSourceItemCount());
      return pager1.GetDataSourceFirstPageItemList();
    }
    #endregion
  }

  public class CellMergeItemCollection : List<CellMergeItem>
  {
    /// <summary>
    /// Requires rowIndex to be zero or more and all three column names to be non-empty. The new
    /// item is returned after it has been added.
    /// </summary>
    public CellMergeItem Add(int rowIndex, string fromColumn, string toColumn, String displayColumn)
    {
      if (rowIndex < 0)
      {
        throw new ArgumentOutOfRangeException("rowIndex");
      }
      if (string.IsNullOrEmpty(fromColumn))
      {
        throw new ArgumentNullException("fromColumn");
      }
      if (string.IsNullOrEmpty(toColumn))
      {
        throw new ArgumentNullException("toColumn");
      }
      if (string.IsNullOrEmpty(displayColumn))
      {
        throw new ArgumentNullException("displayColumn");
      }

      var newItem = new CellMergeItem(rowIndex, fromColumn, toColumn, displayColumn);
      this.Add(newItem);

      return newItem;
    }

    /// <summary>
    /// Builds a new array on every read, wrapping each item in _ScriptCellMergeItem. An empty
    /// collection gives an empty array.
    /// </summary>
    internal Object Data
    {
      get
      {
        object[] objs = new object[Count];
        for (var i = 0; i < Count; i++)
        {
          objs[i] = new _ScriptCellMergeItem(this[i]);
        }
        return objs;
      }
    }

    /// <summary>
    /// Holds flat public fields copied from a CellMergeItem. TextAlign is converted to a string by
    /// HtmlTextWriter.HAlignToString.
    /// </summary>
    public sealed class _ScriptCellMergeItem
    {
      public int rowIndex;
      public string fromColumn;
      public string toColumn;
      public string displayColumn;
      public string textAlign;
      public string textBgColor;

      internal _ScriptCellMergeItem(CellMergeItem item)
      {
        this.rowIndex = item.RowIndex;
        this.fromColumn = item.FromColumn;
        this.toColumn = item.ToColumn;
        this.displayColumn = item.DisplayColumn;
        this.textAlign = HtmlTextWriter.HAlignToString(item.TextAlign);
        this.textBgColor = item.TextBgColor;
      }
    }
  }
}
