/*
 * Renders a data grid on the server: it writes the HTML frame (outer block, header table, an empty
 * body block, an optional footer table and pagers) and publishes the grid's settings, column
 * parameters, data and client event handler names as script properties for the grid script
 * registered in InitScript. BeginRender opens the frame, picks a bottom pager for paged data
 * sources, loads the saved per-user GridConfigData and renders a top pager. EndRender then applies
 * the column display order, assigns band and column indices, computes widths and height, and
 * writes the header, body, footer and bottom pager. The saved configData is state shared with the
 * column helpers, which read captions, visibility, widths, alignment and formats from it. Fields
 * such as bands, designColumnsDisplayOrder, defultDataOrder, the pager and the overwritten height
 * are only filled during rendering, so the values InitScript emits for them reflect rendering only
 * when rendering has run before it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Web.UI;
using System.Web;
using Microsoft.JScript;

using Galbenia.Web.Validation;
using Galbenia.Web.Script.UI.Configurations;
using Galbenia.Web.Script.UI.Columns;

using Galbenia.Collections;

using Galbenia.Web.Html;
using Galbenia.Web.Script.Serialization;
using static Galbenia.Web.Script.PagerInfo;
using Galbenia.Data;
using static Galbenia.Web.Script.Settings;
using Galbenia.Web.Caches;
using static Galbenia.ConvertUtils;
using Galbenia.Collections.Generic;
using Galbenia.Web.Validation.Validators;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// A server control whose single flat columns collection holds both band columns (header groups
	/// with children) and leaf columns; leaf columns carry data fields and widths, while bands
	/// appear only in the multi-level header and in the bands script list.
	/// </summary>
	[ChildType(new Type[] { typeof(Column) }, TypeName = "Column")]
    public class Grid : WebControl
	{
        // cGridSpace is readonly, so the grid spacing from Settings is fixed at construction; it
        // is later subtracted from an explicit height and, when it is 2 or less, added to the
        // width.
        public Grid()
        {
            this.cGridSpace = Settings.DefaultGridSpace;
            this.Initialize();
           
        }

        // Resolves the default number-digit and grid configurations from the application
        // container; NumberDigit tolerates a null numberConfiguration by returning an empty
        // dictionary.
        protected void Initialize()
        {
           
            numberConfiguration = App.ResolveDefault<INumberDigitConfiguration>();
            gridConfiguration = App.ResolveDefault<IGridConfiguration>();
        }
   
        // With word wrap off the class list gains NoWordWrap, giving "Grid NoWordWrap"; with it on
        // the result is just "Grid".
        protected override string GetCssClass()
        {
            if (wordWrap)
            {
                return cGrid;
            }
            else
            {
                return cGrid + " NoWordWrap";
            }
        }

        // The client script type name is the same constant that is used as the base CSS class.
        protected override string GetScriptTypeName()
		{
            return cGrid;
        }

        // Registers the grid scripts and emits every client setting. Order matters in one place:
        // AddColumnsScript fills columnData before AddDataSourceScript hands it to the pager for
        // the first page. Several values read here (bands, designColumnsDisplayOrder,
        // allColumnWidth, showHScrollBar, defultDataOrder, configData, pager) are produced by
        // BeginRender and EndRender.
        protected override void InitScript()
		{
			base.InitScript();
			
            this.Page.RegisterGalbeniaScriptResourceInclude("js/grid.js");
            this.Page.RegisterGalbeniaScriptResourceInclude("js/controlsEx.js");

            this.AddScriptProperty("visible", Visible, true);

			this.AddScriptProperty("guid", GUID);

            // Grid 基本公共属性
            this.AddScriptProperty("configID", configID, "0");
            this.AddScriptProperty("readOnly", readOnly, true);
            this.AddScriptProperty("dragField", dragField);
            this.AddScriptProperty("primaryKey", primaryKey);
                        
            // modifyOnly is sent only for editable grids; a read-only grid never emits it.
            if (!readOnly)
            {
                this.AddScriptProperty("modifyOnly", modifyOnly, false);
            }

            // rowNoColumnWidth starts at -1, so a width is sent only after a positive value has
            // been assigned.
            if (rowNoColumnWidth > 0)
            {
                this.AddScriptProperty("rowNoColumnWidth", rowNoColumnWidth);
            }

            this.AddScriptProperty("defaultShowEditor", defaultShowEditor, true);
            this.AddScriptProperty("scrollUsePageSize", scrollUsePageSize, Galbenia.Web.Script.Settings.GridDefaultScrollUsePageSize);
            this.AddScriptProperty("rowNoColumnCaption", rowNoColumnCaption);

            this.AddScriptProperty("minHeight", minHeight, 100);
            this.AddScriptProperty("maxHeight", maxHeight, 0);
            this.AddScriptProperty("autoHeight", autoHeight);
            this.AddScriptProperty("needSummary", NeedSummary, false);
            this.AddScriptProperty("useCustomScrollBar", useCustomScrollBar, false);
            // strongFocus is sent as false whenever autoHeight is on, whatever StrongFocus was set
            // to.
            this.AddScriptProperty("strongFocus", strongFocus && !autoHeight, true);

            // Grid 基本参数
            this.AddScriptProperty("showHeader", showHeader, true);
            this.AddScriptProperty("maxHeaderLevel", maxHeaderLevel, 1);
            this.AddScriptProperty("showFooter", showFooter, false);
            this.AddScriptProperty("showRowNo", showRowNo, true);
            this.AddScriptProperty("reportRowNo", reportRowNo, true);
            this.AddScriptProperty("showLines", showLines, true);
            this.AddScriptProperty("hideSelection", hideSelection, false);
            this.AddScriptProperty("frozenColumnCount", frozenColumnCount, 0);
            this.AddScriptProperty("allowSort", allowSort, false);
            this.AddScriptProperty("clientSort", clientSort, false);
            this.AddScriptProperty("afterCreateRows", AfterCreateRows, false);
            this.AddScriptProperty("allowConfig", allowConfig, Galbenia.Web.Script.Settings.GridDefaultAllowConfig);
            this.AddScriptProperty("allowPopup", allowPopup);
            this.AddScriptProperty("allowFrozen", allowFrozen);
            this.AddScriptProperty("allowCopy", allowCopy, Galbenia.Web.Script.Settings.GridDefaultAllowCopy);
            this.AddScriptProperty("allowFilter", allowFilter, Galbenia.Web.Script.Settings.GridDefaultAllowFilter);
            this.AddScriptProperty("allowDrag", allowDrag);
            this.AddScriptProperty("allowResize", allowResize, Galbenia.Web.Script.Settings.GridDefaultAllowResize);
            this.AddScriptProperty("rowNoMaxWidth", RowNoMaxWidth, 0);
            this.AddScriptProperty("dropDownNumericButton", pagerDropDownNumericButton, Galbenia.Web.Script.Settings.GridPagerDropDownNumericButton);
            // allowCollection needs both the property and a true flag in the request context; see
            // AddCollectionScript.
            AddCollectionScript();

            // Grid 外观
            this.AddScriptProperty("showRowIndicator", showRowIndicator, Galbenia.Web.Script.Settings.GridDefaultShowRowIndicator);
            this.AddScriptProperty("showScrollBar", showScrollBar, true);
            this.AddScriptProperty("showHScrollBar", showHScrollBar, false);
            // When showScrollBar is set, GetAllColumnWidth has already added the 17-pixel vertical
            // scroll bar, so it is removed again here: a 40-pixel row-number column plus two
            // 90-pixel columns plus 17 gives 237, and 220 is emitted.
            this.AddScriptProperty("allColumnWidth", allColumnWidth - (showScrollBar ? cVScrollBarWidth : 0), 0);
            this.AddScriptProperty("showPrintSummaryText", showPrintSummaryText, true);

            this.AddScriptProperty("pagerInnerBlockID", pagerInnerBlockID);

            // 复制粘贴行数设置提示文本
            this.AddScriptProperty("replaceCopyRowsDoubleText", replaceCopyRowsDoubleText, "复制成两行");
            this.AddScriptProperty("replaceCopyRowsMultiText", replaceCopyRowsMultiText, "复制成多行");

            // The page size sent to the client is derived from the display row count, the default
            // row count or the pager page size, in that order of preference.
            this.AddPageSizeScript();
            this.AddScriptProperty("pagerPageSizeChangeLoadData", pagerPageSizeChangeLoadData, false);
            
            this.AddScriptProperty("defaultRowCount", defaultRowCount, -1);
            this.AddScriptProperty("maxRowCount", maxRowCount, -1);

            // 列表头
            this.AddScriptProperty("bands", bands);
            // Must run before AddDataSourceScript, because it fills columnData, which the pager
            // uses to build the first page of items.
            this.AddColumnsScript();

            // 原始数据
            this.AddDataSourceScript();
            // LazyPageItem is backed by asyncItemCount; CreatePager copies the same value to the
            // pager.
            this.AddScriptProperty("lazyPageItem", LazyPageItem, false);

            // 保存的设置
            this.AddScriptProperty("configData", configData);

            // designColumnsDisplayOrder is set only by HandleColumnsDisplayOrder when the column
            // order setting is enabled; otherwise it stays null.
            this.AddScriptProperty("designColumnsDisplayOrder", designColumnsDisplayOrder);

            this.AddScriptProperty("textColor", textColor);

            // 右键菜单ID
            this.AddScriptProperty("popupMenu", popupMenu);
            this.AddScriptProperty("needRowIndex", needRowIndex, false);
            this.AddScriptProperty("wordWrap", wordWrap, false);
            this.AddScriptProperty("useCustomRendering", useCustomRendering, false);
                        
            // useEvenRowColor defaults to true, but it is sent only after the UseEvenRowColor
            // setter has run and set IsSetEvenRowColor.
            if (IsSetEvenRowColor)
            {
                this.AddScriptProperty("useEvenRowColor", useEvenRowColor);
            }

            this.AddScriptProperty("useEvenHeaderColor", useEvenHeaderColor, false);
            this.AddScriptProperty("useHoverRowColor", useHoverRowColor, true);
            this.AddScriptProperty("hoverRowColor", hoverRowColor, "");
            this.AddScriptProperty("allowSubtotal", allowSubtotal, false);

            // Each On* value is a string handed to AddScriptEvent under the client event name
            // given first; handlers that were never assigned stay null.
            this.AddScriptEvent("drop", onDrop);
            this.AddScriptEvent("copyRowsEvent", onCopyRowsEvent);
            this.AddScriptEvent("copyRowsVisibleEvent", onCopyRowsVisibleEvent);
            this.AddScriptEvent("fullColumnEvent", OnFullColumnEvent);
            this.AddScriptEvent("selectionBeforeChanged", onSelectionBeforeChanged);
            this.AddScriptEvent("selectionColumnChanged", onSelectionColumnChanged);
            this.AddScriptEvent("selectionChanged", onSelectionChanged);
            this.AddScriptProperty("selectionDelayTimer", SelectionDelayTimer, 0);

            this.AddScriptEvent("beforeDataBind", onBeforeDataBind);
            this.AddScriptEvent("afterDataBind", onAfterDataBind);
            this.AddScriptEvent("rowEnterPress", onRowEnterPress);
            this.AddScriptEvent("rowKeyDown", onRowKeyDown);
            this.AddScriptEvent("rowClick", onRowClick);
            this.AddScriptEvent("activeCell", this.OnActiveCell);
            this.AddScriptEvent("rowDblClick", onRowDblClick);
            this.AddScriptEvent("rowMouseHover", onRowMouseHover);
            // The hover delay defaults to cDefaultMouseHoverTime, 200, which is also the field
            // initializer of mouseHoverTime.
            this.AddScriptProperty("mouseHoverTime", mouseHoverTime, cDefaultMouseHoverTime);
            this.AddScriptEvent("bodyMouseOut", onBodyMouseOut);
            this.AddScriptEvent("change", onChange);
            this.AddScriptEvent("focus", onFocus);
            this.AddScriptEvent("getRowNo", onGetRowNo);
            this.AddScriptEvent("cellBeginEdit", onCellBeginEdit);
            this.AddScriptEvent("afterRowFormulaCalc", onAfterRowFormulaCalc);
            this.AddScriptEvent("rowRendering", onRowRendering);
            this.AddScriptEvent("cellRendering", onCellRendering);
            this.AddScriptEvent("newRecord", onNewRecord);
            this.AddScriptEvent("rowDeleting", onRowDeleting);
            this.AddScriptEvent("rowDeleted", onRowDeleted);
            this.AddScriptEvent("pagerPageBeforeChanged", onPagerPageBeforeChanged);
            this.AddScriptEvent("noPagerAfterSort", onNoPagerAfterSort);
            this.AddScriptEvent("pagerBeforeSort", onPagerBeforeSort);
            this.AddScriptEvent("focusedColumnChanged", onFocusedColumnChanged);
            this.AddScriptEvent("summaryLoaded", onSummaryLoaded);
            this.AddScriptEvent("summaryChanged", onSummaryChanged);
            this.AddScriptEvent("getLoadedItems", onGetLoadedItems);
            this.AddScriptEvent("contextMenu", onContextMenu);
            this.AddScriptEvent("multiSelecting", onMultiSelecting);
            this.AddScriptEvent("multiSelected", onMultiSelected);
            this.AddScriptEvent("popuping", onPopuping);
            this.AddScriptEvent("afterResetConfig", onAfterResetConfig);
            this.AddScriptEvent("rowNoHeaderConfig", onRowNoHeaderConfig);
                
            this.AddScriptEvent("getFooterHTML", this.OnGetFooterHTML);

            this.AddScriptProperty("columnExpands", columnExpands);
            this.AddScriptProperty("dataGroupField", DataGroupField);

            this.AddScriptProperty("caption", Caption);
            this.AddScriptProperty("copyRows", copyRows, false);
            this.AddScriptProperty("showFullColumn", showFullColumn, true);
            this.AddScriptProperty("showExcelExport", showExcelExport, true);
            this.AddScriptProperty("showAddRow", showAddRow, false);
            this.AddScriptProperty("showDelRow", showDelRow, false);
            this.AddScriptProperty("showLocate", showLocate, true);
            this.AddScriptProperty("allowContextMenu", allowContextMenu, true);

            this.AddScriptProperty("firstRefreshFormula", firstRefreshFormula, false);
            this.AddScriptProperty("allowMulFilter", allowMulFilter, false);
        }

        // Reads the context item __gridDataCollection as text and parses it as a boolean. A
        // missing item becomes an empty string, which fails to parse and leaves isCollection
        // false; any text other than a boolean literal does the same. The client flag is on only
        // when the item parses as true and AllowCollection is set.
        private void AddCollectionScript()
        {
            bool isCollection = false;
            object obj = this.Context["__gridDataCollection"];
            bool.TryParse(obj == null ? "" : obj.ToString(), out isCollection);
            this.AddScriptProperty("allowCollection", isCollection && allowCollection, false);
        }

        // Chooses the client page size: DisplayRowCount if positive, else DefaultRowCount, which
        // GetPagerPageSize computes when AutoDefaultRowCount is on. A result of 1 or less falls
        // back to a positive PagerPageSize, else to cDefaultPageSize. Example: DisplayRowCount 0,
        // DefaultRowCount 1 and PagerPageSize 0 give cDefaultPageSize.
        private void AddPageSizeScript()
        {
            int pageSize = displayRowCount > 0 ? displayRowCount : DefaultRowCount;
            if (pageSize <= 1) {
                pageSize = pagerPageSize > 0 ? pagerPageSize : cDefaultPageSize;
            }
            this.AddScriptProperty("pageSize", pageSize);
        }

        // Without a pager the whole data source is emitted. With a pager only its first page of
        // items is sent, ordered by the column default sort and shaped by columnData. The pager
        // field is set only by CreatePager during rendering, so rendering decides which branch
        // runs.
        protected virtual void AddDataSourceScript()
        {
            if (pager == null) {
                this.AddScriptProperty("dataSource", dataSource);

                // For editable grids the runtime type of the data source is registered for
                // validation; read-only grids and a null source skip this.
                if (!readOnly && dataSource != null)
                {
                    this.AddValidationType(dataSource.GetType());
                }
            }
            else
            {
                this.AddScriptProperty("pagerId", pager.ID);
                // defultDataOrder is null when no column declares a SortOrder with a DataField.
                this.AddScriptProperty("dataSource", pager.GetDataSourceFirstPageItemList(defultDataOrder, columnData));
                this.AddScriptProperty("columnExpands", PagerInfoExtensions.GetDataSourceColumnExpands(dataSource));

                // Cell merging is allowed only for read-only grids; an editable grid with an
                // IPagerDataCellMerge source throws ScriptException here.
                if ((dataSource is IPagerDataCellMerge)) {
                    if (!this.ReadOnly)
                    {
                        throw new ScriptException("只有只读的Grid才支持 IPagerDataCellMerge");
                    }
                    this.AddScriptProperty("cellMergeItems", PagerInfo.GetDataSourceCellMergeItems(dataSource));
                }
            }
        }
           

        // Builds the columnsParams list from leaf columns only; band columns with children are
        // skipped because they are sent in the bands list.
        private void AddColumnsScript()
        {
            ValidationRule columnValidation = null;
            // A required grid with a DataField registers one not-empty rule for that field through
            // context.SetValidation, and each leaf column is then offered that rule through
            // CheckAddValidation.
            if (this.required && !string.IsNullOrEmpty(this.DataField))
            {
                columnValidation = this.context.SetValidation(this.DataField, new NotEmptyAttribute());
            }

            int length = this.columns.Count;
            ArrayList columnsSettings = new ArrayList(length);
            for (int i = 0; i < length; i++) {
                Column column = this.columns[i];
                if (!column.HasChildren) {                   
                    IHashObject param = column.GetCreateParams();

                    // Only the first column for a given DataField records a ColumnDetail; later
                    // duplicates and columns with a null DataField add no entry but still send
                    // their parameters.
                    if (column.DataField != null && !columnData.ContainsKey(column.DataField))
                    {
                        // The column's properties parameter, or an empty dictionary when it is
                        // absent, is stored as a JSON string together with the column's script
                        // type name.
                        string propertys = DictionaryToJson(param.GetValue("properties",
                            new System.Collections.Generic.Dictionary<string, object>()));
                        columnData[column.DataField] = new ColumnDetail { Propertys = propertys, ScriptTypeFullName = column.ScriptTypeFullName };
                    }
                    columnsSettings.Add(param);

                    if (columnValidation != null) {
                        column.CheckAddValidation(columnValidation);
                    }
                }
            }
            this.AddScriptProperty("columnsParams", columnsSettings);
        }

        // Serializes with JavaScriptSerializer; any exception is swallowed and an empty string is
        // returned, so a column whose properties cannot be serialized still renders.
        private static string DictionaryToJson(System.Collections.Generic.Dictionary<string, object> dic)
        {
            System.Web.Script.Serialization.JavaScriptSerializer jsonSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            try
            {
                return jsonSerializer.Serialize(dic);
            }
            catch (Exception)
            {
                return "";
            }
        }
        

        // Walks the flat column list, which must place every band before its children, because a
        // band reads its parent's Index and RootBandIndex. Band columns get consecutive band
        // indices and leaf columns get their own consecutive indices. Example: [A band, a1, a2, B]
        // gives band A index 0, a1 index 0, a2 index 1 and B index 2, and a1 and a2 get BandIndex
        // 0 and RootBandIndex 0.
        private void InitColumns()
		{
            int length = this.columns.Count;

            ArrayList bands = new ArrayList(length);

            // 普通列索引
            int index = 0;

            // 列表头索引
            int bandIndex = 0;

			for (int i = 0; i < length; i++) {
				Column column = this.columns[i];

                // At most one column may declare a sort order with a DataField; a second one
                // throws InvalidOperationException. The single match becomes the default order
                // passed to the pager.
                if (column.SortOrder != ColumnSortOrder.None && !string.IsNullOrEmpty(column.DataField)) {
                    // defult sort
                    if (this.defultDataOrder != null) {
                        throw new System.InvalidOperationException("只支持在一个列设置 SortOrder 属性");
                    }
                    this.defultDataOrder = new DataOrder(column.DataField, column.SortOrder == ColumnSortOrder.Ascending);
                }

                if (column.HasName) {
                    this.foundColumnExpand = true;
                }

				if (column.HasChildren) {
                    _ScriptGridBand band = new _ScriptGridBand();
                    band.index = bandIndex;
                    band.name = column.Name;
                    band.caption = column.Caption;
                    band.reportField = column.ReportField;

                    // A nested band records its parent band's index (the parent's Index, assigned
                    // when the parent was visited) and its root band index; a top-level band keeps
                    // -1 for both in the script object.
                    if (column.ParentColumn != null) {
                        band.rootBandIndex = column.ParentColumn.RootBandIndex;
                        band.parentBandIndex = column.ParentColumn.Index;
                    }
                    bands.Add(band);

					// Children inherit this band's index; their root is this band for a top-level
					// band, or the parent's root for a nested one.
					foreach (Column child in column.Children) {
                        child.BandIndex = bandIndex;
                        child.RootBandIndex = column.ParentColumn == null ? bandIndex : column.ParentColumn.RootBandIndex;

                        if (child.HasName) {
                            this.foundColumnExpand = true;
                        }
                    }

                    // A band's Index is its band index, not a leaf column index; nested bands read
                    // it as parentBandIndex.
                    column.Index = bandIndex;
					
					if (column.ParentColumn == null) {
                        column.RootBandIndex = bandIndex;
                    }                    
                    bandIndex++;
				} else {
                    column.Index = index;
                    index++;
                }
            }
            
            // bands
            this.bands = bands;
        }

        // Opens the outer GridBlock div and prepares state used later: the pager position, the
        // saved configuration and the top pager. The inner div opened last is closed after the
        // grid body in EndRender, and the outer div after the bottom pager.
        protected override void BeginRender(HtmlTextWriter writer)
		{
            //设置外层框的定位
            writer.WriteBeginDiv();

            if (!this.Visible) {
                writer.WriteVisibleAttribute(false);
            }

            // Size styles are written only for dimensions that were explicitly assigned; Height
            // 300 and Width 500 give "height:300px;width:500px;" and add the Flex0 class.
            string style = "";
            if (isSetHeight)
            {
                style = string.Format("height:{0}px;", _height);
            }
            if (isSetWidth)
            {
                style += string.Format("width:{0}px;", this._width);
            }

            string className = "GridBlock";
            if (!string.IsNullOrEmpty(style))
            {
                className = HtmlUtils.JoinCssClass(className, "Flex0");
                writer.WriteStyleAttribute(style);
            }
            writer.WriteClassAttribute(className);

            // A paged data source with no pager position set gets a bottom pager.
            if (pagerPosition == PagerPosition.None && (dataSource is IPagerDataSource))
            {
                pagerPosition = PagerPosition.Bottom;
            }

            // Saved settings are keyed by GUID, an underscore and ConfigID. They must load here,
            // before EndRender's column helpers and GetPagerPageSize read configData.
            if (SaveConfig) {
                configData = GridConfig.LoadData(GUID + "_" + configID);
            }

            // The top pager is rendered before the grid frame for Top, TopAndBottom and
            // LeftAndRight.
            if ((pagerPosition == PagerPosition.Top) || (pagerPosition == PagerPosition.TopAndBottom)
                || (pagerPosition == PagerPosition.LeftAndRight))
            {
                this.pager2 = CreatePager(writer, "PagerTop", "pager2");
            }
            base.BeginRender(writer);
            writer.WriteBeginDiv();
        }

        public string Caption
        {
            get { return this.caption; }
            set { this.caption = value; }
        }

        public string DataGroupField { get; set; }

        public string ConfigID
        {
            get { return this.configID; }
            set { this.configID = value; }
        }


        public bool LazyPageItem
        {
            get { return this.asyncItemCount; }
            set { this.asyncItemCount = value; }
        }

        public bool AfterCreateRows
        {
            get { return this.afterCreateRows; }
            set { this.afterCreateRows = value; }
        }

        protected GridConfigData ConfigData
        {
            get { return this.configData; }
        }

        // An empty hook for subclasses, called in EndRender after the body is processed and before
        // the column order and indices are settled, so columns changed here are still reordered
        // and indexed.
        protected virtual void DoConfigColumns()
        {
        }

        // Settles columns and sizes before writing anything: InvokeBody, then the subclass hook,
        // then display-order handling, then InitColumns, which must follow the reordering because
        // indices follow list order. GetAllColumnWidth also hides the delete columns of read-only
        // grids before widths are summed.
        protected override void EndRender(HtmlTextWriter writer)
		{
           
            this.InvokeBody(writer);
            this.DoConfigColumns();
            this.HandleColumnsDisplayOrder();
            this.InitColumns();
            this.allColumnWidth = this.GetAllColumnWidth(false);
            this.showHScrollBar = false;

            // Resizing needs the vertical scroll bar; without it resizing is switched off. With it
            // a horizontal scroll bar is enabled, and the header and footer tables get a fixed
            // width.
            if (this.allowResize)
            {
                if (!this.showScrollBar)
                {
                    this.allowResize = false;
                }
                if (this.allowResize)
                {
                    this.showHScrollBar = true;
                }
            }

            // Must follow the scroll bar decision because NonBodyHeight counts the horizontal bar.
            // It overwrites _height, so later reads of Height, including GetPagerPageSize when the
            // bottom pager and the script are built, see this computed value rather than the one
            // assigned.
            this._height = this.GetDisplayBodyHeight();
            base.EndRender(writer);

            // Goes through the Width setter, so isSetWidth becomes true; the size style has
            // already been written in BeginRender.
            Width += GetMarginSpace();

           
            this.DoRenderGridBody(writer);
            writer.WriteEndTag();
            
            // The bottom pager is rendered after the grid frame for Bottom, TopAndBottom and
            // LeftAndRight, so TopAndBottom and LeftAndRight each produce two pagers.
            if ((this.pagerPosition == PagerPosition.Bottom) || (this.pagerPosition == PagerPosition.TopAndBottom)
                || (this.pagerPosition == PagerPosition.LeftAndRight))
            {
                this.pager1 = this.CreatePager(writer, "PagerBottom", "pager1");
            }
          
            writer.WriteEndTag();
        }

        // Header and footer tables get a fixed width, such as "width:237px;", only with a
        // horizontal scroll bar; otherwise null is passed as their style. The GridBody div is
        // written empty.
        private void DoRenderGridBody(HtmlTextWriter writer)
        {
            string headerBodyWidth = showHScrollBar ? "width:" + allColumnWidth + "px;" : null;
            int bodyExHeight = 0;

            if (showHeader) {
                this.DoRenderGridHeader(writer, headerBodyWidth);
                bodyExHeight += cDefaultGridHeaderHeight;
            }

            if (showFooter) {
                bodyExHeight += cFooterHeight;
            }

            writer.WriteBeginDiv();
            writer.WriteClassAttribute("GridBody");
            writer.WriteEndTag();
            
            // DoRenderGridFooter opens the GridFooterBar div without closing it; this end tag
            // closes it.
            if (this.showFooter)
            {
                this.DoRenderGridFooter(writer, headerBodyWidth);
                writer.WriteEndTag();
            }
        }

        private void DoRenderGridHeader(HtmlTextWriter writer, string width)
        {
            writer.WriteBeginDiv();
            writer.WriteClassAttribute("GridHeaderBar");
            this.RenderHeader(writer, width);
            writer.WriteEndTag();
        }

        private void DoRenderGridFooter(HtmlTextWriter writer, string width)
        {
            writer.WriteBeginDiv();
            writer.WriteClassAttribute("GridFooterBar");
            this.RenderFooter(writer, width);
        }

        // Spacing of 2 or less is added to the width and larger spacing adds nothing: 2 gives 2
        // and 5 gives 0.
        private int GetMarginSpace()
        {
            if (cGridSpace <= 2)
            {
                return cGridSpace;
            }
            return 0;
        }

        // Height here is the explicit height or 0. With none, the height is the non-body part plus
        // rows times row height plus 1; the row count is DisplayRowCount or, if that is not
        // positive, the defaultRowCount field rather than the DefaultRowCount property. With no
        // footer or horizontal bar, 10 rows of 24 pixels give 20 + 240 + 1 = 261. An explicit
        // height has the grid spacing subtracted instead. Any result at or below MinHeight (100 by
        // default) returns MinHeight.
        private int GetDisplayBodyHeight()
        {
            int bodyHeight = Height;
            if (bodyHeight == 0)
            {
                bodyHeight = NonBodyHeight + 
                    (((this.displayRowCount > 0) ? this.displayRowCount : this.defaultRowCount) * this.defaultRowHeight + 1);
            }
            else
            {
                bodyHeight -= cGridSpace;
            }

            if (bodyHeight <= minHeight)
            {
                return minHeight;
            }
            
            return bodyHeight;
        }

        // The header is 20, plus 17 for a horizontal scroll bar and 21 for a footer, so at most
        // 58.
        private int NonBodyHeight{

            get { return cDefaultGridHeaderHeight + (showHScrollBar ? cHScrollBarHeight : 0) + (showFooter ? cFooterHeight : 0); }
        }

        // A width of -1 writes a col without a width; it is used for the scroll bar slot.
        private static void WriteColWidth(HtmlTextWriter writer, int width)
        {
            writer.WriteBeginTag("col");
            if (width > -1)
            {
                writer.WriteWidthAttribute(width);
            }
            writer.WriteEndTag();
        }

        // A one-level header is a single row. Deeper headers add a colgroup with one col per
        // visible leaf column, plus the row-number and scroll bar slots, so that spanning band
        // cells line up with the leaf widths.
        private void RenderHeader(HtmlTextWriter writer, string width)
		{
            bool isOneLevel = maxHeaderLevel == 1;

            writer.WriteBeginTable();
            writer.WriteClassAttribute("GridHeader");
            writer.WriteTableAttribute(0, 0, 0);
            writer.WriteStyleAttribute(width);
            if (!isOneLevel) {
                writer.WriteBeginTag("colgroup");
                // The colgroup id is the client id followed by _colgroup.
                writer.WriteIdAttribute(this.ClientID + "_colgroup");
                if (showRowNo)
                {
                    WriteColWidth(writer, RowNoColumnWidth);
                }

                foreach (Column column in columns)
                {
                    if (!column.HasChildren && column.RealVisible)
                    {
                        WriteColWidth(writer, column.RealWidth);
                    }
                }

                if (showScrollBar)
                {
                    WriteColWidth(writer, -1);
                }

                writer.WriteEndTag();
            }

            if (isOneLevel) {
                writer.WriteBeginTr();
                writer.WriteClassAttribute("GridHeaderRow");

                if (showRowNo) {
                    this.RenderRowNoHeader(writer, 1);
                }

                foreach (Column column in this.columns) {
                    column.RenderTag(writer);
                }

                if (showScrollBar) {
                    this.RenderScrollBarHeader(writer, 1);
                }
                writer.WriteEndTag();
            }
			else {
                // multi-level head
                for (int i = 1; i <= maxHeaderLevel; i++) {
                    writer.WriteBeginTr();
                    writer.WriteClassAttribute("GridHeaderRow");

                    // The row-number and scroll bar cells appear only in the first row and span
                    // all header levels.
                    if ((i == 1) && showRowNo) {
                        this.RenderRowNoHeader(writer, maxHeaderLevel);
					}
					
					// Each header row renders only the columns whose Level equals that row's
					// number.
					foreach (Column column in columns) {
                        if (column.Level == i) {
                            column.RenderTag(writer);
                        }
                    }

                    if (i == 1 && showScrollBar) {
                        this.RenderScrollBarHeader(writer, maxHeaderLevel);
                    }

                    writer.WriteEndTag();
                }
            }

            writer.WriteEndTag();
		}

        public bool DefaultShowEditor {
            get { return this.defaultShowEditor; }
            set { this.defaultShowEditor = value; }
        }

        public bool ScrollUsePageSize {
            get { return this.scrollUsePageSize;}
            set { this.scrollUsePageSize = value; }
        }

        public bool ShowQueryTips {
            get { return this.showQueryTips; }
            set { this.showQueryTips = value;  }
        }

        // Uses an explicit positive width, else 40, and then lets a saved width under the name
        // rowNo override it when resizing is allowed; an unset width with a saved 55 gives 55.
        public int RowNoColumnWidth
        {
            get
            {
                int defaultWidth = rowNoColumnWidth > 0 ? rowNoColumnWidth : cDefaultRowNoColumnWidth;        
                return GetColumnWidth("rowNo", defaultWidth);
            }
            set { this.rowNoColumnWidth = value; }
        }

        public string RowNoColumnCaption
        {
            get { return this.rowNoColumnCaption; }
            set { this.rowNoColumnCaption = value; }
        }

        public bool AllowSubtotal{
            get { return this.allowSubtotal; }
            set { this.allowSubtotal = value; }
        }

        public string PrimaryKey{
            get { return this.primaryKey; }
            set { this.primaryKey = value; }
        }

        public string DragField
        {
            get { return this.dragField; }
            set { this.dragField = value; }
        }

        public string OnGetFooterHTML { get; set; }

        public bool AllowCollection{
            get { return this.allowCollection; }
            set { this.allowCollection = value; }
        }

        private static int GetScrollBarColumnWidth()
        {
            return 16;
        }

        private void RenderRowNoHeader(HtmlTextWriter writer, int rowSpan)
        {
            // The row-number header cell is centred, uses RowNoColumnCaption, and spans rowSpan
            // header rows.
            Column.DoRenderHeader(writer, null, true, RowNoColumnWidth, "center", 
                this.RowNoColumnCaption, rowSpan, 1);
      }

        private void RenderScrollBarHeader(HtmlTextWriter writer, int rowSpan)
        {
            // The scroll bar filler cell has no width and no caption, and spans the same rows as
            // the row-number cell.
            Column.DoRenderHeader(writer, null, true, -1, "center", null, rowSpan, 1);
        }

        // Writes one footer row matching the header slots: a row-number cell, one cell per leaf
        // column and a scroll bar cell. The two final end tags close the row and then the table.
        private void RenderFooter(HtmlTextWriter writer, string width)
        {
            writer.WriteBeginTable();
            writer.WriteClassAttribute("GridFooter");
            writer.WriteTableAttribute(0, 0, 0);
            
            writer.WriteStyleAttribute(width);
           
            writer.WriteBeginTr();
            writer.WriteClassAttribute("GridFooterRow");
            if (showRowNo)
            {
                // The row-number cell shows SummaryText and gets content only when that text is
                // non-empty.
                DoRenderFooter(writer, true, RowNoColumnWidth, !string.IsNullOrEmpty(summaryText), summaryText, null);
            }

            foreach (Column column in columns)
            {
                // Delete columns get an empty cell. Every other leaf column renders its own footer
                // content, and hidden columns still get a cell, marked through the visible
                // attribute.
                if (!column.HasChildren) {
                    bool hasText = true;
                    if (column is RowDeleteColumn) {
                        hasText = false;
                    }
                    DoRenderFooter(writer, column.RealVisible, column.RealWidth, hasText, null, column);
                }
            }

            if (showScrollBar)
            {
                DoRenderFooter(writer, true, -1, false, null, null);
            }
            writer.WriteEndTag();
            writer.WriteEndTag();
        }

        // Always writes one td; visibility and width go into attributes. Content comes from the
        // static Column helper with the given text when no column is passed, and from the column
        // itself otherwise.
        private static void DoRenderFooter(HtmlTextWriter writer, bool visible, int width, bool hasText, string text, 
            Column column)
        {
            writer.WriteBeginTd();
            writer.WriteClassAttribute("GridFooterCell");
            writer.WriteVisibleAttribute(visible);
            if (width > -1)
            {
                writer.WriteWidthAttribute(width);
            }

            if (hasText) {
                if (column == null) {
                    Column.DoRenderFooterContent(writer, text);
                } else {
                    column.InternalRenderFooterContent(writer, text);
                }
            }
            writer.WriteEndInlineTag();
        }

        // Creates a pager through the overridable factory and stores it in the pager field that
        // AddDataSourceScript checks later. It names the pager after the grid id (id grid1 with
        // pager2 gives grid1_pager2), copies the grid's pager settings and writes its markup
        // without script; RegisterInitScript writes its init script later. With two pagers the
        // field ends up holding the bottom one.
        private Pager CreatePager(HtmlTextWriter writer, string cssClass, string id)
        {
            pager = this.CreatePager(this);
            pager.CssClass = cssClass;
            pager.ID = string.Format("{0}_{1}", this.ID, id);
            pager.DataSource = this.DataSource;

            pager.Target = this.ID;
            pager.TargetConfigID = this.ConfigID;

            // The pager shows a summary when the grid footer is shown or PagerHasSummary is set.
            pager.HasSummary = showFooter || PagerHasSummary;

            int pageSize = this.GetPagerPageSize();
            // A non-positive page size leaves the pager's own page size untouched.
            if (pageSize > 0) {
                pager.PageSize = pageSize;
            }

            pager.PagerPageSizeChangeLoadData = this.pagerPageSizeChangeLoadData;
            pager.LazyPageItem = LazyPageItem;
            pager.ShowAll = PagerShowAll;
            pager.ShowBaseInfoExpand = PagerShowBaseInfoExpand;
            pager.HasReportFormula = this.pagerHasReportFormula;
            pager.SaveQueryParams = PagerSaveQueryParams;
            pager.ShowItemCount = PagerShowItemCount;
            pager.NumericButtonCount = PagerNumericButtonCount;

            pager.ShowRefreshButton = PagerShowRefreshButton;
            pager.ShowGotoButton = PagerShowGotoButton;
            pager.MaxPageSize = MaxPageSize;
            pager.ShowQueryTips = this.ShowQueryTips;

            pager.AutoFocus = PagerAutoFocus;
            pager.SummaryLabel = this.PagerSummaryLabel;

            pager.RenderTagWithoutScript(writer);
            return pager;
        }

        // Override to supply a derived pager type; both pager positions are built through this
        // method.
        protected virtual Pager CreatePager(Grid grid)
        {
            return new Pager(grid);
        }

        /// <summary>
        /// 获取实际显示的分页数量
        /// </summary>
        /// <returns>The pager page size.</returns>
        int GetPagerPageSize()
        {
            // A saved page size wins when both it and MaxPageSize are positive, capped at the
            // maximum: a saved 100 with a maximum of 50 gives 50.
            if (this.configData != null && this.configData.PageSize > 0 && this.MaxPageSize > 0) {
                return Math.Min(this.configData.PageSize, this.MaxPageSize);
            }

            // Automatic sizing fits rows into an explicit height. It subtracts the non-body
            // height, 1 and the 17-pixel bar, takes off 30 more when filtering is allowed, then
            // divides by the row height. Example: height 300, no footer or horizontal bar,
            // filtering on, row height 24 gives 300 - 20 - 1 - 17 - 30 = 232, and (232 + 1) / 24 =
            // 9. Fewer than 2 rows returns 2.
            if (AutoPagerPageSize || AutoDefaultRowCount)
            {
                int height = this.Height;
                if (height > 0) {
                    int bodyHeight = height - NonBodyHeight - 1 - cVScrollBarWidth;
                    if (AllowFilter) {
                        bodyHeight -= 30;
                    }
                    int pageSize = (bodyHeight + 1) / this.defaultRowHeight;
                    if (pageSize <= 1) {
                        return 2;
                    }
                    return pageSize;
                }
            }
            // Otherwise, or when the height is 0, PagerPageSize is returned, and it may be 0.
            return pagerPageSize;
        }

        public override void RegisterInitScript(HtmlTextWriter writer)
        {
            // The grid's own init script comes first, then the top pager's and then the bottom
            // pager's, for whichever pagers were created.
            base.RegisterInitScript(writer);

            if (this.pager2 != null)
            {
                this.pager2.RegisterInitScript(writer);
            }
            if (this.pager1 != null)
            {
                this.pager1.RegisterInitScript(writer);
            }
        }

        // Has a side effect: in read-only grids every RowDeleteColumn is hidden. It sums the
        // visible leaf widths (design or real), then adds the row-number width and 17 for the
        // vertical bar. Row numbers on, two 90-pixel columns and a scroll bar give 40 + 180 + 17 =
        // 237.
        private int GetAllColumnWidth(bool isDesignWidth)
		{
			int width = 0;

			foreach (Column column in this.columns) {
				if (readOnly && column is RowDeleteColumn) {
					column.Visible = false;
				}

				if (column.RealVisible && !column.HasChildren) {
					width += isDesignWidth ? column.DesignWidth : column.RealWidth;
				}
			}

			return (showRowNo ? this.RowNoColumnWidth : 0) + width + (showScrollBar ? cVScrollBarWidth : 0);
		}

        public Column AddColumn()
        {
            Column column = new Column(this);
            this.AddColumn(column);
            return column;
        }

        public void AddColumn(Column column)
        {
            // SetGrid runs before the column enters the collection, for both adding and inserting.
            column.SetGrid(this);
            this.columns.Add(column);
        }

		public void InsertColumn(int index, Column column)
		{
			column.SetGrid(this);
			this.columns.Insert(index, column);
		}

        internal int MaxLevel
        {
            get { return this.maxHeaderLevel; }
        }

        // Only ever raises the header depth, so the deepest level reported wins; the depth starts
        // at 1.
        internal void SetMaxLevel(int level)
        {
            if (maxHeaderLevel < level) {
                maxHeaderLevel = level;
            }
        }
        
        // isSetWidth and isSetHeight record explicit assignment; BeginRender writes a size style
        // only for dimensions that were set.
        private int _width;
        private bool isSetWidth = false;
        public int Width
        {
            get { return _width; }
            set { 
                this.isSetWidth = true;
                this._width = value;     
            }
        }

        private int _height;
        private bool isSetHeight = false;
        public int Height
        {
            get { return _height; }
            set { 
                this._height = value; this.isSetHeight = true;
            }
        }

        public string PagerInnerBlockID
        {
            get { return this.pagerInnerBlockID; }
            set { this.pagerInnerBlockID = value; }
        }

        public int MinHeight
        {
            get { return this.minHeight; }
            set { this.minHeight = value; }
        }

        public int MaxHeight
        {
            get { return this.maxHeight; }
            set { this.maxHeight = value; }
        }

        public bool AutoHeight
        {
            get { return this.autoHeight; }
            set { this.autoHeight = value; }
        }

        /// <summary>
        /// 使用自定义垂直滚动条，而不是默认的ScrollBar
        /// </summary>
        public bool UseCustomScrollBar
        {
            get { return this.useCustomScrollBar; }
            set { this.useCustomScrollBar = value; }
        }

        public int DefaultRowHeight
        {
            get { return this.defaultRowHeight; }
            set { this.defaultRowHeight = value; }
        }

		public bool ReadOnly
		{
			get { return this.readOnly; }
			set { this.readOnly = value; }
		}

        public bool ModifyOnly
        {
            get { return this.modifyOnly; }
            set { this.modifyOnly = value; }
        }

        public bool ShowHeader
        {
            get { return this.showHeader; }
            set { this.showHeader = value; }
        }

        public bool ShowFooter
        {
            get { return this.showFooter; }
            set { this.showFooter = value; }
        }

        public bool ShowRowNo
        {
            get { return this.showRowNo; }
            set { this.showRowNo = value; }
        }

        public bool ReportRowNo
        {
            get { return this.reportRowNo; }
            set { this.reportRowNo = value; }
        }

        public bool ShowScrollBar
        {
            get { return this.showScrollBar; }
            set { this.showScrollBar = value; }
        }

        public bool ShowLines
        {
            get { return this.showLines; }
            set { this.showLines = value; }
        }

        public int DisplayRowCount 
        {
            get { return displayRowCount; }
            set { displayRowCount = value; }
        }
        public int DefaultRowCount
        {
            get {

                // With AutoDefaultRowCount on, the assigned value is ignored on read and the count
                // comes from GetPagerPageSize.
                if (!AutoDefaultRowCount) {
                    return defaultRowCount;
                }
                return GetPagerPageSize();
            }
            set { this.defaultRowCount = value; }
        }

        /// <summary>
        /// 默认分页每页最大显示数量
        /// </summary>
        public int MaxRowCount
        {
            set
            {
                maxRowCount = value;
            }
            get
            {
                return maxRowCount;
            }
        }

        public bool HideSelection
        {
            get { return this.hideSelection; }
            set { this.hideSelection = value; }
        }

        public bool AllowSort
        {
            get { return this.allowSort; }
            set { this.allowSort = value; }
        }

        public bool ClientSort
        {
            get
            {
                return this.clientSort;
            }
            set
            {
                this.clientSort = value;
            }
        }

        public bool AllowFilter
        {
            get { return this.allowFilter; }
            set { this.allowFilter = value; }
        }

        public bool AllowCopy
        {
            get { return this.allowCopy; }
            set { this.allowCopy = value; }
        }

        public bool AllowDrag
        {
            get { return this.allowDrag; }
            set { this.allowDrag = value; }
        }

        public bool AllowConfig
        {
            get { return this.allowConfig; }
            set { this.allowConfig = value; }
        }

        // Defaults to true, so saved settings are loaded in BeginRender unless this is switched
        // off.
        public bool SaveConfig
        {
            get { return this._saveConfig; }
            set { this._saveConfig = value; }
        }

        public bool AllowFrozen
        {
            get { return this.allowFrozen; }
            set { this.allowFrozen = value; }
        }

        public bool AllowPopup
        {
            get { return this.allowPopup; }
            set { this.allowPopup = value; }
        }

        public bool AllowResize
        {
            get { return this.allowResize; }
            set { this.allowResize = value; }
        }

        public int RowNoMaxWidth { get; set; }

        public bool ShowRowIndicator
        {
            get { return this.showRowIndicator; }
            set { this.showRowIndicator = value; }
        }

        public bool ShowPrintSummaryText
        {
            get { return this.showPrintSummaryText; }
            set { this.showPrintSummaryText = value; }
        }

        public string TextColor{
            get { return this.textColor; }
            set { this.textColor = value; }
        }

        public string PopupMenu{
            get { return this.popupMenu; }
            set { this.popupMenu = value; }
        }

        public bool NeedRowIndex
        {
            get { return this.needRowIndex; }
            set { this.needRowIndex = value; }
        }

        public bool WordWrap{
            get { return this.wordWrap; }
            set { this.wordWrap = value; }
        }

        public bool CopyRows
        {
            get { return this.copyRows; }
            set { this.copyRows = value; }
        }

        public bool ShowFullColumn
        {
            get { return this.showFullColumn; }
            set { this.showFullColumn = value; }
        }

        public bool ShowExcelExport
        {
            get { return this.showExcelExport; }
            set { this.showExcelExport = value; }
        }

        public bool AllowMulFilter
        {
            get { return this.allowMulFilter; }
            set { this.allowMulFilter = value; }
        }

        public bool ShowAddRow
        {
            get { return this.showAddRow; }
            set { this.showAddRow = value; }
        }

        public bool ShowDelRow
        {
            get { return this.showDelRow; }
            set { this.showDelRow = value; }
        }

        public bool ShowLocate
        {
            get { return this.showLocate; }
            set { this.showLocate = value; }
        }

        public bool AllowContextMenu
        {
            get { return this.allowContextMenu; }
            set { this.allowContextMenu = value; }
        }

        public string ReplaceCopyRowsDoubleText{
            get { return this.replaceCopyRowsDoubleText; }
            set { this.replaceCopyRowsDoubleText = value; }
        }

        public string ReplaceCopyRowsMultiText
        {
            get { return this.replaceCopyRowsMultiText; }
            set { this.replaceCopyRowsMultiText = value; }
        }

		public string SummaryText
		{
			get { return this.summaryText; }
            set { this.summaryText = value;  }
		}

        public bool AutoWidth
        {
            get { return this.autoWidth; }
            set { this.autoWidth = value; }
        }

        public bool Required
        {
            get { return this.required; }
            set { this.required = value; }
        }

        public int DefaultColumnWidth
        {
            get { return this.defaultColumnWidth; }
            set { this.defaultColumnWidth = value; }
        }

		public bool UseCustomRendering
		{
			get { return this.useCustomRendering; }
			set { this.useCustomRendering = value; }
		}

        public bool UseEvenRowColor
        {
            get { return this.useEvenRowColor; }
            set {
                // The setter also records that the value was set, which InitScript requires before
                // sending it.
                this.IsSetEvenRowColor = true;
                this.useEvenRowColor = value; }
        }

        public bool UseEvenHeaderColor
        {
            get { return this.useEvenHeaderColor; }
            set { this.useEvenHeaderColor = value; }
        }

        public bool UseHoverRowColor
        {
            get { return this.useHoverRowColor; }
            set { this.useHoverRowColor = value; }
        }

        public string HoverRowColor
        {
            get { return this.hoverRowColor; }
            set { this.hoverRowColor = value; }
        }

        // The getter returns the wrapped one-element array, not the object assigned. The setter
        // accepts only a ColumnExpandInfo with a non-empty Name; anything else, null included,
        // throws InvalidOperationException.
        public object ColumnExpand
        {
            get { return this.columnExpands; }
            set
            {
                if (!(value is ColumnExpandInfo))
                {
                    throw new InvalidOperationException();
                }

                ColumnExpandInfo expandInfo = (ColumnExpandInfo)value;
                if (string.IsNullOrEmpty(expandInfo.Name))
                {
                    throw new InvalidOperationException();
                }

                _ScriptColumnExpandInfo info = new _ScriptColumnExpandInfo(expandInfo);

                this.columnExpands = new object[] { info };
            }
        }

        // HandleColumnsDisplayOrder may replace this collection during rendering, so a reference
        // taken earlier then points at the old collection.
        public ColumnCollection Columns
        {
            get { return this.columns; }
        }

        public object DataSource
        {
            get { return this.dataSource; }
            set
            {
                this.SetDataSource(value);
            }
        }

        // A DataTable is converted to an object list by DbHelper; any other value is stored
        // unchanged. Subclasses can override the conversion.
        protected virtual void SetDataSource(object value) {
            if (value is System.Data.DataTable) {
                this.dataSource = DbHelper.DataTableToObjectList((System.Data.DataTable)value);
            } else {
                this.dataSource = value;
            }
        }

        // Holds the pager position, not a pager instance; BeginRender may change None to Bottom.
        public PagerPosition Pager
        {
            get { return this.pagerPosition; }
            set { this.pagerPosition = value; }
        }

        public int PagerPageSize
        {
            get { return this.pagerPageSize; }
            set { this.pagerPageSize = value; }
        }

        public bool AutoPagerPageSize
        {
            get { return this.autoPagerPageSize; }
            set { this.autoPagerPageSize = value; }
        }

        public bool AutoDefaultRowCount{
            get { return autoDefaultRowCount; }
            set { autoDefaultRowCount = value; }
        }

        public bool PagerShowAll
        {
            get { return this.pagerShowAll; }
            set { this.pagerShowAll = value; }
        }

        public bool PagerShowBaseInfoExpand
        {
            get { return this.pagerShowBaseInfoExpand; }
            set { this.pagerShowBaseInfoExpand = value; }
        }

        public bool PagerHasReportFormula
        {
            get { return this.pagerHasReportFormula; }
            set { this.pagerHasReportFormula = value; }
        }
        public bool PagerSaveQueryParams
        {
            get { return this.pagerSaveQueryParams; }
            set { this.pagerSaveQueryParams = value; }
        }
        public bool PagerShowItemCount
        {
            get { return this.pagerShowItemCount; }
            set { this.pagerShowItemCount = value; }
        }
        public int MaxPageSize
        {
            get { return this.maxPageSize; }
            set { this.maxPageSize = value; }
        }
        public int PagerNumericButtonCount
        {
            get { return this.pagerNumericButtonCount; }
            set { this.pagerNumericButtonCount = value; }
        }
        public bool PagerShowGotoButton
        {
            get { return this.pagerShowGotoButton; }
            set { this.pagerShowGotoButton = value; }
        }
        public bool PagerShowRefreshButton
        {
            get { return this.pagerShowRefreshButton; }
            set { this.pagerShowRefreshButton = value; }
        }

        public bool PagerDropDownNumericButton
        {
            get
            {
                return this.pagerDropDownNumericButton;
            }
            set
            {
                this.pagerDropDownNumericButton = value;
            }
        }

        public bool PagerAutoFocus
        {
            get { return this.pagerAutoFocus; }
            set { this.pagerAutoFocus = value; }
        }

        public bool StrongFocus
        {
            get { return strongFocus; }
            set { this.strongFocus = value; }
        }

        public bool PagerHasSummary
        {
            get { return this.pagerHasSummary; }
            set { this.pagerHasSummary = value; }
        }

        public string PagerSummaryLabel
        {
            get { return this.pagerSummaryLabel; }
            set { this.pagerSummaryLabel = value; }
        }

        public bool PagerPageSizeChangeLoadData
        {
            get { return this.pagerPageSizeChangeLoadData; }
            set { this.pagerPageSizeChangeLoadData = value; }
        }

        public string OnCopyRowsEvent
        {
            get { return onCopyRowsEvent; }
            set { onCopyRowsEvent = value; }
        }

        public string OnCopyRowsVisibleEvent
        {
            get { return onCopyRowsVisibleEvent; }
            set { onCopyRowsVisibleEvent = value; }
        }

        public string OnFullColumnEvent
        {
            get { return onFullColumnEvent; }
            set { onFullColumnEvent = value; }
        }

        public string OnSelectionBeforeChanged
        {
            get { return onSelectionBeforeChanged; }
            set { onSelectionBeforeChanged = value; }
        }

        public string OnSelectionColumnChanged
        {
            get { return onSelectionColumnChanged; }
            set { onSelectionColumnChanged = value; }
        }

        public string OnDrop
        {
            get { return onDrop; }
            set { onDrop = value; }
        }

        public string OnSelectionChanged
        {
            get { return onSelectionChanged; }
            set { onSelectionChanged = value; }
        }

        public int SelectionDelayTimer { get; set; }

        public string OnBeforeDataBind
        {
            get { return this.onBeforeDataBind; }
            set { this.onBeforeDataBind = value; }
        }

        public string OnAfterDataBind
        {
            get { return this.onAfterDataBind; }
            set { this.onAfterDataBind = value; }
        }

        public string OnRowEnterPress
        {
            get { return this.onRowEnterPress; }
            set { this.onRowEnterPress = value; }
        }

        public string OnRowKeyDown
        {
            get { return this.onRowKeyDown; }
            set { this.onRowKeyDown = value; }
        }

        public string OnRowClick
        {
            get { return this.onRowClick; }
            set { this.onRowClick = value; }
        }

        public string OnActiveCell { get; set; }

        public string OnRowDblClick
        {
            get { return this.onRowDblClick; }
            set { this.onRowDblClick = value; }
        }

        public string OnRowMouseHover
        {
            get { return this.onRowMouseHover; }
            set { this.onRowMouseHover = value; }
        }

        public int MouseHoverTime
        {
            get { return this.mouseHoverTime; }
            set
            {
                this.mouseHoverTime = value;
            }
        }

        public string OnBodyMouseOut
        {
            get { return this.onBodyMouseOut; }
            set { this.onBodyMouseOut = value; }
        }

        public string OnChange
        {
            get { return this.onChange; }
            set { this.onChange = value; }
        }

        public string OnGetRowNo
        {
            get { return this.onGetRowNo; }
            set { this.onGetRowNo = value;  }
        }

        public string OnCellBeginEdit
        {
            get { return this.onCellBeginEdit;}
            set { this.onCellBeginEdit = value; }
        }

        public string OnAfterRowFormulaCalc
        {
            get { return this.onAfterRowFormulaCalc; }
            set { this.onAfterRowFormulaCalc = value; }
        }

        public string OnRowRendering
        {
            get { return this.onRowRendering; }
            set { this.onRowRendering = value; }
        }

        public string OnCellRendering
        {
            get { return this.onCellRendering; }
            set { this.onCellRendering = value; }
        }

        public string OnNewRecord
        {
            get { return this.onNewRecord; }
            set { this.onNewRecord = value; }
        }

        public string OnRowDeleting
        {
            get { return this.onRowDeleting; }
            set { this.onRowDeleting = value; }
        }

        public string OnRowDeleted
        {
            get { return this.onRowDeleted; }
            set { this.onRowDeleted = value; }
        }

        public string OnGetLoadedItems
        {
            get { return this.onGetLoadedItems; }
            set { this.onGetLoadedItems = value; }
        }

        public string OnPagerPageBeforeChanged
        {
            get { return this.onPagerPageBeforeChanged;}
            set { this.onPagerPageBeforeChanged = value; }
        }

        public string OnNoPagerAfterSort
        {
            get { return this.onNoPagerAfterSort;}
            set { this.onNoPagerAfterSort = value; }
        }

        public string OnPagerBeforeSort
        {
            get { return this.onPagerBeforeSort; }
            set { this.onPagerBeforeSort = value; }
        }

        public string OnFocusedColumnChanged
        {
            get { return this.onFocusedColumnChanged;}
            set { this.onFocusedColumnChanged = value; }
        }

        public string OnSummaryChanged
        {
            get { return this.onSummaryChanged; }
            set { this.onSummaryChanged = value; }
        }

        public string OnSummaryLoaded
        {
            get { return this.onSummaryLoaded; }
            set { this.onSummaryLoaded = value; }
        }

        public string OnFocus
        {
            get { return this.onFocus; }
            set { this.onFocus = value; }
        }

        public string OnContextMenu
        {
            get { return this.onContextMenu; }
            set { this.onContextMenu = value; }
        }

        public string OnMultiSelecting
        {
            get { return this.onMultiSelecting; }
            set { this.onMultiSelecting = value; }
        }

        public string OnMultiSelected
        {
            get { return this.onMultiSelected; }
            set { this.onMultiSelected = value; }
        }

        public string OnPopuping
        {
            get { return this.onPopuping; }
            set { this.onPopuping = value; }
        }

        public string OnAfterResetConfig
        {
            get { return this.onAfterResetConfig; }
            set { this.onAfterResetConfig = value; }
        }

        public string OnRowNoHeaderConfig
        {
            get { return this.onRowNoHeaderConfig; }
            set { this.onRowNoHeaderConfig = value; }
        }

        public int FrozenColumnCount
        {
            get { return this.frozenColumnCount; }
            set { this.frozenColumnCount = value; }
        }

        public string ColumnsDisplayOrder
        {
            get { return this.columnsDisplayOrder; }
            set { this.columnsDisplayOrder = value; }
        }

        public bool FirstRefreshFormula
        {
            get { return this.firstRefreshFormula; }
            set { this.firstRefreshFormula = value; }
        }

        public  IDictionary<string, NumberDigitEntity> NumberDigit{
            get 
            {
                // Loaded once from numberConfiguration and cached; without a configuration a new
                // empty dictionary is returned on each read and nothing is cached.
                if (this.numberDigit == null) {
                    if(numberConfiguration == null){
                        return new Dictionary<string, NumberDigitEntity>();         
                    }
                    numberDigit = numberConfiguration.TypeNameList();
                }
                return numberDigit;
            }
        }

        /// <summary>
        /// 个性化配置设置
        /// </summary>
        internal string GetColumnCaption(string name, string caption, string langId)
        {
            // A non-empty saved caption for the column name wins. Otherwise a language id passes
            // that id and the caption to AppLanguage.GetText and returns its result; without a
            // language id the caption is returned as given.
            if (this.configData != null && this.configData.ColumnsCaption != null &&
                name != null && this.configData.ColumnsCaption.ContainsKey(name)) {

                string savedCaption = (string)this.configData.ColumnsCaption[name];
                if (!string.IsNullOrEmpty(savedCaption)) {
                    return savedCaption;
                }
            }

            if (!String.IsNullOrEmpty(langId))
            {
                return Galbenia.Language.AppLanguage.GetText(langId, caption);
            }
            return caption;
        }

        internal bool GetColumnVisible(string name, bool visible, bool allowConfig)
        {
            // A saved visibility is honoured only when the column allows configuration; otherwise
            // the saved entry is overwritten with the design value, which is returned.
            if (this.configData != null && this.configData.ColumnsVisible != null &&
                name != null && this.configData.ColumnsVisible.ContainsKey(name)) {

                if (!allowConfig) {
                    this.configData.ColumnsVisible[name] = visible;
                    return visible;
                }

                return (bool)this.configData.ColumnsVisible[name];
            }
            return visible;
        }

        internal int GetColumnWidth(string name, int width)
        {
            // Saved widths apply only when resizing is allowed and the saved value is positive;
            // zero or a negative value keeps the given width.
            if (this.allowResize && this.configData != null && this.configData.ColumnsWidth != null &&
                name != null && this.configData.ColumnsWidth.ContainsKey(name)) {
                
                int savedWidth = this.configData.ColumnsWidth.GetValue<int>(name);
                if (savedWidth > 0) {
                    return savedWidth;
                }
            }
            return width;
        }

        internal string GetColumnAlgin(string name, string align, bool allowConfig)
        {
            // Follows the same rule as visibility: the saved alignment is used when configuration
            // is allowed, otherwise the saved entry is reset to the design alignment.
            if (this.configData != null && this.configData.ColumnsAlign != null &&
                name != null && this.configData.ColumnsAlign.ContainsKey(name)) {

                if (!allowConfig) {
                    this.configData.ColumnsAlign[name]  = align;
                    return align;
                }

                return this.configData.ColumnsAlign.GetValue<string>(name);
            }
            return align;
        }

        //内置的格式化方式
        internal string GetColumnFormat(string name, bool allowConfig)
        {
            // Returns the saved format for the name whatever allowConfig is, or an empty string
            // when none is saved.
            if (this.configData != null && this.configData.ColumnsFormat != null &&
                name != null && this.configData.ColumnsFormat.ContainsKey(name)) {
                
                return this.configData.ColumnsFormat.GetValue<string>(name);
            }
            return "";
        }
           
        /// <summary>
        /// 处理列显示顺序
        /// </summary>
        private void HandleColumnsDisplayOrder()
        {
            // With the column order setting off, any saved order is cleared and the design order
            // stays.
            if (!gridUseColumnsDisplayOrder) {
                if (configData != null) {
                    configData.ClearColumnsDisplayOrder();
                }
                return;
            }

            // Records leaf column names in design order, which later ranks the columns a saved
            // order leaves out, and builds a name-to-column map used to skip unknown names.
            designColumnsDisplayOrder = new List<string>(this.columns.Count);
            System.Collections.Hashtable tempDesignMap = new System.Collections.Hashtable();

            foreach (Column c in this.columns) {
                if (!c.HasChildren)
                {
                    string name = c.Name;
                    designColumnsDisplayOrder.Add(name);
                    tempDesignMap[name] = c;
                }
            }

            IList specifiedColumnsOrder = null;
            if (!string.IsNullOrEmpty(this.columnsDisplayOrder))
            {
                // ColumnsDisplayOrder is a comma-separated list of names; empty entries are
                // dropped, so "b,,a" gives [b, a].
                specifiedColumnsOrder = new List<string>(this.columnsDisplayOrder.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
            }

            IList configColumnsOrder = this.configData == null ? null : this.configData.ColumnsDisplayOrder;
            bool configOrderExisted = configColumnsOrder != null
                && configColumnsOrder.Count > 0;

            bool specifiedOrderExisted = specifiedColumnsOrder != null
                && specifiedColumnsOrder.Count > 0;

            // With neither a saved nor a specified order, the design order is kept.
            if (!configOrderExisted && !specifiedOrderExisted) {
                return;
            }
            System.Collections.Generic.IDictionary<string, int> displayOrders 
                = null;

            if (configOrderExisted && !specifiedOrderExisted) {
                //当前只使用配置的顺序
                displayOrders
                    = GetConfigColumnDisplayOrders(configColumnsOrder, tempDesignMap);

                // When none of the saved names match a leaf column, the saved order is cleared and
                // the design order stays.
                if (displayOrders.Count == 0) {
                    configData.ClearColumnsDisplayOrder();
                    return;
                }
            }
            else if (!configOrderExisted && specifiedOrderExisted) {
                //当前只使用代码中指定的顺序
                displayOrders
                    = GetSpecifiedDisplayOrders(specifiedColumnsOrder, tempDesignMap);
                // A null result means the specified list is longer than the column count; the
                // design order is kept.
                if (displayOrders == null) {
                    return;
                }
            }
            else {
                //合并指定的顺序和配置的顺序
                displayOrders
                    = GetMergedDisplayOrders(specifiedColumnsOrder, configData, tempDesignMap);

                //没有获取到顺序信息，直接返回
                if (displayOrders == null) {
                    // A null result means one of the lists does not fit the column count; the
                    // design order is kept.
                    return;
                }
            }

            // Only leaf columns are sorted; their band columns are re-added below.
            ColumnCollection newColumns = new ColumnCollection();
            for (int index = 0; index < this.columns.Count; index++) {
                if (!this.columns[index].HasChildren) {
                    newColumns.Add(this.columns[index]);
                }
            }

            // Names missing from displayOrders rank 0, tying with the first listed column.
            newColumns.Sort(delegate(Column column1, Column column2) {
                string name1 = column1.Name;
                string name2 = column2.Name;

                int order1;
                if (!displayOrders.TryGetValue(name1, out order1)) {
                    order1 = 0;
                }

                int order2;
                if (!displayOrders.TryGetValue(name2, out order2)) {
                    order2 = 0;
                }

                return order1 - order2;
            });

            // Re-inserts each leaf's missing ancestors directly in front of it, grandparent before
            // parent, so InitColumns sees every band before its children. Example: [c], whose
            // parent P has parent G, becomes [G, P, c]; later children of P find it already
            // present.
            for (int i = 0; i < newColumns.Count; i++)
            {
                Column mutual = newColumns[i];
                while (mutual.ParentColumn != null)
                {
                    Column parent = mutual.ParentColumn;
                    int index = newColumns.IndexOf(parent);
                    if (index == -1)
                    {
                        newColumns.Insert(i, parent);
                    }
                    mutual = parent;
                }
            }

            this.columns = newColumns;
        }

        // Listed names that match a leaf column get consecutive ranks. Every design name then
        // advances the counter, and design names not yet ranked take its current value. Example:
        // design [a, b, c] with saved [c, a] gives c 0 and a 1; a moves the counter to 3, b gets 3
        // and c moves it to 5, so the order is c, a, b.
        private System.Collections.Generic.IDictionary<string, int> GetConfigColumnDisplayOrders(
            IList columnsOrderList, System.Collections.Hashtable columnsMap)
        {
            System.Collections.Generic.IDictionary<string, int> displayOrders
                = new System.Collections.Generic.Dictionary<string, int>();

            int order = 0;
            foreach (string name in columnsOrderList) {
                if (columnsMap[name] != null) {
                    displayOrders[name] = order;
                    order++;
                }
            }

            foreach (string name in designColumnsDisplayOrder) {
                if (!displayOrders.Keys.Contains(name)) {
                    displayOrders[name] = order;
                }
                order++;
            }
            return displayOrders;
        }

        // Ranks listed names that exist in the map as 0, 1, 2 and so on, skipping unknown names;
        // it never adds unlisted columns.
        private System.Collections.Generic.IDictionary<string, int> GetColumnDisplayOrders(
            IList columnsOrderList, System.Collections.Hashtable columnsMap)
        {
            System.Collections.Generic.IDictionary<string, int> displayOrders
                = new System.Collections.Generic.Dictionary<string, int>();

            int order = 0;
            foreach (string name in columnsOrderList) {
                if (columnsMap[name] != null) {
                    displayOrders[name] = order;
                    order++;
                }
            }

            return displayOrders;
        }

        private System.Collections.Generic.IDictionary<string, int> GetSpecifiedDisplayOrders(
            IList specifiedColumnsOrder, System.Collections.Hashtable columnsMap)
        {
            // A specified list longer than the column count, bands included, returns null.
            if (specifiedColumnsOrder.Count > this.columns.Count) {
                return null;
            }
            return GetColumnDisplayOrders(specifiedColumnsOrder, columnsMap);
        }

        private System.Collections.Generic.IDictionary<string, int> GetMergedDisplayOrders(
            IList specifiedColumnsOrder, GridConfigData configData, System.Collections.Hashtable columnsMap)
        {
            IList configColumnsOrder = configData.ColumnsDisplayOrder;
            IList mergoedColumnsOrder = null;
            // Either list being longer than the column count gives null. A saved list exactly as
            // long as the column count is used alone; otherwise saved names come first, followed
            // by specified names not already present.
            if (configColumnsOrder.Count > this.columns.Count
                || specifiedColumnsOrder.Count > this.columns.Count) {
                //可能当前显示的列数与设计状态的列数对不上了
                return null;
            }

            if (configColumnsOrder.Count == this.columns.Count) {
                var result
                    = GetColumnDisplayOrders(configColumnsOrder, columnsMap);

                //缓存的配置的长度不合理，也不会与之前的配置对应上，所以直接将其清空
                if (result == null) {
                    configData.ClearColumnsDisplayOrder();
                }
                return result;
            }

            mergoedColumnsOrder
                = MergeDisplayOrders(configColumnsOrder, specifiedColumnsOrder);
            if (mergoedColumnsOrder == null) {
                return null;
            }
            return GetColumnDisplayOrders(mergoedColumnsOrder, columnsMap);
        }

        // Keeps the first list's order and appends unseen names from the second, so [b, a] and [c,
        // a] give [b, a, c]. A result longer than the column count returns null.
        private System.Collections.Generic.List<string> MergeDisplayOrders(
            IList fristColumnsOrder, IList secondColumnsOrder)
        {
            List<string> mergoedColumnsOrder
                = new List<string>(this.columns.Count);

            foreach (string name in fristColumnsOrder) {
                mergoedColumnsOrder.Add(name);
            }

            foreach (string name in secondColumnsOrder) {
                if (!mergoedColumnsOrder.Contains(name)) {
                    mergoedColumnsOrder.Add(name);
                }
            }

            //可能存在配置了不存在的列名的情况，以至于总的列数大于实际上的列数
            if (mergoedColumnsOrder.Count > this.columns.Count) {
                return null;
            }
            return mergoedColumnsOrder;
        }
        
        // cDefaultPageSize comes from Settings.DefaultRowCount; it seeds defaultRowCount and is
        // the last page size fallback in AddPageSizeScript.
        private static int cDefaultPageSize = Galbenia.Web.Script.Settings.DefaultRowCount;
        private static int cDefaultMouseHoverTime = 200;
        public string NeedSummary { get; set; }

        private string caption = "";
        private int defaultRowCount = Grid.cDefaultPageSize;
        private int defaultRowHeight = Galbenia.Web.Script.Settings.GridDefaultRowHeight;

		private int minHeight = 100;
        private int maxHeight;

        private int maxRowCount = -1;
        private int displayRowCount;

		private int pagerPageSize;
		// -1 marks an unset row-number width, in which case RowNoColumnWidth uses 40.
		private int rowNoColumnWidth = -1;
        private int maxPageSize = Galbenia.Web.Script.Settings.GridPagerDefaultMaxPageSize;
        private int pagerNumericButtonCount = 10;
        private int mouseHoverTime = Grid.cDefaultMouseHoverTime;
        private int allColumnWidth;

        private int frozenColumnCount;

        private int maxHeaderLevel = 1;
        private int defaultColumnWidth = 90;
        // Part of the saved configuration key, and copied to the pager as TargetConfigID.
        private string configID = "0";

        private readonly int cGridSpace;
        private const string cGrid = "Grid";
        // Pixel sizes used in the height and width arithmetic: footer 21, scroll bars 17,
        // row-number column 40 and header 20.
        private const int cFooterHeight = 21;
        private const int cVScrollBarWidth = 17;
        private const int cHScrollBarHeight = 17;
        private const int cDefaultRowNoColumnWidth = 40;
        private const int cDefaultGridHeaderHeight = 20;

        private bool showHeader = true;
        private bool showRowNo = true;
        private bool reportRowNo = true;
        private bool afterCreateRows = Settings.GridAfterCreateRows;
        // Backs LazyPageItem.
        private bool asyncItemCount = Settings.GridPagerAsyncItemCount;
        private bool scrollUsePageSize = Galbenia.Web.Script.Settings.GridDefaultScrollUsePageSize;
        private bool showQueryTips = Galbenia.Web.Script.Settings.GridDefaultShowQueryTips;
        private bool defaultShowEditor = Galbenia.Web.Script.Settings.GridDefaultShowEditor;
        private bool autoHeight;
        private bool showFooter;
        private bool hideSelection;
        private bool showLines = Galbenia.Web.Script.Settings.GridDefaultShowLines;
        private bool allowSort = Galbenia.Web.Script.Settings.GridDefaultAllowSort;
        private bool allowFilter = Galbenia.Web.Script.Settings.GridDefaultAllowFilter;
        private bool allowPopup = Galbenia.Web.Script.Settings.GridDefaultAllowPopup;
        private bool allowConfig = Galbenia.Web.Script.Settings.GridDefaultAllowConfig;
        private bool _saveConfig = true;
        private bool allowFrozen = Galbenia.Web.Script.Settings.GridDefaultAllowFrozen;
        private bool allowResize = Galbenia.Web.Script.Settings.GridDefaultAllowResize;
        private bool showRowIndicator = Galbenia.Web.Script.Settings.GridDefaultShowRowIndicator;
        private bool allowCopy = Galbenia.Web.Script.Settings.GridDefaultAllowCopy;
        private bool allowDrag;
        private bool showHScrollBar;
        private bool modifyOnly;
        private bool autoDefaultRowCount;
        private bool useCustomScrollBar = Settings.UseCustomScrollBar;
        private bool pagerShowAll;
        private bool pagerShowBaseInfoExpand;
        private bool pagerHasSummary;
        private bool showPrintSummaryText = true;
        private bool needRowIndex;
        private bool autoWidth;
        private bool required;
        private bool useCustomRendering;
        private bool useEvenHeaderColor;
        // Affects the width sums, the header and footer filler cells, and whether resizing stays
        // on.
        private bool showScrollBar = true;
        // Grids are read-only unless switched off; this gates modifyOnly, validation registration,
        // cell merging and the visibility of delete columns.
        private bool readOnly = true;
        private bool autoPagerPageSize = Galbenia.Web.Script.Settings.GridDefaultAutoPagerPageSize;
        private bool pagerHasReportFormula = true;
        private bool pagerSaveQueryParams = Galbenia.Web.Script.Settings.GridDefaultSavedQueryParams;
        private bool pagerShowItemCount = true;
        private bool pagerShowGotoButton = Galbenia.Web.Script.Settings.GridPagerDefaultShowGotoButton;
        private bool pagerShowRefreshButton = Galbenia.Web.Script.Settings.GridPagerDefaultShowRefreshButton;
        private bool pagerDropDownNumericButton = Galbenia.Web.Script.Settings.GridPagerDropDownNumericButton;
        private bool gridUseColumnsDisplayOrder = Galbenia.Web.Script.Settings.GridUseColumnsDisplayOrder;
        private bool wordWrap = Galbenia.Web.Script.Settings.GridDefaultWordWrap;
        private bool allowCollection;
        private bool pagerAutoFocus = true;
        private bool strongFocus = true;
        private bool copyRows;
        private bool showFullColumn = true;
        private bool showExcelExport = true;
        private bool showAddRow;
        private bool showDelRow;
        private bool showLocate = true;
        private bool allowContextMenu = true;
        private bool allowMulFilter = false ;

        private bool allowSubtotal = false;
        
        private bool foundColumnExpand;
        private bool clientSort;
        private bool firstRefreshFormula;
        private bool pagerPageSizeChangeLoadData;
        private bool useEvenRowColor = true;
        // Set by the UseEvenRowColor setter; InitScript sends useEvenRowColor only when this is
        // true.
        private bool IsSetEvenRowColor = false;
        private bool useHoverRowColor = true;

        private string rowNoColumnCaption = Galbenia.Web.Script.Settings.GridRowNoColumnCaption;
        private string hoverRowColor;
        private string onDrop;
        private string textColor;
        private string popupMenu;
        private string summaryText;
        private string pagerSummaryLabel;
		private string columnsDisplayOrder;
        private string replaceCopyRowsDoubleText;
        private string replaceCopyRowsMultiText;
        
        private string onCopyRowsEvent;
        private string onCopyRowsVisibleEvent;
        private string onFullColumnEvent;
        private string onSelectionBeforeChanged;
        private string onSelectionColumnChanged;
        private string onSelectionChanged;
        private string onBeforeDataBind;
        private string onAfterDataBind;
        private string onRowClick;
        private string onRowDblClick;
        private string onRowEnterPress;
        private string onRowKeyDown;
        private string onRowMouseHover;
        private string onBodyMouseOut;
        private string onChange;
        private string onGetRowNo;
        private string onGetLoadedItems;
        private string onCellBeginEdit;
        private string onAfterRowFormulaCalc;
        private string onRowRendering;
        private string onCellRendering;
        private string onNewRecord;
        private string onRowDeleting;
        private string onRowDeleted;
        private string onPagerPageBeforeChanged;
        private string onPagerBeforeSort;
        private string onNoPagerAfterSort;
        private string onFocusedColumnChanged;
        private string onSummaryLoaded;
        private string onSummaryChanged;
        private string onFocus;
        private string onContextMenu;
        private string onMultiSelecting;
        private string onMultiSelected;
        private string onPopuping;
        private string onAfterResetConfig;
        private string onRowNoHeaderConfig;

		private ColumnCollection columns = new ColumnCollection();
        // Maps each DataField to the properties and script type of the first column bound to it;
        // AddColumnsScript fills it and it is passed to the pager.
        public Dictionary<string, ColumnDetail> columnData = new Dictionary<string, ColumnDetail>();

		private string pagerInnerBlockID;
        private string primaryKey;
        private string dragField;
        // The sort order of the one column that declares SortOrder, set by InitColumns; it is null
        // when no column does.
        private DataOrder defultDataOrder;
        // 默认保存的参数
        private GridConfigData configData;

        // pager1 is the bottom pager, pager2 the top one, and pager the one created most recently.
        private Pager pager1;
        private Pager pager2;
        private Pager pager;
        private PagerPosition pagerPosition;
        // Leaf column names in design order, built by HandleColumnsDisplayOrder and sent to the
        // client.
        private IList designColumnsDisplayOrder;

        // The list of _ScriptGridBand objects built by InitColumns.
        private object bands;
		private object columnExpands;
        private object dataSource;

        private IGridConfiguration gridConfiguration;
        private INumberDigitConfiguration numberConfiguration;

        private IDictionary<string, NumberDigitEntity> numberDigit;

        // The script-side description of a band; parentBandIndex and rootBandIndex stay -1 unless
        // the band is nested inside another band.
        public class _ScriptGridBand
        {
            public int index;            
            public string name;
            public string caption;
            public string reportField;

            public int parentBandIndex = -1;
            public int rootBandIndex = -1;
        }
    }
}
