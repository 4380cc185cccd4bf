/*
 * Adds a stylesheet to the page in one of three ways, checked in order. Url becomes a CSS link to
 * a web resource, optionally inside the assembly named by AssemblyName. Src becomes a CSS link
 * through context.ConvertUrl. Otherwise, the control's body text becomes an inline style block.
 * Only the first applicable way is used.
 */
namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 样式（可以直接把样式代码内联在HTML文档里）
	/// </summary>
	public class Style : LiteralControl
	{
		/// <summary>
		/// Url
		/// </summary>
		public string Url
		{
			get
			{
				return url;
			}
			set
			{
				url = value;
			}
		}
		private string url;

		/// <summary>
		/// Src
		/// </summary>
		public string Src
		{
			get
			{
				return src;
			}
			set
			{
				src = value;
			}
		}
		private string src;

		/// <summary>
		/// AssemblyName
		/// </summary>
		public string AssemblyName
		{
			get
			{
				return assemblyName;
			}
			set
			{
				assemblyName = value;
			}
		}
		private string assemblyName;

		/// <summary>
		/// 输出控件
		/// </summary>
		/// <param name="writer"></param>
		protected override void Render(HtmlTextWriter writer)
		{
			if (!string.IsNullOrEmpty(url))
			{
				if (string.IsNullOrEmpty(assemblyName))
				{
					Page.RegisterCssLink(Page.GetWebResourceUrl(url));
				}
				else
				{
					string assemblyFileName;
					// For example, AssemblyName "Lib" with Url "css/a.css" is parsed as
					// "Lib/css/a.css".
					string actionUrl = string.Format("{0}/{1}", assemblyName, url);
					// The parser writes the parsed path back into the url field, so Url holds that
					// value from then on.
					if (PageTag.ParseActionScriptPath(actionUrl, out url, out assemblyFileName))
					{
						Page.RegisterCssLink(PageInfo.GetAssemblyWebResourceRootPath(assemblyFileName, true) + url);
					}
					else
					{
						// An AssemblyName that the parser cannot match throws instead of falling
						// back to a plain web resource link.
						throw new ScriptException(string.Format("Style标签AssemblyName={0}属性没有找到匹配的程序集", assemblyName));
					}
				}

				return;
			}
			else if (!string.IsNullOrEmpty(src))
			{
				Page.RegisterCssLink(context.ConvertUrl(src));
				return;
			}
			// This is reached only when both Url and Src are empty. The body is taken with the
			// writer's indenting.
			string script = GetBodyText(writer.Indenting);

			Page.AddStyleBlock(script);
		}
	}
}
