using System;
using System.Collections;
using System.Data;
using Galbenia.Web.Html;
using Galbenia.Web.Script.UI;

namespace Galbenia.Web.Script.Content
{
	/// <summary>
	/// Row data of the server row events of a list view.
	/// </summary>
	public class ListViewRowEventArgs : EventArgs
	{
		internal ListViewRowEventArgs(object keyValue, string command, IHashObject rowData, IHashObject otherParams)
		{
			KeyValue = keyValue;
			Command = command;
			RowData = rowData;
			OtherParams = otherParams;
		}

		public object KeyValue { get; private set; }

		public string Command { get; private set; }

		public IHashObject RowData { get; private set; }

		public IHashObject OtherParams { get; private set; }
	}

	/// <summary>
	/// Base of the server-rendered list views (GridView, ListView, FloatView). The rows come from
	/// DataSource: a collection, a DataTable, or an IPagerDataSource paged by ContentPagers above and
	/// below the rows. Each row is made current (CurRowData, "rowData" in the context) before the
	/// subclass renders it. Row operations sent through ContentService raise the OnServer* events.
	/// </summary>
	public abstract class CustomListView : ContentControl, IListView, IRowContainer, IUpdatePanel
	{
		private static readonly object EventRowRendering = new object();
		private static readonly object EventAddRow = new object();
		private static readonly object EventModifyRow = new object();
		private static readonly object EventDeleteRow = new object();
		private static readonly object EventRowCommand = new object();

		private object dataSource;
		private ICollection pageDataSource;
		private string dataKeyField;
		private PagerPosition pager = PagerPosition.Bottom;
		private int pagerPageSize = Settings.DefaultRowCount;
		private ContentPager contentPager;
		private bool renderBottomPager;
		private bool bodyInvoked;
		private int curRowIndex = -1;
		private object curRowData;
		private string rowTextCssClass;

		#region 重写以下方法
		protected abstract void DoCalculatePageSize();

		/// <summary>
		/// Writes the rows of GetPageDataSource.
		/// </summary>
		protected abstract void DoRenderBody(HtmlTextWriter writer);

		/// <summary>
		/// Writes one row (ContentService renders a single added or changed row this way).
		/// </summary>
		protected abstract void DoRenderRow(HtmlTextWriter writer, IHashObject rowData);
		#endregion

		/// <summary>
		/// Without client script the view reports no ClientID, so it writes no id and is not
		/// registered as an update panel.
		/// </summary>
		public override string ClientID
		{
			get
			{
				if (!NeedClientScript)
					return null;
				return base.ClientID;
			}
		}

		/// <summary>
		/// Paging runs through the client script (ContentService.ListViewUpdatePage), so a view with
		/// a pager always needs it.
		/// </summary>
		internal override bool NeedClientScript
		{
			get { return base.NeedClientScript || HasPager; }
		}

		protected override void InitScript()
		{
			base.InitScript();
			AddScriptProperty("dataKeyField", dataKeyField);
			AddScriptProperty("hasPager", HasPager, false);
		}

		#region 分页
		/// <summary>
		/// True when the rows come from an IPagerDataSource and a pager is shown.
		/// </summary>
		public bool HasPager
		{
			get { return pager != PagerPosition.None && dataSource is IPagerDataSource; }
		}

		private ContentPager GetContentPager()
		{
			if (contentPager == null && HasPager)
			{
				contentPager = new ContentPager(this);
				contentPager.DataSource = dataSource;
				contentPager.Target = ID;
				contentPager.PageSize = pagerPageSize;
			}
			return contentPager;
		}

		/// <summary>
		/// Creates the pager and writes it above the rows when Pager is Top or TopAndBottom.
		/// </summary>
		protected void CreateThenRenderTopPagger(HtmlTextWriter writer)
		{
			ContentPager topPager = GetContentPager();
			if (topPager != null && (pager == PagerPosition.Top || pager == PagerPosition.TopAndBottom))
			{
				topPager.RenderTag(writer);
			}
		}

		/// <summary>
		/// Creates the pager before the rows render; RenderBottomPagger writes it when Pager is Bottom
		/// or TopAndBottom.
		/// </summary>
		protected void CreateBottomPagger()
		{
			renderBottomPager = GetContentPager() != null && (pager == PagerPosition.Bottom || pager == PagerPosition.TopAndBottom);
		}

		protected void RenderBottomPagger(HtmlTextWriter writer)
		{
			if (renderBottomPager)
			{
				if (pager == PagerPosition.TopAndBottom)
				{
					// A second pager element, so the two get their own client ids.
					ContentPager bottomPager = new ContentPager(this);
					bottomPager.DataSource = dataSource;
					bottomPager.Target = ID;
					bottomPager.PageSize = pagerPageSize;
					bottomPager.RenderTag(writer);
				}
				else
				{
					contentPager.RenderTag(writer);
				}
			}
		}

		/// <summary>
		/// The rows to render: the current page of a pager data source (the page of the request's
		/// __Page query value), the rows of a DataTable, or the collection itself.
		/// </summary>
		protected ICollection GetPageDataSource()
		{
			curRowIndex = -1;
			if (pageDataSource != null)
			{
				return pageDataSource;
			}
			object rows = dataSource;
			if (dataSource is IPagerDataSource)
			{
				IPagerDataSource pagerDataSource = (IPagerDataSource)dataSource;
				ContentPager pagerOfRows = GetContentPager();
				if (pagerOfRows != null)
				{
					object summary;
					rows = pagerOfRows.GetDataSourcePageItemList(null, pagerOfRows.GetPageIndex(0), out summary);
				}
				else
				{
					rows = pagerDataSource.GetItemList(0, pagerDataSource.GetItemCount());
				}
			}
			if (rows is DataTable)
			{
				return ((DataTable)rows).Rows;
			}
			if (rows == null || rows is ICollection)
			{
				return (ICollection)rows;
			}
			if (rows is IEnumerable)
			{
				ArrayList list = new ArrayList();
				foreach (object item in (IEnumerable)rows)
				{
					list.Add(item);
				}
				return list;
			}
			throw new ScriptException(GetType().Name + " 的 DataSource 必须是集合、DataTable 或 IPagerDataSource");
		}
		#endregion

		#region 行
		/// <summary>
		/// Makes rowData the current row: the row index moves on, the row is "rowData" in the context
		/// for the cell expressions, and OnServerRowRendering may give the row a text class.
		/// </summary>
		protected void DoRowRendering(object rowData)
		{
			curRowIndex++;
			curRowData = rowData;
			context["rowData"] = new ContextRowData(rowData);
			rowTextCssClass = null;
			RowRenderingEventHandler handler = HasServerEvents() ? ServerEvents[EventRowRendering] as RowRenderingEventHandler : null;
			if (handler != null)
			{
				RowRenderingEventArgs e = new RowRenderingEventArgs(rowData, curRowIndex);
				handler(this, e);
				rowTextCssClass = e.RowTextCssClass;
			}
		}

		/// <summary>
		/// The class of the current row: evenRowCssClass on every second row when set, joined with
		/// the class a rendering handler gave.
		/// </summary>
		protected string GetRowCssClass(string cssClass, string evenRowCssClass)
		{
			string rowCssClass = curRowIndex % 2 == 1 && !string.IsNullOrEmpty(evenRowCssClass) ? evenRowCssClass : cssClass;
			return HtmlUtils.JoinCssClass(rowCssClass, rowTextCssClass);
		}

		/// <summary>
		/// Writes the row key (DataKeyField) as the _RowDataKeyValue attribute the client sends back
		/// with row operations.
		/// </summary>
		protected void RenderRowDataKeyValue(HtmlTextWriter writer, object rowData)
		{
			if (!string.IsNullOrEmpty(dataKeyField))
			{
				writer.WriteAttribute("_RowDataKeyValue", ContentTag.GetRowDataText(rowData, dataKeyField));
			}
		}

		public int CurRowIndex
		{
			get { return curRowIndex; }
		}

		object IRowContainer.CurRowIndex
		{
			get { return curRowIndex; }
		}

		object IRowContainer.CurRowData
		{
			get { return curRowData; }
		}
		#endregion

		#region IListView
		/// <summary>
		/// Outside a normal render (a ContentService call) the body runs once into no output, so the
		/// columns and templates register before rows render.
		/// </summary>
		private void PrepareBody()
		{
			if (!bodyInvoked)
			{
				bodyInvoked = true;
				InvokeBody(new HtmlTextWriter(null, false));
			}
		}

		public void RenderBody(HtmlTextWriter writer)
		{
			PrepareBody();
			DoRenderBody(writer);
		}

		void IListView.RenderRow(HtmlTextWriter writer, IHashObject rowData)
		{
			PrepareBody();
			DoRowRendering(rowData);
			DoRenderRow(writer, rowData);
		}

		void IListView.AddRow(IHashObject rowData)
		{
			OnRowEvent(EventAddRow, new ListViewRowEventArgs(null, null, rowData, null));
		}

		void IListView.ModifyRow(IHashObject rowData)
		{
			OnRowEvent(EventModifyRow, new ListViewRowEventArgs(null, null, rowData, null));
		}

		void IListView.DeleteRow(object keyValue, IHashObject otherParams)
		{
			OnRowEvent(EventDeleteRow, new ListViewRowEventArgs(keyValue, null, null, otherParams));
		}

		void IListView.ExecuteRowCommand(object keyValue, string command, IHashObject rowData)
		{
			OnRowEvent(EventRowCommand, new ListViewRowEventArgs(keyValue, command, rowData, null));
		}

		/// <summary>
		/// Renders the page pageIndex (0-based) of a pager data source, the query parameters applied:
		/// the rows to listViewWriter, the pager to pagerWriter.
		/// </summary>
		void IListView.UpdatePage(HtmlTextWriter listViewWriter, HtmlTextWriter pagerWriter, IHashObject queryParams, int pageIndex, out object pagerDataSummary)
		{
			pagerDataSummary = null;
			PrepareBody();
			ContentPager pagerOfRows = GetContentPager();
			if (pagerOfRows == null)
			{
				DoRenderBody(listViewWriter);
				return;
			}
			object rows = pagerOfRows.GetDataSourcePageItemList(queryParams, pageIndex, out pagerDataSummary);
			pageDataSource = rows is DataTable ? ((DataTable)rows).Rows : (ICollection)rows;
			DoRenderBody(listViewWriter);
			pagerOfRows.RenderBody(pagerWriter, pageIndex);
		}

		private void OnRowEvent(object eventKey, ListViewRowEventArgs e)
		{
			EventHandler<ListViewRowEventArgs> handler = HasServerEvents() ? ServerEvents[eventKey] as EventHandler<ListViewRowEventArgs> : null;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion

		#region 事件
		public event RowRenderingEventHandler OnServerRowRendering
		{
			add { ServerEvents.AddHandler(EventRowRendering, value); }
			remove { ServerEvents.RemoveHandler(EventRowRendering, value); }
		}

		public event EventHandler<ListViewRowEventArgs> OnServerAddRow
		{
			add { ServerEvents.AddHandler(EventAddRow, value); }
			remove { ServerEvents.RemoveHandler(EventAddRow, value); }
		}

		public event EventHandler<ListViewRowEventArgs> OnServerModifyRow
		{
			add { ServerEvents.AddHandler(EventModifyRow, value); }
			remove { ServerEvents.RemoveHandler(EventModifyRow, value); }
		}

		public event EventHandler<ListViewRowEventArgs> OnServerDeleteRow
		{
			add { ServerEvents.AddHandler(EventDeleteRow, value); }
			remove { ServerEvents.RemoveHandler(EventDeleteRow, value); }
		}

		public event EventHandler<ListViewRowEventArgs> OnServerRowCommand
		{
			add { ServerEvents.AddHandler(EventRowCommand, value); }
			remove { ServerEvents.RemoveHandler(EventRowCommand, value); }
		}
		#endregion

		#region 属性
		public object DataSource
		{
			get { return dataSource; }
			set { dataSource = value; }
		}

		/// <summary>
		/// The field whose value identifies a row in the row operations.
		/// </summary>
		public string DataKeyField
		{
			get { return dataKeyField; }
			set { dataKeyField = value; }
		}

		public PagerPosition Pager
		{
			get { return pager; }
			set { pager = value; }
		}

		public int PagerPageSize
		{
			get { return pagerPageSize; }
			set { pagerPageSize = value; }
		}

		public string Width
		{
			get { return Style.WidthWithUnit; }
			set { Style.WidthWithUnit = value; }
		}
		#endregion
	}
}
