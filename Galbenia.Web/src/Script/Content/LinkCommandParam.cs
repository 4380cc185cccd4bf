/*
 * A hidden data input, typed as the child element permitted inside LinkCommand.
 */
using System.Web;
using System.Web.UI;
using Galbenia.Web.Script.UI;
using Galbenia.Web.Metadata.TableInfo;

namespace Galbenia.Web.Script.Content
{
    public class LinkCommandParam : DataHidden
    {
    }
}
