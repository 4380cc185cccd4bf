/*
 * Marks a class with a list of child types, plus a type name that defaults to the name of the
 * first listed type. The derived attribute stores its list in the same way but never fills that
 * default.
 */
using System;

namespace Galbenia.Web.Script
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public class ChildTypeAttribute : Attribute
	{
		/// <summary>
		/// 子类型列表
		/// </summary>
		protected Type[] childTypes;
		/// <summary>
		/// 类型名，默认取第一个子类型的名称
		/// </summary>
		private string typeName = "";
		/// <summary>
		/// 子类型名
		/// </summary>
		private string childTypeName = "";
		public ChildTypeAttribute(params Type[] args)
		{
			childTypes = args;
			// With no types given, TypeName stays empty until it is set explicitly.
			if (args.Length > 0)
			{
				this.typeName = args[0].Name;
			}
		}
		public string TypeName
		{
			get { return typeName; }
			set { typeName = value; }
		}
		public string ChildTypeName
		{
			get { return childTypeName; }
			set { childTypeName = value; }
		}

		public Type[] ChildTypes
		{
			get { return childTypes; }
		}
	}

	public class NotChildTypeAttribute : ChildTypeAttribute
	{
		public NotChildTypeAttribute(params Type[] args)
			: base()
		{
			this.childTypes = args;
		}
	}
}
