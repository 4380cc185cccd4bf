/*
 * Supplies extension column entities as a list from a single Columns method.
 */
using System.Collections.Generic;

namespace Galbenia.Web.Script.UI.Columns
{
    public interface IExtensionColumnData
    {
        IList<ExtensionColumnEntity> Columns();
    }
}
