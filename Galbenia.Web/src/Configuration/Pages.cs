/*
 * Maps the pages element's attributes to typed properties through static descriptors. The
 * attributes are the pages assembly, the enableDebugJs and webUnit flags (both false when absent),
 * a comma-separated css value and three default names. No fallbacks are applied here;
 * ApplicationSettings substitutes defaults for empty names and splits css.
 */
using System.ComponentModel;
using System.Configuration;

namespace Galbenia.Web.Configuration
{
    public sealed class Pages : ConfigurationElement
    {
        /// <summary>
        /// The converter trims surrounding whitespace from the raw attribute text, and the
        /// validator rejects strings shorter than one character. Only the assembly descriptor uses
        /// them.
        /// </summary>
        private static TypeConverter _whiteSpaceTrimStringConverter = new WhiteSpaceTrimStringConverter();
        private static ConfigurationValidatorBase _nonEmptyStringValidator = new StringValidator(1);
        /// <summary>
        /// The options carry IsKey only. Since Properties returns these descriptors, the runtime
        /// applies these options and not the IsRequired on the Assembly attribute.
        /// </summary>
        private static readonly ConfigurationProperty _propAssembly = new ConfigurationProperty
            (
                "assembly",
                typeof(string),
                null,
                _whiteSpaceTrimStringConverter,
                _nonEmptyStringValidator,
                ConfigurationPropertyOptions.IsKey
            );
        private static readonly ConfigurationProperty _propEnableDebugJs = new ConfigurationProperty
            (
                "enableDebugJs",
                typeof(bool),
                false,
                ConfigurationPropertyOptions.None
            );
        private static readonly ConfigurationProperty _propWebUnit = new ConfigurationProperty
            (
                "webUnit",
                typeof(bool),
                false,
                ConfigurationPropertyOptions.None
            );
        /// <summary>
        /// The css and name descriptors have no converter or validator. Their values arrive
        /// untrimmed and are null when the attribute is absent.
        /// </summary>
        private static readonly ConfigurationProperty _propCss = new ConfigurationProperty
            (
                "css",
                typeof(string),
                null
            );
        private static readonly ConfigurationProperty _propDefaultSkinName = new ConfigurationProperty
            (
                "defaultSkinName",
                typeof(string),
                null
            );
        private static readonly ConfigurationProperty _propDefaultEncodingName = new ConfigurationProperty
            (
                "defaultEncodingName",
                typeof(string),
                null
            );
        private static readonly ConfigurationProperty _propDefaultV5SkinName = new ConfigurationProperty
            (
                "defaultV5SkinName",
                typeof(string),
                null
            );
        /// <summary>
        /// Must follow every descriptor field, because static initializers run in textual order and
        /// BuildProperties would otherwise collect nulls.
        /// </summary>
        private static ConfigurationPropertyCollection _properties = BuildProperties();

        private static ConfigurationPropertyCollection BuildProperties()
        {
            return new ConfigurationPropertyCollection
            {
                _propAssembly,
                _propEnableDebugJs,
                _propWebUnit,
                _propCss,
                _propDefaultSkinName,
                _propDefaultEncodingName,
                _propDefaultV5SkinName
            };
        }

        /// <summary>
        /// Supplying this collection means the ConfigurationProperty attributes below do not drive
        /// parsing. When renaming an attribute, change the descriptor and the attribute together.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        [ConfigurationProperty("assembly", IsRequired = true, IsKey = true, DefaultValue = "")]
        [StringValidator(MinLength = 1)]
        public string Assembly
        {
            get
            {
                // Reads through the descriptor, so the value has already been trimmed by the
                // converter.
                return (string)base[_propAssembly];
            }
            set
            {
                base[_propAssembly] = value;
            }
        }

        [ConfigurationProperty("enableDebugJs", DefaultValue = false)]
        public bool EnableDebugJs
        {
            get
            {
                // The descriptor's bool type and false default mean that a missing attribute still
                // yields a boxed bool for this cast.
                return (bool)base[_propEnableDebugJs];
            }
            set
            {
                base[_propEnableDebugJs] = value;
            }
        }

        [ConfigurationProperty("webUnit", DefaultValue = false)]
        public bool WebUnit
        {
            get
            {
                return (bool)base[_propWebUnit];
            }
            set
            {
                base[_propWebUnit] = value;
            }
        }

        [ConfigurationProperty("css", DefaultValue = null)]
        public string Css
        {
            get
            {
                return (string)base[_propCss];
            }
            set
            {
                base[_propCss] = value;
            }
        }

        [ConfigurationProperty("defaultSkinName", DefaultValue = null)]
        public string DefaultSkinName
        {
            get
            {
                return (string)base[_propDefaultSkinName];
            }
            set
            {
                base[_propDefaultSkinName] = value;
            }
        }

        [ConfigurationProperty("defaultEncodingName", DefaultValue = null)]
        public string DefaultEncodingName
        {
            get
            {
                return (string)base[_propDefaultEncodingName];
            }
            set
            {
                base[_propDefaultEncodingName] = value;
            }
        }

        [ConfigurationProperty("defaultV5SkinName", DefaultValue = null)]
        public string DefaultV5SkinName
        {
            get
            {
                return (string)base[_propDefaultV5SkinName];
            }
            set
            {
                base[_propDefaultV5SkinName] = value;
            }
        }
    }
}
