/*
 * Carries one row's data and index for row rendering, plus a text CSS class that receivers may
 * set.
 */
using System;

namespace Galbenia.Web.Script.Content
{
	/// <summary>
	/// 表示行呈现参数
	/// </summary>
	public class RowRenderingEventArgs : EventArgs
	{
		private object rowData;
		private int rowIndex;

		internal RowRenderingEventArgs(object rowData, int rowIndex)
		{
			this.rowData = rowData;
			this.rowIndex = rowIndex;
		}

		public object RowData
		{
			get { return rowData; }
		}

		public int RowIndex
		{
			get { return rowIndex; }
		}

		private string rowTextCssClass;

		/// <summary>
		/// This is the only settable member, and it starts as null.
		/// </summary>
		public string RowTextCssClass
		{
			get { return rowTextCssClass; }
			set { rowTextCssClass = value; }
		}
	}
}
