/*
 * Base for element tags that keep a name, a lazily created attribute dictionary and an optional
 * list of child tags. Render writes the start tag with its attributes, then calls the subclass's
 * DoEndRender, which decides how children, text and the closing tag are written. CssClass, Hint,
 * Style and subclass properties all go through the string indexer.
 */
using System.Collections.Generic;
using Galbenia.Web.Script;

namespace Galbenia.Web.Html
{
   public abstract class HtmlTag : AbstractHtmlTag
   {
      private string tagName;
      /// <summary>
      /// Subclasses must finish the element here: the text tags write children, text and an end
      /// tag, while Img writes a self-closing end.
      /// </summary>
      public abstract void DoEndRender(HtmlTextWriter writer);

      protected HtmlTag(string tagName)
      {
         this.tagName = tagName;
      }

      private IDictionary<string, string> attributes;

      protected IDictionary<string, string> Attributes
      {
         get
         {
            if (attributes == null)
            {
               attributes = new Dictionary<string, string>();
            }
            return attributes;
         }
      }
      
      private IList<HtmlTag> childNodes;

      /// <summary>
      /// Returns this tag, not the child, so calls chain to add siblings:
      /// div.AppendChild(a).AppendChild(b).
      /// </summary>
      public HtmlTag AppendChild(HtmlTag tag)
      {
         if (childNodes == null)
         {
            childNodes = new List<HtmlTag>();
         }
         childNodes.Add(tag);
         return this;
      }

      public override void Render(HtmlTextWriter writer)
      {
         DoBeginRender(writer);
         DoEndRender(writer);
      }

      protected void RenderChildNodes(HtmlTextWriter writer)
      {
         if (childNodes != null)
         {
            foreach (HtmlTag item in childNodes)
            {
               item.Render(writer);
            }
         }
      }

      public void DoBeginRender(HtmlTextWriter writer)
      {
         writer.WriteBeginTag(tagName);
         WriterAttributes(writer);
      }

      /// <summary>
      /// The getter reads the dictionary directly, so an attribute that was never set throws
      /// KeyNotFoundException; the setter ignores null or empty values, so it cannot clear an
      /// attribute.
      /// </summary>
      public string this[string attributeName]
      {
         get
         {
            return Attributes[attributeName];
         }
         set
         {
            if (!string.IsNullOrEmpty(value))
            {
               Attributes[attributeName] = value;
            }
         }
      }

      /// <summary>
      /// Parses the stored attribute text; a missing attribute or non-numeric text throws.
      /// </summary>
      protected int GetInt(string attributeName)
      {
         return int.Parse(this[attributeName]);
      }

      protected void SetInt(string attributeName, int value)
      {
         this[attributeName] = value.ToString();
      }

      public string CssClass
      {
         get
         {
            return this["class"];
         }
         set
         {
            this["class"] = value;
         }
      }

      public string Hint
      {
         get
         {
            return this["title"];
         }
         set
         {
            this["title"] = value;
         }
      }

      public string Style
      {
         get
         {
            return this["style"];
         }
         set
         {
            this["style"] = value;
         }
      }

      /// <summary>
      /// Attributes are written in dictionary enumeration order; when none was ever set the
      /// dictionary is not created.
      /// </summary>
      protected void WriterAttributes(HtmlTextWriter writer)
      {
         if (attributes != null)
         {
            foreach (KeyValuePair<string, string> item in attributes)
            {
               writer.WriteAttribute(item.Key, item.Value);
            }
         }
      }
   }
}
