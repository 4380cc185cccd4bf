/*
 * Describes one path map entry: a name, trimmed and at least one character long, and a required
 * assembly. Both values are read through static descriptors.
 */
using System.ComponentModel;
using System.Configuration;

namespace Galbenia.Web.Configuration
{
    public sealed class PathInfo : ConfigurationElement
    {
        private static TypeConverter _whiteSpaceTrimStringConverter = new WhiteSpaceTrimStringConverter();
        private static ConfigurationValidatorBase _nonEmptyStringValidator = new StringValidator(1);
        /// <summary>
        /// No options are set on this descriptor, so only the converter and the validator apply to
        /// the name.
        /// </summary>
        private static readonly ConfigurationProperty _propName = new ConfigurationProperty
            (
                "name",
                typeof(string),
                null,
                _whiteSpaceTrimStringConverter,
                _nonEmptyStringValidator,
                ConfigurationPropertyOptions.None
            );
        /// <summary>
        /// This descriptor carries the IsKey flag, while PathCollection's GetElementKey keys
        /// elements by Name.
        /// </summary>
        private static readonly ConfigurationProperty _propAssembly = new ConfigurationProperty
            (
                "assembly",
                typeof(string),
                null,
                _whiteSpaceTrimStringConverter,
                _nonEmptyStringValidator,
                ConfigurationPropertyOptions.IsRequired | ConfigurationPropertyOptions.IsKey
            );
        /// <summary>
        /// Must follow both descriptor fields, because static initializers run in textual order and
        /// BuildProperties would otherwise collect nulls.
        /// </summary>
        private static ConfigurationPropertyCollection _properties = BuildProperties();

        private static ConfigurationPropertyCollection BuildProperties()
        {
            return new ConfigurationPropertyCollection
            {
                _propName,
                _propAssembly
            };
        }

        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        [ConfigurationProperty("name", DefaultValue = "")]
        [StringValidator(MinLength = 1)]
        public string Name
        {
            get
            {
                return (string)base[_propName];
            }
            set
            {
                base[_propName] = value;
            }
        }

        [ConfigurationProperty("assembly", IsRequired = true, DefaultValue = "")]
        [StringValidator(MinLength = 1)]
        public string Assembly
        {
            get
            {
                // ApplicationSettings skips entries whose assembly is null or empty, so an entry
                // reaches PathMap only if this value is set.
                return (string)base[_propAssembly];
            }
            set
            {
                base[_propAssembly] = value;
            }
        }
    }
}
