using System;
using System.Collections.Generic;

namespace Galbenia.Web.Validation.Validators
{
    /// <summary>
    /// Declares a check on a class, property, field or parameter: it creates the server
    /// validator and describes the matching client validator.
    /// </summary>
    public abstract class ValidatorAttribute : BaseValidationAttribute
    {
        private Dictionary<string, object> scriptProperties;

        /// <summary>
        /// The validator gets the Tag and MessageTemplate of the attribute when they are set.
        /// </summary>
        public Validator CreateValidator(Type targetType)
        {
            Validator validator = DoCreateValidator(targetType);
            if (!string.IsNullOrEmpty(Tag))
                validator.Tag = Tag;
            if (!string.IsNullOrEmpty(MessageTemplate))
                validator.MessageTemplate = MessageTemplate;
            return validator;
        }

        protected abstract Validator DoCreateValidator(Type targetType);

        /// <summary>
        /// The client validator: $createValidator(&lt;script type&gt;, {properties}). Null when
        /// GetScriptTypeName gives null, i.e. the check has no client form.
        /// </summary>
        internal ValidatorScript RenderScript()
        {
            string scriptTypeName = GetScriptTypeName();
            if (scriptTypeName == null)
                return null;
            scriptProperties = new Dictionary<string, object>();
            InitBaseScript();
            InitScript();
            return new ValidatorScript(scriptTypeName, scriptProperties);
        }

        /// <summary>
        /// The name of the client validator type.
        /// </summary>
        protected abstract string GetScriptTypeName();

        /// <summary>
        /// Adds the properties of the client validator.
        /// </summary>
        protected abstract void InitScript();

        /// <summary>
        /// Adds the properties every client validator shares: the message template when set.
        /// </summary>
        protected virtual void InitBaseScript()
        {
            AddScriptProperty("messageTemplate", MessageTemplate, null);
        }

        protected void AddScriptProperty(string name, object value)
        {
            scriptProperties[name] = value;
        }

        /// <summary>
        /// Leaves the property out when value equals defaultValue, so the client uses its own
        /// default.
        /// </summary>
        protected void AddScriptProperty(string name, object value, object defaultValue)
        {
            if (!object.Equals(value, defaultValue))
                scriptProperties[name] = value;
        }
    }
}
