/*
 * Reflection helpers for reading, writing and converting member values by name. FindProp and
 * SetPropValue try a public instance property first and then a public field, matching names
 * without regard to case. SetPropValue converts the value to the member's type through ConvertTo
 * and ChangeType. IsPrimitiveType and GetArrayElementType classify types. PropInfo carries a found
 * member together with the value read from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Galbenia.Common
{
    /// <summary>
    /// 属性或字段的取值结果
    /// </summary>
    public class PropInfo
    {
        public PropInfo(MemberInfo member, object value)
        {
            Member = member;
            Value = value;
        }

        public MemberInfo Member { get; private set; }

        public object Value { get; private set; }
    }

    /// <summary>
    /// 反射工具
    /// </summary>
    public static class ReflectionUtils
    {
        /// <summary>
        /// IgnoreCase makes every lookup case-insensitive. If two members differ only in case,
        /// GetProperty throws AmbiguousMatchException.
        /// </summary>
        private const BindingFlags MemberFlags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;

        /// <summary>
        /// Non-primitive types that still count as simple values. Enums are not listed.
        /// </summary>
        private static readonly Type[] simpleTypes = { typeof(string), typeof(decimal), typeof(DateTime), typeof(DateTimeOffset), typeof(TimeSpan), typeof(Guid) };

        /// <summary>
        /// 基本类型: 原始类型、string、decimal、日期时间、Guid(可空类型按其参数类型判断，枚举不算)
        /// </summary>
        public static bool IsPrimitiveType(Type type, out Type underlyingType)
        {
            // Nullable<int> reports int as underlyingType and counts as primitive. bool, char and
            // IntPtr are primitive as well.
            underlyingType = Nullable.GetUnderlyingType(type) ?? type;
            return underlyingType.IsPrimitive || simpleTypes.Contains(underlyingType);
        }

        public static bool IsPrimitiveType(Type type)
        {
            Type underlyingType;
            return IsPrimitiveType(type, out underlyingType);
        }

        /// <summary>
        /// 把值转换为目标类型(可空类型按其参数类型转换)
        /// </summary>
        public static object ChangeType(object value, Type type)
        {
            // Null and DBNull both give null, even when the target is a value type.
            if (value == null || value == DBNull.Value)
            {
                return null;
            }
            // A nullable target converts to its underlying type, and the boxed result is valid for
            // the nullable member.
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                // Enum names are matched ignoring case, and numbers go through Enum.ToObject.
                return value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, value);
            }
            // Convert.ChangeType cannot produce Guid or TimeSpan, so these are parsed from the
            // value's text.
            if (type == typeof(Guid))
            {
                return new Guid(value.ToString());
            }
            if (type == typeof(TimeSpan))
            {
                return TimeSpan.Parse(value.ToString());
            }
            // Uses the current culture, and throws when no conversion exists.
            return Convert.ChangeType(value, type);
        }

        /// <summary>
        /// 数组或IEnumerable&lt;T&gt;的元素类型，非泛型集合返回null
        /// </summary>
        public static Type GetArrayElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            // A type that is itself IEnumerable<T> is checked first, because GetInterfaces on an
            // interface does not list the interface itself. Otherwise an implemented IEnumerable<>
            // is used, so string gives char and Dictionary<K,V> gives KeyValuePair<K,V>.
            Type enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? type : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable == null ? null : enumerable.GetGenericArguments()[0];
        }

        /// <summary>
        /// 属性不存在的提示，target可以是对象或类型
        /// </summary>
        public static string GetNoPropMessage(object target, string propName)
        {
            // A Type argument names itself rather than its runtime Type class.
            Type type = target as Type ?? target.GetType();
            return string.Format("类型“{0}”中不存在属性“{1}”", type.FullName, propName);
        }

        /// <summary>
        /// 按名称(不区分大小写)查找公共属性或字段并取值，不存在时返回null
        /// </summary>
        public static PropInfo FindProp(object obj, string name)
        {
            if (obj == null || string.IsNullOrEmpty(name))
            {
                return null;
            }
            PropertyInfo prop = obj.GetType().GetProperty(name, MemberFlags);
            // Write-only and indexer properties are passed over, and the field lookup is tried
            // instead.
            if (prop != null && prop.CanRead && prop.GetIndexParameters().Length == 0)
            {
                return new PropInfo(prop, prop.GetValue(obj, null));
            }
            FieldInfo field = obj.GetType().GetField(name, MemberFlags);
            // Null means no such member. A member whose value is null still gives a PropInfo.
            return field == null ? null : new PropInfo(field, field.GetValue(obj));
        }

        /// <summary>
        /// 按名称(不区分大小写)给公共属性或字段赋值，值转换为成员类型；成员不存在时抛出异常
        /// </summary>
        public static void SetPropValue(object obj, string name, object value)
        {
            PropertyInfo prop = obj.GetType().GetProperty(name, MemberFlags);
            // A read-only property falls through to the field lookup, so it ends in
            // MissingMemberException unless a field has the same name.
            if (prop != null && prop.CanWrite)
            {
                prop.SetValue(obj, ConvertTo(value, prop.PropertyType), null);
                return;
            }
            FieldInfo field = obj.GetType().GetField(name, MemberFlags);
            if (field == null)
            {
                throw new MissingMemberException(GetNoPropMessage(obj, name));
            }
            field.SetValue(obj, ConvertTo(value, field.FieldType));
        }

        private static object ConvertTo(object value, Type type)
        {
            // Null and values already of the member type are passed as they are. Everything else
            // goes through ChangeType.
            return value == null || type.IsInstanceOfType(value) ? value : ChangeType(value, type);
        }
    }
}
