/*
 * Default accesser attached by HashEntity.Create. It rejects null or empty keys with
 * ArgumentNullException and lowercases keys before delegating to HashEntity, so property
 * "UserName" reads the entry "username".
 */
using System;

namespace Galbenia.Collections.Internal
{
	//默认的Value取值操作
	sealed class DefaultHashEntityValueAccesser : IHashEntityValueAccesser
	{
		private static IHashEntityValueAccesser instance;
		internal static IHashEntityValueAccesser Instance
		{
			get
			{
				if (instance == null)
				{
					// Created on the first read of Instance.
					instance = new DefaultHashEntityValueAccesser();
				}
				return instance;
			}
		}

		object IHashEntityValueAccesser.GetValue(HashEntity instance, string key, Type type)
		{
			if (string.IsNullOrEmpty(key))
				throw new ArgumentNullException("key");
			key = key.ToLower();
			return HashEntity.GetValue(instance, key, type);
		}

		void IHashEntityValueAccesser.SetValue(HashEntity instance, string key, object value)
		{
			if (string.IsNullOrEmpty(key))
				throw new ArgumentNullException("key");
			key = key.ToLower();
			HashEntity.SetValue(instance, key, value);
		}
	}
}
