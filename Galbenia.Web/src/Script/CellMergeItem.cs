/*
 * Holds one cell-merge setting for a row: a row index, a from and to column name, a display
 * column, and the text alignment and background colour to use. Every value is a plain field behind
 * a read/write property, with no checks.
 */
using Galbenia.Data;
using Microsoft.JScript;

namespace Galbenia.Web.Script
{
	/// <summary>
	/// CellMergeItem
	/// </summary>
	public sealed class CellMergeItem
	{
		int rowIndex;
		string fromColumn;
		string toColumn;
		string displayColumn;
		HAlign textAlign;
		string textBgColor;

		/// <summary>
		/// Internal, so only this assembly creates items; TextAlign keeps its HAlign default and
		/// TextBgColor stays null until set.
		/// </summary>
		internal CellMergeItem(int rowIndex, string fromColumn, string toColumn, string displayColumn)
		{
			this.rowIndex = rowIndex;
			this.fromColumn = fromColumn;
			this.toColumn = toColumn;
			this.displayColumn = displayColumn;
		}

		public int RowIndex
		{
			get { return rowIndex; }
			set { rowIndex = value; }
		}

		public string FromColumn
		{
			get { return fromColumn; }
			set { fromColumn = value; }
		}

		public string ToColumn
		{
			get { return toColumn; }
			set { toColumn = value; }
		}


		public string DisplayColumn
		{
			get { return displayColumn; }
			set { displayColumn = value; }
		}

		public HAlign TextAlign
		{
			get { return textAlign; }
			set { textAlign = value; }
		}

		public string TextBgColor
		{
			get { return textBgColor; }
			set { textBgColor = value; }
		}
		
	}
}
