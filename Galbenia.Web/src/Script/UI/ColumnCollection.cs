/*
 * Typed list of Column that adds nothing beyond List<Column>.
 */
using System.Collections.Generic;


namespace  Galbenia.Web.Script.UI
{
    public sealed class ColumnCollection : List<Column>
    {
          
    }
}
