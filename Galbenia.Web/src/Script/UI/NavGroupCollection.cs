/*
 * Typed lists holding a NavBar's groups and a group's items.
 */
using System.Collections.Generic;

namespace Galbenia.Web.Script.UI
{
    public sealed class NavGroupCollection : System.Collections.Generic.List<NavGroup>
    {
    }

    public sealed class NavItemCollection : System.Collections.Generic.List<NavBarItem>
    {
    }
}
