/*
 * Typed collection of PanelStyleInfo elements read from panelStyles, each keyed by its Name.
 */
using System.Configuration;

namespace Galbenia.Web.Configuration
{
    public class PanelStyleCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Empty shared property set, because the collection carries no attributes of its own.
        /// </summary>
        private static readonly ConfigurationPropertyCollection _properties = new ConfigurationPropertyCollection();

        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        public PanelStyleInfo this[int index]
        {
            get
            {
                return (PanelStyleInfo)BaseGet(index);
            }

            // Removes any element at index before inserting, so assignment replaces in place
            // instead of shifting later items.
            set
            {
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        public void Add(PanelStyleInfo pathStyleInfo)
        {
            BaseAdd(pathStyleInfo);
        }

        public void Remove(PanelStyleInfo pathStyleInfo)
        {
            BaseRemove(GetElementKey(pathStyleInfo));
        }

        public void Clear()
        {
            BaseClear();
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new PanelStyleInfo();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // Name is the key, so Remove locates an element by name, and two styles with the same
            // name share one key.
            return ((PanelStyleInfo)element).Name;
        }
    }
}
