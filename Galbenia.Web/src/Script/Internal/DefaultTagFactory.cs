using System;

namespace Galbenia.Web.Script.Internal
{
	/// <summary>
	/// DefaultTagFactory is used to create an instance of a tag for a specified type.
	/// </summary>
	internal class DefaultTagFactory : ITagFactory
	{
		private Type tagType;

		public DefaultTagFactory()
		{
		}

		public DefaultTagFactory(Type tagType)
		{
			this.tagType = tagType;
		}

		/// <summary>
		/// Both name and attributes are ignored; every call builds a fresh instance of the
		/// configured type, and any failure, such as a missing default constructor or a wrong type,
		/// is wrapped in a ScriptException.
		/// </summary>
		public ITag CreateTag(string name, XmlAttributes attributes)
		{
			try
			{
				return (ITag)Activator.CreateInstance(tagType);
			}
			catch (Exception e)
			{
				throw new ScriptException(e);
			}
		}
	}
}
