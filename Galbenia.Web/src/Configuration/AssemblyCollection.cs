/*
 * Typed collection of AssemblyInfo configuration elements, each keyed by its Assembly string.
 * ApplicationSettings turns the collection into a table mapping assembly to resource path.
 */
using System.Configuration;

namespace Galbenia.Web.Configuration
{
    public class AssemblyCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Shared empty property set, because the collection element has no attributes of its own.
        /// </summary>
        private static readonly ConfigurationPropertyCollection _properties = new ConfigurationPropertyCollection();

        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        public AssemblyInfo this[int index]
        {
            get
            {
                return (AssemblyInfo)BaseGet(index);
            }

            // Removing the old element first makes assignment replace the item at index instead of
            // inserting before it and shifting the rest.
            set
            {
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        public void Add(AssemblyInfo assemblyInfo)
        {
            BaseAdd(assemblyInfo);
        }

        public void Remove(AssemblyInfo assemblyInfo)
        {
            BaseRemove(GetElementKey(assemblyInfo));
        }

        public void Clear()
        {
            BaseClear();
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new AssemblyInfo();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((AssemblyInfo)element).Assembly;
        }
    }
}
