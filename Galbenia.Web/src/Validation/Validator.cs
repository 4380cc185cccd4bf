namespace Galbenia.Web.Validation
{
    /// <summary>
    /// Base of every validator. A failure is added to the results as a ValidationResult that
    /// carries the message, the checked value and the Tag, the dotted path of the member.
    /// </summary>
    public abstract class Validator
    {
        private string messageTemplate;
        private string tag;

        protected Validator(string messageTemplate, string tag)
        {
            this.messageTemplate = messageTemplate;
            this.tag = tag;
        }

        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// The template given to the validator or set from its attribute, or else the default
        /// of the validator type.
        /// </summary>
        public string MessageTemplate
        {
            get { return string.IsNullOrEmpty(messageTemplate) ? DefaultMessageTemplate : messageTemplate; }
            set { messageTemplate = value; }
        }

        protected abstract string DefaultMessageTemplate { get; }

        public void Validate(object target, ValidationResults validationResults)
        {
            Validate(target, null, validationResults);
        }

        /// <summary>
        /// key is the position of a collection element, such as "[2]", or null.
        /// </summary>
        public void Validate(object target, string key, ValidationResults validationResults)
        {
            if (validationResults == null)
                throw new System.ArgumentNullException("validationResults");
            DoValidate(target, key, validationResults);
        }

        protected internal abstract void DoValidate(object target, string key, ValidationResults validationResults);

        /// <summary>
        /// The name shown in messages: the Tag followed by the element key, e.g. "Lines[2]".
        /// </summary>
        protected string GetTag(string key)
        {
            return tag + key;
        }

        protected void LogValidationResult(ValidationResults validationResults, string message, object target)
        {
            validationResults.AddResult(new ValidationResult(message, target, tag, this));
        }
    }
}
