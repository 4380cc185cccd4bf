/*
 * Formula settings page. Initialize turns comma-separated item strings read from bm into
 * Text/Value lists for the view and sets the report flags. The web methods pass saves to
 * Settings.IFormulaProvider when one is configured and do nothing or return null otherwise.
 */
using Galbenia.Web.Script;
using System;
using System.Collections.Generic;
using Galbenia.Web.Ajax;
using Galbenia.Web.UI.Grid.Formula;

namespace Galbenia.Web.UI.Grid
{
    public class FormulaSet : Page
    {
        public override void Initialize()
        {
            base.Initialize();
            string listItems = bm["listitem"].ToString();
            Context["items"] = this.GetItems(listItems);
            // Reports get an empty head-item list, and OldReport is true only for a report whose
            // reportformulaversion is 0. These unboxing casts throw if a value is missing or has
            // another type.
            Context["IsReport"] = (bool)bm["isReport"];
            Context["headitems"] = (bool)bm["isReport"] ? new HashObjectList() : this.GetItems(bm["headitems"].ToString());

            Context["OldReport"] = (bool)bm["isReport"] && (int)bm["reportformulaversion"] == 0;
        }

        /// <summary>
        /// Parses "a=Alpha,b=Beta" into {Text: Alpha, Value: a} and {Text: Beta, Value: b}. An
        /// entry without '=' throws IndexOutOfRangeException, and anything after a second '=' is
        /// dropped.
        /// </summary>
        private IHashObjectList GetItems(string items)
        {
            IHashObjectList itemslist = new HashObjectList();
            if (!string.IsNullOrEmpty(items))
            {
                string[] divItems = items.Split(',');
                foreach (string s in divItems)
                {
                    IHashObject hasItem = new HashObject();
                    string[] keyTextValue = s.Split('=');
                    hasItem.Add("Text", keyTextValue[1]);
                    hasItem.Add("Value", keyTextValue[0]);
                    itemslist.Add(hasItem);
                }
            }
            return itemslist;
        }

        [WebMethod]
        public void SaveData(FormulaEntity input)
        {
            if (Settings.IFormulaProvider != null)
            {
                Settings.IFormulaProvider.SaveData(input);
            }
        }

        [WebMethod]
        public Result Report_SaveData(Report_FormulaConfig input, List<Report_FormulaConfigDetail> FormulaColumnValueList, int AddOrModify)
        {
            if (Settings.IFormulaProvider != null)
            {
                return Settings.IFormulaProvider.Report_SaveData(input, FormulaColumnValueList, AddOrModify);
            }
            return null;
        }
    }
}
