/*
 * Static helpers that list an enum's values and read the Description attribute of its members.
 * Each checks at run time that T is an enum, because the struct constraint also admits other value
 * types, and throws otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Ac.Core.Extension
{
    public static class EnumExtension
    {
        /// <summary>
        /// 获得枚举的所有值
        /// </summary>
        public static List<T> GetAllMember<T>() where T : struct
        {
            if (!typeof(T).IsEnum) throw new Exception("当前类型不是枚举");
            return Enum.GetValues(typeof(T)).Cast<T>().ToList();
        }


        /// <summary>
        /// 获得枚举的描述
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static string GetDescription<T>(T en) where T : struct
        {
            if (!typeof(T).IsEnum) throw new Exception("当前类型不是枚举");
            // The member is looked up by the name ToString gives, so en is expected to be a named
            // member of the enum.
            var attr = en.GetType().GetMember(en.ToString())[0].GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];

            // A member without a Description attribute gives an empty string rather than its name.
            return (attr != null && attr.Length > 0) ? attr[0].Description : string.Empty;
        }

        /// <summary>
        /// 获得枚举的所有描述
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static string[] GetAllDescription<T>() where T : struct
        {
            if (!typeof(T).IsEnum) throw new Exception("当前类型不是枚举");
            // Keeping only fields of the enum type drops the instance field value__ that holds the
            // underlying value, leaving the named members.
            FieldInfo[] fields = typeof(T).GetFields().Where(p => p.FieldType.IsEnum).ToArray();

            // The array has one slot per member but is filled only for members with a Description,
            // packed from the start, so trailing slots stay null when some lack one.
            string[] descriptions = new string[fields.Count()];
            var n = 0;
            foreach (FieldInfo field in fields)
            {
                var attr = field.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];

                if (attr != null && attr.Length > 0)
                {
                    descriptions[n++] = attr[0].Description;
                }
            }

            return descriptions;
        }


        /// <summary>
        /// 获得枚举的所有值及其描述
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static Dictionary<T, string> GetAllEnumAndDescription<T>() where T : struct
        {
            if (!typeof(T).IsEnum)
            {
                throw new Exception("当前类型不是枚举");
            }
            var list = GetAllMember<T>();
            Dictionary<T, string> des = new Dictionary<T, string>(list.Count);
            foreach (var item in list)
            {
                des.Add(item, GetDescription<T>(item));
            }
            return des;
        }
    }
}
