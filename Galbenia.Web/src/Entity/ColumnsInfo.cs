/*
 * Plain data holder for one column: id, name, type name, format, switch and replace text, a
 * summary with optional kind, a zero-as-empty flag and dropdown items.
 */
using System.Collections.Generic;

namespace Galbenia.Web.Entity
{
   public class ColumnsInfo
   {
      public string Id { get; set; }
      public string Name { get; set; }
      public string TypeName { get; set; }
      public string Format { get; set; }
      public string SwitchText { get; set; }
      public string Summary { get; set; }
      public int? SummaryKind { get; set; }
      public bool DisplayEmptyForZero { get; set; }
      public List<DropDownItem> DropDownItems { get; set; }
      public string ReplaceText { get; set; }
   }
}
