/*
 * Lays out child controls with nested divs, using CSS floats and clearing. CustomBlock, the base
 * for VBlock and HBlock, picks float, margins and clear from its HAlign and the type of its parent
 * during Render. After the children are drawn in EndRender it may add a clearing div. Block is a
 * separate equal-width cell that floats left by default inside an HBlock. Setting its alignment
 * tells a parent CustomBlock to force that clearing div.
 */
using System;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// 上下文相关的排版器，不可定义水平方向属性，该属性有上下文确定
    /// </summary>
    public class CustomBlock : BlockBase
    {
        /// <summary>
        /// Internal so that only VBlock and HBlock choose the direction; MustVisible is set for
        /// every block.
        /// </summary>
        internal CustomBlock(LayoutDirection direction)
        {
            this.MustVisible = true;
            this.direction = direction;
        }

        private LayoutDirection direction;

        /// <summary>
        /// 指定水平方向的布局方式。
        /// </summary>
        public HAlign HAlign
        {
            get
            {
                return hAlign;
            }
            set
            {
                hAlign = value;
            }
        }
        private HAlign hAlign;

        /// <summary>
        /// Set by Render when this block floats and read by EndRender, so EndRender only sees it if
        /// Render ran earlier on the same instance.
        /// </summary>
        private bool needClear;

        /// <summary>
        /// Write-only; Block.HAlign sets it on its parent so the clearing div is written even when
        /// needClear alone would not add it.
        /// </summary>
        internal bool ForceClear
        {
            set
            {
                this.forceClear = value;
            }
        }
        private bool forceClear;
        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            // Vertical blocks clear both sides unless they sit in an HBlock, and anything inside a
            // VBlock always clears.
            if ((direction == LayoutDirection.Vert && !(Parent is HBlock)) || Parent is VBlock)
                this.Style["clear"] = "both";
            // Left only floats inside an HBlock; Right always floats; Center centers with auto
            // margins and text alignment; any other HAlign value throws NotImplementedException.
            if (hAlign == Galbenia.Web.Script.HAlign.Left)
            {
                if (Parent is HBlock)
                {
                    this.Style.Float = FloatPosition.Left;
                    needClear = true;
                }
            }
            else if (hAlign == Galbenia.Web.Script.HAlign.Right)
            {
                this.Style.Float = FloatPosition.Right;
                needClear = true;
            }
            else if (hAlign == Galbenia.Web.Script.HAlign.Center)
            {
                this.Style.MarginLeft = this.Style.MarginRight = "auto";
                this.Style.TextAlign = Galbenia.Web.Script.HAlign.Center;
            }
            else
                throw new NotImplementedException();
        }

        /// <summary>
        /// Children render through InvokeBody before the clear check, so a child Block whose
        /// alignment is set during its own EndRender can still turn on forceClear here.
        /// </summary>
        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            InvokeBody(writer);
            // Inside an HBlock or VBlock, needClear alone does not add the div, since the parent
            // handles clearing; only forceClear adds it there.
            if (forceClear || (needClear && !(parent is HBlock) && !(parent is VBlock)))
            {
                writer.WriteBeginDiv();
                writer.WriteStyleAttribute("clear:both");
                writer.WriteEndTag();
            }
            writer.WriteEndTag();//div
        }
    }

    /// <summary>
    /// 垂直排版器，构成一个DIV
    /// </summary>
    [ChildType(TypeName = "Control")]
    public class VBlock : CustomBlock
    {
        public VBlock()
            : base(LayoutDirection.Vert)
        {

        }
        protected override string GetCssClass()
        {
            return "VBlock";
        }
    }

    /// <summary>
    ///  水平排版器，你无须设定其内部排版器的水平布局方式
    /// </summary>
    [ChildType(TypeName = "Control")]
    public class HBlock : CustomBlock
    {
        public HBlock()
            : base(LayoutDirection.Horz)
        {
        }

        /// <summary>
        /// A nested HBlock loses its padding before the base writes its attributes.
        /// </summary>
        protected override void BeginRender(HtmlTextWriter writer)
        {
            if (this.parent is HBlock)
                this.Style.Padding = "0";
            base.BeginRender(writer);
        }
        protected override string GetCssClass()
        {
            return "HBlock";
        }
    }

    /// <summary>
    /// 所有具有布局属性的容器类，都可向内添加这个类型的控件。该类控件采用等宽模式布局
    /// 多个Cell控件在一组将乎分其所占区域的宽度。
    /// </summary>
    [ChildType(TypeName = "Control")]
    public class Block : BlockBase
    {
        protected override string GetCssClass()
        {
            return "Block";
        }      
        
        protected override void EndRender(HtmlTextWriter writer)
        {
            // A Block inside an HBlock with no explicit alignment floats left, and because this
            // goes through the HAlign setter it also marks the parent to write a clearing div.
            if (!alignSetted && (parent is HBlock))
                this.HAlign = FloatPosition.Left;
            if (Parent is VBlock)
                this.Style["clear"] = "both";
            base.EndRender(writer);
            InvokeBody(writer);
            writer.WriteEndTag();
        }

        /// <summary>
        /// 左右对齐方式。左对齐或者右对齐。
        /// </summary>
        public FloatPosition HAlign
        {
            get
            {
                return this.Style.Float;
            }
            set
            {
                this.Style.Float = value;
                this.alignSetted = true;
                // Flags the parent so that its EndRender writes a clearing div after its children.
                if (this.parent is CustomBlock)
                {
                    ((CustomBlock)parent).ForceClear = true;
                }
            }
        }

        private bool alignSetted;
    }
}
