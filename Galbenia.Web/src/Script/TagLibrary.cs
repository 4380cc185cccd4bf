using System;
using System.Collections;
using Galbenia.Web.Script.Internal;

namespace Galbenia.Web.Script
{
	/// <summary>
	/// TagLibrary 类提供对标签的注册和建立功能
	/// </summary>
	public abstract class TagLibrary
	{
		/// <summary>
		/// Keys are tag names. Values are either a Type or an ITagFactory, and registering an
		/// existing name replaces the earlier entry.
		/// </summary>
		Hashtable tags=new Hashtable();

		/// <summary>
		/// 获得已经注册的标签
		/// </summary>
		public Hashtable Tags
		{ 
			get{return tags;}
		}

		/// <summary>
		/// 注册一个标签类型
		/// </summary>
		/// <param name="type">指定要注册的标签类型</param>
		public void RegisterTag(Type type)
		{
			// The tag name is the bare class name with no namespace, so two types with the same
			// short name overwrite each other.
			RegisterTag(type.Name,type);
		} 

		/// <summary>
		/// 以指定的标签名注册一个标签类型
		/// </summary>
		/// <param name="name">标签名</param>
		/// <param name="type">标签类型</param>
		public void RegisterTag(string name,Type type)
		{
			tags[name]=type;
		}

		public void Merge(TagLibrary src)
		{
			// Entries from src replace local entries with the same name. Values are copied as is,
			// whether a Type or a factory.
			foreach(DictionaryEntry entry in src.tags)
			{
				tags[entry.Key]=entry.Value;
			}
		}

		/// <summary>
		/// 以指定的标签名登记一个标签工厂
		/// </summary>
		/// <param name="name">标签名</param>
		/// <param name="tagFactory">标签工厂</param>
		protected void RegisterTagFactory(string name,ITagFactory tagFactory)
		{
			tags[name]=tagFactory;
		}

		/// <summary>
		/// Returns null when the name is not registered or the value is neither a Type nor a
		/// factory.
		/// </summary>
		internal TagScript CreateTagScript(string name)
		{
			object obj=tags[name];
			if(obj is Type)
			{
                return TagScript.NewInstance((Type)obj);
			}
			else if(obj is ITagFactory)
			{
				return new TagScript((ITagFactory)obj);
			}
			return null;
		}
			
		/// <summary>
		/// 以指定的标签名创建一个标签实例
		/// </summary>
		/// <param name="name">标签名</param>
		/// <param name="attributes">标签属性</param>
		/// <returns>创建的标签</returns>
		public ITag CreateTag(string name,XmlAttributes attributes)
		{
			object obj=tags[name];
			if(obj is Type)
			{
				Type type=(Type)obj;
				// The type must derive from Tag and have a public parameterless constructor. Any
				// failure, including a failed cast, is rethrown as ScriptException.
				try
				{
					return (Tag)Activator.CreateInstance(type);
				}
				catch(Exception ex)
				{
					throw new ScriptException(ex);
				}
			}
			else if(obj is ITagFactory)
			{
				return ((ITagFactory)obj).CreateTag(name,attributes);
			}
			// An unknown tag name yields null rather than an exception.
			return null;
		}

		/// <summary>
		/// A process-wide map from namespace URI to library. Registering a URI again replaces the
		/// earlier library.
		/// </summary>
		static Hashtable taglibs=Hashtable.Synchronized(new Hashtable());

		/// <summary>
		/// 以指定的命名空间注册一个标签库
		/// </summary>
		/// <param name="namespaceURI">命名空间</param>
		/// <param name="taglib">标签库</param>
		public static void Register(string namespaceURI,TagLibrary taglib)
		{
			taglibs[namespaceURI]=taglib;
		}

		internal static object GetStatic(string namespaceURI)
		{
			return taglibs[namespaceURI];
		}

		internal static TagLibrary GetTagLibrary(string namespaceURI)
		{
			object obj=GetStatic(namespaceURI);			
			// A missing URI, or an entry that is not a TagLibrary, gives null.
			if(obj is TagLibrary)return (TagLibrary)obj;
			return null;
		}

		/// <summary>
		/// 给定的命名空间是否已经注册
		/// </summary>
		/// <param name="namespaceURI">命名空间</param>
		/// <returns></returns>
		public static bool IsRegistered(string namespaceURI)
		{
			return taglibs.ContainsKey(namespaceURI);
		}

	}
}
