/*
 * Renders an object element from ClassID, Name, CodeBase and the alignment, with Width and Height
 * kept on the shared Style. ClassID is required, and rendering stops with
 * MissingAttributeException when it is empty. No child body is written.
 */
namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// Object控件
	/// </summary>
	public class ObjectTag : WebControl
	{
		/// <summary>
		/// ClassID
		/// </summary>
		public string ClassID
		{
			get
			{
				return classID;
			}
			set
			{
				classID = value;
			}
		}

		/// <summary>
		/// 对齐方式
		/// </summary>
		public HAlign Align
		{
			get
			{
				return align;
			}
			set
			{
				align = value;
			}
		}

		/// <summary>
		/// Width
		/// </summary>
		public int Width
		{
			get
			{
				return Style.Width;
			}
			set
			{
				Style.Width = value;
			}
		}

		/// <summary>
		/// Height
		/// </summary>
		public int Height
		{
			get
			{
				return Style.Height;
			}
			set
			{
				Style.Height = value;
			}
		}

		/// <summary>
		/// Name
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		private string codeBase;
		private string classID;
		private string name;
		private HAlign align;

		/// <summary>
		/// CodeBase
		/// </summary>
		public string CodeBase
		{
			get
			{
				return codeBase;
			}
			set
			{
				codeBase = value;
			}
		}

		/// <summary>
		/// 输出控件开始部分
		/// </summary>
		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender(writer);
			// This check comes after the base begin call but before any object markup has been
			// written.
			if (string.IsNullOrEmpty(classID))
			{
				throw new MissingAttributeException("ClassID");
			}
			writer.WriteBeginObject();
			writer.WriteNameAttribute(name);
			writer.WriteAttribute("classid", classID);
			// CodeBase is passed as is, and it may be null when it was never set.
			writer.WriteAttribute("CODEBASE", codeBase);
			writer.WriteAlignAttribute(align);
		}

		/// <summary>
		/// 输出控件结束部分
		/// </summary>
		protected override void EndRender(HtmlTextWriter writer)
		{
			base.EndRender(writer);
			// The object is closed as an inline tag straight after the base end output, so the
			// control never writes a body.
			writer.WriteEndInlineTag();
		}
	}
}
