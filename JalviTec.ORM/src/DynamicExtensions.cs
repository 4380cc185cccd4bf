using System;
using System.Collections.Generic;
using System.Dynamic;

namespace JalviTec.ORM
{
    /// <summary>
    /// The Dynamic Parameters extensions.
    /// </summary>
    public static class DynamicExtensions
    {

        /// <summary>
        /// Returns a Property Value from an expando if it exists, else returns null.
        /// </summary>
        public static object GetPropertyOrDefault(this ExpandoObject expando, string propertyName)
        {
            // Both arguments are checked up front so a missing key and a bad call are not
            // confused.
            if (expando == null) throw new ArgumentNullException(nameof(expando));
            if (propertyName == null) throw new ArgumentNullException(nameof(propertyName));

            // ExpandoObject implements this dictionary interface, so its members can be looked up
            // by name.
            IDictionary<string, object> pairs = expando;
            // Null is returned both for a missing name and for a property stored as null; lookup
            // is case sensitive.
            return pairs.ContainsKey(propertyName) ? pairs[propertyName] : null;
        }
    }
}
