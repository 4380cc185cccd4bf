/*
 * Tag that writes an element back out as markup. It keeps the element's names and a map of string
 * attributes, then writes the start tag with those attributes, the body and the end tag.
 */
using System;

namespace Galbenia.Web.Script.Internal
{
	/// <summary>
	/// 静态标记类，用于处理文本中的HTML标记
	/// </summary>
	internal class StaticTag : DynaTag
	{
		private string uri;
		private string qName;
		private string localName;
		private XmlAttributes attributes = new XmlAttributes();

		public StaticTag()
		{
		}

		public StaticTag(string uri, string localName, string qName)
		{
			this.uri = uri;
			this.localName = localName;
			this.qName = qName;
		}

		public override string ToString()
		{
			return base.ToString() + "[qname=" + qName + ";attributes=" + attributes + "]";
		}

		/// <summary>
		/// 输出到客户端页面
		/// </summary>
		public override void DoTag(HtmlTextWriter writer)
		{
			try
			{
                writer.WriteBeginTag(qName); //输出起始标记
                foreach (String name in attributes)
				{
					writer.WriteAttribute(name, attributes[name]); //输出属性
                }
                InvokeBody(writer);            //输出其他标记体
                writer.WriteEndTag();          //输出结束标记
			}
			catch (Exception e)
			{
				// Any failure while writing, including one raised by the body, reaches the caller
				// wrapped in a ScriptTagException.
				throw new ScriptTagException(e);
			}
		}

		public override void SetAttribute(string name, object value)
		{
			// A null value removes the attribute so that it is not written at all. Any other value
			// is stored as its ToString text and replaces an earlier value of the same name.
			if (value != null)
				attributes[name] = value.ToString();
			else
				attributes.Remove(name);
		}

		public string Uri
		{
			get { return uri; }
		}

		public string LocalName
		{
			get { return localName; }
		}

	}
}
