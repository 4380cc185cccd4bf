/*
 * Builds ordered groups of page entries for script use. Each AddPage overload passes its arguments
 * on to the four-argument form, which stores url and caption and adds params or pageTimeout only
 * when they are supplied.
 */
using System.Collections.Generic;
using System.Web;

namespace Galbenia.Web.Script
{
  public sealed class PageGroup : HashObjectList
  {
    public void AddPage(string url, string caption)
    {
      this.AddPage(url, caption, null);
    }

    public void AddPage(string url, string caption, HashObject pageParams)
    {
      this.AddPage(url, caption, pageParams, 0);
    }
    /// <summary>
    /// A null pageParams leaves the params key out of the item, and so does a timeout of zero or
    /// less for pageTimeout. For example, AddPage(u, c) yields an item holding only url and
    /// caption.
    /// </summary>
    public void AddPage(string url, string caption, HashObject pageParams, int pageTimeout)
    {
      var item = new HashObject();
      item["url"] = url;
      item["caption"] = caption;
      if (pageParams != null)
      {
        item["params"] = pageParams;
      }
      if (pageTimeout > 0)
      {
        item["pageTimeout"] = pageTimeout;
      }

      this.Add(item);
    }
  }

  public sealed class PageGroupList : List<PageGroup>
  {
    /// <summary>
    /// The group is already in the list when it is returned, so the caller can go straight on to
    /// call AddPage on it.
    /// </summary>
    public PageGroup AddGroup()
    {
      var pageGroup = new PageGroup();
      this.Add(pageGroup);
      return pageGroup;
    }
  }
}
