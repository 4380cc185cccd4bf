/*
 * Two render layers for input edits. CustomInput opens the input element after the base begin
 * step. Input writes the type and value attributes after the base ones, then closes the element
 * once the base end step has written the style attribute.
 */
namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// 自定义输入框抽象类。
    /// </summary>
    public abstract class CustomInput : CustomEdit
    {
        /// <summary>
        /// 获取输入框的类型名称。
        /// </summary>
        protected abstract string GetInputTypeName();

        protected override void BeginRender(HtmlTextWriter writer)
        {
            base.BeginRender(writer);
            writer.WriteBeginInput();
        }
    }

    /// <summary>
    /// 输入框抽象类。
    /// </summary>
    public abstract class Input : CustomInput
    {
        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            writer.WriteTypeAttribute(GetInputTypeName());
            writer.WriteValueAttribute(Text);
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            writer.WriteEndTag();
        }
    }
}
