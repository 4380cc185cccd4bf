/*
 * Base for content tags that render inside tables or panels and read values from the current row
 * of the nearest ancestor IRowContainer. A tag under an ILayoutGroup hands itself to that group.
 * Otherwise it renders through DoRender, gated by Visible and an optional VisibleField row value.
 * Row values come from a DataRow column, an IDictionary key or a public instance property, and the
 * text helpers turn missing values into empty strings.
 */
using System;
using System.Collections.Generic;
using Galbenia.Web.Script.UI;
using Galbenia.Web.Html;
using Galbenia.Data;

namespace Galbenia.Web.Script.Content
{
	/// <summary>
	/// 表格或面板内的内容元素
	/// </summary>
	public abstract class ContentTag : LiteralControl, IWebControl
	{
		private string cssClass;
		/// <summary>
		/// Created on first access through Style, so a tag that never sets any styling keeps this
		/// null.
		/// </summary>
		private CssStyleCollection style;
		protected CssStyleCollection Style
		{
			get 
			{
				if (style == null)
				{
					style = new CssStyleCollection();
				}
				return style; 
			}
		}

		private IRowContainer rowContainer;

		/// <summary>
		/// These explicit IWebControl members report no label, client ID, access key or label
		/// styling.
		/// </summary>
		bool IWebControl.ShowLabel
		{
			get { return false; }
		}

		string IWebControl.ClientID
		{
			get { return null; }
		}

		char IWebControl.AccessKey
		{
			get { return '\0'; }
		}

		string IWebControl.OnLabelClick
		{
			get { return null; }
		}

		string IWebControl.LabelHint
		{
			get { return null; }
		}

		string IWebControl.LabelStyle
		{
			get { return null; }
		}

		string IWebControl.LabelCssClass
		{
			get { return null; }
		}

		public override void DoTag(HtmlTextWriter writer)
		{
			// Under an ILayoutGroup the tag is registered with an empty label instead of going
			// through the base tag handling.
			if (Parent is ILayoutGroup)
			{
				((ILayoutGroup)Parent).AddItem(string.Empty, this);
			}
			else
			{
				base.DoTag(writer);
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			int visible = 1;
			if (!string.IsNullOrEmpty(visibleField))
			{
				// VisibleField names a row value that must be an int greater than zero for the tag
				// to render.
				visible = (int)GetRowDataValue(RowData, visibleField);
			}
			if (this.Visible && visible > 0)
			{
				DoRender(writer);
			}
		}

		public static object GetRowDataValue(object rowData, string dataField)
		{
			if (rowData == null || string.IsNullOrEmpty(dataField))
			{
				return null;
			}
			else
			{
				// Lookup order is a DataRow column, then a dictionary key (null when absent), then
				// a public instance property by exact name (null when absent).
				if (rowData is System.Data.DataRow)
				{
					System.Data.DataRow dataRow = (System.Data.DataRow)rowData;
					return dataRow[dataField];
				}
				else if (rowData is System.Collections.IDictionary)
				{
					System.Collections.IDictionary dictionary = (System.Collections.IDictionary)rowData;
					if (!dictionary.Contains(dataField))
					{
						return null;
					}
					return dictionary[dataField];
				}
				else
				{
					System.Reflection.PropertyInfo property =  rowData.GetType().GetProperty(dataField, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
					return property != null ? property.GetValue(rowData, null) : null;
				}
			}
		}

		protected object RowData
		{
			get
			{
				if (rowContainer == null)
				{
					// This caches the container, not the row: CurRowData is read on every access,
					// so it follows whichever row the container currently exposes.
					rowContainer = GetRowContainer(this);
				}
				return rowContainer.CurRowData;
			}
		}

		internal static IRowContainer GetRowContainer(ITag tag)
		{
			IRowContainer rowContainer = null;
			ITag parent = tag.Parent;
			// Takes the first IRowContainer found walking up Parent, and throws ScriptException
			// naming the tag type if none is found.
			while (parent != null)
			{
				if (parent is IRowContainer)
				{
					rowContainer = (IRowContainer)parent;
					break;
				}
				parent = parent.Parent;
			}
			if (rowContainer == null)
			{
				throw new ScriptException(tag.GetType().Name + " 找不到 IRowContainer");
			}
			return rowContainer;
		}

		protected object GetRowDataValue()
		{
			return GetRowDataValue(DataField);
		}

		protected object GetRowDataValue(string dataField)
		{
			return GetRowDataValue(RowData, dataField);
		}

		protected virtual string GetRowDataText()
		{
			return GetRowDataText(DataField);
		}

		protected string GetRowDataText(string dataField)
		{
			// Returns early, so an empty field name never resolves RowData and cannot throw for a
			// missing container.
			if (string.IsNullOrEmpty(dataField))
			{
				return string.Empty;
			}
			return GetRowDataText(RowData, dataField);
		}

		public static string GetRowDataText(object rowData, string dataField)
		{
			object value = GetRowDataValue(rowData, dataField);
			if (value == null)
			{
				return string.Empty;
			}
			return value.ToString();
		}

		protected string GetDataText(string staticValue, string dataField)
		{
			// A non-empty static value wins, and the row field is read only otherwise.
			if (string.IsNullOrEmpty(staticValue))
			{
				return GetRowDataText(dataField);
			}
			return staticValue;
		}

		protected string GetDataNumberText(string staticValue, string dataField)
		{
			string value = GetDataText(staticValue, dataField);
			if (!string.IsNullOrEmpty(value))
			{
				// Only text with a dot is trimmed, so "100" is left alone; "12.500" loses its
				// trailing zeros to become "12.5", and "3.000" becomes "3." and then "3".
				if (value.Contains("."))
				{
					value = System.Text.RegularExpressions.Regex.Replace(value, "0+?$", "");
					value = System.Text.RegularExpressions.Regex.Replace(value, "[.]$", "");
				}
			}
			return value;
		}

		protected abstract void DoRender(HtmlTextWriter writer);

		public string CssClass
		{
			get { return cssClass; }
			set { cssClass = value; }
		}

		public string CssStyle
		{
			get { return this.Style.AdditionalValue; }
			set { this.Style.AdditionalValue = value; }
		}

		public bool Hidden
		{
			get { return this.Style.Hidden; }
			set { this.Style.Hidden = value; }
		}

		private string visibleField;

		public string VisibleField
		{
			get { return visibleField; }
			set { visibleField = value; }
		}
	}
}
