/*
 * Minimal table markup tags built on one fixed render sequence in SimpleHtmlTag. It opens the
 * element, writes the attributes, then writes the style, renders the children and closes the
 * element. Table, Tr and Td only supply the opening step, and Td adds extra attributes. Table
 * forces border-collapse into its style, while Tr and Td call GetParent for the enclosing Table or
 * Tr before opening. Width and Height map onto the style's width and height.
 */
using System;
using System.Web;
using System.Web.UI;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.Content
{
    public abstract class SimpleHtmlTag : ContentTag
    {
        protected override void DoRender(HtmlTextWriter writer)
        {
            // The style is written in DoEndRender, after the other two steps, so style entries
            // added while opening, such as Table's border-collapse, still appear in the output.
            DoBeginRender(writer);
            DoRenderAttributes(writer);
            DoEndRender(writer);
        }

        protected abstract void DoBeginRender(HtmlTextWriter writer);

        protected virtual void DoRenderAttributes(HtmlTextWriter writer)
        {
            writer.WriteClassAttribute(CssClass);
        }

        protected virtual void DoEndRender(HtmlTextWriter writer)
        {
            writer.WriteStyleAttribute(Style.Value);
            InvokeBody(writer);

            writer.WriteEndTag();
        }

        public string Width
        {
            get { return this.Style.WidthWithUnit; }
            set { this.Style.WidthWithUnit = value; }
        }

        public string Height
        {
            get { return this.Style.HeightWithUnit; }
            set { this.Style.HeightWithUnit = value; }
        }
    }

    [ChildType(new Type[] { typeof(Tr) }, TypeName = "Tr")]
    public class Table : SimpleHtmlTag
    {
        protected override void DoBeginRender(HtmlTextWriter writer)
        {
            writer.WriteBeginTable();
            writer.WriteTableAttribute();
            // Setting the style here works only because the style attribute is written later, in
            // DoEndRender.
            Style["border-collapse"] = "collapse";
        }
    }

    [ChildType(new Type[] { typeof(Td) }, TypeName = "Td")]
    public class Tr : SimpleHtmlTag
    {
        protected override void DoBeginRender(HtmlTextWriter writer)
        {
            this.GetParent<Table>();
            writer.WriteBeginTr();
        }
    }  

    [ChildType(new Type[] {  }, TypeName = "Control")]
    public class Td : SimpleHtmlTag
    {
        private HAlign hAlign = HAlign.None;
        private VAlign vAlign = VAlign.Middle;
        // A column span of 0 or less writes no colspan attribute. For example, 2 writes
        // colspan="2".
        private int colSpan = 0;

        protected override void DoBeginRender(HtmlTextWriter writer)
        {
            this.GetParent<Tr>();
            writer.WriteBeginTd();
        }

        protected override void DoRenderAttributes(HtmlTextWriter writer)
        {
            base.DoRenderAttributes(writer);

            // Td's alignment attributes follow the class written by the base. Vertical alignment
            // defaults to Middle.
            writer.WriteAlignAttribute(hAlign);
            writer.WriteVAlignAttribute(vAlign);
            if (colSpan > 0)
            {
                writer.WriteAttribute("colspan", colSpan);
            }
        }

        public HAlign HAlign
        {
            get { return hAlign; }
            set { hAlign = value; }
        }

        public VAlign VAlign
        {
            get { return vAlign; }
            set { vAlign = value; }
        }

        public int ColSpan
        {
            get { return colSpan; }
            set { colSpan = value; }
        }
    }
}
