/*
 * UITagLibrary's constructor registers a long list of UI tag types with the base TagLibrary. They
 * are grouped under comments for page, layout, buttons, editors, grids and columns, menus, HTML,
 * trees, printing, toolbars, navigation, charts, reports, blocks and list templates. Most calls
 * pass only a type; a few pass a string name with the type, as for Page, Label, Object,
 * WebService, Run, ReportAction, Field and IMStatus. Unqualified names resolve first in
 * Galbenia.Web.Script.UI and its enclosing namespaces, then through the System and System.Web.UI
 * usings. Some types, such as Galbenia.Web.Script.Doc.A, are written out in full.
 */
using System;
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
	/*
	 * 用户界面控件标签库.用于标记用户界面上的对象。
	 */

	public class UITagLibrary:TagLibrary
	{
		/*
		 * 构造函数.
		 */
		public UITagLibrary()
		{
            //**页面标签
            RegisterTag("Page", typeof(PageTag));
            // SignalR, Script, Meta and Title register by type alone, while Page above and Label
            // below are given explicit names alongside their PageTag and LabelTag classes.
            RegisterTag(typeof(SignalR));
            RegisterTag(typeof(Script));
            RegisterTag(typeof(Meta));
            // The name Label is paired with LabelTag; TextLabel and HtmlLabel register separately
            // by type.
            RegisterTag("Label", typeof(LabelTag));
            RegisterTag(typeof(Title));
            //布局和面板标签
            RegisterTag(typeof(TextLabel));           
            RegisterTag(typeof(HSpacer));
            RegisterTag(typeof(VSpacer));
            RegisterTag(typeof(SDIPanel));
            RegisterTag(typeof(MDIPanel));
            //按钮标签
            RegisterTag(typeof(Button));
            RegisterTag(typeof(Buttons));
            RegisterTag(typeof(BadgeButton));
            //编辑器标签
            RegisterTag(typeof(TextEdit));
            RegisterTag(typeof(SearchEdit));
            RegisterTag(typeof(PasswordEdit));
            RegisterTag(typeof(NumberEdit));
            RegisterTag(typeof(ButtonEdit));
            RegisterTag(typeof(SelectorEdit)); //服务端选择
            RegisterTag(typeof(DateEdit));
            RegisterTag(typeof(ColorEdit));
            RegisterTag(typeof(MonthEdit));
            RegisterTag(typeof(DateLimitEdit));
            RegisterTag(typeof(DateTimeEdit));
            RegisterTag(typeof(TimeEdit));
            RegisterTag(typeof(SpinEdit));
            RegisterTag(typeof(DropDownEdit));
            RegisterTag(typeof(ImageDropDownEdit));
            RegisterTag(typeof(ColorDropDownEdit));
            RegisterTag(typeof(MemoEdit));
            RegisterTag(typeof(CheckBoxList));
            RegisterTag(typeof(RadioButtonList));
            RegisterTag(typeof(FileEdit));
            RegisterTag(typeof(FileUpload));
            RegisterTag(typeof(MultiFileUpload));
            RegisterTag(typeof(HiddenField));
            RegisterTag(typeof(ImageButton));
            RegisterTag(typeof(CheckBox));
            RegisterTag(typeof(RadioButton));
            RegisterTag(typeof(SwitchButton));
            RegisterTag(typeof(ListItem));
            RegisterTag(typeof(ListBox));
            //表格标签
            RegisterTag(typeof(Grid));
            RegisterTag(typeof(TreeGrid));
            RegisterTag(typeof(VisualGrid));
            //表格列标签
            RegisterTag(typeof(Column));
            RegisterTag(typeof(TextColumn));
            RegisterTag(typeof(NumberColumn));
            RegisterTag(typeof(FiscalColumn));
            RegisterTag(typeof(PercentColumn));
            RegisterTag(typeof(DateColumn));
            RegisterTag(typeof(DateTimeColumn));
            RegisterTag(typeof(SelectorColumn));
            RegisterTag(typeof(CheckBoxColumn));
            RegisterTag(typeof(CheckBoxListColumn));
            RegisterTag(typeof(SwitchButtonColumn));
            RegisterTag(typeof(DropDownColumn));
            RegisterTag(typeof(DropDownCheckColumn));
            RegisterTag(typeof(HyperLinkColumn));
            RegisterTag(typeof(ButtonColumn));
            RegisterTag(typeof(DynamicButtonColumn));
            RegisterTag(typeof(MemoColumn));
            RegisterTag(typeof(DynamicColumn));
            RegisterTag(typeof(MultiSelectColumn));
            RegisterTag(typeof(MultiCheckBoxColumn));
            RegisterTag(typeof(ExpandColumn));
            // ExtensionColumn is written with its Galbenia.Web.Script.UI.Columns namespace, as is
            // BaseInfoColumn at the end; the other column names stand unqualified.
            RegisterTag(typeof(Galbenia.Web.Script.UI.Columns.ExtensionColumn));
            RegisterTag(typeof(RowDeleteColumn));
            RegisterTag(typeof(ImageColumn));
            RegisterTag(typeof(IconColumn));
            RegisterTag(typeof(SvgColumn));
            RegisterTag(typeof(ImageListColumn));
            RegisterTag(typeof(GraphicColumn));
            RegisterTag(typeof(SearchEditColumn));
            RegisterTag(typeof(ProgressColumn));

            // Pager and the panels, buttons and menus below follow the column group without a
            // heading of their own.
            RegisterTag(typeof(Pager));
            RegisterTag(typeof(HPanel));
            RegisterTag(typeof(VPanel));
            RegisterTag(typeof(PanelContainer));
            RegisterTag(typeof(FlowPanel));
            RegisterTag(typeof(FlexBlock));
            RegisterTag(typeof(FlexColumn));
            RegisterTag(typeof(OkButton));
            RegisterTag(typeof(CancelButton));
            RegisterTag(typeof(CloseButton));
            RegisterTag(typeof(OkCancelButton));
            RegisterTag(typeof(SpeedButton));
            RegisterTag(typeof(PrintButton));
            RegisterTag(typeof(MenuBar));
            RegisterTag(typeof(MenuItem));
            RegisterTag(typeof(DynamicMenu));
            RegisterTag(typeof(PopupMenu));
            RegisterTag(typeof(Hotkey));
            //HTML控件
            RegisterTag(typeof(Style));
            RegisterTag(typeof(HtmlPanel));
            RegisterTag(typeof(HtmlLabel));
            // A is taken by full name from Galbenia.Web.Script.Doc.
            RegisterTag(typeof(Galbenia.Web.Script.Doc.A));
            RegisterTag(typeof(Image));
            RegisterTag(typeof(IFrame));
            //页面分页
            RegisterTag(typeof(PageControl));
            RegisterTag(typeof(TabPage));
            RegisterTag(typeof(TabContainer));
            //导航树
            RegisterTag(typeof(TreeView));
            RegisterTag(typeof(TreeNode));
            //异步加载树
            RegisterTag(typeof(LazyTree));         
            // NavTreeNode is registered separately from TreeNode even though it derives from it.
            RegisterTag(typeof(NavTreeView));
            RegisterTag(typeof(NavTreeNode));
            //多线程
            RegisterTag(typeof(ServerStatus));
            // Object is paired with ObjectTag by explicit name.
            RegisterTag("Object", typeof(ObjectTag));
            //打印集控件
            RegisterTag(typeof(CPrintOCX));
            RegisterTag(typeof(CPrintWriteData));
            RegisterTag(typeof(BarcodePrint));
            RegisterTag(typeof(PosPrint));
            RegisterTag(typeof(ExpressPrint));
            RegisterTag(typeof(EScanAction));
            RegisterTag(typeof(BarScale));
            //页面
            RegisterTag(typeof(ServerRedirect));
            //工具栏&导航栏
            RegisterTag(typeof(ToolBar));
            RegisterTag(typeof(ToolButton));
            RegisterTag(typeof(ToolSeperator));
            RegisterTag(typeof(ToolSpacer));
            RegisterTag(typeof(ToolImage));
            RegisterTag(typeof(ToolSpeedButton));
            RegisterTag(typeof(LargeToolBar));
            RegisterTag(typeof(LargeToolButton));
            RegisterTag(typeof(ToolTextButton));
            RegisterTag(typeof(ToolDropDownBox));
            //工具栏子元素
            RegisterTag(typeof(ToolText));
            RegisterTag(typeof(ToolLink));
            RegisterTag(typeof(ControlItem));
            RegisterTag(typeof(CustomToolBar));
            //状态栏
            RegisterTag(typeof(StatusBar));
            RegisterTag(typeof(NavBar));
            RegisterTag(typeof(NavGroup));
            RegisterTag(typeof(SmallNavItem));
            RegisterTag(typeof(LargeNavItem));
            RegisterTag(typeof(CustomNavGroup));
            //HTML编辑器
            RegisterTag(typeof (HtmlEditor));
            //验证码
            RegisterTag(typeof (VerificationCode));
            //图表
            RegisterTag(typeof (Chart));
            //日历
            RegisterTag(typeof(Scheduler));
            RegisterTag(typeof(Calendar));
            RegisterTag(typeof(FlashChart));
            RegisterTag(typeof(ECharts));
            RegisterTag(typeof(MediaPlayer));
            //Web服务调用
            RegisterTag("WebService", typeof(WebServiceTag));
            //RUN标签
            RegisterTag("Run", typeof(Galbenia.Web.Script.Core.RunTag));
            //报表数据
            RegisterTag("ReportAction", typeof(Galbenia.Web.Script.Actions.Report));
            // MasterFields and DetailFields come from Galbenia.Web.Script.Actions. So do Report,
            // registered as ReportAction, and ReportField, registered as Field.
            RegisterTag(typeof(Galbenia.Web.Script.Actions.MasterFields));
            RegisterTag(typeof(Galbenia.Web.Script.Actions.DetailFields));
            RegisterTag("Field", typeof(Galbenia.Web.Script.Actions.ReportField));
            //块布局
            RegisterTag(typeof(HBlock));
            RegisterTag(typeof (Block));
            RegisterTag(typeof (VBlock));
            //新一代控件
            RegisterTag(typeof(ImageDropDownColumn));
            RegisterTag(typeof(ColorDropDownColumn));
            // MusicPlayer is the one type here taken by full name from
            // Galbenia.Web.Script.Content.
            RegisterTag(typeof(Galbenia.Web.Script.Content.MusicPlayer));
            RegisterTag(typeof(ProgressBar));
            RegisterTag(typeof(ImageCropper));
            RegisterTag(typeof(HintBlock));
            RegisterTag(typeof(PopupBlock));
            RegisterTag(typeof(InnerBlock));
            RegisterTag(typeof(VSplitter));
            RegisterTag(typeof(HSplitter));
            // IMStatus is paired with IMStatusTag by name, while IMStatusColumn on the next line
            // uses the type alone.
            RegisterTag("IMStatus",typeof(IMStatusTag));
            RegisterTag(typeof(IMStatusColumn));
            RegisterTag(typeof(DropDownCheckBoxList));
            RegisterTag(typeof(SVGIcon));

            // ListView, ListTemplate and the Data tags after them register as one group.
            RegisterTag(typeof(ListView));
            RegisterTag(typeof (ListTemplate));
            RegisterTag(typeof(DataIndex));
            RegisterTag(typeof(DataText));
            RegisterTag(typeof (DataImage));
            RegisterTag(typeof(DataNumber));
            RegisterTag(typeof(DataTextEdit));
            RegisterTag(typeof(DataNumberEdit));
            RegisterTag(typeof(DataCheckBox));
            RegisterTag(typeof(DataIcon));
            // BaseInfoColumn is qualified with Galbenia.Web.Script.UI.Columns, like
            // ExtensionColumn.
            RegisterTag(typeof (Galbenia.Web.Script.UI.Columns.BaseInfoColumn));
        }
	}
}
