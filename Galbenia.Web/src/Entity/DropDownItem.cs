/*
 * Text and value pair held as one entry of a column's dropdown list.
 */
namespace Galbenia.Web.Entity
{
   public class DropDownItem
   {
      public string Text { get; set; }
      public string Value { get; set; }
   }
}
