/*
 * Writes a fixed piece of text each time it runs. Compiling returns the same instance, and null
 * text writes nothing.
 */
namespace Galbenia.Web.Script.Internal
{
    /// <summary>
    /// 静态 TextScript 类
    /// </summary>
    internal class TextScript : IScript
	{
		private string text;

		public TextScript(string text)
		{
			this.text = text;
		}

		public override string ToString()
		{
			return base.ToString() + "[text=" + text + "]";
		}

		public IScript Compile()
		{
			return this;
		}

		public void Run(ScriptContext context, HtmlTextWriter writer)
		{
			if (text != null)
				writer.WriteText(text);
		}
	}
}
