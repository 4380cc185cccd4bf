using System;

namespace Galbenia.Collections.Internal
{
	/// <summary>
	/// Reads and writes the values behind the properties of a HashEntity proxy. The default
	/// accessor lowercases the key; DbSession resolves relation properties through it.
	/// </summary>
	public interface IHashEntityValueAccesser
	{
		object GetValue(HashEntity instance, string key, Type type);

		void SetValue(HashEntity instance, string key, object value);
	}
}
