/*
 * Assembly-level attribute naming a type that implements IAssemblyRegistration. The constructor
 * rejects a null type or one that does not implement the interface. Register builds a new instance
 * and calls its Register method.
 */
using System;

namespace Galbenia.Web.Script
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class AssemblyRegistrationAttribute : Attribute
    {
        private Type type;

        public AssemblyRegistrationAttribute(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            if (!typeof(IAssemblyRegistration).IsAssignableFrom(type))
                throw new ArgumentException(string.Format("{0} 没有实现 IAssemblyRegistration", type.Name));
            this.type = type;
        }

        public void Register()
        {
            // This needs a public parameterless constructor, and each call makes a new instance.
            IAssemblyRegistration r = (IAssemblyRegistration)Activator.CreateInstance(type);
            r.Register();
        }
    }
}
