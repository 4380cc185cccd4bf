using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Galbenia.Web.Common;
using Galbenia.Web.Utils;

namespace Galbenia.Web.Script.Internal
{
	/// <summary>
	/// Parser provides a chameleon tag compiler that allows static XML/HTML elements to be parsed within their own
	/// namespace tags without impacting performance.
	/// </summary>
	internal class Parser
	{
		private ScriptBlock script;
		private TagScript tagScript;
		private ScriptContext context = new ScriptContext();
		private IExpressionFactory expressionFactory = new GalbeniaExpressionFactory();
		private Stack<ScriptBlock> scriptStack = new Stack<ScriptBlock>();
		private Stack<TagScript> tagScriptStack = new Stack<TagScript>();
		private StringBuilder textBuffer;
		private XmlTextReader xmlTextReader;
		private string filename;

		public Parser() { }

		public ScriptContext Context
		{
			get { return context; }
			set { context = value; }
		}

		public string Filename
		{
			set { this.filename = value; }
		}

		/// <summary>
		/// 分析路径对应的内容
		/// </summary>
		public IScript Parse(string filename)
		{
			// Relative paths resolve against the application base directory, not the process
			// working directory.
			this.filename = Path.IsPathRooted(filename) ? filename : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, filename);
			using (Stream stream = new FileStream(this.filename, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				return Parse(stream);
			}
		}

		/// <summary>
		/// 分析资源文件内容
		/// </summary>
		public IScript ParseResource(string resourcePath)
		{
			this.filename = new Url(resourcePath).ToString();
			using (Stream resourceStream = ResourceUtils.LoadResourceStream(resourcePath))
			{
				return Parse(resourceStream);
			}
		}

		/// <summary>
		/// 分析地址容
		/// </summary>
		public IScript Parse(Url url)
		{
			switch (url.Scheme)
			{
				case UrlScheme.File:
					return Parse(url.LocalPath);
				case UrlScheme.Resource:
					return ParseResource(url.LocalPath);
				default:
					throw new ScriptException("不支持的URL：" + url);
			}
		}

		/// <summary>
		/// 分析文本内容
		/// </summary>
		public IScript ParseText(string script)
		{
			using (StringReader reader = new StringReader(script))
			{
				return DoParse(new XmlTextReader(reader));
			}
		}

		/// <summary>
		/// 分析文本流
		/// </summary>
		public IScript Parse(Stream stream)
		{
			return DoParse(new XmlTextReader(stream));
		}

        /// <summary>
        /// 以XmlTextReader读取分析
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
		private IScript DoParse(XmlTextReader reader)
		{
			// Every failure, including XML syntax errors, is rethrown as a ScriptException that
			// carries the reader's current position.
			try
			{
				using (reader)
				{
					// Whitespace-only nodes are dropped, and the resolver is cleared so external
					// DTDs and entities are never fetched.
					reader.WhitespaceHandling = WhitespaceHandling.Significant;
					reader.Normalization = true;
					reader.XmlResolver = null;
					return InternalParse(reader);
				}
			}
			catch (Exception e)
			{
				throw CreateScriptException(e);
			}
		}

        /// <summary>
        /// 开始分析
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
		private IScript InternalParse(XmlTextReader reader)
		{
			// The reader is stored so CreateScriptException can report the line and column reached
			// when parsing failed.
			this.xmlTextReader = reader;
			StartDocument();
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						string uri = reader.NamespaceURI;
						string localName = reader.LocalName;
						string qName = reader.Name;
						// IsEmptyElement has to be read before moving onto the attributes, since
						// the attribute moves change which node the reader reports.
						bool isEmpty = reader.IsEmptyElement;
						int line = reader.LineNumber;
						int linePosition = reader.LinePosition;

						XmlAttributes attributes = new XmlAttributes();
						if (reader.MoveToFirstAttribute())
						{
							do
							{
								attributes.Add(reader.Name, reader.Value);
							} while (reader.MoveToNextAttribute());
						}
						StartElement(uri, localName, qName, line, linePosition, attributes);
						// A self-closing element never gets an EndElement node, so it is closed
						// here to keep the tag stack balanced.
						if (isEmpty)
						{
							EndElement(qName);
						}
						break;
					case XmlNodeType.EndElement:
						EndElement(reader.Name);
						break;
					case XmlNodeType.Text:
					case XmlNodeType.CDATA:
						Characters(reader.Value);
						break;
					case XmlNodeType.Attribute:
						//ignore as we've already processed it
						break;
					case XmlNodeType.Whitespace:
						break;
					case XmlNodeType.SignificantWhitespace:
						break;
				}
			}
			EndDocument();
			return script;
		}

        /// <summary>
        /// 开始文档
        /// </summary>
		private void StartDocument()
		{
			// The parser is reusable because every parse starts from an empty root block, buffer
			// and stacks.
			script = new ScriptBlock();
			textBuffer = new StringBuilder();
			tagScript = null;
			scriptStack.Clear();
			tagScriptStack.Clear();
		}

        /// <summary>
        /// 结束文档
        /// </summary>
		private void EndDocument()
		{
			textBuffer = null;
		}

        /// <summary>
        /// 开始元素
        /// </summary>
		private void StartElement(string namespaceURI, string localName, string qName, int lineNumber, int linePosition, XmlAttributes attributes)
		{
			if (namespaceURI == null)
				namespaceURI = "";

			// A tag that a library defines wins; any other element becomes a static tag. Since
			// CreateStaticTag never returns null, the escape branch below is not reached from
			// here.
			TagScript newTag = CreateTag(namespaceURI, localName, attributes);
			if (newTag == null)
				newTag = CreateStaticTag(namespaceURI, localName, qName, attributes);
			tagScript = newTag;

			// A push happens for every element, null or not, so each EndElement can pop exactly
			// one entry.
			tagScriptStack.Push(tagScript);
			if (tagScript != null)
			{
                tagScript.Filename = this.filename;
                tagScript.LocalName = localName;
				tagScript.Location = new Location(filename, qName, lineNumber, linePosition);

				// Create tag and add to parent's body script. 
				// Then, everything else goes in the tag's body
				if (textBuffer.Length > 0)
				{
					AddTextScript(textBuffer.ToString());
					textBuffer.Length = 0;
				}
				script.AddScript(tagScript);
				// configure tag's body
				scriptStack.Push(script);
				// Children now go into the new tag's own block; the parent block waits on
				// scriptStack until the matching end element.
				script = new ScriptBlock();
				tagScript.TagBody = script; 
			}
			else
			{
				// escape unprocessed tag
				textBuffer.Append("<");
				textBuffer.Append(qName);
				foreach (string attr in attributes)
				{
					string value = attributes[attr];
					textBuffer.Append(" ").Append(attr).Append("=").Append("\"").Append(value).Append("\"");
				}
				textBuffer.Append(">");
			}
		}

        /// <summary>
        /// 读取字符
        /// </summary>
		private void Characters(string text)
		{
			textBuffer.Append(text);
		}

        /// <summary>
        /// 结束元素
        /// </summary>
		private void EndElement(string qName)
		{
			// The pop here matches the push in StartElement. Unbalanced markup would already have
			// been rejected by XmlTextReader.
			tagScript = tagScriptStack.Pop();
			if (tagScript != null)
			{
				// Add body text (remainder of textBuffer)
				// to current tagScript
				if (textBuffer.Length > 0)
				{
					AddTextScript(textBuffer.ToString());
					textBuffer.Length = 0;
				}
				// restore parents's script as current
				script = scriptStack.Pop();
			}
			else
			{
				textBuffer.Append("</").Append(qName).Append(">");
			}
			// Peeking restores the enclosing tag so it becomes the Parent of the next sibling
			// element.
			if (tagScriptStack.Count == 0)
			{
				tagScript = null;
			}
			else
			{
				tagScript = tagScriptStack.Peek();
			}
		}

        /// <summary>
        /// 创建标记
        /// </summary>
		protected TagScript CreateTag(string namespaceURI, string localName, XmlAttributes attributes)
		{
			// 控件对应的命名空间配置不为空，则把类的名称按命名空间表中给出的对应给出，不再包括后缀“Tag”
			// <g:PageTag xmlns:g="c:/app/normal" />
            // namespaceURI=c:/app/normal, localName=PageTag, tag=Galbenia.Web.Script.UI.Tag.NormalPageTag
            TagLibrary taglib = context.GetTagLibrary(namespaceURI);
            if (taglib != null)
			{
				TagScript tagScript = taglib.CreateTagScript(localName);
				if (tagScript != null)
				{
					ConfigureTagScript(tagScript);
					tagScript.XmlAttributes = attributes;
					foreach (string attributeName in attributes)
					{
						string attributeValue = attributes[attributeName];

						// 获取属性的值，如果是复合值，则获取一个复合表达式类，其中包含0到多个简单表达式
						IExpression expression = CompositeExpression.Parse(attributeValue, expressionFactory);
						if (expression == null)
							expression = new ConstantExpression(attributeValue);

						tagScript.AddAttribute(attributeName, expression);
					}
				}
				return tagScript;
			}
			return null;
		}

        /// <summary>
        /// 创建一个静态标记
        /// </summary>
		protected TagScript CreateStaticTag(string namespaceURI, string localName, string qName, XmlAttributes attributes)
		{
			StaticTagScript tag = new StaticTagScript(new StaticTagFactory(namespaceURI, localName, qName));
			// Static tags can parse for expressions or embedded tags
			ConfigureTagScript(tag);

			// parse attributes for expressions
			foreach (string attributeName in attributes)
			{
				// Unlike library tags, a static tag keeps whatever Parse returns, null included,
				// so that a factory swap finds an entry for every attribute.
				IExpression expression = CompositeExpression.Parse(attributes[attributeName], expressionFactory);
				// Always set an expression - either complex or simple This allows us to swap via ITagFactory and use the
				// intelligence of existing TagScripts but also allows us to create stubs for factories to set attributes
				// on in one pass
				tag.AddAttribute(attributeName, expression);
            }
            return tag;
        }

        /// <summary>
        /// 配置标记脚本的父标记对象
        /// </summary>
        protected void ConfigureTagScript(TagScript tagScript)
        {
            // Sets the parent before the new tag becomes current, so it points at the enclosing
            // element's TagScript or is null at the root.
            tagScript.Parent = this.tagScript;
        }

        /// <summary>
        /// 解析页面[被分隔符(${和})]包含的表达式部分，对于不存在表达式的，保持文本不变，但新建一个静态文本类
        /// </summary>
        protected void AddTextScript(string text)
        {
            // Text is split into constant and ${...} parts; for example "a${x}b" gives a composite
            // of a constant, an expression and another constant.
            IExpression expression = CompositeExpression.Parse(text, expressionFactory);
            AddExpressionScript(script, expression);
        }

		protected ScriptException CreateScriptException(Exception e)
		{
			return CreateScriptException(e.Message, e);
		}

		protected ScriptException CreateScriptException(string message, Exception innerException)
		{
			ScriptException result = new ScriptException(message, innerException);
			if (xmlTextReader != null)
				result.Location = new Location(this.filename, xmlTextReader.Name, xmlTextReader.LineNumber, xmlTextReader.LinePosition);
			return result;
		}

		protected void AddExpressionScript(ScriptBlock script, IExpression expression)
		{
			// Constants become plain TextScripts so no expression is evaluated at render time; a
			// null constant writes nothing.
			if (expression is ConstantExpression)
			{
				// not really needed, but a good optimization
				object value = ((ConstantExpression)expression).Value;
				if (value != null)
					script.AddScript(new TextScript(value.ToString()));
			}
			else if (expression is CompositeExpression)
			{
				// Composite parts are added in order inside one nested block, and nested
				// composites recurse.
				CompositeTextScriptBlock innerScript = new CompositeTextScriptBlock();
				script.AddScript(innerScript);
				// iterate over the sequence of child expressions
				foreach (IExpression child in ((CompositeExpression)expression).Expressions)
					AddExpressionScript(innerScript, child);
			}
			else
			{
				script.AddScript(new ExpressionScript(expression));
			}
		}
	}
}
