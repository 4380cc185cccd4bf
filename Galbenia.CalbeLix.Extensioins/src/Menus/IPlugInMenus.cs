/*
 * Contract for a menu provider: builds a DataTable from a table, root ID and settings, and names
 * itself.
 */
using System.Collections.Generic;
using System.Data;

namespace Galbenia.CalbeLix.Extensioins.Menus
{
    public interface IPlugInMenus
    {
       DataTable GetData(DataTable dt, int rootID, IDictionary<string, object> settings);

        string PlugInMenuName();
    }
}
