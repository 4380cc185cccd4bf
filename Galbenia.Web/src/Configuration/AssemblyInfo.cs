using System.ComponentModel;
using System.Configuration;

namespace Galbenia.Web.Configuration
{
    public sealed class AssemblyInfo : ConfigurationElement
    {
        private static TypeConverter _whiteSpaceTrimStringConverter = new WhiteSpaceTrimStringConverter();
        private static ConfigurationValidatorBase _nonEmptyStringValidator = new StringValidator(1);
        private static readonly ConfigurationProperty _propAssembly = new ConfigurationProperty
            (
                "assembly",
                typeof(string),
                null,
                _whiteSpaceTrimStringConverter,
                _nonEmptyStringValidator,
                ConfigurationPropertyOptions.IsRequired | ConfigurationPropertyOptions.IsKey
            );
        private static readonly ConfigurationProperty _propResourcePath = new ConfigurationProperty
            (
                "resourcePath",
                typeof(string),
                null,
                _whiteSpaceTrimStringConverter,
                _nonEmptyStringValidator,
                ConfigurationPropertyOptions.None
            );
        private static ConfigurationPropertyCollection _properties = BuildProperties();

        private static ConfigurationPropertyCollection BuildProperties()
        {
            return new ConfigurationPropertyCollection
            {
                _propAssembly,
                _propResourcePath
            };
        }

        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        [ConfigurationProperty("assembly", IsRequired = true, DefaultValue = "")]
        [StringValidator(MinLength = 1)]
        public string Assembly
        {
            get
            {
                return (string)base[_propAssembly];
            }
            set
            {
                base[_propAssembly] = value;
            }
        }

        [ConfigurationProperty("resourcePath", DefaultValue = "")]
        [StringValidator(MinLength = 1)]
        public string ResourcePath
        {
            get
            {
                return (string)base[_propResourcePath];
            }
            set
            {
                base[_propResourcePath] = value;
            }
        }
    }
}
