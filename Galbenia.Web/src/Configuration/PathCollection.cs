/*
 * Typed collection of PathInfo elements from pathMap. ApplicationSettings builds its
 * path-to-assembly table from this collection.
 */
using System.Configuration;

namespace Galbenia.Web.Configuration
{
    public class PathCollection : ConfigurationElementCollection
    {
        private static readonly ConfigurationPropertyCollection _properties = new ConfigurationPropertyCollection();

        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        public PathInfo this[int index]
        {
            get
            {
                return (PathInfo)BaseGet(index);
            }

            // Removes the element at index, if there is one, before inserting, so assignment
            // replaces rather than shifts.
            set
            {
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        public void Add(PathInfo subPath)
        {
            BaseAdd(subPath);
        }

        public void Remove(PathInfo subPath)
        {
            BaseRemove(GetElementKey(subPath));
        }

        public void Clear()
        {
            BaseClear();
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new PathInfo();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // Keyed by Name, so Remove finds an entry by name. ApplicationSettings strips a
            // leading slash only when copying, so "/a" and "a" are separate keys here but the same
            // key in PathMap, where the later entry wins.
            return ((PathInfo)element).Name;
        }
    }
}
