/*
 * A toolbar drop-down built on ToolText. It renders like a text item with a default cursor, then
 * writes its body. It sends the list, the field names, the current value, the text colour and the
 * change and item-click handler names to the "ToolDropDownBox" client script. The list comes from
 * DataSource when that is set, otherwise from ListItems and the internal item collection.
 */
using System.Web.UI;
using Galbenia.Web.Script;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 工具栏上的下拉框
	/// 
	/// DropDownBox 应该最好只返回一个值，使用OnSelect事件接口，提供一个选择了的对象数组,
	/// 以数组返回类型为最
	/// 如果真的有多个要返回，则 Box 上的 Value 设置就必须加上 | ;如:
	/// aa | bb | cc
	/// </summary>
	public class ToolDropDownBox : ToolText
	{
		protected override string GetScriptTypeName()
		{
			return "ToolDropDownBox";
		}

		private string onChange;
		/// <summary>
		/// 下拉菜单列表选择一项后，返回时触发的事件
		/// 参数返回值（sender, value, text）第一个参数是事件发生的对象，第二个参数是
		/// 点击时的菜单项对象
		/// </summary>
		public string OnChange
		{
			get
			{
				return onChange;
			}
			set
			{
				onChange = value;
			}
		}

		private string onItemClick;
		/// <summary>
		/// 下拉菜单列表选择一项后触发的事件
		/// 参数返回值（sender, value, text）第一个参数是事件发生的对象，第二个参数是
		/// 点击时的菜单项对象
		/// </summary>
		public string OnItemClick
		{
			get
			{
				return onItemClick;
			}
			set
			{
				onItemClick = value;
			}
		}

		private object _value;
		/// <summary>
		/// 当前值
		/// </summary>
		public object Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}

		private object dataSource;
		/// <summary>
		/// 菜单列表对象(必须为一个由ListItem对象组成的数组) 此方法优先于 ListItems
		/// </summary>
		public object DataSource
		{
			get
			{
				return dataSource;
			}
			set
			{
				dataSource = value;
			}
		}

		private string listItems;
		/// <summary>
		/// 菜单列表对象(格式为 Text1=Value1,Text2=Value2 ，左边是文本，右边的值) 此方法优先于 items 属性
		/// </summary>
		public string ListItems
		{
			get
			{
				return listItems;
			}
			set
			{
				listItems = value;
			}
		}

		private string dataValueField;
		/// <summary>
		/// DataSource 数据源对象中取列表值字段名（相当于WebControl中的属性）
		/// </summary>
		public string DataValueField
		{
			get
			{
				return dataValueField;
			}
			set
			{
				dataValueField = value;
			}
		}

		private string dataTextField;
		/// <summary>
		/// DataSource 数据源对象中取列表文本字段名（相当于WebControl中的属性）
		/// </summary>
		public string DataTextField
		{
			get
			{
				return dataTextField;
			}
			set
			{
				dataTextField = value;
			}
		}

		private ListItemCollection items = new ListItemCollection();

		protected override void Render(HtmlTextWriter writer)
		{
			// Set before base.Render; ToolText.InitStyle then switches it to "pointer" when
			// OnClick is non-empty.
			style.Cursor = "default";
			base.Render (writer);
		}

		protected override void EndRender(HtmlTextWriter writer)
		{
			base.EndRender(writer);
			InvokeBody(writer);
		}

		protected override void InitScript()
		{
			base.InitScript();
            // DataSource takes precedence over ListItems. ConvertDataSource receives the field
            // names by ref, so it may change DataValueField and DataTextField before they are
            // sent.
            if (dataSource != null)
            {
                AddScriptProperty("items", ListItemCollection.ConvertDataSource(dataSource, ref dataValueField, ref dataTextField));
            }
            else
            {
                object[] o = ListItemCollection.GetScriptItems(this.items, listItems);
                // When the list yields any entries, the field names are forced to "value" and
                // "text", replacing whatever was set; an empty list keeps the caller's names.
                if (o.Length > 0)
                {
                    dataValueField = "value";
                    dataTextField = "text";
                }
                AddScriptProperty("items", o);
            }
			// These are sent after the branch above, so the script sees the field names as finally
			// chosen.
			AddScriptProperty("dataValueField", dataValueField);
			AddScriptProperty("dataTextField", dataTextField);
			AddScriptProperty("value", _value);
			// FontColor is sent as "textColor" in addition to its use in the rendered style.
			AddScriptProperty("textColor", FontColor);
			
			AddScriptEvent("change", onChange);
			AddScriptEvent("itemClick", onItemClick);
		}
	}
}
