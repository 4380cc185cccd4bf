/*
 * Holds one named panel style: a required name plus eight optional string attributes, each read
 * through a static ConfigurationProperty descriptor. Values are stored exactly as written; nothing
 * here parses or combines them.
 */
using System.ComponentModel;
using System.Configuration;

namespace Galbenia.Web.Configuration
{
    public sealed class PanelStyleInfo : ConfigurationElement
    {
        /// <summary>
        /// Used only by the name descriptor. The converter trims the text, and the validator then
        /// requires at least one character.
        /// </summary>
        private static TypeConverter _whiteSpaceTrimStringConverter = new WhiteSpaceTrimStringConverter();
        private static ConfigurationValidatorBase _nonEmptyStringValidator = new StringValidator(1);
        /// <summary>
        /// Name is required and is the element's key; PanelStyleCollection also keys its entries by
        /// this value.
        /// </summary>
        private static readonly ConfigurationProperty _propName = new ConfigurationProperty
            (
                "name",
                typeof(string),
                null,
                _whiteSpaceTrimStringConverter,
                _nonEmptyStringValidator,
                ConfigurationPropertyOptions.IsRequired | ConfigurationPropertyOptions.IsKey
            );
        /// <summary>
        /// This and the seven descriptors after it are plain strings with no default, converter or
        /// validator. An absent attribute reads as null, and whitespace is kept as written.
        /// </summary>
        private static readonly ConfigurationProperty _propCssClass = new ConfigurationProperty
            (
                "cssClass",
                typeof(string),
                null
            );
        private static readonly ConfigurationProperty _propIconCssClass = new ConfigurationProperty
            (
                "iconCssClass",
                typeof(string),
                null
            );
        private static readonly ConfigurationProperty _propCaptionCssClass = new ConfigurationProperty
            (
                "captionCssClass",
                typeof(string),
                null
            );
        private static readonly ConfigurationProperty _propCaptionLeftCssClass = new ConfigurationProperty
            (
                "captionLeftCssClass",
                typeof(string),
                null
            );
        private static readonly ConfigurationProperty _propCaptionTextCssClass = new ConfigurationProperty
            (
                "captionTextCssClass",
                typeof(string),
                null
            );
        private static readonly ConfigurationProperty _propCaptionRightCssClass = new ConfigurationProperty
            (
                "captionRightCssClass",
                typeof(string),
                null
            );
        private static readonly ConfigurationProperty _propBodyCssClass = new ConfigurationProperty
            (
                "bodyCssClass",
                typeof(string),
                null
            );
        private static readonly ConfigurationProperty _propRoundedCornerParams = new ConfigurationProperty
            (
                "roundedCornerParams",
                typeof(string),
                null
            );
        /// <summary>
        /// Must follow all nine descriptor fields, because static initializers run in textual order
        /// and BuildProperties would otherwise collect nulls.
        /// </summary>
        private static ConfigurationPropertyCollection _properties = BuildProperties();

        private static ConfigurationPropertyCollection BuildProperties()
        {
            return new ConfigurationPropertyCollection
            {
                _propName,
                _propCssClass,
                _propIconCssClass,
                _propCaptionCssClass,
                _propCaptionLeftCssClass,
                _propCaptionTextCssClass,
                _propCaptionRightCssClass,
                _propBodyCssClass,
                _propRoundedCornerParams
            };
        }

        /// <summary>
        /// These descriptors, not the attributes on the properties, decide how each attribute is
        /// parsed.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        /// <summary>
        /// The attribute here states no IsRequired, but the descriptor marks the name as required,
        /// and the descriptor is what the runtime applies.
        /// </summary>
        [ConfigurationProperty("name", DefaultValue = "")]
        [StringValidator(MinLength = 1)]
        public string Name
        {
            get
            {
                // Returns the trimmed value produced by the converter.
                return (string)base[_propName];
            }
            set
            {
                base[_propName] = value;
            }
        }

        [ConfigurationProperty("cssClass")]
        public string CssClass
        {
            get
            {
                // Null when cssClass is missing from the element, so callers must allow for that.
                return (string)base[_propCssClass];
            }
            set
            {
                base[_propCssClass] = value;
            }
        }

        [ConfigurationProperty("iconCssClass")]
        public string IconCssClass
        {
            get
            {
                return (string)base[_propIconCssClass];
            }
            set
            {
                base[_propIconCssClass] = value;
            }
        }

        [ConfigurationProperty("captionCssClass")]
        public string CaptionCssClass
        {
            get
            {
                return (string)base[_propCaptionCssClass];
            }
            set
            {
                base[_propCaptionCssClass] = value;
            }
        }

        [ConfigurationProperty("captionLeftCssClass")]
        public string CaptionLeftCssClass
        {
            get
            {
                return (string)base[_propCaptionLeftCssClass];
            }
            set
            {
                base[_propCaptionLeftCssClass] = value;
            }
        }

        [ConfigurationProperty("captionTextCssClass")]
        public string CaptionTextCssClass
        {
            get
            {
                return (string)base[_propCaptionTextCssClass];
            }
            set
            {
                base[_propCaptionTextCssClass] = value;
            }
        }

        [ConfigurationProperty("captionRightCssClass")]
        public string CaptionRightCssClass
        {
            get
            {
                return (string)base[_propCaptionRightCssClass];
            }
            set
            {
                base[_propCaptionRightCssClass] = value;
            }
        }

        [ConfigurationProperty("bodyCssClass")]
        public string BodyCssClass
        {
            get
            {
                return (string)base[_propBodyCssClass];
            }
            set
            {
                base[_propBodyCssClass] = value;
            }
        }

        [ConfigurationProperty("roundedCornerParams")]
        public string RoundedCornerParams
        {
            get
            {
                // Returned verbatim; any structure inside the string is left to whoever consumes
                // it.
                return (string)base[_propRoundedCornerParams];
            }
            set
            {
                base[_propRoundedCornerParams] = value;
            }
        }
    }
}
