/*
 * List of ListItem tags plus static helpers that shape drop-down items for the client script.
 * GetScriptItems merges collected tags with entries parsed from a comma-separated string into
 * value/text pairs. ConvertDataSource turns a DataTable, dictionary or string collection into rows
 * of dictionaries keyed by the field names, updating those names through its ref parameters. The
 * value and text constants are the keys used whenever a helper fixes the field names itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Data;

namespace Galbenia.Web.Script.UI
{
    public sealed class ListItemCollection : List<ListItem>
    {
        public const string ValueField = "value";
        public const string TextField = "text";

        internal static object[] GetScriptItems(ListItemCollection items, string listItems)
        {
            int itemsCount = items.Count;
            int listItemsCount = 0;
            string[] listItemsArray = null;
            if (!string.IsNullOrEmpty(listItems))
            {
                listItems = listItems.Trim();
                // Only the whole string is trimmed, not each entry, so "a, b" yields a second text
                // of " b".
                listItemsArray = listItems.Split(',');
                listItemsCount = listItemsArray.Length;
            }
            // The array holds tag items first, then string entries, each group in its original
            // order.
            object[] itemsArray = new object[itemsCount + listItemsCount];

            for (int i = 0; i < itemsCount; i++)
            {
                ListItem item = items[i];
                itemsArray[i] = new _ScriptListItem(item.Value, item.Text);
            }

            for (int i = 0; i < listItemsCount; i++)
            {
                string exp = listItemsArray[i];
                string[] vals = exp.Split('=');
                object key;
                string text;
                // An entry such as "2=Blue" gives key 2, parsed to an int, and text Blue. In
                // "a=b=c", the part after the second '=' is dropped.
                if (vals.Length >= 2)
                {
                    key = GetValueForType(vals[0]);
                    text = vals[1];
                }
                else
                {
                    // Without '=', the key is the entry's position in the string, not counting tag
                    // items: in "Red,Green", Green gets key 1.
                    key = i;
                    text = exp;
                }
                itemsArray[itemsCount + i] = new _ScriptListItem(key, text);
            }
            return itemsArray;
        }

        /// <summary>
        /// Returns an int when the text parses as one and the original object otherwise, so "07"
        /// becomes 7 while "x" stays a string.
        /// </summary>
        private static object GetValueForType(object v)
        {
            if (v == null)
                return null;
            else if (int.TryParse(v.ToString(), out int output))
                return output;
            else
                return v;
        }

        internal static object ConvertDataSource(object dataSource, ref string dataValueField, ref string dataTextField)
        {
            if (dataSource is DataTable dt)
            {
                // A DataTable needs DataValueField. The text field falls back to it, in which case
                // both keys name the same column and each row dictionary holds one entry.
                if (string.IsNullOrEmpty(dataValueField))
                    throw new MissingAttributeException("DataValueField");
                if (string.IsNullOrEmpty(dataTextField))
                    dataTextField = dataValueField;
                ArrayList rows = new ArrayList(dt.Rows.Count);
                foreach (DataRow row in dt.Rows)
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    // Columns are looked up by name per row, so a missing column fails here.
                    dic[dataValueField] = row[dataValueField];
                    dic[dataTextField] = row[dataTextField];
                    rows.Add(dic);
                }
                return rows;
            }
            else if (dataSource is IDictionary dictionary)
            {
                // Dictionaries and string collections ignore the caller's field names and switch
                // them to the fixed value and text keys.
                dataValueField = ValueField;
                dataTextField = TextField;
                ArrayList rows = new ArrayList(dictionary.Count);
                foreach (DictionaryEntry de in dictionary)
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    // Keys are turned into strings; values are kept as they are.
                    dic[dataValueField] = de.Key.ToString();
                    dic[dataTextField] = de.Value;
                    rows.Add(dic);
                }
                return rows;
            }
            else if (dataSource is ICollection<string> collection)
            {
                dataValueField = ValueField;
                dataTextField = TextField;
                ArrayList rows = new ArrayList(collection.Count);
                int index = 0;
                foreach (string value in collection)
                {
                    // Each string's zero-based position becomes its value: ["A","B"] gives {value
                    // 0, text A} and {value 1, text B}.
                    Dictionary<string, object> dic = new Dictionary<string, object>()
                    {
                        [dataValueField] = index,
                        [dataTextField] = value
                    };
                    rows.Add(dic);
                    index++;
                }
                return rows;
            }
            else
                return dataSource;
        }

        /// <summary>
        /// Script form of one item. Its field names match the ValueField and TextField constants,
        /// which is why callers switch the field names to those constants whenever these items are
        /// emitted.
        /// </summary>
        public class _ScriptListItem
        {
            public object value;
            public string text;
            public _ScriptListItem(object value, string text)
            {
                this.value = value;
                this.text = text;
            }
        }
    }
}
