/*
 * Loads and saves per-panel configuration through whichever IPanelConfigStoreProvider the
 * application's service lookup returns, keyed by a form id string. The DTO carries design and
 * popup string lists and a page size.
 */
using System;
using System.Collections.Generic;
using Galbenia.Web;
using System.Xml.Serialization;

namespace Galbenia.Web.Script.UI
{
    public static class PanelConfigStore
    {
        internal static HashObject LoadData(string formId)
        {
            // The provider is looked up on every call. When the lookup returns null, an
            // ArgumentNullException is thrown instead of returning null.
            var storeProvider = App.GetServiceDefault<IPanelConfigStoreProvider>("");
            if (storeProvider == null)
            {
                throw new ArgumentNullException("storeProvider");
            }
            return storeProvider.LoadData(formId);
        }

        internal static void SaveData(string formId, PanelConfigStoreDto data)
        {
            var storeProvider = App.GetServiceDefault<IPanelConfigStoreProvider>("");
            if (storeProvider == null)
            {
                throw new ArgumentNullException("storeProvider");
            }
            storeProvider.SaveData(formId, data);
        }
    }


    [Serializable]
    public class PanelConfigStoreDto
    {
        public List<string> Design { get; set; }
        public List<string> Popup { get; set; }

        public int PageSize { get; set; }
    }
}
