/*
 * Writes markup that embeds a Flash movie: an object element with param children and, nested
 * inside it, an embed element repeating the same settings as attributes. Width, height, movie and
 * FlashVars come from the constructor, while the id, wmode, network access and the codebase line
 * can be changed before Render. The classid and codebase values are fixed text written as they
 * stand.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Utils;

namespace Galbenia.Web.Html
{
   public class Flash : AbstractHtmlTag
   {
      private string id;
      private string width;
      private string height;
      private string movie;
      private string flashVars;
      /// <summary>
      /// Defaults written to both elements unless changed: wmode "opaque" and allownetworking
      /// "all".
      /// </summary>
      private string vmode = "opaque";
      private string allowNetworking = "all";
      /// <summary>
      /// When true, a codebase download URL is added to the object element; only code in this
      /// assembly can change it.
      /// </summary>
      private bool writeCodeBase = true;

      /// <summary>
      /// Integer sizes are converted with ToString, so 300 is written as "300".
      /// </summary>
      public Flash(int width, int height, string movie, string flashVars) : this(width.ToString(), height.ToString(), movie, flashVars)
      {
      }

      public Flash(string width, string height, string movie, string flashVars)
      {
         this.width = width;
         this.height = height;
         this.movie = movie;
         this.flashVars = flashVars;
      }

      public string ID
      {
         get
         {
            return id;
         }
         set
         {
            id = value;
         }
      }

      public string VMode
      {
         get
         {
            return vmode;
         }
         set
         {
            vmode = value;
         }
      }

      public string AllowNetworking
      {
         get
         {
            return allowNetworking;
         }
         set
         {
            allowNetworking = value;
         }
      }

      internal bool WriteCodeBase
      {
         get
         {
            return writeCodeBase;
         }
         set
         {
            writeCodeBase = value;
         }
      }

      public override void Render(HtmlTextWriter writer)
      {
         writer.WriteBeginObject();
         writer.WriteIdAttribute(id);
         writer.WriteAttribute("classid", "clsid:d27cdb6e-ae6d-11cf-96b8-444553540000");
         if (writeCodeBase)
         {
            writer.WriteAttribute("codebase", "//fpdownload.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=9,0,0,0");
         }
         writer.WriteWidthAttribute(width);
         writer.WriteHeightAttribute(height);
         // A null movie or flashVars leaves out that param, while the embed attributes below are
         // passed the same values regardless.
         WriteParam(writer, "movie", movie);
         WriteParam(writer, "allowScriptAccess", "sameDomain");
         WriteParam(writer, "allownetworking", AllowNetworking);
         WriteParam(writer, "quality", "high");
         WriteParam(writer, "menu", "false");
         WriteParam(writer, "wmode", VMode);
         WriteParam(writer, "FlashVars", flashVars);
         // The embed element is opened before the object is closed, so the two closing calls at
         // the end close embed and then object.
         writer.WriteBeginTag("embed");
         writer.WriteWidthAttribute(width);
         writer.WriteHeightAttribute(height);
         writer.WriteSrcAttribute(movie);
         writer.WriteTypeAttribute("application/x-shockwave-flash");
         writer.WriteAttribute("allowScriptAccess", "sameDomain");
         writer.WriteAttribute("allownetworking", AllowNetworking);
         writer.WriteAttribute("quality", "high");
         writer.WriteAttribute("menu", "false");
         writer.WriteAttribute("wmode", VMode);
         writer.WriteAttribute("FlashVars", flashVars);
         writer.WriteAttribute("pluginspage", "//www.macromedia.com/go/getflashplayer");
         writer.WriteEndTag();
         writer.WriteEndTag();
      }

      /// <summary>
      /// Writes one param element with name and value and closes it; a null value writes nothing,
      /// but an empty string is still written.
      /// </summary>
      private static void WriteParam(HtmlTextWriter writer, string name, string value)
      {
         if (value == null)
         {
            return;
         }
         writer.WriteBeginTag("param");
         writer.WriteAttribute("name", name);
         writer.WriteAttribute("value", value);
         writer.WriteEndTag();
      }
   }
}
