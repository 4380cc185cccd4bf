/*
 * Builds, at run time, a sealed class that derives from HashEntity and implements a given
 * interface, with properties that read and write entries of the underlying hash object. Create
 * looks up or emits the proxy type once per interface, instantiates it, records the interface,
 * copies entries from an optional source and attaches a value accesser. Each generated getter
 * calls HashEntityUtils.GetValue with the property name and type, and each setter calls
 * HashEntityUtils.SetValue. These route either to the accesser or to GetValue and SetValue here,
 * which convert stored values to the property type.
 */
using Galbenia.Collections.Internal;
using Galbenia.Common;
using Galbenia.Web.Script;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace Galbenia.Collections
{
	/// <summary>
	/// 从 HashObject 派生的实体类
	/// 用来作为接口实体动态代理的基类
	/// </summary>
	[Serializable]
	public class HashEntity : HashObject
	{
		/// <summary>
		/// Maps each interface to its generated proxy type. Entries are added only inside the lock
		/// in Create, one per interface; the dictionary is safe to read while one is added.
		/// </summary>
		private static readonly System.Collections.Concurrent.ConcurrentDictionary<Type, Type> typeCache;
		/// <summary>
		/// Created lazily by CreateTypeBuilder, which is reached only inside the typeCache lock, so
		/// all proxies share one dynamic assembly and module.
		/// </summary>
		private static ModuleBuilder moduleBuilder = null;

		private const TypeAttributes TYPE_ATTRIBUTES =
			TypeAttributes.Public |
				TypeAttributes.Sealed;

		/// <summary>
		/// FamANDAssem with Family sets the same bits as Public, and VtableLayoutMask sets the same
		/// bit as NewSlot. Accessors are therefore public, final, virtual new-slot methods, and
		/// with the interface method's name and signature each one implements that interface
		/// member.
		/// </summary>
		private const MethodAttributes METHOD_ATTRIBUTES =
			MethodAttributes.FamANDAssem |
			MethodAttributes.Family |
			MethodAttributes.Final |
			MethodAttributes.Virtual |
			MethodAttributes.HideBySig |
			MethodAttributes.VtableLayoutMask;
		/// <summary>
		/// Resolved once in the static constructor and called by the emitted accessor IL.
		/// </summary>
		private static MethodInfo getValueMethod;
		private static MethodInfo setValueMethod;

		static HashEntity()
		{
			typeCache = new System.Collections.Concurrent.ConcurrentDictionary<Type, Type>();
			Type type = typeof(HashEntityUtils);
			var bindings = BindingFlags.Static | BindingFlags.Public;
			getValueMethod = type.GetMethod("GetValue", bindings);
			setValueMethod = type.GetMethod("SetValue", bindings);
		}

		internal IHashEntityValueAccesser ValueAccesser { get; private set; }

		

		/// <summary>
		/// A missing key gives the type's default, so a bool property never set reads false, and
		/// DBNull is treated as null. A non-enum value for an enum property is converted, so a
		/// stored int 2 becomes the member with value 2. A null for a value type gives its default,
		/// so DBNull stored for an int property reads 0.
		/// </summary>
		internal static object GetValue(HashEntity instance, string key, Type type)
		{
			object value;
			if (instance.TryGetValue(key, out value))
			{
				if (value == DBNull.Value)
					value = null;

				Type valueType = type;
				if (value != null && ReflectionUtils.IsPrimitiveType(type, out valueType))
				{
					return ReflectionUtils.ChangeType(value, valueType);
				}
				else if (value != null && valueType.IsEnum && !value.GetType().IsEnum)
				{
					return Enum.ToObject(valueType, value);
				}
				else if (value == null && valueType.IsSubclassOf(typeof(ValueType)))
					return GetDefaultValue(type);

				return value;
			}
			else
			{
				return GetDefaultValue(type);
			}
		}

		/// <summary>
		/// For example, DateTime yields DateTime.MinValue and string yields null.
		/// </summary>
		private static object GetDefaultValue(Type type)
		{
			if (!type.IsValueType)
				return null;
			else
				return Activator.CreateInstance(type);
		}

		/// <summary>
		/// Stores the value as given, null included, with no conversion.
		/// </summary>
		internal static void SetValue(HashEntity instance, string key, object value)
		{
			instance[key] = value;
		}

		/// <summary>
		/// Passes a null accesser, so HashEntityUtils calls GetValue and SetValue here directly and
		/// uses property names as keys without lowercasing or empty-key checks.
		/// </summary>
		internal static T CreateInternal<T>()
		{
			return (T)Create(typeof(T), null, null);
		}

		internal static T CreateInternal<T>(IHashObject from)
		{
			return (T)Create(typeof(T), from, null);
		}

		public static T Create<T>()
		{
			return Create<T>(null);
		}

		public static T Create<T>(IHashObject from)
		{
			return Create<T>(from, DefaultHashEntityValueAccesser.Instance);
		}

		internal static T Create<T>(IHashObject from, IHashEntityValueAccesser valueAccesser)
		{
			return (T)Create(typeof(T), from, valueAccesser);
		}

		internal static object Create(Type intfType, IHashObject from)
		{
			return Create(intfType, from, DefaultHashEntityValueAccesser.Instance);
		}

		/// <summary>
		/// Double-checked: the lock-free read serves the common case, and the second check inside
		/// the lock makes concurrent callers for one interface emit its type only once.
		/// </summary>
		internal static object Create(Type intfType, IHashObject from, IHashEntityValueAccesser valueAccesser)
		{
			Type proxyType;
			if (!typeCache.TryGetValue(intfType, out proxyType))
			{
				lock (typeCache)
				{
					if (!typeCache.TryGetValue(intfType, out proxyType))
					{
						proxyType = CreateProxyType(intfType);
						typeCache[intfType] = proxyType;
					}
				}
			}
			// Relies on the parameterless constructor emitted in CreateProxyType.
			HashEntity hashObject = (HashEntity)Activator.CreateInstance(proxyType);
			// Holds the interface, not the generated proxy type.
			hashObject.EntityType = intfType;

			if (from != null)
				CopyTo(from, hashObject);

			hashObject.ValueAccesser = valueAccesser;

			return hashObject;
		}

		/// <summary>
		/// Keys are lowercased, e.g. "UserName" is stored as "username", matching the lowercased
		/// keys DefaultHashEntityValueAccesser uses; source keys differing only by case overwrite
		/// one another.
		/// </summary>
		private static void CopyTo(IHashObject from, IHashObject to)
		{
			foreach (KeyValuePair<string, object> kv in from)
			{
				((IDictionary<string, object>)to)[kv.Key.ToLower()] = kv.Value;
			}
		}

		public Type EntityType { get; private set; }

		private static Type CreateProxyType(Type intfType)
		{
			TypeBuilder tb = CreateTypeBuilder(intfType);
			CustomAttributeBuilder serializableBuilder = new CustomAttributeBuilder(typeof(SerializableAttribute).GetConstructor(Type.EmptyTypes), new object[0]);
			tb.SetCustomAttribute(serializableBuilder);

			// The emitted constructor only calls HashEntity's parameterless constructor, which
			// Activator.CreateInstance in Create needs.
			ConstructorBuilder constructor = tb.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, Type.EmptyTypes);
			ILGenerator il1 = constructor.GetILGenerator();
			il1.Emit(OpCodes.Ldarg_0);
			ConstructorInfo baseConstructor = typeof(HashEntity).GetConstructor(Type.EmptyTypes);
			il1.Emit(OpCodes.Call, baseConstructor);
			il1.Emit(OpCodes.Ret);

			//遍历接口中的所有属性定义并在类型中覆盖它们
			List<Type> intfTypes = new List<Type>();
			intfTypes.Add(intfType);
			intfTypes.AddRange(intfType.GetInterfaces());

			var bindingAttr = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			// GetInterfaces returns every inherited interface; walking backwards defines inherited
			// properties first and intfType's own properties last.
			for (int i = intfTypes.Count - 1; i >= 0; i--)
			{
				foreach (PropertyInfo property in intfTypes[i].GetProperties(bindingAttr))
					CreateProperty(tb, property);
			}

			//产生类型
			Type type = tb.CreateType();
			return type;
		}

        private static TypeBuilder CreateTypeBuilder(Type intfType)
        {
            // A non-interface type throws NotImplementedException carrying the type's full name.
            if (!intfType.IsInterface)
            {
                throw new NotImplementedException(intfType.FullName + " 不是接口");
            }
            if (moduleBuilder == null)
            {
                //定义动态程序集
                AssemblyName assemblyName = new AssemblyName("__HashEntityAssembly");
                var assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
                //定义 ModuleBuidler
                moduleBuilder = assemblyBuilder.DefineDynamicModule("MainModule", true);
            }

            string typeName = intfType.Name;
            // For example, "IUser" in namespace "App.Models" becomes "App.Models.UserProxy".
            if (typeName[0] == 'I')
                typeName = typeName.Substring(1);
            //定义 TypeBuilder
            return moduleBuilder.DefineType(
                    intfType.Namespace + "." + typeName + "Proxy",
                    TYPE_ATTRIBUTES,
                    typeof(HashEntity),
                    new Type[] { intfType });
        }
        /// <summary>
        /// 实现接口中的动态属性
        /// </summary>
        private static void CreateProperty(TypeBuilder tb, PropertyInfo property)
		{
			//定义属性
			string propertyName = property.Name;
			Type propertyType = property.PropertyType;
			PropertyBuilder propertyBuilder = tb.DefineProperty(propertyName, property.Attributes, propertyType, null);

			//定义属性的 Get 方法，实现 Get 逻辑
			//调用 HashEntityUtils.GetValue(instance,key,type) 并返回结果
			if (property.CanRead)
			{
				MethodInfo getMeth = property.GetGetMethod();
				MethodBuilder methodGet = tb.DefineMethod(getMeth.Name, METHOD_ATTRIBUTES, propertyType, Type.EmptyTypes);
				ILGenerator ilGet = methodGet.GetILGenerator();
				ilGet.Emit(OpCodes.Ldarg_0); // instance
				ilGet.Emit(OpCodes.Ldstr, propertyName);//key
				EmitLoadType(ilGet, propertyType);//type
				ilGet.EmitCall(OpCodes.Call, getValueMethod, null);
				// Unbox_Any turns the returned object into the property type, unboxing value types
				// and casting reference types.
				ilGet.Emit(OpCodes.Unbox_Any, propertyType);
				ilGet.Emit(OpCodes.Ret);
				propertyBuilder.SetGetMethod(methodGet);
			}

			//定义属性的 Set 方法，实现 Set 逻辑
			//调用 HashEntityUtils.SetValue(instance,key,value)
			if (property.CanWrite)
			{
				MethodInfo setMeth = property.GetSetMethod();
				MethodBuilder methodSet = tb.DefineMethod(setMeth.Name, METHOD_ATTRIBUTES, null, new Type[] { propertyType });
				ILGenerator ilSet = methodSet.GetILGenerator();
				ilSet.Emit(OpCodes.Ldarg_0);// instance
				ilSet.Emit(OpCodes.Ldstr, propertyName);//key
				ilSet.Emit(OpCodes.Ldarg_1);
				// SetValue takes object, so value-type arguments are boxed first.
				EmitBoxIfNeeded(ilSet, propertyType);
				ilSet.EmitCall(OpCodes.Call, setValueMethod, null);//value
				ilSet.Emit(OpCodes.Ret);
				propertyBuilder.SetSetMethod(methodSet);
			}
		}

		private static void EmitLoadType(ILGenerator il, Type type)
		{
			// IL equivalent of typeof(type): loads the token, then converts it to a Type.
			il.Emit(OpCodes.Ldtoken, type);
			il.Emit(OpCodes.Call, typeof(Type).GetMethod("GetTypeFromHandle"));
		}

		private static void EmitBoxIfNeeded(ILGenerator il, Type type)
		{
			if (type.IsValueType)
				il.Emit(OpCodes.Box, type);
		}
	}
}
