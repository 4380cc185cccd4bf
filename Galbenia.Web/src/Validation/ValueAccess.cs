/*
 * Strategies for reading the value a validation node checks from the value above it: the value
 * itself, an enumerator over it, or a field or property. Member accessors also report the member's
 * declared type, which ValidationManager uses to decide whether to recurse and whether the member
 * is a collection.
 */
using System;
using System.Reflection;
using System.Collections;

namespace Galbenia.Web.Validation
{
    internal abstract class ValueAccess
    {
        public abstract object GetValue(object source);
    }

    internal sealed class ObjectValueAccess : ValueAccess
    {
        public override object GetValue(object source)
        {
            return source;
        }
    }

    internal sealed class EnumerableValueAccess : ValueAccess
    {
        public override object GetValue(object source)
        {
            // Returns an enumerator rather than the collection; ValidationNode.Validate recognizes
            // the IEnumerator and checks each element. The source must implement IEnumerable.
            return ((IEnumerable)source).GetEnumerator();
        }
    }

    internal abstract class MemberValueAccess : ValueAccess
    {
        public abstract Type ValueType { get; }
    }

    internal sealed class FieldValueAccess : MemberValueAccess
    {
        private FieldInfo fieldInfo;

        public FieldValueAccess(FieldInfo fieldInfo)
        {
            this.fieldInfo = fieldInfo;
        }

        public override object GetValue(object source)
        {
            return fieldInfo.GetValue(source);
        }

        public override Type ValueType
        {
            get { return fieldInfo.FieldType; }
        }
    }

    internal sealed class PropertyValueAccess : MemberValueAccess
    {
        private PropertyInfo propertyInfo;

        public PropertyValueAccess(PropertyInfo propertyInfo)
        {
            this.propertyInfo = propertyInfo;
        }

        public override object GetValue(object source)
        {
            // Passes no index arguments, so it reads ordinary non-indexed properties.
            return propertyInfo.GetValue(source, null);
        }

        public override Type ValueType
        {
            get { return propertyInfo.PropertyType; }
        }
    }
}
