/*
 * A sealed List of CustomColumn objects that adds no members of its own.
 */
using System.Collections.Generic;

namespace Galbenia.Web.Script.Content
{
  public sealed class ColumnCollection
    : List<CustomColumn>
  {
    public ColumnCollection()
    {
    }
  }
}
