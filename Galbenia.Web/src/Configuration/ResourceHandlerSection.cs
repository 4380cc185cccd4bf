/*
 * Exposes the single enableCompression flag of the resourceHandler element, which is true when the
 * attribute is absent.
 */
using System.Configuration;

namespace Galbenia.Web.Configuration
{
    public sealed class ResourceHandlerSection : ConfigurationElement
    {
        /// <summary>
        /// This true default matches the initializer of the enableCompression field in
        /// ApplicationSettings. Compression is therefore on both when the section is missing and
        /// when only the attribute is missing.
        /// </summary>
        private static readonly ConfigurationProperty _propEnableCompression = new ConfigurationProperty
            (
                "enableCompression",
                typeof(bool),
                true,
                ConfigurationPropertyOptions.None
            );
        /// <summary>
        /// Must follow the descriptor field, because static initializers run in textual order.
        /// </summary>
        private static ConfigurationPropertyCollection _properties = BuildProperties();

        private static ConfigurationPropertyCollection BuildProperties()
        {
            return new ConfigurationPropertyCollection
            {
                _propEnableCompression
            };
        }

        [ConfigurationProperty("enableCompression", DefaultValue = true)]
        public bool EnableCompression
        {
            get
            {
                return (bool)base[_propEnableCompression];
            }
            set
            {
                base[_propEnableCompression] = value;
            }
        }

        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }
    }
}
