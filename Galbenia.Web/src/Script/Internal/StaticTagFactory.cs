namespace Galbenia.Web.Script.Internal
{
	/// <summary>
	/// StaticTagFactory creates new tag instances for parsing static tags.
	/// </summary>
	internal class StaticTagFactory : ITagFactory
	{
		private string namespaceURI;
		private string localName;
		private string qName;

		internal StaticTagFactory(string namespaceURI, string localName, string qName)
		{
			this.namespaceURI = namespaceURI;
			this.localName = localName;
			this.qName = qName;
		}

		/// <summary>
		/// 新创建一个静态标记
		/// </summary>
		public ITag CreateTag(string name, XmlAttributes attributes)
		{
			return new StaticTag(namespaceURI, localName, qName);
		}
	}
}
