/*
 * Entry points called by generated proxy accessors: each uses the entity's ValueAccesser when set,
 * otherwise HashEntity's own GetValue or SetValue with the key unchanged.
 */
using System;

namespace Galbenia.Collections.Internal
{
    /// <summary>
    /// 这里有get方法的原因是
    /// 不想代理类直接调用HashEntity类的私有方法
    /// </summary>
    public static class HashEntityUtils
    {
        public static object GetValue(HashEntity instance, string key, Type type)
        {
            if (instance.ValueAccesser != null)
                return instance.ValueAccesser.GetValue(instance, key, type);
            return HashEntity.GetValue(instance, key, type);
        }

        public static void SetValue(HashEntity instance, string key, object value)
        {
            if (instance.ValueAccesser != null)
                instance.ValueAccesser.SetValue(instance, key, value);
            else
                HashEntity.SetValue(instance, key, value);
        }
    }
}
