/*
 * Helpers for turning database values into entity property types, normalizing parameter names and
 * preparing parameter values for commands. ToPrimitiveType unwraps Nullable, then passes the value
 * through an enum step, a bool step and a TypeDescriptor/Convert step in that order. The steps
 * share a ref flag: the first step that converts clears it, and every later step returns the value
 * untouched.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;

namespace JalviTec.ORM.Common
{
    internal static class Utils
    {
        /// <summary>
        /// 转换类型（把实体类型转换为指定类型）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static T ToPrimitiveType<T>(this object value)
        {
            // Null input, such as a database null, yields default(T): null for reference and
            // Nullable types, and zero or false for other value types.
            if (value == null) return default(T);
            var t = typeof(T);
            var type = value.GetType();
            // An exact type match skips all conversion; a derived type does not match here.
            if (type == t)
            {
                return (T)value;
            }

            Type targetType;
            // targetType is the underlying type for Nullable<T> (int? gives int) and T itself
            // otherwise.
            var isNullableType = IsNullableType(t, out targetType);
            // Empty text bound for a value type gives that type's default instance, so ""
            // requested as int or int? gives 0 instead of failing to parse.
            if (targetType.IsSubclassOf(typeof(ValueType)) && value.ToString().Length == 0)
            {
                return (T)Activator.CreateInstance(targetType);
            }

            // Order matters: the enum and bool steps run before the general converters, so "1"
            // becomes true and enum names parse case-insensitively.
            var isNext = true;
            value = EnumChangeType(value, type, targetType, ref isNext);
            value = ValueChangeBool(value, type, targetType, ref isNext);
            value = ChangeType(value, type, targetType, ref isNext);
            // isNext is still true here only when ChangeType found the value already an instance
            // of the target type.
            if (isNext)
            {
                value = Convert.ChangeType(value, type);
            }
            return (T)value;
        }

        private static object EnumChangeType(object value, Type sourceType, Type destinationType, ref bool isNext)
        {
            if (!isNext) return value;
            // An enum-to-enum pair matches neither branch and falls through with isNext unchanged.
            if (destinationType.IsEnum || sourceType.IsEnum)
            {
                if (sourceType == typeof(string))
                {
                    isNext = false;
                    // Names match case-insensitively, so "active" parses to a member named Active;
                    // a numeric string such as "2" also parses.
                    return Enum.Parse(destinationType, value.ToString(), true);
                }
                else if (!sourceType.IsEnum)
                {
                    isNext = false;
                    // Integral values map by number, e.g. 2 becomes the member with value 2 even
                    // if no such member is declared.
                    return Enum.ToObject(destinationType, value);
                }
            }
            return value;
        }

        private static bool IsNullableType(Type theType, out Type targetType)
        {
            targetType = theType;
            var isNullableType = theType.IsGenericType && theType.GetGenericTypeDefinition().Equals(typeof(Nullable<>));
            if (isNullableType)
            {
                targetType = Nullable.GetUnderlyingType(theType);
            }
            return isNullableType;
        }

        private static object ChangeType(object value, Type sourceType, Type destinationType, ref bool isNext)
        {
            if (!isNext) return value;
            var cinfo = CultureInfo.InvariantCulture;
            // The target converter is tried first; with the invariant culture, "1.5" becomes
            // decimal 1.5 whatever the thread culture is.
            var trueEum = TypeDescriptor.GetConverter(destinationType);
            if (trueEum != null && trueEum.CanConvertFrom(value.GetType()))
            {
                isNext = false;
                return trueEum.ConvertFrom(null, cinfo, value);
            }

            // Falls back to the source type's converter when the target's converter cannot read
            // the source type.
            var sourceConverter = TypeDescriptor.GetConverter(sourceType);
            if (sourceConverter != null && sourceConverter.CanConvertTo(destinationType))
            {
                isNext = false;
                return sourceConverter.ConvertTo(null, cinfo, value, destinationType);
            }

            if (destinationType.IsEnum && value is int)
            {
                isNext = false;
                return Enum.ToObject(destinationType, (int)value);
            }
            // The last resort goes through IConvertible; a value that already fits the target is
            // returned with isNext still true.
            if (!destinationType.IsInstanceOfType(value))
            {
                isNext = false;
                return Convert.ChangeType(value, destinationType, cinfo);
            }
            return value;
        }

        private static object ValueChangeBool(object value, Type sourceType, Type destinationType, ref bool isNext)
        {
            if (!isNext) return value;
            if (destinationType == typeof(bool))
            {
                if (value.GetType() == typeof(string))
                {
                    isNext = false;
                    // Only "1" or any casing of "true" gives true; "0", "yes" or " true" give
                    // false instead of throwing.
                    return value.ToString() == "1" || value.ToString().Equals("true", StringComparison.InvariantCultureIgnoreCase);
                }
                else if (value.GetType() == typeof(int))
                {
                    isNext = false;
                    // Only the int 1 gives true; 0, 2 and -1 all give false.
                    return value.ToString() == "1";
                }
            }
            return value;
        }

        /// <summary>
        /// 过滤掉关键字
        /// </summary>
        /// <param name="name">名称（如：@TEST_NAME，过滤掉名称中的@符号）</param>
        /// <returns></returns>
        internal static string CleanKeyWord(this string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                // Strips just one prefix character: "@TEST_NAME" gives "TEST_NAME" and "@@x" gives
                // "@x"; null or empty come back as is.
                switch (name.Substring(0, 1))
                {
                    case ":":
                    case "?":
                    case "@":
                        return name.Substring(1);
                }
            }

            return name;
        }

        internal static string AttKeyWord(this string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                switch (name.Substring(0, 1))
                {
                    case ":":
                    case "?":
                    case "@":
                        name = name.Substring(1);
                        break;
                }
            }

            // Always prefixed with ConstDefine's "@", so ":id" and "id" both become "@id"; null or
            // empty input gives "@" alone.
            return ConstDefine.SqlServerParameterKeyWord + name;
        }

        /// <summary>
        /// Paramters处理
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static object SanitizeParameterValue(object value)
        {
            // Null becomes DBNull.Value, the value ADO.NET parameters use for a database NULL.
            if (value == null) return DBNull.Value;
            if (value is Enum)
            {
                // Enums implement IConvertible, so GetTypeCode reports the underlying integral
                // type, and unboxing a boxed enum to that exact type is allowed; e.g. an enum
                // declared as byte returns a byte.
                var typeCode = (value as IConvertible)?.GetTypeCode() ?? Type.GetTypeCode(Enum.GetUnderlyingType(value.GetType()));
                switch (typeCode)
                {
                    case TypeCode.Byte: return (byte)value;
                    case TypeCode.SByte: return (sbyte)value;
                    case TypeCode.Int16: return (short)value;
                    case TypeCode.Int32: return (int)value;
                    case TypeCode.Int64: return (long)value;
                    case TypeCode.UInt16: return (ushort)value;
                    case TypeCode.UInt32: return (uint)value;
                    case TypeCode.UInt64: return (ulong)value;
                }
            }
            // Non-enum values pass through unchanged.
            return value;
        }
    }
}
